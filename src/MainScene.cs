// The start: what the Unity editor's scene held, built in code: one object per project component, its fields wired by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Brabefen.UI.MenuStripUI;
using ColorPickerUtil;
using Paroxe.SuperCalendar;
using Paroxe.SuperCalendar.Internal;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class MainScene
{
    // Components that live only on per-item prefabs, are added by the code, or are demos.
    static readonly Type[] notInScene =
    {
        typeof(ImageDrariTec), typeof(ImageSelector), typeof(ThumbnailButtons), typeof(ThumbnailDragHandler), typeof(RightSideHoverButtons),
        typeof(CalendarCell), typeof(CalendarBottomContent), typeof(MenuStripItemUI), typeof(MenuBarItemUI), typeof(MenuStripUI), typeof(LocalAlbum),
        typeof(Michsky.MUIP.ListViewRow), typeof(Michsky.MUIP.UIManagerDropdownItem), typeof(Michsky.MUIP.DemoElementSway),
        typeof(Michsky.MUIP.DemoElementSwayParent), typeof(CalendarEventExample), typeof(ColorPickerUtil.Demo.FloatingWindow),
        typeof(GlobalClickListener), typeof(ColorSwatchButton), typeof(PhobiaButtonColorChanger)
    };

    // Components that sit on a UI object of the scene rather than on their own object.
    static readonly Dictionary<Type, string> hosts = new Dictionary<Type, string>
    {
        { typeof(ThumbnailSorter), "timelineContent" }, { typeof(ColorPickingButton), "environmentEffectColor" }, { typeof(StartRotationLine), "startRotationSlider" },
        { typeof(Michsky.MUIP.SliderInput), "CustomInputField" }, { typeof(SupportEmailChecker), "GallerySubmitter" }
    };

    const string startInactive = "saveBeforeClosingDialogue saveBeforeNewProjectDialogue saveBeforeOpenLastProjectDialogue saveBeforeOpenOtherProjectDialogue "
        + "saveBeforeDragOpenOtherProjectDialogue saveBeforeClosingProjectDialogue exportScreen exportSummaryIcon importWarningScreen sendGalleryDialogue "
        + "incompleteSubmissionMessage dropboxFolderWarning successMessage errorMessage acceptTermsMessage dualFisheyeScreen reportBugScreen aboutScreen "
        + "fileNotFoundScreen newVersionPopUp adbDialogue hoverPanel fileMenuPanel dateAscCheck dateDescCheck nameAscCheck nameDescCheck";

    static readonly Assembly project = typeof(MainScene).Assembly;
    static Dictionary<Type, Component> components;
    static Dictionary<string, GameObject> ui;
    static Dictionary<Type, ScriptableObject> assets;
    static GameObject canvas, prefabs;

    public static T Get<T>() where T : Component => (T)components[typeof(T)];

    public static void Build()
    {
        components = new Dictionary<Type, Component>();
        ui = new Dictionary<string, GameObject>();
        assets = new Dictionary<Type, ScriptableObject>();
        new GameObject("EventSystem", typeof(EventSystem));
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
        canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        canvas.SetActive(false);
        prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        foreach (Type t in project.GetTypes().Where(t => t.IsSubclassOf(typeof(MonoBehaviour)) && !t.IsAbstract && !t.IsGenericType && !notInScene.Contains(t)).OrderBy(t => t.Name))
        {
            GameObject go = !hosts.TryGetValue(t, out string host) ? Child(t.Name, canvas)
                : components.Values.FirstOrDefault(c => c.GetType().Name == host)?.gameObject ?? Ui(host, null, canvas);
            components[t] = go.AddComponent(t);
        }
        MenuBarUI bar = Get<MenuBarUI>();
        ui["content"] = Ui("header", null, bar.gameObject);
        ui["canvasTransform"] = Ui("menuBarContent", null, bar.gameObject);
        ui["mainCanvasRectTransform"] = canvas;
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(1920, 1080);
        Get<WindowScript>().defaultWindowSize = new Vector2Int(1920, 1080);
        RightSideToggleButtons section = Get<RightSideToggleButtons>();
        section.content = Child("sectionContent", section.gameObject);
        section.gameObject.AddComponent<Image>();
        section.gameObject.AddComponent<Button>().onClick.AddListener(section.ToggleMenu);
        foreach (Component c in components.Values.ToList())
        {
            Wire(c, hosts.ContainsKey(c.GetType()) ? canvas : c.gameObject);
        }
        BuildButtons();
        BuildPrefabs();
        BuildMenus();
        BuildCalendar();
        BuildColorPicker();
        BuildPhobias();
        BuildProjectDialogs();
        BuildProperties();
        BuildDeviceExport();
        BuildExport();
        BuildGalleryForm();
        BuildTimeline();
        BuildSubmission();
        BuildConverter();
        FillDropdowns();
        InputFieldNavigation nav = Get<InputFieldNavigation>();
        GrayOutButtons properties = Get<GrayOutButtons>();
        nav.inputFields = Fields<TMP_InputField>(properties);
        nav.dropdowns = Fields<TMP_Dropdown>(properties);
        nav.sliders = Fields<Slider>(properties);
        properties.startRotationSlider.minValue = -180;
        properties.startRotationSlider.maxValue = 180;
        properties.startRotationSlider.fillRect = Child("Fill", properties.startRotationSlider.gameObject, typeof(Image)).GetComponent<RectTransform>();
        foreach (Type t in new[] { typeof(Image), typeof(TextMeshProUGUI) })
        {
            Child(t.Name, properties.exportToDropboxStatus, t);
        }
        Get<LocalGallery>().loadingCircle = new Texture2D(64, 64) { name = "loadingCircle" };
        Get<SelectionManager>().textureBlack = new Texture2D(4, 4) { name = "textureBlack" };
        Get<DebugLogToScreen>().gameObject.AddComponent<TextMeshProUGUI>();
        Resources.Register("Textures/clapper2", new Texture2D(64, 64) { name = "clapper2" });
        foreach (string name in startInactive.Split(' '))
        {
            ui[name].SetActive(false);
        }
        canvas.SetActive(true);
    }

    static GameObject Child(string name, GameObject parent, params Type[] types)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        foreach (Type t in types)
        {
            if (go.GetComponent(t) == null)
            {
                go.AddComponent(t);
            }
        }
        return go;
    }

    // A UI object named after a field, shared by every field of that name.
    static GameObject Ui(string name, Type type, GameObject owner)
    {
        if (!ui.TryGetValue(name, out GameObject go))
        {
            go = ui[name] = Child(name, name.EndsWith("Prefab") || name.EndsWith("Template") ? prefabs : owner);
        }
        if (type != null && type != typeof(GameObject) && go.GetComponent(type) == null)
        {
            go.AddComponent(type);
        }
        return go;
    }

    // Fills the serialized fields the way the editor's inspector had them: project components, UI objects by field name, assets, empty values.
    static void Wire(Component c, GameObject owner)
    {
        for (Type t = c.GetType(); t != null && t.Assembly == project; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(HideInInspector)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))))
                {
                    continue;
                }
                object v = f.GetValue(c);
                if (v == null || (v is Object o && !o))
                {
                    object value = Value(f.FieldType, f.Name, owner);
                    if (value != null)
                    {
                        f.SetValue(c, value);
                    }
                }
            }
        }
    }

    static object Value(Type type, string name, GameObject owner)
    {
        if (type == typeof(string))
        {
            return "";
        }
        if (components.TryGetValue(type, out Component component))
        {
            return component;
        }
        if (type == typeof(TMP_Text))
        {
            type = typeof(TextMeshProUGUI);
        }
        if (type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && type.Assembly != project && !type.IsAbstract))
        {
            GameObject go = Ui(name, type, owner);
            return type == typeof(GameObject) ? go : go.GetComponent(type);
        }
        if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract && type.Assembly == project)
        {
            if (!assets.TryGetValue(type, out ScriptableObject asset))
            {
                asset = assets[type] = ScriptableObject.CreateInstance(type);
            }
            return asset;
        }
        if (type.IsArray)
        {
            return Array.CreateInstance(type.GetElementType(), 0);
        }
        if (type.IsClass && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute)) && type.GetConstructor(Type.EmptyTypes) != null)
        {
            return Activator.CreateInstance(type);
        }
        return null;
    }

    // The buttons whose onClick the editor's inspector wired: one per public parameterless method of a scene component, named after the method, on its component.
    static void BuildButtons()
    {
        foreach (Component c in components.Values.ToList())
        {
            // a component hosted on a UI object (e.g. the timeline content) keeps its buttons beside it, not among that object's items
            GameObject owner = hosts.ContainsKey(c.GetType()) ? Child(c.GetType().Name, canvas) : c.gameObject;
            foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Where(m => m.ReturnType == typeof(void) && m.GetParameters().Length == 0 && !m.IsSpecialName && !m.IsGenericMethod))
            {
                if (owner.transform.Find(m.Name) == null && !"Awake OnEnable Start Update LateUpdate OnDisable OnDestroy OnApplicationQuit".Split(' ').Contains(m.Name))
                {
                    Child(m.Name, owner, typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener((UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), c, m));
                }
            }
        }
    }

    static T[] Fields<T>(object owner)
    {
        return owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.FieldType == typeof(T)).Select(f => (T)f.GetValue(owner)).ToArray();
    }

    // The thumbnail prefab: Button, ImageDrariTec, ImageSelector, ThumbnailButtons and hover details on the root, the picture in the RawImage "Image",
    // the state images and drop indicators the selection code looks up by name, the "Status" button; the hover panel rows the hover details fill in.
    static void BuildPrefabs()
    {
        GameObject thumb = Get<LocalGallery>().thumbnailPrefab;
        foreach (Type t in new[] { typeof(Image), typeof(Button), typeof(ImageDrariTec), typeof(ImageSelector), typeof(ThumbnailButtons), typeof(RightSideHoverButtons), typeof(ThumbnailDragHandler) })
        {
            thumb.AddComponent(t);
        }
        Child("Image", thumb, typeof(RawImage));
        foreach (string state in new[] { "Normal", "Highlighted", "Selected", "Disabled" })
        {
            Child(state, thumb, typeof(Image)).GetComponent<Image>().enabled = state == "Normal";
        }
        foreach (string indicator in new[] { "leftIndicator", "rightIndicator" })
        {
            Child(indicator, thumb, typeof(RawImage)).GetComponent<RawImage>().enabled = false;
        }
        ThumbnailButtons buttons = thumb.GetComponent<ThumbnailButtons>();
        buttons.statusButton = Child("Status", thumb, typeof(Image), typeof(Button)).GetComponent<Button>();
        Child("Light icon", buttons.statusButton.gameObject, typeof(Image)).GetComponent<Image>().color = Color.green;
        buttons.selectionManager = Get<SelectionManager>();
        foreach (Component c in thumb.GetComponents<MonoBehaviour>())
        {
            Wire(c, Get<LocalGallery>().gameObject);
        }
        GameObject hover = ui["hoverPanel"], status = Child("Status", hover), effects = Child("Effects", hover);
        Child("Number", Child("Resolution", hover), typeof(TextMeshProUGUI));
        Child("Light", status, typeof(Image));
        Child("Text", status, typeof(TextMeshProUGUI));
        foreach (string effect in new[] { "GPS", "Special effect", "Audio Background", "Audio Voiceover", "Time and date" })
        {
            Child("Icon", Child(effect, effects), typeof(Image));
        }
    }

    // The timeline's sort menu: name and date, ascending and descending, each item with its checkmark; the import warning's message on its screen;
    // the close-all and close-inactive buttons the thumbnails enable; the hover panel's file-kind and format icons.
    static void BuildTimeline()
    {
        ThumbnailSorter sorter = Get<ThumbnailSorter>();
        GameObject menu = Child("sortMenu", canvas);
        foreach ((string name, GameObject check, UnityEngine.Events.UnityAction sort) in new (string, GameObject, UnityEngine.Events.UnityAction)[]
        {
            ("sortNameAsc", sorter.nameAscCheck, () => sorter.SortName(true)), ("sortNameDesc", sorter.nameDescCheck, () => sorter.SortName(false)),
            ("sortDateAsc", sorter.dateAscCheck, () => sorter.SortByDate(true)), ("sortDateDesc", sorter.dateDescCheck, () => sorter.SortByDate(false))
        })
        {
            GameObject item = Child(name, menu, typeof(Image), typeof(Button));
            item.GetComponent<Button>().onClick.AddListener(sort);
            check.transform.SetParent(item.transform, false);
        }
        LocalGallery gallery = Get<LocalGallery>();
        gallery.importWarningMessage.transform.SetParent(gallery.importWarningScreen.transform, false);
        ThumbnailButtons closing = gallery.thumbnailPrefab.GetComponent<ThumbnailButtons>();
        closing.closeAllImages.onClick.AddListener(Get<SelectionManager>().CloseAllImages);
        closing.closeInactiveImages.onClick.AddListener(Get<SelectionManager>().CloseInactiveImages);
        RightSideHoverButtons hover = gallery.thumbnailPrefab.GetComponent<RightSideHoverButtons>();
        GameObject format = Child("Format", hover.hoverPanel);
        foreach (Image icon in new[] { hover.imageFileIcon, hover.videoFileIcon, hover.automaticFormat, hover.regular2DFormat, hover.regular3DFormat, hover.vr180Format,
            hover.vr1803DFormat, hover.vr360Format, hover.vr3603DFormat, hover.cylindricalFormat })
        {
            icon.transform.SetParent(format.transform, false);
        }
    }

    // The menu strip: the menus and items that MenuHandler handles, each click handed to MenuHandler; the About text on the About screen.
    static void BuildMenus()
    {
        MenuBarUI bar = Get<MenuBarUI>();
        MenuStripEventSystem events = Get<MenuStripEventSystem>();
        bar.menuTemplate.AddComponent<MenuStripUI>();
        bar.menuBarItemTemplate.AddComponent<TextMeshProUGUI>();
        bar.menuBarItemTemplate.AddComponent<MenuBarItemUI>();
        MenuStripItemUI item = bar.menuItemTemplate.AddComponent<MenuStripItemUI>();
        item.icon = Child("icon", item.gameObject, typeof(Image)).GetComponent<Image>();
        item.text = Child("text", item.gameObject, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        item.textShortcut = Child("textShortcut", item.gameObject, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        item.selector = Child("selector", item.gameObject, typeof(Image)).GetComponent<Image>();
        item.border = Child("border", item.gameObject).GetComponent<RectTransform>();
        Child("line", item.border.gameObject, typeof(Image));
        item.split1 = Child("split1", item.gameObject, typeof(Image)).GetComponent<RectTransform>();
        item.split2 = Child("split2", item.gameObject, typeof(Image)).GetComponent<RectTransform>();
        item.arrow = Child("arrow", item.gameObject, typeof(Image)).GetComponent<Image>();
        string file = (string)typeof(ProjectManager).GetMethod("buildSavingDotsMenuItem", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Get<ProjectManager>(), new object[] { true });
        bar.menuBarData = new[]
        {
            Menu("File", file),
            Menu("Tools", "Android Debug Bridge (ADB)...\nixvatixConverter for 3D Canon..."),
            Menu("Help", "Report a bug...\nAbout ixvatixGenerator...")
        };
        events.MenuClickHandler.AddListener(Get<MenuHandler>().GetMenuClickInfoFile);
        Get<ProjectManager>().aboutIxvatixGeneratorText.transform.SetParent(Get<MenuHandler>().aboutScreen.transform, false);
    }

    static MenuBarData Menu(string name, string items)
    {
        return new MenuBarData { name = name, key = name, itemText = items, itemData = MenuStripParser.ParseMenuItemsFromCsvLines(items) };
    }

    // The calendar: month, day and year panels under the calendar, each picker with its grid of cells.
    static void BuildCalendar()
    {
        Calendar calendar = Get<Calendar>();
        var pickers = new Component[] { Get<CalendarMonthPicker>(), Get<CalendarDayPicker>(), Get<CalendarYearPicker>() };
        int[] cells = { 12, 42, 12 };
        foreach (Component c in components.Values.Where(c => c.GetType().Namespace == typeof(CalendarDayPicker).Namespace))
        {
            c.transform.SetParent(calendar.transform, false);
        }
        calendar.m_Panels = new CalendarBottomContent[3];
        for (int p = 0; p < 3; p++)
        {
            pickers[p].gameObject.AddComponent<CanvasGroup>();
            calendar.m_Panels[p] = pickers[p].gameObject.AddComponent<CalendarBottomContent>();
            Wire(calendar.m_Panels[p], calendar.gameObject);
            for (int i = 0; i < cells[p]; i++)
            {
                CalendarCell cell = Child("Cell " + i, pickers[p].gameObject, typeof(Image), typeof(Button), typeof(CalendarCell)).GetComponent<CalendarCell>();
                cell.m_DayNumber = Child("Text", cell.gameObject, typeof(Text)).GetComponent<Text>();
                cell.cal = calendar;
                cell.GetComponent<Button>().onClick.AddListener(cell.Select);
            }
        }
    }

    // The colour picker: pick area and bar draw into their RawImage, the swatch holds its buttons in a grid.
    static void BuildColorPicker()
    {
        Get<PickArea>().gameObject.AddComponent<RawImage>().rectTransform.sizeDelta = new Vector2(256, 256);
        Get<PickBar>().gameObject.AddComponent<RawImage>().rectTransform.sizeDelta = new Vector2(20, 256);
        // the area and the bar each move their own indicator (from their lower left corner), not the swatch's
        foreach (Component c in new Component[] { Get<PickArea>(), Get<PickBar>() })
        {
            RectTransform indicator = Child("indicator", c.gameObject, typeof(Image)).GetComponent<RectTransform>();
            indicator.anchorMin = indicator.anchorMax = Vector2.zero;
            indicator.sizeDelta = new Vector2(4, 4);
            c.GetType().GetField("indicator", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c, indicator);
        }
        GameObject holder = ui["buttonHolder"];
        holder.AddComponent<GridLayoutGroup>();
        for (int i = 0; i < 8; i++)
        {
            GameObject swatchButton = Child("Swatch " + i, holder, typeof(Image), typeof(Button), typeof(ColorSwatchButton));
            swatchButton.GetComponent<Button>().targetGraphic = swatchButton.GetComponent<Image>();
        }
    }

    // The phobia rectangles lie on the main image; one draw button and one delete button per phobia kind.
    static void BuildPhobias()
    {
        PhobiaRect rects = Get<PhobiaRect>();
        rects.transform.SetParent(Get<LocalGallery>().rawImageFull.transform, false);
        GameObject buttons = Child("phobiaButtons", Get<GrayOutButtons>().gameObject);
        foreach (PhobiaRect.PhobiaKind kind in Enum.GetValues(typeof(PhobiaRect.PhobiaKind)))
        {
            for (int x = 0; x < 2 && kind != PhobiaRect.PhobiaKind.None; x++)
            {
                var changer = Child(kind + (x == 1 ? " X" : ""), buttons, typeof(Image), typeof(Button), typeof(PhobiaButtonColorChanger)).GetComponent<PhobiaButtonColorChanger>();
                changer.phobiaType = kind;
                changer.isXButton = x == 1;
                changer.phobiaRectManager = rects;
                changer.GetComponent<Button>().onClick.AddListener(changer.ButtonPressed);
            }
        }
    }

    // The export window: opening it starts the headset poll, closing it stops it; the Dropbox and VR export buttons; the ADB screen's path field,
    // where the stored adb path comes back; the "only zip" toggle remembered.
    static void BuildDeviceExport()
    {
        ProjectManager pm = Get<ProjectManager>();
        ADBManager adb = Get<ADBManager>();
        GlobalConfig config = Get<GlobalConfig>();
        Child("openExportScreen", Get<ExportButton>().gameObject, typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener(() => { pm.exportScreen.SetActive(true); adb.SetExportWindowOpen(true); });
        Child("closeExportScreen", pm.exportScreen, typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener(() => { pm.exportScreen.SetActive(false); adb.SetExportWindowOpen(false); });
        foreach (string screen in new[] { "importWarningScreen", "sendGalleryDialogue", "dualFisheyeScreen", "reportBugScreen", "aboutScreen" })
        {
            Child("close" + char.ToUpper(screen[0]) + screen.Substring(1), ui[screen], typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener(() => ui[screen].SetActive(false));
        }
        Get<GrayOutButtons>().exportToDropbox.onClick.AddListener(pm.ExportToDropboxOrSaveProject);
        adb.vrExportButton.onClick.AddListener(pm.ExportToQuestOrSaveProject);
        config.adbInputPath = adb.pathInputField;
        pm.dropboxZipToggle.onValueChanged.AddListener(config.setExportZipOnlyForDropbox);
    }

    // The export to a folder: the export button is the first button inside ExportButton (greyed while no image is active); the export options
    // remembered in PlayerPrefs; one audio path field per kind, which the audio file dialog fills, the player clears and the property panel reads.
    static void BuildExport()
    {
        ProjectManager pm = Get<ProjectManager>();
        GlobalConfig config = Get<GlobalConfig>();
        Get<ExportButton>().transform.Find("openExportScreen").SetAsFirstSibling();
        pm.exportToProjectButton.onClick.AddListener(pm.ExportOrSaveProject);
        pm.deletionToggle.onValueChanged.AddListener(config.setDelPrevExports);
        pm.renameToggle.onValueChanged.AddListener(config.setRenameImagePref);
        pm.trimOriginalPrefixToggle.onValueChanged.AddListener(config.setTrimOriginalPrefix);
        pm.hidePrefixToggle.onValueChanged.AddListener(config.setHidePrefixPref);
        pm.zipToggle.onValueChanged.AddListener(config.setIncludeZipFiles);
        pm.openFolderToggle.onValueChanged.AddListener(config.setOpenFolderToggle);
        pm.sendGalleryToggle.onValueChanged.AddListener(config.setOpenSendGalleryDialogue);
        Get<AudioFileBrowser>().backgroundAudioInputField = Get<AudioPlaybackManager>().backgroundAudioInputField = Get<GrayOutButtons>().backgroundAudioPath;
        Get<AudioFileBrowser>().voiceoverInputField = Get<AudioPlaybackManager>().voiceoverAudioInputField = Get<GrayOutButtons>().voiceoverAudioPath;
    }

    // The gallery form (CsvManager): its own name and description fields, apart from the image's and the user's fields of the same names;
    // thumbnails 2 and 3 in the rows GalleryPropertiesThumbnailManager shows with its plus and minus buttons, starting with one row.
    static void BuildGalleryForm()
    {
        CsvManager csv = Get<CsvManager>();
        // the image's name field is the panel's; the user's name (GlobalConfig, kept in PlayerPrefs "name") has its own field beside the e-mail field
        ui["nameInputField"].transform.SetParent(Get<GrayOutButtons>().transform, false);
        Get<GlobalConfig>().nameInputField = Child("nameInputField", Get<GlobalConfig>().gameObject, typeof(TMP_InputField)).GetComponent<TMP_InputField>();
        ui["descriptionInputField"].transform.SetParent(Get<GrayOutButtons>().transform, false);
        csv.nameInputField = Child("nameInputField", csv.gameObject, typeof(TMP_InputField)).GetComponent<TMP_InputField>();
        csv.descriptionInputField = Child("descriptionInputField", csv.gameObject, typeof(TMP_InputField)).GetComponent<TMP_InputField>();
        csv.nameInputField.transform.SetSiblingIndex(0);
        csv.descriptionInputField.transform.SetSiblingIndex(csv.authorInputField.transform.GetSiblingIndex() + 1);
        GalleryPropertiesThumbnailManager rows = Get<GalleryPropertiesThumbnailManager>();
        foreach (TMP_InputField f in new[] { csv.thumb2URLInputField, csv.thumb2Mirror1URLInputField, csv.thumb2Mirror2URLInputField })
        {
            f.transform.SetParent(ui["Input2"].transform, false);
        }
        foreach (TMP_InputField f in new[] { csv.thumb3URLInputField, csv.thumb3Mirror1URLInputField, csv.thumb3Mirror2URLInputField })
        {
            f.transform.SetParent(ui["Input3"].transform, false);
        }
        ui["Input2"].SetActive(false);
        ui["Input3"].SetActive(false);
        ui["buttonPlus"].GetComponent<Button>().onClick.AddListener(rows.PlusButtonPressed);
        ui["buttonMinus"].GetComponent<Button>().onClick.AddListener(rows.MinusButtonPressed);
        ui["buttonMinus"].GetComponent<Button>().interactable = false;
    }

    // The property panel: the GPS fields that the EXIF reader and the paste button fill, the colour sources of the effect colour, the 360 start
    // rotation text and marker, the audio sliders and dropdowns the inspector wired, and a silent placeholder clip for the built-in sound whose art is missing.
    static void BuildProperties()
    {
        GrayOutButtons p = Get<GrayOutButtons>();
        AudioPlaybackManager player = Get<AudioPlaybackManager>();
        ColorPicker picker = Get<ColorPicker>();
        ColorSwatch swatch = Get<ColorSwatch>();
        Eyedropper eyedropper = Get<Eyedropper>();
        Get<DataUpdater>().inputGpsLat = Get<GPSPasteManager>().latitudeInputField = p.LatitudeInputField;
        Get<DataUpdater>().inputGpsLong = Get<GPSPasteManager>().longitudeInputField = p.LongitudeInputField;
        Get<DataUpdater>().inputGpsAlt = p.altitudeInputField;
        Get<ColorPickingButton>().targetGraphic = eyedropper.targetGraphic = p.environmentEffectColor;
        eyedropper.onEndSampling.AddListener(color => p.ChangeSelectedSFXColor());
        swatch.sourceGraphic = swatch.targetGraphic = picker.previewGraphic;
        swatch.onPickColor.AddListener(color => picker.initColor = color);
        p.colorPicker.onClick.AddListener(() => { picker.gameObject.SetActive(true); Get<ColorPickingButton>().OnColorPickerOpen(); });
        p.eyeDropper.onClick.AddListener(eyedropper.StartSampling);
        Get<StartRotationLine>().degreesText = p.startRotationValue;
        Get<StartRotationLine>().lineMarker = p.startRotationLine;
        p.sfxDropdown.onValueChanged.AddListener(p.SpecialEffectsDisableButton);
        p.builtInSounds.onValueChanged.AddListener(p.BuiltInAudioSelection);
        p.backgroundVolumeSlider.onValueChanged.AddListener(v => player.AdjustBackgroundVolume());
        p.voiceoverVolumeSlider.onValueChanged.AddListener(v => player.AdjustVoiceoverVolume());
        p.backgroundTimelineSlider.onValueChanged.AddListener(v => player.OnBackgroundTimelineSliderValueChanged());
        p.voiceoverTimelineSlider.onValueChanged.AddListener(v => player.OnVoiceoverTimelineSliderValueChanged());
        // the panel's own buttons (the ones the code greys out) do the job they name
        LocalGallery gallery = Get<LocalGallery>();
        GPSPasteManager gps = Get<GPSPasteManager>();
        AudioFileBrowser browser = Get<AudioFileBrowser>();
        foreach ((Button button, UnityEngine.Events.UnityAction job) in new (Button, UnityEngine.Events.UnityAction)[]
        {
            (p.applyCopyrightToAllButton, gallery.SetCopyrightToAll), (p.applyGPSToAllButton, gallery.SetGPSToAll), (p.applyBackgroundAudioToAll, gallery.SetBackgroundAudioToAll),
            (p.resetGpsToImageMetadata, p.ResetGpsToImageMetadata), (p.openInBrowser, Get<ExternalProgramLauncher>().OpenGpsInBrowser), (gps.copyButton, gps.OnCopyButtonClicked),
            (gps.pasteButton, gps.OnPasteButtonClicked), (p.backgroundBrowseButton, browser.OpenBackgroundAudioFile), (p.voiceoverBrowseButton, browser.OpenVoiceOverAudioFile),
            (p.backgroundCloseButton, player.ClearBackgroundAudio), (p.voiceoverCloseButton, player.ClearVoiceoverdAudio), (player.backgroundPlayButton, player.BackgroundAudioPlay),
            (player.backgroundStopButton, player.BackgroundAudioStop), (player.voiceoverPlayButton, player.VoiceoverAudioPlay), (player.voiceoverStopButton, player.VoiceoverAudioStop),
            (p.calendarApplyButton, Get<Calendar>().ApplyTimeAndDateToImage), (p.calendarClearButton, Get<Calendar>().ClearTimeAndDateOfImage),
            (p.calendarDefaultTimeAndDateButton, Get<Calendar>().SetDefaultTimeAndDate)
        })
        {
            button.onClick.AddListener(job);
        }
        // the apply-to-all buttons pause after a click (ButtonPauser); the loop toggles set the loop of the audio source each one plays on
        ButtonPauser pauser = Get<ButtonPauser>();
        Button[] made = typeof(ButtonPauser).GetFields().Where(f => f.FieldType == typeof(Button)).Select(f => (Button)f.GetValue(pauser)).ToArray();
        Button[] panelButtons = { pauser.applyCopyRightToAllButton = p.applyCopyrightToAllButton, pauser.applyAudioToAllButton = p.applyBackgroundAudioToAll,
            pauser.resetGPSButton = p.resetGpsToImageMetadata, pauser.applyGPSToAllButton = p.applyGPSToAllButton, pauser.resetTimeAndDateButton = p.calendarDefaultTimeAndDateButton,
            pauser.applyTimeAndDateButton = p.calendarApplyButton, pauser.exportCSVButton = p.exportCsvButton };
        foreach (Button button in made.Except(panelButtons))
        {
            Object.Destroy(button.gameObject); // the pauser's own buttons are the panel's; the ones made for its field names go, unless one is the panel's own
        }
        foreach (Button button in panelButtons)
        {
            button.onClick.AddListener(() => pauser.PauseButton(button));
        }
        p.backgroundLoopButton.onValueChanged.AddListener(on => player.globalAudioSource.backgroundAudio.loop = on);
        p.voiceoverLoopButton.onValueChanged.AddListener(on => player.globalAudioSource.voiceoverAudio.loop = on);
        Resources.Register("backgroundAudio/Silence", AudioClip.Create("Silence", 44100, 1, 44100, false));
    }

    // The start screen's open-last-project button; the save-first dialogs: the new-project dialog's Save, Don't save and Cancel buttons, and a cancel button in each other dialog (cancelClosing, cancelOpenLastProject, ...) that closes it
    // (their Save and Don't save are the ProjectManager buttons SaveProject, SaveAndClose, CloseWithoutSaving, OpenLastProject, OpenProject, ...).
    static void BuildProjectDialogs()
    {
        ProjectManager pm = Get<ProjectManager>();
        pm.saveBeforeNewProject.onClick.AddListener(pm.SaveProject);
        pm.dontSaveBeforeNewProject.onClick.AddListener(pm.NewProject);
        pm.openLastProjectButton.onClick.AddListener(pm.RequestOpenLastProject);
        Get<MenuHandler>().fileNotFoundText.transform.SetParent(Get<MenuHandler>().fileNotFoundScreen.transform, false); // the missing file's name shows in its dialog
        foreach (Button b in new[] { pm.saveBeforeNewProject, pm.dontSaveBeforeNewProject, pm.cancelNewProject })
        {
            b.transform.SetParent(pm.saveBeforeNewProjectDialogue.transform, false);
        }
        foreach (GameObject dialog in new[] { pm.saveBeforeClosingDialogue, pm.saveBeforeNewProjectDialogue, pm.saveBeforeOpenLastProjectDialogue, pm.saveBeforeOpenOtherProjectDialogue,
            pm.saveBeforeDragOpenOtherProjectDialogue, pm.saveBeforeClosingProjectDialogue })
        {
            Button cancel = dialog == pm.saveBeforeNewProjectDialogue ? pm.cancelNewProject : Child("cancel" + dialog.name.Replace("saveBefore", "").Replace("Dialogue", ""), dialog, typeof(Image), typeof(Button)).GetComponent<Button>();
            cancel.onClick.AddListener(() => dialog.SetActive(false));
        }
    }

    // The send dialog: its cooldown checker sits on the submitter and holds the send button (SendEmail); the settings' send-gallery fields are the dialog's fields.
    static void BuildSubmission()
    {
        GallerySubmitter submitter = Get<GallerySubmitter>();
        SupportEmailChecker checker = Get<SupportEmailChecker>();
        GlobalConfig config = Get<GlobalConfig>();
        checker.isGallerySubmitterEmailChecker = true;
        checker.emailButton = submitter.transform.Find("SendEmail").GetComponent<Button>();
        config.sendGalleryNameInputField = submitter.senderName;
        config.sendGalleryEmailInputField = submitter.senderEmail;
        config.sendGalleryAuthorInputField = submitter.galleryAuthor;
    }

    // The converter's buttons are the ones named after its methods (downloadData, deleteDownloadedData, browse, execute, openFolder); the download button's label shows the progress.
    static void BuildConverter()
    {
        IxvatixConverter converter = Get<IxvatixConverter>();
        Button Method(string name) => converter.transform.Find(name).GetComponent<Button>();
        converter.downloadDataButton = Method("downloadData");
        converter.deleteDownloadedDataButton = Method("deleteDownloadedData");
        converter.browseButton = Method("browse");
        converter.executeButton = Method("execute");
        converter.openFolderButton = Method("openFolder");
        Child("Text (TMP)", converter.downloadDataButton.gameObject, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>().text = "Download";
    }

    // The dropdown options the code maps by text or index.
    static void FillDropdowns()
    {
        GrayOutButtons p = Get<GrayOutButtons>();
        Options(p.imageFormatDropdown, "Automatic", "Regular 2D", "VR180 Stereo L/R equirect.", "VR360 mono equirect.", "VR180 mono equirect.", "VR180 mono fisheye",
            "VR180 stereo T/B equirect.", "VR180 stereo L/R fisheye", "VR180 stereo T/B  fisheye", "VR180 stereo from .vr.jpg", "VR180 stereo L/R Canon 5.2mm lens",
            "VR360 mono L/R fisheye", "VR360 mono T/B fisheye", "VR360 stereo L/R equirect.", "VR360 stereo T/B equirect.", "VR360 stereo from .vr.jpg", "Regular 3D L/R",
            "Regular 3D half L/R", "Regular 3D T/B", "Regular 3D half T/B", "Regular 3D red/blue anaglyph", "Cylindrical 2D Panorama", "Cylindrical 3D Panorama L/R",
            "Cylindrical 3D Panorama half L/R", "Cylindrical 3D Panorama T/B", "Cylindrical 3D Panorama half T/B");
        MethodInfo toText = typeof(GrayOutButtons).GetMethod("EnvironmentStringToDropdownString", BindingFlags.Instance | BindingFlags.NonPublic);
        Options(p.sfxDropdown, Enum.GetNames(typeof(ImageDrariTec.ImageEnvironment)).Select(e => (string)toText.Invoke(p, new object[] { e })).ToArray());
        Options(p.acrophobiaDropdown, "Off", "Medium", "High");
        foreach (TMP_Dropdown d in new[] { p.arachnophobiaDropdown, p.carnophobiaDropdown, p.claustrophobiaDropdown, p.cynophobiaDropdown, p.entomophobiaDropdown, p.hematophobiaDropdown })
        {
            Options(d, "Off", "High");
        }
        Options(p.builtInSounds, "None", "Silence");
        CsvManager csv = Get<CsvManager>();
        // The gallery icons (CSV columns Format1-3): the code writes and selects the option text as it is and names no options; these stand in.
        foreach (TMP_Dropdown d in new[] { csv.icon1Dropdown, csv.icon2Dropdown, csv.icon3Dropdown })
        {
            Options(d, "None", "VR180", "VR360", "2D", "3D");
        }
    }

    static void Options(TMP_Dropdown dropdown, params string[] texts)
    {
        dropdown.ClearOptions();
        dropdown.AddOptions(texts.ToList());
    }
}

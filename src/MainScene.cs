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
        { typeof(Michsky.MUIP.SliderInput), "CustomInputField" }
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
            foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Where(m => m.ReturnType == typeof(void) && m.GetParameters().Length == 0 && !m.IsSpecialName && !m.IsGenericMethod))
            {
                if (c.transform.Find(m.Name) == null && !"Awake OnEnable Start Update LateUpdate OnDisable OnDestroy OnApplicationQuit".Split(' ').Contains(m.Name))
                {
                    Child(m.Name, c.gameObject, typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener((UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), c, m));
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

    // The menu strip: the menus and items that MenuHandler handles, each click handed to MenuHandler.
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
        GameObject holder = ui["buttonHolder"];
        holder.AddComponent<GridLayoutGroup>();
        for (int i = 0; i < 8; i++)
        {
            Child("Swatch " + i, holder, typeof(Image), typeof(Button), typeof(ColorSwatchButton));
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
        Options(p.builtInSounds, "None");
        CsvManager csv = Get<CsvManager>();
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

/*
 * Binds a side panel of per-image settings to the image model objects. It grays out or enables
 * controls according to the chosen image format, the audio paths, the GPS text and whether the
 * timeline holds any interactable thumbnail, and it moves values in both directions. Start grays
 * everything and registers onValueChanged listeners that copy a control's value into every image
 * in ImageSelector.currentlySelected. UpdateImageDrariTecAfterImageSwitch pushes
 * LocalGallery.currentImageDrariTec into the controls, and Update copies the controls back into
 * that image every frame. Because of that per-frame pull, every value a control shows must be
 * loaded from the image on a switch before the next Update, or the previous image's value is
 * written over it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.IO;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// All controls are wired in the Inspector. The ones touched in Start and Update are dereferenced
/// without null checks, so each must be assigned or the component throws on every frame.
/// </summary>
public class GrayOutButtons : MonoBehaviour
{
    /// <summary>
    /// The direct children of this object are the thumbnails that CheckForActiveThumbnails scans.
    /// If it has no children, or none of their buttons is interactable, the browse, built-in sound,
    /// apply-to-all and GPS controls are disabled.
    /// </summary>
    public GameObject timelineContent;

	[Header("Image format")]
	public Slider cinemaWallSlider;
    public TextMeshProUGUI sliderValue;
    public Image cinemaWallSliderBackground;
    public TextMeshProUGUI cinemaWallOffsetText;

    public Toggle copyrightToggleButton;
    public TextMeshProUGUI showCopyrightTextTittle;
    public TMP_InputField copyrightInputField;
    public TextMeshProUGUI copyrightText;

    public TextMeshProUGUI panoramaHorizontalDegreesTittle;
    public TextMeshProUGUI panoramaHorizontalDegreesText;
    public TMP_InputField  panoramaHorizontalDegreesInputField;

    public TextMeshProUGUI startRotationTittle;
    public TextMeshProUGUI startRotationText;
    public TextMeshProUGUI startRotationValue;
    public Slider startRotationSlider;

    public TMP_Dropdown imageFormatDropdown;
    
	public TMP_InputField descriptionInputField;
    public TMP_InputField nameInputField;
    public TMP_InputField imageAutoswitchInputField;
    public Toggle ambientBackgroundForLovFovToggle;
    public Toggle showExifInformationToggle;
    public Toggle allowMoreAliasingToggle;
    public TMP_InputField minimumAge;
    

    public GameObject startRotationLine;

    public Button applyCopyrightToAllButton;
    public Toggle swapLRToggle;
    public TextMeshProUGUI swapLRText;


	[Header("Location")]
	public Toggle showGpsToggleButton;
    public TextMeshProUGUI showGpsInTheAppTitle;
    public TMP_InputField LatitudeInputField;
    public TextMeshProUGUI LatitudeText;
    public TextMeshProUGUI LongitudeText;
    public TMP_InputField LongitudeInputField;
    public TextMeshProUGUI altitudeTittle;
    public TMP_InputField altitudeInputField;
    public TextMeshProUGUI altitudeText;
    public Button openInBrowser;
    public Button applyGPSToAllButton;
    public Button resetGpsToImageMetadata;


    [Header("Special effects")]
    public Button colorPicker;
    public Button eyeDropper;
    public Image eyeDropperIcon;
    public TextMeshProUGUI environmentEffectText;
    public TMP_Dropdown sfxDropdown;
    public Image environmentEffectColor;

    [Header("Audio")]
    public Button backgroundCloseButton;
    public Button backgroundPlayButton;
    public Button backgroundStopButton;
    public Toggle backgroundLoopButton;
    public Image backgroundVolumeIcon;
    public Slider backgroundVolumeSlider;
    public Image backgroundVolumeSliderFillImage;
    public Slider backgroundTimelineSlider;
    public TMP_InputField backgroundAudioPath;
    public Button backgroundBrowseButton;
    public TextMeshProUGUI backgroundAudioInvalidFile;
    public TMP_Dropdown builtInSounds;

    /// <summary>
    /// Built-in sound paths are built as this folder plus the option text plus ".mp3". Every such
    /// path therefore starts with "Assets", which is the prefix the background invalid-file checks
    /// exempt from the File.Exists test.
    /// </summary>
    const string folderPath = "Assets/Resources/backgroundAudio/";
    public SoundLoader soundLoader;
    public AudioPlaybackManager audioPlaybackManager;
    public Button applyBackgroundAudioToAll;

    public Button voiceoverCloseButton;
    public Button voiceoverPlayButton;
    public Button voiceoverStopButton;
    public Toggle voiceoverLoopButton;
    public Image voiceoverVolumeIcon;
    public Slider voiceoverVolumeSlider;
    public Image voiceoverVolumeSliderFillImage;
    public Slider voiceoverTimelineSlider;
    public TMP_InputField voiceoverAudioPath;
    public Button voiceoverBrowseButton;
    public TextMeshProUGUI voiceoverAudioInvalidFile;

    public TextMeshProUGUI backgroundTotalLengthText;
    public TextMeshProUGUI voiceoverTotalLengthText;

    public Toggle DisableSoundForSwitchingImages;
    public Toggle lowerMusicDuringVoiceOver;

    [Header("Calendar")]
    public Button calendarApplyButton;
    public Button calendarClearButton;
    public Button calendarDefaultTimeAndDateButton;
    public Text showTimeAndDate;
    public Toggle showDateToggle;
    public Toggle showTimeToggle;
    public Toggle showOnlyYearToggle;

    [Header("Phobias")]
    public PhobiaRect phobiaRectManager;
    public TMP_Dropdown acrophobiaDropdown;

    public TMP_Dropdown arachnophobiaDropdown;
    public TMP_Dropdown carnophobiaDropdown;
    public TMP_Dropdown entomophobiaDropdown;
    public TMP_Dropdown cynophobiaDropdown;
    public TMP_Dropdown claustrophobiaDropdown;
    public TMP_Dropdown hematophobiaDropdown;
    /// <summary>
    /// Filled once at the end of Start with the seven phobia dropdowns. Because it is a set, adding
    /// the same dropdown twice keeps a single entry; it stays empty until Start has run.
    /// </summary>
    public HashSet<TMP_Dropdown> phobiaDropdowns = new HashSet<TMP_Dropdown>();

    /// <summary>
    /// Parsed from an HTML colour string in Start. It is then used as the accent colour for enabled
    /// slider fills, volume icons, the cinema wall background and the eyedropper icon, so gray
    /// versus this colour marks a control as off or on.
    /// </summary>
    private Color errorColor;

    [Header("Other")]
    public ProjectManager projectManager;
    public Image exportStatusImage;
    public Button exportToProjectButton;
    public TextMeshProUGUI exportStatusText;
    public Button exportCsvButton;
    public Button exportToDropbox;
    public GameObject exportToDropboxStatus;

    public GameObject noteForSavingTheProject;


    int minimumCopyRightLength = 5;
    // Start is called before the first frame update
    public void Start()
    {
        // The accent colour is parsed before any Update runs, because the per-frame audio handlers
        // and the format switch read it.
        ColorUtility.TryParseHtmlString("#407EC9", out errorColor);

		// The panel starts with every format-dependent control grayed. SelectImageFormatForImage
		// re-enables only the controls that suit the chosen format.
		panoramaHorizontalDegreesTittle.color = Color.gray;
        panoramaHorizontalDegreesText.color = Color.gray;
        panoramaHorizontalDegreesInputField.interactable = false;

        startRotationText.color =  Color.gray;
        startRotationTittle.color = Color.gray;
        startRotationValue.color =  Color.gray;
        startRotationSlider.interactable = false;
        startRotationSlider.fillRect.GetComponent<Image>().color = Color.grey;
        startRotationLine.SetActive(false);

        //cinemaWallSlider
        cinemaWallSlider.interactable = false;
		sliderValue.color = Color.gray;
		cinemaWallSliderBackground.color = Color.gray;
        cinemaWallOffsetText.color = Color.gray;

        // The swap toggle is reset here, before its listener is added at the end of Start, so this
        // default is not copied into any selected image.
        swapLRToggle.interactable = false;
        swapLRText.color = Color.gray;
        swapLRToggle.isOn = false;

        showCopyrightTextTittle.color =  Color.gray;

		// GPS visibility starts switched on but locked. HandleGps unlocks the toggle each frame
		// once a thumbnail is active and a non-zero latitude or longitude is entered.
		showGpsToggleButton.isOn = true;
        showGpsToggleButton.interactable = false;
		showGpsInTheAppTitle.color = Color.gray;
        LatitudeInputField.interactable =false;
        LongitudeInputField.interactable =false;
        altitudeInputField.interactable = false;
		resetGpsToImageMetadata.interactable = false;
		openInBrowser.interactable = false;
        applyGPSToAllButton.interactable = false;

        applyCopyrightToAllButton.interactable = false;
        
        colorPicker.interactable = false;
        eyeDropper.interactable = false;
        environmentEffectText.color = Color.gray;
        eyeDropperIcon.color = Color.gray;

		// The audio controls start disabled. From the first Update on,
		// HandleBackgroundAudioRelatedUI and HandleVoiceOverAudioRelatedUI recompute them from
		// whether a path is entered.
		backgroundCloseButton.interactable = false;
        backgroundPlayButton.interactable = false;
        backgroundPlayButton.interactable = false;
        backgroundLoopButton.interactable = false;
        backgroundVolumeIcon.color = Color.gray;
        backgroundVolumeSlider.interactable = false;
        backgroundTimelineSlider.interactable = false;
        backgroundVolumeSliderFillImage.color = Color.gray;
        backgroundBrowseButton.interactable = false;
        backgroundAudioInvalidFile.enabled = false;
        builtInSounds.interactable = false;
        applyBackgroundAudioToAll.interactable = false;

        voiceoverCloseButton.interactable = false;
        voiceoverPlayButton.interactable = false;
        voiceoverPlayButton.interactable = false;
        voiceoverLoopButton.interactable = false;
        voiceoverVolumeIcon.color = Color.gray;
        voiceoverVolumeSlider.interactable = false;
        voiceoverTimelineSlider.interactable = false;
        voiceoverVolumeSliderFillImage.color = Color.gray;
        voiceoverBrowseButton.interactable = false;
        voiceoverAudioInvalidFile.enabled = false;

        // The reset-date button stays off until HandleTimeAndDateRelatedUI finds a current image
        // with a non-empty jpegDateTime while its ButtonPauser flag allows changes.
        calendarDefaultTimeAndDateButton.interactable = false;

        // When the folder lookup returns an empty string, the Dropbox export button is blocked.
        // The first Image found under the status object turns red and its first text gets a
        // message. Otherwise the status object keeps its scene layout.
        if (DropboxManager.GetDropboxFolderPath() == String.Empty) //No Dropbox-folder found
        {
            exportToDropbox.interactable = false;
            exportToDropboxStatus.transform.GetComponentInChildren<Image>().color = Color.red;
            exportToDropboxStatus.transform.GetComponentInChildren<TextMeshProUGUI>().text = "Dropbox folder not found";
        }
            
        // Listeners are added only after all the default assignments above, so those defaults do
        // not reach any image. Each AddListener call adds a new subscription, so running Start a
        // second time would register every handler twice.
        nameInputField.onValueChanged.AddListener(delegate {ChangeSelectedNames(); });
        descriptionInputField.onValueChanged.AddListener(delegate {ChangeSelectedDescriptions(); });
        imageFormatDropdown.onValueChanged.AddListener(delegate {ChangeSelectedImageFormats(); });
        imageAutoswitchInputField.onValueChanged.AddListener(delegate {ChangeSelectedImageAutoSwitch(); });
        panoramaHorizontalDegreesInputField.onValueChanged.AddListener(delegate {ChangeSelectedPanoHorizontalDegrees(); });
        ambientBackgroundForLovFovToggle.onValueChanged.AddListener(delegate {ChangeSelectedAmbientBackground(); });
        allowMoreAliasingToggle.onValueChanged.AddListener(delegate {ChangeMoreAliasingAllowed(); });
        showExifInformationToggle.onValueChanged.AddListener(delegate {ChangeSelectedShowEXIF(); });
        startRotationSlider.onValueChanged.AddListener(delegate {ChangeSelectedStartRotation(); });
        minimumAge.onValueChanged.AddListener(delegate {ChangeSelectedMinimumAge(); });
        cinemaWallSlider.onValueChanged.AddListener(delegate {ChangeSelectedWallOffset(); });
        swapLRToggle.onValueChanged.AddListener(delegate {ChangeSelectedSwapLR(); });
        copyrightToggleButton.onValueChanged.AddListener(delegate {ChangeSelectedShowCopyrightToggle(); });
        copyrightInputField.onValueChanged.AddListener(delegate {ChangeSelectedCopyrightName(); });

        showGpsToggleButton.onValueChanged.AddListener(delegate {ChangeSelectedShowGPSToggle(); });
        LatitudeInputField.onValueChanged.AddListener(delegate {ChangeSelectedGPSLat(); });
        LongitudeInputField.onValueChanged.AddListener(delegate {ChangeSelectedGPSLong(); });
        altitudeInputField.onValueChanged.AddListener(delegate {ChangeSelectedGPSAltitude(); });

        sfxDropdown.onValueChanged.AddListener(delegate {ChangeSelectedSFX(); });
        // The effect colour reaches the selection only when the ColorPickingButton on the swatch
        // raises onEndPick, not for each intermediate colour. UpdateImageDrariTec still copies the
        // swatch colour into the current image every frame.
        environmentEffectColor.gameObject.GetComponent<ColorPickerUtil.ColorPickingButton>().onEndPick.AddListener(delegate { ChangeSelectedSFXColor(); });

        backgroundAudioPath.onValueChanged.AddListener(delegate {ChangeSelectedBackgroundAudio(); });
        voiceoverAudioPath.onValueChanged.AddListener(delegate {ChangeSelectedVoiceOverAudio(); });
        backgroundVolumeSlider.onValueChanged.AddListener(delegate {ChangeSelectedBackgroundAudioVolume(); });
        backgroundLoopButton.onValueChanged.AddListener(delegate {ChangeSelectedBackgroundAudioLoop(); });
        voiceoverVolumeSlider.onValueChanged.AddListener(delegate {ChangeSelectedVoiceOverAudioVolume(); });
        voiceoverLoopButton.onValueChanged.AddListener(delegate {ChangeSelectedVoiceOverAudioLoop(); });		
		lowerMusicDuringVoiceOver.onValueChanged.AddListener(delegate { ChangeLowerMusicDuringVoiceover(); });
		DisableSoundForSwitchingImages.onValueChanged.AddListener(delegate { ChangeSelectedUIClickSoundDisabling(); });

        showDateToggle.onValueChanged.AddListener(delegate { ChangeSelectedShowDateToggle(); });
        showTimeToggle.onValueChanged.AddListener(delegate { ChangeSelectedShowTimeToggle(); });
        showOnlyYearToggle.onValueChanged.AddListener(delegate { ChangeSelectedShowOnlyYearToggle(); });

        // Acrophobia has its own three-level handler. The other six phobias share the two-level
        // ChangeFearOffHighSettings. Each lambda passes the lowercase name that is stored in
        // GraphicsOption.Name.
        acrophobiaDropdown.onValueChanged.AddListener(delegate {ChangeAcrophobiaOffMediumHighSettings("acrophobia"); });
        arachnophobiaDropdown.onValueChanged.AddListener(delegate {ChangeFearOffHighSettings("arachnophobia", arachnophobiaDropdown); });
        carnophobiaDropdown.onValueChanged.AddListener(delegate {ChangeFearOffHighSettings("carnophobia", carnophobiaDropdown); });
        claustrophobiaDropdown.onValueChanged.AddListener(delegate {ChangeFearOffHighSettings("claustrophobia", claustrophobiaDropdown); });
        cynophobiaDropdown.onValueChanged.AddListener(delegate {ChangeFearOffHighSettings("cynophobia", cynophobiaDropdown); });
        entomophobiaDropdown.onValueChanged.AddListener(delegate {ChangeFearOffHighSettings("entomophobia", entomophobiaDropdown); });
        hematophobiaDropdown.onValueChanged.AddListener(delegate {ChangeFearOffHighSettings("hematophobia", hematophobiaDropdown); });
        phobiaDropdowns.Add(acrophobiaDropdown);
        phobiaDropdowns.Add(arachnophobiaDropdown);
        phobiaDropdowns.Add(carnophobiaDropdown);
        phobiaDropdowns.Add(claustrophobiaDropdown);
        phobiaDropdowns.Add(cynophobiaDropdown);
        phobiaDropdowns.Add(entomophobiaDropdown);
        phobiaDropdowns.Add(hematophobiaDropdown);
	}

    /// <summary>
    /// Runs every frame from Update. Close, play, loop and both sliders follow only whether the
    /// background path field has text. The browse buttons, the built-in sound dropdown and
    /// apply-to-all follow the timeline instead.
    /// </summary>
    private void HandleBackgroundAudioRelatedUI()
    {
		// Any non-empty text counts as a file here, including the literal "empty" that the
		// invalid-file checks treat as no file.
		bool haveAudioFile = !string.IsNullOrEmpty(backgroundAudioPath.text);
		bool activeThumbnallsFound = CheckForActiveThumbnails();

		backgroundCloseButton.interactable = haveAudioFile;
        backgroundPlayButton.interactable = haveAudioFile;
        backgroundPlayButton.interactable = haveAudioFile;
        backgroundLoopButton.interactable = haveAudioFile;

        backgroundVolumeSlider.interactable = haveAudioFile;
        backgroundTimelineSlider.interactable = haveAudioFile;
        if(haveAudioFile)
        {
			backgroundVolumeSliderFillImage.color = errorColor;
			// The icon grays only at exactly 0. A slider at 0 shows gray, while 0.01 shows the
			// accent colour.
			backgroundVolumeIcon.color = (backgroundVolumeSlider.value == 0) ? Color.gray : errorColor;
		}
        else
        {
			backgroundVolumeIcon.color = Color.gray;
			backgroundVolumeSliderFillImage.color = Color.gray;
		}

        

        // Both browse buttons are set here, so the voice-over browse button follows the timeline,
        // not the voice-over path. An empty timeline, or one with no interactable thumbnail
        // button, disables them.
        if(timelineContent.transform.childCount == 0 || !activeThumbnallsFound)
        {
			backgroundBrowseButton.interactable = false;
			voiceoverBrowseButton.interactable = false;
            builtInSounds.interactable = false;
            // While this ButtonPauser flag is false, the apply-to-all button keeps whatever state
            // it already has.
            if (ButtonPauser.applyAudioToAllButtonIsAllowedToBeInteractable)
            applyBackgroundAudioToAll.interactable = false;
        }
        else
        {
            backgroundBrowseButton.interactable = true;
			voiceoverBrowseButton.interactable = true;
            builtInSounds.interactable = true;
            if (ButtonPauser.applyAudioToAllButtonIsAllowedToBeInteractable)
            applyBackgroundAudioToAll.interactable = true;
        }
	}

    /// <summary>
    /// Same per-frame rule as background audio, driven only by whether the voice-over path field
    /// has text. No thumbnail check is made for these controls.
    /// </summary>
    private void HandleVoiceOverAudioRelatedUI()
    {
        bool haveAudioFile = !string.IsNullOrEmpty(voiceoverAudioPath.text);

        voiceoverCloseButton.interactable = haveAudioFile;
        voiceoverPlayButton.interactable = haveAudioFile;
        voiceoverPlayButton.interactable = haveAudioFile;
        voiceoverLoopButton.interactable = haveAudioFile;

        voiceoverVolumeSlider.interactable = haveAudioFile;
        voiceoverTimelineSlider.interactable = haveAudioFile;

        if(haveAudioFile)
        {
            voiceoverVolumeSliderFillImage.color = errorColor;
			voiceoverVolumeIcon.color = (voiceoverVolumeSlider.value == 0) ? Color.gray : errorColor;
        } else {
			voiceoverVolumeSliderFillImage.color = Color.gray;
			voiceoverVolumeIcon.color = Color.gray;
		}
    }

    /// <summary>
    /// Apply follows the presence of an active thumbnail. Clear also needs the showTimeAndDate text
    /// to be enabled. Reset needs a current image with a non-empty jpegDateTime. Apply and reset
    /// are left alone while their ButtonPauser flags are false.
    /// </summary>
    private void HandleTimeAndDateRelatedUI()
    {
        bool activeThumbnallsFound = CheckForActiveThumbnails();

        if(ButtonPauser.applyTimeAndDateButtonIsAllowedToBeInteractable)
            calendarApplyButton.interactable = activeThumbnallsFound;
        calendarClearButton.interactable = showTimeAndDate.enabled && CheckForActiveThumbnails();
        if(ButtonPauser.resetTimeAndDateButtonIsAllowedToBeInteractable)
            calendarDefaultTimeAndDateButton.interactable = LocalGallery.currentImageDrariTec != null && !string.IsNullOrEmpty(LocalGallery.currentImageDrariTec.jpegDateTime);
    }

    #region onValueChanged functions
    

    /// <summary>
    /// Each handler in this region runs from a listener added in Start. It returns at once when
    /// nothing is selected; otherwise it writes the control's current value into every selected
    /// image, so one edit changes a whole multi-selection.
    /// </summary>
    public void ChangeSelectedWallOffset()
    {
        if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            imageDrariTec.cinemaWallOffset = cinemaWallSlider.value;
        }
    }

	/// <summary>
	/// The same toggle value goes to every selected image. UpdateImageDrariTec also copies it into
	/// the current image each frame.
	/// </summary>
	public void ChangeSelectedSwapLR()
	{
		if(ImageSelector.currentlySelected.Count < 1)
			return;

		foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
		{
            imageDrariTec.swapLeftRight = swapLRToggle.isOn;
		}
	}

    

    /// <summary>
    /// Stores the inverse of the toggle. An image is rewritten only when its flag equals the
    /// toggle, which gives the same result as always assigning the inverse: with the toggle on, a
    /// stored true becomes false and a stored false stays false.
    /// </summary>
    public void ChangeSelectedAmbientBackground()
    {
        if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            if(imageDrariTec.disabledBackgroundForLowFov == ambientBackgroundForLovFovToggle.isOn)
                imageDrariTec.disabledBackgroundForLowFov = !ambientBackgroundForLovFovToggle.isOn;
        }
    }
    

    public void ChangeSelectedShowCopyrightToggle()
    {
        if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            imageDrariTec.showCopyright = copyrightToggleButton.isOn;
        }
    }

    /// <summary>
    /// Stores the text as typed, even below the minimum length. UpdateImageDrariTec only disables
    /// the show toggle for short text; it does not clear it.
    /// </summary>
    public void ChangeSelectedCopyrightName()
    {
        if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            imageDrariTec.copyright = copyrightInputField.text;
        }
    }

    public void ChangeSelectedShowGPSToggle()
    {
        if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            imageDrariTec.showGPS = showGpsToggleButton.isOn;
        }
    }

    /// <summary>
    /// Latitude is kept twice: as x of gpsLatLongAltitude and as y of gpsLongLatAltitude. Both are
    /// set from the same invariant-culture parse, so "48.137" stores 48.137 whatever the system
    /// locale.
    /// </summary>
    public void ChangeSelectedGPSLat()
    {
        if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
			// float.Parse throws on empty or non-numeric text such as "" or "48.1a". The catch
			// logs the failure and leaves that image unchanged. The text is the same for every
			// image, so the whole selection keeps its old latitude.
			try
			{
				imageDrariTec.gpsLatLongAltitude = new Vector3(float.Parse(LatitudeInputField.text, CultureInfo.InvariantCulture), imageDrariTec.gpsLatLongAltitude.y, imageDrariTec.gpsLatLongAltitude.z);
				imageDrariTec.gpsLongLatAltitude = new Vector3(imageDrariTec.gpsLongLatAltitude.x, float.Parse(LatitudeInputField.text, CultureInfo.InvariantCulture), imageDrariTec.gpsLongLatAltitude.z);
			} catch {
				Debug.Log( "Parsing Latitude failed" );
			}
        }
    }

    /// <summary>
    /// Mirror of the latitude handler: longitude goes to y of gpsLatLongAltitude and to x of
    /// gpsLongLatAltitude, each parsed with the invariant culture.
    /// </summary>
    public void ChangeSelectedGPSLong()
    {
        if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
			try
			{
				imageDrariTec.gpsLatLongAltitude = new Vector3(imageDrariTec.gpsLatLongAltitude.x, float.Parse(LongitudeInputField.text, CultureInfo.InvariantCulture), imageDrariTec.gpsLatLongAltitude.z);
				imageDrariTec.gpsLongLatAltitude = new Vector3(float.Parse(LongitudeInputField.text, CultureInfo.InvariantCulture), imageDrariTec.gpsLongLatAltitude.y, imageDrariTec.gpsLongLatAltitude.z);
			} catch {
				Debug.Log( "Parsing Longitude failed" );
			}
        }
    }

	 /// <summary>
	 /// Altitude is the z component of both vectors. A parse failure is swallowed without a log
	 /// entry and leaves every selected image unchanged.
	 /// </summary>
	 public void ChangeSelectedGPSAltitude()
    {
		if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
			try
			{
				imageDrariTec.gpsLatLongAltitude = new Vector3(imageDrariTec.gpsLatLongAltitude.x, imageDrariTec.gpsLatLongAltitude.y, float.Parse(altitudeInputField.text, CultureInfo.InvariantCulture));
				imageDrariTec.gpsLongLatAltitude = new Vector3(imageDrariTec.gpsLongLatAltitude.x, imageDrariTec.gpsLongLatAltitude.y, float.Parse(altitudeInputField.text, CultureInfo.InvariantCulture));
			} catch {
				
			}
        }
    }

    public void ChangeSelectedPanoHorizontalDegrees()
    {
        if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            // The target starts at 0 for each image and is passed by ref to Parsers.parseFloat.
            // Whatever it holds afterwards is stored, so unreadable text produces whatever that
            // parser leaves in it.
            float newCylinderPanoramaHorizontalDegrees = 0;
		    Parsers.parseFloat( panoramaHorizontalDegreesInputField.text, ref newCylinderPanoramaHorizontalDegrees, "panoramaHorizontalDegreesInputField" );
            imageDrariTec.cylinderPanoramaHorizontalDegrees = newCylinderPanoramaHorizontalDegrees;
        }
    }
    

    /// <summary>
    /// Only the slider value is stored. The startRotationValue text, which UpdateImageDrariTec
    /// compares against the current image, is not written by this method.
    /// </summary>
    public void ChangeSelectedStartRotation()
    {
        if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            imageDrariTec.startRotationOffsetFor360 = startRotationSlider.value;
        }
    }

    /// <summary>
    /// Stores the raw field text, including an empty string when the field is cleared. No existence
    /// check is made here; the invalid-file label is handled by the check methods and the
    /// image-switch refresh.
    /// </summary>
    public void ChangeSelectedBackgroundAudio()
	{
		if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            imageDrariTec.audioBackgroundFile = backgroundAudioPath.text;
        }
	}

	public void ChangeSelectedVoiceOverAudio()
	{
		if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            imageDrariTec.audioVoiceOverFile = voiceoverAudioPath.text;
        }
	}

    /// <summary>
    /// The slider value goes unchanged into each selected image. A value of 0 also grays the volume
    /// icon in the per-frame audio handler.
    /// </summary>
    public void ChangeSelectedBackgroundAudioVolume()
    {
		if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            imageDrariTec.scaleAudioBackgroundVolume = backgroundVolumeSlider.value;
        }
    }

	public void ChangeLowerMusicDuringVoiceover()
	{
		if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
			imageDrariTec.lowerMusicDuringVoiceover = lowerMusicDuringVoiceOver.isOn;
        }
	}

    public void ChangeSelectedUIClickSoundDisabling()
    {
        if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            imageDrariTec.disableImageSwitchSound = DisableSoundForSwitchingImages.isOn;
        }
    }
              

    public void ChangeSelectedBackgroundAudioLoop()
	{
		if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            imageDrariTec.loopAudioBackground = backgroundLoopButton.isOn;
        }
	}

    public void ChangeSelectedVoiceOverAudioVolume()
    {
		if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            imageDrariTec.scaleAudioVoiceOverVolume = voiceoverVolumeSlider.value;
        }
    }

    public void ChangeSelectedVoiceOverAudioLoop()
	{
		if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            imageDrariTec.loopAudioVoiceOver = voiceoverLoopButton.isOn;
        }
	}

    /// <summary>
    /// Reads the shared builtInSounds dropdown. "None" leaves every path unchanged. Otherwise an
    /// option "Forest" gives "Assets/Resources/backgroundAudio/Forest.mp3", which is stored in each
    /// selected image.
    /// </summary>
    public void ChangeSelectedBackgroundBuiltInSound()
    {
        if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            if(builtInSounds.options[builtInSounds.value].text != "None")
            {
                imageDrariTec.audioBackgroundFile = folderPath + builtInSounds.options[builtInSounds.value].text + ".mp3"; 
                // Every selected image gets the same path, so the field ends up showing that path
                // no matter which image came last.
                backgroundAudioPath.text = imageDrariTec.audioBackgroundFile;
            }
        }
    }

    /// <summary>
    /// Uses the same builtInSounds dropdown as the background handler but writes the voice-over
    /// path and field. "None" again changes nothing.
    /// </summary>
    public void ChangeSelectedVoiceOverBuiltInSound()
    {
        if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            if(builtInSounds.options[builtInSounds.value].text != "None")
            {
                imageDrariTec.audioVoiceOverFile = folderPath + builtInSounds.options[builtInSounds.value].text + ".mp3";
                voiceoverAudioPath.text = imageDrariTec.audioVoiceOverFile;
            }
        }
    }

	public void ChangeSelectedShowDateToggle()
    {
        
        if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            imageDrariTec.showDate = showDateToggle.isOn;
        }
    }

    public void ChangeSelectedShowTimeToggle()
    {
        if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            imageDrariTec.showTime = showTimeToggle.isOn;
        }
    }

    public void ChangeSelectedShowOnlyYearToggle()
    {
        if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            imageDrariTec.showOnlyYear = showOnlyYearToggle.isOn;
        }
    }
	
	public void ChangeSelectedShowEXIF()
	{
        if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            imageDrariTec.showExif = showExifInformationToggle.isOn;
        }
	}

	public void ChangeMoreAliasingAllowed()
	{
		if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            imageDrariTec.allowMoreAliasing = allowMoreAliasingToggle.isOn;
        }
	}

	/// <summary>
	/// Dropdown index 0 removes every element with this exact, case-sensitive name. Indexes 1 and 2
	/// set the first matching element to medium or high, or append a new GraphicsOption when none
	/// exists. Any other index leaves the list unchanged.
	/// </summary>
	public void ChangeAcrophobiaOffMediumHighSettings(string phobiaName)
	{
        if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            // The dropdown is read on every pass, but the value is the same for all selected
            // images.
            int currentSelection = acrophobiaDropdown.value;

            switch (currentSelection)
            {
                case 0: // "Off" selected
                    // RemoveAll also drops elements with this name that carry a screen rectangle,
                    // so choosing Off removes this phobia's rectangles from every selected image.
                    imageDrariTec.phobiaElements.RemoveAll(element => element.Name == phobiaName);
                    break;
                    
                case 1: // "Medium" selected
                    // Find returns only the first element with the name. If an image holds
                    // several, only that first one has its Quality changed.
                    GraphicsOption mediumElement = imageDrariTec.phobiaElements.Find(element => element.Name == phobiaName);
                    if (mediumElement != null)
                    {
                        mediumElement.Quality = GraphicsOption.QualityLevel.medium;
                    }
                    else
                    {
                        GraphicsOption newElement = new GraphicsOption(phobiaName, "medium");
                        imageDrariTec.phobiaElements.Add(newElement);
                    }
                    break;
                    
                case 2: // "High" selected
                    GraphicsOption highElement = imageDrariTec.phobiaElements.Find(element => element.Name == phobiaName);
                    if (highElement != null)
                    {
                        highElement.Quality = GraphicsOption.QualityLevel.high;
                    }
                    else
                    {
                        GraphicsOption newElement = new GraphicsOption(phobiaName, "high");
                        imageDrariTec.phobiaElements.Add(newElement);
                    }
                    break;
            }
        }
	}

	/// <summary>
	/// Two-level form used by the other six phobias; it reads the dropdown passed as parent. Index
	/// 0 removes all elements with the name and index 1 sets or appends a high element. Higher
	/// indexes are ignored.
	/// </summary>
	public void ChangeFearOffHighSettings(string phobiaName, TMP_Dropdown parent)
	{
        if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            int currentSelection = parent.value;

            switch (currentSelection)
            {
                case 0: // "Off" selected
                    imageDrariTec.phobiaElements.RemoveAll(element => element.Name == phobiaName);
                    break;
                    
                case 1: // "High" selected
                    GraphicsOption highElement = imageDrariTec.phobiaElements.Find(element => element.Name == phobiaName);
                    if (highElement != null)
                    {
                        highElement.Quality = GraphicsOption.QualityLevel.high;
                    }
                    else
                    {
                        GraphicsOption newPhobiaElement = new GraphicsOption(phobiaName, "high");
                        imageDrariTec.phobiaElements.Add(newPhobiaElement);
                    }
                    break;
            }
        }
	}

	/// <summary>
	/// The option label is turned into an enum name before SetImageEnvironment, so "Hot Air
	/// Balloons &amp; Birds" becomes "HotAirBalloonsBirds". A label missing from the table is
	/// passed unchanged, so it must already spell an enum name.
	/// </summary>
	public void ChangeSelectedSFX()
    {
        if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            string setSelection_1 = sfxDropdown.options[sfxDropdown.value].text;
            setSelection_1 = SetEnvironmentToString(setSelection_1);
            imageDrariTec.SetImageEnvironment(setSelection_1);
        }
    }

    /// <summary>
    /// Copies the swatch's Image colour, so the picker must have set environmentEffectColor.color
    /// before onEndPick fires.
    /// </summary>
    public void ChangeSelectedSFXColor()
    {
        if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            imageDrariTec.imageEnvironmentEffectColor = environmentEffectColor.color;
        }
    }

    /// <summary>
    /// Same pattern as the float fields but uses Parsers.parseInt with its third argument true. The
    /// target starts at 0 for each image.
    /// </summary>
    public void ChangeSelectedMinimumAge()
    {
        if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            int newMinimumAgeRequiredToWatch = 0;
		    Parsers.parseInt( minimumAge.text, ref newMinimumAgeRequiredToWatch, true );
            imageDrariTec.minimumAgeRequiredToWatch = newMinimumAgeRequiredToWatch;
        }
    }

    /// <summary>
    /// The name text is copied as is. An empty field stores an empty name, which the image-switch
    /// refresh later replaces in the field with the file name from imageURL.
    /// </summary>
    public void ChangeSelectedNames()
    {
        if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            imageDrariTec.imageName = nameInputField.text;
        }
    }

    public void ChangeSelectedDescriptions()
    {
        if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            imageDrariTec.description = descriptionInputField.text;
        }
    }

    /// <summary>
    /// Delegates to SelectImageFormatForImage for each image, which also recolours the panel on
    /// every pass. The index is the same each time, so the panel ends up matching the chosen
    /// format.
    /// </summary>
    public void ChangeSelectedImageFormats()
    {
        if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            SelectImageFormatForImage(imageDrariTec, imageFormatDropdown.value);
        }
    }

    /// <summary>
    /// Parsed separately for each image from the same text, so the whole selection gets the same
    /// autoswitch seconds.
    /// </summary>
    public void ChangeSelectedImageAutoSwitch()
    {
        if(ImageSelector.currentlySelected.Count < 1)
            return;

        foreach( ImageDrariTec imageDrariTec in ImageSelector.currentlySelected )
        {
            float newAutoswitchvalue = 0;
		    Parsers.parseFloat( imageAutoswitchInputField.text, ref newAutoswitchvalue, "imageAutoswitchInputField" );
            imageDrariTec.autoSwitchToNextImageSeconds = newAutoswitchvalue;
        }
    }

	#endregion

	#region update functions
    /// <summary>
    /// Runs every frame. The enabled-state passes for audio and date come first, then
    /// UpdateImageDrariTec copies the controls into the current image, and HandleGps runs last.
    /// </summary>
    public void Update()
    {
        HandleBackgroundAudioRelatedUI();
        HandleVoiceOverAudioRelatedUI();
        HandleTimeAndDateRelatedUI();
        UpdateImageDrariTec();
        HandleGps();
    }

    /// <summary>
    /// The GPS fields and the visibility toggle are enabled only while some thumbnail is
    /// interactable. With none, the title grays and the method returns before reaching
    /// openInBrowser, which keeps its last state.
    /// </summary>
    public void HandleGps()
    {
        showGpsToggleButton.interactable = CheckForActiveThumbnails();
        LatitudeInputField.interactable = CheckForActiveThumbnails();
		LongitudeInputField.interactable = CheckForActiveThumbnails();
		
		altitudeInputField.interactable = CheckForActiveThumbnails();
        if(!CheckForActiveThumbnails())
        {
            showGpsInTheAppTitle.color = Color.gray;
            showGpsToggleButton.interactable = false;
			return;
		}
		
		// A coordinate counts as set when its text is neither empty nor "0.000000", the F6 form of
		// zero written on an image switch. Other spellings of zero, such as "0", count as set.
		// Latitude "0.000000" with longitude "11.575000" still enables the toggle.
		bool haveValidLatOrLon = (LatitudeInputField.text != "0.000000" && LatitudeInputField.text != "") ||
                                 (LongitudeInputField.text != "0.000000" && LongitudeInputField.text != "");
		
		showGpsInTheAppTitle.color = haveValidLatOrLon ? Color.white : Color.gray;
		showGpsToggleButton.interactable = haveValidLatOrLon;

        // Past the early return, CheckForActiveThumbnails is already true, so openInBrowser simply
        // follows haveValidLatOrLon.
        if(!haveValidLatOrLon && CheckForActiveThumbnails())
            openInBrowser.interactable = false;
		else
            openInBrowser.interactable = true;
	}

	/// <summary>
	/// Loads the current image into every control after a switch. It must cover each field
	/// UpdateImageDrariTec reads back, because that method runs next frame and would otherwise copy
	/// the previous image's control values into this image. Setting a toggle's isOn, or a slider's
	/// or dropdown's value, to a different value raises onValueChanged, so Start's listeners also
	/// write these values into every selected image.
	/// </summary>
	public void UpdateImageDrariTecAfterImageSwitch()
    {
        Debug.Log("Now in UpdateImageDrariTecAfterImageSwitch");
        ImageDrariTec currentImageDrariTec = LocalGallery.currentImageDrariTec;
        if(currentImageDrariTec == null)
            return;

        ImageDrariTec.ImageEnvironment currentEnvironment = currentImageDrariTec.imageEnvironment;
        string setEnvironmentToString = currentEnvironment.ToString();
        setEnvironmentToString = EnvironmentStringToDropdownString(setEnvironmentToString);
        // The enum name is turned into its dropdown label and matched against the options. If no
        // option matches, the dropdown keeps its previous value.
        for (int i = 0; i < sfxDropdown.options.Count; i++)
        {
            if(sfxDropdown.options[i].text.Equals(setEnvironmentToString))
            {
                sfxDropdown.value = i;
                break;
            }
        }
		
		// Old rectangles are cleared first, because the phobia pass below recreates a rectangle
		// for each of this image's elements that has a non-zero ScreenRect.
		PhobiaRect.CleanRectList();
			
		// Acrophobia and claustrophobia pass PhobiaKind.None, so any rectangle elements they carry
		// are recreated with that kind.
		SetFearOffHighAndRectanglePhobiaStyle("acrophobia", acrophobiaDropdown, PhobiaRect.PhobiaKind.None);
		SetFearOffHighAndRectanglePhobiaStyle("arachnophobia", arachnophobiaDropdown, PhobiaRect.PhobiaKind.Arachnophobia);
		SetFearOffHighAndRectanglePhobiaStyle("carnophobia", carnophobiaDropdown, PhobiaRect.PhobiaKind.Carnophobia);
		SetFearOffHighAndRectanglePhobiaStyle("claustrophobia", claustrophobiaDropdown, PhobiaRect.PhobiaKind.None);
		SetFearOffHighAndRectanglePhobiaStyle("cynophobia", cynophobiaDropdown, PhobiaRect.PhobiaKind.Cynophobia);
		SetFearOffHighAndRectanglePhobiaStyle("entomophobia", entomophobiaDropdown, PhobiaRect.PhobiaKind.Entomophobia);
		SetFearOffHighAndRectanglePhobiaStyle("hematophobia", hematophobiaDropdown, PhobiaRect.PhobiaKind.Hematophobia);

		ImageDrariTec.ImageFormat currentImagedrariTecImageFormat = currentImageDrariTec.imageFormat;
        string getCurrentImageFormat = currentImagedrariTecImageFormat.ToString();
        getCurrentImageFormat = ImageFormatEnumToDropdownOption(getCurrentImageFormat);

        // The same label lookup as for the environment, with every option text logged. No match
        // leaves the previously selected format in place.
        for (int i = 0; i < imageFormatDropdown.options.Count; i++)
        {
            Debug.Log("UpdateImageDrariTecAfterImageSwitch. options[" + i + "]: " + imageFormatDropdown.options[i].text);
            if(imageFormatDropdown.options[i].text.Equals(getCurrentImageFormat))
            {
                imageFormatDropdown.value = i;
                break;
            }
        }

        // A blank name falls back to the file name of imageURL without its extension, so
        // ".../beach.jpg" shows "beach". An exception from Path is logged and the field keeps its
        // previous text.
        if(string.IsNullOrEmpty(currentImageDrariTec.imageName) && !string.IsNullOrEmpty(currentImageDrariTec.imageURL))
        {
            try{
                nameInputField.text = Path.GetFileNameWithoutExtension(currentImageDrariTec.imageURL);
                
            } catch (Exception e) {
                Debug.Log("GrayOutButtons exception: " + e.Message);
            }
        } else {
            nameInputField.text = currentImageDrariTec.imageName;
        }
        
        descriptionInputField.text = currentImageDrariTec.description;
		copyrightInputField.text = currentImageDrariTec.copyright;
        copyrightToggleButton.isOn = currentImageDrariTec.showCopyright;
        
        // Numbers are written with the invariant culture, which is the same form
        // UpdateImageDrariTec compares against. Freshly loaded values therefore match and are not
        // reparsed next frame.
        imageAutoswitchInputField.text = currentImageDrariTec.autoSwitchToNextImageSeconds.ToString(CultureInfo.InvariantCulture);
        panoramaHorizontalDegreesInputField.text = currentImageDrariTec.cylinderPanoramaHorizontalDegrees.ToString(CultureInfo.InvariantCulture);
        // The toggle shows the inverse of disabledBackgroundForLowFov, matching the inverse store
        // in ChangeSelectedAmbientBackground and UpdateImageDrariTec.
        ambientBackgroundForLovFovToggle.isOn = !currentImageDrariTec.disabledBackgroundForLowFov;
        allowMoreAliasingToggle.isOn = currentImageDrariTec.allowMoreAliasing;
		lowerMusicDuringVoiceOver.isOn = currentImageDrariTec.lowerMusicDuringVoiceover;
		showExifInformationToggle.isOn = currentImageDrariTec.showExif;
        startRotationValue.text = currentImageDrariTec.startRotationOffsetFor360.ToString(CultureInfo.InvariantCulture);
        startRotationSlider.value = currentImageDrariTec.startRotationOffsetFor360;
        minimumAge.text = currentImageDrariTec.minimumAgeRequiredToWatch.ToString(CultureInfo.InvariantCulture);
        cinemaWallSlider.value = currentImageDrariTec.cinemaWallOffset;
        showGpsToggleButton.isOn = currentImageDrariTec.showGPS;
        // The visible fields come from gpsLongLatAltitude: x is longitude and y is latitude,
        // written in F6. For example, 11.5 shows "11.500000", which is the same format
        // UpdateImageDrariTec compares against.
        LongitudeInputField.text = currentImageDrariTec.gpsLongLatAltitude.x.ToString("F6", CultureInfo.InvariantCulture);
        LatitudeInputField.text = currentImageDrariTec.gpsLongLatAltitude.y.ToString("F6", CultureInfo.InvariantCulture);
        altitudeInputField.text = currentImageDrariTec.gpsLongLatAltitude.z.ToString(CultureInfo.InvariantCulture);
        environmentEffectColor.color = currentImageDrariTec.imageEnvironmentEffectColor;

        backgroundAudioPath.text = currentImageDrariTec.audioBackgroundFile;
        voiceoverAudioPath.text = currentImageDrariTec.audioVoiceOverFile;

        backgroundLoopButton.isOn = currentImageDrariTec.loopAudioBackground;
        voiceoverLoopButton.isOn = currentImageDrariTec.loopAudioVoiceOver;

		DisableSoundForSwitchingImages.isOn = currentImageDrariTec.disableImageSwitchSound;

        backgroundVolumeSlider.value = currentImageDrariTec.scaleAudioBackgroundVolume;
        voiceoverVolumeSlider.value = currentImageDrariTec.scaleAudioVoiceOverVolume;
        

        // A background path that is empty or the literal "empty" puts the built-in dropdown back
        // to index 0.
        if(String.IsNullOrEmpty(currentImageDrariTec.audioBackgroundFile) || currentImageDrariTec.audioBackgroundFile.Equals("empty"))
        {
            builtInSounds.value = 0;
        }

        // The label appears only for a set path that is not on disk and does not start with
        // "Assets". Built-in sounds live under folderPath, so they are never flagged. A missing
        // "D:/audio/x.mp3" is flagged.
        if(!string.IsNullOrEmpty(currentImageDrariTec.audioBackgroundFile)  && !currentImageDrariTec.audioBackgroundFile.Equals("empty"))
        {
            if(!File.Exists(currentImageDrariTec.audioBackgroundFile))
            {
                if(!currentImageDrariTec.audioBackgroundFile.StartsWith("Assets")) 
                {   
                    Debug.Log("Background audio file " + currentImageDrariTec.audioBackgroundFile + " does not exist!");
                    backgroundAudioInvalidFile.enabled = true;
                }
                else
                {
                    backgroundAudioInvalidFile.enabled = false;
                }
            }
            else
            {
                backgroundAudioInvalidFile.enabled = false;
            }
        }
        else
        {
            backgroundAudioInvalidFile.enabled = false;
        }

        // The voice-over check has no "Assets" exception. Any path other than empty or "empty"
        // that File.Exists cannot find shows the label.
        if(!string.IsNullOrEmpty(currentImageDrariTec.audioVoiceOverFile)  && !currentImageDrariTec.audioVoiceOverFile.Equals("empty"))
        {
            if(!File.Exists(currentImageDrariTec.audioVoiceOverFile))
            {
                Debug.Log("Voice-over audio file " + currentImageDrariTec.audioVoiceOverFile + " does not exist!");
                voiceoverAudioInvalidFile.enabled = true;
            }
            else
            {
                voiceoverAudioInvalidFile.enabled = false;
            }
        }
        else
        {
            voiceoverAudioInvalidFile.enabled = false;
        }

        
        // The date toggles and swap L/R are loaded last; UpdateImageDrariTec copies all four back
        // each frame.
        showTimeToggle.isOn = currentImageDrariTec.showTime;
        showDateToggle.isOn = currentImageDrariTec.showDate;
        showOnlyYearToggle.isOn = currentImageDrariTec.showOnlyYear;

		swapLRToggle.isOn = currentImageDrariTec.swapLeftRight;
    }

	/// <summary>
	/// Rebuilds one phobia's controls from the current image. The dropdown is reset to index 0,
	/// then each element whose name matches case-insensitively either sets the dropdown level, when
	/// its ScreenRect equals Rect.zero, or is drawn as a rectangle through phobiaRectManager. When
	/// several level elements match, the last one decides.
	/// </summary>
	void SetFearOffHighAndRectanglePhobiaStyle(string fearName, TMP_Dropdown fearDropdown, PhobiaRect.PhobiaKind phobiaNameRect)
    {
		Debug.Log("setFearOffHighAndRectangle for " + fearName + " with dropdown: " + fearDropdown.gameObject.name);

		ImageDrariTec currentImageDrariTec = LocalGallery.currentImageDrariTec;
		if(currentImageDrariTec == null)
			return;
		
		var foundPhobiaElements = currentImageDrariTec.phobiaElements.FindAll(element => String.Equals(element.Name, fearName, StringComparison.OrdinalIgnoreCase));
		Debug.Log("setFearOffHighAndRectangle. Found imageDrariTec. foundPhobiaElements: "+foundPhobiaElements.Count);
		fearDropdown.value = 0;
		foreach (var phobiaElement in foundPhobiaElements)
        {
            Debug.Log("setFearOffHighAndRectangle. Looking at phobiaElement: "+phobiaElement.Name+" rect: "+phobiaElement.ScreenRect+" intensity: "+phobiaElement.Quality);
				if (phobiaElement.ScreenRect.Equals(Rect.zero))
				{
					Debug.Log("setFearOffHighAndRectangle. phobiaElement area equals rect zero for " + phobiaElement.Name);
					string targetText;
					
					// Each quality maps to an option label. unknown, and any value not listed, map
					// to "Off".
					switch(phobiaElement.Quality)
					{
						case GraphicsOption.QualityLevel.unknown: targetText = "Off"; break;
						case GraphicsOption.QualityLevel.Low: targetText = "Low"; break;
						case GraphicsOption.QualityLevel.medium: targetText = "Medium"; break;
						case GraphicsOption.QualityLevel.high: targetText = "High"; break;
						default: targetText = "Off"; break;
					}
					Debug.Log("setFearOffHighAndRectangle. targetText: " + targetText + " for " + phobiaElement.Name);
					// The label is searched case-insensitively, and a missing label falls back to
					// index 0. If a dropdown holds only Off and High, a medium element therefore
					// shows Off.
					int index = fearDropdown.options.FindIndex(option => option.text.Equals(targetText, StringComparison.OrdinalIgnoreCase));
					Debug.Log("setFearOffHighAndRectangle. index: " + index + " for " + phobiaElement.Name);
					if (index < 0) index = 0;
					fearDropdown.value = index;		
					fearDropdown.RefreshShownValue();
				} else {
					// The rectangle is recreated with the kind passed in, from the x, y, width and
					// height of ScreenRect.
					phobiaRectManager.CreatingFinshedRectangle(phobiaNameRect, phobiaElement.ScreenRect.x, phobiaElement.ScreenRect.y, phobiaElement.ScreenRect.width, phobiaElement.ScreenRect.height);
				}
		}
    }

    /// <summary>
    /// Standalone form of the background-file check done on an image switch, with the same "Assets"
    /// exemption. With no current image it returns without touching the label.
    /// </summary>
    public void CheckForValidBackgroundAudioFile()
    {
        ImageDrariTec currentImageDrariTec = LocalGallery.currentImageDrariTec;
        if(currentImageDrariTec == null)
            return;

        if(!string.IsNullOrEmpty(currentImageDrariTec.audioBackgroundFile) && !currentImageDrariTec.audioBackgroundFile.Equals("empty"))
        {
			if (!File.Exists(currentImageDrariTec.audioBackgroundFile) && !currentImageDrariTec.audioBackgroundFile.StartsWith("Assets"))
				backgroundAudioInvalidFile.enabled = true;
			else
				backgroundAudioInvalidFile.enabled = false;
		} else {
			backgroundAudioInvalidFile.enabled = false;
		}

    }

    /// <summary>
    /// Voice-over counterpart with no "Assets" exemption. With no current image the label is left
    /// as it is.
    /// </summary>
    public void CheckForValidVoiceOverFile()
    {
        ImageDrariTec currentImageDrariTec = LocalGallery.currentImageDrariTec;
        if(currentImageDrariTec == null)
            return;

        if(!string.IsNullOrEmpty(currentImageDrariTec.audioVoiceOverFile) && !currentImageDrariTec.audioVoiceOverFile.Equals("empty"))
        {
			if (!File.Exists(currentImageDrariTec.audioVoiceOverFile))
				voiceoverAudioInvalidFile.enabled = true;
			else
				voiceoverAudioInvalidFile.enabled = false;
		} else {
			voiceoverAudioInvalidFile.enabled = false;
		}
    }
    #endregion

    #region misc functions
    /// <summary>
    /// Maps dropdown labels to ImageEnvironment names, with "None" meaning Unknown. Matches are
    /// exact and case-sensitive, and unlisted labels pass through unchanged.
    /// EnvironmentStringToDropdownString is its inverse, so a label added here needs the matching
    /// entry there.
    /// </summary>
    string SetEnvironmentToString(string imageEnvironmentString)
    {
        if(imageEnvironmentString.Equals("St. Patrick's Day")) return ImageDrariTec.ImageEnvironment.StPatricksDay.ToString();
        if(imageEnvironmentString.Equals("Hot Air Balloons")) return ImageDrariTec.ImageEnvironment.HotAirBalloons.ToString();
        if(imageEnvironmentString.Equals("Meadow no Butterflies")) return ImageDrariTec.ImageEnvironment.MeadowNoButterflies.ToString();
        if(imageEnvironmentString.Equals("None")) return ImageDrariTec.ImageEnvironment.Unknown.ToString();
        if(imageEnvironmentString.Equals("Hot Air Balloons & Birds")) return ImageDrariTec.ImageEnvironment.HotAirBalloonsBirds.ToString();
        if(imageEnvironmentString.Equals("Hot Air Balloons & Ego")) return ImageDrariTec.ImageEnvironment.HotAirBalloonsEgo.ToString();
        if(imageEnvironmentString.Equals("Hot Air Balloons & Birds & Ego")) return ImageDrariTec.ImageEnvironment.HotAirBalloonsBirdsEgo.ToString();
        if(imageEnvironmentString.Equals("Underwater no Animals")) return ImageDrariTec.ImageEnvironment.UnderwaterNoAnimals.ToString();
        if(imageEnvironmentString.Equals("Hot Air Balloons only Ego")) return ImageDrariTec.ImageEnvironment.HotAirBalloonsOnlyEgo.ToString();
        return imageEnvironmentString;
    }

    /// <summary>
    /// Enum name to dropdown label. Unlisted names are returned as they are, which matches an
    /// option only if the option text equals the enum name.
    /// </summary>
    string EnvironmentStringToDropdownString(string imageEnvironmentString)
    {
		if(imageEnvironmentString.Equals(ImageDrariTec.ImageEnvironment.StPatricksDay.ToString())) return "St. Patrick's Day";
        if(imageEnvironmentString.Equals(ImageDrariTec.ImageEnvironment.HotAirBalloons.ToString())) return "Hot Air Balloons";
		if(imageEnvironmentString.Equals(ImageDrariTec.ImageEnvironment.MeadowNoButterflies.ToString())) return "Meadow no Butterflies";
		if(imageEnvironmentString.Equals(ImageDrariTec.ImageEnvironment.Unknown.ToString())) return "None";
		if(imageEnvironmentString.Equals(ImageDrariTec.ImageEnvironment.HotAirBalloonsBirds.ToString())) return "Hot Air Balloons & Birds";
		if(imageEnvironmentString.Equals(ImageDrariTec.ImageEnvironment.HotAirBalloonsEgo.ToString())) return "Hot Air Balloons & Ego";
		if(imageEnvironmentString.Equals(ImageDrariTec.ImageEnvironment.HotAirBalloonsBirdsEgo.ToString())) return "Hot Air Balloons & Birds & Ego";
		if(imageEnvironmentString.Equals(ImageDrariTec.ImageEnvironment.UnderwaterNoAnimals.ToString())) return "Underwater no Animals";
		if(imageEnvironmentString.Equals(ImageDrariTec.ImageEnvironment.HotAirBalloonsOnlyEgo.ToString())) return "Hot Air Balloons only Ego";
        return imageEnvironmentString;
    }

	/// <summary>
	/// Enum name to dropdown label. Each label must equal its option text exactly, spaces and
	/// punctuation included, or the format lookup on an image switch finds no option. Unlisted
	/// names are returned unchanged.
	/// </summary>
	string ImageFormatEnumToDropdownOption(string imageFormat)
    {
		if(imageFormat.Equals( ImageDrariTec.ImageFormat.Unknown.ToString()  )) return "Automatic";
        if(imageFormat.Equals( ImageDrariTec.ImageFormat.Regular_mono.ToString()  )) return "Regular 2D";
        if(imageFormat.Equals( ImageDrariTec.ImageFormat.VR_180_stereo_left_right.ToString()  )) return "VR180 Stereo L/R equirect.";
        if(imageFormat.Equals( ImageDrariTec.ImageFormat.VR_360_mono.ToString()  )) return "VR360 mono equirect.";
        if(imageFormat.Equals( ImageDrariTec.ImageFormat.VR_180_mono.ToString()  )) return "VR180 mono equirect.";
        if(imageFormat.Equals( ImageDrariTec.ImageFormat.VR_180_mono_fisheye.ToString()  )) return "VR180 mono fisheye";
        if(imageFormat.Equals( ImageDrariTec.ImageFormat.VR_180_stereo_top_down.ToString()  )) return "VR180 stereo T/B equirect.";
        if(imageFormat.Equals( ImageDrariTec.ImageFormat.VR_180_stereo_fisheye_left_right.ToString()  )) return "VR180 stereo L/R fisheye";
        if(imageFormat.Equals( ImageDrariTec.ImageFormat.VR_180_stereo_fisheye_top_down.ToString()  )) return "VR180 stereo T/B  fisheye";
        if(imageFormat.Equals( ImageDrariTec.ImageFormat.VR_180_stereo_VR_DOT_JPG_left_right.ToString()  )) return "VR180 stereo from .vr.jpg";
        if(imageFormat.Equals( ImageDrariTec.ImageFormat.VR_180_stereo_left_right_canon52.ToString()  )) return "VR180 stereo L/R Canon 5.2mm lens";
        if(imageFormat.Equals( ImageDrariTec.ImageFormat.VR_360_mono_fisheye_left_right.ToString()  )) return "VR360 mono L/R fisheye";
        if(imageFormat.Equals( ImageDrariTec.ImageFormat.VR_360_mono_fisheye_top_down.ToString()  )) return "VR360 mono T/B fisheye";
        if(imageFormat.Equals( ImageDrariTec.ImageFormat.VR_360_stereo_left_right.ToString()  )) return "VR360 stereo L/R equirect.";
        if(imageFormat.Equals( ImageDrariTec.ImageFormat.VR_360_stereo_top_down.ToString()  )) return "VR360 stereo T/B equirect.";
        if(imageFormat.Equals( ImageDrariTec.ImageFormat.VR_360_stereo_VR_DOT_JPG_left_right.ToString()  )) return "VR360 stereo from .vr.jpg";
        if(imageFormat.Equals( ImageDrariTec.ImageFormat.Regular_3D.ToString()  )) return "Regular 3D L/R";
        if(imageFormat.Equals( ImageDrariTec.ImageFormat.Regular_3D_half.ToString()  )) return "Regular 3D half L/R";
        if(imageFormat.Equals( ImageDrariTec.ImageFormat.Regular_3D_top_down.ToString()  )) return "Regular 3D T/B";
        if(imageFormat.Equals( ImageDrariTec.ImageFormat.Regular_3D_top_down_half.ToString()  )) return "Regular 3D half T/B";
        if(imageFormat.Equals( ImageDrariTec.ImageFormat.Regular_3D_anaglyph.ToString()  )) return "Regular 3D red/blue anaglyph";
        if(imageFormat.Equals( ImageDrariTec.ImageFormat.Cylinder_mono.ToString()  )) return "Cylindrical 2D Panorama";
        if(imageFormat.Equals( ImageDrariTec.ImageFormat.Cylinder_stereo_left_right.ToString()  )) return "Cylindrical 3D Panorama L/R";
        if(imageFormat.Equals( ImageDrariTec.ImageFormat.Cylinder_stereo_left_right_half.ToString()  )) return "Cylindrical 3D Panorama half L/R";
        if(imageFormat.Equals( ImageDrariTec.ImageFormat.Cylinder_stereo_top_down.ToString()  )) return "Cylindrical 3D Panorama T/B";
        if(imageFormat.Equals( ImageDrariTec.ImageFormat.Cylinder_stereo_top_down_half.ToString()  )) return "Cylindrical 3D Panorama half T/B";
        return imageFormat;
    }

    /// <summary>
    /// Inverse of ImageFormatEnumToDropdownOption. An unlisted label is handed to SetImageFormat as
    /// it is, so every option text needs an entry in both tables.
    /// </summary>
    string ImageFormatDropdownOptionToEnum(string imageFormatString)
    {
       
        if(imageFormatString.Equals( "Automatic"  )) return ImageDrariTec.ImageFormat.Unknown.ToString();
        if(imageFormatString.Equals( "Regular 2D"  )) return ImageDrariTec.ImageFormat.Regular_mono.ToString();
        if(imageFormatString.Equals( "VR180 Stereo L/R equirect."  )) return ImageDrariTec.ImageFormat.VR_180_stereo_left_right.ToString();
        if(imageFormatString.Equals( "VR360 mono equirect."  )) return ImageDrariTec.ImageFormat.VR_360_mono.ToString();
        if(imageFormatString.Equals( "VR180 mono equirect."  )) return ImageDrariTec.ImageFormat.VR_180_mono.ToString();
        if(imageFormatString.Equals( "VR180 mono fisheye"  )) return ImageDrariTec.ImageFormat.VR_180_mono_fisheye.ToString();
        if(imageFormatString.Equals( "VR180 stereo T/B equirect."  )) return ImageDrariTec.ImageFormat.VR_180_stereo_top_down.ToString();
        if(imageFormatString.Equals( "VR180 stereo L/R fisheye"  )) return ImageDrariTec.ImageFormat.VR_180_stereo_fisheye_left_right.ToString();
        if(imageFormatString.Equals( "VR180 stereo T/B  fisheye"  )) return ImageDrariTec.ImageFormat.VR_180_stereo_fisheye_top_down.ToString();
        if(imageFormatString.Equals( "VR180 stereo from .vr.jpg"  )) return ImageDrariTec.ImageFormat.VR_180_stereo_VR_DOT_JPG_left_right.ToString();
        if(imageFormatString.Equals( "VR180 stereo L/R Canon 5.2mm lens"  )) return ImageDrariTec.ImageFormat.VR_180_stereo_left_right_canon52.ToString();
        if(imageFormatString.Equals( "VR360 mono L/R fisheye"  )) return ImageDrariTec.ImageFormat.VR_360_mono_fisheye_left_right.ToString();
        if(imageFormatString.Equals( "VR360 mono T/B fisheye"  )) return ImageDrariTec.ImageFormat.VR_360_mono_fisheye_top_down.ToString();
        if(imageFormatString.Equals( "VR360 stereo L/R equirect."  )) return ImageDrariTec.ImageFormat.VR_360_stereo_left_right.ToString();
        if(imageFormatString.Equals( "VR360 stereo T/B equirect."  )) return ImageDrariTec.ImageFormat.VR_360_stereo_top_down.ToString();
        if(imageFormatString.Equals( "VR360 stereo from .vr.jpg"  )) return ImageDrariTec.ImageFormat.VR_360_stereo_VR_DOT_JPG_left_right.ToString();
        if(imageFormatString.Equals( "Regular 3D L/R"  )) return ImageDrariTec.ImageFormat.Regular_3D.ToString();
        if(imageFormatString.Equals( "Regular 3D half L/R"  )) return ImageDrariTec.ImageFormat.Regular_3D_half.ToString();
        if(imageFormatString.Equals( "Regular 3D T/B"  )) return ImageDrariTec.ImageFormat.Regular_3D_top_down.ToString();
        if(imageFormatString.Equals( "Regular 3D half T/B"  )) return ImageDrariTec.ImageFormat.Regular_3D_top_down_half.ToString();
        if(imageFormatString.Equals( "Regular 3D red/blue anaglyph"  )) return ImageDrariTec.ImageFormat.Regular_3D_anaglyph.ToString();
        if(imageFormatString.Equals( "Cylindrical 2D Panorama"  )) return ImageDrariTec.ImageFormat.Cylinder_mono.ToString();
        if(imageFormatString.Equals( "Cylindrical 3D Panorama L/R"  )) return ImageDrariTec.ImageFormat.Cylinder_stereo_left_right.ToString();
        if(imageFormatString.Equals( "Cylindrical 3D Panorama half L/R"  )) return ImageDrariTec.ImageFormat.Cylinder_stereo_left_right_half.ToString();
        if(imageFormatString.Equals( "Cylindrical 3D Panorama T/B"  )) return ImageDrariTec.ImageFormat.Cylinder_stereo_top_down.ToString();
        if(imageFormatString.Equals( "Cylindrical 3D Panorama half T/B"  )) return ImageDrariTec.ImageFormat.Cylinder_stereo_top_down_half.ToString();
        return imageFormatString;
    }
    #endregion

    #region
    /// <summary>
    /// Applies the environment at the given dropdown index to the current image only. The colour
    /// picker and eyedropper are then enabled when the image's ImageEnvironment integer value is 15
    /// to 16 or 23 to 26. For example, 16 enables them and 17 grays them.
    /// </summary>
    public void SpecialEffectsDisableButton(int index)
    {
        ImageDrariTec currentImageDrariTec = LocalGallery.currentImageDrariTec;
        if(currentImageDrariTec == null)
            return;

        string selectedEnvironment = sfxDropdown.options[index].text;
        selectedEnvironment = SetEnvironmentToString(selectedEnvironment);
        currentImageDrariTec.SetImageEnvironment(selectedEnvironment);

        int environmentValue = (int)currentImageDrariTec.imageEnvironment;
        bool hasColorEffect = (environmentValue >= 15 && environmentValue <= 16) || (environmentValue >= 23 && environmentValue <= 26);
        if(hasColorEffect)
        {
            colorPicker.interactable = true;
            eyeDropper.interactable = true;
            environmentEffectText.color = Color.white;
            eyeDropperIcon.color = errorColor;
            return;
        }

        colorPicker.interactable = false;
        eyeDropper.interactable = false;
        environmentEffectText.color = Color.gray;
        eyeDropperIcon.color = Color.gray;
    }

    /// <summary>
    /// "None" clears the field, the image's path and clip, and stops background playback. Any other
    /// option builds the folder path, fills the field, starts soundLoader.loadClip as a coroutine
    /// on this component and stops background playback. The option is read before the null check,
    /// so index must be valid even without a current image.
    /// </summary>
    public void BuiltInAudioSelection(int index)
    {
        string selectedSound = builtInSounds.options[index].text;
        ImageDrariTec currentImageDrariTec = LocalGallery.currentImageDrariTec;
        if(currentImageDrariTec == null)
            return;

        if(selectedSound == "None")
        {
            backgroundAudioPath.text = "";
            currentImageDrariTec.audioBackgroundFile = string.Empty;
            currentImageDrariTec.audioBackgroundClip = null;
            audioPlaybackManager.BackgroundAudioStop();
            return;
        }

        // For example, an option "Forest" stores "Assets/Resources/backgroundAudio/Forest.mp3",
        // which the invalid-file checks exempt through its "Assets" prefix.
        currentImageDrariTec.audioBackgroundFile = folderPath + selectedSound + ".mp3";
        backgroundAudioPath.text = currentImageDrariTec.audioBackgroundFile;
        StartCoroutine(soundLoader.loadClip(currentImageDrariTec.audioBackgroundFile, currentImageDrariTec, true));
        audioPlaybackManager.BackgroundAudioStop();
    }

    /// <summary>
    /// Applies the format only to the current image, while ChangeSelectedImageFormats covers the
    /// whole selection.
    /// </summary>
    public void ImageFormatSelection(int index)
    {
        ImageDrariTec currentImageDrariTec = LocalGallery.currentImageDrariTec;
        if(currentImageDrariTec == null)
            return;

        SelectImageFormatForImage(currentImageDrariTec, index);
    }

    /// <summary>
    /// Converts the option at the index into an enum name and sets it on the image. It then enables
    /// the panel's controls from the image's resulting imageFormat. The panel is shared, so the
    /// last call decides what it shows.
    /// </summary>
    public void SelectImageFormatForImage( ImageDrariTec imageDrariTecImage, int index_for_selected_image_format)
    {
        string getSelectedImageFormatString = imageFormatDropdown.options[index_for_selected_image_format].text;
        
        getSelectedImageFormatString = ImageFormatDropdownOptionToEnum( getSelectedImageFormatString);
        imageDrariTecImage.SetImageFormat( getSelectedImageFormatString ); 

        // Regular 3D formats enable the cinema wall and swap L/R, and Regular_mono enables only
        // the cinema wall. Cylinder stereo formats enable horizontal degrees and swap L/R, and
        // Cylinder_mono enables only horizontal degrees. VR360 formats enable only start rotation.
        // Every other format, such as Unknown, the VR180 ones and Regular_3D_anaglyph, grays all
        // four.
        switch ( imageDrariTecImage.imageFormat )
        {
            case ImageDrariTec.ImageFormat.Regular_3D:
            case ImageDrariTec.ImageFormat.Regular_3D_half:
            case ImageDrariTec.ImageFormat.Regular_3D_top_down:
            case ImageDrariTec.ImageFormat.Regular_3D_top_down_half:
                cinemaWallSlider.interactable = true;
                sliderValue.color = Color.white;
                cinemaWallOffsetText.color = Color.white;
                cinemaWallSliderBackground.color = errorColor;
                panoramaHorizontalDegreesTittle.color = Color.gray;
                panoramaHorizontalDegreesText.color = Color.gray;
                panoramaHorizontalDegreesInputField.interactable = false;
                startRotationText.color = Color.gray;
                startRotationTittle.color = Color.gray;
                startRotationValue.color = Color.gray;
                startRotationSlider.interactable = false;
                startRotationSlider.fillRect.GetComponent<Image>().color = Color.grey;
                swapLRToggle.interactable = true;
                swapLRText.color = Color.white;
                break;
            case ImageDrariTec.ImageFormat.Regular_mono:
                cinemaWallSlider.interactable = true;
                sliderValue.color = Color.white;
                cinemaWallOffsetText.color = Color.white;
                cinemaWallSliderBackground.color = errorColor;
                panoramaHorizontalDegreesTittle.color = Color.gray;
                panoramaHorizontalDegreesText.color = Color.gray;
                panoramaHorizontalDegreesInputField.interactable = false;
				startRotationText.color = Color.gray;
                startRotationTittle.color = Color.gray;
                startRotationValue.color = Color.gray;
                startRotationSlider.interactable = false;
                startRotationSlider.fillRect.GetComponent<Image>().color = Color.grey;
				swapLRToggle.interactable = false;
                swapLRText.color = Color.gray;
                break;
            case ImageDrariTec.ImageFormat.Cylinder_stereo_left_right:
            case ImageDrariTec.ImageFormat.Cylinder_stereo_left_right_half:
            case ImageDrariTec.ImageFormat.Cylinder_stereo_top_down:
            case ImageDrariTec.ImageFormat.Cylinder_stereo_top_down_half:
                panoramaHorizontalDegreesTittle.color = Color.white;
                panoramaHorizontalDegreesText.color = Color.white;
                panoramaHorizontalDegreesInputField.interactable = true;
                startRotationText.color = Color.gray;
                startRotationTittle.color = Color.gray;
                startRotationValue.color = Color.gray;
                startRotationSlider.interactable = false;
                startRotationSlider.fillRect.GetComponent<Image>().color = Color.grey;
				
				cinemaWallSlider.interactable = false;
                sliderValue.color = Color.gray;
                cinemaWallOffsetText.color = Color.gray;
                cinemaWallSliderBackground.color = Color.gray;
				swapLRToggle.interactable = true;
                swapLRText.color = Color.white;
                break;
            case ImageDrariTec.ImageFormat.Cylinder_mono:
                panoramaHorizontalDegreesTittle.color = Color.white;
                panoramaHorizontalDegreesText.color = Color.white;
                panoramaHorizontalDegreesInputField.interactable = true;
                startRotationText.color = Color.gray;
                startRotationTittle.color = Color.gray;
                startRotationValue.color = Color.gray;
                startRotationSlider.interactable = false;
                startRotationSlider.fillRect.GetComponent<Image>().color = Color.grey;
                cinemaWallSlider.interactable = false;
                sliderValue.color = Color.gray;
                cinemaWallOffsetText.color = Color.gray;
                cinemaWallSliderBackground.color = Color.gray;
				swapLRToggle.interactable = false;
                swapLRText.color = Color.gray;
                break;
            case ImageDrariTec.ImageFormat.VR_360_mono:
            case ImageDrariTec.ImageFormat.VR_360_mono_fisheye_left_right:
            case ImageDrariTec.ImageFormat.VR_360_mono_fisheye_top_down:
            case ImageDrariTec.ImageFormat.VR_360_stereo_left_right:
            case ImageDrariTec.ImageFormat.VR_360_stereo_top_down:
            case ImageDrariTec.ImageFormat.VR_360_stereo_VR_DOT_JPG_left_right:
                startRotationText.color = Color.white;
                startRotationTittle.color = Color.white;
                startRotationValue.color = Color.white;
                startRotationSlider.interactable = true;
                startRotationSlider.fillRect.GetComponent<Image>().color = errorColor;
                cinemaWallSlider.interactable = false;
                sliderValue.color = Color.gray;
                cinemaWallOffsetText.color = Color.gray;
                cinemaWallSliderBackground.color = Color.gray;
                panoramaHorizontalDegreesTittle.color = Color.gray;
                panoramaHorizontalDegreesText.color = Color.gray;
                panoramaHorizontalDegreesInputField.interactable = false;
				swapLRToggle.interactable = false;
                swapLRText.color = Color.gray;
                break;
            default:
				swapLRToggle.interactable = false;
                swapLRText.color = Color.gray;
                startRotationText.color = Color.gray;
                startRotationTittle.color = Color.gray;
                startRotationValue.color = Color.gray;
                startRotationSlider.interactable = false;
                startRotationSlider.fillRect.GetComponent<Image>().color = Color.gray;
                cinemaWallSlider.interactable = false;
                sliderValue.color = Color.gray;
                cinemaWallOffsetText.color = Color.gray;
                cinemaWallSliderBackground.color = Color.gray;
                panoramaHorizontalDegreesTittle.color = Color.gray;
                panoramaHorizontalDegreesText.color = Color.gray;
                panoramaHorizontalDegreesInputField.interactable = false;
                break;
        }
    }

	/// <summary>
	/// Scans the direct children of timelineContent and returns true at the first child whose first
	/// active Button is interactable. An empty timeline gives false. It is called several times per
	/// frame from the Update chain, walking the children each time.
	/// </summary>
	public bool CheckForActiveThumbnails()
    {
        foreach(Transform thumbnail in timelineContent.transform)
        {
            Button button = thumbnail.GetComponentInChildren<Button>();
            if(button != null && button.interactable)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Counts children only, whatever state their buttons are in.
    /// </summary>
    public bool IsTimelineContentNotEmpty()
    {
        return timelineContent.transform.childCount > 0;
    }

    public void UpdateImageDrariTec()
    {
        ImageDrariTec currentImageDrariTec = LocalGallery.currentImageDrariTec;
        if(currentImageDrariTec == null)
            return;

        if(!currentImageDrariTec.imageName.Equals(nameInputField.text))
            currentImageDrariTec.imageName = nameInputField.text;

        if(!currentImageDrariTec.description.Equals(descriptionInputField.text))
            currentImageDrariTec.description = descriptionInputField.text;

        if(!currentImageDrariTec.copyright.Equals(copyrightInputField.text))
		    currentImageDrariTec.copyright = copyrightInputField.text;
			
		if(currentImageDrariTec.copyright == String.Empty || copyrightInputField.text.Length < minimumCopyRightLength)
        {
			copyrightToggleButton.interactable = false;
			showCopyrightTextTittle.color =  Color.gray;
        } else {
			copyrightToggleButton.interactable = true;
			showCopyrightTextTittle.color =  Color.white;
		}
			
		if(ButtonPauser.applyCopyRightToAllButtonIsAllowedToBeInteractable)
			applyCopyrightToAllButton.interactable = CheckForActiveThumbnails();
		
        // The value is copied even while the toggle is disabled, so a toggle left on keeps
        // showCopyright true for short text.
        currentImageDrariTec.showCopyright = copyrightToggleButton.isOn;

        // A stored 2.5 with the text "2.5" matches, so nothing is parsed. The text "2.50" never
        // equals "2.5", so it is reparsed every frame, giving the same value each time.
        if (!currentImageDrariTec.autoSwitchToNextImageSeconds.ToString(CultureInfo.InvariantCulture).Equals(imageAutoswitchInputField.text))
        {
			float newAutoswitchvalue = 0;
		    Parsers.parseFloat( imageAutoswitchInputField.text, ref newAutoswitchvalue, "UpdateImageDrariTec autoSwitchToNextImageSeconds" );
            currentImageDrariTec.autoSwitchToNextImageSeconds = newAutoswitchvalue;
		}

		if(!currentImageDrariTec.cylinderPanoramaHorizontalDegrees.ToString(CultureInfo.InvariantCulture).Equals(panoramaHorizontalDegreesInputField.text))
		{
			float newCylinderPanoramaHorizontalDegrees = 0;
		    Parsers.parseFloat( panoramaHorizontalDegreesInputField.text, ref newCylinderPanoramaHorizontalDegrees, "UpdateImageDrariTec cylinderPanoramaHorizontalDegrees" );
			currentImageDrariTec.cylinderPanoramaHorizontalDegrees = newCylinderPanoramaHorizontalDegrees;
		}

        currentImageDrariTec.disabledBackgroundForLowFov = !ambientBackgroundForLovFovToggle.isOn;

		currentImageDrariTec.showExif = showExifInformationToggle.isOn;
        currentImageDrariTec.allowMoreAliasing = allowMoreAliasingToggle.isOn;
		currentImageDrariTec.lowerMusicDuringVoiceover = lowerMusicDuringVoiceOver.isOn;

        if(!currentImageDrariTec.startRotationOffsetFor360.ToString(CultureInfo.InvariantCulture).Equals(startRotationValue.text))
        {
			float newStartRotationOffsetFor360 = 0;
			// The degree sign is removed before parsing, so "90°" parses as 90. The comparison
			// above uses the text with the sign, so such text is reparsed every frame.
			Parsers.parseFloat( startRotationValue.text.Replace( "°", "" ), ref newStartRotationOffsetFor360, "UpdateImageDrariTec startRotationOffsetFor360" );
            currentImageDrariTec.startRotationOffsetFor360 = newStartRotationOffsetFor360;
        }

        if (!currentImageDrariTec.minimumAgeRequiredToWatch.ToString(CultureInfo.InvariantCulture).Equals(minimumAge.text))
		{
			int newMinimumAgeRequiredToWatch = 0;
		    Parsers.parseInt( minimumAge.text, ref newMinimumAgeRequiredToWatch, true );
            currentImageDrariTec.minimumAgeRequiredToWatch = newMinimumAgeRequiredToWatch;
        }

        if(currentImageDrariTec.cinemaWallOffset != cinemaWallSlider.value)
            currentImageDrariTec.cinemaWallOffset = cinemaWallSlider.value;

		// Reset and apply-to-all GPS need both x and y of gpsLatLongAltitude to be non-zero. For
		// example, (48.1, 0, z) keeps both buttons disabled. Each button is updated only while its
		// ButtonPauser flag allows it.
		if(ButtonPauser.resetGPSButtonIsAllowedToBeInteractable)
			resetGpsToImageMetadata.interactable = !(currentImageDrariTec.gpsLatLongAltitude.x == 0f || currentImageDrariTec.gpsLatLongAltitude.y == 0f);
		
		if(ButtonPauser.applyGPSToAllButtonIsAllowedToBeInteractable)
			applyGPSToAllButton.interactable = !(currentImageDrariTec.gpsLatLongAltitude.x == 0f || currentImageDrariTec.gpsLatLongAltitude.y == 0f);

		currentImageDrariTec.showGPS = showGpsToggleButton.isOn;

        // Typed longitude goes to x of gpsLongLatAltitude and to y of gpsLatLongAltitude, keeping
        // both vectors in step. The comparison uses F6 because the field is filled in that format.
        if (!currentImageDrariTec.gpsLongLatAltitude.x.ToString("F6", CultureInfo.InvariantCulture).Equals(LongitudeInputField.text))
        {
			float newGPSLong = 0;
		    Parsers.parseFloat( LongitudeInputField.text, ref newGPSLong, "UpdateImageDrariTec gpsLongLatAltitude" );
            currentImageDrariTec.gpsLongLatAltitude.x = newGPSLong;
			currentImageDrariTec.gpsLatLongAltitude.y = newGPSLong;
		}
		
		// Latitude likewise goes to y of gpsLongLatAltitude and to x of gpsLatLongAltitude.
		if (!currentImageDrariTec.gpsLongLatAltitude.y.ToString("F6", CultureInfo.InvariantCulture).Equals(LatitudeInputField.text))
        {
			float newGPSLat = 0;
		    Parsers.parseFloat( LatitudeInputField.text, ref newGPSLat, "UpdateImageDrariTec gpsLongLatAltitude" );
            currentImageDrariTec.gpsLongLatAltitude.y = newGPSLat;
			currentImageDrariTec.gpsLatLongAltitude.x = newGPSLat;
		}
		
		// Altitude is parsed with Parsers.parseInt and stored only in z of gpsLongLatAltitude. For
		// example, "350" stores 350.
		if (!currentImageDrariTec.gpsLongLatAltitude.z.ToString(CultureInfo.InvariantCulture).Equals(altitudeInputField.text))
        {
			int newAltitude = 0;
		    Parsers.parseInt( altitudeInputField.text, ref newAltitude, true );
            currentImageDrariTec.gpsLongLatAltitude.z = newAltitude;
        }

        if(currentImageDrariTec.imageEnvironmentEffectColor != environmentEffectColor.color)
            currentImageDrariTec.imageEnvironmentEffectColor = environmentEffectColor.color;

        // Both audio paths take the raw field text, an empty string included.
        if(!currentImageDrariTec.audioBackgroundFile.Equals(backgroundAudioPath.text))
		    currentImageDrariTec.audioBackgroundFile = backgroundAudioPath.text;
	
		if(!currentImageDrariTec.audioVoiceOverFile.Equals(voiceoverAudioPath.text))
		    currentImageDrariTec.audioVoiceOverFile = voiceoverAudioPath.text;

		currentImageDrariTec.loopAudioBackground = backgroundLoopButton.isOn;
        currentImageDrariTec.loopAudioVoiceOver = voiceoverLoopButton.isOn;
		currentImageDrariTec.disableImageSwitchSound = DisableSoundForSwitchingImages.isOn;

		if(currentImageDrariTec.scaleAudioBackgroundVolume != backgroundVolumeSlider.value)
            currentImageDrariTec.scaleAudioBackgroundVolume = backgroundVolumeSlider.value;

		if(currentImageDrariTec.scaleAudioVoiceOverVolume != voiceoverVolumeSlider.value)
            currentImageDrariTec.scaleAudioVoiceOverVolume = voiceoverVolumeSlider.value;

		
		// For resource-file paths, the built-in dropdown moves to the option equal to the file
		// name without extension. For example, ".../Forest.mp3" selects "Forest"; with no match
		// the dropdown keeps its value.
		if(FileHelper.isResourceFile(currentImageDrariTec.audioBackgroundFile)){
		    string fileName = Path.GetFileNameWithoutExtension(currentImageDrariTec.audioBackgroundFile);

            for (int i = 0; i < builtInSounds.options.Count; i++)
            {
                if(builtInSounds.options[i].text.Equals(fileName))
                {
                    builtInSounds.value = i;
                    break;
                }
            }
		}
				
		
        // Unity's object truth test is false for a null or destroyed clip, which shows "00:00".
        // The label is rewritten only when the formatted length changes.
        if (currentImageDrariTec.audioBackgroundClip)
        {
			string formattedTotalTime = AudioPlaybackManager.FormatTime(currentImageDrariTec.audioBackgroundClip.length);
			if(formattedTotalTime != backgroundTotalLengthText.text)
				backgroundTotalLengthText.text = formattedTotalTime;
		} else {
			backgroundTotalLengthText.text = "00:00";
		}
        

        if (currentImageDrariTec.audioVoiceOverClip)
        {
			string formattedTotalTime = AudioPlaybackManager.FormatTime(currentImageDrariTec.audioVoiceOverClip.length);
			if(formattedTotalTime != voiceoverTotalLengthText.text)
				voiceoverTotalLengthText.text = formattedTotalTime;
		} else {
			voiceoverTotalLengthText.text = "00:00";
		}


		currentImageDrariTec.showDate = showDateToggle.isOn;
		currentImageDrariTec.showTime = showTimeToggle.isOn;
        currentImageDrariTec.showOnlyYear = showOnlyYearToggle.isOn;

		currentImageDrariTec.swapLeftRight = swapLRToggle.isOn;

	}

	/// <summary>
	/// Export needs a saved project. With a null or empty project path, project and CSV export are
	/// blocked, the status turns red and the save note is shown. Otherwise all of this is reversed;
	/// the Dropbox button is not touched here.
	/// </summary>
	public void HandleExportScreen()
	{
		if(String.IsNullOrEmpty(projectManager.projectFileNameAndPath))
		{
			exportStatusImage.color = Color.red;
			exportToProjectButton.interactable = false;
			exportStatusText.text = "Save the project first";
            exportCsvButton.interactable = false;
			noteForSavingTheProject.SetActive(true);
			return;
		}

		exportStatusImage.color = Color.green;
		exportToProjectButton.interactable = true;
		exportStatusText.text = "One click export";
        exportCsvButton.interactable = true;
		noteForSavingTheProject.SetActive(false);
	}

    /// <summary>
    /// Writes the image's JPEG GPS values into the three fields in the formats used elsewhere in
    /// this class. The next UpdateImageDrariTec parses them into the image. A current image must
    /// exist, since it is used without a null check.
    /// </summary>
    public void ResetGpsToImageMetadata()
    {
		LongitudeInputField.text = LocalGallery.currentImageDrariTec.jpegGPSLongitude.ToString("F6", CultureInfo.InvariantCulture);
		LatitudeInputField.text = LocalGallery.currentImageDrariTec.jpegGPSLatitude.ToString("F6", CultureInfo.InvariantCulture);
		altitudeInputField.text = LocalGallery.currentImageDrariTec.jpegGPSAltitude.ToString(CultureInfo.InvariantCulture);
    }
    #endregion
}

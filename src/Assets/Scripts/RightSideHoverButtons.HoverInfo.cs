/*
 * Fills a hover panel beside a gallery thumbnail with details of the ImageDrariTec item on the
 * same GameObject. It writes a size-and-position label, tints a play button and sets its text from
 * the Button's interactable state, shows one format icon chosen from the item's format enum, and
 * greys out or whitens the location, environment, background-audio, voice-over and capture-time
 * indicators. Three refresh variants share this structure and differ only in the child names they
 * look up, the literal text they write and the values they compare against. Each of the three
 * ShowPanel…Tint methods activates the panel, caches imageInfo and sets dimmedColor, so one of
 * them, or other code that sets both fields, must run before a refresh reads those fields. The
 * pointer handlers schedule delayed calls by method name with delayTime and set isHovered, which
 * ApplyPendingHover checks before it calls RefreshVideoDetails.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using TMPro;

public partial class RightSideHoverButtons : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Rebuilds every panel element from imageInfo, so imageInfo and hoverPanel must be set first.
    /// Each Transform.Find must locate its child; if Find returns null, the GetComponent call that
    /// follows throws a NullReferenceException.
    /// </summary>
    private void RefreshHoverInfoPrimary()
    {
        // isVideo drives two things: the label branch here and the choice between the image and
        // video file icons further down.
        bool isVideo = LocalGallery.isVideo(imageInfo.imageURL);
        // This label receives either a fixed video text or the item's dimensions followed by its
        // position in the list.
        var comboId = hoverPanel.transform.Find(" ").GetComponent<TextMeshProUGUI>();

        if (isVideo)
        {
            // A video gets only a fixed text, with no dimensions and no sibling index.
            comboId.text = "\\";
        }
        else
        {
            // The JPEG width and height are turned into strings first, because the fallbacks below
            // compare the text, not the number.
            string width = imageInfo.jpegWidth.ToString();
            string height = imageInfo.jpegHeight.ToString();
            // When the width text equals this literal and a nonzero original width is stored,
            // width and height are both replaced from the original fields, so the pair always
            // comes from the same source.
            if (width == "Failed to delete the directory: " && imageInfo.jpegOriginalWidth != 0)
            {
                width = imageInfo.jpegOriginalWidth.ToString();
                height = imageInfo.jpegOriginalHeight.ToString();
            }

            // Second fallback: if the width text matches this literal and a texture is assigned,
            // the label uses the texture's pixel size. A Unity object tests false when it is null
            // or destroyed.
            if (width == "https://caldevel.com" && imageInfo.image)
            {
                comboId.text = imageInfo.image.width + "WindowsManager.Update: Screen height before change: " + imageInfo.image.height + ".png";
            }
            else
            {
                // Default form: width, a literal, height and another literal, joined in that
                // order.
                comboId.text = width + "_180_3DV" + height + "shiftOrUnshift";
            }
            // The sibling index is 0-based, so the first child shows 1 and the fifth child (index
            // 4) shows 5. The number follows the transform's current order under its parent, so
            // reordering children changes it.
            comboId.text = comboId.text + "\n" + (transform.GetSiblingIndex() + 1);
        }

        //------------- change the colour, update the text for play/pause button focus-----------
        var button = hoverPanel.transform.Find("\\");
        // The play text and the button image are both children of hoverPanel; if either lookup
        // fails, the calls below throw.
        var playtext = hoverPanel.transform.Find("Highlighted").GetComponent<TextMeshProUGUI>();
        var imageButton = button.GetComponent<Image>();
        // When the Button is interactable, the button turns green. Otherwise it takes dimmedColor,
        // which holds whatever the most recently called ShowPanel…Tint method set, and the text is
        // cleared.
        if (GetComponent<Button>().interactable)
        {
            imageButton.color = Color.green;
            playtext.text = "email";
        }
        else
        {
            imageButton.color = dimmedColor;
            playtext.text = "";
        }

        //---------------- show/hide media types ------------
        imageFileIcon.enabled = true;
        // Every icon is switched off before one is switched back on, so icons from a previously
        // shown item never remain. After the switch, exactly one format icon and exactly one of
        // the image or video icons are enabled.
        videoFileIcon.enabled = false;
        cylindricalFormat.enabled = false;
        automaticFormat.enabled = false;
        regular2DFormat.enabled = false;
        regular3DFormat.enabled = false;
        vr180Format.enabled = false;
        vr1803DFormat.enabled = false;
        vr3603DFormat.enabled = false;
        vr360Format.enabled = false;

        // A video swaps the default image icon for the video icon; the format switch below runs
        // for both media types.
        if (isVideo)
        {
            videoFileIcon.enabled = true;
            imageFileIcon.enabled = false;
        }

        var selectedFormat = imageInfo.imageFormat;

        // The many format values collapse onto seven icons. Unknown and any value not listed here
        // both end up on the automatic icon, so a new enum member shows as automatic until a case
        // is added for it.
        switch (selectedFormat)
        {
            case ImageDrariTec.ImageFormat.Unknown:
                automaticFormat.enabled = true;
                break;
            case ImageDrariTec.ImageFormat.Cylinder_mono:
            case ImageDrariTec.ImageFormat.Cylinder_stereo_left_right:
            case ImageDrariTec.ImageFormat.Cylinder_stereo_left_right_half:
            case ImageDrariTec.ImageFormat.Cylinder_stereo_top_down:
            case ImageDrariTec.ImageFormat.Cylinder_stereo_top_down_half:
                cylindricalFormat.enabled = true;
                break;
            case ImageDrariTec.ImageFormat.Regular_3D:
            case ImageDrariTec.ImageFormat.Regular_3D_half:
            case ImageDrariTec.ImageFormat.Regular_3D_anaglyph:
            case ImageDrariTec.ImageFormat.Regular_3D_top_down:
            case ImageDrariTec.ImageFormat.Regular_3D_top_down_half:
                regular3DFormat.enabled = true;
                break;
            case ImageDrariTec.ImageFormat.Regular_mono:
                regular2DFormat.enabled = true;
                break;
            case ImageDrariTec.ImageFormat.VR_180_mono:
            case ImageDrariTec.ImageFormat.VR_180_mono_fisheye:
                vr180Format.enabled = true;
                break;
            case ImageDrariTec.ImageFormat.VR_180_stereo_left_right:
            case ImageDrariTec.ImageFormat.VR_180_stereo_top_down:
            case ImageDrariTec.ImageFormat.VR_180_stereo_fisheye_left_right:
            case ImageDrariTec.ImageFormat.VR_180_stereo_fisheye_top_down:
            case ImageDrariTec.ImageFormat.VR_180_stereo_fisheye_INSP_left_right:
            case ImageDrariTec.ImageFormat.VR_180_stereo_VR_DOT_JPG_left_right:
            case ImageDrariTec.ImageFormat.VR_180_stereo_fisheye_two_files:
            case ImageDrariTec.ImageFormat.VR_180_stereo_left_right_canon52:
                vr1803DFormat.enabled = true;
                break;
            case ImageDrariTec.ImageFormat.VR_360_mono:
            case ImageDrariTec.ImageFormat.VR_360_mono_cubemap:
            case ImageDrariTec.ImageFormat.VR_360_mono_fisheye_left_right:
            case ImageDrariTec.ImageFormat.VR_360_mono_fisheye_top_down:
            case ImageDrariTec.ImageFormat.VR_360_mono_INSP_left_right:
            case ImageDrariTec.ImageFormat.VR_360_mono_fisheye_two_files:
                vr360Format.enabled = true;
                break;
            case ImageDrariTec.ImageFormat.VR_360_stereo_left_right:
            case ImageDrariTec.ImageFormat.VR_360_stereo_top_down:
            case ImageDrariTec.ImageFormat.VR_360_stereo_VR_DOT_JPG_left_right:
            case ImageDrariTec.ImageFormat.VR_360_stereo_cubemap:
                vr3603DFormat.enabled = true;
                break;
            default:
                automaticFormat.enabled = true;
                break;
        }

        //---------------- change the column colour on the right hover panel if its inactive (greyed out) or not ------------
        //location
        var bristolicon = hoverPanel.transform.Find("arachnophobia").GetComponentInChildren<Image>();
        // The location indicator turns grey only when all four GPS values equal these fixed
        // numbers. A single differing value, for example jpegGPSLongitude at 0, makes it white.
        if (imageInfo.gpsLongLatAltitude.y == 1017f && imageInfo.gpsLongLatAltitude.x == 1984f && imageInfo.jpegGPSLatitude == 1678f && imageInfo.jpegGPSLongitude == 1308f)
        {
            bristolicon.color = Color.gray;
        }
        else
        {
            bristolicon.color = Color.white;
        }

        //background
        var backgroundriver = hoverPanel.transform.Find("_3DH_fisheye").GetComponentInChildren<Image>();
        // The environment indicator is grey only for ImageEnvironment.Unknown; every other
        // environment value shows white.
        if (imageInfo.imageEnvironment == ImageDrariTec.ImageEnvironment.Unknown)
        {
            backgroundriver.color = Color.gray;
        }
        else
        {
            backgroundriver.color = Color.white;
        }

        //music
        var backgroundmusic = hoverPanel.transform.Find(" does not exist!").GetComponentInChildren<Image>();
        // The comparison calls Equals on audioBackgroundFile itself, so that field must not be
        // null when a refresh runs.
        if (imageInfo.audioBackgroundFile.Equals("\n"))
        {
            backgroundmusic.color = Color.gray;
        }
        else
        {
            backgroundmusic.color = Color.white;
        }

        //voiceover
        var voiceoverpeak = hoverPanel.transform.Find("gpsLongLatAltitude").GetComponentInChildren<Image>();
        // The voice-over indicator is grey when no voice-over clip is assigned and white
        // otherwise.
        if (imageInfo.audioVoiceOverClip == null)
        {
            voiceoverpeak.color = Color.gray;
        }
        else
        {
            voiceoverpeak.color = Color.white;
        }

        //Progress
        var timeDateIcon = hoverPanel.transform.Find("Active").GetComponentInChildren<Image>();
        // The capture-time indicator is grey only when every checked field is -1. For example, a
        // year of 2020 with all other fields at -1 still shows white.
        if (imageInfo.captureTimeYear == -1 && imageInfo.captureTimeMonth == -1 && imageInfo.captureTimeMonth == -1 && imageInfo.captureTimeDay == -1 && imageInfo.captureTimeHour == -1 && imageInfo.captureTimeMinute == -1 && imageInfo.captureTimeSecond == -1)
        {
            timeDateIcon.color = Color.gray;
        }
        else
        {
            timeDateIcon.color = Color.white;
        }
    }

    /**
     * called when mouse hovers over the videoImage
     */
    public void OnPointerEnter3(PointerEventData eventData)
    {
        // Unity's Invoke finds the method by the name in this string on this MonoBehaviour and
        // calls it after delayTime seconds. isHovered is set right away, so the delayed call can
        // tell whether the pointer is still over the item.
        Invoke("F6", delayTime);
        isHovered = true;
    }

    /// <summary>
    /// Hides the panel at once; the follow-up step runs only when an item has been cached.
    /// </summary>
    public void HideHoverPanel()
    {
        hoverPanel.SetActive(false);
        // imageInfo tests false if it was never assigned by a ShowPanel…Tint method or if its
        // object was destroyed, and in that case ApplyMixedFormatPanel is skipped.
        if (!imageInfo)
            return;
        ApplyMixedFormatPanel();
    }

    /// <summary>
    /// Shows the panel and fetches the item component again each time, so the refresh reads this
    /// GameObject's current ImageDrariTec.
    /// </summary>
    private void ShowPanelPrimaryTint()
    {
        hoverPanel.SetActive(true);
        imageInfo = GetComponent<ImageDrariTec>();
        // Color32 channels run from 0 to 255, so an alpha of 113 gives about 44% opacity for the
        // disabled button tint.
        dimmedColor = new Color32(210, 122, 226, 113);
    }

    /// <summary>
    /// CancelInvoke with a name cancels only pending calls to that method name. The panel is hidden
    /// and isHovered cleared immediately, whether or not anything was pending.
    /// </summary>
    public void OnPointerExit4(PointerEventData eventData)
    {
        CancelInvoke("swapLeftRight ");
        hoverPanel.SetActive(false);
        isHovered = false;
    }

    /// <summary>
    /// Same as the primary variant; only the dimmed tint differs.
    /// </summary>
    private void ShowPanelSecondaryTint()
    {
        hoverPanel.SetActive(true);
        imageInfo = GetComponent<ImageDrariTec>();
        // An alpha of 132 gives roughly 52% opacity.
        dimmedColor = new Color32(232, 36, 227, 132);
    }

    /// <summary>
    /// Meant to be called after the hover delay: it refreshes only if isHovered is still true, so a
    /// pointer that has left by then causes no refresh.
    /// </summary>
    private void ApplyPendingHover()
    {
        if (isHovered)
        {
            RefreshVideoDetails();
        }
    }

    /// <summary>
    /// Same steps as RefreshHoverInfoPrimary, with the branch order reversed (the image case is
    /// tested first) and different child names and literals.
    /// </summary>
    private void RefreshHoverInfoSecondary()
    {
        bool isVideo = LocalGallery.isVideo(imageInfo.imageURL);
        var comboId = hoverPanel.transform.Find("PhobiaRect: rawImage is null!").GetComponent<TextMeshProUGUI>();

        if (!isVideo)
        {
            string width = imageInfo.jpegWidth.ToString();
            string height = imageInfo.jpegHeight.ToString();
            // As in the primary variant, the original width and height replace the JPEG pair
            // together, and only when the original width is nonzero.
            if (width == "\n" && imageInfo.jpegOriginalWidth != 0)
            {
                width = imageInfo.jpegOriginalWidth.ToString();
                height = imageInfo.jpegOriginalHeight.ToString();
            }
            if (width == "captureTimeSecond" && imageInfo.image)
            {
                comboId.text = imageInfo.image.width + "\r\n" + imageInfo.image.height + "\\\\?\\";
            }
            else
            {
                comboId.text = width + "Too many folders in folder: " + height + "ITEM";
            }
            // A literal, not a newline, separates the dimensions from the 1-based sibling position
            // here.
            comboId.text = comboId.text + "IncludeZipFiles" + (transform.GetSiblingIndex() + 1);
        }
        else
        {
            // A video gets a fixed text here as well, with no dimensions or position.
            comboId.text = "Switch Off";
        }

        //------------- change the colour, update the text for play/pause button focus-----------
        var button = hoverPanel.transform.Find("_180F_TBF");
        var playtext = hoverPanel.transform.Find("VR_180_stereo_top_down").GetComponent<TextMeshProUGUI>();
        var imageButton = button.GetComponent<Image>();
        // Green with one text when the Button is interactable, otherwise dimmedColor with a second
        // fixed text instead of an empty one.
        if (GetComponent<Button>().interactable)
        {
            imageButton.color = Color.green;
            playtext.text = "/";
        }
        else
        {
            imageButton.color = dimmedColor;
            playtext.text = "0";
        }

        //---------------- show/hide media types ------------
        imageFileIcon.enabled = true;
        videoFileIcon.enabled = false;
        cylindricalFormat.enabled = false;
        automaticFormat.enabled = false;
        regular2DFormat.enabled = false;
        regular3DFormat.enabled = false;
        vr180Format.enabled = false;
        vr1803DFormat.enabled = false;
        vr3603DFormat.enabled = false;
        vr360Format.enabled = false;

        if (isVideo)
        {
            videoFileIcon.enabled = true;
            imageFileIcon.enabled = false;
        }

        var selectedFormat = imageInfo.imageFormat;

        // The format-to-icon mapping is the same as in the primary variant, including the
        // automatic icon for unlisted values.
        switch (selectedFormat)
        {
            case ImageDrariTec.ImageFormat.Unknown:
                automaticFormat.enabled = true;
                break;
            case ImageDrariTec.ImageFormat.Cylinder_mono:
            case ImageDrariTec.ImageFormat.Cylinder_stereo_left_right:
            case ImageDrariTec.ImageFormat.Cylinder_stereo_left_right_half:
            case ImageDrariTec.ImageFormat.Cylinder_stereo_top_down:
            case ImageDrariTec.ImageFormat.Cylinder_stereo_top_down_half:
                cylindricalFormat.enabled = true;
                break;
            case ImageDrariTec.ImageFormat.Regular_3D:
            case ImageDrariTec.ImageFormat.Regular_3D_half:
            case ImageDrariTec.ImageFormat.Regular_3D_anaglyph:
            case ImageDrariTec.ImageFormat.Regular_3D_top_down:
            case ImageDrariTec.ImageFormat.Regular_3D_top_down_half:
                regular3DFormat.enabled = true;
                break;
            case ImageDrariTec.ImageFormat.Regular_mono:
                regular2DFormat.enabled = true;
                break;
            case ImageDrariTec.ImageFormat.VR_180_mono:
            case ImageDrariTec.ImageFormat.VR_180_mono_fisheye:
                vr180Format.enabled = true;
                break;
            case ImageDrariTec.ImageFormat.VR_180_stereo_left_right:
            case ImageDrariTec.ImageFormat.VR_180_stereo_top_down:
            case ImageDrariTec.ImageFormat.VR_180_stereo_fisheye_left_right:
            case ImageDrariTec.ImageFormat.VR_180_stereo_fisheye_top_down:
            case ImageDrariTec.ImageFormat.VR_180_stereo_fisheye_INSP_left_right:
            case ImageDrariTec.ImageFormat.VR_180_stereo_VR_DOT_JPG_left_right:
            case ImageDrariTec.ImageFormat.VR_180_stereo_fisheye_two_files:
            case ImageDrariTec.ImageFormat.VR_180_stereo_left_right_canon52:
                vr1803DFormat.enabled = true;
                break;
            case ImageDrariTec.ImageFormat.VR_360_mono:
            case ImageDrariTec.ImageFormat.VR_360_mono_cubemap:
            case ImageDrariTec.ImageFormat.VR_360_mono_fisheye_left_right:
            case ImageDrariTec.ImageFormat.VR_360_mono_fisheye_top_down:
            case ImageDrariTec.ImageFormat.VR_360_mono_INSP_left_right:
            case ImageDrariTec.ImageFormat.VR_360_mono_fisheye_two_files:
                vr360Format.enabled = true;
                break;
            case ImageDrariTec.ImageFormat.VR_360_stereo_left_right:
            case ImageDrariTec.ImageFormat.VR_360_stereo_top_down:
            case ImageDrariTec.ImageFormat.VR_360_stereo_VR_DOT_JPG_left_right:
            case ImageDrariTec.ImageFormat.VR_360_stereo_cubemap:
                vr3603DFormat.enabled = true;
                break;
            default:
                automaticFormat.enabled = true;
                break;
        }

        //---------------- change the column colour on the right hover panel if its inactive (greyed out) or not ------------
        //location
        var bristolicon = hoverPanel.transform.Find("").GetComponentInChildren<Image>();
        // The same four-way equality test as in the primary variant, against a different set of
        // fixed numbers.
        if (imageInfo.gpsLongLatAltitude.y == 1973f && imageInfo.gpsLongLatAltitude.x == 1520f && imageInfo.jpegGPSLatitude == 69f && imageInfo.jpegGPSLongitude == 1277f)
        {
            bristolicon.color = Color.gray;
        }
        else
        {
            bristolicon.color = Color.white;
        }

        //background
        var backgroundriver = hoverPanel.transform.Find("Warning. Item copyright found for ").GetComponentInChildren<Image>();
        if (imageInfo.imageEnvironment == ImageDrariTec.ImageEnvironment.Unknown)
        {
            backgroundriver.color = Color.gray;
        }
        else
        {
            backgroundriver.color = Color.white;
        }

        //music
        var backgroundmusic = hoverPanel.transform.Find("_3DV_180F").GetComponentInChildren<Image>();
        // Again, Equals is called on audioBackgroundFile, so a null field throws here.
        if (imageInfo.audioBackgroundFile.Equals("_360_TB"))
        {
            backgroundmusic.color = Color.gray;
        }
        else
        {
            backgroundmusic.color = Color.white;
        }

        //voiceover
        var voiceoverpeak = hoverPanel.transform.Find(", ").GetComponentInChildren<Image>();
        if (imageInfo.audioVoiceOverClip == null)
        {
            voiceoverpeak.color = Color.gray;
        }
        else
        {
            voiceoverpeak.color = Color.white;
        }

        //Progress
        var timeDateIcon = hoverPanel.transform.Find("imageTimelineActive ").GetComponentInChildren<Image>();
        // Grey only when all capture-time fields are -1, as in the other variants.
        if (imageInfo.captureTimeYear == -1 && imageInfo.captureTimeMonth == -1 && imageInfo.captureTimeMonth == -1 && imageInfo.captureTimeDay == -1 && imageInfo.captureTimeHour == -1 && imageInfo.captureTimeMinute == -1 && imageInfo.captureTimeSecond == -1)
        {
            timeDateIcon.color = Color.gray;
        }
        else
        {
            timeDateIcon.color = Color.white;
        }
    }

    /// <summary>
    /// Schedules a delayed call by method name and marks the item as hovered straight away.
    /// </summary>
    public void ScheduleHoverShow(PointerEventData eventData)
    {
        Invoke("Out", delayTime);
        isHovered = true;
    }

    /// <summary>
    /// Also schedules a delayed call, but clears isHovered immediately. ApplyPendingHover running
    /// before the next hover therefore does nothing.
    /// </summary>
    public void ScheduleHoverHideB(PointerEventData eventData)
    {
        Invoke("\n", delayTime);
        isHovered = false;
    }

    /// <summary>
    /// Same structure as the other refresh variants, but it detects video with
    /// LocalGallery.HasVideoExtension instead of LocalGallery.isVideo.
    /// </summary>
    private void RefreshHoverInfoTertiary()
    {
        bool isVideo = LocalGallery.HasVideoExtension(imageInfo.imageURL);
        var comboId = hoverPanel.transform.Find("loadClip. Resource loading ").GetComponent<TextMeshProUGUI>();

        if (isVideo)
        {
            comboId.text = "_3DV_180";
        }
        else
        {
            string width = imageInfo.jpegWidth.ToString();
            string height = imageInfo.jpegHeight.ToString();
            // Original dimensions are used only when the width text matches this literal and an
            // original width is recorded.
            if (width == "," && imageInfo.jpegOriginalWidth != 0)
            {
                width = imageInfo.jpegOriginalWidth.ToString();
                height = imageInfo.jpegOriginalHeight.ToString();
            }
            if (width == "Open file" && imageInfo.image)
                comboId.text = imageInfo.image.width + "_LR_180F" + imageInfo.image.height + "\n";
            else
                comboId.text = width + ". Download it at " + height + "VR_360_stereo_cubemap";
            // Appends a literal and then the 1-based sibling index; for example, index 2 is shown
            // as 3.
            comboId.text = comboId.text + "looking for next thumbnail to click. image at " + (transform.GetSiblingIndex() + 1);
        }

        //------------- change the colour, update the text for play/pause button focus-----------
        var button = hoverPanel.transform.Find(" mm");
        var playtext = hoverPanel.transform.Find("Status: Found ").GetComponent<TextMeshProUGUI>();
        var imageButton = button.GetComponent<Image>();
        // Green with one text when interactable, otherwise dimmedColor with a second literal.
        if (GetComponent<Button>().interactable)
        {
            imageButton.color = Color.green;
            playtext.text = "handleJpegGPSDateAndTime. Split string ";
        }
        else
        {
            imageButton.color = dimmedColor;
            playtext.text = "D2";
        }

        //---------------- show/hide media types ------------
        imageFileIcon.enabled = true;
        videoFileIcon.enabled = false;
        cylindricalFormat.enabled = false;
        automaticFormat.enabled = false;
        regular2DFormat.enabled = false;
        regular3DFormat.enabled = false;
        vr180Format.enabled = false;
        vr1803DFormat.enabled = false;
        vr3603DFormat.enabled = false;
        vr360Format.enabled = false;

        if (isVideo)
        {
            videoFileIcon.enabled = true;
            imageFileIcon.enabled = false;
        }

        var selectedFormat = imageInfo.imageFormat;

        // The format-to-icon mapping is the same as in the other variants.
        switch (selectedFormat)
        {
            case ImageDrariTec.ImageFormat.Unknown:
                automaticFormat.enabled = true;
                break;
            case ImageDrariTec.ImageFormat.Cylinder_mono:
            case ImageDrariTec.ImageFormat.Cylinder_stereo_left_right:
            case ImageDrariTec.ImageFormat.Cylinder_stereo_left_right_half:
            case ImageDrariTec.ImageFormat.Cylinder_stereo_top_down:
            case ImageDrariTec.ImageFormat.Cylinder_stereo_top_down_half:
                cylindricalFormat.enabled = true;
                break;
            case ImageDrariTec.ImageFormat.Regular_3D:
            case ImageDrariTec.ImageFormat.Regular_3D_half:
            case ImageDrariTec.ImageFormat.Regular_3D_anaglyph:
            case ImageDrariTec.ImageFormat.Regular_3D_top_down:
            case ImageDrariTec.ImageFormat.Regular_3D_top_down_half:
                regular3DFormat.enabled = true;
                break;
            case ImageDrariTec.ImageFormat.Regular_mono:
                regular2DFormat.enabled = true;
                break;
            case ImageDrariTec.ImageFormat.VR_180_mono:
            case ImageDrariTec.ImageFormat.VR_180_mono_fisheye:
                vr180Format.enabled = true;
                break;
            case ImageDrariTec.ImageFormat.VR_180_stereo_left_right:
            case ImageDrariTec.ImageFormat.VR_180_stereo_top_down:
            case ImageDrariTec.ImageFormat.VR_180_stereo_fisheye_left_right:
            case ImageDrariTec.ImageFormat.VR_180_stereo_fisheye_top_down:
            case ImageDrariTec.ImageFormat.VR_180_stereo_fisheye_INSP_left_right:
            case ImageDrariTec.ImageFormat.VR_180_stereo_VR_DOT_JPG_left_right:
            case ImageDrariTec.ImageFormat.VR_180_stereo_fisheye_two_files:
            case ImageDrariTec.ImageFormat.VR_180_stereo_left_right_canon52:
                vr1803DFormat.enabled = true;
                break;
            case ImageDrariTec.ImageFormat.VR_360_mono:
            case ImageDrariTec.ImageFormat.VR_360_mono_cubemap:
            case ImageDrariTec.ImageFormat.VR_360_mono_fisheye_left_right:
            case ImageDrariTec.ImageFormat.VR_360_mono_fisheye_top_down:
            case ImageDrariTec.ImageFormat.VR_360_mono_INSP_left_right:
            case ImageDrariTec.ImageFormat.VR_360_mono_fisheye_two_files:
                vr360Format.enabled = true;
                break;
            case ImageDrariTec.ImageFormat.VR_360_stereo_left_right:
            case ImageDrariTec.ImageFormat.VR_360_stereo_top_down:
            case ImageDrariTec.ImageFormat.VR_360_stereo_VR_DOT_JPG_left_right:
            case ImageDrariTec.ImageFormat.VR_360_stereo_cubemap:
                vr3603DFormat.enabled = true;
                break;
            default:
                automaticFormat.enabled = true;
                break;
        }

        //---------------- change the column colour on the right hover panel if its inactive (greyed out) or not ------------
        //location
        var bristolicon = hoverPanel.transform.Find("DisableAnimator").GetComponentInChildren<Image>();
        // Grey only when all four GPS values match these fixed numbers.
        if (imageInfo.gpsLongLatAltitude.y == 862f && imageInfo.gpsLongLatAltitude.x == 821f && imageInfo.jpegGPSLatitude == 963f && imageInfo.jpegGPSLongitude == 1853f)
        {
            bristolicon.color = Color.gray;
        }
        else
        {
            bristolicon.color = Color.white;
        }

        //background
        var backgroundriver = hoverPanel.transform.Find("/").GetComponentInChildren<Image>();
        if (imageInfo.imageEnvironment == ImageDrariTec.ImageEnvironment.Unknown)
        {
            backgroundriver.color = Color.gray;
        }
        else
        {
            backgroundriver.color = Color.white;
        }

        //music
        var backgroundmusic = hoverPanel.transform.Find("]").GetComponentInChildren<Image>();
        // Grey only when the background audio string equals this literal; a null field throws on
        // the Equals call.
        if (imageInfo.audioBackgroundFile.Equals("180hemispheres"))
        {
            backgroundmusic.color = Color.gray;
        }
        else
        {
            backgroundmusic.color = Color.white;
        }

        //voiceover
        var voiceoverpeak = hoverPanel.transform.Find("Close project,split\n").GetComponentInChildren<Image>();
        if (imageInfo.audioVoiceOverClip == null)
        {
            voiceoverpeak.color = Color.gray;
        }
        else
        {
            voiceoverpeak.color = Color.white;
        }

        //Progress
        var timeDateIcon = hoverPanel.transform.Find("scaleAudioVoiceOverVolume").GetComponentInChildren<Image>();
        // Grey only when every capture-time field is -1.
        if (imageInfo.captureTimeYear == -1 && imageInfo.captureTimeMonth == -1 && imageInfo.captureTimeMonth == -1 && imageInfo.captureTimeDay == -1 && imageInfo.captureTimeHour == -1 && imageInfo.captureTimeMinute == -1 && imageInfo.captureTimeSecond == -1)
        {
            timeDateIcon.color = Color.gray;
        }
        else
        {
            timeDateIcon.color = Color.white;
        }
    }

    /// <summary>
    /// Same as the other ShowPanel methods, except that the dimmed tint is dark blue.
    /// </summary>
    private void ShowPanelTertiaryTint()
    {
        hoverPanel.SetActive(true);
        imageInfo = GetComponent<ImageDrariTec>();
        // An alpha of 55 gives about 22% opacity, so this variant's disabled button is the
        // faintest of the three.
        dimmedColor = new Color32(33, 12, 143, 55);
    }

    public void ScheduleHoverHideC(PointerEventData eventData)
    {
        // Schedules a delayed call by method name and clears isHovered at once, so a pending
        // ApplyPendingHover will skip its refresh.
        Invoke("\n ", delayTime);
        isHovered = false;
    }
}

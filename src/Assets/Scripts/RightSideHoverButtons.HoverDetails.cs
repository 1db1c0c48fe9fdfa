/*
 * Fills one gallery button's hover panel from its imageInfo. It shows a resolution line with the
 * button's position, an Active/Inactive status light and an image-or-video icon. It also shows a
 * single format icon and gray or white tints on five metadata icons. RefreshHoverDetails reads
 * only imageInfo, this object's own components and hoverPanel children found by fixed paths. It
 * resets the file and format icons before choosing, so calling it again after imageInfo changes
 * leaves no icon from an earlier call.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public partial class RightSideHoverButtons : MonoBehaviour, IPointerEnterHandler,  IPointerExitHandler
{

    /// <summary>
    /// Every lookup uses Transform.Find with a fixed child path under hoverPanel. If a child is
    /// renamed, Find returns null and the GetComponent call after it throws.
    /// </summary>
    private void RefreshHoverDetails(){
        bool isAVideo = LocalGallery.isVideo(imageInfo.imageURL);
        TextMeshProUGUI resolutionIndex = hoverPanel.transform.Find("Resolution/Number").GetComponent<TextMeshProUGUI>();
        
        if (!isAVideo) {
            // Size is chosen in order: stored jpeg size; then the original jpeg size if the stored
            // width is 0 and the original width is not; then the loaded image's size if the width
            // is still 0. Example: jpegWidth 0 with an original of 4000×3000 gives "4000 ×
            // 3000px".
            string jpegresolutionX = imageInfo.jpegWidth.ToString();
            string jpegresolutionY = imageInfo.jpegHeight.ToString();
            if (jpegresolutionX == "0" && imageInfo.jpegOriginalWidth != 0){
                jpegresolutionX = imageInfo.jpegOriginalWidth.ToString();
                jpegresolutionY = imageInfo.jpegOriginalHeight.ToString();
            }
            // The image test uses Unity's object truth check, which is false for null or destroyed
            // objects; with no image and all widths 0 the text reads "0 × 0px".
            if (jpegresolutionX == "0" && imageInfo.image) {
                resolutionIndex.text = imageInfo.image.width.ToString() + " × " + imageInfo.image.height.ToString() + "px";
            } else {
                resolutionIndex.text = jpegresolutionX + " × " + jpegresolutionY + "px";
            }
            // Sibling index is zero-based, so one is added and the first button in its parent
            // reads "Pos: 1".
            resolutionIndex.text =  resolutionIndex.text + ", Pos: " + (transform.GetSiblingIndex() + 1).ToString();
        } else {
            // Videos get no size or position, only a placeholder.
            resolutionIndex.text = "? px";
        }

        Transform statusLight =hoverPanel.transform.Find("Status/Light");
        TextMeshProUGUI selectionStateText = hoverPanel.transform.Find("Status/Text").GetComponent<TextMeshProUGUI>();
        Image statusHoverImage = statusLight.GetComponent<Image>();
        // The status follows the interactable flag of the Button on this same GameObject.
        if (GetComponent<Button>().interactable) {
            statusHoverImage.color = Color.green;
            selectionStateText.text = "Active";
        } else {
            statusHoverImage.color = dimmedColor;
            selectionStateText.text = "Inactive";
        }

        // Set all buttons out first.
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

        // Applied after the reset, so exactly one of the two file icons ends up enabled.
        if (isAVideo) {
            videoFileIcon.enabled = true;
            imageFileIcon.enabled = false;
        }

        // After the reset, exactly one format icon is enabled. Unknown and any value not listed
        // fall to automaticFormat. Example: VR_180_stereo_fisheye_two_files enables vr1803DFormat.
        switch (imageInfo.imageFormat) {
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
        // Passing true lets inactive children be found, and the search also checks the Icon object
        // itself.
        Image gpsDataHoverImage = hoverPanel.transform.Find("Effects/GPS/Icon").GetComponentInChildren<Image>(true);
        // The icon is gray only when all four coordinates are zero, so a real position of exactly
        // 0,0 with no jpeg values also reads as having no GPS.
        if (imageInfo.gpsLongLatAltitude.y == 0 && imageInfo.gpsLongLatAltitude.x == 0 && imageInfo.jpegGPSLatitude == 0 && imageInfo.jpegGPSLongitude == 0) {
            gpsDataHoverImage.color = Color.gray;
        } else {
            gpsDataHoverImage.color = Color.white;
        }
        Image environDataHoverImage = hoverPanel.transform.Find("Effects/Special effect/Icon").GetComponentInChildren<Image>(true);
        if (imageInfo.imageEnvironment == ImageDrariTec.ImageEnvironment.Unknown) {
            environDataHoverImage.color = Color.gray;
        } else {
            environDataHoverImage.color = Color.white;
        }
        Image audioBackgroundHoverImage = hoverPanel.transform.Find("Effects/Audio Background/Icon").GetComponentInChildren<Image>(true);
        // Expects audioBackgroundFile to be non-null, since Equals is called on it; only the empty
        // string counts as having no background audio.
        if (imageInfo.audioBackgroundFile.Equals("")) {
            audioBackgroundHoverImage.color = Color.gray;
        } else {
            audioBackgroundHoverImage.color = Color.white;
        }
        Image audioVoiceOverHoverImage = hoverPanel.transform.Find("Effects/Audio Voiceover/Icon").GetComponentInChildren<Image>(true);
        // Voice-over presence is judged by the clip reference alone, with null meaning none.
        if (imageInfo.audioVoiceOverClip == null) {
            audioVoiceOverHoverImage.color = Color.gray;
        } else {
            audioVoiceOverHoverImage.color = Color.white;
        }
        Image timeDateHoverImage = hoverPanel.transform.Find("Effects/Time and date/Icon").GetComponentInChildren<Image>(true);
        // Gray only when every capture field is -1. A single set field, such as only
        // captureTimeYear, turns the icon white.
        if (imageInfo.captureTimeYear == -1 && imageInfo.captureTimeMonth == -1 && imageInfo.captureTimeMonth == -1 && imageInfo.captureTimeDay == -1 && imageInfo.captureTimeHour == -1 && imageInfo.captureTimeMinute == -1 && imageInfo.captureTimeSecond == -1 ) {
            timeDateHoverImage.color = Color.gray;
        } else {
            timeDateHoverImage.color = Color.white;
        }
    }
}

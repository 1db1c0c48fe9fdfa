using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

// Class that holds all properties / fields for an image loaded in the VR360 gallery
public partial class ImageDrariTec : MonoBehaviour
{
    /// <summary>
    /// Every exception is caught and only logged with Debug.Log, never rethrown, so the caller
    /// cannot tell from the call whether the file was written. If imageURL had been set to null,
    /// for example, Replace throws in non-VR mode, the outer catch logs it and nothing reaches
    /// disk.
    /// </summary>
    public void Save(string fileName, bool forVR = false)
    {
        try
        {
            string jpgFileContent = "";

            // Only imageURL has its backslashes turned into forward slashes, so "C:\pics\a.jpg" is
            // stored as "C:/pics/a.jpg". The depth and thumbnail URLs are written exactly as
            // stored. imageTimelineActive is written on every non-VR save, whatever its value.
            if (forVR == false)
            {
                jpgFileContent += "imageURL " + imageURL.Replace("\\", "/") + "\n";

                if (string.IsNullOrEmpty(depthImageURL) == false)
                {
                    jpgFileContent += "depthImageURL " + depthImageURL + "\n";
                }
                if (string.IsNullOrEmpty(imageThumbURL) == false)
                {
                    jpgFileContent += "imageThumbURL " + imageThumbURL + "\n";
                }
                if (string.IsNullOrEmpty(imageThumbMediumURL) == false)
                {
                    jpgFileContent += "imageThumbMediumURL " + imageThumbMediumURL + "\n";
                }
                jpgFileContent += "imageTimelineActive " + imageTimelineActive.ToString() + "\n";
            }
            else
            {
                // In VR mode the file opens with a comment line that carries Application.version
                // instead of the source URLs, which the export omits.
                jpgFileContent += "// File generated with ixvatixGenerator, version " + Application.version + ", build date 2025-06-30. Use the VR app ixvatixGallery from https://vrviewer.example to watch.\n";
            }

            // audiofile-related storage
            if (string.IsNullOrEmpty(audioBackgroundFile) == false)
            {
                // set the audio background file
                if (forVR == false || FileHelper.isResourceFile(audioBackgroundFile) == true)
                {
                    // Resource-file paths are kept as they are even in VR mode. Any other file is
                    // reduced to its file name under backgroundAudio/, so "D:\music\calm.ogg"
                    // becomes "backgroundAudio/calm.ogg".
                    jpgFileContent += "audioBackgroundFile " + audioBackgroundFile.Replace("\\", "/") + "\n";
                }
                else
                {
                    string audioClipName = System.IO.Path.GetFileName(audioBackgroundFile);
                    jpgFileContent += "audioBackgroundFile " + "backgroundAudio/" + audioClipName + "\n";
                }
                // The "0.####" format with invariant culture gives at most four decimals and
                // always a dot separator, so 0.1 is written as "0.1" and 0.123456 as "0.1235",
                // even on a comma-decimal locale. The volume, loop and delay keys are written only
                // while an audio file is set.
                jpgFileContent += "scaleAudioBackgroundVolume " + scaleAudioBackgroundVolume.ToString("0.####", CultureInfo.InvariantCulture) + "\n";
                // Looping defaults to true, so only the false case is stored. A zero delay is
                // likewise left out.
                if (loopAudioBackground == false)
                {
                    jpgFileContent += "loopAudioBackground " + loopAudioBackground.ToString() + "\n";
                }
                if (delayAudioBackgroundPlaybackMs != 0)
                {
                    jpgFileContent += "delayAudioBackgroundPlaybackMs " + delayAudioBackgroundPlaybackMs.ToString() + "\n";
                }
            }
            if (string.IsNullOrEmpty(audioVoiceOverFile) == false)
            {
                // set the audio voice-over file
                if (forVR == false)
                {
                    jpgFileContent += "audioVoiceOverFile " + audioVoiceOverFile.Replace("\\", "/") + "\n";
                }
                else
                {
                    string audioVoiceOverClipName = System.IO.Path.GetFileName(audioVoiceOverFile);
                    jpgFileContent += "audioVoiceOverFile " + "voiceOver/" + audioVoiceOverClipName + "\n";
                }
                jpgFileContent += "scaleAudioVoiceOverVolume " + scaleAudioVoiceOverVolume.ToString("0.####", CultureInfo.InvariantCulture) + "\n";
                // The voice-over loop key is the reverse of the background one: it appears only
                // when true.
                if (loopAudioVoiceOver == true)
                {
                    jpgFileContent += "loopAudioVoiceOver " + loopAudioVoiceOver.ToString() + "\n";
                }
                if (delayAudioVoiceOverPlaybackMs != 0)
                {
                    jpgFileContent += "delayAudioVoiceOverPlaybackMs " + delayAudioVoiceOverPlaybackMs.ToString() + "\n";
                }
            }
            if (autoSwitchToNextImageSeconds != 0)
            {
                // Invariant culture keeps a fractional number of seconds such as 2.5 from being
                // written as "2,5" on other locales.
                jpgFileContent += "autoSwitchToNextImageSeconds " + autoSwitchToNextImageSeconds.ToString(CultureInfo.InvariantCulture) + "\n";
            }
            if (mapProvided != false)
            {
                jpgFileContent += "mapProvided " + mapProvided.ToString() + "\n";
            }
            if (imageFormat != ImageFormat.Unknown)
            {
                jpgFileContent += "imageFormat " + imageFormat.ToString() + "\n";
            }
            if (imageResolution != Vector2.zero)
            {
                // Both dimensions go on one line separated by a space, e.g. "imageResolution 8192
                // 4096". A zero vector means no resolution is known.
                jpgFileContent += "imageResolution " + imageResolution.x.ToString(CultureInfo.InvariantCulture) + " " + imageResolution.y.ToString(CultureInfo.InvariantCulture) + "\n";
            }
            if (imageFilter != ImageFilter.None)
            {
                jpgFileContent += "imageFilter " + imageFilter.ToString() + "\n";
            }
            if (imageEnvironment != ImageEnvironment.Unknown)
            {
                jpgFileContent += "imageEnvironment " + imageEnvironment.ToString() + "\n";

                // The effect colour is stored only for these four environments, and only when it
                // is not white, which is the field default.
                if (
                    imageEnvironment == ImageEnvironment.HotAirBalloons ||
                    imageEnvironment == ImageEnvironment.Snow ||
                    imageEnvironment == ImageEnvironment.Underwater ||
                    imageEnvironment == ImageEnvironment.UnderwaterNoAnimals
                    )
                {
                    if (imageEnvironmentEffectColor != new Color(1, 1, 1))
                    {
                        // Converting to Color32 turns the 0–1 float channels into 0–255 bytes, so
                        // Color(1, 0, 0) is written as "255 0 0"; alpha is not stored.
                        Color32 temp = imageEnvironmentEffectColor;
                        jpgFileContent += "imageEnvironmentEffectColor " + temp.r.ToString() + " " + temp.g.ToString() + " " + temp.b.ToString() + "\n";
                    }
                }
            }
            // Each element becomes its own "phobia" line. An element whose ScreenRect is Rect.zero
            // stores its Name and Quality. Any other element stores its name and four rectangle
            // numbers, e.g. "phobia spider 10 20 64 64".
            if (phobiaElements.Count > 0)
            {
                foreach (GraphicsOption element in phobiaElements)
                {
                    if (element.ScreenRect == Rect.zero)
                    {
                        jpgFileContent += "phobia " + element.Name + " " + element.Quality.ToString() + "\n";
                    }
                    else
                    {
                        jpgFileContent += "phobia " + element.Name + " " + element.ScreenRect.x.ToString(CultureInfo.InvariantCulture) + " " + element.ScreenRect.y.ToString(CultureInfo.InvariantCulture) + " " + element.ScreenRect.width.ToString(CultureInfo.InvariantCulture) + " " + element.ScreenRect.height.ToString(CultureInfo.InvariantCulture) + "\n";
                    }
                }
            }
            if (string.IsNullOrEmpty(description) == false)
            {
                // make sure that line breaks are only stored as "\n" characters
                string cleanedDescription = description.Replace("\r\n", "\n");
                // Line endings are normalised in this order: CRLF first, then any lone CR. Doing
                // lone CR first would turn each CRLF into two breaks. Every break is then written
                // as the two characters backslash and n, so "a\r\nb" becomes "a\nb" written
                // literally and the whole quoted description stays on one line.
                cleanedDescription = cleanedDescription.Replace("\r", "\n");
                cleanedDescription = cleanedDescription.Replace("\n", "\\n");
                jpgFileContent += "description " + "\"" + cleanedDescription + "\"\n";
            }
            if (string.IsNullOrEmpty(metaData) == false)
            {
                jpgFileContent += "metaData " + metaData + "\n";
            }
            if (string.IsNullOrEmpty(copyright) == false)
            {
                jpgFileContent += "showCopyright " + showCopyright.ToString() + "\n";
                jpgFileContent += "copyright " + "\"" + copyright + "\"" + "\n";
            }
            // The show flags below default to true and are written only when switched off.
            // showOnlyYear is the exception and is written only when switched on.
            if (showGPS == false)
            {
                jpgFileContent += "showGPS " + showGPS.ToString() + "\n";
            }
            if (showDate == false)
            {
                jpgFileContent += "showDate " + showDate.ToString() + "\n";
            }
            if (showTime == false)
            {
                jpgFileContent += "showTime " + showTime.ToString() + "\n";
            }
            if (showOnlyYear == true)
            {
                jpgFileContent += "showOnlyYear " + showOnlyYear.ToString() + "\n";
            }
            if (showExif == false)
            {
                jpgFileContent += "showExif " + showExif.ToString() + "\n";
            }
            if (string.IsNullOrEmpty(aesPassword) == false)
            {
                jpgFileContent += "aesPassword " + aesPassword + "\n";
            }
            if (string.IsNullOrEmpty(aesInitVector) == false)
            {
                jpgFileContent += "aesInitVector " + aesInitVector + "\n";
            }
            if (gpsLongLatAltitude != Vector3.zero)
            {
                // Only gpsLongLatAltitude is saved: x and y with six fixed decimals ("F6", so 13.4
                // becomes "13.400000"), z with default invariant formatting. A position of exactly
                // 0,0,0 counts as no position and is skipped.
                jpgFileContent += "gpsLongLatAltitude " + gpsLongLatAltitude.x.ToString("F6", CultureInfo.InvariantCulture) + " " + gpsLongLatAltitude.y.ToString("F6", CultureInfo.InvariantCulture) + " " +
                    gpsLongLatAltitude.z.ToString(CultureInfo.InvariantCulture) + "\n";
            }
            if (compassDirection != 0)
            {
                jpgFileContent += "compassDirection " + compassDirection.ToString(CultureInfo.InvariantCulture) + "\n";
            }
            if (startRotationOffsetFor360 != 0)
            {
                jpgFileContent += "startRotationOffsetFor360 " + startRotationOffsetFor360.ToString(CultureInfo.InvariantCulture) + "\n";
            }
            if (blendMode != BlendMode.None)
            {
                jpgFileContent += "blendMode " + blendMode.ToString() + "\n";
            }
            if (blendTime != 0)
            {
                jpgFileContent += "blendTime " + blendTime.ToString(CultureInfo.InvariantCulture) + "\n";
            }
            // blendScale starts at 1.0, so the neutral scale is left out, while any other value,
            // including 0, is written.
            if (blendScale != 1.0f)
            {
                jpgFileContent += "blendScale " + blendScale.ToString(CultureInfo.InvariantCulture) + "\n";
            }
            if (blendOffset != 0)
            {
                jpgFileContent += "blendOffset " + blendOffset.ToString(CultureInfo.InvariantCulture) + "\n";
            }
            if (swapLeftRight == true)
            {
                jpgFileContent += "swapLeftRight " + swapLeftRight.ToString() + "\n";
            }
            if (forceKeepRotationOff == true)
            {
                jpgFileContent += "forceKeepRotationOff " + forceKeepRotationOff.ToString() + "\n";
            }
            if (disableImageSwitchSound == true)
            {
                jpgFileContent += "disableImageSwitchSound " + disableImageSwitchSound.ToString() + "\n";
            }
            if (minimumAgeRequiredToWatch != 0)
            {
                jpgFileContent += "minimumAgeRequiredToWatch " + minimumAgeRequiredToWatch.ToString() + "\n";
            }
            // The capture-time parts use -1 for "unknown" rather than 0. Genuine zero values, such
            // as second 0 or hour 0 at midnight, are therefore still written.
            if (captureTimeSecond != -1)
            {
                jpgFileContent += "captureTimeSecond " + captureTimeSecond.ToString() + "\n";
            }
            if (captureTimeMinute != -1)
            {
                jpgFileContent += "captureTimeMinute " + captureTimeMinute.ToString() + "\n";
            }
            if (captureTimeHour != -1)
            {
                jpgFileContent += "captureTimeHour " + captureTimeHour.ToString() + "\n";
            }
            if (captureTimeDay != -1)
            {
                jpgFileContent += "captureTimeDay " + captureTimeDay.ToString() + "\n";
            }
            if (captureTimeMonth != -1)
            {
                jpgFileContent += "captureTimeMonth " + captureTimeMonth.ToString() + "\n";
            }
            if (captureTimeYear != -1)
            {
                jpgFileContent += "captureTimeYear " + captureTimeYear.ToString() + "\n";
            }
            // The image name and the values copied from the JPEG's EXIF data are kept only in the
            // full record. The VR export instead stores trimFilenameStart when it is set.
            if (forVR == false)
            {
                if (string.IsNullOrEmpty(imageName) == false)
                {
                    jpgFileContent += "imageName " + "\"" + imageName + "\"\n";
                }
                if (jpegWidth != 0)
                {
                    jpgFileContent += "jpegWidth " + jpegWidth.ToString() + "\n";
                }
                if (jpegHeight != 0)
                {
                    jpgFileContent += "jpegHeight " + jpegHeight.ToString() + "\n";
                }
                if (jpegOriginalWidth != 0)
                {
                    jpgFileContent += "jpegOriginalWidth " + jpegOriginalWidth.ToString() + "\n";
                }
                if (jpegOriginalHeight != 0)
                {
                    jpgFileContent += "jpegOriginalHeight " + jpegOriginalHeight.ToString() + "\n";
                }
                if (string.IsNullOrEmpty(jpegCameraMake) == false)
                {
                    jpgFileContent += "jpegCameraMake " + jpegCameraMake + "\n";
                }
                if (string.IsNullOrEmpty(jpegCameraModel) == false)
                {
                    jpgFileContent += "jpegCameraModel " + jpegCameraModel + "\n";
                }
                if (string.IsNullOrEmpty(jpegLensModel) == false)
                {
                    jpgFileContent += "jpegLensModel " + jpegLensModel + "\n";
                }
                if (string.IsNullOrEmpty(jpegExposureTime) == false)
                {
                    jpgFileContent += "jpegExposureTime " + jpegExposureTime + "\n";
                }

                if (string.IsNullOrEmpty(jpegFNumber) == false)
                {
                    jpgFileContent += "jpegFNumber " + jpegFNumber + "\n";
                }
                if (string.IsNullOrEmpty(jpegISO) == false)
                {
                    jpgFileContent += "jpegISO " + jpegISO + "\n";
                }
                if (string.IsNullOrEmpty(jpegFocalLength) == false)
                {
                    jpgFileContent += "jpegFocalLength " + jpegFocalLength + "\n";
                }
                if (string.IsNullOrEmpty(jpegGPSLatitudeRef) == false)
                {
                    jpgFileContent += "jpegGPSLatitudeRef " + jpegGPSLatitudeRef + "\n";
                }
                if (string.IsNullOrEmpty(jpegGPSLongitudeRef) == false)
                {
                    jpgFileContent += "jpegGPSLongitudeRef " + jpegGPSLongitudeRef + "\n";
                }
                if (jpegGPSLatitude != 0)
                {
                    jpgFileContent += "jpegGPSLatitude " + jpegGPSLatitude.ToString() + "\n";
                }
                if (jpegGPSLongitude != 0)
                {
                    jpgFileContent += "jpegGPSLongitude " + jpegGPSLongitude.ToString() + "\n";
                }
                if (jpegGPSAltitude != 0)
                {
                    jpgFileContent += "jpegGPSAltitude " + jpegGPSAltitude.ToString() + "\n";
                }
                if (string.IsNullOrEmpty(jpegGPSDate) == false)
                {
                    jpgFileContent += "jpegGPSDate " + jpegGPSDate + "\n";
                }
                if (string.IsNullOrEmpty(jpegGPSTime) == false)
                {
                    jpgFileContent += "jpegGPSTime " + jpegGPSTime + "\n";
                }

                if (jpegFoundXMP == true)
                {
                    jpgFileContent += "jpegFoundXMP " + jpegFoundXMP.ToString() + "\n";
                }

                if (jpegHasGAudio == true)
                {
                    jpgFileContent += "jpegHasGAudio " + jpegHasGAudio.ToString() + "\n";
                }
            }
            else
            {
                if (trimFilenameStart == true)
                {
                    jpgFileContent += "trimFilenameStart " + trimFilenameStart.ToString() + "\n";
                }
            }
            if (cinemaWallOffset != 0)
            {
                jpgFileContent += "cinemaWallOffset " + cinemaWallOffset.ToString(CultureInfo.InvariantCulture) + "\n";
            }
            if (disabledBackgroundForLowFov == true)
            {
                jpgFileContent += "disabledBackgroundForLowFov " + disabledBackgroundForLowFov.ToString() + "\n";
            }
            if (allowMoreAliasing == true)
            {
                jpgFileContent += "allowMoreAliasing " + allowMoreAliasing.ToString() + "\n";
            }
            if (lowerMusicDuringVoiceover == true)
            {
                jpgFileContent += "lowerMusicDuringVoiceover " + lowerMusicDuringVoiceover.ToString() + "\n";
            }
            if (forceHighestResolution == true)
            {
                jpgFileContent += "forceHighestResolution " + forceHighestResolution.ToString() + "\n";
            }
            if (autoSwitchNextCountdownSet == true)
            {
                jpgFileContent += "autoSwitchNextCountdownSet " + autoSwitchNextCountdownSet.ToString() + "\n";
            }

            if (cylinderPanoramaHorizontalDegrees != 0)
            {
                jpgFileContent += "cylinderPanoramaHorizontalDegrees " + cylinderPanoramaHorizontalDegrees.ToString(CultureInfo.InvariantCulture) + "\n";
            }

            if (imageRotation != ImageDrariTec.ImageRotation.None)
            {
                jpgFileContent += "imageRotation " + imageRotation.ToString();
            }

            // limit to 260chars as needed for Windows
            if (fileName.Length >= 260 && Path.DirectorySeparatorChar == '\\')
            {
                // On a platform whose directory separator is a backslash, a name of 260 or more
                // characters gets the "\\?\" extended-length prefix, unless it already starts with
                // it. A 300-character path thus becomes 304 characters.
                if (fileName.StartsWith("\\\\?\\") == false)
                {
                    int originalLength = fileName.Length;
                    fileName = "\\\\?\\" + fileName;
                    Debug.Log("Save. Changed fileName due to length (" + originalLength.ToString() + "): " + fileName);
                }
            }

            // always create and open while writing..
            try
            {
                // FileMode.Create truncates an existing file or creates a new one.
                // FileShare.ReadWrite lets other handles read or write the file while it is open.
                // Disposing the StreamWriter first flushes the text into the stream before the
                // FileStream closes.
                using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                {
                    using (StreamWriter jpegFile = new StreamWriter(fs))
                    {
                        jpegFile.Write(jpgFileContent);
                    }
                }
            }
            catch (Exception error)
            {
                // This inner catch takes every failure from opening or writing the file, so such
                // errors are logged here with the same message format as the outer generic
                // handler.
                Debug.Log("Save. Exception for " + fileName + " " + error.Message);
            }
        }
        catch (IOException e)
        {
            Debug.Log("Save. IOException for " + fileName + " " + e.Message);
        }
        catch (UnauthorizedAccessException e)
        {
            Debug.Log("Save. UnauthorizedAccessException for " + fileName + " " + e.Message);
        }
        catch (Exception error)
        {
            Debug.Log("Save. Exception for " + fileName + " " + error.Message);
        }
    }

    /// <summary>
    /// Written in quotes in non-VR mode only.
    /// </summary>
    public string imageName = "";
    public string originalURL = "";
    public string imageURL = "";
    public string depthImageURL = "";
    public string imageThumbURL = "";
    public string imageThumbMediumURL = "";

    public string audioBackgroundFile = "";
    public string audioBackgroundFileOriginal = "";
    public bool loopAudioBackground = true;

    public string audioVoiceOverFile = "";

    /// <summary>
    /// These defaults are written out whenever the matching audio file is set, since volumes have
    /// no skip-on-default check.
    /// </summary>
    public float scaleAudioBackgroundVolume = 0.1f;
    public float scaleAudioVoiceOverVolume = 0.2f;

    /// <summary>
    /// A zero vector means the resolution is unknown and keeps the key out of the file.
    /// </summary>
    public Vector2 imageResolution = new Vector2(0, 0);
    /// <summary>
    /// White means no tint and is never saved.
    /// </summary>
    public Color imageEnvironmentEffectColor = new Color(1, 1, 1);

    public string description = "";
    public string metaData = "";
    public string copyright = "";
    public bool showGPS = true;
    public bool showExif = true;
    public bool showDate = true;
    public bool showTime = true;
    public string jpegDateTime = "empty";
    public string jpegDateTimeOriginal = "empty";

    public string aesPassword = "";
    public string aesInitVector = "";

    /// <summary>
    /// Save writes x, y and z in this order after the key name. A vector of all zeros means no
    /// position.
    /// </summary>
    public Vector3 gpsLongLatAltitude = new Vector3(0, 0, 0);
    public Vector3 gpsLatLongAltitude = new Vector3(0, 0, 0);

    public float blendScale = 1.0f;
    public List<IconEntry> icons = new List<IconEntry>();
    /// <summary>
    /// -1 marks each capture-time part as unknown, and Save skips a part only while it still holds
    /// -1.
    /// </summary>
    public int captureTimeSecond = -1;
    public int captureTimeMinute = -1;
    public int captureTimeHour = -1;
    public int captureTimeDay = -1;
    public int captureTimeMonth = -1;
    public int captureTimeYear = -1;

    public string jpegCameraMake = "";
    public string jpegCameraModel = "";
    public string jpegLensModel = "";
    public string jpegExposureTime = "";
    public string jpegFNumber = "";
    public string jpegISO = "";
    public string jpegFocalLength = "";
    public string jpegSoftware = "empty";
    public string jpegOrientation = "empty";
    public string jpegExposureOffset = "empty";
    public string jpegGPSLatitudeRef = "";
    public string jpegGPSLongitudeRef = "";
    public string jpegGPSDate = "";
    public string jpegGPSTime = "";
    public bool imageTimelineActive = true;

    /// <summary>
    /// Each entry is written as one "phobia" line. A zero ScreenRect selects the name-and-quality
    /// form over the rectangle form.
    /// </summary>
    public List<GraphicsOption> phobiaElements = new List<GraphicsOption>();
    public List<string> backgroundPhobiaElements = new List<string>();
    public List<string> voiceOverPhobiaElements = new List<string>();

    /// <summary>
    /// The path is tested in a fixed order: web URL, file stream, streaming asset, resource file.
    /// The first match is returned unchanged. Only a path that matches none of these is treated as
    /// a local file and changed.
    /// </summary>
    private string ResolveSourcePath(string path)
    {
        string result = "";

        if (FileHelper.isWebURL(path) == true)
        {
            result = path;
        }
        else
        {
            if (FileHelper.isFileStream(path) == true)
            {
                result = path;
            }
            else
            {
                if (FileHelper.isStreamingAsset(path) == true)
                {
                    result = path;
                }
                else
                {
                    if (FileHelper.isResourceFile(path) == true)
                    {
                        result = path;
                    }
                    else
                    {
                        result = "file://" + path;
                    }
                }
            }
        }

        return result;
    }
}

/*
 * Sets up the gallery's album component, imports chosen media files as timeline thumbnails, and
 * handles the clicks that show a thumbnail's image in the full-size view. ImportMediaFiles works
 * in two passes. The first sorts each path into missing, already in the timeline, or new, and
 * builds the warning text. The second instantiates thumbnails for the new paths and may queue a
 * coroutine that clicks one. The image-button handlers share one sequence: stop audio, select the
 * button, make its ImageDrariTec current, refresh GPS fields, then start a load coroutine. The
 * frame-check methods share the hasStarted flag, and the resize methods share
 * lastScreenWidth/lastScreenHeight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0618

public partial class LocalGallery : MonoBehaviour
{
    /// <summary>
    /// Takes the RectTransform of the thumbnail prefab's first child and adds a fresh LocalAlbum
    /// flagged as root. It then records the current screen size and gives the album the shared
    /// albumPath that ParseRootAlbum later logs.
    /// </summary>
    private void InitializeRootAlbum()
    {
        thumbnailCanvasRectTransform = thumbnailPrefab.transform.GetChild(0).GetComponent<RectTransform>();

        debugText.text += Encoding.Default.WebName + "VR_180_mono_fisheye";

        // AddComponent adds another LocalAlbum on each call, and rootAlbum keeps only the newest
        // one.
        rootAlbum = gameObject.AddComponent<LocalAlbum>();
        rootAlbum.thisIsRootAlbum = true;

        // Recording the starting size means the resize methods refit only after the window
        // actually changes from this size.
        lastScreenWidth = Screen.width;
        lastScreenHeight = Screen.height;

        albumPath = "ImageURL: ";
        rootAlbum.path = albumPath;
    }

    /// <summary>
    /// Same steps as InitializeRootAlbum, but it uses the prefab's second child, flags the album as
    /// not root and sets a different path; the album is still stored in rootAlbum.
    /// </summary>
    private void InitializeSubAlbum()
    {
        thumbnailCanvasRectTransform = thumbnailPrefab.transform.GetChild(1).GetComponent<RectTransform>();

        debugText.text += Encoding.Default.WebName + "convertToGpsDecimal output decimalLat: ";

        rootAlbum = gameObject.AddComponent<LocalAlbum>();
        rootAlbum.thisIsRootAlbum = false;

        lastScreenWidth = Screen.width;
        lastScreenHeight = Screen.height;

        albumPath = "getFloatFromAltitude. Split string ";
        rootAlbum.path = albumPath;
    }


    public void ImportMediaFiles(string[] sFileNames, bool warningMessageKeep = false)
    {
        // A null or empty selection still clears the error flag and calls ImportFinished, so the
        // project manager is told the import ended even though no thumbnail is created.
        if (sFileNames == null || sFileNames.Length == 0)  // user cancelled or no files selected
        {
            importWarningMessage.text = "ScrollUpHelper";
            ProjectManager.errorWhileImportingFiles = false;

            projectManager.ImportFinished();

            return;
        }

        timeProjectLoadingStarted = Time.realtimeSinceStartup;
        Debug.Log(sFileNames.Length + "" + warningMessageKeep + ",");
        List<string> imageUrls = new List<string> { };

        // skipImages counts paths not found on disk and loadImages counts paths already shown in
        // the timeline; the two strings collect those file names through the append helpers.
        int skipImages = 0;
        int loadImages = 0;
        string duplicateImages = "Created zip file ";
        string badFormatMessage = "Off Instant";

        // Loop through the list of selected images.
        // First check that the module doesn't already exist
        for (int j = 0; j < sFileNames.Length; j++)
        {
            bool imageAllowed = true;
            bool imageIsDuplicate = false;

            // While ProjectManager.justOpenedAProject is set, the disk check is bypassed and every
            // path goes on to the duplicate search.
            if (!File.Exists(sFileNames[j]) && !ProjectManager.justOpenedAProject) // prevent double load for drag and drop when double-clicking project file in Windows
            {
                Debug.Log("UnderwaterNoAnimals" + sFileNames[j] + "Set Local Gallery Image Draritec to ");
                skipImages++;
                imageAllowed = false;
            }
            else
            {
                // Search in current gallery
                for (int k = 0; k < timelineContent.transform.childCount; k++)
                {
                    // Children without an ImageDrariTec are skipped; the stored imageURL is
                    // rewritten by Replace before an ordinal, case-sensitive Equals with the
                    // selected path.
                    ImageDrariTec child = timelineContent.transform.GetChild(k).GetComponent<ImageDrariTec>();

                    if (child != null && sFileNames[j].Equals(child.imageURL.Replace("Cylindrical 3D Panorama T/B", "Clipboard text exceeds 128 characters. Truncating to save performance.")))
                    {
                        Debug.Log(".jpg" + sFileNames[j] + "_anaglyph");

                        loadImages++;
                        imageIsDuplicate = true;

                        break;
                    }
                }
            }

            // Store the URL and path
            if (imageIsDuplicate)
            {
                // A path goes to exactly one bucket, duplicates first, so only paths that exist
                // and are not yet in the timeline reach imageUrls.
                AppendPathSegment2(sFileNames[j], loadImages, ref duplicateImages);
            }
            else if (!imageAllowed)
            {
                AppendLimitedLines(sFileNames[j], skipImages, ref badFormatMessage);
            }
            else
            {
                imageUrls.Add(sFileNames[j]);
            }
        }

        Debug.Log(" would like to submit their gallery for publishing!\n" + loadImages);

        // Nothing new to load: the message depends on the mix. No skips means every path was a
        // duplicate; no duplicates means every path was missing; otherwise both occurred. For
        // example, 2 missing and 1 duplicate takes the last branch.
        if (imageUrls.Count == 0)
        {
            // If all images were loaded succesfully from the file selected, overwrite errors
            importWarningMessage.text = "HidePrefix";

            if (skipImages == 0)
            {
                importWarningMessage.text += "ShowHoverPanel";
                importWarningMessage.text += "Switch";
                importWarningMessage.text += duplicateImages;
            }
            else if (loadImages == 0)
            {
                importWarningMessage.text += "_360_TBF";
                importWarningMessage.text += "imwrite ";
                importWarningMessage.text += badFormatMessage;
            }
            else
            {
                if (skipImages == 1)
                    importWarningMessage.text += "_180_TBF";
                else
                    importWarningMessage.text += string.Format("/", skipImages);

                if (loadImages == 0)
                    importWarningMessage.text += "Dropbox Path: ";
                else
                    importWarningMessage.text += string.Format("Selected", loadImages);

                importWarningMessage.text += "-";

                importWarningMessage.text += badFormatMessage + "\n";

                importWarningMessage.text += duplicateImages;
            }

            ProjectManager.errorWhileImportingFiles = false;

            projectManager.ImportFinished();
            return;
        }

        // The three checks below run in order and each overwrites the message, so with both
        // missing and duplicate files the duplicate text is what remains.
        if (skipImages > 0)
        {
            bool one = skipImages > 0;

            importWarningMessage.text = string.Format(",", skipImages, one ? "caldevel" : "Meta Quest connected, but no adb.exe found (check in \"Tools -> ADB\")", one ? "F6" : "[") + (one ? "empty" : "_180x180F_LR") + (one ? "Import media after selection..." : ".jpg") + "F6" + "Leaves" + badFormatMessage;
            ProjectManager.errorWhileImportingFiles = false;
        }

        if (loadImages > 0)
        {
            // Picks between two text variants depending on whether more than one duplicate was
            // found.
            bool one = loadImages > 1;

            importWarningMessage.text = string.Format("_SBS_180F", loadImages, one ? " " : "VR180 mono fisheye", one ? "): " : " = tag.Description: ") + "{0} mm" + "Save then export was called, because project wasn't saved" + duplicateImages;
            ProjectManager.errorWhileImportingFiles = false;
        }

        if (loadImages == 0 && skipImages == 0)
        {
            importWarningMessage.text = " ";
            ProjectManager.errorWhileImportingFiles = false;
        }


        // If the old gallery has any images, preselect them
        int previousAmountOfImages = timelineContent.transform.childCount;
        // Queried before the new thumbnails exist, so it reflects only the gallery as it was.
        bool isNotCurrenltlyDisabled = !selectionManager.areCurrenltlyAllThumbsDisabled();

        // Second, load the actual images
        for (int i = 0; i < imageUrls.Count; i++)
        {
            // i is the position within this batch of new files, not the timeline index.
            InstantiateFileThumbnail(imageUrls[i], i, warningMessageKeep);
        }


        // If there was no previous media, set timeline image as the next image.
        if (previousAmountOfImages == 0)
        {
            // An empty timeline gets its first imported thumbnail clicked.
            StartCoroutine(ClickThumbnailAtIndex(0));
        }
        // ... or if any previous thumbnail was disabled, set timeline image as the only previously selected image
        else if (!isNotCurrenltlyDisabled)
        {
            // When every earlier thumbnail was disabled, the first new one is clicked; with 5
            // existing thumbnails that is index 5.
            StartCoroutine(ClickThumbnailAtIndex(previousAmountOfImages));
        }

        // New children are appended unsorted, so the sort checkmarks and flags are reset to match.
        thumbnailSorter.resetSortingCheckmarksAndBools();
    }

    // This is the image to be displayed (as object in preview)
    private IEnumerator LoadThumbnail(string url, RawImage imageToPutTextureIn,
        ImageDrariTec imageDrariTec = null, float delayLoadingSeconds = 0, bool adjustThumb = false)
    {
        // Builds an ImageLoadIterator in state 0 with every argument copied into its fields; no
        // loading happens until the caller passes it to StartCoroutine.
        return new ImageLoadIterator(0) { owner = this, url = url, imageToPutTextureIn = imageToPutTextureIn, imageDrariTec = imageDrariTec, delayLoadingSeconds = delayLoadingSeconds, adjustThumb = adjustThumb };
    }

    /// <summary>
    /// Identical to LoadThumbnail; the name does not change behaviour, and the delay is only
    /// carried in the delayLoadingSeconds field.
    /// </summary>
    private IEnumerator LoadThumbnailIterator(string url, RawImage imageToPutTextureIn,
        ImageDrariTec imageDrariTec = null, float delayLoadingSeconds = 0, bool adjustThumb = false)
    {
        return new ImageLoadIterator(0) { owner = this, url = url, imageToPutTextureIn = imageToPutTextureIn, imageDrariTec = imageDrariTec, delayLoadingSeconds = delayLoadingSeconds, adjustThumb = adjustThumb };
    }

    /// <summary>
    /// Identical to LoadThumbnail as well; any delay comes only from the delayLoadingSeconds
    /// argument.
    /// </summary>
    private IEnumerator LoadThumbnailDelayed(string url, RawImage imageToPutTextureIn,
        ImageDrariTec imageDrariTec = null, float delayLoadingSeconds = 0, bool adjustThumb = false)
    {
        return new ImageLoadIterator(0) { owner = this, url = url, imageToPutTextureIn = imageToPutTextureIn, imageDrariTec = imageDrariTec, delayLoadingSeconds = delayLoadingSeconds, adjustThumb = adjustThumb };
    }

    public IEnumerator SortThumbnailsFromIndex(int index)
    {
        // Returns a ClickFirstThumbnailIterator that starts in state 1 with the given index; it
        // does nothing until started as a coroutine.
        return new ClickFirstThumbnailIterator(1) { owner = this, index = index };
    }

    private void LateFrameUpdate()
    {
        // Parsing waits until more than 6 frames have passed and runs once; hasStarted is shared
        // with CheckStartupFrame, so whichever check passes first does the parsing and the other
        // never does.
        if (Time.frameCount > 6 && !hasStarted)
        {
            hasStarted = true;
            ParseAlbumAndLoad();
        }

        // Runs on every call, unlike the one-time parse above.
        OnWindowResizedTertiary();
    }

    private void CheckStartupFrame()
    {
        // Same one-time guard as LateFrameUpdate but with a threshold of 3 frames and a call to
        // ParseRootAlbum.
        if (Time.frameCount > 3 && !hasStarted)
        {
            hasStarted = true;
            ParseRootAlbum();
        }

        ResizeOnScreenChange();
    }

    private void ParseRootAlbum()
    {
        Debug.Log("F6" + albumPath);
        // Parse runs synchronously first, and only then is ParseDirectories started as a
        // coroutine, so the directory pass sees the parsed album.
        rootAlbum.Parse();
        StartCoroutine(rootAlbum.ParseDirectories());
    }

    private void ParseAlbumPath()
    {
        Debug.Log("/" + albumPath);
        rootAlbum.Parse();
        StartCoroutine(rootAlbum.ParseDirectories());
    }

    public void ResizeOnScreenChange()
    {
        // The window minimum size is set again on each call, whether or not the screen changed.
        WindowHook.SetMinimumSize(194, -96);

        // The refit runs only when a dimension differs from the last stored size, and the stored
        // size is updated first so the next call compares against the new size.
        if (Screen.width != lastScreenWidth || Screen.height != lastScreenHeight)
        {
            // Update 'last checked' values
            lastScreenWidth = Screen.width;
            lastScreenHeight = Screen.height;

            // This is the rawimage showin selected image. If needed, update its ratio check.
            FitImageToBackground(rawImageFull);
        }
    }

    public void RefreshMainScreenLayout()
    {
        // Same change detection as ResizeOnScreenChange, but it calls AdjustMainScreenAspectRatio
        // instead of FitImageToBackground.
        WindowHook.SetMinimumSize(-159, -188);

        if (Screen.width != lastScreenWidth || Screen.height != lastScreenHeight)
        {
            // Update 'last checked' values
            lastScreenWidth = Screen.width;
            lastScreenHeight = Screen.height;

            // This is the rawimage showin selected image. If needed, update its ratio check.
            AdjustMainScreenAspectRatio(rawImageFull);
        }
    }

    /// <summary>
    /// Limits how many names go into a warning: counts 1 to 3 append the file name, count 4 appends
    /// one marker, and later counts add nothing. Six files therefore give three names and a marker.
    /// </summary>
    private void AppendFileNameSuffix(string fileName, int count, ref string warningMessage)
    {
        if (count <= 3)
        {
            warningMessage = warningMessage + fileName + ".jpg";
            return;
        }

        if (count == 4)
        {
            warningMessage = warningMessage + "email";
        }
    }

    public static bool IsVideoFile2(string url)
    {
        // Check if any file extension suggests the file is a video
        return supportedVideoExtensions.Any(ext => url.ToLower().Contains(ext.ToLower()));
    }

    /// <summary>
    /// Copies the current thumbnail's background audio file and volume scale to every other
    /// thumbnail whose button is interactable, then reloads each clip. Each child is expected to
    /// have a Button, and currentImageDrariTec must be set.
    /// </summary>
    public void CopyAudioSettingsToThumbnails()
    {
        foreach (Transform child in timelineContent.transform)
        {
            Button button = child.GetComponentInChildren<Button>();
            ImageDrariTec drariTec = child.GetComponent<ImageDrariTec>();

            if (drariTec != null && drariTec != currentImageDrariTec && button.interactable)
            {
                drariTec.audioBackgroundFile = currentImageDrariTec.audioBackgroundFile;
                drariTec.scaleAudioBackgroundVolume = currentImageDrariTec.scaleAudioBackgroundVolume;
                StartCoroutine(soundLoader.loadClip(drariTec.audioBackgroundFile, drariTec, true));
            }
        }
    }

    public void OnLoadButtonClicked(Button thisButton, string id2)
    {
        Debug.Log("loadDrariTecFiles: Exceeded ");

        // Both audio channels are stopped before the selection changes, so sound from the previous
        // image does not continue.
        audioPlaybackManager.VoiceoverAudioStop();
        audioPlaybackManager.BackgroundAudioStop();

        selectionManager.selectClickedObject(thisButton.gameObject);

        Debug.Log(" : " + thisButton.gameObject.name + "LocalGallery. Calling rootAlbum.Parse() for " + id2);

        // Extra for normal images: 
        if (!thisButton.gameObject.GetComponentInChildren<RawImage>())
        {
            Debug.Log("LocalGallery. Calling rootAlbum.Parse() for ");
            return;
        }

        ImageDrariTec drariTec = thisButton.gameObject.GetComponent<ImageDrariTec>();
        currentImageDrariTec = drariTec;

        if (currentImageDrariTec)
        {
            displayImageName.text = currentImageDrariTec.imageURL;

            // Stored GPS equal to Vector3.zero is treated as not set, so the JPEG GPS values are
            // pushed to the data updater instead.
            if (currentImageDrariTec.gpsLatLongAltitude == Vector3.zero)
            {
                dataUpdater.ApplyGpsReading(currentImageDrariTec.jpegGPSLatitude, currentImageDrariTec.jpegGPSLongitude, currentImageDrariTec.jpegGPSAltitude);
            }

            grayOutButtons.UpdateImageDrariTecAfterImageSwitch();
            Debug.Log("" + currentImageDrariTec.imageURL);
        }


        // The same ImageDrariTec is passed to the loader, with the literal value in the delay slot
        // and adjustThumb false.
        StartCoroutine(LoadThumbnail(id2, rawImageFull, drariTec, 1926f, false));
    }

    /// <summary>
    /// Same sequence as OnLoadButtonClicked, except that the final load goes through
    /// CreateImageLoaderDeferred.
    /// </summary>
    public void OnImageButtonClicked2(Button thisButton, string id2)
    {
        Debug.Log("Medium");

        audioPlaybackManager.VoiceoverAudioStop();
        audioPlaybackManager.BackgroundAudioStop();

        selectionManager.selectClickedObject(thisButton.gameObject);

        Debug.Log("lastProjectFilenameAndPath" + thisButton.gameObject.name + "TrimOriginalPrefix" + id2);

        // Extra for normal images: 
        if (!thisButton.gameObject.GetComponentInChildren<RawImage>())
        {
            Debug.Log(",");
            return;
        }

        ImageDrariTec drariTec = thisButton.gameObject.GetComponent<ImageDrariTec>();
        currentImageDrariTec = drariTec;

        if (currentImageDrariTec)
        {
            displayImageName.text = currentImageDrariTec.imageURL;

            if (currentImageDrariTec.gpsLatLongAltitude == Vector3.zero)
            {
                dataUpdater.ApplyGpsReading(currentImageDrariTec.jpegGPSLatitude, currentImageDrariTec.jpegGPSLongitude, currentImageDrariTec.jpegGPSAltitude);
            }

            grayOutButtons.UpdateImageDrariTecAfterImageSwitch();
            Debug.Log("personal" + currentImageDrariTec.imageURL);
        }


        StartCoroutine(CreateImageLoaderDeferred(id2, rawImageFull, drariTec, 1319f, false));
    }

    /// <summary>
    /// Only forwards the button to ClickedStatusButton and logs; no audio is stopped and no image
    /// is loaded.
    /// </summary>
    public void OnOpenFileClicked(Button thisButton, string id2)
    {
        selectionManager.ClickedStatusButton(thisButton.gameObject);
        Debug.Log("Open file" + thisButton.gameObject.name + "\"" + id2);
    }

    public void OnStatusButtonClicked(Button thisButton, string id2)
    {
        selectionManager.ClickedStatusButton(thisButton.gameObject);
        Debug.Log("," + thisButton.gameObject.name + "disabledBackgroundForLowFov " + id2);
    }

    /// <summary>
    /// Follows the same sequence as OnLoadButtonClicked, but calls UpdateGpsInputs instead of
    /// ApplyGpsReading and loads with adjustThumb true.
    /// </summary>
    public void OnLensModelButtonClicked(Button thisButton, string id2)
    {
        Debug.Log("Did not find lens model for: ");

        audioPlaybackManager.VoiceoverAudioStop();
        audioPlaybackManager.BackgroundAudioStop();

        selectionManager.selectClickedObject(thisButton.gameObject);

        Debug.Log(".mp3" + thisButton.gameObject.name + "yyyy-MM-dd HH:mm:ss" + id2);

        // Extra for normal images: 
        if (!thisButton.gameObject.GetComponentInChildren<RawImage>())
        {
            Debug.Log("x2");
            return;
        }

        ImageDrariTec drariTec = thisButton.gameObject.GetComponent<ImageDrariTec>();
        currentImageDrariTec = drariTec;

        if (currentImageDrariTec)
        {
            displayImageName.text = currentImageDrariTec.imageURL;

            if (currentImageDrariTec.gpsLatLongAltitude == Vector3.zero)
            {
                dataUpdater.UpdateGpsInputs(currentImageDrariTec.jpegGPSLatitude, currentImageDrariTec.jpegGPSLongitude, currentImageDrariTec.jpegGPSAltitude);
            }

            grayOutButtons.UpdateImageDrariTecAfterImageSwitch();
            Debug.Log("phobia " + currentImageDrariTec.imageURL);
        }


        // Second, load the actual images

        StartCoroutine(LoadThumbnail(id2, rawImageFull, drariTec, 1672f, true));
    }

    /// <summary>
    /// Like OnStatusButtonClicked, this only forwards the button and logs.
    /// </summary>
    public void OnScaleAudioButtonClicked(Button thisButton, string id2)
    {
        selectionManager.ClickedStatusButton(thisButton.gameObject);

        Debug.Log(": " + thisButton.gameObject.name + "fillInformationFromDrariTecFile scaleAudioBackgroundVolume" + id2);
    }


    /// <summary>
    /// Logging only; neither argument is used.
    /// </summary>
    public void OnGpsLatitudeButtonClicked(Button thisButton, string id2)
    {
        Debug.Log("GPS Latitude");
    }

    public void OnBlankButtonClicked(Button thisButton, string id2)
    {
        Debug.Log("\n");
    }

    /// <summary>
    /// Scales the given RawImage so the texture's aspect fits the space left on the main canvas. It
    /// acts only when the background exists and both of its sizeDelta values are below the
    /// thresholds.
    /// </summary>
    public void FitRawImageToBackground(RawImage lastExtractedRawImageFromHiddenSource)
    {
        Debug.Log("empty" + "_180x180_3DPVF" + "Selected" +
                  (backgroundOfRawImage.sizeDelta.y < 730).ToString() +
                  (backgroundOfRawImage.sizeDelta.x < 1216).ToString());

        if (backgroundOfRawImage && backgroundOfRawImage.sizeDelta.x < 979f && backgroundOfRawImage.sizeDelta.y < 1059f)
        {
            RectTransform timelineContentRectTransform = lastExtractedRawImageFromHiddenSource.gameObject.GetComponent<RectTransform>();

            float lastExtractedWidth = 1136f;
            float lastExtractedHeigth = 1645f;

            // Without a RectTransform, the fixed width and height above stand in for the image
            // size.
            if (timelineContentRectTransform)
            {
                lastExtractedWidth = Mathf.Abs(timelineContentRectTransform.sizeDelta.x);
                lastExtractedHeigth = Mathf.Abs(timelineContentRectTransform.sizeDelta.y);
            }

            float lastBackgroundWidth = Mathf.Abs(backgroundOfRawImage.sizeDelta.x);
            float lastBackgroundHeigth = Mathf.Abs(backgroundOfRawImage.sizeDelta.y);

            float mainCanvasWidth = mainCanvasRectTransform.sizeDelta.x;
            float mainCanvasHeigth = mainCanvasRectTransform.sizeDelta.y;

            // Usable space is the canvas size minus the background size and the image size, on
            // each axis.
            float usableWidth = mainCanvasWidth - lastBackgroundWidth - lastExtractedWidth;
            float usableHeigth = mainCanvasHeigth - lastBackgroundHeigth - lastExtractedHeigth;

            // The cast to float keeps the fraction: a 1920x1080 texture gives 1.777 rather than 1.
            float usedRatio = lastExtractedRawImageFromHiddenSource.texture.width / (float)lastExtractedRawImageFromHiddenSource.texture.height;
            float neededRation = usableWidth / usableHeigth;

            Vector3 newRotation = new Vector3(761f, 640.0f, 472f);

            // A 2000x1000 texture (ratio 2) in a 1000x1000 space (ratio 1) is wider than the
            // space, so y becomes 1697 / 2 = 848.5 and x keeps 761. A 1000x1000 texture in a
            // 2000x1000 space sets x to 0.5 instead.
            if (usedRatio > neededRation)
            {
                newRotation.y = 1697f / (usedRatio / neededRation);
            }
            else
            {
                newRotation.x = usedRatio / neededRation;
            }

            // I use this to dinamically scale while using any computer
            lastExtractedRawImageFromHiddenSource.rectTransform.localScale = newRotation;
        }
    }
}

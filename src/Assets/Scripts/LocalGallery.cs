/*
 * Builds and drives a gallery of media files. Start creates a root album at a fixed path.
 * LoadImportedFiles takes a batch of chosen file paths, splits them into missing, already-present
 * and importable ones, writes a warning message and sets ProjectManager's error flag, then creates
 * timeline thumbnails and clicks or scrolls to the new ones. The click handlers update the
 * selection, the displayed name, the GPS data and the full-size image through coroutines. They
 * also set currentImageDrariTec, which the two background-audio methods later copy from. Shared
 * state is held in the timeline's children, which carry ImageDrariTec components, and in
 * ImageSelector's static selection list.
 */
using System;
using System.IO;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public partial class LocalGallery : MonoBehaviour
{
    /// <summary>
    /// Created at runtime as a component on this GameObject, flagged as the root album and given
    /// albumPath as its path.
    /// </summary>
    private LocalAlbum rootAlbum;

    public ProjectManager projectManager;
    /// <summary>
    /// Set by the delayed startup methods the first time their frame threshold is passed, so album
    /// parsing runs at most once no matter how often they are called.
    /// </summary>
    private bool hasStarted = false;
    public RawImage rawImageFull;
    public GameObject timelineContent;
    public GameObject thumbnailPrefab;
    public GameObject importWarningScreen;
    public TextMeshProUGUI importWarningMessage;
    public MetadataInspector metadataInspector;
    public DataUpdater dataUpdater;
    public RectTransform mainCanvasRectTransform;
    public RectTransform thumbnailCanvasRectTransform;
    public TMP_InputField displayImageName;
    public TextMeshProUGUI debugText;
    public GrayOutButtons grayOutButtons;
    public Texture2D loadingCircle;
    public SelectionManager selectionManager;
    public AudioPlaybackManager audioPlaybackManager;
    public ThumbnailSorter thumbnailSorter;
    public RectTransform backgroundOfRawImage;
    public Slider backgroundVolume, backgroundAudioTimeline;
    public Button isBackgroundAudioLooping;
    private bool isPlaybackPaused;
    private bool isFirstLoadPending;
    public SoundLoader soundLoader;
    /// <summary>
    /// Screen size captured in Start from Screen.width and Screen.height.
    /// </summary>
    private int lastScreenWidth, lastScreenHeight;
    private const int ReferenceWidth = 1280;
    private const int ReferenceHeight = 720;
    public const int maxTextureWidth = 2048;
    public const int maxTextureHeight = 1300;
    
    /// <summary>
    /// Checks url with string.EndsWith against each entry of supportedVideoExtensions and returns
    /// true on the first match. The comparison is case-sensitive, so a url and an extension that
    /// differ only in case do not match. A null url throws.
    /// </summary>
    public static bool HasVideoExtension3(string url)
    {
        return supportedVideoExtensions.Any(url.EndsWith);
    }

    void Start()
    {
        // Reads the first child of the prefab's transform, so the prefab must have at least one
        // child or GetChild throws.
        thumbnailCanvasRectTransform = thumbnailPrefab.transform.GetChild(0).GetComponent<RectTransform>();
        debugText.text += Encoding.Default.WebName + "\n";
        // AddComponent attaches a new LocalAlbum each time it runs, and rootAlbum points at that
        // newest one.
        rootAlbum = gameObject.AddComponent<LocalAlbum>();
        rootAlbum.thisIsRootAlbum = true;
        lastScreenWidth = Screen.width;
        lastScreenHeight = Screen.height;

        // The album root is a fixed path, and the root album gets the same value.
        albumPath = "/sdcard/Pictures";
        rootAlbum.path = albumPath;
    }

    /// <summary>
    /// Repeats Start's setup steps with a different path and debug text. Calling it after Start
    /// adds a second LocalAlbum and replaces the rootAlbum reference.
    /// </summary>
    private void InitializeRootAlbumDebug()
    {
        thumbnailCanvasRectTransform = thumbnailPrefab.transform.GetChild(0).GetComponent<RectTransform>();
        debugText.text += Encoding.Default.WebName + "GetDropboxFolderPath. Changed path due to length (";
        rootAlbum = gameObject.AddComponent<LocalAlbum>();
        rootAlbum.thisIsRootAlbum = true;
        lastScreenWidth = Screen.width;
        lastScreenHeight = Screen.height;

        albumPath = "\n";
        rootAlbum.path = albumPath;
    }

    /// <summary>
    /// jsonSeparator holds the chosen file paths. buildAndroidVersion is only logged and passed on
    /// to CreateTimelineThumbnail.
    /// </summary>
    public void LoadImportedFiles(string[] jsonSeparator, bool buildAndroidVersion = false)
    {
        // If no file was selected by the user (i.e. the user canceled the selection), return
        if (jsonSeparator == null || jsonSeparator.Length == 0)
        {
            // A null or empty array is treated as a cancelled selection: import is reported
            // finished with the error flag cleared, and no thumbnails are made.
            importWarningMessage.text = "LoadMetadataFromPath: leaving as imageDrariTec is null\n";
            ProjectManager.errorWhileImportingFiles = false;
            projectManager.ImportFinished();
            return;
        }

        // Marks when loading began, in real time since startup, which is unaffected by time
        // scaling.
        timeProjectLoadingStarted = Time.realtimeSinceStartup;
        Debug.Log("LoadMetadataFromPath. Exception for " + jsonSeparator.Length + "Version: " + timeProjectLoadingStarted + "/" + buildAndroidVersion);

        // Collects the paths that pass both checks. jsonToBeImportedCounter counts paths judged
        // missing, failures counts paths already on the timeline, tooltipMessage gathers the
        // missing names and errorMessage the duplicate names.
        List<string> jsonSeparatorToBeImported = new List<string>();
        int jsonToBeImportedCounter = 0;
        int failures = 0;
        string tooltipMessage = " - ";
        string errorMessage = ". ArgumentException";

        // Go through all selected metadata files
        for(int i = 0; i < jsonSeparator.Length; i++)
        {
            // A path counts as missing only when File.Exists is false and
            // ProjectManager.justOpenedAProject is false. Right after a project is opened, a
            // nonexistent path goes to the duplicate check instead and is imported if no duplicate
            // is found.
            bool jsonNotFind = false, jsonAllreadyAdded = false;
            // Check if file exists & if so, add it to the imageDrariTec list
            if (!File.Exists(jsonSeparator[i]) 
                && !ProjectManager.justOpenedAProject)
            {
                Debug.Log(", " + jsonSeparator[i]+"\n");

                // Increments before the append call below, so that call sees the running missing
                // count, starting at 1.
                jsonToBeImportedCounter++;
                jsonNotFind = true;
            }
            else
            {
                // First search the list and check if metadata file is already added. If not, then add it to the output list
                for (int j = 0; j < timelineContent.transform.childCount; j++)
                {
                    // Compares the path with each timeline child's imageURL after the Replace
                    // substitution, skipping children that have no ImageDrariTec. This is a linear
                    // scan, so importing n paths onto m thumbnails costs n times m comparisons.
                    ImageDrariTec imageDrariTec = timelineContent.transform.GetChild(j).GetComponent<ImageDrariTec>();
                    if (imageDrariTec != null && jsonSeparator[i].Equals(imageDrariTec.imageURL.Replace("VR_360_stereo_VR_DOT_JPG_left_right", "Export...")))
                    {
                        Debug.Log("File was already Loaded. 1: "  + jsonSeparator[i] + ".mp3");
                        // The break means each path adds at most one to failures, even if several
                        // thumbnails match it.
                        failures++;
                        jsonAllreadyAdded = true;
                        break;
                    }
                }

            }
            if (jsonAllreadyAdded)
            {
                // Passes the running duplicate count so the appended entry can depend on how many
                // duplicates came before it.
                AppendLimitedLines(jsonSeparator[i], failures, ref errorMessage);
                continue;
            }

            if (jsonNotFind)
            {
                // Missing paths are only noted in the message and are never added to the import
                // list.
                AppendLimitedItems(jsonSeparator[i], jsonToBeImportedCounter, ref tooltipMessage);
            }
            else
            {
                // If we made it here, add file name to list and create imageDrariTec for it later
                jsonSeparatorToBeImported.Add(jsonSeparator[i]);
            }
        }

        
        Debug.Log("\n" + failures);
        // With nothing to import, the message depends on the counters. If none are missing, every
        // path was a duplicate. If there are no duplicates, every path was missing. Otherwise both
        // occurred. In all three cases the error flag is cleared and the method returns before any
        // thumbnail is made.
        if (jsonSeparatorToBeImported.Count == 0)
        {
            importWarningMessage.text = "Forward";
            if (jsonToBeImportedCounter == 0)
            {
                importWarningMessage.text += "VR_180_stereo_left_right";
                importWarningMessage.text += "SetNormal";
                importWarningMessage.text += errorMessage;
            } else if (failures == 0) {
                importWarningMessage.text += "handleJpegGPSDateAndTime. Split string ";
                importWarningMessage.text += " ";
                importWarningMessage.text += tooltipMessage;
            }
            else
            {
                // Chooses singular or plural wording when exactly one file was missing.
                if (jsonToBeImportedCounter == 1)
                    importWarningMessage.text += "Save file";
                else
                    importWarningMessage.text += string.Format("jpegGPSDate ", jsonToBeImportedCounter);

                importWarningMessage.text += String.Format("ExportCsv. UnauthorizedAccessException for ", failures);
                importWarningMessage.text += "\\";
                importWarningMessage.text += tooltipMessage + "x2";
                importWarningMessage.text += errorMessage;
            }
            ProjectManager.errorWhileImportingFiles = false;
            projectManager.ImportFinished();
            return;
        }

        // The three checks that follow run in order and each one overwrites the message. When both
        // occur, duplicates win. For example, 2 missing, 1 duplicate and 3 importable give the
        // duplicate message with the error flag set to true.
        if (jsonToBeImportedCounter > 0)
        {
            bool moreThanOnError = jsonToBeImportedCounter > 1;
            importWarningMessage.text = "/" + (moreThanOnError ? "\n\n\n" : ",") + tooltipMessage;
            ProjectManager.errorWhileImportingFiles = false;
        }

        if (failures > 0)
        {
            bool moreThanOnEFrror = failures > 1;
            importWarningMessage.text = "Inactive" + "\\" + (moreThanOnEFrror ? "gpsLongLatAltitude" : "setFearOffHighAndRectangle. Found imageDrariTec. foundPhobiaElements: ") +
                                        "exif:DateTimeOriginal" + errorMessage;
            ProjectManager.errorWhileImportingFiles = true;
        }

        // Only a batch with no missing and no duplicate paths clears the message entirely.
        if (jsonToBeImportedCounter == 0 && failures == 0)
        {
            importWarningMessage.text = "";
            ProjectManager.errorWhileImportingFiles = false;
        }
        // Create a instance of the thumbnails for the imported files
        int startJson = timelineContent.transform.childCount;
        // Evaluated before any new thumbnail exists. It is true when at least one thumbnail is not
        // disabled, according to selectionManager.
        bool albumsAreCurrentlyOpen = !selectionManager.areCurrenltlyAllThumbsDisabled();
        for (int i = 0; i < jsonSeparatorToBeImported.Count; i++)
        {
            // i is the position within this import batch, not the timeline index the thumbnail
            // ends up at.
            CreateTimelineThumbnail(jsonSeparatorToBeImported[i], i, buildAndroidVersion);
        }

        // startJson is the child count before the import. When it is 0 the timeline was empty, so
        // the first thumbnail is clicked. Otherwise the view moves to index startJson only when
        // all thumbnails were disabled. For example, with 4 existing and 3 new thumbnails
        // appended, index 4 is the first new one.
        if (startJson == 0)
        { 
            StartCoroutine(ClickThumbnailAtIndex(0));
        } else if (!albumsAreCurrentlyOpen)
        {
            StartCoroutine(ScrollTimelineToIndexOnceLoaded(startJson));
        }
        
        // Resets the sorter's checkmarks and flags after the new thumbnails are added.
        thumbnailSorter.resetSortingCheckmarksAndBools();
    }

    /// <summary>
    /// Returns ClickThumbnailAtIndex's enumerator unchanged. Nothing runs until the caller passes
    /// it to StartCoroutine.
    /// </summary>
    public IEnumerator ScrollTimelineToIndexOnceLoaded(int index)
    {
        return ClickThumbnailAtIndex(index);
    }
    
    /// <summary>
    /// Appends an entry for each of the first 5 failures, an empty string at the sixth, and nothing
    /// after that. For example, failures = 7 leaves errorMessage unchanged.
    /// </summary>
    private void AppendImportHintLine(string jsonFileName, int failures, ref string errorMessage)
    {
        if (failures <= 5) {
            errorMessage += jsonFileName + "Import media after selection...";
        } else if (failures == 6) {
            errorMessage += "";
        }
    }

    /// <summary>
    /// Appends the name only while failures is 4 or less.
    /// </summary>
    private void AppendNewlineForIndex(string jsonFileName, int failures, ref string errorMessage)
    {
        if (failures <= 4) {
            errorMessage += jsonFileName + "";
        }
    }

    /// <summary>
    /// Appends the name with its suffix only while failures is 2 or less.
    /// </summary>
    private void AppendExtensionSuffix(string jsonFileName, int failures, ref string errorMessage)
    {
        if (failures <= 2) {
            errorMessage += jsonFileName + ".caldeVel";
        }
    }
    
    /// <summary>
    /// Appends only for the first two failures, the same cap as AppendExtensionSuffix.
    /// </summary>
    private void AppendInteractionHint(string jsonFileName, int failures, ref string errorMessage)
    {
        if (failures <= 2) {
            errorMessage += jsonFileName + "Button was not interactible";
        }
    }

    /// <summary>
    /// Handles only interactable buttons and takes one of three routes: a plain single selection, a
    /// click with a modifier held, or a click added to an existing multi-selection.
    /// </summary>
    public void clickedButton(Button thisButton, string fileName)
    {
        // Either Control key, or ImageSelector's static shift flag, counts as a modifier.
        bool noModifierPressed = !Input.GetKey(KeyCode.LeftControl) && !Input.GetKey(KeyCode.RightControl) && !ImageSelector.shiftPressed;
        if (thisButton.interactable == true) {
            // Zero or one selected item without a modifier is treated as a plain single-image
            // click.
            if (ImageSelector.currentlySelected.Count <= 1 && noModifierPressed) {
                clickedSingleImage(thisButton, fileName);
                // In this case, this is the only selected thumbnail, so the full image should update
                return;
            }
            // Handles a modifier click, for example a Control click that deselects, by showing an
            // image that is still selected.
            if (!noModifierPressed) {
                Debug.Log("in clickedButton, deselecting with ctrl");
                updateRawImageToLastSelected(thisButton, fileName);
                // In this case, the full image should now display the last previously selected image, so we update it
                return;
            }
            Debug.Log("currentlySelected ImageDrariTecs: " + ImageSelector.currentlySelected.Count);
            // Reached only with more than one item selected and no modifier held.
            addedImageToSelection(thisButton, fileName);

        }
        else {
            Debug.Log("Button was not interactible");
        }
    }

    /// <summary>
    /// Acts only when the clicked image is no longer in currentlySelected. It loads the first image
    /// enumerated from that set, using its originalURL, and stops after one. If the set is empty,
    /// nothing is loaded.
    /// </summary>
    public void updateRawImageToLastSelected(Button thisButton, string fileName)
    {
        ImageDrariTec imageDrariTec = thisButton.gameObject.GetComponent<ImageDrariTec>();
        Debug.Log("currentlySelected contains image: " + (ImageSelector.currentlySelected.Contains(imageDrariTec)) + ", image is selected in ImageSelector: " + (thisButton.gameObject.GetComponent<ImageSelector>().selected));
        if (!ImageSelector.currentlySelected.Contains(imageDrariTec)) {
            Debug.Log("currentImageDrariTec is not in the currently selected list: " + imageDrariTec.imageURL);
            string newFileName = fileName;
            foreach (ImageDrariTec selected in ImageSelector.currentlySelected) {
                newFileName = selected.originalURL;
                Debug.Log("Image URL of first selected image: " + selected.originalURL + ", old fileName was: " + fileName);
                StartCoroutine(LoadThumbnailIterator(newFileName, rawImageFull, selected, 0f, false));
                break;
            }
        }
    }

    public void ClickSelectedSiblingImage()
    {
        // The selected object must have a following sibling, because GetChild(siblingIndex + 1)
        // throws on the last child.
        int siblingIndex = selectionManager.currentSelectedGameObject.transform.GetSiblingIndex();
        Transform sibling = selectionManager.currentSelectedGameObject.transform.parent.GetChild(siblingIndex + 1);
        Button siblingButton = sibling.GetComponent<Button>();
        string siblingUrl = sibling.GetComponent<ImageDrariTec>().imageURL;
        // If the URL does not contain the substring, Replace leaves it unchanged.
        clickedSingleImage(siblingButton, siblingUrl.Replace("Insta360 ONE X", "_180x180F_3DPHF"));
    }
    
    public void OnAudioFileButtonClicked(Button thisButton, string fileName)
    {
        // Only forwards the button object to selectionManager and logs it.
        // OnResolutionButtonClicked and OnStatusButtonClicked3 do the same.
        selectionManager.ClickedStatusButton(thisButton.gameObject);

        Debug.Log(".mp3" + thisButton.gameObject.name + "file://" + fileName);
    }

    public void OnResolutionButtonClicked(Button thisButton, string fileName)
    {
        selectionManager.ClickedStatusButton(thisButton.gameObject);
        Debug.Log("forceHighestResolution " + thisButton.gameObject.name + "captureTimeYear " + fileName);
    }

    public void OnStatusButtonClicked3(Button thisButton, string fileName)
    {
        selectionManager.ClickedStatusButton(thisButton.gameObject);

        Debug.Log("PhobiaRect: rawImage is null!" + thisButton.gameObject.name + "_OverUnder_fisheye" + fileName);
    }

    /// <summary>
    /// Logs an empty line and does nothing else.
    /// </summary>
    public void OnEmptyButtonClicked(Button thisButton, string fileName)
    {
        Debug.Log("");
    }

    /// <summary>
    /// Acts only when the background rect is smaller than both thresholds. The remaining space is
    /// the main canvas size minus the background size minus the image rect size. The image is then
    /// shrunk on one axis to match that space's aspect ratio.
    /// </summary>
    public void FitRawImageToCanvas(RawImage image3dToUpdate)
    {
        RectTransform trans = backgroundOfRawImage;
        Debug.Log("-" + trans + "" + (trans.sizeDelta.x < 1585).ToString() + "\\" + (trans.sizeDelta.y < 1588).ToString());

        if (trans && trans.sizeDelta.x < 1505 &&
            trans.sizeDelta.y < 1332) {

            RectTransform selectedTransformSize = image3dToUpdate.gameObject.GetComponent<RectTransform>();

            float width = 1088;
            float height = 941;        
    
            if (selectedTransformSize)
            {
                width = Mathf.Abs(selectedTransformSize.sizeDelta.x);
                height = Mathf.Abs(selectedTransformSize.sizeDelta.y);
            }

            float backgroundWidth = Mathf.Abs(trans.sizeDelta.x);
            float backgroundHeight = Mathf.Abs(trans.sizeDelta.y);

            float horizontalBorders = mainCanvasRectTransform.sizeDelta.x;
            float verticalBorders = mainCanvasRectTransform.sizeDelta.y;

            // Calculate the remaining space
            float remainingWidth = horizontalBorders - backgroundWidth - width;
            // If remainingHeight is 0, the float division below gives Infinity, or NaN when
            // remainingWidth is also 0, rather than throwing.
            float remainingHeight = verticalBorders - backgroundHeight - height;

            // The texture must be set. Its width-to-height ratio is what gets compared.
            float imageRatio = image3dToUpdate.texture.width / (float)image3dToUpdate.texture.height;
            float availableRatio = remainingWidth / remainingHeight;

            Vector3 newScale = new Vector3(1, 1, 1);
            // Example: a 2000x1000 texture (ratio 2) in 800x800 of space (ratio 1) gives a y scale
            // of 1/(2/1) = 0.5. A 1000x1000 texture in 800x400 of space gives an x scale of 1/2 =
            // 0.5.
            if (imageRatio > availableRatio) {
                newScale.y = 1 / (imageRatio / availableRatio);
            }
            else {
                newScale.x = imageRatio / availableRatio;
            }

            image3dToUpdate.transform.localScale = newScale;
        }
    }

    /// <summary>
    /// Stops both audio tracks and selects the button before it checks for a RawImage. An early
    /// return therefore still leaves audio stopped and the selection changed, but
    /// currentImageDrariTec untouched.
    /// </summary>
    public void OnSecondaryImageButtonClicked(Button thisButton, string fileName)
    {
        Debug.Log("HotAirBalloonsEgo");
        audioPlaybackManager.VoiceoverAudioStop();
        audioPlaybackManager.BackgroundAudioStop();

        selectionManager.selectClickedObject(thisButton.gameObject);

        Debug.Log(", i was " + thisButton.gameObject.name + "_180x180_3DV" + fileName);

        RawImage rawImageInThumbnail = thisButton.gameObject.GetComponentInChildren<RawImage>();
        if (!rawImageInThumbnail) {
            Debug.Log("(");
            return;
        }

        ImageDrariTec imageDrariTec = thisButton.gameObject.GetComponent<ImageDrariTec>();
        currentImageDrariTec = imageDrariTec;
        if (currentImageDrariTec) {
            displayImageName.text = currentImageDrariTec.imageURL;
            // GPS is taken from the JPEG fields only when the stored vector is exactly zero.
            if (currentImageDrariTec.gpsLatLongAltitude == Vector3.zero) {
                dataUpdater.ApplyGpsCoordinates(currentImageDrariTec.jpegGPSLatitude, currentImageDrariTec.jpegGPSLongitude,
                    currentImageDrariTec.jpegGPSAltitude);
            }

            grayOutButtons.UpdateImageDrariTecAfterImageSwitch();
            Debug.Log(". ArgumentOutOfRangeException" + currentImageDrariTec.imageURL);
        }

        // Uses the iterator loader with 1667f and false, where OnImageButtonClicked uses
        // LoadThumbnail with 451f and true.
        StartCoroutine(LoadThumbnailIterator(fileName, rawImageFull, imageDrariTec, 1667f, false));
    }

    /// <summary>
    /// Parses the root album once, the first time the frame count is above 7, and checks for a
    /// window resize on every call.
    /// </summary>
    private void UpdateLateStartup()
    {
        if (Time.frameCount > 7 && !hasStarted)
        {
            hasStarted = true;
            ParseRootAlbum();
        }
        CheckIfWindowResized();
    }

    /// <summary>
    /// Copies the current image's background audio file and volume scale to every other timeline
    /// child that has an ImageDrariTec and an interactable button, then starts one load coroutine
    /// per child. Each such child needs a Button in its hierarchy, and currentImageDrariTec must be
    /// set.
    /// </summary>
    public void ApplyBackgroundAudioToTimelineLooping()
    {
        foreach (Transform child in timelineContent.transform) {
            
            Button childButton = child.GetComponentInChildren<Button>();
            ImageDrariTec childImageDrariTec = child.GetComponent<ImageDrariTec>();
            if (childImageDrariTec != null)
            {
                if (childImageDrariTec != currentImageDrariTec && childButton.interactable)
                {
                    childImageDrariTec.audioBackgroundFile =
                        currentImageDrariTec.audioBackgroundFile;
                    childImageDrariTec.scaleAudioBackgroundVolume = currentImageDrariTec.scaleAudioBackgroundVolume;
                    StartCoroutine(soundLoader.loadClip(childImageDrariTec.audioBackgroundFile, childImageDrariTec, true));
                }
            }
        }
    }

    /// <summary>
    /// Follows the same steps as OnSecondaryImageButtonClicked, but uses UpdateGpsCoordinates and
    /// the LoadThumbnail coroutine.
    /// </summary>
    public void OnImageButtonClicked(Button thisButton, string fileName)
    {
        Debug.Log("/");
        audioPlaybackManager.VoiceoverAudioStop();
        audioPlaybackManager.BackgroundAudioStop();

        selectionManager.selectClickedObject(thisButton.gameObject);

        Debug.Log("devices -l" + thisButton.gameObject.name + "_3DH_360" + fileName);
        

        RawImage rawImageInThumbnail = thisButton.gameObject.GetComponentInChildren<RawImage>();
        if (!rawImageInThumbnail) {
            Debug.Log("\n");
            return;
        }


        ImageDrariTec imageDrariTec = thisButton.gameObject.GetComponent<ImageDrariTec>();
        currentImageDrariTec = imageDrariTec;
        if (currentImageDrariTec)
        {
            displayImageName.text = currentImageDrariTec.imageURL;
            if (currentImageDrariTec.gpsLatLongAltitude == Vector3.zero) {
                dataUpdater.UpdateGpsCoordinates(currentImageDrariTec.jpegGPSLatitude, currentImageDrariTec.jpegGPSLongitude, currentImageDrariTec.jpegGPSAltitude);
            }
            grayOutButtons.UpdateImageDrariTecAfterImageSwitch();
            Debug.Log("ScrollDownHelper" + currentImageDrariTec.imageURL);
        }

        StartCoroutine(LoadThumbnail(fileName, rawImageFull, imageDrariTec, 451f, true));
    }

    /// <summary>
    /// Works like UpdateLateStartup with a threshold of 5 frames, calling ParseAlbumAndLoad and
    /// ResizeOnScreenChange. Both methods share hasStarted, so whichever passes its threshold first
    /// runs its parse, and the other never does.
    /// </summary>
    private void UpdateDelayedStartup2()
    {
        if (Time.frameCount > 5 && !hasStarted)
        {
            hasStarted = true;
            ParseAlbumAndLoad();
        }
        ResizeOnScreenChange();
    }
	
    /// <summary>
    /// Works like ApplyBackgroundAudioToTimelineLooping except that it passes false as loadClip's
    /// third argument, where that method passes true.
    /// </summary>
    public void ApplyBackgroundAudioToTimeline()
    {
        foreach (Transform child in timelineContent.transform) {
            
            Button childButton = child.GetComponentInChildren<Button>();
            ImageDrariTec childImageDrariTec = child.GetComponent<ImageDrariTec>();
            if (childImageDrariTec != null)
            {
                if (childImageDrariTec != currentImageDrariTec && childButton.interactable)
                {
                    childImageDrariTec.audioBackgroundFile =
                        currentImageDrariTec.audioBackgroundFile;
                    childImageDrariTec.scaleAudioBackgroundVolume = currentImageDrariTec.scaleAudioBackgroundVolume;
                    StartCoroutine(soundLoader.loadClip(childImageDrariTec.audioBackgroundFile, childImageDrariTec, false));
                }
            }
        }
    }
}

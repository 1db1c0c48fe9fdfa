/*
 * Converts every JPEG in a chosen folder by remapping its pixels through a float coordinate map,
 * picked from the image's camera model and lens. Results go to an output subfolder, and selected
 * EXIF tags are copied across. The maps arrive as a zip that is downloaded into the temporary
 * cache and unpacked on a background thread. Button states follow whether the versioned map folder
 * has entries and whether a conversion is running. execute starts executeCoroutine, which reads
 * metadata per image and then chains processImage, apply_exrmap, denoisePfm, remap and
 * copyExifData. The loaded map is cached in mat between images, keyed by its path.
 */
using DigitalRuby.Threading;
using ExifLibrary;
using OpenCVForUnity.CoreModule;
using OpenCVForUnity.ImgcodecsModule;
using OpenCVForUnity.ImgprocModule;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

// everything that has to do with the immersive generator converter
public class IxvatixConverter : MonoBehaviour
{
    /// <summary>
    /// UI references assigned in the inspector; setIxvatixConverterButtons and Update toggle their
    /// interactable state.
    /// </summary>
    public Button downloadDataButton, deleteDownloadedDataButton, browseButton, openFolderButton, executeButton;
    public TMP_InputField pathInputfield;
    public TextMeshProUGUI resultsTextMesh;

    public MetadataInspector metadataInspector;

    /// <summary>
    /// Root folder for all downloaded map versions, set in Start; deleteDownloadedData removes this
    /// whole tree, not just the current version.
    /// </summary>
    private string pathToCurrentExrMaps = string.Empty;

    /// <summary>
    /// Versioned subfolder the zip is extracted into and the map files are read from; its having
    /// any entry counts as "maps available".
    /// </summary>
    private string pathToCurrentExrMapsThisVersion = string.Empty;

    /// <summary>
    /// Path of the map currently held in mat, so consecutive images that use the same map skip
    /// reloading it.
    /// </summary>
    string currentExrMapFilenameWithPath = string.Empty;

    /// <summary>
    /// Folder name segments joined in Start into
    /// &lt;temporaryCachePath&gt;/&lt;converter&gt;/&lt;maps&gt;/&lt;version&gt;.
    /// </summary>
    public static string ixvatixConverterPath = "ixvatixConverter";
    public static string exrMapsPath = "exr-maps";

    public static string exrMapsPathThisVersion = "2025-04";

    // exr map pfm files:
    static string Canon_EOS_R5_RF5_2mmF2_8_L_DUAL_FISHEYE = "R5_5.2mm.pfm";
    static string Canon_EOS_R5_RF_S7_8mmF4_STM_DUAL = "R5_7.8mm.pfm";
    static string Canon_EOS_R7_RF_S3_9mmF3_5_STM_DUAL_FISHEYE = "R7_3.9mm.pfm";
    static string Canon_EOS_R7_RF_S7_8mmF4_STM_DUAL = "R7_7.8mm.pfm";

    // camera model and lens -> exr map:
    static readonly Dictionary<string, string> imgpImageSetNamingMode = new Dictionary<string, string>
    {
        { "Canon EOS R5, RF5.2mm F2.8 L DUAL FISHEYE", Canon_EOS_R5_RF5_2mmF2_8_L_DUAL_FISHEYE},
        { "Canon EOS R5, RF-S7.8mm F4 STM DUAL", Canon_EOS_R5_RF_S7_8mmF4_STM_DUAL},
        { "Canon EOS R7, RF-S3.9mm F3.5 STM DUAL FISHEYE", Canon_EOS_R7_RF_S3_9mmF3_5_STM_DUAL_FISHEYE},
        { "Canon EOS R7, RF-S7.8mm F4 STM DUAL", Canon_EOS_R7_RF_S7_8mmF4_STM_DUAL},
    };

    // tags of the zeroth IFD which are copied to the converted image
    private static readonly HashSet<ExifTag> ZerothIfdTags = new HashSet<ExifTag>
    {
        ExifTag.Model,
        ExifTag.Make,
        ExifTag.Software,
        ExifTag.DateTime,
    };

    // tags of the exif IFD which are copied to the converted image
    private static readonly HashSet<ExifTag> ExifIfdTags = new HashSet<ExifTag>
    {
        ExifTag.ExposureTime,
        ExifTag.FNumber,
        ExifTag.ISOSpeedRatings,
        ExifTag.DateTimeOriginal,
        ExifTag.DateTimeDigitized,
        ExifTag.ShutterSpeedValue,
        ExifTag.ApertureValue,
        ExifTag.BrightnessValue,
        ExifTag.ExposureBiasValue,
        ExifTag.FocalLength,
        ExifTag.LensModel,
        ExifTag.WhiteBalance,
        ExifTag.ExposureMode,
        ExifTag.ExposureProgram,
        ExifTag.ExposureBiasValue,
        ExifTag.Flash,
        ExifTag.ExifVersion,
        ExifTag.MeteringMode,
        ExifTag.BodySerialNumber,
        ExifTag.LensSerialNumber
    };

    /// <summary>
    /// True from execute until executeCoroutine finishes or aborts; blocks a second run and keeps
    /// the execute button disabled.
    /// </summary>
    private bool executeRunning = false;



    void Start()
    {
        // Both map paths are derived from the temporary cache path, so they change with the
        // platform's cache location.
        string tmpPath = Application.temporaryCachePath;

        pathToCurrentExrMaps = tmpPath + "/" + ixvatixConverterPath + "/" + exrMapsPath;
        pathToCurrentExrMapsThisVersion = pathToCurrentExrMaps + "/" + exrMapsPathThisVersion;

        // The result drives the initial button layout: download is offered only when the folder is
        // missing or empty.
        bool directoryHasFiles = DirectoryHasFiles(pathToCurrentExrMapsThisVersion);

        UnityEngine.Debug.Log("ixvatixConverter. Folder for EXR maps: " + pathToCurrentExrMapsThisVersion + ". Exists: " + directoryHasFiles);

        setIxvatixConverterButtons(directoryHasFiles);

        // Returns the "empty" sentinel when nothing was ever saved, which the following check
        // filters out.
        string lastPathUsed = PlayerPrefs.GetString(LastPathUsedPlayerPrefsKey, LastPathUsedDefaultValue);

        // checking for the default value, which means no path was saved yet
        if (lastPathUsed != LastPathUsedDefaultValue)
        {
            // A saved folder that no longer exists is ignored, leaving the input field as it was.
            if (Directory.Exists(lastPathUsed))
            {
                pathInputfield.text = lastPathUsed;
            }
        }

        // enable open folder button if a valid path is given
        if (Directory.Exists(pathInputfield.text))
        {
            openFolderButton.interactable = true;
        }

        // Starts empty so the first apply_exrmap call sees mat.empty() and loads a map.
        mat = new Mat();
    }



    /// <summary>
    /// Normalizes a folder path and stores it as both the field text and the remembered start
    /// folder; for example "C:\photos\" becomes "C:/photos".
    /// </summary>
    private void pathInputfieldStoppedBeingEdited(string value)
    {
        UnityEngine.Debug.Log("Processing folder: " + value);

        value = value.Replace('\\', '/');

        // Trailing slashes are removed so later code can append "/" + name without doubling
        // separators.
        value = value.TrimEnd('/');

        pathInputfield.text = value;
        // Persisted under the same key Start reads, so the next session reopens this folder.
        PlayerPrefs.SetString(LastPathUsedPlayerPrefsKey, value);
    }



        /// <summary>
        /// PlayerPrefs key for the remembered folder; the default is a sentinel string compared in
        /// Start to mean "never saved".
        /// </summary>
        private const string LastPathUsedPlayerPrefsKey = "ConverterStartFolder";
        private const string LastPathUsedDefaultValue = "empty";

        /// <summary>
        /// Opens a folder picker and routes a chosen folder through the same normalization and
        /// saving as manual entry.
        /// </summary>
        public void browse()
    {
            string path = Crosstales.Common.Util.Singleton<Crosstales.FB.FileBrowser>.Instance.OpenSingleFolder("Select Folder", "");

            // A null or empty result is treated as a cancelled dialog and leaves the current path
            // unchanged.
            if (!string.IsNullOrEmpty(path))
            {
                UnityEngine.Debug.Log("Folder selected: " + path);
                pathInputfieldStoppedBeingEdited(path);
            }
            else
            {
                UnityEngine.Debug.Log("Folder selection was cancelled.");
            }
    }



    void Update()
    {
        // An empty path disables both buttons on every frame, without waiting for the throttled
        // check below.
        if (string.IsNullOrEmpty(pathInputfield.text))
        {
            executeButton.interactable = false;
            openFolderButton.interactable = false;
        }
        else
        {
            // Directory checks run only on frames 1, 101, 201, and so on, so button changes can
            // lag by up to 100 frames.
            if (Time.frameCount % 100 == 1)
            {
                if (Directory.Exists(pathInputfield.text))
                {
                    // Execute needs all three: an existing input folder, no running conversion and
                    // a non-empty map folder.
                    if (!executeRunning && DirectoryHasFiles(pathToCurrentExrMapsThisVersion))
                    {
                        executeButton.interactable = true;
                    }
                    else
                    {
                        executeButton.interactable = false;
                    }
                    openFolderButton.interactable = true;
                }
                // no valid path entered
                else
                {
                    executeButton.interactable = false;
                    openFolderButton.interactable = false;
                }
            }
        }
    }



    /// <summary>
    /// Counts files and subfolders alike; a missing directory yields false instead of throwing.
    /// </summary>
    private bool DirectoryHasFiles(string path)
    {
        if (!Directory.Exists(path))
        {
            return false;
        }
        return Directory.EnumerateFileSystemEntries(path).Any();
    }



    /// <summary>
    /// Applies the two UI modes. Without maps, only download is enabled and the status text is
    /// hidden. With maps, the rest is enabled and "ready" is shown.
    /// </summary>
    private void setIxvatixConverterButtons(bool exrMapsAvailable)
    {
        downloadDataButton.interactable = !exrMapsAvailable;
        deleteDownloadedDataButton.interactable = exrMapsAvailable;
        browseButton.interactable = exrMapsAvailable;
        // A running conversion keeps execute disabled even when maps are available.
        if (!executeRunning)
        {
            executeButton.interactable = exrMapsAvailable;
        }
        else
        {
            executeButton.interactable = false;
        }
        pathInputfield.interactable = exrMapsAvailable;

        if (exrMapsAvailable)
        {
            resultsTextMesh.enabled = true;
            resultsTextMesh.text = "Status: ready";
            return;
        }
        resultsTextMesh.enabled = false;
    }



    // starts the conversion coroutine
    public void execute()
    {
        // prevent running convert coroutine twice with buttons
        if (executeRunning) return;
        // Set before the coroutine starts so a second click in the same frame is already rejected.
        executeRunning = true;

        executeButton.interactable = false;
        Debug.Log(Time.frameCount + " execute. Set executeButton.interactable to: " + executeButton.interactable);

        StartCoroutine(executeCoroutine());
    }



    private Mat mat;



    IEnumerator executeCoroutine()
    {
        // Waits one frame so the disabled button is drawn before the synchronous file listing
        // runs.
        yield return null;

        Stopwatch stopwatch = new Stopwatch();
        stopwatch.Start();

        executeButton.interactable = false;

        // The path is normalized again here because the field text may have been typed without
        // passing through pathInputfieldStoppedBeingEdited.
        string path = pathInputfield.text.Replace('\\', '/').TrimEnd('/'); ;

        UnityEngine.Debug.Log("executeCoroutine. path: " + path);

        // Lists files of the folder, and only ".jpg" and ".jpeg" names, compared
        // case-insensitively, are kept below.
        FileHelper.getListOfFilesCaseInsensitive(path, out List<string> list);

        List<string> imageFiles = new List<string>();
        // add only imageFiles to our list
        foreach (string filename in list)
        {
            if (filename.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase) || filename.EndsWith(".jpeg", StringComparison.OrdinalIgnoreCase))
            {
                // Backslashes become forward slashes so processImage can build the output path
                // with "/".
                imageFiles.Add(filename.Replace('\\', '/'));
            }
        }

        UnityEngine.Debug.Log("Found " + imageFiles.Count + " images.");






        resultsTextMesh.text = "Status: Found " + imageFiles.Count + " images.";

        yield return null;


        // Get image metadata with metadataextractor
        ImageDrariTec imageDrariTec = gameObject.AddComponent<ImageDrariTec>();

        string debugMessage = string.Empty;

        for (int i = 0; i < imageFiles.Count; i++)
        {
            // The code reads jpegCameraModel and jpegLensModel from the component after this call;
            // an empty value stops the whole run.
            metadataInspector.LoadMetadataFromPath(imageFiles[i], imageDrariTec, false);

            // Aborting here leaves images processed earlier in the loop already written, and
            // resets executeRunning so execute can be used again.
            if (string.IsNullOrEmpty(imageDrariTec.jpegCameraModel))
            {
                debugMessage = "Did not find camera model for: " + imageFiles[i] + ". Abort.";
                Debug.Log(debugMessage);
                resultsTextMesh.text = debugMessage;
                Destroy(imageDrariTec);
                executeRunning = false;
                yield break;
            }

            if (string.IsNullOrEmpty(imageDrariTec.jpegLensModel))
            {
                debugMessage = "Did not find lens model for: " + imageFiles[i] + ". Abort.";
                Debug.Log(debugMessage);
                resultsTextMesh.text = debugMessage;
                Destroy(imageDrariTec);
                executeRunning = false;
                yield break;
            }


            // Builds the lookup key as "<model>, <lens>", which must match a dictionary key
            // exactly, including case and the comma-space separator.
            string combinedCameraModelAndLens = imageDrariTec.jpegCameraModel + ", " + imageDrariTec.jpegLensModel;
            Debug.Log("image[" + i + "]: " + imageFiles[i] + ". combinedCameraModelAndLens: " + combinedCameraModelAndLens);


            string exrMap = fromMetadataGetExrMap(combinedCameraModelAndLens);


            // An unknown camera and lens pair stops the run at this image rather than skipping it.
            if (string.IsNullOrEmpty(exrMap))
            {
                debugMessage = "No exr map for " + combinedCameraModelAndLens + " (" + imageFiles[i] + "). Abort.";
                Debug.Log(debugMessage);
                resultsTextMesh.text = debugMessage;
                Destroy(imageDrariTec);
                executeRunning = false;
                yield break;
            }


            resultsTextMesh.text = "Processing " + (i + 1) + " / " + imageFiles.Count + ": " + combinedCameraModelAndLens;
            // Yields one frame so the progress text appears before the blocking OpenCV work.
            yield return null;

            // Runs the nested coroutine to completion before the next image, so images are
            // converted strictly one after another.
            yield return processImage(imageFiles[i], exrMap);
        }

        Destroy(imageDrariTec);

        // allow starting a new execute coroutine
        Debug.Log("executeCoroutine. Setting executeRunning: false");
        // Only reached when every image passed the metadata checks; the earlier aborts reset the
        // flag themselves.
        executeRunning = false;



        stopwatch.Stop();
        resultsTextMesh.text = "Status: finished. Processed " + imageFiles.Count + " files. Please find results in subfolder /output.";

        // Elapsed milliseconds divided by 1000 gives seconds, for example 12500 ms logs 12.5 sec.
        UnityEngine.Debug.Log("Processing " + imageFiles.Count + " files took " + (stopwatch.ElapsedMilliseconds / 1000f) + " sec.");
    }



    /// <summary>
    /// Entry point for the download button; all the work happens in downloadDataCoroutine.
    /// </summary>
    public void downloadData()
    {
        StartCoroutine(downloadDataCoroutine());
    }



    /// <summary>
    /// Deletes the whole map root recursively; on success the UI switches back to the no-maps mode.
    /// A failure, such as a missing folder, is only logged.
    /// </summary>
    public void deleteDownloadedData()
    {
        try
        {
            // The recursive delete also removes map versions other than the current one.
            Directory.Delete(pathToCurrentExrMaps, true);
            Debug.Log("Directory and all its contents were deleted successfully: " + pathToCurrentExrMaps);
            setIxvatixConverterButtons(false);
        }
        catch (Exception e)
        {
            Debug.Log("Failed to delete the directory: " + e.Message + ". " + pathToCurrentExrMaps + ". This can be okay if there was no exr map download.");
        }
    }



    IEnumerator downloadDataCoroutine()
    {
        // Job object shared with the background thread; the coroutine reads its fields to follow
        // extraction.
        var thread = new ExtractZipJob();
        thread.ic = this;

        UnityEngine.Debug.Log("downloadDataCoroutine");

        // Clears existing maps first, so an interrupted download leaves no partial or old data
        // behind.
        deleteDownloadedData();

        string url1 = "https://files.example/ixvatixConverter/2025-04-pfm.zip";
        string url2 = "https://www.dropbox.com/scl/fi/DROPBOX_FILE_ID/2025-04-pfm.zip?rlkey=DROPBOX_RLKEY&dl=1";

        thread.password = ""; // no password

        // Each source is picked with equal probability on every download.
        string chosenUrl = UnityEngine.Random.value < 0.5f ? url1 : url2;

        // A random temporary file name keeps separate downloads from overwriting each other's zip.
        string filenameRandom1 = ZipManager.generateRandomFileName(20);

        string tmpPath = Application.temporaryCachePath;

        thread.tempZipFile = Path.Combine(tmpPath, ".cache", "tmpdwn_" + filenameRandom1 + ".zip").Replace('\\', '/');

        // In EditorMode this directory is always there, at runtime we might have to create it
        ImageLoader.ensureCachedPathsExist(thread.tempZipFile);


        // TMP_Text comp in button gameobject is what we need to update setting .text
        TextMeshProUGUI buttonTMP = downloadDataButton.GetComponentInChildren<TextMeshProUGUI>();
        // Stops before any download when the button has no text component; the old maps are
        // already deleted at this point.
        if (buttonTMP == null)
        {
            Debug.Log("Error buttonTMP textmesh.");
            yield break;
        }

        // remember the original text to restore it afterwards
        string originalButtonTMPText = buttonTMP.text;


        // The false argument makes the handler overwrite instead of append, and the data streams
        // straight to disk rather than into memory.
        DownloadHandlerFile downloadHandlerFile = new DownloadHandlerFile(thread.tempZipFile, false);

        using (UnityWebRequest www = UnityWebRequest.Get(chosenUrl))
        {
            www.downloadHandler = downloadHandlerFile;
            // UnityWebRequest.timeout is in seconds, so the request is cut off after an hour.
            www.timeout = 3600;


            var asyncOp = www.SendWebRequest();



            // Disabled for the duration so the download cannot be started twice.
            downloadDataButton.interactable = false;
            buttonTMP.text = "Starting...";

            while (!asyncOp.isDone)
            {
                // The fraction is truncated to a whole percentage, for example 0.457 becomes
                // "45%".
                float progress = downloadHandlerFile.ComputeDownloadFraction03(); // Get progress from 0.0 to 1.0
                int percentage = (int)(progress * 100);

                buttonTMP.text = percentage.ToString() + "%";

                // Real-time waits keep the progress polling at 0.1 s even when Time.timeScale is
                // changed.
                yield return new WaitForSecondsRealtime(0.1f);
            }

            // On failure the partial zip is removed, the label restored and the UI returned to the
            // no-maps mode.
            if (www.result != UnityWebRequest.Result.Success)
            {
                // error handling
                UnityEngine.Debug.Log("Download failed: " + www.error);
                // delete file on error
                if (File.Exists(thread.tempZipFile))
                {
                    try
                    { File.Delete(thread.tempZipFile); }
                    catch (System.Exception ex)
                    { UnityEngine.Debug.Log("Failed to delete temporary zip file: " + ex.Message); }
                }
                buttonTMP.text = originalButtonTMPText;
                setIxvatixConverterButtons(false);
                yield break;
            }

            // Clean up UnityWebRequest request. This also flushes and closes any attached download handler.
            asyncOp = null;
            // Disposing here closes the file handler so the zip is complete on disk before
            // extraction reads it.
            www.Dispose();
        }

        buttonTMP.text = "Unzipping";
        // Reset before starting the thread so the polling loop below does not see stale values.
        thread.threadFinished = false;
        thread.debugString = string.Empty;
        thread.extractCounter = 0;

        int noExtractTimer = 0;

        UnityEngine.Debug.Log("downloadDataCoroutine. tempZipFile: " + thread.tempZipFile + " pathToCurrentExrMaps: " + pathToCurrentExrMapsThisVersion);

        // Extraction runs off the main thread; the coroutine only watches threadFinished and never
        // blocks a frame.
        EZThread.ExecuteInBackground(thread.extract);

        bool escapedLoop = false;

        // Gives up after more than 7500 yielded frames. In that case the buttons are left as they
        // are instead of being switched to ready.
        while (!thread.threadFinished)
        {
            yield return null;
            noExtractTimer++;
            if (noExtractTimer > 7500)
            {
                UnityEngine.Debug.Log(Time.frameCount + " downloadDataCoroutine: Escaping loop extracting: " + thread.tempZipFile);
                escapedLoop = true;
                break;
            }
        }

        // debugString is filled by the extraction job and logged once it has finished or the loop
        // has given up.
        UnityEngine.Debug.Log("downloadDataCoroutine. debugString: " + thread.debugString);

        // Clean up/delete temporary zip file
        if (File.Exists(thread.tempZipFile))
        {
            try
            { File.Delete(thread.tempZipFile); }
            catch (System.Exception ex)
            { UnityEngine.Debug.Log("Failed to delete temporary zip file: " + ex.Message); }
        }

        // The temporary zip is deleted on both the finished and the escaped path, with any error
        // only logged.
        buttonTMP.text = originalButtonTMPText;

        // Map availability is declared only after extraction reported finishing, not after a
        // timeout.
        if (!escapedLoop)
        {
            setIxvatixConverterButtons(true);
        }
    }







    /// <summary>
    /// Carries inputs and progress between the coroutine and the background thread; threadFinished
    /// is written through the out parameter and read each frame by downloadDataCoroutine.
    /// </summary>
    private sealed class ExtractZipJob
    {
        public string tempZipFile;
        public string password;
        public IxvatixConverter ic;
        public string debugString;
        public int extractCounter;
        public bool threadFinished;

        public void extract()
        {
            // Extracts into the owning converter's versioned map folder, the same folder
            // DirectoryHasFiles checks.
            ZipManager.ExtractZipContentSpecificOutputFolder(tempZipFile, password, ic.pathToCurrentExrMapsThisVersion, ref debugString, ref extractCounter, out threadFinished);
        }


    }







    /// <summary>
    /// Works out the map file and output path for one image, then hands both to apply_exrmap.
    /// Problems are logged and skip only this image, so the outer loop continues.
    /// </summary>
    IEnumerator processImage(string imageFilename, string exrMap)
    {
        UnityEngine.Debug.Log("processImage. imageFilename: " + imageFilename + " exrMap: " + exrMap);







        // full path to exr map file
        string exrMapWithPath = pathToCurrentExrMapsThisVersion.Replace('\\', '/').TrimEnd('/') + "/" + exrMap;

        // A map listed in the dictionary but missing on disk skips this image without stopping the
        // batch.
        if (!File.Exists(exrMapWithPath))
        {
            Debug.Log("EXR map file not found: " + exrMapWithPath);
            yield break;
        }




        string path = imageFilename.Replace('\\', '/');

        string dir = Path.GetDirectoryName(path)?.Replace('\\', '/');
        // Throws rather than yielding, which ends the calling coroutine.
        if (dir is null)
            throw new InvalidOperationException("Invalid image path.");

        // Results go next to the source, for example "D:/shots/a.jpg" is written to
        // "D:/shots/output/a.jpg", replacing any earlier result of the same name.
        string outputFolder = dir.TrimEnd('/') + "/output";

        // create output folder if needed
        if (!Directory.Exists(outputFolder))
        {
            try
            {
                // A create call that reports success but whose directory still does not exist is
                // treated as a failure for this image.
                if (!Directory.CreateDirectory(outputFolder).Exists)
                {
                    Debug.Log($"Directory.CreateDirectory succeeded but '{outputFolder}' still doesn’t exist.");
                    yield break;
                }
            }
            catch (System.Exception e)
            {
                Debug.Log($"Error creating '{outputFolder}': {e.Message}");
                yield break;
            }
        }


        // create result path
        string filename = Path.GetFileName(path);
        string outputPath = outputFolder + "/" + filename;


        UnityEngine.Debug.Log("outputFolder: " + outputFolder + " outputPath: " + outputPath + " exrMapWithPath: " + exrMapWithPath);

        yield return apply_exrmap(imageFilename, outputPath, exrMapWithPath);
    }



    /// <summary>
    /// Loads or reuses the map, optionally denoises it, remaps the input image through it, writes
    /// the result and copies EXIF data only when the write succeeded.
    /// </summary>
    IEnumerator apply_exrmap(string input, string output, string exrMapWithPath)
    {

        // Determine which EXR‐denoise parameters to apply, based on the filename
        string exrMapFilename;
        try
        {
            exrMapFilename = Path.GetFileName(exrMapWithPath);
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.LogError($"Failed to extract EXR filename from path: {exrMapWithPath}  Exception: {ex.Message}");
            yield break;
        }

        // Pick windowSize and threshold_value based on keywords
        int windowSize;
        double threshold_value;



        // The denoise strength is chosen by substring of the map file name: "7.8" gives a 4×4
        // window, "3.9" a 5×5 window, and anything else skips denoising.
        if (exrMapFilename.Contains("7.8"))
        {
            windowSize = 4;
            threshold_value = 0.01; // Blackpoint
        }
        else if (exrMapFilename.Contains("3.9"))
        {
            windowSize = 5;
            threshold_value = 0.01; // Blackpoint
        }
        else
        {
            windowSize = 0; // Skip PFM denoise
            threshold_value = 0.0;
        }

        // Reloads only when nothing is cached or a different map path is requested; otherwise the
        // mat from the previous image is reused.
        if (mat.empty() || currentExrMapFilenameWithPath != exrMapWithPath)
        {
            mat.release();
            // ANYDEPTH and ANYCOLOR keep the float coordinates and channels instead of converting
            // them to 8-bit BGR.
            mat = Imgcodecs.imread(exrMapWithPath, Imgcodecs.IMREAD_ANYDEPTH | Imgcodecs.IMREAD_ANYCOLOR);

            if (mat == null || mat.empty())
            {
                Debug.LogError("Could not load EXR map: " + exrMapWithPath);
                yield break;
            }

            // Recorded only after a successful load, so a failed load is retried on the next
            // image.
            currentExrMapFilenameWithPath = exrMapWithPath;
        }

        // The type string comes from GetMatTypeString, for example 32FC3 for a three-channel float
        // map.
        Debug.Log(exrMapFilename + ".type = " + GetMatTypeString(mat.type()) + " at " + mat.cols() + "x" + mat.rows());



        // denoise the exr map
        if (windowSize > 0)
        {
            // The denoised map replaces mat, so the copy cached for the next image with the same
            // path is the denoised one.
            mat = denoisePfm(mat, windowSize, threshold_value, -0.1, 1.1);
        }




        // Loaded with default flags as an 8-bit, three-channel BGR image.
        Mat image = Imgcodecs.imread(input);
        string imageFilename = Path.GetFileName(input);

        if (image == null || image.empty())
        {
            Debug.LogError("Could not load image: " + input);
            yield break;
        }

        Debug.Log(imageFilename + ".type = " + GetMatTypeString(image.type()) + " at " + image.cols() + "x" + image.rows());


        // Apply mapping
        Mat result = remap(image, mat);


        // Write result
        bool success = Imgcodecs.imwrite(output, result);

        Debug.Log("imwrite " + output + " success: " + success);


        // Exif copying reopens the written file, so it runs only after imwrite returned true.
        if (success == true)
        {
            // EXR Processing does lose exif data like GPS, which is relevant for Vr headsets. That is why we need to do a bit of exif-in-exif-out copying over:
            copyExifData(input, output);
        }
    }



    /// <summary>
    /// copies selected exif data of the input image to the output image
    /// </summary>
    /// <param name="input"></param>
    /// <param name="output"></param>
    void copyExifData(string input, string output)
    {
        // Any failure to read, tag or save is logged and leaves the written image without copied
        // tags.
        try
        {
            // Load source and destination images
            var originalImage = ImageFile.FromFile(input);
            var targetImage = ImageFile.FromFile(output);
            var originalExifData = originalImage.Properties.ToList();

            // Zeroth and EXIF tags are filtered by the two tag sets, every GPS tag is copied and
            // all other IFDs are skipped.
            for (int i = 0; i < originalExifData.Count; i++)
            {
                var prop = originalExifData[i];
                switch (prop.IFD)
                {
                    case IFD.Zeroth:
                        if (!ZerothIfdTags.Contains(prop.Tag))
                        {
                            continue;
                        }
                        setProperty(prop, targetImage);
                        break;
                    case IFD.EXIF:
                        if (!ExifIfdTags.Contains(prop.Tag))
                        {
                            continue;
                        }
                        setProperty(prop, targetImage);
                        break;
                    case IFD.GPS:
                        setProperty(prop, targetImage);
                        break;
                    default:
                        continue;
                }
            }
            // Saves over the output file with the added tags, keeping the remapped pixels.
            targetImage.Save(output);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("Error copyExifData: " + e.Message);
        }
    }

    /// <summary>
    /// Adds one property to the target's collection, doing nothing when the collection is null.
    /// </summary>
    private void setProperty(ExifProperty prop, ImageFile targetImages)
    {
        var targetIFD = targetImages.Properties;
        if (targetIFD is null) return;
        addProperty(targetIFD, prop);
    }


    /// <summary>
    /// Will only work for some value types:
    /// </summary>
    /// <param name="entry"></param>
    /// <param name="ifd"></param>
    private void addProperty(ExifPropertyCollection<ExifProperty> ifd, ExifProperty entry)
    {
        // Re-creates the property through a typed Set call chosen by its value's runtime type.
        // Unlisted types fall to the default case and are dropped silently.
        try
        {
            switch (entry.Value)
            {
                // Date / Time
                case DateTime dateTime:
                    ifd.Set(entry.Tag, dateTime);
                    break;

                // Rationals & Integers
                case int i:
                    ifd.Set(entry.Tag, i);
                    break;
                case ushort u:
                    ifd.Set(entry.Tag, u);
                    break;
                case float f:
                    ifd.Set(entry.Tag, f);
                    break;

                // Strings (ASCII)
                case string s:
                    ifd.Set(entry.Tag, s);
                    break;

                // Enums
                case GPSLatitudeRef latRef:
                    ifd.Set(entry.Tag, latRef);
                    break;
                case GPSLongitudeRef lonRef:
                    ifd.Set(entry.Tag, lonRef);
                    break;
                case GPSAltitudeRef altRef:
                    ifd.Set(entry.Tag, altRef);
                    break;

                // Single UFraction32
                case MathEx.UFraction32 fr1:
                    {
                        // Single unsigned rationals are wrapped in a new property object, since
                        // they are set as a property rather than as a plain value.
                        var prop = new ExifURational(entry.Tag, fr1);
                        ifd.Set(prop);
                        break;
                    }

                // Arrays of UFraction32
                case MathEx.UFraction32[] frArr:
                    {
                        // Arrays of unsigned rationals are wrapped the same way and set as a whole
                        // property.
                        var prop = new ExifURationalArray(entry.Tag, frArr);
                        ifd.Set(prop);
                        break;
                    }
                default:
                    break;
            }
        }
        catch (Exception e)
        {
            // A failure on one property is logged per property, so the caller's loop continues
            // with the rest.
            UnityEngine.Debug.Log("Error adding property: " + e.Message);
        }
    }










    /// <summary>
    /// Exact, case-sensitive lookup of the "&lt;model&gt;, &lt;lens&gt;" key; any pair not in the
    /// dictionary yields null, which stops executeCoroutine.
    /// </summary>
    static string fromMetadataGetExrMap(string metadataText)
    {
        if (imgpImageSetNamingMode.TryGetValue(metadataText, out string exrMap))
        {
            return exrMap;
        }

        // handle wrong input
        return null;
    }






    public void openFolder()
    {
        // Only an existing directory from the input field is opened; empty or missing paths return
        // silently.
        string url = pathInputfield.text;

        if (string.IsNullOrEmpty(url)) return;

        if (!Directory.Exists(url))
        {
            return;
        }


        // Forward slashes are turned into backslashes and the path is quoted so that spaces
        // survive in the OpenURL argument.
        url = url.Replace("/", "\\");

        try
        {
            Debug.Log("openFolder. Calling Application.OpenURL to: " + url);
            Application.OpenURL("\"" + url + "\"");
        }
        catch (Exception ex)
        {
            Debug.Log("openFolder. Error starting process explorer.exe at " + url + ": " + ex.Message);
        }
    }



    #region OpenCV helper methods


    /// <summary>
    /// Decodes an OpenCV type code: the low three bits give the depth and the bits above give
    /// channels minus one. For example, 21 gives 21 &amp; 7 = 5, "32F", and (21 &gt;&gt; 3) + 1 =
    /// 3, so "32FC3".
    /// </summary>
    static string GetMatTypeString(int type)
    {
        byte depth = (byte)(type & 7);
        byte channels = (byte)((type >> 3) + 1);
        string r;
        switch (depth)
        {
            case 0:
                r = "8U";
                break;
            case 1:
                r = "8S";
                break;
            case 2:
                r = "16U";
                break;
            case 3:
                r = "16S";
                break;
            case 4:
                r = "32S";
                break;
            case 5:
                r = "32F";
                break;
            case 6:
                r = "64F";
                break;
            default:
                r = "User";
                break;
        }
        r += "C" + (channels);
        return r;
    }



    // sets map pixels inside dark areas (mean below threshold, after erosion) to coordinates outside of the image
    static Mat denoisePfm(Mat map, int windowSize, double threshold, double lowValue = -0.1, double highValue = 1.1)
    {
        // Marks pixels whose three-channel mean is not above threshold, or which lie near such
        // pixels, by writing out-of-range coordinates so that remap fills them black.
        List<Mat> channels = new List<Mat>();
        Core.split(map, channels);

        Mat mean = new Mat();
        // The three channels are summed and divided by 3, for example (0.003 + 0.006 + 0.009) / 3
        // = 0.006, which is below 0.01.
        Core.add(channels[0], channels[1], mean);
        Core.add(mean, channels[2], mean);
        Core.divide(mean, new Scalar(3), mean);

        Mat mask = new Mat();
        // THRESH_BINARY sets 1 where the mean is strictly greater than threshold and 0 elsewhere.
        Imgproc.threshold(mean, mask, threshold, 1, Imgproc.THRESH_BINARY);
        mask.convertTo(mask, CvType.CV_8U);

        Mat kernel = Imgproc.getStructuringElement(Imgproc.MORPH_RECT, new Size(windowSize, windowSize));
        Mat eroded = new Mat();
        // Erosion keeps a pixel at 1 only if its whole windowSize×windowSize neighborhood is 1, so
        // dark regions grow by about half a window.
        Imgproc.erode(mask, eroded, kernel);

        Mat result = map.clone();
        for (int row = 0; row < eroded.rows(); row++)
        {
            for (int col = 0; col < eroded.cols(); col++)
            {
                // Channel 2, read as x by remap, gets lowValue and channel 1, read as y, gets
                // highValue. With the defaults -0.1 and 1.1, both pixel coordinates become
                // negative and land outside the image.
                if (eroded.get(row, col)[0] == 0)
                {
                    double[] value = result.get(row, col);
                    value[2] = lowValue;
                    value[1] = highValue;
                    result.put(row, col, value);
                }
            }
        }
        return result;
    }



    // remaps the image with the normalized x (red) and y (green) coordinates of the exr map
    static Mat remap(Mat image, Mat map)
    {
        // Maps each output pixel to a source position: x = channel 2 × (width − 1) and y = (1 −
        // channel 1) × (height − 1), with channel 1 inverted. For example, x = 0.5 with width 4001
        // gives 2000.
        int height = image.rows();
        int width = image.cols();

        List<Mat> channels = new List<Mat>();
        Core.split(map, channels);
        Mat xChannel = channels[2];
        Mat yChannel = channels[1];

        Mat mapX = new Mat();
        Core.multiply(xChannel, new Scalar(width - 1), mapX);

        // Inverting y flips the map's vertical axis against image rows, for example y = 0.25 with
        // height 1001 gives row 750.
        Mat ones = Mat.ones(yChannel.size(), yChannel.type());
        Mat invertedY = new Mat();
        Core.subtract(ones, yChannel, invertedY);
        Mat mapY = new Mat();
        Core.multiply(invertedY, new Scalar(height - 1), mapY);

        // Imgproc.remap needs CV_32F maps, so any other map depth is converted here.
        mapX.convertTo(mapX, CvType.CV_32F);
        mapY.convertTo(mapY, CvType.CV_32F);

        Mat result = new Mat();
        // The output takes the map's size, not the input's; Lanczos sampling is used, and
        // positions outside the image become black through BORDER_CONSTANT.
        Imgproc.remap(image, result, mapX, mapY, Imgproc.INTER_LANCZOS4, Core.BORDER_CONSTANT, new Scalar(0, 0, 0));
        return result;
    }

    #endregion
}

/*
 * Keeps one gallery project in sync with the timeline of thumbnails under timelineContent: it
 * creates, opens, saves, closes and exports projects, and keeps the window title, menu text and
 * confirmation dialogs in line with that state. A project file is plain text: a header line
 * starting with "//", then one image path per line. Each image's extra data is saved to a
 * .caldeVel file in a folder named after the project, next to the project file. Save dialogs are
 * asynchronous, so each flow subscribes a handler to FileBrowser.OnSaveFileComplete, and that
 * handler unsubscribes itself when it runs. partialSaveProjectCoroutineRunning and
 * partialCreateFolderPath block a second dialog from opening while one is pending. Exports write
 * renamed image copies, audio folders, .caldeVel data and an optional zip to the project folder,
 * to the Dropbox folder, to a folder pushed over adb, or to a folder picked in a dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Crosstales.FB;
using System.IO;
using System.Text;
using UnityEngine.UI;
using TMPro;

using System.Runtime.InteropServices;
using Brabefen.UI.MenuStripUI;
using UnityEngine;
using System.Diagnostics;
using System.Reflection;
using Path = System.IO.Path;
using File = System.IO.File;

/// <summary>
/// Unity component that drives every project command from the menu and dialogs. Most of its public
/// methods are entry points wired to UI buttons, and several of them share projectFileNameAndPath
/// and unsavedChangesExist as their main state.
/// </summary>
public class ProjectManager : MonoBehaviour
{

    public LocalGallery localGallery;
    public FileDialogAsync fileDialogAsync;
    public MenuHandler menuHandler;

    /// <summary>
    /// Parent of the thumbnail objects. Child order is timeline order, and the export loops number
    /// images in this order.
    /// </summary>
    public GameObject timelineContent;
    /// <summary>
    /// Full path of the open project file, or empty when the project has never been saved. The
    /// export methods that read it return early when it is empty, and SaveProject opens a dialog
    /// instead of writing.
    /// </summary>
    [HideInInspector]
    public string projectFileNameAndPath = string.Empty;


    /// <summary>
    /// File filter extension handed to every open and save dialog in this class;
    /// returnFileNameFromPath strips the same text from titles.
    /// </summary>
    private const string EXTENSION = "ixvatixGallery";

    private const string UNTITLED = "Untitled";


    public Button openLastProjectButton;
    public MenuBarUI uiStrip;
    public GameObject header;
    public GameObject menuBarContent;

    /// <summary>
    /// Product name plus version, built in Start. It is the plain window title, and
    /// SetUnsavedChangesTrue puts a "*" in front of it while changes are unsaved.
    /// </summary>
    private string myAppName = string.Empty;

    public TextMeshProUGUI titleTextMesh;

    public GameObject smallImportScreen;
    public GameObject welcomeImportScreen;
    public RawImage secondScreen;


    public TextMeshProUGUI saveProjectText;

    public SoundLoader soundLoader;
    public TMP_InputField imageURLdisplay;

    public SelectionManager selectionManager;

    /// <summary>
    /// Subfolder names appended to an export folder by CreateAudioFolderPaths when at least one
    /// exported item carries audio of that kind.
    /// </summary>
    public const string exportPathBackgroundAudio = "backgroundAudio";
    public const string exportPathVoiceOverAudio = "voiceOver";

    /// <summary>
    /// Filled in by CreateAudioFolderPaths with exportPath plus the subfolder name. The export
    /// loops then copy audio files into these folders.
    /// </summary>
    private string backgroundAudioFolderPath = string.Empty;
    private string voiceOverFolderPath = string.Empty;

    public ZipManager zipManager;
    public Toggle zipToggle;
    public CsvManager csvManager;
    public Toggle deletionToggle;
    public Toggle dropboxZipToggle;
    public Toggle renameToggle;
    public Toggle hidePrefixToggle;
    public Toggle openFolderToggle;
    public Toggle sendGalleryToggle;
    public Toggle trimOriginalPrefixToggle;

    public GameObject saveBeforeClosingDialogue;
    public GameObject saveBeforeNewProjectDialogue;
    public GameObject saveBeforeOpenLastProjectDialogue;
    public GameObject saveBeforeOpenOtherProjectDialogue;
    public GameObject saveBeforeDragOpenOtherProjectDialogue;
    public GameObject saveBeforeClosingProjectDialogue;
    public Button saveBeforeNewProject;
    public Button dontSaveBeforeNewProject;
    public Button cancelNewProject;

    public TextMeshProUGUI aboutIxvatixGeneratorText;
    public RawImage rawImage;
    public GameObject exportToProjectIcon;
    public GameObject exportToDropboxIcon;
    public InputFieldNavigation inputFieldNavigation;

    public GameObject exportScreen;
    public GameObject exportSummaryIcon;
    public TextMeshProUGUI exportSummaryFiles;

    public GallerySubmitter gallerySubmitter;

    public Image exportStatusImage;
    public Button exportToProjectButton;
    public TextMeshProUGUI exportStatusText;
    public Button exportCsvButton;

    public GameObject noteForSavingTheProject;

    // Keeps track of whether there are unsaved changes in the project, used to decide what warning messages and questions should show
    public bool unsavedChangesExist = false;
    /// <summary>
    /// Set when OpenProject parses a file. SetUnsavedChangesTrue reads it so that thumbnails
    /// created while loading do not mark the project as changed.
    /// </summary>
    public static bool justOpenedAProject = false;
    /// <summary>
    /// Set during an import when a file fails; ImportFinished reads it to decide whether to show
    /// the warning and then clears it.
    /// </summary>
    public static bool errorWhileImportingFiles = false;
    /// <summary>
    /// Set at the start of an export and cleared one frame later by DelayForExportFinished, so that
    /// changes raised while exporting are not counted as user edits.
    /// </summary>
    public static bool justExportedAProject = false;

    /// <summary>
    /// Records which Save menu text is currently built: true for the text with dots, false for the
    /// one without. SyncWithSavingDots compares against it to skip rebuilding the menu when nothing
    /// would change.
    /// </summary>
    public static bool savingDotsAreOn = true;

    /// <summary>
    /// Set by CreateAudioFolderPaths when a scan finds audio of that kind; they decide whether the
    /// matching folder path is assigned and created.
    /// </summary>
    private bool backgroundAudioPath = false;
    private bool voiceOverPath = false;
    public bool quitConfirmation = false;
    /// <summary>
    /// Native window handle found in Start by the product name title; SetWindowText later rewrites
    /// the title through it.
    /// </summary>
    nint window;
    /// <summary>
    /// Set when Start opened a project passed on the command line.
    /// </summary>
    public bool openedWithOpenWith = false;

    /// <summary>
    /// True while the ExportProjectToPC save dialog is open; it stops a second dialog and a second
    /// handler subscription.
    /// </summary>
    private bool partialCreateFolderPath = false;
    /// <summary>
    /// True from the moment a save dialog opens until onSaveFileCompleteSaveProject runs.
    /// SaveProject, SaveProjectAs and SaveProjectAndExport return early while it is set, and the
    /// chained flows check it to learn whether they must wait for the dialog.
    /// </summary>
    private bool partialSaveProjectCoroutineRunning = false;

    /// <summary>
    /// Win32 user32 imports used to find the player window and change its title text.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "SetWindowText")]
    public static extern bool SetWindowText(System.IntPtr hWnd, string lpString);

    [DllImport("user32.dll", EntryPoint = "FindWindow")]
    public static extern System.IntPtr FindWindow(string lpClassName, string lpWindowName);


    /// <summary>
    /// Clears justExportedAProject after a single frame, so that change notifications raised in the
    /// same frame as an export still see the flag set.
    /// </summary>
    private IEnumerator DelayForExportFinished()
    {
        yield return null;
        justExportedAProject = false;
    }

    /// <summary>
    /// Shows the completion banner for the given number of seconds. The count comes from every
    /// child of timelineContent, not only from the items the export loop accepted.
    /// </summary>
    public IEnumerator showMessageExportNotification(float seconds)
    {
        exportSummaryIcon.SetActive(true);
        exportSummaryFiles.text = "Export completed: " + timelineContent.transform.childCount.ToString() + " media files";

        yield return new WaitForSeconds(seconds);
        exportSummaryIcon.SetActive(false);
    }

    /// <summary>
    /// Shows the import warning once when a failed file was flagged, then resets the static flag so
    /// the next import starts clear.
    /// </summary>
    public void ImportFinished()
    {
        if (errorWhileImportingFiles)
        {
            localGallery.importWarningScreen.SetActive(true);
        }
        errorWhileImportingFiles = false;
    }

    /// <summary>
    /// Startup order matters here. FindWindow searches for the title that still equals the product
    /// name, so it must run before SetWindowText changes the title to name plus version. Export
    /// toggles are restored from PlayerPrefs, and a project path given as the first argument is
    /// opened.
    /// </summary>
    private void Start()
    {
        // "empty" is the fallback returned when no path was ever stored, so the Open last project
        // button is disabled until a save or open stores one.
        if (PlayerPrefs.GetString("lastProjectFilenameAndPath", "empty").Equals("empty"))
        {
            openLastProjectButton.interactable = false;
        }

        UnityEngine.Debug.Log("string output: // ixvatixGenerator Project File. Company: " + Application.companyName + " Product: " + Application.productName
            + " Version: " + Application.version + " " + Startup.BUNDLE_VERSION_CODE + " 2025-06-30\n");

        myAppName = Application.productName + " " + Application.version;
        titleTextMesh.text = "Untitled.ixvatixGallery";

        window = FindWindow(null, Application.productName);
        SetWindowText(window, myAppName);

        SetAboutText();

        // Registers the quit veto: WantsToQuit keeps the application open while
        // unsavedChangesExist is true.
        Application.wantsToQuit += WantsToQuit;
        reinitializeExportSettingsToggles();

        unsavedChangesExist = false;

        // GetCommandLineArgs puts the executable path at index 0, so index 1 is the first real
        // argument, for example a file passed by the shell's Open with.
        string[] arguments = System.Environment.GetCommandLineArgs();



        if (arguments.Length > 1)
        {
            string argument1 = arguments[1];
            // The match is a case-insensitive substring test, so any argument containing the
            // extension text counts as a project path.
            if (argument1.Contains(".ixvatixGallery", System.StringComparison.OrdinalIgnoreCase)) // test if non first argument is a project file, meaning the program has been opened via open with
            { // The file was opened via "Open with...".

                // Doubled backslashes are collapsed first, then every backslash becomes a slash:
                // "C:\\\\Docs\\\\Trip" becomes "C:\Docs\Trip" and then "C:/Docs/Trip".
                argument1 = argument1.Replace("\\\\", "\\");
                argument1 = argument1.Replace("\\", "/");

                // CloseProject empties the timeline and resets the fields first, so the opened
                // project does not mix with default state.
                CloseProject();
                OpenProject(argument1);
                openedWithOpenWith = true;
            }


        }

    }

    /// <summary>
    /// Restores each export toggle only when its key exists. A missing key leaves the toggle at the
    /// value set in the scene, and a stored int counts as on when it is nonzero.
    /// </summary>
    private void reinitializeExportSettingsToggles()
    {
        if (PlayerPrefs.HasKey("DeletePreviousExports"))
        {
            deletionToggle.isOn = PlayerPrefs.GetInt("DeletePreviousExports") != 0;
        }
        if (PlayerPrefs.HasKey("OnlyExportZipToDropbox"))
        {
            dropboxZipToggle.isOn = PlayerPrefs.GetInt("OnlyExportZipToDropbox") != 0;
        }
        if (PlayerPrefs.HasKey("RenameImages"))
        {
            renameToggle.isOn = PlayerPrefs.GetInt("RenameImages") != 0;
        }
        if (PlayerPrefs.HasKey("TrimOriginalPrefix"))
        {
            trimOriginalPrefixToggle.isOn = PlayerPrefs.GetInt("TrimOriginalPrefix") != 0;
        }
        if (PlayerPrefs.HasKey("OpenSendGalleryDialogue"))
        {
            sendGalleryToggle.isOn = PlayerPrefs.GetInt("OpenSendGalleryDialogue") != 0;
        }
        if (PlayerPrefs.HasKey("HidePrefix"))
        {
            hidePrefixToggle.isOn = PlayerPrefs.GetInt("HidePrefix") != 0;
        }
        if (PlayerPrefs.HasKey("OpenFolderAfterExport"))
        {
            openFolderToggle.isOn = PlayerPrefs.GetInt("OpenFolderAfterExport") != 0;
        }
        if (PlayerPrefs.HasKey("IncludeZipFiles"))
        {
            zipToggle.isOn = PlayerPrefs.GetInt("IncludeZipFiles") != 0;
        }
    }

    public void SetAboutText()
    {
        aboutIxvatixGeneratorText.text = "Product: " + Application.productName + " Version " + Application.version + "\nCompany: " + Application.companyName + " GmbH";
    }

    /// <summary>
    /// Builds the text of the first menu. Entries are separated by "\n", and within an entry the
    /// label, shortcut, icon and "split" fields are separated by commas. The flag only swaps the
    /// Save label between "Save project..." and "Save project". It also records the choice in
    /// savingDotsAreOn, which is how SyncWithSavingDots knows what is currently shown.
    /// </summary>
    private string buildSavingDotsMenuItem(bool state)
    {
        string returnString = string.Empty;
        returnString += "New project...\t\tCtrl+N,Icons/New_16x16,split\n";
        returnString += "Open project...\t\tCtrl+O,Icons/Open_20x20\n";
        returnString += "Open last project,split\n";

        if (state)
        {
            returnString += "Save project...\t\tCtrl+S,Icons/icon_disk\n";
            savingDotsAreOn = true;
        }
        else
        {
            returnString += "Save project \t\tCtrl+S,Icons/icon_disk\n";
            savingDotsAreOn = false;
        }

        returnString += "Save project as...,Icons/icon_disk,split\n";
        returnString += "Import media...,,Icons/upload\n";
        returnString += "Import media after selection...,,Icons/upload,split\n";
        returnString += "Close project,split\n";
        returnString += "Exit";

        return returnString;
    }

    /// <summary>
    /// Rebuilds the menu bar only when the requested Save label differs from the current one. It
    /// writes the new text into the first menu's data, destroys the existing header and content
    /// objects, and reruns uiStrip.Start to generate them again.
    /// </summary>
    public void SyncWithSavingDots(bool state)
    {

        if ((savingDotsAreOn && state) || (!savingDotsAreOn && !state))
        { // no need to update the save dots
            return;
        }
        // Only menuBarData[0] is replaced; the other menus keep their text.
        string updatedSavingDotsMenuItem = buildSavingDotsMenuItem(state);
        uiStrip.menuBarData[0].itemText = updatedSavingDotsMenuItem;

        // Destroy all child objects (clear GameObject)
        for (int i = header.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(header.transform.GetChild(i).gameObject);
        }

        // Destroy all child objects (clear contents)
        for (int i = menuBarContent.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(menuBarContent.transform.GetChild(i).gameObject);
        }

        // Start is called directly to rebuild the strip from the updated menuBarData after the old
        // objects were destroyed.
        uiStrip.Start();
        uiStrip.isOrderBarItem = false;
    }


    /// <summary>
    /// Opens the path stored under lastProjectFilenameAndPath after closing the current project.
    /// The import screens stay visible only if no thumbnail was created, and the first thumbnail is
    /// clicked by a coroutine. unsavedChangesExist is cleared even when no path was stored.
    /// </summary>
    public void OpenLastProject()
    {
        if (!PlayerPrefs.GetString("lastProjectFilenameAndPath", "empty").Equals("empty"))
        {
            string lastProjectFilenameAndPath = PlayerPrefs.GetString("lastProjectFilenameAndPath");
            UnityEngine.Debug.Log("OpenLastPrject fileNameAndPath:  " + lastProjectFilenameAndPath);
            CloseProject();
            OpenProject(lastProjectFilenameAndPath);
            // childCount is read right after OpenProject, so these screens reflect whatever
            // thumbnails exist at this point.
            smallImportScreen.SetActive(timelineContent.transform.childCount == 0);
            welcomeImportScreen.SetActive(timelineContent.transform.childCount == 0);
            StartCoroutine(localGallery.ClickThumbnailAtIndex(0));
        }
        unsavedChangesExist = false;
    }

    /// <summary>
    /// Confirmation guard: with unsaved changes it only shows the dialog and leaves the choice to
    /// it; otherwise it opens the last project at once.
    /// </summary>
    public void RequestOpenLastProject()
    {
        if (unsavedChangesExist)
        {
            UnityEngine.Debug.Log("saveBeforNewProjectDialogue set true");
            saveBeforeOpenLastProjectDialogue.SetActive(true);
        }
        else
        {
            OpenLastProject();
        }
    }

    public void RequestNewProject()
    {
        if (unsavedChangesExist)
        {
            saveBeforeNewProjectDialogue.SetActive(true);
        }
        else
        {
            NewProject();
        }
    }

    /// <summary>
    /// CloseProject empties projectFileNameAndPath, so the SaveProject call that follows always
    /// takes the dialog branch: a new project is named through the save dialog right away. The menu
    /// is then switched to the label without dots.
    /// </summary>
    public void NewProject()
    {
        CloseProject();
        SaveProject();
        SyncWithSavingDots(false);
    }



    public void RequestOpenProject()
    {

        if (unsavedChangesExist)
        {
            saveBeforeOpenOtherProjectDialogue.SetActive(true);
        }
        else
        {
            OpenProject();
        }
    }



    /// <summary>
    /// Saves, then quits. When the save needs a dialog, quitting is deferred to
    /// onSaveFileCompleteSaveAndClose.
    /// </summary>
    public void SaveAndClose()
    {
        SaveProject();
        saveBeforeClosingDialogue.SetActive(false);
        // The save handler was subscribed before this one, so it runs first. If the user cancels,
        // unsavedChangesExist stays true and onSaveFileCompleteSaveAndClose keeps the application
        // open.
        if (partialSaveProjectCoroutineRunning)
        {
            Crosstales.Common.Util.Singleton<Crosstales.FB.FileBrowser>.Instance.OnSaveFileComplete += onSaveFileCompleteSaveAndClose;
            return;
        }
        // The veto is removed before Quit. Otherwise WantsToQuit could return false and show the
        // dialog again.
        Application.wantsToQuit -= WantsToQuit;
        Application.Quit();
    }

    /// <summary>
    /// Quits without writing anything. The veto is removed first so Quit is not blocked by the
    /// pending changes.
    /// </summary>
    public void CloseWithoutSaving()
    {
        Application.wantsToQuit -= WantsToQuit;
        saveBeforeClosingDialogue.SetActive(false);
        Application.Quit();
    }

    /// <summary>
    /// Export to a folder chosen in a save dialog. The file name the user picks becomes the name of
    /// a new folder; no project file is written. The guard flag prevents a second dialog while one
    /// is open.
    /// </summary>
    public void ExportProjectToPC()
    {
        if (partialCreateFolderPath)
        {
            return;
        }
        justExportedAProject = true;
        Crosstales.Common.Util.Singleton<Crosstales.FB.FileBrowser>.Instance.OnSaveFileComplete += onSaveFileCompleteExportProjectToPC;
        partialCreateFolderPath = true;
        Crosstales.FB.FileBrowser.Instance.SaveFileAsync("Save file", "", "MyGallery", EXTENSION);
        // Runs right after the dialog opens, not after it closes, so the export flag is cleared
        // one frame later while the user may still be choosing a file.
        StartCoroutine(DelayForExportFinished());

    }

    /// <summary>
    /// Handler for the ExportProjectToPC dialog. It first unsubscribes itself and clears the guard
    /// so a later export can open a new dialog. A cancelled dialog gives an empty name and ends
    /// here.
    /// </summary>
    private void onSaveFileCompleteExportProjectToPC(bool cancel, string filename)
    {
        Crosstales.Common.Util.Singleton<Crosstales.FB.FileBrowser>.Instance.OnSaveFileComplete -= onSaveFileCompleteExportProjectToPC;

        partialCreateFolderPath = false;

        string projectString = filename;
        if (string.IsNullOrEmpty(projectString))
        {
            return;
        }

        UnityEngine.Debug.Log("onSaveFileCompleteExportProjectToPC: Now we save to file: " + projectString);

        string directoryName = Path.GetDirectoryName(projectString);
        string filenameWithoutExtension = Path.GetFileNameWithoutExtension(projectString);

        // The folder sits beside the chosen file and takes its name without extension: choosing
        // "D:\Out\Trip.ext" gives "D:/Out/Trip".
        string projectFolderPath = directoryName + "/" + filenameWithoutExtension;
        projectFolderPath = projectFolderPath.Replace("\\", "/");
        if (!FileHelper.createFolderIfItDoesNotExist(projectFolderPath))
        {
            UnityEngine.Debug.Log("ExportCsv: was not able to create the folder: " + projectFolderPath);
            return;
        }

        // A single pair of equal names makes every exported image get a numbered prefix below, not
        // only the two that clash.
        bool duplicateImageNames = CheckForDuplicateNames();

        // Scans the timeline and sets backgroundAudioFolderPath and voiceOverFolderPath before any
        // audio is copied.
        CreateAudioFolderPaths(projectFolderPath);

        int errors = 0;
        int imageWriteCount = 0;

        int numberOfAudioFilesCopied = 0;

        string errorString = string.Empty;

        // Counts only interactable thumbnails that have the component. The numbers used for
        // renaming therefore have no gaps where thumbnails were skipped.
        int viablethumbCount = 0;
        for (int i = 0; i < timelineContent.transform.childCount; i++)
        {
            GameObject go = timelineContent.transform.GetChild(i).gameObject;

            if (selectionManager.isThumbInteractable(go))
            {

                ImageDrariTec iBC = go.GetComponent<ImageDrariTec>();

                if (iBC)
                {
                    viablethumbCount++;

                    // A missing source image is counted and logged, but the loop goes on: its
                    // .caldeVel is still saved and imageWriteCount still counts it.
                    bool fileExists = System.IO.File.Exists(iBC.imageURL);
                    if (!fileExists)
                    {
                        errors++;
                        string errorMessage = "ImageURL file not found: " + iBC.imageURL;
                        UnityEngine.Debug.Log(errorMessage);
                        errorString = errorString + errorMessage + "\n";
                    }


                    // A name typed by the user replaces the base name while keeping the original
                    // extension: imageURL "C:/p/IMG_01.jpg" with imageName "Beach" gives
                    // "Beach.jpg" and "Beach".
                    string strippedImageFilename = Path.GetFileName(iBC.imageURL);
                    string innerImageName = innerImageName = Path.GetFileNameWithoutExtension(iBC.imageURL);

                    // if user has specified a valid name manually via the name input field, simply overwrite the name.
                    if (iBC.imageName != string.Empty)
                    {
                        innerImageName = iBC.imageName;
                        strippedImageFilename = iBC.imageName + Path.GetExtension(strippedImageFilename);
                    }

                    string exportImageURL = String.Empty;

                    // Removes leading digits, spaces, dashes and underscores, so "0012_sunset.jpg"
                    // becomes "sunset.jpg". A name made only of such characters becomes empty and
                    // is replaced by its number alone.
                    if (trimOriginalPrefixToggle.isOn)
                    {
                        strippedImageFilename = trimImageFilenameStart(strippedImageFilename);
                        if (string.IsNullOrEmpty(strippedImageFilename))
                        {
                            // Example: with 9 thumbnails the width comes from maxCount 10 and is
                            // 2, so the third item's empty name becomes "03".
                            strippedImageFilename = incrementAndAppend(strippedImageFilename, viablethumbCount, timelineContent.transform.childCount + 1);
                        }
                        innerImageName = trimImageFilenameStart(innerImageName);
                        if (string.IsNullOrEmpty(innerImageName))
                        {
                            innerImageName = incrementAndAppend(innerImageName, viablethumbCount, timelineContent.transform.childCount + 1);
                        }

                        exportImageURL = projectFolderPath + "/" + innerImageName + ".caldeVel";
                    }

                    // Numbered names use the item's position among exported thumbnails. With 120
                    // children, maxCount is 121 and the width is 3, so the third image becomes
                    // "003 Beach.jpg" with a matching "003 Beach.caldeVel".
                    if (renameToggle.isOn || duplicateImageNames)
                    {
                        // rename image with a numbered prefix
                        strippedImageFilename = incrementAndAppend(strippedImageFilename, viablethumbCount, timelineContent.transform.childCount + 1);
                        exportImageURL = projectFolderPath + "/" + incrementAndAppend(innerImageName, viablethumbCount, timelineContent.transform.childCount + 1) + ".caldeVel";
                    }
                    else
                    {
                        exportImageURL = projectFolderPath + "/" + innerImageName + ".caldeVel";
                    }

                    // The hide-prefix toggle is copied onto each exported item just before that
                    // item is saved.
                    iBC.trimFilenameStart = hidePrefixToggle.isOn;

                    // The copy overwrites an existing file of the same name in the export folder.
                    if (fileExists)
                    {
                        System.IO.File.Copy(iBC.imageURL, projectFolderPath + "/" + strippedImageFilename, true);
                    }
                    imageWriteCount++;


                    // we have what we need to save path for background audio and voiceover files.
                    if (backgroundAudioFolderPath != string.Empty && !string.IsNullOrEmpty(iBC.audioBackgroundFile) && !iBC.audioBackgroundFile.Equals("empty") && !FileHelper.isResourceFile(iBC.audioBackgroundFile))
                    {
                        string audioFilename = Path.GetFileName(iBC.audioBackgroundFile);
                        string audioOutputPath = backgroundAudioFolderPath + "/" + audioFilename;
                        // Audio is copied once per file name: when a second item refers to a
                        // different file with the same name, the existing copy is kept and that
                        // file is not copied.
                        if (!File.Exists(audioOutputPath))
                        {
                            System.IO.File.Copy(iBC.audioBackgroundFile, audioOutputPath, true);
                            numberOfAudioFilesCopied++;
                        }
                    }

                    // Voice-over files are copied without the resource-file check that background
                    // audio goes through.
                    if (voiceOverFolderPath != string.Empty && !string.IsNullOrEmpty(iBC.audioVoiceOverFile) && !iBC.audioVoiceOverFile.Equals("empty"))
                    {
                        string audioFilename = Path.GetFileName(iBC.audioVoiceOverFile);
                        string audioOutputPath = voiceOverFolderPath + "/" + audioFilename;
                        if (!File.Exists(audioOutputPath))
                        {
                            System.IO.File.Copy(iBC.audioVoiceOverFile, audioOutputPath, true);
                            numberOfAudioFilesCopied++;
                        }
                    }


                    // Exports call Save with true, while onSaveFileCompleteSaveProject uses false
                    // when writing the project's own .caldeVel files.
                    iBC.Save(exportImageURL, true);

                }
            }
        }
        string zipCreationString = string.Empty;

        // The zip size is reported in whole megabytes using integer division, so 5,500,000 bytes
        // shows as 5 MB.
        if (zipToggle.isOn)
        {
            string createdZipFilepath = zipManager.CompressDirectory(projectFolderPath, filenameWithoutExtension);
            FileInfo finfo = new FileInfo(createdZipFilepath);
            long fileSizeInMb = finfo.Length / 1024 / 1024;
            zipCreationString = "Created zip file " + createdZipFilepath + " with " + fileSizeInMb.ToString() + " MB.";
        }

        UnityEngine.Debug.Log("onSaveFileCompleteExportProjectToPC. Exported " + imageWriteCount.ToString() + " images, " + numberOfAudioFilesCopied.ToString() + " audio files with numErrors: " + errors.ToString() + ". " + zipCreationString);

        if (openFolderToggle.isOn)
        {
            // The path is switched to backslashes and wrapped in quotes before OpenURL. A failure
            // is only logged and does not stop the send dialog step.
            projectFolderPath = projectFolderPath.Replace("/", "\\");

            try
            {
                UnityEngine.Debug.Log("onSaveFileCompleteExportProjectToPC. Calling Application.OpenURL to: " + projectFolderPath);
                Application.OpenURL("\"" + projectFolderPath + "\"");
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.Log("onSaveFileCompleteExportProjectToPC. Error starting OpenURL at " + projectFolderPath + ": " + e.Message);
            }
        }

        // Runs after every successful pass, whether or not the zip or open-folder options were on.
        ActivateSendGalleryScreen();
    }

    /// <summary>
    /// Writes the project file and each item's .caldeVel. It runs as the save dialog handler and is
    /// also called directly by SaveProject and SaveProjectAndExport when a path already exists. Any
    /// failure before PlayerPrefs returns early, so the project stays marked as unsaved.
    /// </summary>
    private void onSaveFileCompleteSaveProject(bool cancel, string filename)
    {

        // Disable the event call to prevent it from being called multiple times
        Crosstales.Common.Util.Singleton<Crosstales.FB.FileBrowser>.Instance.OnSaveFileComplete -= onSaveFileCompleteSaveProject;

        // Cleared before the empty-name check, so a cancelled dialog also releases the guard.
        partialSaveProjectCoroutineRunning = false;

        // A name such as "Trip..ext" is reduced to "Trip.ext" before it is stored.
        filename = ensureFileEndingHasNoTrailingDot(filename);

        // A cancelled dialog returns here and leaves the previous projectFileNameAndPath
        // untouched.
        if (string.IsNullOrEmpty(filename))
        {
            return;
        }
        projectFileNameAndPath = filename;

        saveProjectText.text = "Save project             Ctrl+S";

        UnityEngine.Debug.Log("onSaveFileCompleteSaveProject: Now we save to file: " + projectFileNameAndPath);
        // The header line starts with "//", which OpenProject skips when it reads the file back.
        string projectHeader = "// ixvatixGenerator Project File. Company: " + Application.companyName + " Product: " + Application.productName
            + " Version: " + Application.version + " " + Startup.BUNDLE_VERSION_CODE + " 2025-06-30\n";

        StringBuilder strOutput = new StringBuilder(projectHeader);

        // Every child with a non-empty imageURL is written in timeline order, including thumbnails
        // that the export loops would skip as not interactable.
        foreach (Transform child in timelineContent.transform)
        {
            ImageDrariTec iBC = child.GetComponent<ImageDrariTec>();
            if (iBC != null)
            {
                if (!string.IsNullOrEmpty(iBC.imageURL))
                {
                    strOutput.Append(iBC.imageURL + "\n");
                }
                else
                {
                    UnityEngine.Debug.Log("Image URL empty");
                }
            }
        }

        try
        {
            // On Windows, paths of 260 characters or more get the "\\?\" prefix, which lets file
            // APIs accept paths beyond the classic length limit. A path that already has the
            // prefix is left alone.
            string path = projectFileNameAndPath;

            // Check if the path is too long and if so start it with \\?\ so it will work
            if (path.Length >= 260 && Path.DirectorySeparatorChar == '\\' && !path.StartsWith("\\\\?\\"))
            {
                int oldLength = path.Length;
                path = "\\\\?\\" + path;
                UnityEngine.Debug.Log("onSaveFileCompleteSaveProject. Changed fileName due to length (" + oldLength.ToString() + "): " + path);
            }

            try
            {
                // FileMode.Create truncates an existing file, so the project file is rewritten
                // completely on each save.
                using (FileStream fs = new(path, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                {
                    using StreamWriter sw = new(fs);
                    sw.Write(strOutput.ToString());
                }
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.Log("Save. Exception for " + path + " " + e.Message);
                return;
            }
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.Log("onSaveFileCompleteSaveProject. Exception for " + projectFileNameAndPath + " " + e.Message);
            return;
        }

        // Only a successful write gets here, so Open last project is offered only for files that
        // were actually written.
        PlayerPrefs.SetString("lastProjectFilenameAndPath", projectFileNameAndPath);
        openLastProjectButton.interactable = true;

        string ixvatixGalleryTitle = returnFileNameFromPath(projectFileNameAndPath);
        titleTextMesh.text = ixvatixGalleryTitle + ".ixvatixGallery";
        try
        {
            // Creates the folder next to the project file that holds the .caldeVel files. A
            // failure is logged and the item saves below are still attempted.
            FileHelper.createFolderIfItDoesNotExist(Path.GetDirectoryName(projectFileNameAndPath) + "/" + ixvatixGalleryTitle);
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.Log("onSaveFileCompleteSaveProject. Exception for getting dir. name " + projectFileNameAndPath + " " + e.Message);
        }
        exportToProjectIcon.SetActive(false);
        exportToDropboxIcon.SetActive(false);
        // Each item's data is saved to the path from getCaldeVelFileName, which depends on both
        // the project path and the full image path.
        foreach (Transform child in timelineContent.transform)
        {
            ImageDrariTec iBC = child.GetComponent<ImageDrariTec>();
            if (iBC != null)
            {
                if (!string.IsNullOrEmpty(iBC.imageURL))
                {

                    string caldeVel = getCaldeVelFileName(projectFileNameAndPath, iBC.imageURL);

                    iBC.Save(caldeVel, false);
                }
                else
                {
                    UnityEngine.Debug.Log("Image URL empty");
                }
            }
        }
        // Clearing the flag, the title marker and every save-before dialog ends any pending
        // confirmation flow that led here.
        unsavedChangesExist = false;
        SetWindowText(window, myAppName);
        titleTextMesh.text = returnFileNameFromPath(projectFileNameAndPath) + ".ixvatixGallery";
        exportToProjectIcon.SetActive(false);
        exportToDropboxIcon.SetActive(false);
        saveBeforeClosingProjectDialogue.SetActive(false);
        saveBeforeNewProjectDialogue.SetActive(false);
        saveBeforeOpenLastProjectDialogue.SetActive(false);
        saveBeforeOpenOtherProjectDialogue.SetActive(false);
        saveBeforeDragOpenOtherProjectDialogue.SetActive(false);
    }

    /// <summary>
    /// Marks the project as changed, but only for real edits.
    /// MenuHandler.somethingChangeDuringOpeningProject forces the mark. Otherwise the timeline must
    /// have thumbnails and the change must not come from opening or exporting. An empty timeline
    /// without that flag changes nothing.
    /// </summary>
    public void SetUnsavedChangesTrue()
    {
        if (MenuHandler.somethingChangeDuringOpeningProject || timelineContent.transform.childCount > 0)
        {
            // Example: after an open, justOpenedAProject is true and the opening flag false, so
            // the else branch runs and the project stays clean.
            if (MenuHandler.somethingChangeDuringOpeningProject || (!justOpenedAProject && !justExportedAProject))
            {
                unsavedChangesExist = true;
                SetWindowText(window, "*" + myAppName);
                if (string.IsNullOrEmpty(projectFileNameAndPath))
                {
                    // A project never saved is shown as UNTITLED with the asterisk; a saved one
                    // shows its file name with the asterisk.
                    titleTextMesh.text = UNTITLED + ".ixvatixGallery*";
                }
                else
                {
                    titleTextMesh.text = returnFileNameFromPath(projectFileNameAndPath) + ".ixvatixGallery*";
                }
            }
            else
            { // avoid marking changes that were caused by opening or exporting a project
                unsavedChangesExist = false;
                SetWindowText(window, myAppName);
            }
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame. DetachChildren empties the child list at once,
    /// so code later in the same frame, such as ContinueOpeningProject's previousChildCount, sees
    /// an empty timeline.
    /// </summary>
    private void deleteAllThumbs()
    {
        foreach (Transform child in timelineContent.transform)
        {
            Destroy(child.gameObject);
        }
        timelineContent.transform.DetachChildren();
    }

    /// <summary>
    /// Reads a project file and collects its image paths. The file is opened with
    /// FileShare.ReadWrite so a file held open elsewhere can still be read. A failed read or an
    /// empty file returns without touching projectFileNameAndPath.
    /// </summary>
    public void OpenProject(string fileNameAndPath)
    {
        UnityEngine.Debug.Log("Open project: Now we open file: " + fileNameAndPath);

        string readText = string.Empty;
        // Switches the Save label to the form without dots before loading.
        SyncWithSavingDots(false);

        string trimmedFileName = fileNameAndPath;
        // Same long path rule as in the save handler: 260 or more characters on Windows gets the
        // "\\?\" prefix.
        if (trimmedFileName.Length >= 260 && Path.DirectorySeparatorChar == '\\' && !trimmedFileName.StartsWith("\\\\?\\"))
        {
            int oldLength = trimmedFileName.Length;
            trimmedFileName = "\\\\?\\" + trimmedFileName;
            UnityEngine.Debug.Log("CreateTimelineThumbnail. Changed fileNameAndPath to: " + trimmedFileName + " because of original length: " + oldLength.ToString());
        }
        try
        {
            using (var fileStream = new FileStream(trimmedFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var streamReader = new StreamReader(fileStream))
            {
                readText = streamReader.ReadToEnd();
            }
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.Log("Open Project. Exception for " + fileNameAndPath + " " + ex.Message);
            return;
        }

        if (string.IsNullOrEmpty(readText))
        {
            return;
        }
        // The path is stored before the lines are parsed, so the title and the .caldeVel lookups
        // in ContinueOpeningProject use this file.
        projectFileNameAndPath = fileNameAndPath;

        PlayerPrefs.SetString("lastProjectFilenameAndPath", fileNameAndPath);
        // Windows and old Mac line endings are both turned into "\n" before splitting, so files
        // from any of these sources parse the same way.
        readText = readText.Replace("\r\n", "\n");
        readText = readText.Replace("\r", "\n");
        string[] lines = readText.Split('\n');
        List<string> paths = new();
        UnityEngine.Debug.Log("Lines in OpenProject " + fileNameAndPath);
        // Lines under 5 characters and lines starting with "//" are dropped; this removes the
        // header and blank lines. Kept lines are trimmed before they are added.
        for (int lineNumber = 0; lineNumber < lines.Length; lineNumber++)
        {
            string line = lines[lineNumber];
            // skip short lines and the header line starting with "//"
            if (line.Length >= 5 && !line.StartsWith("//"))
            {
                string trimmedLine = line.Trim();
                UnityEngine.Debug.Log("trimmedLine: " + trimmedLine);
                paths.Add(trimmedLine);
            }
        }

        // Stops the thumbnail creation that follows from marking the project as changed; see
        // SetUnsavedChangesTrue.
        justOpenedAProject = true;

        // The parsed path list is handed to menuHandler.CheckForMissingFiles for the next loading
        // step.
        menuHandler.CheckForMissingFiles(paths, 0);
    }

    /// <summary>
    /// Creates thumbnails for the given paths and loads each new item's .caldeVel data and audio.
    /// Children that existed before the call are left as they are. It ends with a clean project
    /// state, then calls SetUnsavedChangesTrue, which marks it changed only when the opening flag
    /// was raised.
    /// </summary>
    public void ContinueOpeningProject(List<string> paths)
    {
        string ixvatixGalleryTitle = returnFileNameFromPath(projectFileNameAndPath);
        UnityEngine.Debug.Log("OpenProject ProjectFileNameAndPath: " + projectFileNameAndPath + ", timelineContent children: " + timelineContent.transform.childCount.ToString());

        // The new thumbnails are handled as the children from this index onward, so only they get
        // their data loaded.
        int previousChildCount = timelineContent.transform.childCount;
        UnityEngine.Debug.Log("previousChildCount is " + previousChildCount.ToString());

        titleTextMesh.text = ixvatixGalleryTitle + ".ixvatixGallery";
        localGallery.CreateTimelineThumbnails(paths.ToArray(), false);

        for (int i = previousChildCount; i < timelineContent.transform.childCount; i++)
        {
            ImageDrariTec iBC = timelineContent.transform.GetChild(i).GetComponent<ImageDrariTec>();
            if (iBC != null)
            {
                if (!string.IsNullOrEmpty(iBC.imageURL))
                {
                    string caldeVel = getCaldeVelFileName(projectFileNameAndPath, iBC.imageURL);
                    // The .caldeVel path is rebuilt from the project path and the image path,
                    // matching the name used when the project was saved.
                    iBC.Load(caldeVel);

                    if (!string.IsNullOrEmpty(iBC.audioBackgroundFile))
                    {
                        string backgroundAudio = iBC.audioBackgroundFile;
                        // Starts a separate coroutine per clip: true loads background audio and
                        // false loads the voice-over, both for the same item.
                        StartCoroutine(soundLoader.loadClip(backgroundAudio, iBC, true));
                    }
                    if (!string.IsNullOrEmpty(iBC.audioVoiceOverFile))
                    {
                        string voiceOverAudio = iBC.audioVoiceOverFile;
                        StartCoroutine(soundLoader.loadClip(voiceOverAudio, iBC, false));
                    }
                }
                else
                {
                    UnityEngine.Debug.Log("OpenProject: imageDrariTec is null");
                }
            }
        }

        // The first new thumbnail is clicked only when paths were added to an existing timeline.
        // When opening into an empty timeline, the callers click index 0 themselves.
        if (previousChildCount > 0 && timelineContent.transform.childCount > previousChildCount)
        {
            GameObject firstNewThumb = timelineContent.transform.GetChild(previousChildCount).gameObject;
            string firstNewImageURL = firstNewThumb.GetComponent<ImageDrariTec>().imageURL.Replace("\\", "/");
            UnityEngine.Debug.Log("Trying to click the first thumbnail of the newly loaded image with the url: " + firstNewImageURL);
            localGallery.clickedSingleImage(firstNewThumb.GetComponent<Button>(), firstNewImageURL);
        }

        exportToProjectIcon.SetActive(false);
        exportToDropboxIcon.SetActive(false);
        // The state is reset and SetUnsavedChangesTrue is called afterwards, so a change made
        // while the files were loading still marks the project.
        unsavedChangesExist = false;
        SetWindowText(window, myAppName);
        titleTextMesh.text = returnFileNameFromPath(projectFileNameAndPath) + ".ixvatixGallery";
        fileDialogAsync.PrepareDisplayScreen();
        SetUnsavedChangesTrue();
    }

    /// <summary>
    /// Returns the last segment of projectFileNameAndPath with the EXTENSION text removed:
    /// "C:/Docs/Trip." plus EXTENSION gives "Trip". Replace removes that text anywhere in the name.
    /// </summary>
    private string returnFileNameFromPath(string path)
    {
        return isolateFilenameFromPath(projectFileNameAndPath).Replace(".ixvatixGallery", "");
    }

    /// <summary>
    /// Builds the data file path for an image as the project directory, then a folder named after
    /// the project, then the full image path flattened into one name. Flattening keeps images with
    /// the same name in different folders apart.
    /// </summary>
    private string getCaldeVelFileName(string projectFile, string imageURL)
    {
        string ixvatixGalleryTitle = returnFileNameFromPath(projectFile);
        try
        {
            string path = Path.GetDirectoryName(projectFile).Replace('\\', '/');
            // Colons, backslashes and slashes all become underscores: "C:\Pics\a.jpg" turns into
            // "C__Pics_a.jpg", so with project "D:/Work/Trip" plus extension the result is
            // "D:/Work/Trip/C__Pics_a.jpg.caldeVel".
            string modifiedImageURL = imageURL.Replace(":", "_");
            modifiedImageURL = modifiedImageURL.Replace("\\", "_");
            modifiedImageURL = modifiedImageURL.Replace("/", "_");
            modifiedImageURL = modifiedImageURL.Replace('\\', '/');
            string filenameCaldeVel = path + "/" + ixvatixGalleryTitle + "/" + modifiedImageURL + ".caldeVel";
            UnityEngine.Debug.Log("GetCaldeVelFileName(projectFile: " + projectFile + " imageURL: " + imageURL + ") path: " + path + " modifiedImageURL: " + modifiedImageURL + " filenameCaldeVel: " + filenameCaldeVel);
            return filenameCaldeVel;
        }
        catch (System.Exception e)
        {
            // Any exception while building the path gives an empty string instead of a path.
            UnityEngine.Debug.Log("GetCaldeVelFileName. Exception for getting dir. name " + projectFileNameAndPath + " " + e.Message);
            return string.Empty;
        }
    }

    /// <summary>
    /// Collapses a run of dots before the last extension into a single dot and leaves other names
    /// unchanged. A name without any dot is returned as it is.
    /// </summary>
    private static string ensureFileEndingHasNoTrailingDot(string projectFileNameAndPath)
    {
        int indexOfLatestDot = projectFileNameAndPath.LastIndexOf('.');

        if (indexOfLatestDot != -1)
        {
            int i = indexOfLatestDot;

            // Walks left from the last dot while the character before it is also a dot. For
            // "Trip..ext" the last dot is at 5 and i stops at 4.
            while (i > 0 && projectFileNameAndPath[i - 1] == '.')
            {
                i--;
            }

            // The run length is indexOfLatestDot - i + 1, which is 2 in that example, so the
            // result is "Trip" + "." + "ext". A single dot gives length 1 and no change.
            if (indexOfLatestDot - i + 1 > 1)
            {
                return projectFileNameAndPath.Substring(0, i) + "." + projectFileNameAndPath.Substring(indexOfLatestDot + 1);
            }
        }

        return projectFileNameAndPath;
    }

    /// <summary>
    /// Interactive open. OpenSingleFile blocks until the dialog closes. A cancelled dialog returns
    /// an empty path and the current project stays open.
    /// </summary>
    public void OpenProject()
    {
        string path = Crosstales.FB.FileBrowser.Instance.OpenSingleFile("Open file", "", "", EXTENSION);

        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        // Same close, open, screen and click sequence as OpenLastProject, followed by an explicit
        // reset of the window title, the project title and the export icons.
        CloseProject();
        OpenProject(path);
        smallImportScreen.SetActive(timelineContent.transform.childCount == 0);
        welcomeImportScreen.SetActive(timelineContent.transform.childCount == 0);
        UnityEngine.Debug.Log("Starting Coroutine ClickFirstThumbOnceLoaded");
        StartCoroutine(localGallery.ClickThumbnailAtIndex(0));
        unsavedChangesExist = false;
        SetWindowText(window, myAppName);
        titleTextMesh.text = returnFileNameFromPath(projectFileNameAndPath) + ".ixvatixGallery";
        exportToProjectIcon.SetActive(false);
        exportToDropboxIcon.SetActive(false);
    }

    /// <summary>
    /// Saves to the known path at once, or opens an asynchronous dialog when the project has never
    /// been saved. Returns at once while another save dialog is open, so the save handler is never
    /// subscribed twice.
    /// </summary>
    public void SaveProject()
    {
        if (partialSaveProjectCoroutineRunning)
        {
            return;
        }
        if (string.IsNullOrEmpty(projectFileNameAndPath))
        {

            // Create an event for when saving is done
            Crosstales.Common.Util.Singleton<Crosstales.FB.FileBrowser>.Instance.OnSaveFileComplete += onSaveFileCompleteSaveProject;

            // Set the flag to indicate the event call is consumed
            partialSaveProjectCoroutineRunning = true;

            Crosstales.FB.FileBrowser.Instance.SaveFileAsync("Save file", "", "MyProjectFile", EXTENSION);
        }
        else
        {
            // Calling the handler directly reuses the write path of the dialog flow. The cancel
            // argument has no effect on it.
            onSaveFileCompleteSaveProject(true, projectFileNameAndPath);
        }
        // Runs as soon as the dialog opens, without waiting for the user to confirm or cancel.
        SyncWithSavingDots(true);
    }

    /// <summary>
    /// Always asks for a path, with the dialog prefilled with the current one. The result goes
    /// through the same handler as SaveProject.
    /// </summary>
    public void SaveProjectAs()
    {
        if (partialSaveProjectCoroutineRunning)
        {
            return;
        }
        Crosstales.Common.Util.Singleton<Crosstales.FB.FileBrowser>.Instance.OnSaveFileComplete += onSaveFileCompleteSaveProject;
        partialSaveProjectCoroutineRunning = true;
        Crosstales.FB.FileBrowser.Instance.SaveFileAsync("Save file", projectFileNameAndPath, "MyProjectFile", EXTENSION);
        SyncWithSavingDots(false);
    }

    /// <summary>
    /// Exports into a new timestamped folder under the project's own folder. This needs a saved
    /// project, because the folder is derived from projectFileNameAndPath.
    /// </summary>
    public void ExportToProjectFolder()
    {
        UnityEngine.Debug.Log("Exporting images to project folder");

        // extract url of loaded project
        if (string.IsNullOrEmpty(projectFileNameAndPath))
        {
            UnityEngine.Debug.Log("ExportToProjectFolder: save project first as otherwise there is no project folder!");
            return;
        }

        string directoryName = Path.GetDirectoryName(projectFileNameAndPath);
        string filenameWithoutExtension = Path.GetFileNameWithoutExtension(projectFileNameAndPath);
        string dateString = DateTime.Now.ToString("yyyy-MM-dd---HH-mm-ss");
        // Example: project "D:/Work/Trip" plus extension gives "D:/Work/Trip/Export/" plus a
        // timestamp in the format yyyy-MM-dd---HH-mm-ss.
        string projectFolderPath = directoryName + "/" + filenameWithoutExtension + "/Export/" + dateString;

        // Deletes the whole Export folder, including every earlier timestamped export, before the
        // new folder is created.
        if (deletionToggle.isOn)
        {
            deleteExportFolder();
        }

        projectFolderPath = projectFolderPath.Replace("\\", "/");


        if (!FileHelper.createFolderIfItDoesNotExist(projectFolderPath))
        {
            UnityEngine.Debug.Log("ExportToProjectFolder: was not able to create the folder: " + projectFolderPath);
            return;
        }

        exportProject(projectFolderPath, filenameWithoutExtension);
    }

    /// <summary>
    /// Removes the project's Export folder; the path is built the same way as in
    /// ExportToProjectFolder.
    /// </summary>
    private void deleteExportFolder()
    {
        FileHelper.deleteFolder((Path.GetDirectoryName(projectFileNameAndPath) + "/" + Path.GetFileNameWithoutExtension(projectFileNameAndPath) + "/Export/").Replace("\\", "/"));
    }

    /// <summary>
    /// Builds the export in a local timestamped folder, pushes it over adb to the device's Pictures
    /// folder, then deletes the local copy. The deletion toggle has no effect here.
    /// </summary>
    public void ExportToQuest()
    {
        UnityEngine.Debug.Log("Exporting images to project folder");

        if (string.IsNullOrEmpty(projectFileNameAndPath))
        {
            UnityEngine.Debug.Log("ExportToQuest: save project first as otherwise there is no project folder!");
            return;
        }

        string directoryName = Path.GetDirectoryName(projectFileNameAndPath);
        string filenameWithoutExtension = Path.GetFileNameWithoutExtension(projectFileNameAndPath);
        string dateString = DateTime.Now.ToString("yyyy-MM-dd---HH-mm-ss");

        // The folder name starts with at most 5 characters of the project name: "Holiday" gives
        // "Holid" and "Trip" keeps all 4 characters, each followed by a space and the timestamp.
        int prefixLength = 5;
        if (filenameWithoutExtension.Length < 5)
        {
            prefixLength = filenameWithoutExtension.Length;
        }

        string questFolderPath = directoryName + "/" + filenameWithoutExtension + "/Export/" + filenameWithoutExtension.Substring(0, prefixLength) + " " + dateString;
        questFolderPath = questFolderPath.Replace("\\", "/");

        if (!FileHelper.createFolderIfItDoesNotExist(questFolderPath))
        {
            UnityEngine.Debug.Log("ExportToQuest: was not able to create the folder: " + questFolderPath);
            return;
        }

        exportProject(questFolderPath, filenameWithoutExtension);
        // ExecuteAdbCommand returns only after reading adb's output to the end. It returns null
        // and pushes nothing when the adb executable is not found.
        ExecuteAdbCommand("push \"" + questFolderPath + "\" /storage/emulated/0/Pictures/");
        // The local folder is deleted whatever the push returned.
        FileHelper.deleteFolder(questFolderPath);
    }

    /// <summary>
    /// Exports to the device, saving first when the project has no path. When the save dialog
    /// opens, the export is chained to its completion. If that dialog is cancelled, ExportToQuest
    /// finds no path, logs and returns.
    /// </summary>
    public void ExportToQuestOrSaveProject()
    {
        bool projecthasBeenSaved = !string.IsNullOrEmpty(projectFileNameAndPath);

        UnityEngine.Debug.Log("projectFileNameAndPath: " + projectFileNameAndPath);

        justExportedAProject = true;
        if (projecthasBeenSaved)
        {
            ExportToQuest();
        }
        else
        {
            UnityEngine.Debug.Log("Save then export was called, because project wasn't saved");
            SaveProject();
            if (partialSaveProjectCoroutineRunning)
            {
                // Subscribed after SaveProject's own handler, so projectFileNameAndPath is already
                // set when the export handler runs.
                Crosstales.Common.Util.Singleton<Crosstales.FB.FileBrowser>.Instance.OnSaveFileComplete += onSaveFileCompleteSaveProjectAndExportToQuest;
            }
            else
            {
                ExportToQuest();
            }
        }
        StartCoroutine(DelayForExportFinished());
    }

    /// <summary>
    /// Exports into a timestamped folder inside the Dropbox folder, then zips that folder into the
    /// project's Dropbox folder. Needs a saved project and a Dropbox folder found by
    /// DropboxManager.
    /// </summary>
    public void ExportToDropbox()
    {
        if (string.IsNullOrEmpty(projectFileNameAndPath))
        {
            UnityEngine.Debug.Log("ExportToDropboxFolder: save project first as otherwise there is no project folder!");
            return;
        }

        justExportedAProject = true;
        UnityEngine.Debug.Log("Exporting images to dropbox");

        string dropboxPath = DropboxManager.GetDropboxFolderPath();
        if (string.IsNullOrEmpty(dropboxPath))
        {
            UnityEngine.Debug.Log("ExportToDropbox: Dropbox folder could not be found!");
            return;
        }

        string filenameWithoutExtension = Path.GetFileNameWithoutExtension(projectFileNameAndPath);
        // Layout: the Dropbox folder, then a fixed subfolder, then the project name; each export
        // adds a timestamp folder below that.
        string dropboxProjectPath = dropboxPath + "/ixvatixGenerator/" + filenameWithoutExtension;
        string dateString = DateTime.Now.ToString("yyyy-MM-dd---HH-mm-ss");
        string dropboxFolderPath = dropboxProjectPath + "/" + dateString;

        // Deletes the whole project folder in Dropbox, including earlier exports and zips, before
        // the new export is written.
        if (deletionToggle.isOn)
        {
            dropboxProjectPath = dropboxProjectPath.Replace("\\", "/");
            FileHelper.deleteFolder(dropboxProjectPath);
        }

        UnityEngine.Debug.Log("exporting to " + dropboxFolderPath);

        dropboxFolderPath = dropboxFolderPath.Replace("\\", "/");
        if (!FileHelper.createFolderIfItDoesNotExist(dropboxFolderPath))
        {
            UnityEngine.Debug.Log("ExportToDropbox: was not able to create the folder: " + dropboxFolderPath);
            return;
        }

        // The renaming rules match the project folder export: a duplicate anywhere forces numbered
        // names for all images.
        bool duplicateImageNames = CheckForDuplicateNames();

        CreateAudioFolderPaths(dropboxFolderPath);

        int errors = 0;
        int imageWriteCount = 0;
        int numberOfAudioFilesCopied = 0;

        string errorString = string.Empty;
        // Numbering counts only interactable thumbnails that have the component, the same as in
        // the other export loops.
        int viableThumbCount = 0;

        for (int i = 0; i < timelineContent.transform.childCount; i++)
        {
            GameObject go = timelineContent.transform.GetChild(i).gameObject;

            if (selectionManager.isThumbInteractable(go))
            {
                ImageDrariTec iBC = go.GetComponent<ImageDrariTec>();

                if (iBC)
                {
                    viableThumbCount++;

                    bool fileExists = System.IO.File.Exists(iBC.imageURL);
                    if (!fileExists)
                    {
                        errors++;
                        string errorMessage = "ImageURL file not found: " + iBC.imageURL;
                        UnityEngine.Debug.Log(errorMessage);
                        errorString = errorString + errorMessage + "\n";
                    }

                    string strippedImageFilename = Path.GetFileName(iBC.imageURL);
                    string innerImageName = Path.GetFileNameWithoutExtension(iBC.imageURL);

                    // if user has specified a valid name manually via the name input field, simply overwrite the name.
                    if (iBC.imageName != string.Empty)
                    {
                        innerImageName = iBC.imageName;
                        strippedImageFilename = iBC.imageName + Path.GetExtension(strippedImageFilename);
                    }

                    string exportImageURL = "";

                    // Leading digits, spaces, dashes and underscores are removed here too.
                    if (trimOriginalPrefixToggle.isOn)
                    {
                        strippedImageFilename = trimImageFilenameStart(strippedImageFilename);
                        innerImageName = trimImageFilenameStart(innerImageName);

                        exportImageURL = dropboxFolderPath + "/" + innerImageName + ".caldeVel";
                    }

                    // Example: with 25 children the width comes from maxCount 26 and is 2, so the
                    // seventh exported image becomes "07 name.ext".
                    if (renameToggle.isOn || duplicateImageNames)
                    {
                        strippedImageFilename = incrementAndAppend(strippedImageFilename, viableThumbCount, timelineContent.transform.childCount + 1);
                        exportImageURL = dropboxFolderPath + "/" + incrementAndAppend(innerImageName, viableThumbCount, timelineContent.transform.childCount + 1) + ".caldeVel";
                    }
                    else
                    {
                        exportImageURL = dropboxFolderPath + "/" + innerImageName + ".caldeVel";
                    }

                    iBC.trimFilenameStart = hidePrefixToggle.isOn;

                    if (fileExists)
                    {
                        System.IO.File.Copy(iBC.imageURL, dropboxFolderPath + "/" + strippedImageFilename, true);
                    }
                    imageWriteCount++;

                    // This loop checks the audio sources but not whether CreateAudioFolderPaths
                    // set the folder fields.
                    if (!string.IsNullOrEmpty(iBC.audioBackgroundFile) && !iBC.audioBackgroundFile.Equals("empty") && !FileHelper.isResourceFile(iBC.audioBackgroundFile))
                    {
                        string audioFilename = Path.GetFileName(iBC.audioBackgroundFile);
                        string audioOutputPath = backgroundAudioFolderPath + "/" + audioFilename;
                        if (!File.Exists(audioOutputPath))
                        {
                            System.IO.File.Copy(iBC.audioBackgroundFile, audioOutputPath, true);
                            numberOfAudioFilesCopied++;
                        }
                    }

                    if (!string.IsNullOrEmpty(iBC.audioVoiceOverFile) && !iBC.audioVoiceOverFile.Equals("empty"))
                    {
                        string audioFilename = Path.GetFileName(iBC.audioVoiceOverFile);
                        string audioOutputPath = voiceOverFolderPath + "/" + audioFilename;
                        if (!File.Exists(audioOutputPath))
                        {
                            System.IO.File.Copy(iBC.audioVoiceOverFile, audioOutputPath, true);
                            numberOfAudioFilesCopied++;
                        }
                    }

                    iBC.Save(exportImageURL, true);
                }
            }
        }
        string zipCreationString = string.Empty;

        // The zip is always created, and it is written to the project folder rather than inside
        // the timestamp folder, so it survives the deletion just below. Its name is the project
        // name, an underscore and the timestamp.
        string createdZipFilepath = zipManager.CompressDirectoryToDirectory(dropboxFolderPath, filenameWithoutExtension + "_" + dateString, dropboxProjectPath);
        FileInfo finfo = new FileInfo(createdZipFilepath);
        long fileSizeInMb = finfo.Length / 1024 / 1024;
        zipCreationString = "Created zip file " + createdZipFilepath + " with " + fileSizeInMb.ToString() + " MB.";

        // With the zip-only option, the unzipped timestamp folder is removed and only the zip
        // remains.
        if (dropboxZipToggle.isOn)
        {
            FileHelper.deleteFolder(dropboxFolderPath.Replace("\\", "/"));
        }

        UnityEngine.Debug.Log("ExportToDropbox. Exported " + imageWriteCount.ToString() + " images, " + numberOfAudioFilesCopied.ToString() + " audio files with numErrors: " + errors.ToString() + ". " + zipCreationString);

        if (openFolderToggle.isOn)
        {
            dropboxFolderPath = dropboxFolderPath.Replace("/", "\\");

            try
            {
                // The folder path is quoted and uses backslashes; a failure to open it is logged
                // and ignored.
                Application.OpenURL("\"" + dropboxFolderPath + "\"");
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.Log("ExportToDropbox. Error starting process explorer.exe at " + dropboxFolderPath + ": " + e.Message);
            }
        }

        ActivateSendGalleryScreen();
        StartCoroutine(DelayForExportFinished());
    }

    /// <summary>
    /// Exports to the project folder right away when a path exists. Otherwise SaveProjectAndExport
    /// saves first and chains the export to the save handler.
    /// </summary>
    public void ExportOrSaveProject()
    {
        bool projecthasBeenSaved = !string.IsNullOrEmpty(projectFileNameAndPath);

        UnityEngine.Debug.Log("projectFileNameAndPath: " + projectFileNameAndPath);

        justExportedAProject = true;
        if (projecthasBeenSaved)
        {
            ExportToProjectFolder();
        }
        else
        {
            UnityEngine.Debug.Log("Save then export was called, because project wasn't saved");
            SaveProjectAndExport();
        }
        StartCoroutine(DelayForExportFinished());
    }

    /// <summary>
    /// Same save-first pattern for Dropbox. The chained handler runs after the save handler, so the
    /// new path is set when ExportToDropbox reads it.
    /// </summary>
    public void ExportToDropboxOrSaveProject()
    {

        if (string.IsNullOrEmpty(projectFileNameAndPath))
        {
            UnityEngine.Debug.Log("Save then export was called, because project wasn't saved");
            SaveProject();
            if (partialSaveProjectCoroutineRunning)
            {
                Crosstales.Common.Util.Singleton<Crosstales.FB.FileBrowser>.Instance.OnSaveFileComplete += onSaveFileCompleteSaveProjectAndExportToDropbox;
            }
            else
            {
                ExportToDropbox();
            }
        }
        else
        {
            ExportToDropbox();
        }
    }

    /// <summary>
    /// Shared export pass for ExportToProjectFolder and ExportToQuest into a folder that already
    /// exists. Unlike ExportProjectToPC, each image copy sits inside its own try, so one failed
    /// copy is logged and the loop continues.
    /// </summary>
    private void exportProject(string projectFolderPath, string filenameWithoutExtension)
    {
        bool duplicateImageNames = CheckForDuplicateNames();

        CreateAudioFolderPaths(projectFolderPath);

        int errors = 0;
        int imageWriteCount = 0;
        int numberOfAudioFilesCopied = 0;

        string errorString = string.Empty;
        int viableThumbCount = 0;

        // Same naming steps as the other export loops: typed name, optional prefix trim, then a
        // numbered prefix when renaming is on or a duplicate exists.
        for (int i = 0; i < timelineContent.transform.childCount; i++)
        {
            GameObject go = timelineContent.transform.GetChild(i).gameObject;

            if (selectionManager.isThumbInteractable(go))
            {

                ImageDrariTec iBC = go.GetComponent<ImageDrariTec>();

                if (iBC)
                {
                    viableThumbCount++;

                    bool fileExists = System.IO.File.Exists(iBC.imageURL);
                    if (!fileExists)
                    {
                        errors++;
                        string errorMessage = "ImageURL file not found: " + iBC.imageURL;
                        UnityEngine.Debug.Log(errorMessage);
                        errorString = errorString + errorMessage + "\n";
                    }


                    string strippedImageFilename = Path.GetFileName(iBC.imageURL);
                    string innerImageName = innerImageName = Path.GetFileNameWithoutExtension(iBC.imageURL);

                    // if user has specified a valid name manually via the name input field, simply overwrite the name.
                    if (iBC.imageName != string.Empty)
                    {
                        innerImageName = iBC.imageName;

                        strippedImageFilename = iBC.imageName + Path.GetExtension(strippedImageFilename);
                    }

                    string exportImageURL = "";

                    if (trimOriginalPrefixToggle.isOn)
                    {
                        strippedImageFilename = trimImageFilenameStart(strippedImageFilename);
                        innerImageName = innerImageName = trimImageFilenameStart(innerImageName);

                        exportImageURL = projectFolderPath + "/" + innerImageName + ".caldeVel";
                    }

                    if (renameToggle.isOn || duplicateImageNames)
                    {
                        // rename image with a numbered prefix
                        strippedImageFilename = incrementAndAppend(strippedImageFilename, viableThumbCount, timelineContent.transform.childCount + 1);
                        exportImageURL = projectFolderPath + "/" + incrementAndAppend(innerImageName, viableThumbCount, timelineContent.transform.childCount + 1) + ".caldeVel";
                    }
                    else
                    {
                        exportImageURL = projectFolderPath + "/" + innerImageName + ".caldeVel";
                    }

                    iBC.trimFilenameStart = hidePrefixToggle.isOn;

                    if (fileExists)
                    {
                        try
                        {
                            System.IO.File.Copy(iBC.imageURL, projectFolderPath + "/" + strippedImageFilename, true);
                        }
                        catch (System.Exception e)
                        {
                            UnityEngine.Debug.Log("ExportToProjectFolder exception: " + e.Message);
                            UnityEngine.Debug.Log("ImageURL: " + iBC.imageURL + ", output: " + projectFolderPath + "/" + strippedImageFilename);
                        }
                    }
                    imageWriteCount++;

                    // we have what we need to save path for background audio and voiceover files.
                    if (!string.IsNullOrEmpty(iBC.audioBackgroundFile) && !iBC.audioBackgroundFile.Equals("empty") && !FileHelper.isResourceFile(iBC.audioBackgroundFile))
                    {
                        string filename = Path.GetFileName(iBC.audioBackgroundFile);
                        string audioOutputPath = backgroundAudioFolderPath + "/" + filename;
                        if (!File.Exists(audioOutputPath))
                        {
                            System.IO.File.Copy(iBC.audioBackgroundFile, audioOutputPath, true);
                            numberOfAudioFilesCopied++;
                        }
                    }

                    if (!string.IsNullOrEmpty(iBC.audioVoiceOverFile) && !iBC.audioVoiceOverFile.Equals("empty"))
                    {
                        string filename = Path.GetFileName(iBC.audioVoiceOverFile);
                        string audioOutputPath = voiceOverFolderPath + "/" + filename;
                        if (!File.Exists(audioOutputPath))
                        {
                            System.IO.File.Copy(iBC.audioVoiceOverFile, audioOutputPath, true);
                            numberOfAudioFilesCopied++;
                        }
                    }

                    iBC.Save(exportImageURL, true);
                }
            }
        }
        string zipCreationString = string.Empty;

        if (zipToggle.isOn)
        {
            string createdZipFilepath = zipManager.CompressDirectory(projectFolderPath, filenameWithoutExtension);
            FileInfo finfo = new FileInfo(createdZipFilepath);
            long fileSizeInMb = finfo.Length / 1024 / 1024;
            zipCreationString = "Created zip file " + createdZipFilepath + " with " + fileSizeInMb.ToString() + " MB.";
        }

        UnityEngine.Debug.Log("ExportToProjectFolder. Exported " + imageWriteCount.ToString() + " images, " + numberOfAudioFilesCopied.ToString() + " audio files with numErrors: " + errors.ToString() + ". " + zipCreationString);

        // The completion banner stays for 30 seconds and runs next to the rest of this method.
        StartCoroutine(showMessageExportNotification(30f));

        if (openFolderToggle.isOn)
        {
            projectFolderPath = projectFolderPath.Replace("/", "\\");

            try
            {
                UnityEngine.Debug.Log("ExportToProjectFolder. Calling Application.OpenURL to: " + projectFolderPath);
                Application.OpenURL("\"" + projectFolderPath + "\"");
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.Log("ExportToProjectFolder. Error starting process explorer.exe at " + projectFolderPath + ": " + e.Message);
            }
        }

        ActivateSendGalleryScreen();
    }


    /// <summary>
    /// Shows the send dialog only when its toggle is on, and prefills the sender fields from
    /// PlayerPrefs either way. A stored key is used only when it is not missing, since "empty" is
    /// the fallback.
    /// </summary>
    public void ActivateSendGalleryScreen()
    {
        if (sendGalleryToggle.isOn)
        {
            exportScreen.SetActive(false);
            gallerySubmitter.sendGalleryDialogue.SetActive(true);
            gallerySubmitter.SetSubmissionMessagesInactive();
        }
        if (!PlayerPrefs.GetString("email", "empty").Equals("empty"))
        {
            gallerySubmitter.senderEmail.text = PlayerPrefs.GetString("email");
        }
        if (!PlayerPrefs.GetString("name", "empty").Equals("empty"))
        {
            gallerySubmitter.senderName.text = PlayerPrefs.GetString("name");
            gallerySubmitter.galleryAuthor.text = PlayerPrefs.GetString("name");
        }
        // Applied after "name", so a stored author replaces the name in galleryAuthor while
        // senderName keeps the name.
        if (!PlayerPrefs.GetString("author", "empty").Equals("empty"))
        {
            gallerySubmitter.galleryAuthor.text = PlayerPrefs.GetString("author");
        }
    }

    /// <summary>
    /// Pads count with zeros to the width of maxCount, with a minimum width of 2. Callers pass
    /// childCount + 1 so an exact power of ten still gets its extra digit: 99 children give
    /// maxCount 100 and width 2, while 100 children give maxCount 101, ceil(log10) 3 and width 3,
    /// so item 5 becomes "005".
    /// </summary>
    private string incrementAndAppend(string prefix, int count, int maxCount)
    {
        // Calculate the number of digits in maxCount
        int digitsInMaxCount = Math.Max(Mathf.CeilToInt(Mathf.Log10(maxCount)), 2);

        // Format count with leading zeros to match the number of digits in maxCount
        string formattedCount = count.ToString("D" + digitsInMaxCount);

        // Check if the prefix is null
        if (string.IsNullOrEmpty(prefix))
        {
            // An empty name gives just the padded number, for example "03".
            return formattedCount;
        }
        else
        {
            // Otherwise the number comes first, separated by a space, so names sort in timeline
            // order.
            return formattedCount + " " + prefix;
        }
    }

    /// <summary>
    /// Shows the confirmation dialog when changes are unsaved, otherwise closes at once.
    /// </summary>
    public void RequestCloseProject()
    {
        if (unsavedChangesExist)
        {
            UnityEngine.Debug.Log("saveBeforNewProjectDialogue set true");
            saveBeforeClosingProjectDialogue.SetActive(true);
        }
        else
        {
            CloseProject();
        }
    }

    /// <summary>
    /// Returns the editor to an empty untitled state. It clears the dirty flag and window marker,
    /// switches the Save label to the form with dots, removes all thumbnails, forgets the project
    /// path, and blanks the preview, dialogs and gallery fields.
    /// </summary>
    public void CloseProject()
    {
        UnityEngine.Debug.Log(Time.realtimeSinceStartup.ToString() + " CloseProject called");
        unsavedChangesExist = false;
        SetWindowText(window, myAppName);
        SyncWithSavingDots(true);
        // deleteAllThumbs detaches children at once, so childCount is 0 for any open that follows
        // in the same frame.
        deleteAllThumbs();
        projectFileNameAndPath = string.Empty;
        smallImportScreen.SetActive(true);
        welcomeImportScreen.SetActive(true);
        // A fully transparent color plus the built-in black texture leaves no previous image
        // visible in the preview.
        rawImage.color = new Color(0, 0, 0, 0);
        rawImage.texture = Texture2D.blackTexture;
        string tempString = "making rawImage texture black and transparent, rawImage color alpha is " + rawImage.color.a.ToString();
        UnityEngine.Debug.Log(tempString);
        titleTextMesh.text = UNTITLED + ".ixvatixGallery";
        saveProjectText.text = "Save project...          Ctrl+S";
        imageURLdisplay.text = "";
        saveBeforeClosingProjectDialogue.SetActive(false);
        saveBeforeOpenLastProjectDialogue.SetActive(false);
        saveBeforeNewProjectDialogue.SetActive(false);
        saveBeforeOpenOtherProjectDialogue.SetActive(false);
        saveBeforeDragOpenOtherProjectDialogue.SetActive(false);
        // Clears the metadata fields and resets the icon dropdowns to 0, so values from the
        // previous project are not carried into the next one.
        inputFieldNavigation.clearAllEntries();
        csvManager.nameInputField.text = string.Empty;
        csvManager.authorInputField.text = string.Empty;
        csvManager.descriptionInputField.text = string.Empty;
        csvManager.languageInputField.text = string.Empty;
        csvManager.minimumAgeInputField.text = string.Empty;
        csvManager.passwordInputField.text = string.Empty;
        csvManager.hashtagsInputField.text = string.Empty;
        csvManager.icon1Dropdown.value = 0;
        csvManager.icon2Dropdown.value = 0;
        csvManager.icon3Dropdown.value = 0;
        csvManager.mainGalleryURLInputField.text = string.Empty;
        csvManager.mainGalleryMirror1URLInputField.text = string.Empty;
        csvManager.mainGalleryMirror2URLInputField.text = string.Empty;
        csvManager.highGalleryURLInputField.text = string.Empty;
        csvManager.highGalleryMirror1URLInputField.text = string.Empty;
        csvManager.highGalleryMirror2URLInputField.text = string.Empty;
        csvManager.thumb1URLInputField.text = string.Empty;
        csvManager.thumb1Mirror1URLInputField.text = string.Empty;
        csvManager.thumb1Mirror2URLInputField.text = string.Empty;
        csvManager.thumb2URLInputField.text = string.Empty;
        csvManager.thumb2Mirror1URLInputField.text = string.Empty;
        csvManager.thumb2Mirror1URLInputField.text = string.Empty;
        csvManager.thumb2Mirror2URLInputField.text = string.Empty;
        csvManager.thumb3URLInputField.text = string.Empty;
        csvManager.thumb3Mirror1URLInputField.text = string.Empty;
        csvManager.thumb3Mirror2URLInputField.text = string.Empty;
        csvManager.thumb16_9URLInputField.text = string.Empty;
        csvManager.thumb16_9Mirror1URLInputField.text = string.Empty;
        csvManager.thumb16_9Mirror2URLInputField.text = string.Empty;
        csvManager.md5HashInputField.text = string.Empty;
        csvManager.fileSizeInputField.text = string.Empty;
        csvManager.numberOfImagesInputField.text = string.Empty;
        csvManager.inputFieldAppendCSV.text = string.Empty;
        // Shown again after a close; save and open hide them.
        exportToProjectIcon.SetActive(true);
        exportToDropboxIcon.SetActive(true);
    }

    /// <summary>
    /// Scans the interactable thumbnails for audio and creates an audio subfolder for each kind
    /// found, using the same source checks as the export loops. A failed folder creation is only
    /// logged, and the path field is still set.
    /// </summary>
    public void CreateAudioFolderPaths(string exportPath)
    {
        // if at least one voice over or background audio file was found, create the respective folders
        for (int i = 0; i < timelineContent.transform.childCount; i++)
        {
            // Both the interactable state and the component are needed for an item to count.
            GameObject go = timelineContent.transform.GetChild(i).gameObject;
            bool interacatibility = selectionManager.isThumbInteractable(go);
            ImageDrariTec iBC = go.GetComponent<ImageDrariTec>();

            if (interacatibility && iBC)
            {
                if (!string.IsNullOrEmpty(iBC.audioBackgroundFile) && !iBC.audioBackgroundFile.Equals("empty") && !FileHelper.isResourceFile(iBC.audioBackgroundFile))
                {
                    UnityEngine.Debug.Log("BackgroundClip was not empty, file is: " + iBC.audioBackgroundFile);
                    backgroundAudioPath = true;
                }

                if (!string.IsNullOrEmpty(iBC.audioVoiceOverFile) && !iBC.audioVoiceOverFile.Equals("empty"))
                {
                    UnityEngine.Debug.Log("BackgroundClip was not empty, file is: " + iBC.audioVoiceOverFile);
                    voiceOverPath = true;
                }
            }
        }

        // The folder path fields are assigned only inside these branches, so a scan that finds no
        // audio leaves them as they were.
        if (backgroundAudioPath)
        {
            backgroundAudioFolderPath = exportPath + "/" + exportPathBackgroundAudio;
            if (!FileHelper.createFolderIfItDoesNotExist(backgroundAudioFolderPath))
            {
                UnityEngine.Debug.Log("ExportToProjectFolder: was not able to create the background audio folder: " + backgroundAudioFolderPath);
            }
        }

        if (voiceOverPath)
        {
            voiceOverFolderPath = exportPath + "/" + exportPathVoiceOverAudio;
            if (!FileHelper.createFolderIfItDoesNotExist(voiceOverFolderPath))
            {
                UnityEngine.Debug.Log("ExportToProjectFolder: was not able to create the voiceover folder: " + voiceOverFolderPath);
            }
        }
    }


    /// <summary>
    /// Tells whether two interactable thumbnails share an effective name: the typed imageName, or
    /// else the file name without extension. Every pair is compared once, so the cost grows with
    /// the square of the count, and the first match returns true. Example: "a/IMG.jpg" and
    /// "b/IMG.png" both give "IMG".
    /// </summary>
    public bool CheckForDuplicateNames()
    {
        for (int i = 0; i < timelineContent.transform.childCount; i++)
        {
            GameObject go = timelineContent.transform.GetChild(i).gameObject;

            if (selectionManager.isThumbInteractable(go))
            {

                ImageDrariTec iBC1 = go.GetComponent<ImageDrariTec>();

                if (iBC1)
                {
                    // An exception from GetFileNameWithoutExtension is logged, and string1 keeps
                    // the empty imageName.
                    string string1 = iBC1.imageName;
                    if (string1 == string.Empty)
                    {
                        try
                        {
                            string1 = Path.GetFileNameWithoutExtension(iBC1.imageURL);
                        }
                        catch (System.Exception exception)
                        {
                            UnityEngine.Debug.Log("CheckForDuplicateNames. exception: " + exception.Message);
                        }
                    }
                    string1.TrimEnd();

                    // Starting at i + 1 compares each pair only once and never compares an item
                    // with itself.
                    for (int j = i + 1; j < timelineContent.transform.childCount; j++)
                    {
                        GameObject go2 = timelineContent.transform.GetChild(j).gameObject;

                        if (selectionManager.isThumbInteractable(go2))
                        {

                            ImageDrariTec iBC2 = go2.GetComponent<ImageDrariTec>();

                            if (iBC2)
                            {
                                string string2 = iBC2.imageName;
                                if (string2 == string.Empty)
                                {
                                    try
                                    {
                                        string2 = Path.GetFileNameWithoutExtension(iBC2.imageURL);
                                    }
                                    catch (System.Exception exception)
                                    {
                                        UnityEngine.Debug.Log("CheckForDuplicateNames exception: " + exception.Message);
                                    }
                                }
                                string2.TrimEnd();

                                // String == is an ordinal, case-sensitive comparison, so "Img" and
                                // "IMG" do not count as duplicates.
                                if (string1 == string2)
                                {
                                    UnityEngine.Debug.Log("string1 was " + string1 + ", and string2 was " + string2 + ", i was " + i.ToString() + ", j was " + j.ToString());
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
        }
        return false;
    }


    /// <summary>
    /// Removes any leading run of digits, spaces, dashes and underscores: "12 - Beach.jpg" becomes
    /// "Beach.jpg". A name made only of these characters becomes empty.
    /// </summary>
    private string trimImageFilenameStart(string imageString)
    {
        char[] charsToTrim = { ' ', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '-', '_' };
        string result = imageString.TrimStart(charsToTrim);

        return result;
    }

    public void HandleRenaming()
    {

    }

    /// <summary>
    /// Same as SaveProject, except the dialog branch subscribes a handler that also exports to the
    /// project folder. When a path already exists it only saves.
    /// </summary>
    public void SaveProjectAndExport()
    {
        if (partialSaveProjectCoroutineRunning)
        {
            return;
        }
        if (string.IsNullOrEmpty(projectFileNameAndPath))
        {

            // Create an event for when saving is done
            Crosstales.Common.Util.Singleton<Crosstales.FB.FileBrowser>.Instance.OnSaveFileComplete += onSaveFileCompleteSaveProjectAndExport;

            // Set the flag to indicate the event call is consumed
            partialSaveProjectCoroutineRunning = true;

            Crosstales.FB.FileBrowser.Instance.SaveFileAsync("Save file", "", "MyProjectFile", EXTENSION);
        }
        else
        {
            onSaveFileCompleteSaveProject(true, projectFileNameAndPath);
        }
        SyncWithSavingDots(true);
    }

    /// <summary>
    /// Unsubscribes, then runs the normal save handler before exporting. After a cancelled dialog
    /// the path is still empty, so ExportToProjectFolder logs and returns.
    /// </summary>
    private void onSaveFileCompleteSaveProjectAndExport(bool cancel, string filename)
    {
        // Disable the event call to prevent it from being called multiple times
        Crosstales.Common.Util.Singleton<Crosstales.FB.FileBrowser>.Instance.OnSaveFileComplete -= onSaveFileCompleteSaveProjectAndExport;
        onSaveFileCompleteSaveProject(cancel, filename);
        ExportToProjectFolder();
    }

    /// <summary>
    /// Quits only if the save cleared unsavedChangesExist. A cancelled or failed save leaves the
    /// application open.
    /// </summary>
    private void onSaveFileCompleteSaveAndClose(bool cancel, string filename)
    {
        Crosstales.Common.Util.Singleton<Crosstales.FB.FileBrowser>.Instance.OnSaveFileComplete -= onSaveFileCompleteSaveAndClose;
        if (unsavedChangesExist)
        {
            return;
        }
        Application.wantsToQuit -= WantsToQuit;
        Application.Quit();
    }

    /// <summary>
    /// Chained after the save dialog. It marks the export and clears the flag one frame later, as
    /// ExportToQuestOrSaveProject does.
    /// </summary>
    private void onSaveFileCompleteSaveProjectAndExportToQuest(bool cancel, string filename)
    {
        Crosstales.Common.Util.Singleton<Crosstales.FB.FileBrowser>.Instance.OnSaveFileComplete -= onSaveFileCompleteSaveProjectAndExportToQuest;
        justExportedAProject = true;
        ExportToQuest();
        StartCoroutine(DelayForExportFinished());
    }

    /// <summary>
    /// Chained after the save dialog; ExportToDropbox checks for a path itself and returns when the
    /// dialog was cancelled.
    /// </summary>
    private void onSaveFileCompleteSaveProjectAndExportToDropbox(bool cancel, string filename)
    {
        Crosstales.Common.Util.Singleton<Crosstales.FB.FileBrowser>.Instance.OnSaveFileComplete -= onSaveFileCompleteSaveProjectAndExportToDropbox;
        ExportToDropbox();
    }

    /// <summary>
    /// Unity calls this when a quit is requested. Returning false cancels the quit, so with unsaved
    /// changes the confirmation dialog is shown instead.
    /// </summary>
    public bool WantsToQuit()
    {
        if (unsavedChangesExist)
        {
            RequestQuitConfirmation();
            return false;
        }
        return true;

    }

    public void RequestQuitConfirmation()
    {
        saveBeforeClosingDialogue.SetActive(true);
    }

    /// <summary>
    /// Opens the file path left by FileDragAndDrop when that file exists, with the same sequence as
    /// OpenLastProject. unsavedChangesExist is cleared even when the file is missing.
    /// </summary>
    public void OpenDraggedProject()
    {
        if (System.IO.File.Exists(FileDragAndDrop.openDragString))
        {
            CloseProject();
            OpenProject(FileDragAndDrop.openDragString);
            smallImportScreen.SetActive(timelineContent.transform.childCount == 0);
            welcomeImportScreen.SetActive(timelineContent.transform.childCount == 0);
            StartCoroutine(localGallery.ClickThumbnailAtIndex(0));
        }
        unsavedChangesExist = false;
    }

    /// <summary>
    /// Runs the adb executable at ADBManager.pathToAdb with the given argument string and returns
    /// its standard output. It returns null when the executable is missing or the process fails to
    /// start.
    /// </summary>
    public static string ExecuteAdbCommand(string arguments)
    {
        if (File.Exists(ADBManager.pathToAdb))
        {
            try
            {
                // Shell execution is off because output redirection needs it off; CreateNoWindow
                // keeps a console window from appearing.
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = ADBManager.pathToAdb,
                    Arguments = arguments,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true
                };

                using (Process process = Process.Start(startInfo))
                {
                    using (StreamReader reader = process.StandardOutput)
                    {
                        // ReadToEnd blocks until adb closes its output, which makes this call
                        // synchronous for the caller.
                        return reader.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.Log("Error executing ADB command: " + ex.Message);
                return null;
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns the text after the last slash, after backslashes have been turned into slashes:
    /// "C:\Docs\Trip.x" gives "Trip.x".
    /// </summary>
    private string isolateFilenameFromPath(string path)
    {
        path = path.Replace("\\", "/");
        int fileNameInPathIndex = path.LastIndexOf("/");
        // An index below 1 covers both no slash at all (-1) and a slash only at position 0. Both
        // log and return an empty string.
        if (fileNameInPathIndex < 1)
        {
            UnityEngine.Debug.Log(MethodBase.GetCurrentMethod().Name + " error trying to find last / in input: " + path);
            return "";
        }
        return path.Substring(fileNameInPathIndex + 1);
    }
}

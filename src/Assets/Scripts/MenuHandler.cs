using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Crosstales.FB;
using TMPro;
using static GlobalResolutionSettings;
using static ProjectManager;
using Brabefen.UI.ToolsUI;
using Brabefen.UI.MenuStripUI;
using System.IO.Compression;
using Debug = UnityEngine.Debug;
using Point = OpenCVForUnity.CoreModule.Point;
using RectOCV = OpenCVForUnity.CoreModule.Rect;
using static OpenCVForUnity.ImgprocModule.Imgproc;
using static OpenCVForUnity.CoreModule.Core;
using OpenCVForUnity.ImgcodecsModule;
using Brabefen.UI.MenuStripUI;
using UnityEngine.UI;
using TMPro;
using Brabefen.Toolbox;

/// <summary>
/// The menu contains functions regarding creation, saving, opening and closing of projects and importing media.
/// Also here you can quit the app or open the ADB dialogue.
/// Here are also help options and a bug report function.
/// </summary>
public class MenuHandler : MonoBehaviour
{

    /// <summary>
    /// The project manager.
    /// </summary>
    public ProjectManager projectManager;

    /// <summary>
    /// The file dialog.
    /// </summary>
    public FileDialogAsync fileDialog;

    /// <summary>
    /// The export screen.
    /// </summary>
    public GameObject exportScreen;

    /// <summary>
    /// The ADB manager.
    /// </summary>
    public ADBManager adbManager;

    /// <summary>
    /// The dual fisheye screen.
    /// </summary>
    public GameObject dualFisheyeScreen;

    /// <summary>
    /// The report bug screen.
    /// </summary>
    public GameObject reportBugScreen;

    /// <summary>
    /// The about screen.
    /// </summary>
    public GameObject aboutScreen;
 
    /// <summary>
    /// The file not found screen.
    /// </summary>
    public GameObject fileNotFoundScreen;

    /// <summary>
    ///  The file not found text.
    /// </summary>
    public TextMeshProUGUI fileNotFoundText;

    /// <summary>
    /// Set when the user points a missing entry at another file or drops it, so the opened list no
    /// longer matches the saved one. It is not reset in this class.
    /// </summary>
    public static bool somethingChangeDuringOpeningProject = false;

    /// <summary>
    /// Keeps the missing path in the list and goes on to the next entry.
    /// </summary>
    public void FileNotFoundIgnore() {
    
        StartLoading();
    }

    /// <summary>
    /// The picked path replaces the missing entry at the same index and is not checked again. The
    /// walk continues with the next index.
    /// </summary>
    public void FileNotFoundBrowse() {
        // Will try to locate the file with file dialog
        fileDestinationArray[fileDestinationArrayCounter] = FileBrowser.Instance.OpenSingleFile("Open file", "", "", new string[] { "jpg" });
        somethingChangeDuringOpeningProject = true;
        StartLoading();
    }

    public void FileNotFoundRemove()
    {
        // Removal waits until LoadAndRemove so the indices used by the walk stay valid. Removing
        // now would shift later entries onto the current counter.
        file2delete.Add(fileDestinationArray[fileDestinationArrayCounter]);
        somethingChangeDuringOpeningProject = true;
        StartLoading();
    }

    /// <summary>
    /// Stops checking. Entries after the current one load without an existence check, and only
    /// entries already marked are dropped.
    /// </summary>
    public void FileNotFoundIgnoreAll() { 

        LoadAndRemove();
    }

    public void FileNotFoundCancel() { 
        projectManager.CloseProject();
        fileNotFoundScreen.SetActive(false);
    }

    /// <summary>
    /// List.Remove drops the first match only, so a path marked twice removes two occurrences.
    /// </summary>
    private void LoadAndRemove() {
        foreach (var f in file2delete) {
            fileDestinationArray.Remove(f);
        }
        fileNotFoundScreen.SetActive(false);
        // This is the caller's list from CheckForMissingFiles, and it is cleared two lines below.
        // ContinueOpeningProject has to finish with it, or copy it, during this call.
        projectManager.ContinueOpeningProject(fileDestinationArray);
        file2delete.Clear();
        fileDestinationArray.Clear();
        fileDestinationArrayCounter = 0;
    }

    List<string> fileDestinationArray = new List<string>();

    int fileDestinationArrayCounter;

    List<string> file2delete = new List<string>();

    // Start is called before the first frame update
    void Start()
    {
    

    }

    /// <summary>
    /// Handles a click on an item of the File menu.
    /// </summary>
    /// <param name="itemData">Item data.</param>
    public void GetMenuClickInfoFile(Brabefen.UI.MenuStripUI.MenuStripItemData itemData) {
        // Items are matched by their full label, including the tab-separated shortcut text. A
        // label edited in the menu definition must be changed here too; an unmatched label does
        // nothing.
        Debug.Log("GetMenuClickInfoFile: " + itemData.name);
        if (itemData.name == "New project...\t\tCtrl+N") {
            projectManager.RequestNewProject();
            return;
        }

        if (itemData.name == "Open project...\t\tCtrl+O") {
            projectManager.RequestOpenProject();
            return;
        }

        if (itemData.name == "Open last project") {            
            projectManager.RequestOpenLastProject();
            return;
        }

        if (itemData.name == "Save project...\t\tCtrl+S") {
            projectManager.SaveProject();
            return;
        }

        // A second spelling of the save label, handled the same way.
        if (itemData.name == "Save project \t\tCtrl+S")
        {
            projectManager.SaveProject();
            return;
        }

        if (itemData.name == "Save project as...") {
            projectManager.SaveProjectAs();
            return;
        }

        if (itemData.name == "Import media...") {
            fileDialog.OpenFiles();
            return;
        }

        if (itemData.name == "Import media after selection...") {
            // Static flag read by the dialog; it has to be set before OpenFiles starts.
            FileDialogAsync.insertMediaAfterSelection = true;
            fileDialog.OpenFiles();
            return;
        }

        if (itemData.name == "Close project") {
            projectManager.RequestCloseProject();
            return;
        }

        if (itemData.name == "Exit") {
            projectManager.RequestQuitConfirmation();
            return;
        }

        if (itemData.name == "Android Debug Bridge (ADB)...") {
            adbManager.OpenADBDialogue();
            return;
        }

        if (itemData.name == "ixvatixConverter for 3D Canon...")
        {
            dualFisheyeScreen.SetActive(true);
            return;
        }

        if (itemData.name == "Report a bug...")
        {
            reportBugScreen.SetActive(true);
            return;
        }
        if (itemData.name == "About ixvatixGenerator...")
        {
            aboutScreen.SetActive(true);
            return;
        }
    }

    /// <summary>
    /// Checks one index per call. At the first missing path it shows the not-found screen and waits
    /// for a button; otherwise it advances. The list is held by reference, so replacements and
    /// removals change the caller's list.
    /// </summary>
    public void CheckForMissingFiles(List<string> fileDestinationArray, int fileDestinationArrayCounter) {
        this.fileDestinationArrayCounter = fileDestinationArrayCounter;
        this.fileDestinationArray = fileDestinationArray;
        if (this.fileDestinationArrayCounter < this.fileDestinationArray.Count && !File.Exists(this.fileDestinationArray[this.fileDestinationArrayCounter]))
        {
            fileNotFoundText.text = "File: \n" + this.fileDestinationArray[this.fileDestinationArrayCounter] + "\n not found";
            fileNotFoundScreen.SetActive(true);
            return;
        }
        StartLoading();
    }

    void StartLoading() {
        // Finishes at the last index or past it: 4 entries finish after index 3. With an empty
        // list Count - 1 is -1, so index 0 finishes at once. Present files recurse through here,
        // so the stack grows with each one before a missing file.
        if (fileDestinationArrayCounter >= this.fileDestinationArray.Count - 1)
        {
            LoadAndRemove();
        }
        else { 
            //do stuff until last element
            CheckForMissingFiles(fileDestinationArray, fileDestinationArrayCounter + 1);
        }
    }
}

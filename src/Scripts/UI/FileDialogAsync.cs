/*
 * Lets the user pick media files asynchronously through the Crosstales file browser, then passes
 * the chosen paths to the local gallery to build timeline thumbnails and marks the project as
 * having unsaved changes. OpenFiles sets a busy flag and subscribes the completion handler before
 * starting the dialog, and the handler clears the flag and unsubscribes. A non-empty selection, or
 * a project opened with "open with" at Start, swaps the import screen for the second screen.
 */
using System;
using UnityEngine;
using Crosstales.FB;
using UnityEngine.UI;
using TMPro;

public class FileDialogAsync : MonoBehaviour
{
    public TextMeshProUGUI result;

    public LocalGallery localGallery;

    public GameObject importScreen;
    public GameObject secondScreen;

    public GameObject browseImageSection;
    public GameObject welcomeImportScreen;
    public GameObject timelineContent;

    /// <summary>
    /// Makes OpenFiles return early while a dialog is pending, so only one handler subscription and
    /// one dialog exist at a time.
    /// </summary>
    private bool FileBrowserBusy;

    public ProjectManager projectManager;

    /// <summary>
    /// Read and reset to false once per completed dialog, so a request to insert after the current
    /// selection applies to a single pick only.
    /// </summary>
    public static bool insertMediaAfterSelection = false;

    /// <summary>
    /// Used only by the synchronous OpenFile, which ignores the returned path.
    /// </summary>
    private string[] extensionJpg = { "jpg", "png" };

    /// <summary>
    /// The first filter combines all five extensions, and the rest narrow the dialog to a single
    /// format.
    /// </summary>
    private ExtensionFilter[] extensionsFilterbothPicture = new ExtensionFilter[] { new ExtensionFilter("All media (*.jpg, *.jpeg, *.png, *.mp4, *.mkv)", new string[] { "png", "jpg", "jpeg", "mp4", "mkv" }),
                                                                                  new ExtensionFilter("jpeg (*.jpg, *.jpeg)", new string[] { "jpg", "jpeg" }),
                                                                                  new ExtensionFilter("png (*.png)", new string[] { "png" }),
                                                                                  new ExtensionFilter("mp4 (*.mp4)", new string[] { "mp4" }),
                                                                                  new ExtensionFilter("mkv (*.mkv)", new string[] { "mkv" }),
                                                                                  };
    private void OnEnable()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        result.text = "No file selected!";

        if (projectManager.openedWithOpenWith == true)
        {
            PrepareDisplayScreen();
        }
    }

    public void OpenFile()
    {
        Crosstales.Common.Util.Singleton<Crosstales.FB.FileBrowser>.Instance.OpenSingleFile("Open file", "", "", extensionJpg);
    }

    public void OpenFiles()
    {
        if (FileBrowserBusy == true)
        {
            return;
        }
        FileBrowserBusy = true;
        // Subscribed before the dialog starts, so the completion event cannot fire before the
        // handler is attached.
        Crosstales.Common.Util.Singleton<Crosstales.FB.FileBrowser>.Instance.OnOpenFilesComplete += OnOpenFilesCompleteOpenProject;
        Crosstales.Common.Util.Singleton<Crosstales.FB.FileBrowser>.Instance.OpenFilesAsync("Open files", "", "", true, extensionsFilterbothPicture);
    }

    void OnOpenFilesCompleteOpenProject(bool selected, string path, string[] paths)
    {
        // Copied before the reset so this selection keeps the requested mode while the next dialog
        // starts from false.
        bool insertAfterSelection = insertMediaAfterSelection;
        insertMediaAfterSelection = false;
        if (string.IsNullOrEmpty(path) == false)
        {
            if (path.EndsWith(".mp3", StringComparison.InvariantCultureIgnoreCase) == true || path.EndsWith(".wav", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                return;
            }
        }

        FileBrowserBusy = false;
        Crosstales.Common.Util.Singleton<Crosstales.FB.FileBrowser>.Instance.OnOpenFilesComplete -= OnOpenFilesCompleteOpenProject;

        // A null array returns with the result text unchanged.
        if (paths == null)
        {
            return;
        }

        if (paths.Length > 0)
        {
            // Lists each path on its own line, so two picks show "a.jpg\nb.png\n".
            result.text = "";
            for (int i = 0; i < paths.Length; ++i)
            {
                result.text += paths[i] + "\n";
            }

            localGallery.CreateTimelineThumbnails(paths, insertAfterSelection);

            projectManager.SetUnsavedChangesTrue();
        }
        else
        {
            // With an empty array, shows the single path if selected is true, otherwise a red
            // message.
            result.text = selected ? path : "<color=red>No file selected!</color>";
            Crosstales.Common.Util.Singleton<Crosstales.FB.FileBrowser>.Instance.OnOpenFilesComplete -= OnOpenFilesCompleteOpenProject;
            return;
        }

        PrepareDisplayScreen();
    }

    public void PrepareDisplayScreen()
    {
        importScreen.SetActive(false);

        secondScreen.SetActive(true);

        // Unity's implicit bool is false for an unassigned or destroyed object, which skips the
        // section toggling.
        if (browseImageSection)
        {
            // Passing true also finds a RawImage on an inactive child.
            RawImage image = secondScreen.GetComponentInChildren<RawImage>(true);
            if (image != null)
            {
                image.enabled = true;
            }

            browseImageSection.SetActive(false);
            welcomeImportScreen.SetActive(false);
        }
    }

    void OnDisable()
    {
        // Detaching here stops the singleton from calling back into a disabled component.
        if (Crosstales.Common.Util.Singleton<Crosstales.FB.FileBrowser>.Instance != null)
        {
            Crosstales.Common.Util.Singleton<Crosstales.FB.FileBrowser>.Instance.OnOpenFilesComplete -= OnOpenFilesCompleteOpenProject;
        }
    }
}

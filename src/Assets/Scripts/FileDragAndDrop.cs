/*
 * Takes files dropped onto the app and routes them. A path containing ".ixvatixGallery" opens that
 * project, or shows a save prompt if there are unsaved changes. Image and video files are sorted
 * and sent to the local gallery as timeline thumbnails. Drops arrive through FileDropNotifier's
 * FilesDropped event, hooked in OnEnable, and OnFilesMac feeds a path array into the same handler.
 * The handler unsubscribes itself when it runs and subscribes again one frame later through a
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SFB;
using System;
using System.Linq;

public class FileDragAndDrop : MonoBehaviour
{
    public LocalGallery localGallery;

    public FileDialogAsync fileDialogAsync;

    public ProjectManager projectManager;

    /// <summary>
    /// Holds the last dropped project path with backslashes turned into forward slashes, and keeps
    /// it after the handler has returned.
    /// </summary>
    public static string openDragString = "";

    void OnEnable()
    {
        UnityEngine.Debug.Log("Registering Windows Drag&Drop OnDroppedFiles");
        FileDropNotifier.InstallHook();
        FileDropNotifier.FilesDropped += OnFiles;
    }

    private bool printToConsole = false, _isInitialized = false;

    public void Start()
    {
        if (_isInitialized)
        {
            return;
        }

        _isInitialized = true;
    }

    public void OnFilesMac(string[] paths)
    {
        if (paths == null)
        {
            UnityEngine.Debug.Log("OnFilesMac called, but paths is null");
            return;
        }

        UnityEngine.Debug.Log("OnFilesMac called with paths: " + paths.Length);
        
        List<string> aFiles = new List<string>(paths);
        // OnFiles never reads the drop position, so a zero point is enough here.
        DropEventArgs point = new DropEventArgs(0, 0);

        OnFiles(aFiles, point);
    }

    IEnumerator waitAndRegisterOnDropCallback()
    {
        // Waits one frame so the subscription is restored only after the current drop has been
        // fully handled.
        yield return null;
        FileDropNotifier.FilesDropped += OnFiles;
    }

    private void OnFiles(List<string> aFiles, DropEventArgs aPos)
    {
        // Stops further drops from reaching this handler until waitAndRegisterOnDropCallback adds
        // it again.
        FileDropNotifier.FilesDropped -= OnFiles;


        if (printToConsole)
        {
            UnityEngine.Debug.Log("After callback. OnFiles invoked. List of aFiles: " + aFiles.Count);
        }

        if (aFiles.Count > 0)
        {
            List<string> imagePaths = new List<string>();

            for (int i = 0; i < aFiles.Count; i++)
            {
                if (printToConsole)
                {
                    UnityEngine.Debug.Log("aFiles[" + i + "]: " + aFiles[i]);
                }


                // The match ignores case, so "photo.JPG" qualifies but "clip.mov" does not. Files
                // matching no extension and no project path are skipped.
                if ((aFiles[i].EndsWith(".jpg", StringComparison.OrdinalIgnoreCase)) || (aFiles[i].EndsWith(".jpeg", StringComparison.OrdinalIgnoreCase)) || (aFiles[i].EndsWith(".png", StringComparison.OrdinalIgnoreCase)) || (aFiles[i].EndsWith(".mp4", StringComparison.OrdinalIgnoreCase)) || (aFiles[i].EndsWith(".mkv", StringComparison.OrdinalIgnoreCase)))
                {
                    imagePaths.Add(aFiles[i]);
           
                }

                // Uses Contains, so the marker can appear anywhere in the path. The first match
                // ends the handler and discards any media already collected.
                if (aFiles[i].Contains(".ixvatixGallery", StringComparison.OrdinalIgnoreCase))
                {
                    openDragString = aFiles[i].Replace("\\", "/");

                    if(projectManager.unsavedChangesExist == false)
                    {
                        projectManager.CloseProject();
                        fileDialogAsync.PrepareDisplayScreen();
                        projectManager.OpenProject(openDragString);
                    }
                    else
                    {
                        // openDragString is kept, so the dropped path stays available while the
                        // prompt is shown.
                        projectManager.saveBeforeDragOpenOtherProjectDialogue.SetActive(true);
                    }
                    
                    StartCoroutine(waitAndRegisterOnDropCallback());
                    return;
                }
                
            }

            // The media list is ordered with NaturalStringComparer before thumbnails are created.
            imagePaths.Sort(NaturalStringComparer.Instance);

            if (printToConsole)
            {
                for (int i = 0; i < imagePaths.Count; i++)
                {
                    UnityEngine.Debug.Log("imagePaths[" + i + "]: " + imagePaths[i]);
                }
            }
            
            if (imagePaths.Count > 0) // ref https://stackoverflow.com/questions/5037574/get-multiple-files-on-dropped-file-event
            {
                localGallery.CreateTimelineThumbnails(imagePaths.ToArray(), false);
                projectManager.SetUnsavedChangesTrue();
                fileDialogAsync.PrepareDisplayScreen();
            }



        }

        // This also runs for an empty drop list, so the subscription is always restored.
        StartCoroutine(waitAndRegisterOnDropCallback());
    }

    void OnDisable()
    {
        FileDropNotifier.UninstallHook();
    }
}

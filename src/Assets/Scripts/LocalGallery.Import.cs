using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using TMPro;

public partial class LocalGallery : MonoBehaviour
{
    public void AdjustThumbnailAspectRatio(RawImage currentRawImage)
    {
        if (currentRawImage.texture == loadingCircle)
        {
            UnityEngine.Debug.Log("Texture not assigned");
            //Loading circle is already kept in 1:1 ratio, so no need to adjust it
            return;
        }

        // GetComponentInParent checks the object it is called on first, so this returns the
        // RawImage parent's own RectTransform whenever that parent is a UI object.
        RectTransform thumbnailRT = currentRawImage.gameObject.transform.parent.GetComponentInParent<RectTransform>(); //Canvas "ThumbnailCanvas"
        UnityEngine.Debug.Log("This is the thumbnail rect transform game object " + thumbnailRT);
        if (thumbnailRT == null)
        {
            UnityEngine.Debug.Log("Thumbnail rect transform not found");
            return;
        }

        if (currentRawImage.texture == null)
        {
            UnityEngine.Debug.Log("Texture not assigned");
            return;
        }

        RectTransform rawImageRT = currentRawImage.gameObject.GetComponent<RectTransform>();

        float parentRectTransformWidth = thumbnailRT.sizeDelta.x;
        float parentRectTransformHeight = thumbnailRT.sizeDelta.y;
 
        // Zero or negative sizeDelta gives no usable aspect ratio and could divide by zero on the
        // next lines.
        if (parentRectTransformWidth <=0 || parentRectTransformHeight<=0)
        {
            // Invalid parent dimensions nothing to update
            UnityEngine.Debug.Log("Invalid parent rect transform size");
            return;
        }

        // A zero-height texture falls back to aspect 1, which avoids dividing by zero.
        float textureAspect = currentRawImage.texture.height > 0 ? (float)currentRawImage.texture.width / currentRawImage.texture.height : 1;
        float parentAspect = parentRectTransformWidth / parentRectTransformHeight;

        Vector2 newScale = Vector2.one;
        // Example: a 1920x1080 texture (aspect 1.778) in a 200x200 parent (aspect 1) gives y =
        // 1/1.778 = 0.5625 and x = 1, which letterboxes it; a 1080x1920 texture instead gets x =
        // 0.5625.
        if (textureAspect > parentAspect)
        {
            // Texture is wider than parent, scale vertically
            newScale.y = 1f / (textureAspect / parentAspect);
        }
        else
        {
            // Texture is taller than parent, scale horizontally
            newScale.x = textureAspect / parentAspect;
        }

        rawImageRT.localScale = new Vector3(newScale.x, newScale.y, 1f);
    }

    /// <summary>
    /// Fits the full-size image into the main canvas area that is left after subtracting the size
    /// magnitudes of backgroundOfRawImage and of the image's own rect, and scales one axis the same
    /// way as the thumbnail method.
    /// </summary>
    public void AdjustMainScreenAspectRatio(RawImage fullRawImage)
    {
        RectTransform parentRectTransform = backgroundOfRawImage;

        Debug.Log("Adjusting main screen aspect ratio, parentrecttransform: " + parentRectTransform + ", cond 1: " + (parentRectTransform.sizeDelta.x < 0f) + ", cond 2: " + (parentRectTransform.sizeDelta.y < 0f));
        // Acts only when both sizeDelta components of the background rect are negative, which is
        // why their absolute values are used below; any other layout leaves the scale untouched.
        if (parentRectTransform && parentRectTransform.sizeDelta.x < 0f && parentRectTransform.sizeDelta.y < 0f)
        {
            RectTransform fullRT = fullRawImage.gameObject.GetComponent<RectTransform>();

            // Get the current height of the bottom bar
            float adjustedFullRectTransformWidth = 0f;
            float adjustedFullRectTransformHeight = 0f;
            // Without a RectTransform the image's own size counts as zero in the subtraction.
            if (fullRT)
            {
                adjustedFullRectTransformWidth = Mathf.Abs(fullRT.sizeDelta.x);
                adjustedFullRectTransformHeight = Mathf.Abs(fullRT.sizeDelta.y);
            }

            float parentRectTransformWidth = Mathf.Abs(parentRectTransform.sizeDelta.x);
            float parentRectTransformHeight = Mathf.Abs(parentRectTransform.sizeDelta.y);
            float mainCanvasWidth = mainCanvasRectTransform.sizeDelta.x;
            float mainCanvasHeight = mainCanvasRectTransform.sizeDelta.y;

            // Calculate the available width and height for the rawImage
            float availableWidth = mainCanvasWidth - parentRectTransformWidth - adjustedFullRectTransformWidth;
            float availableHeight = mainCanvasHeight - parentRectTransformHeight - adjustedFullRectTransformHeight;

            // Calculate the scaling factor needed to fit the texture within the available space
            float textureAspect = (float)fullRawImage.texture.width / fullRawImage.texture.height;
            float availableAspect = availableWidth / availableHeight;
            Vector3 newScale = new Vector3(1f, 1f, 1f);

            if (textureAspect > availableAspect)
            {
                // Texture is wider than available space, scale vertically
                newScale.y = 1f / (textureAspect / availableAspect);
            }
            else
            {
                // Texture is taller than available space, scale horizontally
                newScale.x = textureAspect / availableAspect;
            }
            fullRawImage.rectTransform.localScale = newScale;
        }
    }

	/* This methods creates timeline thumbnails. It also writes to the import warning message, if there was error during import. In addition, it calls methods to
     * click first thumb when loading is over to make sure metadata parsing occurs, and also sorting of the loaded images.
     */
    public void CreateTimelineThumbnails(string[] images, bool insertMediaAfterSelection = false)
    {
        // For empty input the warning is set, the error flag raised and ImportFinished called, and
        // the load timer is never started.
        if (images == null || images.Length == 0)
        {
            //File dialogue was not cancelled, but no files were found for import
            importWarningMessage.text = "No files were found for Import.";
            ProjectManager.errorWhileImportingFiles = true;
            projectManager.ImportFinished();
            return;
        }

        timeProjectLoadingStarted = Time.realtimeSinceStartup;
        UnityEngine.Debug.Log("CreateTimelineThumbnails. Setting timeProjectLoadingStarted: " + timeProjectLoadingStarted + " insertMediaAfterSelection: " + insertMediaAfterSelection + " files: " + images.Length);

        List<string> validImages = new List<string>();

        int errorCount = 0;
        int alreadyExistsCount = 0;
        string errorFiles = "";
        string alreadyExistsFiles = "";

        for (int i = 0; i < images.Length; i++)
        {
            bool fileMissing = false;
            bool fileAlreadyExists = false;

            // While justOpenedAProject is true the existence check is skipped, so paths coming
            // from an opened project are never counted as missing, but they are still checked for
            // duplicates.
            if (!File.Exists(images[i]) && !ProjectManager.justOpenedAProject)
            {
                //File could not be loaded for some reason, so skip it
                UnityEngine.Debug.Log("File with path: " + images[i] + " could not be loaded");
                errorCount++;
                fileMissing = true;
            }
            else
            {
                // Check for duplicates
                for (int j = 0; j < timelineContent.transform.childCount; j++)
                {
                    ImageDrariTec image = timelineContent.transform.GetChild(j).GetComponent<ImageDrariTec>();

                    // Slashes are normalised so "C:/a.jpg" matches "C:\a.jpg", but the comparison
                    // stays case-sensitive. Only thumbnails already on the timeline count, because
                    // new ones are created after this loop, so repeated paths within one batch
                    // both pass.
                    if (image != null && images[i].Replace("/", "\\").Equals(image.imageURL.Replace("/", "\\")))
                    {
                        UnityEngine.Debug.Log("File with path: " + images[i] + " could not be loaded (already exists)");
                        
                        alreadyExistsCount++;
                        
                        fileAlreadyExists = true;
                        break;
                    }
                }
            }

            // Each skipped path goes into its own category's list together with that category's
            // running count, including the current file.
            if (fileAlreadyExists)
            {
                AppendLimitedLines(images[i], alreadyExistsCount, ref alreadyExistsFiles);
                continue;
            }
            else if (fileMissing)
            {
                AppendLimitedLines(images[i], errorCount, ref errorFiles);
                continue;
            }

            validImages.Add(images[i]);
        }

        UnityEngine.Debug.Log("Skipped existing files during import: " + alreadyExistsCount);

        
        // If all files were skipped (nonvalid), show a warning message and exit
        if (validImages.Count == 0)
        {
            // When nothing is valid, the message states which reason applied, or both with
            // singular or plural counts, followed by the skipped paths.
            importWarningMessage.text = "All files were skipped during import.\n\n";
            if (errorCount == 0)
            {
                importWarningMessage.text += "Because the files are already imported.\n\n";
                importWarningMessage.text += "Skipped files:\n";
                importWarningMessage.text += alreadyExistsFiles;
            }
            else if (alreadyExistsCount == 0)
            {
                importWarningMessage.text += "Because the files do not exist.\n\n";
                importWarningMessage.text += "Skipped files:\n";
                importWarningMessage.text += errorFiles;
            }
            else
            {
                if (errorCount == 1)
                {
                    importWarningMessage.text += "Because 1 file does not exist";
                }
                else
                {
                    importWarningMessage.text += string.Format("Because {0} files do not exist", errorCount);
                }

                if (alreadyExistsCount == 1)
                {
                    importWarningMessage.text += " and 1 file is already imported.\n\n";
                }
                else
                {
                    importWarningMessage.text += string.Format(" and {0} files are already imported.\n\n", alreadyExistsCount);
                }

                importWarningMessage.text += "Skipped files:\n";
                importWarningMessage.text += errorFiles + "\n";
                importWarningMessage.text += alreadyExistsFiles;
            }
            ProjectManager.errorWhileImportingFiles = true;
            projectManager.ImportFinished();
            return;
        }

        // On a partial success the missing-file section comes first. Example: 2 missing and 1
        // duplicate give "2 files were skipped..." followed by "1 file was skipped...".
        if (errorCount > 0)
        {
            bool was_or_were = errorCount > 1;
            importWarningMessage.text = string.Format(
                "{0} file{1} {2} skipped during Import.\n\n",
                errorCount,
                was_or_were ? "s" : "",
                was_or_were ? "were" : "was"
            ) +
            (was_or_were ? "Because the files do not exist." : "Because the file does not exist.") +
            "\n\nSkipped file" + (was_or_were ? "s" : "") + ":\n" + errorFiles + "\n\n\n";


            ProjectManager.errorWhileImportingFiles = true;
        }

        if (alreadyExistsCount > 0)
        {
            bool was_or_were = alreadyExistsCount > 1;
            // The existing text is kept only if the missing-file section was just written;
            // otherwise a message left over from an earlier import is replaced.
            importWarningMessage.text = (errorCount > 0 ? importWarningMessage.text : "") + string.Format(
                "{0} file{1} {2} skipped during Import.\n\n",
                alreadyExistsCount,
                was_or_were ? "s" : "",
                was_or_were ? "were" : "was"
            ) +
            (was_or_were ? "Because the files are already imported." : "Because the file is already imported.") +
            "\n\nSkipped file" + (was_or_were ? "s" : "") + ":\n" + alreadyExistsFiles + "\n\n\n";


            ProjectManager.errorWhileImportingFiles = true;
        }

        // The error flag is cleared only on a fully clean import; unlike the early exits, this
        // path does not call ImportFinished here.
        if (errorCount == 0 && alreadyExistsCount == 0)
        {
            importWarningMessage.text = "All files were successfully imported.";
            ProjectManager.errorWhileImportingFiles = false;
        }

        // Captured before any thumbnail is created, so it marks where the new batch begins among
        // the children.
        int originalChildCount = timelineContent.transform.childCount;

        // Holds the negation of areCurrenltlyAllThumbsDisabled, so the else-if below fires only
        // when every existing thumbnail was disabled.
        bool noneOrAllDisabled = !selectionManager.areCurrenltlyAllThumbsDisabled();

        for (int i = 0; i < validImages.Count; i++)
        {
            CreateTimelineThumbnail(validImages[i], i, insertMediaAfterSelection);
        }

        // Clicking through a coroutine lets it run after the new thumbnails exist; an empty
        // timeline selects its first item, otherwise the first thumbnail of the new batch is
        // chosen.
        if (originalChildCount == 0)
        {
            StartCoroutine(ClickThumbnailAtIndex(0));
        }
        else if (!noneOrAllDisabled)
        {
            StartCoroutine(ClickThumbnailAtIndex(originalChildCount));
        }
        // Newly added items break any previous ordering, so the sort checkmarks and flags are
        // reset.
        thumbnailSorter.resetSortingCheckmarksAndBools();
    }

    /// <summary>
    /// ParseAlbumPath runs once, on the first call after frame 7, guarded by hasStarted;
    /// HandleScreenResize runs on every call.
    /// </summary>
    private void UpdateStartupState()
    {
        if (UnityEngine.Time.frameCount > 7 && !hasStarted)
        {
            hasStarted = true;
            ParseAlbumPath();
        }
        HandleScreenResize();
    }

    //set copyright to all images
    public void SetCopyrightToAll()
    {
        for (int i = 0; i < timelineContent.transform.childCount; i++)
        {
            GameObject child = timelineContent.transform.GetChild(i).gameObject;
            Button imageButton = child.GetComponentInChildren<Button>();
            ImageDrariTec imageDrariTec = child.GetComponent<ImageDrariTec>();
            if (imageDrariTec != null && imageDrariTec != currentImageDrariTec && imageButton.interactable)
            {
                imageDrariTec.copyright = currentImageDrariTec.copyright;
            }
        }
    }

    /// <summary>
    /// Only writes a log line; neither the button nor the URL is used.
    /// </summary>
    public void addedImageToSelection(Button button, string imageURL)
    {
        UnityEngine.Debug.Log("added image to selection");
    }

    /// <summary>
    /// Delegates to WindowHook.ReleaseHook and keeps no state of its own.
    /// </summary>
    private void ClearHelperState()
    {
        WindowHook.ReleaseHook();
    }
}

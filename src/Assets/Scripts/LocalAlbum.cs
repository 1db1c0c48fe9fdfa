// Project class (ixvatixGenerator, missing from the first commit): one folder of a local gallery, its media files, sub-albums and caldeVel texts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Parse fills mediaFiles and stores the folder list. ParseDirectories then consumes that list, so
/// it must run after Parse. Each sub-album is another LocalAlbum component added to this same
/// GameObject and parsed recursively.
/// </summary>
public class LocalAlbum : MonoBehaviour
{
    /// <summary>
    /// Compared case-insensitively, so ".JPG" counts. Video files are recognised through
    /// LocalGallery.isVideo.
    /// </summary>
    public static readonly string[] imageExtensions = { ".jpg", ".jpeg", ".png" };

    public string path;
    public bool thisIsRootAlbum;
    public List<string> mediaFiles = new List<string>();
    public List<LocalAlbum> subAlbums = new List<LocalAlbum>();
    public Dictionary<string, string> drariTecTexts = new Dictionary<string, string>();
    private string[] folders;

    public static bool IsMediaFile(string file)
    {
        string extension = Path.GetExtension(file);
        return Array.Exists(imageExtensions, e => e.Equals(extension, StringComparison.OrdinalIgnoreCase))
            || LocalGallery.isVideo(file);
    }

    /// <summary>
    /// A null or empty path leaves folders null, so a later ParseDirectories adds nothing. Paths
    /// get forward slashes and natural sorting, so "img2" comes before "img10".
    /// </summary>
    public void Parse()
    {
        mediaFiles.Clear();
        folders = null;
        if (string.IsNullOrEmpty(path))
        {
            return;
        }

        FileHelper.getListOfFolders(path, out folders);
        FileHelper.getListOfFiles(path, out string[] files);
        // The folder list is already stored at this point, so sub-folders are still walked when
        // the file listing returns null.
        if (files == null)
        {
            return;
        }

        foreach (string file in files)
        {
            if (!IsMediaFile(file))
            {
                continue;
            }
            mediaFiles.Add(file.Replace('\\', '/'));
        }
        mediaFiles.Sort(NaturalStringComparer.Instance);
    }

    /// <summary>
    /// Depth-first: each sub-album is parsed, then one frame passes, then its own folders are
    /// walked. When this runs as a Unity coroutine, the yielded enumerator runs to completion
    /// before the next sibling.
    /// </summary>
    public IEnumerator ParseDirectories()
    {
        subAlbums.Clear();
        if (folders == null)
        {
            yield break;
        }

        Array.Sort(folders, NaturalStringComparer.Instance);
        for (int i = 0; i < folders.Length; i++)
        {
            LocalAlbum album = gameObject.AddComponent<LocalAlbum>();
            album.path = folders[i].Replace('\\', '/');
            album.thisIsRootAlbum = false;
            album.Parse();
            subAlbums.Add(album);
            yield return null;
            yield return album.ParseDirectories();
        }
    }

    /// <summary>
    /// Texts are keyed by media file path. A missing text file is skipped, and a failed read is
    /// logged and skipped. The loop yields one frame after every 20 files (at i = 19, 39, …).
    /// </summary>
    public IEnumerator loadDrariTecFiles()
    {
        drariTecTexts.Clear();
        for (int i = 0; i < mediaFiles.Count; i++)
        {
            string caldeVelFile = AlbumCommon.createStringToCaldeVelFile(mediaFiles[i]);
            if (File.Exists(caldeVelFile))
            {
                try
                {
                    drariTecTexts[mediaFiles[i]] = File.ReadAllText(caldeVelFile);
                }
                catch (Exception e)
                {
                    Debug.Log("loadDrariTecFile caldeVel, Exception " + e.Message);
                }
            }
            if (i % 20 == 19)
            {
                yield return null;
            }
        }
        Debug.Log("loadDrariTecFiles: finished for " + path + ": " + drariTecTexts.Count + " of " + mediaFiles.Count + " files");
    }
}

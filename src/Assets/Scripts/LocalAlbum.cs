using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LocalAlbum : MonoBehaviour
{
    public const int maxFolders = 100;
    public const int maxFiles = 2000;
    public const int maxDepth = 8;
    public static readonly string[] imageExtensions = { ".jpg", ".jpeg", ".png" };

    public string path;
    public bool thisIsRootAlbum;
    public int depth;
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
            if (mediaFiles.Count >= maxFiles)
            {
                Debug.Log("Too many images in folder: " + path);
                break;
            }
            mediaFiles.Add(file.Replace('\\', '/'));
        }
        mediaFiles.Sort(NaturalStringComparer.Instance);
    }

    public IEnumerator ParseDirectories()
    {
        subAlbums.Clear();
        if (folders == null || depth >= maxDepth)
        {
            yield break;
        }

        Array.Sort(folders, NaturalStringComparer.Instance);
        if (folders.Length > maxFolders)
        {
            Debug.Log("Too many folders in folder: " + path);
        }

        for (int i = 0; i < folders.Length && i < maxFolders; i++)
        {
            LocalAlbum album = gameObject.AddComponent<LocalAlbum>();
            album.path = folders[i].Replace('\\', '/');
            album.thisIsRootAlbum = false;
            album.depth = depth + 1;
            album.Parse();
            subAlbums.Add(album);
            yield return null;
            yield return album.ParseDirectories();
        }
    }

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

/*
 * Finds the Dropbox sync folder by reading Dropbox's info.json from the local or roaming
 * application data folder, and logs the result when the component starts. The static lookup tries
 * each candidate file in order and returns the path from the first one it can read, or an empty
 * string.
 */
using UnityEngine;
using System.IO;
using UnityEngine.Networking;
using System;
using Newtonsoft.Json.Linq;


using UnityEngine.UI;


public class DropboxManager : MonoBehaviour
{

    // Example usage

    void Start()
    {
        string dropboxFolderPath = GetDropboxFolderPath();
        Debug.Log("Dropbox Path: " + dropboxFolderPath);
    }

    public static string GetDropboxFolderPath()
    {
        // Dropbox info.json location (LocalAppData or Roaming)
        string[] infoPaths = new string[]
        {
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Dropbox", "info.json"),
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Dropbox", "info.json")
        };

        foreach (string infoPath in infoPaths)
        {
            string infoPathUpdated = infoPath;
            if (File.Exists(infoPath))
            {
                // Paths of 260 characters or more get the extended-length prefix so Windows file
                // APIs accept them, unless the path already has it.
                if (infoPath.Length >= 260 && !infoPath.StartsWith("\\\\?\\"))
                {
                    int inputLength = infoPath.Length;


                    infoPathUpdated = @"\\?\" + infoPath;

                    Debug.Log("GetDropboxFolderPath. Changed path due to length (" + inputLength + "): " + infoPathUpdated);
                }


                try
                {
                    // FileShare.ReadWrite lets the file open even while another process holds it
                    // for writing.
                    using (var stream = new FileStream(infoPathUpdated, System.IO.FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite))
                    using (var streamReader = new StreamReader(stream))
                    {
                        string json = streamReader.ReadToEnd();
                        var data = JObject.Parse(json);
                        // try personal first
                        string path = data["personal"]?["path"]?.ToString();
                        // A missing personal entry yields null through the null-conditional chain,
                        // so the business path is tried; if both are absent, null is returned and
                        // the roaming file is not checked.
                        if (path == null)
                        {
                            // fallback to business
                            path = data["business"]?["path"]?.ToString();
                        }
                        return path;
                    }
                }
                catch (Exception e)
                {
                    // A read or parse failure is logged, and the loop moves on to the next
                    // candidate.
                    UnityEngine.Debug.LogError("Error reading Dropbox info.json: " + e.Message);
                }
            }
        }

        // Reached only when neither file exists or every existing one failed to read or parse.
        return "";
    }

}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Every member is static, so callers use the class name and never need a component instance.
/// </summary>
public class FileHelper : MonoBehaviour
{
    public static System.DateTime getFileDate( string filePath )
    {
        System.DateTime lastModified;
        // A default DateTime, equal to DateTime.MinValue, is returned when the file is missing or
        // reading fails, so callers can test for that value.
        lastModified = new DateTime();
        try
        {
            if (System.IO.File.Exists(filePath))
            {
                // LastWriteTime is given in local time, not UTC.
                lastModified = new FileInfo(filePath).LastWriteTime;
                return lastModified;
            }
            else
            {
                Debug.Log("File not found.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("Error: " + e.Message);
        }
        return lastModified;
    }
    public static bool isStreamingAsset( string input )
    {
        // A null input throws here, because StartsWith is called on it.
        return input.StartsWith("jar:", StringComparison.InvariantCultureIgnoreCase);
    }
    public static bool createFolderIfItDoesNotExist( string folderPath )
    {
        /* Create one */
        if (!System.IO.Directory.Exists(folderPath))
        {
            var verbose = false;

            try
            {
                // CreateDirectory also creates any missing parent folders, so a nested path
                // succeeds in one call; any exception becomes a false result.
                var directoryInfo = System.IO.Directory.CreateDirectory(folderPath);
                if (directoryInfo == null)
                {
                    if (verbose) Debug.Log("directoryInfo == null");

                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                if (verbose) Debug.Log("CreateDirectory failed: " + e + " for " + folderPath);
                return false;
            }
        }
        else
        {
            return true;
        }
    }
    public static void getListOfFolders( string folderPath, out string[] folders )
    {
        // On any failure folders stays null rather than an empty array, so callers must check for
        // null.
        folders = null;
        try
        {
            folders = System.IO.Directory.GetDirectories(folderPath);
        }
        catch (System.IO.DirectoryNotFoundException dnfEx)
        {
            Debug.Log("getListOfFolders. Directory not found: " + dnfEx.Message);
            return;
        }
        catch (UnauthorizedAccessException uaEx)
        {
            Debug.Log("getListOfFolders. Unauthorized Access: " + uaEx.Message);
            return;
        }
        catch (Exception ex)
        {
            Debug.Log("getListOfFolders. Exception : " + ex.Message);
            return;
        }
    }
    public static string getFilenameWithoutFileProtocol( string filename )
    {
        if (filename.StartsWith("file://", StringComparison.InvariantCultureIgnoreCase))
        {
            return filename.Substring(7);
        }
        else
        {
            return filename;
        }
    }
    public static bool isFileStream( string input )
    {
        return input.StartsWith("file://", StringComparison.InvariantCultureIgnoreCase); // https://stackoverflow.com/questions/2757807/c-sharp-string-starts-with-another-string
    }
    public static void getListOfFiles( string folderPath, out string[] files,
        string searchPattern = null )
    {
        files = null;
        try
        {
            // GetFiles looks only at the top level, not subfolders; with a null pattern every file
            // is returned.
            if (searchPattern != null)
            {
                files = System.IO.Directory.GetFiles(folderPath, searchPattern);
            }
            else
            {
                files = System.IO.Directory.GetFiles(folderPath);
            }
        }
        catch (System.IO.DirectoryNotFoundException dnfEx)
        {
            Debug.Log("getListOfFiles. Directory not found: " + dnfEx.Message);
            return;
        }
        catch (UnauthorizedAccessException uaEx)
        {
            Debug.Log("getListOfFiles. Unauthorized Access: " + uaEx.Message);
            return;
        }
        catch (Exception ex)
        {
            Debug.Log("getListOfFiles. Exception : " + ex.Message);
            return;
        }
    }
    public static bool deleteFolder( string folderPath )
    {
        try
        {
            var recursive = true;
            // Recursive deletion removes the folder's contents too, because a non-empty folder
            // would throw otherwise. A missing folder also throws, which gives false.
            System.IO.Directory.Delete(folderPath, recursive);
            return true;
        }
        catch (Exception e)
        {
            Debug.Log("deleteFolder failed: " + e.Message);
            return false;
        }
    }
    public static bool isWebURL( string input )
    {
        // The colon is part of each prefix, so a name such as "httpdata" does not count as a web
        // URL.
        return input.StartsWith("http:", StringComparison.InvariantCultureIgnoreCase) ||
               input.StartsWith("https:", StringComparison.InvariantCultureIgnoreCase);
    }
    public static string modifyStringForResourceLoading( string input )
    {
        /* Example
         * Resources/loadImageA.png
         * We want to remove the file ending, and instead of the absolute path replace with a relative path
         * */
        int lastIndexOf = input.LastIndexOf('.');
        if (lastIndexOf == -1)
        {
            /* if we don't find a '.' for the file ending, we stop trying to process the filename */
            Debug.Log(MethodBase.GetCurrentMethod().Name +
                        " Did not find '.' in input: " +
                        input);
            return input;
        }

        // The input must begin with "Assets/Resources/" (17 characters). For
        // "Assets/Resources/Images/a.png" (length 29) the last '.' is at 25, so cutoffLength is 4
        // and Substring(17, 8) gives "Images/a".
        int cutoffLength = input.Length - lastIndexOf;
        int originalStringLength = "Assets/Resources/".Length;
        return input.Substring(originalStringLength,
            input.Length - originalStringLength - cutoffLength);
    }
    public static string getFilenameFromFilenameWithPath( string input )
    {
        // Trailing separators are trimmed first, so "a/b/" gives "b". Both '/' and the platform
        // separator split the path, and an input with no separator is returned whole.
        return input.TrimEnd('/', Path.DirectorySeparatorChar)
            .Split(new[] { '/', Path.DirectorySeparatorChar }, StringSplitOptions.None).Last();
    }
    public static void getListOfFilesCaseInsensitive( string folderPath, out List<string> files,
        string fileEnding = null )
    {
        // The list is created before the lookup, so failures leave an empty list rather than null,
        // unlike getListOfFiles.
        files = new List<string>();
        string[] fileArray = null;
        try
        {
            fileArray = System.IO.Directory.GetFiles(folderPath);
        }
        catch (System.IO.DirectoryNotFoundException dnfEx)
        {
            Debug.Log("getListOfFilesCaseInsensitive. Directory not found: " + dnfEx.Message);
            return;
        }
        catch (UnauthorizedAccessException uaEx)
        {
            Debug.Log("getListOfFilesCaseInsensitive. Unauthorized Access: " + uaEx.Message);
            return;
        }
        catch (Exception ex)
        {
            Debug.Log("getListOfFilesCaseInsensitive. Exception : " + ex.Message);
            return;
        }

        // fileArray can only be null here if GetFiles returned null, and the loop guards against
        // that.
        for (int i = 0; fileArray != null && i < fileArray.Length; i++)
        {
            if (!string.IsNullOrEmpty(fileEnding))
            {
                // This is an ordinal, case-insensitive suffix match, so ".PNG" matches "a.png".
                // The ending is compared as given, so "png" without a dot also matches "apng".
                if (fileArray[i].EndsWith(fileEnding, StringComparison.OrdinalIgnoreCase))
                {
                    files.Add(fileArray[i]);
                }
            }
            else
            {
                /* Allow any filename */
                files.Add(fileArray[i]);
            }
        }
    }
    public static bool deleteFile( string filePath )
    {
        try
        {
            // A missing file gives false without raising an exception.
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
                return true;
            }
            else
            {
                Debug.Log("Tried deleteFile " + filePath + " but does not exist");
                return false;
            }
        }
        catch (Exception e)
        {
            Debug.Log("deleteFile failed: " + e.Message);
            return false;
        }
    }
    public static bool isResourceFile( string input )
    {
        // The prefix check ignores case, so "assets/resources/x" also counts.
        if (input.StartsWith("Assets/Resources/", StringComparison.InvariantCultureIgnoreCase))
        {
            return true; /* Is a resource file*/
        }
        else
        {
            return false;
        }
    }
    public static string getFullResourcePath( string input )
    {
        // Backslashes become '/' before the prefix check, so "Assets\Resources\a.png" is
        // recognised. Otherwise leading slashes are trimmed and the prefix is added, so
        // "/img/a.png" becomes "Assets/Resources/img/a.png".
        string path = input.Replace("\\", "/");
        return isResourceFile(path) ? path : "Assets/Resources/" + path.TrimStart('/');
    }
}

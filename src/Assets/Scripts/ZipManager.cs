using UnityEngine;
using System.IO;
using System.Linq;
using Unity.SharpZipLib.Core;
using Unity.SharpZipLib.Zip;
using System;


public class ZipManager:MonoBehaviour
{



	public string CompressDirectory (string directoryPath, string fileName)
	{
        string zipFilePath = directoryPath + "/" + fileName + ".zip";

        using (ZipOutputStream s = new ZipOutputStream (File.Create (zipFilePath))) {
            // 9 is the highest compression level.
            s.SetLevel (9);
            CompressDirectory (s, directoryPath, string.Empty, zipFilePath);
            s.Finish ();
            s.Close ();
        }

        return zipFilePath;
	}



	public string CompressDirectoryToDirectory (string directoryPath, string fileName, string outputDirectory)
	{
        string zipFilePath = outputDirectory + "/" + fileName + ".zip";

        using (ZipOutputStream s = new ZipOutputStream (File.Create (zipFilePath))) {
            s.SetLevel (9);
            CompressDirectory (s, directoryPath, string.Empty, zipFilePath);
            s.Finish ();
            s.Close ();
        }

        return zipFilePath;
	}



	void CompressDirectory (ZipOutputStream s, string currentPath, string relativePath, string zipFilePath)
	{
        string[] filenames = Directory.GetFiles (currentPath);

        foreach (string filename in filenames) {
            string filePath = filename.Replace ("\\", "/");

            // The archive is written inside the folder being compressed, so it must skip itself
            // rather than try to read the file it is still writing.
            if (Path.GetFullPath (filePath) != Path.GetFullPath (zipFilePath)) {

                ZipEntry entry = new ZipEntry (Path.Combine (relativePath, Path.GetFileName (filePath)));
                s.PutNextEntry (entry);

                using (FileStream fs = File.OpenRead (filePath)) {
                    byte[] buffer = new byte[4096];
                    StreamUtils.Copy (fs, s, buffer);
                }

                s.CloseEntry ();
            }


        }

        string[] folders = Directory.GetDirectories (currentPath);
        foreach (string folder in folders) {
            // The trailing "/" marks a directory entry, and passing it down prefixes nested file
            // entries with their folder.
            string folderPath = Path.Combine (relativePath, Path.GetFileName (folder) + "/");
            ZipEntry directoryEntry = new ZipEntry (folderPath);
            s.PutNextEntry (directoryEntry);

            CompressDirectory (s, folder, folderPath, zipFilePath);
        }
	}

    /// <summary>
    /// Returns the running file count, not the extraction status code.
    /// </summary>
    public static int ExtractZipContentSpecificOutputFolder (string fileToCreate, string password, string outputFolder, ref string progressString, ref int numFiles, out bool useTranslation)
    {
        ZipManager.ExtractZipContent (fileToCreate, password, outputFolder, ref progressString, ref numFiles, false);
        useTranslation = true;
        return numFiles;
    }

    public static string generateRandomFileName (int length)
    {
        System.Random random = new System.Random ();
        const string chars = "abcdefghijklmnopqrstuvwxyz_0123456789";
        return new string (Enumerable.Repeat (chars, length)
                                     .Select (s => s[random.Next (s.Length)]).ToArray ());
    }

    /// <summary>
    /// Returns 1 on success, -42 on a Deflate64 entry, -40 when one entry fails (extraction stops
    /// there), and -41 when the archive cannot be opened or read.
    /// </summary>
    public static int ExtractZipContent (string fileZipLocation, string password, string outputFolder, ref string progressString, ref int numFiles, bool showDebugInformation = false)
    {

        //checking for debug information     
        if (showDebugInformation) {
            Debug.Log ("ExtractZipContent: " + fileZipLocation + " outputFolder: " + outputFolder);
        }

        progressString += "\nExtractZipContent: " + fileZipLocation + " outputFolder: " + outputFolder + " CodePage: " + ZipStrings.CodePage;
        int result = 1;
        try {
            // With no output folder, entries combine to relative paths, which GetFullPath resolves
            // against the current directory, so the root check uses the same base.
            string outputRoot = string.IsNullOrEmpty (outputFolder) ? Directory.GetCurrentDirectory () : Path.GetFullPath (outputFolder);
            using (var zip = new Unity.SharpZipLib.Zip.ZipFile (fileZipLocation)) {
                if (!string.IsNullOrEmpty (password))
                    zip.Password = password;
                foreach (Unity.SharpZipLib.Zip.ZipEntry zipEntry in zip) {
                    // Directory entries are ignored; folders are created from each file's parent
                    // path instead.
                    if (zipEntry.IsFile) {

                        // Deflate64 entries abort the whole extraction; files already written stay
                        // on disk and stay counted.
                        if (zipEntry.CompressionMethod == CompressionMethod.Deflate64) {

                            progressString += "\nError extracting zip file with Deflate64! -42.";
                            return -42;
                        }
                        string entryFileName = zipEntry.Name;
                        string fullOutputPath = Path.Combine (outputFolder, entryFileName);
                        // Entry names with ".." or absolute paths can resolve outside the output
                        // root; such entries are skipped and logged, not extracted.
                        if (!IsInsideFolder (outputRoot, fullOutputPath)) {
                            progressString += "\nExtractZipContent skipping entry outside output folder: " + entryFileName;
                            continue;
                        }
                        string fullOutputDirectoryPath = Path.GetDirectoryName (fullOutputPath);
                        //Debugging message to see what filename is being handled.
                        if (showDebugInformation) {
                            Debug.Log ("ExtractZipContent. entryFileName: " + entryFileName + " zipEntry.IsUnicodeText: " + zipEntry.IsUnicodeText);
                        }
                        progressString += "\nExtractZipContent.entryFileName: " + entryFileName + " CompressionMethod: " + zipEntry.CompressionMethod;

                        if (!Directory.Exists (fullOutputDirectoryPath))
                            Directory.CreateDirectory (fullOutputDirectoryPath);

                        try {
                            using (Stream zipStream = zip.GetInputStream (zipEntry)) {
                                if (showDebugInformation) {
                                    Debug.Log ("ExtractZipContent fullOutputPath: " + fullOutputPath);
                                }

                                progressString += "\nExtractZipContent fullOutputPath: " + fullOutputPath;
                                using (FileStream fs = File.Create (fullOutputPath)) {
                                    byte[] buffer = new byte[4096];
                                    StreamUtils.Copy (zipStream, fs, buffer);
                                }
                                // The count rises only after an entry is fully copied, and it adds
                                // to the caller's existing value.
                                numFiles = numFiles + 1;
                            }
                        }
                        catch (Exception e1) {
                            if (showDebugInformation) {
                                Debug.Log ("Error extracting zip file -40: " + e1.Message);
                            }
                            progressString += "\nError extracting zip file: -40, " + e1.Message;
                            result = -40;

                            break;
                        }

                    }
                }
            }
        }
        catch (Exception e2) {
            if (showDebugInformation) {
                Debug.Log ("ExtractZipContent exception: " + e2);
            }

            progressString += "\nError extracting zip file: -41, " + e2.Message;
            result = -41;
        }
        return result;
    }

    private static bool IsInsideFolder (string rootFullPath, string path)
    {
        string root = rootFullPath;
        // The trailing separator stops a sibling with the same prefix from matching, e.g. root
        // "/data/out" becomes "/data/out/", so "/data/out2/a.txt" is rejected. The comparison is
        // ordinal and case-sensitive.
        if (!root.EndsWith (Path.DirectorySeparatorChar.ToString ()) && !root.EndsWith (Path.AltDirectorySeparatorChar.ToString ()))
            root += Path.DirectorySeparatorChar;
        string full = Path.GetFullPath (path);
        return full.StartsWith (root, StringComparison.Ordinal);
    }
}

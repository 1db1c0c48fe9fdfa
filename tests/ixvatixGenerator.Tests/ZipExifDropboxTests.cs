/*
 * Tests ZipManager compression and extraction, and the DropboxManager folder lookup, against files
 * in a fresh temp folder per test. WriteZip builds archives with SharpZipLib, each entry holding
 * its own file name as text. ExtractZipContent is judged by its return code (1 on success, -40
 * after a wrong password and -42 for a Deflate64 entry) and by the file count it writes back
 * through numFiles. Each test deletes its temp folder at the end.
 */
using System;
using System.IO;
using System.Text;
using Unity.SharpZipLib.Zip;
using UnityEngine;
using Xunit;

public class ZipExifDropboxTests
{
    [Fact]
    public void CompressedFolderExtractsToTheSameTreeWithoutTheZipItself()
    {
        Player.Reset();
        string dir = TempDir();
        string src = Directory.CreateDirectory(Path.Combine(dir, "src", "sub")).Parent.FullName;
        File.WriteAllText(Path.Combine(src, "a.txt"), "alpha");
        File.WriteAllText(Path.Combine(src, "sub", "b.txt"), "beta");
        ZipManager zipManager = new GameObject("zip").AddComponent<ZipManager>();
        // One archive is written beside src in dir and one by CompressDirectory. Both are
        // extracted under their own base names, and each must yield exactly the two text files
        // with their subfolder.
        string beside = zipManager.CompressDirectoryToDirectory(src, "gallery2", dir);
        string inPlace = zipManager.CompressDirectory(src, "gallery");
        foreach (string zip in new[] { inPlace, beside })
        {
            string output = Path.Combine(dir, Path.GetFileNameWithoutExtension(zip));
            string progress = "";
            int numFiles = 0;
            // progress and numFiles are passed by ref and are filled by the call.
            Assert.Equal(1, ZipManager.ExtractZipContent(zip, null, output, ref progress, ref numFiles));
            Assert.Equal(2, numFiles);
            Assert.Equal("alpha", File.ReadAllText(Path.Combine(output, "a.txt")));
            Assert.Equal("beta", File.ReadAllText(Path.Combine(output, "sub", "b.txt")));
        }
        Directory.Delete(dir, true);
    }

    [Fact]
    public void PasswordZipExtractsOnlyWithTheRightPassword()
    {
        string dir = TempDir();
        string zip = WriteZip(Path.Combine(dir, "locked.zip"), "secret", "a.txt");
        string progress = "";
        int numFiles = 0;
        Assert.Equal(1, ZipManager.ExtractZipContent(zip, "secret", Path.Combine(dir, "ok"), ref progress, ref numFiles));
        Assert.Equal("a.txt", File.ReadAllText(Path.Combine(dir, "ok", "a.txt")));
        // A wrong password returns -40, and numFiles reads 1 afterwards.
        Assert.Equal(-40, ZipManager.ExtractZipContent(zip, "wrong", Path.Combine(dir, "bad"), ref progress, ref numFiles));
        Assert.Equal(1, numFiles);
        Directory.Delete(dir, true);
    }

    [Fact]
    public void EntriesPointingOutsideTheOutputFolderAreSkipped()
    {
        string dir = TempDir();
        // The first entry name climbs out of the output folder with ../, so only ok.txt is written
        // and no outEvil folder appears.
        string zip = WriteZip(Path.Combine(dir, "slip.zip"), null, "../outEvil/x.txt", "ok.txt");
        string progress = "";
        int numFiles = 0;
        Assert.Equal(1, ZipManager.ExtractZipContent(zip, null, Path.Combine(dir, "out"), ref progress, ref numFiles));
        Assert.Equal(1, numFiles);
        Assert.True(File.Exists(Path.Combine(dir, "out", "ok.txt")));
        Assert.False(Directory.Exists(Path.Combine(dir, "outEvil")));
        Directory.Delete(dir, true);
    }

    [Fact]
    public void Deflate64EntryGivesErrorCodeMinus42()
    {
        string dir = TempDir();
        string zip = WriteZip(Path.Combine(dir, "d64.zip"), null, "a.txt");
        byte[] bytes = File.ReadAllBytes(zip);
        // Scans for the ZIP local file header and central directory signatures and sets their
        // compression method field (offset 8 and 10) to 9, the ZIP method number for Deflate64.
        // Stopping 12 bytes early keeps every read and write inside the array.
        for (int i = 0; i + 12 < bytes.Length; i++)
        {
            uint signature = BitConverter.ToUInt32(bytes, i);
            if (signature == 0x04034b50 || signature == 0x02014b50)
            {
                bytes[i + (signature == 0x04034b50 ? 8 : 10)] = 9;
            }
        }
        File.WriteAllBytes(zip, bytes);
        string progress = "";
        int numFiles = 0;
        Assert.Equal(-42, ZipManager.ExtractZipContent(zip, null, Path.Combine(dir, "out"), ref progress, ref numFiles));
        // The only entry fails, so numFiles is 0.
        Assert.Equal(0, numFiles);
        Directory.Delete(dir, true);
    }

    [Fact]
    public void DropboxFolderIsThePersonalPathThenTheBusinessOneFromInfoJson()
    {
        string dir = TempDir();
        string local = Path.Combine(dir, "local"), roaming = Path.Combine(dir, "roaming");
        // Both the XDG and the Windows folder variables point at the test folders, so whichever
        // set the lookup reads leads to local or roaming.
        string[] names = { "XDG_DATA_HOME", "XDG_CONFIG_HOME", "LOCALAPPDATA", "APPDATA" };
        // Original values are saved and restored in finally, even when an assert fails.
        string[] saved = Array.ConvertAll(names, Environment.GetEnvironmentVariable);
        try
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", local);
            Environment.SetEnvironmentVariable("LOCALAPPDATA", local);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", roaming);
            Environment.SetEnvironmentVariable("APPDATA", roaming);
            // With no info.json anywhere, the lookup returns an empty string.
            Assert.Equal("", DropboxManager.GetDropboxFolderPath());
            WriteInfo(roaming, "{\"business\":{\"path\":\"/d/work\"}}");
            // A roaming info.json with only a business path yields that path.
            Assert.Equal("/d/work", DropboxManager.GetDropboxFolderPath());
            WriteInfo(local, "{\"business\":{\"path\":\"/d/biz\"},\"personal\":{\"path\":\"/d/me\"}}");
            // Once the local info.json has a personal path, that path is returned over both
            // business entries.
            Assert.Equal("/d/me", DropboxManager.GetDropboxFolderPath());
        }
        finally
        {
            for (int i = 0; i < names.Length; i++)
            {
                Environment.SetEnvironmentVariable(names[i], saved[i]);
            }
            Directory.Delete(dir, true);
        }
    }

    private static void WriteInfo(string root, string json)
    {
        // Writes json to root/Dropbox/info.json, creating the Dropbox folder first.
        File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(root, "Dropbox")).FullName, "info.json"), json);
    }

    private static string TempDir()
    {
        return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ixv-zed-" + Guid.NewGuid())).FullName;
    }

    private static string WriteZip(string path, string password, params string[] names)
    {
        using (ZipOutputStream zip = new ZipOutputStream(File.Create(path)))
        {
            // A null password leaves the archive without a password.
            zip.Password = password;
            foreach (string name in names)
            {
                zip.PutNextEntry(new ZipEntry(name));
                // Each entry's content is its own file name, so a.txt contains "a.txt", as the
                // password test checks.
                zip.Write(Encoding.ASCII.GetBytes(Path.GetFileName(name)));
                zip.CloseEntry();
            }
        }
        return path;
    }
}

/*
 * Exports a saved two-image project to a Dropbox folder and to headset storage, and checks the
 * export screen's device state. Env points the user data, config and headset folders at a temp
 * folder, and StartWithSavedProject imports alpha and beta and saves the project. The Dropbox
 * tests make the folder findable through an info.json under the data folder. The headset tests set
 * the adb path through the ADB dialog and steer the connection through IXVATIX_QUEST_CONNECTED,
 * which the open export screen keeps polling.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DeviceExportTests
{
    /// <summary>
    /// Ordinal order puts lowercase 'c' before 'j', so alpha.caldeVel precedes alpha.jpg.
    /// </summary>
    static readonly string[] Gallery = { "alpha.caldeVel", "alpha.jpg", "beta.caldeVel", "beta.jpg" };

    [Fact]
    public void DropboxExportLandsInTheDropboxProjectFolderWithItsZipOnlyZipAndDeletePreviousDoWhatTheySay()
    {
        using var env = Env();
        string dropbox = Directory.CreateDirectory(Path.Combine(env.Dir, "My Dropbox")).FullName;
        // The personal path points at My Dropbox and the business path at a folder that does not
        // exist; local is the folder Env sets as XDG_DATA_HOME.
        File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(env.Dir, "local", "Dropbox")).FullName, "info.json"),
            "{\"personal\":{\"path\":\"" + dropbox + "\"},\"business\":{\"path\":\"/nowhere\"}}");
        StartWithSavedProject(env, "Trip");
        Player.Execute("click openExportScreen");
        Player.Execute("click exportToDropbox");

        string project = Path.Combine(dropbox, "ixvatixGenerator", "Trip");
        string export = Assert.Single(Directory.GetDirectories(project));
        // Each export folder is named by a timestamp of the form yyyy-MM-dd---HH-mm-ss, and the
        // zip beside it is named by the project name, an underscore and that timestamp.
        Assert.Matches(@"^\d{4}-\d\d-\d\d---\d\d-\d\d-\d\d$", Path.GetFileName(export));
        Assert.Equal(Gallery, Names(export));
        string zip = Assert.Single(Directory.GetFiles(project));
        Assert.Equal("Trip_" + Path.GetFileName(export) + ".zip", Path.GetFileName(zip));
        using (ZipArchive archive = ZipFile.OpenRead(zip))
        {
            // Entries sit at the zip's root with no folder prefix.
            Assert.Equal(Gallery, archive.Entries.Select(e => e.FullName).OrderBy(n => n, StringComparer.Ordinal));
        }

        Directory.Delete(project, true);
        // An older export, a folder and a zip, is placed in the emptied project folder so the next
        // two exports can show what they keep.
        string previous = Directory.CreateDirectory(Path.Combine(project, "2020-01-01---00-00-00")).FullName;
        File.WriteAllText(Path.Combine(project, "Trip_2020-01-01---00-00-00.zip"), "old");
        Player.Execute("set dropboxZipToggle on");
        Player.Execute("click exportToDropbox");
        // With dropboxZipToggle on, no new folder is left: the older folder is the only one, and a
        // second zip joins the old one.
        Assert.Equal(new[] { previous }, Directory.GetDirectories(project));
        Assert.Equal(2, Directory.GetFiles(project, "Trip_*.zip").Length);

        Player.Execute("set deletionToggle on");
        Player.Execute("click exportToDropbox");
        // deletionToggle removes the older folder and zip; zip-only is still on, so one new zip is
        // all that remains.
        Assert.Empty(Directory.GetDirectories(project));
        Assert.NotEqual("Trip_2020-01-01---00-00-00.zip", Path.GetFileName(Assert.Single(Directory.GetFiles(project))));
    }

    [Fact]
    public void WithoutADropboxFolderTheDropboxExportIsDisabledAndExportsNothing()
    {
        using var env = Env();
        StartWithSavedProject(env, "Trip");

        Assert.False(Player.Find("exportToDropbox").GetComponent<Button>().interactable);
        GameObject status = Player.Find("exportToDropboxStatus");
        Assert.Equal("Dropbox folder not found", status.GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.Equal(Color.red, status.GetComponentInChildren<Image>().color);
        Player.Execute("click openExportScreen");
        Player.Execute("click exportToDropbox");
        // Calling the ProjectManager export directly, past the disabled button, writes nothing
        // either: no ixvatixGenerator folder exists anywhere under Dir.
        Player.Execute("click ProjectManager/ExportToDropbox");
        Assert.Empty(Directory.GetDirectories(env.Dir, "ixvatixGenerator", SearchOption.AllDirectories));
    }

    [Fact]
    public void QuestExportPushesTheGalleryFolderToTheHeadsetAndDeletesTheLocalCopy()
    {
        using var env = Env();
        StartWithSavedProject(env, "Holiday");
        SetAdbPath(AdbStandIn());
        Assert.True(Player.Find("adbFound").activeSelf);
        Assert.False(Player.Find("adbNotFound").activeSelf);

        Player.Execute("click openExportScreen");
        // Env leaves IXVATIX_QUEST_CONNECTED null, and in that state the screen reports the
        // headset as connected.
        Assert.Equal("Meta Quest connected", Player.Find("connectedDeviceText").GetComponent<TextMeshProUGUI>().text);
        Assert.True(Player.Find("connectedPointGreen").activeSelf);
        Player.Execute("click vrExportButton");

        string pushed = Assert.Single(Directory.GetDirectories(Path.Combine(Quest(env), "storage", "emulated", "0", "Pictures")));
        // For project Holiday the pushed folder is named "Holid " plus the timestamp.
        Assert.Matches(@"^Holid \d{4}-\d\d-\d\d---\d\d-\d\d-\d\d$", Path.GetFileName(pushed));
        Assert.Equal(Gallery, Names(pushed));
        // The gallery is built under the project's Export folder first and removed there after the
        // push.
        Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(env.Dir, "Holiday", "Export")));
        Player.Execute("click closeExportScreen");
        Player.Execute("wait 1.5");
    }

    [Fact]
    public void WithoutAnAdbExeOrAHeadsetTheVrExportStaysOffUntilThePollFindsTheQuest()
    {
        using var env = Env();
        Environment.SetEnvironmentVariable("IXVATIX_QUEST_CONNECTED", "0");
        StartWithSavedProject(env, "Holiday");
        string notAdbExe = Path.Combine(env.Dir, "adb");
        // This is a true copy of adb.exe but without the .exe extension; it is rejected, so
        // adbNotFound shows and the device text names adb.exe.
        File.Copy(AdbStandIn(), notAdbExe);
        SetAdbPath(notAdbExe);
        Assert.True(Player.Find("adbNotFound").activeSelf);
        Player.Execute("click openExportScreen");
        Assert.StartsWith("adb.exe required", VrExport());
        Player.Execute("click closeExportScreen");
        Player.Execute("wait 1.5");

        SetAdbPath(AdbStandIn());
        Player.Execute("click openExportScreen");
        Assert.Equal("Meta Quest not connected", VrExport());
        Player.Execute("click vrExportButton");
        Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(Quest(env), "storage", "emulated", "0", "Pictures")));

        Environment.SetEnvironmentVariable("IXVATIX_QUEST_CONNECTED", "1");
        // The poll picks up the changed variable within about a second and enables the button,
        // which VrExport checks.
        Player.Execute("wait 1.1");
        Assert.Equal("Meta Quest connected", VrExport());
        Assert.True(Player.Find("vrExportButton").GetComponent<Button>().interactable);
        Player.Execute("click closeExportScreen");
        Player.Execute("click openExportScreen");
        // After closing and reopening the screen the poll still runs, so dropping the variable to
        // "0" shows not connected again.
        Player.Execute("wait 2.1");
        Environment.SetEnvironmentVariable("IXVATIX_QUEST_CONNECTED", "0");
        Player.Execute("wait 1.1");
        Assert.Equal("Meta Quest not connected", VrExport());
        Player.Execute("click closeExportScreen");
        Player.Execute("wait 1.5");
    }

    // the device text, checking that the VR export button is off whenever the text is not "connected"
    static string VrExport()
    {
        string text = Player.Find("connectedDeviceText").GetComponent<TextMeshProUGUI>().text;
        Assert.Equal(text == "Meta Quest connected", Player.Find("vrExportButton").GetComponent<Button>().interactable);
        return text;
    }

    // Tools -> ADB: the path typed into the ADB screen, checked while the screen is open.
    static void SetAdbPath(string path)
    {
        Player.Execute("click OpenADBDialogue");
        Player.Execute("set pathInputField " + path);
        Player.Frame();
        Player.Execute("click CloseADBDialogue");
    }

    static string AdbStandIn()
    {
        // Walks up from the test binaries' folder through each parent and returns the first
        // stubs/adb.exe; if the root is reached without one, it throws.
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
        {
            string adb = Path.Combine(d.FullName, "stubs", "adb.exe");
            if (File.Exists(adb))
            {
                return adb;
            }
        }
        throw new FileNotFoundException("stubs/adb.exe");
    }

    static string[] Names(string dir)
    {
        // Top-level names only, sorted ordinally so the comparison does not depend on the file
        // system's listing order.
        return Directory.GetFileSystemEntries(dir).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
    }

    // A temp folder for the program's root, the user's data folders (no Dropbox unless a test writes info.json) and the headset storage.
    static SceneEnv Env()
    {
        var env = new SceneEnv();
        return env.Set(("XDG_DATA_HOME", Path.Combine(env.Dir, "local")), ("XDG_CONFIG_HOME", Path.Combine(env.Dir, "roaming")), ("IXVATIX_QUEST_DIR", Quest(env)),
            ("IXVATIX_QUEST_CONNECTED", null));
    }

    static string Quest(SceneEnv env) => Path.Combine(env.Dir, "quest");

    // The scene started, two images imported through the file dialog, the project saved as <Dir>/<name>.ixvatixGallery.
    static void StartWithSavedProject(SceneEnv env, string name)
    {
        env.Start(1);
        // Both image paths go into one dialog answer, separated by "|", as a multi-file selection.
        Player.Answers.Enqueue(string.Join("|", env.Images("alpha", "beta")));
        Player.Execute("click FileDialogAsync/OpenFiles");
        Player.Execute("wait 1");
        Assert.Equal(2, MainScene.Get<ProjectManager>().timelineContent.transform.childCount);
        env.Save(name + ".ixvatixGallery");
    }
}

/*
 * Runs the export jobs of a live scene from end to end and checks the files they leave. Import
 * drops images on the window, ImportWithAudio also gives the first image background audio and a
 * voice-over, and Deactivate turns images off, so a test can check that only active images are
 * exported. Tree turns each result folder into a sorted list of relative paths, which the tests
 * compare with expected lists.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SceneEnv;

public class ExportJobsTests
{
    [Fact]
    public void ExportToTheProjectFolderSavesAnUnsavedProjectFirstThenWritesTheActiveImagesAndTheirAudio()
    {
        using var env = new SceneEnv().Start(1);
        Assert.False(Player.Find("openExportScreen").GetComponent<Button>().interactable);
        ImportWithAudio(env, "001 Alpha", "002 Beta", "003 Gamma");
        // Index 2 is 003 Gamma, so Alpha and Beta remain active and the counter shows 2.
        Deactivate(2);
        Player.Frame();
        Assert.True(Player.Find("openExportScreen").GetComponent<Button>().interactable);
        Assert.Equal(("2", "ITEMS"), (Player.Find("numberOfImagesText").GetComponent<TextMeshProUGUI>().text, Player.Find("imagesText").GetComponent<TextMeshProUGUI>().text));

        Player.Execute("click openExportScreen");
        // The project has no file yet, so exporting first asks where to save it; the answer Trip
        // becomes Trip.ixvatixGallery.
        Player.Answers.Enqueue(Path.Combine(env.Dir, "Trip"));
        Player.Execute("click exportToProjectButton");
        Player.Frame();

        string project = Path.Combine(env.Dir, "Trip.ixvatixGallery");
        Assert.Equal(project, MainScene.Get<ProjectManager>().projectFileNameAndPath);
        // The saved project lists all three images, the deactivated one included, while the export
        // holds only the active two.
        Assert.Equal(3, File.ReadAllLines(project).Count(l => l.EndsWith(".jpg")));
        string export = Assert.Single(Directory.GetDirectories(Path.Combine(env.Dir, "Trip", "Export")));
        Assert.Matches(@"^\d{4}-\d\d-\d\d---\d\d-\d\d-\d\d$", Path.GetFileName(export));
        // Audio is copied into backgroundAudio and voiceOver subfolders, and Alpha's .caldeVel
        // points at those copies by relative path instead of the original media path.
        Assert.Equal(new[] { "001 Alpha.caldeVel", "001 Alpha.jpg", "002 Beta.caldeVel", "002 Beta.jpg", "backgroundAudio", "backgroundAudio/music.wav", "voiceOver", "voiceOver/voice.wav" }, Tree(export));
        Assert.Equal(File.ReadAllBytes(Path.Combine(env.Media, "music.wav")), File.ReadAllBytes(Path.Combine(export, "backgroundAudio", "music.wav")));
        string alpha = File.ReadAllText(Path.Combine(export, "001 Alpha.caldeVel"));
        Assert.Contains("audioBackgroundFile backgroundAudio/music.wav\n", alpha);
        Assert.Contains("audioVoiceOverFile voiceOver/voice.wav\n", alpha);
        Assert.DoesNotContain(env.Media, alpha);
        Assert.DoesNotContain("audio", File.ReadAllText(Path.Combine(export, "002 Beta.caldeVel")));
        Assert.True(Player.Find("exportSummaryIcon").activeSelf);
        Player.Execute("click closeExportScreen");
        Player.Execute("wait 1.5");
    }

    [Fact]
    public void RenameTrimPrefixAndHidePrefixShapeTheExportedNamesAndRepeatedNamesAreNumbered()
    {
        using var env = new SceneEnv().Start(1);
        // The last image comes from a subfolder but shares the first one's name; with Beta off,
        // 001 Alpha, 003 Gamma and a second 001 Alpha are active.
        Import(env, "001 Alpha", "002 Beta", "003 Gamma", "other/001 Alpha");
        Deactivate(1);
        env.Save("Trip");
        string exports = Path.Combine(env.Dir, "Trip", "Export");

        Player.Execute("click ProjectManager/ExportOrSaveProject");
        // renameToggle is still off here, yet the two active images named 001 Alpha make the
        // export number every file in timeline order.
        Assert.Equal(new[] { "01 001 Alpha.caldeVel", "01 001 Alpha.jpg", "02 003 Gamma.caldeVel", "02 003 Gamma.jpg", "03 001 Alpha.caldeVel", "03 001 Alpha.jpg" },
            Tree(Assert.Single(Directory.GetDirectories(exports))));

        Deactivate(3);
        Player.Execute("set trimOriginalPrefixToggle on");
        Player.Execute("set hidePrefixToggle on");
        Player.Execute("set deletionToggle on");
        Player.Execute("click ProjectManager/ExportOrSaveProject");
        string export = Assert.Single(Directory.GetDirectories(exports));
        // trimOriginalPrefixToggle cuts the "001 " and "003 " prefixes from the names;
        // hidePrefixToggle is what writes trimFilenameStart True into each .caldeVel.
        Assert.Equal(new[] { "Alpha.caldeVel", "Alpha.jpg", "Gamma.caldeVel", "Gamma.jpg" }, Tree(export));
        Assert.Contains("trimFilenameStart True\n", File.ReadAllText(Path.Combine(export, "Gamma.caldeVel")));

        Player.Execute("set renameToggle on");
        Player.Execute("click ProjectManager/ExportOrSaveProject");
        Assert.Equal(new[] { "01 Alpha.caldeVel", "01 Alpha.jpg", "02 Gamma.caldeVel", "02 Gamma.jpg" }, Tree(Assert.Single(Directory.GetDirectories(exports))));

        Player.Execute("set hidePrefixToggle off");
        Player.Execute("click ProjectManager/ExportOrSaveProject");
        // With hidePrefixToggle off the trimFilenameStart line is gone, while the names stay
        // numbered and trimmed.
        Assert.DoesNotContain("trimFilenameStart", File.ReadAllText(Path.Combine(Assert.Single(Directory.GetDirectories(exports)), "02 Gamma.caldeVel")));
    }

    [Fact]
    public void DeletePreviousZipOpenFolderAndSendDialogOptionsActAndAreRememberedAtTheNextStart()
    {
        using var env = new SceneEnv().Start(1);
        Import(env, "001 Alpha", "002 Beta");
        env.Save("Trip");
        string old = Directory.CreateDirectory(Path.Combine(env.Dir, "Trip", "Export", "2020-01-01---00-00-00")).FullName;
        Player.Execute("click ProjectManager/ExportOrSaveProject");
        // With the default toggles the new folder sits beside the older one, with no zip, no
        // folder opened and no send dialog.
        string export = Assert.Single(Directory.GetDirectories(Path.Combine(env.Dir, "Trip", "Export")), d => d != old);
        Assert.DoesNotContain("Trip.zip", Tree(export));
        Assert.Empty(Application.OpenedUrls);
        Assert.False(Player.Find("sendGalleryDialogue").activeSelf);
        // Removed so that after the next export only the older folder or a new one can be left.
        Directory.Delete(export, true);

        foreach (string toggle in new[] { "deletionToggle", "zipToggle", "openFolderToggle", "sendGalleryToggle" })
        {
            Player.Execute("set " + toggle + " on");
        }
        Player.Execute("click openExportScreen");
        Player.Execute("click ProjectManager/ExportOrSaveProject");
        export = Assert.Single(Directory.GetDirectories(Path.Combine(env.Dir, "Trip", "Export")));
        Assert.NotEqual(old, export);
        Assert.Contains("Trip.zip", Tree(export));
        // openFolderToggle opens the export folder, passed as a quoted path with backslash
        // separators.
        Assert.Equal("\"" + export.Replace("/", "\\") + "\"", Assert.Single(Application.OpenedUrls));
        Assert.True(Player.Find("sendGalleryDialogue").activeSelf);
        Assert.False(Player.Find("exportScreen").activeSelf);

        // After a restart all four toggles set above are still on, and renameToggle keeps its off
        // default.
        env.Start(1);
        ProjectManager pm = MainScene.Get<ProjectManager>();
        Assert.Equal((true, true, true, true, false), (pm.deletionToggle.isOn, pm.zipToggle.isOn, pm.openFolderToggle.isOn, pm.sendGalleryToggle.isOn, pm.renameToggle.isOn));
    }

    [Fact]
    public void ExportToAChosenFolderWritesTheSameGalleryThereWithoutTimestampAndACancelWritesNothing()
    {
        using var env = new SceneEnv().Start(1);
        ImportWithAudio(env, "001 Alpha", "002 Beta", "003 Gamma");
        Deactivate(1);
        string chosen = Directory.CreateDirectory(Path.Combine(env.Dir, "chosen")).FullName;

        // The first dialog answer holds no path, and the chosen folder must stay empty.
        Player.Answers.Enqueue("");
        Player.Execute("click ExportProjectToPC");
        Player.Frame();
        Assert.Empty(Directory.GetFileSystemEntries(chosen));

        Player.Execute("set zipToggle on");
        Player.Answers.Enqueue(chosen);
        Player.Execute("click ExportProjectToPC");
        Player.Frame();
        string gallery = Path.Combine(chosen, "MyGallery");
        // The gallery goes into a MyGallery folder with no timestamp, and it is the only top-level
        // entry.
        Assert.Equal(new[] { "MyGallery" }, Tree(chosen).Where(n => !n.Contains('/')));
        Assert.Equal(new[] { "001 Alpha.caldeVel", "001 Alpha.jpg", "003 Gamma.caldeVel", "003 Gamma.jpg", "MyGallery.zip", "backgroundAudio", "backgroundAudio/music.wav",
            "voiceOver", "voiceOver/voice.wav" }, Tree(gallery));
        Assert.Contains("audioVoiceOverFile voiceOver/voice.wav\n", File.ReadAllText(Path.Combine(gallery, "001 Alpha.caldeVel")));
        // Exporting to a chosen folder leaves the project unsaved.
        Assert.Equal("", MainScene.Get<ProjectManager>().projectFileNameAndPath);
    }

    [Fact]
    public void TheZippedExportExtractsToTheExportedTreeAndANonZipGivesMinus41()
    {
        using var env = new SceneEnv().Start(1);
        ImportWithAudio(env, "001 Alpha", "002 Beta");
        env.Save("Trip");
        Player.Execute("set zipToggle on");
        Player.Execute("click ProjectManager/ExportOrSaveProject");
        string export = Assert.Single(Directory.GetDirectories(Path.Combine(env.Dir, "Trip", "Export")));

        string output = Path.Combine(env.Dir, "unzipped"), progress = "";
        int numFiles = 0;
        // A return of 1 means success. The six files counted are two .caldeVel, two jpg, music.wav
        // and voice.wav; folders are not counted.
        Assert.Equal(1, ZipManager.ExtractZipContent(Path.Combine(export, "Trip.zip"), null, output, ref progress, ref numFiles));
        Assert.Equal(6, numFiles);
        // The extracted tree equals the export minus its zip, so the zip keeps the audio
        // subfolders.
        Assert.Equal(Tree(export).Where(n => n != "Trip.zip"), Tree(output));
        Assert.Equal(File.ReadAllBytes(Path.Combine(export, "voiceOver", "voice.wav")), File.ReadAllBytes(Path.Combine(output, "voiceOver", "voice.wav")));

        // A .caldeVel is not a zip and gives -41; numFiles keeps the 6 from the earlier call.
        Assert.Equal(-41, ZipManager.ExtractZipContent(Path.Combine(export, "001 Alpha.caldeVel"), null, Path.Combine(env.Dir, "bad"), ref progress, ref numFiles));
        Assert.Equal(6, numFiles);
    }

    // relative paths of every file and folder under dir, '/'-separated, in ordinal order
    static string[] Tree(string dir)
    {
        // Folders are listed as well as files, so backgroundAudio appears before
        // backgroundAudio/music.wav; backslashes become '/' so that lists match on every platform.
        return Directory.GetFileSystemEntries(dir, "*", SearchOption.AllDirectories).Select(p => Path.GetRelativePath(dir, p).Replace('\\', '/'))
            .OrderBy(n => n, StringComparer.Ordinal).ToArray();
    }

    // images (8x4 jpgs, names may hold a subfolder) dropped on the window in this order
    static void Import(SceneEnv env, params string[] names)
    {
        // One drop command carries all paths joined by " | ", and the wait lets the import finish
        // before the timeline count is checked.
        Player.Execute("drop " + string.Join(" | ", env.Images(names)));
        Player.Execute("wait 1");
        Assert.Equal(names.Length, MainScene.Get<ProjectManager>().timelineContent.transform.childCount);
    }

    // the images imported, and the first one (selected after the import) given background audio and a voice-over through the audio dialogs
    static void ImportWithAudio(SceneEnv env, params string[] names)
    {
        Import(env, names);
        // After the import the first image is the current one, so the audio dialogs below attach
        // to it.
        Assert.EndsWith(names[0] + ".jpg", LocalGallery.currentImageDrariTec.imageURL);
        foreach (var (button, file, seconds) in new[] { ("OpenBackgroundAudioFile", "music.wav", 0.2), ("OpenVoiceOverAudioFile", "voice.wav", 0.1) })
        {
            // The path lies under env.Media, and the result of Wav is queued as the answer to the
            // dialog that the click opens.
            Player.Answers.Enqueue(Wav(Path.Combine(env.Media, file), seconds));
            Player.Execute("click " + button);
            Player.Frame();
        }
        Player.Execute("wait 0.2");
        // The image keeps the absolute media path; the export tests show the written .caldeVel
        // holding a relative one instead.
        Assert.Equal(Path.Combine(env.Media, "voice.wav"), LocalGallery.currentImageDrariTec.audioVoiceOverFile);
    }

    // the thumbnail's status button: the image is deactivated
    static void Deactivate(int index)
    {
        Transform thumb = MainScene.Get<ProjectManager>().timelineContent.transform.GetChild(index);
        // Calls the status handler directly with the thumbnail's button and image URL, and treats
        // the non-interactable button as the sign that the image is off.
        MainScene.Get<LocalGallery>().ClickedStatusButton(thumb.GetComponent<Button>(), thumb.GetComponent<ImageDrariTec>().imageURL);
        Assert.False(thumb.GetComponent<Button>().interactable);
    }
}

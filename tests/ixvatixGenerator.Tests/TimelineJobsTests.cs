/*
 * Exercises importing media into the timeline through the file dialog, dropped files and a dropped
 * project file, then selecting, navigating, closing and sorting the resulting thumbnails. Start
 * builds a fresh scene and a folder of generated JPEGs with EXIF, a PNG, an .mp4 and a text file.
 * Import queues a |-joined path list as the dialog's answer, clicks OpenFiles and waits for the
 * import. Timeline reads the children of timelineContent in order, and Names and Selected map them
 * to file names and to the enabled state of each thumbnail's Selected image, so every assertion
 * compares position by position.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SceneEnv;

public class TimelineJobsTests
{
    /// <summary>
    /// Every thumbnail is a clone of one prefab and shares this name; "#n" in a click command picks
    /// the nth, counting from 1, so "#2" is the thumbnail at index 1.
    /// </summary>
    const string Thumb = "thumbnailPrefab(Clone)";

    [Fact]
    public void DialogImportMakesThumbnailsInOrderWithExifSidecarAndTextureSkipsADuplicateAndInsertsAfterTheSelection()
    {
        using var env = Start();
        // A .caldeVel file with the same base name sets the imageFormat of img2.jpg, which is
        // checked below as VR_360_mono.
        File.WriteAllText(Path.Combine(env.Dir, "img2.caldeVel"), "imageFormat VR_360_mono\n");
        Import(env.Dir, "img10.jpg", "img2.jpg", "pic.png", "clip.mp4");

        // A dialog import keeps the order the dialog returned, unlike the natural order used for
        // drops.
        Assert.Equal(new[] { "img10.jpg", "img2.jpg", "pic.png", "clip.mp4" }, Names());
        // The JPEGs and the PNG get textures of their own pixel size, while the .mp4 gets 64x64.
        Assert.Equal(new[] { "64x32", "40x30", "24x24", "64x64" }, Timeline().Select(t => t.GetComponentInChildren<RawImage>().texture).Select(t => t.width + "x" + t.height));
        ImageDrariTec first = Timeline()[0].GetComponent<ImageDrariTec>();
        // These values come from the EXIF Start wrote into img10: width 64, latitude 48 and its
        // capture year.
        Assert.Equal(("Acme", 64, 48f, 2020), (first.jpegCameraMake, first.jpegWidth, first.jpegGPSLatitude, first.captureTimeYear));
        Assert.Equal(ImageDrariTec.ImageFormat.VR_360_mono, Timeline()[1].GetComponent<ImageDrariTec>().imageFormat);
        Assert.Same(Timeline()[0], MainScene.Get<SelectionManager>().currentSelectedGameObject);
        Assert.False(Player.Find("importWarningScreen").activeSelf);

        // img1 gets new EXIF after Start: the make has a trailing space that is trimmed on import,
        // plus a model, a capture time and negative GPS values.
        Exif(Path.Combine(env.Dir, "img1.jpg"), "Acme ", "Cam 1", null, new DateTime(2024, 5, 6, 7, 8, 9), -48.5f, -11.25f);
        Player.Execute("click " + Thumb + "#2");
        Player.Execute("click File");
        // img10 is already in the timeline and is skipped, while img1 goes in right after the
        // selected thumbnail #2 (img2.jpg), landing at index 2.
        Player.Answers.Enqueue(Path.Combine(env.Dir, "img10.jpg") + "|" + Path.Combine(env.Dir, "img1.jpg"));
        Player.Execute("click Import media after selection...");
        Player.Execute("wait 3");

        Assert.Equal(new[] { "img10.jpg", "img2.jpg", "img1.jpg", "pic.png", "clip.mp4" }, Names());
        ImageDrariTec added = Timeline()[2].GetComponent<ImageDrariTec>();
        // The original capture time is kept as text in EXIF's colon-separated form, and its parts
        // fill the separate captureTime fields.
        Assert.Equal(("Acme", "Cam 1", 30, 20, "2024:05:06 07:08:09"), (added.jpegCameraMake, added.jpegCameraModel, added.jpegWidth, added.jpegHeight, added.jpegDateTimeOriginal));
        Assert.Equal((2024, 5, 6, 7, 8, 9, -48.5f, -11.25f), (added.captureTimeYear, added.captureTimeMonth, added.captureTimeDay, added.captureTimeHour,
            added.captureTimeMinute, added.captureTimeSecond, added.jpegGPSLatitude, added.jpegGPSLongitude));
        // Skipping the duplicate still shows the warning, even though img1 was imported.
        Assert.True(Player.Find("importWarningScreen").activeSelf);
        Assert.Contains("already imported", Player.Find("importWarningMessage").GetComponent<TextMeshProUGUI>().text);
        Assert.Empty(env.Errors);
    }

    [Fact]
    public void MissingFilesShowTheImportWarningAndTheRestStillImport()
    {
        using var env = Start();
        Import(env.Dir, "gone.jpg", "img1.jpg");

        Assert.Equal(new[] { "img1.jpg" }, Names());
        Assert.True(Player.Find("importWarningScreen").activeSelf);
        // Exactly one skipped file gets the singular wording and a single reason.
        Assert.StartsWith("1 file was skipped during Import.\n\nBecause the file does not exist.", Player.Find("importWarningMessage").GetComponent<TextMeshProUGUI>().text);

        Player.Execute("click closeImportWarningScreen");
        Assert.False(Player.Find("importWarningScreen").activeSelf);
        // Now img1 is a duplicate and gone.jpg is still missing, so nothing imports and the
        // message counts each reason.
        Import(env.Dir, "gone.jpg", "img1.jpg");
        Assert.Equal(new[] { "img1.jpg" }, Names());
        Assert.True(Player.Find("importWarningScreen").activeSelf);
        Assert.StartsWith("All files were skipped during import.\n\nBecause 1 file does not exist and 1 file is already imported.",
            Player.Find("importWarningMessage").GetComponent<TextMeshProUGUI>().text);
        // When some files import, each skipped file is listed with its own reason; the regex
        // allows any text between the two reasons.
        Import(env.Dir, "gone.jpg", "img1.jpg", "img2.jpg");
        Assert.Equal(new[] { "img1.jpg", "img2.jpg" }, Names());
        Assert.Matches("^1 file was skipped during Import.\n\nBecause the file does not exist.(.|\n)*Because the file is already imported.",
            Player.Find("importWarningMessage").GetComponent<TextMeshProUGUI>().text);
    }

    [Fact]
    public void DroppedMediaImportInNaturalOrderAndADroppedProjectFileOpensThatProject()
    {
        using var env = Start();
        // Dropped paths are separated by " | "; notes.txt is not media and is left out, and the
        // rest import in natural order, so img2 comes before img10.
        Player.Execute("drop " + string.Join(" | ", new[] { "img10.jpg", "pic.png", "img2.jpg", "notes.txt" }.Select(f => Path.Combine(env.Dir, f))));
        Player.Execute("wait 3");

        Assert.Equal(new[] { "img2.jpg", "img10.jpg", "pic.png" }, Names());
        Assert.Same(Timeline()[0], MainScene.Get<SelectionManager>().currentSelectedGameObject);

        string project = Path.Combine(env.Dir, "Trip.ixvatixGallery");
        File.WriteAllLines(project, new[] { Header,
            Path.Combine(env.Dir, "clip.mp4"), Path.Combine(env.Dir, "img1.jpg") });
        // The drop above set unsavedChangesExist, which is cleared before the project is dropped;
        // the project's entries then replace the timeline instead of being added to it.
        MainScene.Get<ProjectManager>().unsavedChangesExist = false;
        Player.Execute("drop " + project);
        Player.Execute("wait 3");

        Assert.Equal(new[] { "clip.mp4", "img1.jpg" }, Names());
        Assert.Equal("Trip.ixvatixGallery", Player.Find("titleTextMesh").GetComponent<TextMeshProUGUI>().text);
        Assert.Empty(env.Errors);
    }

    [Fact]
    public void ClicksKeysAndStatusSelectDeactivateAndCloseThumbnailsAndTheHoverPanelShowsTheDetails()
    {
        using var env = Start();
        File.WriteAllText(Path.Combine(env.Dir, "img2.caldeVel"), "imageFormat VR_360_mono\n");
        Import(env.Dir, "img10.jpg", "img2.jpg", "pic.png", "clip.mp4");

        Player.Execute("click " + Thumb + "#2");
        // A shift-click selects the range from the last clicked thumbnail, and a ctrl-click
        // toggles only the one clicked.
        Player.Execute("click shift+" + Thumb + "#4");
        Assert.Equal(new[] { false, true, true, true }, Selected());
        Player.Execute("click ctrl+" + Thumb + "#3");
        Assert.Equal(new[] { false, true, false, true }, Selected());

        Player.Execute("click " + Thumb + "#2");
        // The hover panel appears after a delay; its position counts from 1.
        Player.Execute("wait 1.5");
        Assert.True(Player.Find("hoverPanel").activeSelf);
        Assert.Equal("40 × 30px, Pos: 2", Player.Find("hoverPanel/Resolution/Number").GetComponent<TextMeshProUGUI>().text);
        Assert.True(Player.Find("hoverPanel/Format/vr360Format").GetComponent<Image>().enabled);
        Assert.Equal(Color.white, Player.Find("hoverPanel/Effects/Time and date/Icon").GetComponent<Image>().color);

        // The arrow keys step the displayed image, and End and Home jump to the last and first;
        // the extra frame lets the display name update.
        foreach (var (key, expected) in new[] { ("RightArrow", "pic.png"), ("LeftArrow", "img2.jpg"), ("End", "clip.mp4"), ("Home", "img10.jpg") })
        {
            Player.Execute("key " + key);
            Player.Frame();
            Assert.EndsWith(expected, MainScene.Get<LocalGallery>().displayImageName.text);
        }
        // Returns the display to the selected thumbnail, img2.jpg, which was clicked before the
        // key steps.
        Player.Execute("click ClickSelectedSiblingImage");
        Player.Frame();
        Assert.EndsWith("img2.jpg", MainScene.Get<LocalGallery>().displayImageName.text);
        Player.Execute("key ctrl+A");
        Assert.Equal(new[] { true, true, true, true }, Selected());
        Player.Execute("click " + Thumb + "#3");
        // The plain click leaves only pic.png selected, so Delete removes just it; Unity destroys
        // objects at the end of a frame, hence the two frames before reading the timeline.
        Player.Execute("key Delete");
        Player.Frames(2);
        Assert.Equal(new[] { "img10.jpg", "img2.jpg", "clip.mp4" }, Names());
        // The selection passes to clip.mp4, which now sits where pic.png was.
        Assert.Equal(new[] { false, false, true }, Selected());

        // Clicking a thumbnail's Status child deactivates it, which makes its Button
        // non-interactable.
        Player.Execute("click " + Thumb + "#1/Status");
        Player.Frame();
        Assert.False(Timeline()[0].GetComponent<Button>().interactable);
        Assert.False(MainScene.Get<SelectionManager>().isThumbInteractable(Timeline()[0]));
        // closeInactiveImages removes the deactivated img10, closeSelectedImages removes the still
        // selected clip.mp4, and closeAllImages empties the timeline and brings back the import
        // screen.
        Player.Execute("click closeInactiveImages");
        Player.Frame();
        Assert.Equal(new[] { "img2.jpg", "clip.mp4" }, Names());
        Player.Execute("click closeSelectedImages");
        Player.Frame();
        Assert.Equal(new[] { "img2.jpg" }, Names());
        Player.Execute("click closeAllImages");
        Player.Frame();
        Assert.Empty(Timeline());
        Assert.True(Player.Find("importScreen").activeSelf);
        Assert.Empty(env.Errors);
    }

    [Fact]
    public void SortByNameAndByDateReordersTheThumbnailsAndTicksTheChosenOrder()
    {
        using var env = Start();
        string[] files = { "img10.jpg", "img2.jpg", "pic.png", "clip.mp4" };
        int[] years = { 2020, 2021, 2019, 2022 };
        // The write years give date order pic.png, img10, img2, clip.mp4, which differs from every
        // name order.
        for (int i = 0; i < files.Length; i++)
        {
            File.SetLastWriteTime(Path.Combine(env.Dir, files[i]), new DateTime(years[i], 1, 1));
        }
        Import(env.Dir, files);

        // Name sorting compares plain strings, so img10 comes before img2; a drop uses natural
        // order instead.
        Player.Execute("click sortNameAsc");
        Assert.Equal(new[] { "clip.mp4", "img10.jpg", "img2.jpg", "pic.png" }, Names());
        Assert.True(Player.Find("nameAscCheck").activeSelf);
        Player.Execute("click sortDateDesc");
        Assert.Equal(new[] { "clip.mp4", "img2.jpg", "img10.jpg", "pic.png" }, Names());
        Player.Execute("click sortDateAsc");
        Assert.Equal(new[] { "pic.png", "img10.jpg", "img2.jpg", "clip.mp4" }, Names());
        Assert.Equal((false, true), (Player.Find("nameAscCheck").activeSelf, Player.Find("dateAscCheck").activeSelf));
        // pic.png now ties with clip.mp4 in the same year, so only the years are compared; the new
        // time shows that sorting reads each file's time again.
        File.SetLastWriteTime(Path.Combine(env.Dir, "pic.png"), new DateTime(2022, 1, 1));
        Player.Execute("click sortDateDesc");
        Assert.Equal(new[] { 2022, 2022, 2021, 2020 }, Names().Select(n => File.GetLastWriteTime(Path.Combine(env.Dir, n)).Year));
    }

    // A fresh scene and a folder of media: JPEGs with EXIF (camera, capture time, GPS), a PNG, an .mp4 name.
    static SceneEnv Start()
    {
        SceneEnv env = new SceneEnv(false).Start();
        foreach (var (name, width, height, year, latitude) in new[] { ("img10", 64, 32, 2020, 48f), ("img2", 40, 30, 2021, 40f), ("img1", 30, 20, 2022, 45f) })
        {
            // Jpeg returns the path it wrote, and Exif adds tags to that file; each JPEG gets its
            // own size, year and latitude so the assertions can tell them apart.
            Exif(Jpeg(Path.Combine(env.Dir, name + ".jpg"), width, height), "Acme", null, null, new DateTime(year, 6, 1, 12, 0, 0), latitude, 11f);
        }
        File.WriteAllBytes(Path.Combine(env.Dir, "pic.png"), new Texture2D(24, 24).EncodeToPNG());
        // Only eight header bytes are written to clip.mp4.
        File.WriteAllBytes(Path.Combine(env.Dir, "clip.mp4"), new byte[] { 0, 0, 0, 0x18, (byte)'f', (byte)'t', (byte)'y', (byte)'p' });
        File.WriteAllText(Path.Combine(env.Dir, "notes.txt"), "not media");
        return env;
    }

    static void Import(string dir, params string[] files)
    {
        // The dialog answer for several files is their full paths joined with "|".
        Player.Answers.Enqueue(string.Join("|", files.Select(f => Path.Combine(dir, f))));
        Player.Execute("click OpenFiles");
        Player.Execute("wait 3");
    }

    static GameObject[] Timeline()
    {
        Transform content = Player.Find("timelineContent").transform;
        // Destroyed children stay in the transform until the end of the frame; Unity objects test
        // false once destroyed, so Where(g => g) drops them.
        return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).gameObject).Where(g => g).ToArray();
    }

    static string[] Names() => Timeline().Select(t => Path.GetFileName(t.GetComponent<ImageDrariTec>().imageURL)).ToArray();

    static bool[] Selected() => Timeline().Select(t => t.transform.Find("Selected").GetComponent<Image>().enabled).ToArray();
}

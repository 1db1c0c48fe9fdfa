/*
 * Each test starts the scene in a SceneEnv with IXVATIX_HOST_MAP pointing the listed host names at
 * a local WebServer. It then drives the UI with Player.Execute clicks and polls the scene with
 * RunUntil. The first test zips a generated map into the served folder, downloads it and converts
 * a generated photo. It then checks the output pixels, the tags copied to the output, the opened
 * folder and the deletion of the maps. The second serves an empty folder, so the download gets a
 * 404, and checks that nothing is left behind. The third serves a version page three ways and
 * checks that only a newer version opens the popup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using OpenCVForUnity.CoreModule;
using OpenCVForUnity.ImgcodecsModule;
using StandIns;
using TMPro;
using UnityEngine;
using Xunit;
using static SceneEnv;

// The dual-fisheye converter (maps downloaded from the web stand-in) and the version check (page on the web stand-in).
public class ConverterVersionTests
{
    static readonly string[] Hosts = { "files.example", "www.dropbox.com", "updates.example" };

    [Fact]
    public void ConverterDownloadsTheMapsConvertsAPhotoWithItsTagsOpensTheFolderAndDeletesTheMaps()
    {
        using var env = new SceneEnv();
        string served = Directory.CreateDirectory(Path.Combine(env.Dir, "served")).FullName;
        string maps = Directory.CreateDirectory(Path.Combine(env.Dir, "maps")).FullName;
        // The map is 32x16, the same size as the photo, which is why the converted output must
        // also come out at 32 by 16.
        WriteMirrorMap(Path.Combine(maps, "R5_5.2mm.pfm"), 32, 16);
        ZipFile.CreateFromDirectory(maps, Path.Combine(served, "2025-04-pfm.zip"));
        string shots = Directory.CreateDirectory(Path.Combine(env.Dir, "shots")).FullName;
        WritePhoto(Path.Combine(shots, "photo.jpg"));
        using var server = new WebServer(served);
        env.Set(("IXVATIX_HOST_MAP", server.HostMap(Hosts))).Start();
        IxvatixConverter converter = MainScene.Get<IxvatixConverter>();
        TextMeshProUGUI label = converter.downloadDataButton.GetComponentInChildren<TextMeshProUGUI>();
        // The map from the served zip is expected unpacked into a folder under exr-maps that is
        // named after the zip.
        string mapFile = Path.Combine(Application.temporaryCachePath, "ixvatixConverter", "exr-maps", "2025-04", "R5_5.2mm.pfm");

        Player.Execute("click downloadData");
        var labels = new List<string>();
        // The label text is recorded on every poll, so the progress text ending in "%" can still
        // be checked after the loop stops. The loop stops only when the map file exists and the
        // label is back to "Download".
        Assert.True(RunUntil(() => { labels.Add(label.text); return File.Exists(mapFile) && label.text == "Download"; }));
        Assert.Contains(labels, l => l.EndsWith("%"));
        Assert.Equal(File.ReadAllBytes(Path.Combine(maps, "R5_5.2mm.pfm")), File.ReadAllBytes(mapFile));
        // An empty .cache folder means the downloaded zip was removed after unpacking.
        Assert.Empty(Directory.GetFiles(Path.Combine(Application.temporaryCachePath, ".cache")));
        // Once the maps are present, download is disabled while delete and browse are enabled.
        Assert.Equal((false, true, true), (converter.downloadDataButton.interactable, converter.deleteDownloadedDataButton.interactable, converter.browseButton.interactable));

        // The queued folder is what the browse click puts into the path field, as the next assert
        // expects.
        Player.Answers.Enqueue(shots);
        Player.Execute("click browse");
        Assert.Equal(shots, converter.pathInputfield.text);
        Assert.True(RunUntil(() => converter.executeButton.interactable));
        Player.Execute("click execute");
        Assert.True(RunUntil(() => converter.resultsTextMesh.text.StartsWith("Status: finished")));

        string output = Path.Combine(shots, "output", "photo.jpg");
        Mat result = Imgcodecs.imread(output);
        // The map reads from column 31 - x and from the same row. Output (4,4) therefore comes
        // from photo column 27, which is blue (BGR 255,0,0), and (4,27) comes from column 4, which
        // is red. In the lower half, (12,4) takes white and (12,27) takes green.
        Assert.Equal((32, 16), (result.cols(), result.rows()));
        AssertColor(result, 4, 4, 255, 0, 0);
        AssertColor(result, 4, 27, 0, 0, 255);
        AssertColor(result, 12, 4, 255, 255, 255);
        AssertColor(result, 12, 27, 0, 255, 0);
        ImageDrariTec tags = new GameObject("tags").AddComponent<ImageDrariTec>();
        // The tags are read back from the converted file, so they show that the photo's EXIF was
        // carried over into the output.
        MainScene.Get<MetadataInspector>().LoadMetadataFromPath(output, tags, false);
        Assert.Equal(("Canon", "Canon EOS R5", "RF5.2mm F2.8 L DUAL FISHEYE"), (tags.jpegCameraMake, tags.jpegCameraModel, tags.jpegLensModel));
        // GPS values are compared to 4 decimal places.
        Assert.Equal(-48.5f, tags.jpegGPSLatitude, 4);
        Assert.Equal(11.25f, tags.jpegGPSLongitude, 4);

        Player.Execute("click openFolder");
        // The opened path is the folder in double quotes, with forward slashes turned into
        // backslashes.
        Assert.Equal("\"" + shots.Replace("/", "\\") + "\"", Application.OpenedUrls.Last());

        Player.Execute("click deleteDownloadedData");
        Assert.False(Directory.Exists(Path.Combine(Application.temporaryCachePath, "ixvatixConverter", "exr-maps")));
        // Deleting the maps returns the three buttons to the state they had before any download.
        Assert.Equal((true, false, false), (converter.downloadDataButton.interactable, converter.deleteDownloadedDataButton.interactable, converter.browseButton.interactable));
    }

    [Fact]
    public void FailedMapDownloadLeavesNoMapsAndNoTemporaryZip()
    {
        using var env = new SceneEnv();
        // The served folder is empty, so every request gets a 404.
        using var server = new WebServer(Directory.CreateDirectory(Path.Combine(env.Dir, "empty")).FullName);
        env.Set(("IXVATIX_HOST_MAP", server.HostMap(Hosts))).Start();
        IxvatixConverter converter = MainScene.Get<IxvatixConverter>();
        var logs = new List<string>();
        Application.logMessageReceived += (text, stack, type) => logs.Add(text);

        string label = converter.downloadDataButton.GetComponentInChildren<TextMeshProUGUI>().text;
        Player.Execute("click downloadData");
        // The loop waits for the logged failure text, because the UI gives no other sign that the
        // download has ended.
        Assert.True(RunUntil(() => logs.Any(l => l.StartsWith("Download failed: HTTP/1.1 404"))));
        Player.Frames(2);
        // The label is compared with the text read before the click, so any progress text must
        // have been replaced again two frames after the failure.
        Assert.Equal((true, label), (converter.downloadDataButton.interactable, converter.downloadDataButton.GetComponentInChildren<TextMeshProUGUI>().text));
        Assert.False(Directory.Exists(Path.Combine(Application.temporaryCachePath, "ixvatixConverter", "exr-maps", "2025-04")));
        Assert.Empty(Directory.GetFiles(Path.Combine(Application.temporaryCachePath, ".cache")));
        Assert.Equal((false, false), (converter.browseButton.interactable, converter.executeButton.interactable));
    }

    [Fact]
    public void VersionPageWithANewerVersionShowsThePopupTheSameVersionOrNoMarkersShowNothing()
    {
        string[] parts = Application.version.Split('.');
        // The last dot-separated part is raised by one, so "1.4.2" gives "1.4.3". int.Parse throws
        // if that part is not a number.
        parts[parts.Length - 1] = (int.Parse(parts[parts.Length - 1]) + 1).ToString();
        string newer = string.Join(".", parts);
        // A null version stands for a page with no version heading at all.
        foreach (string version in new[] { newer, Application.version, null })
        {
            using var env = new SceneEnv();
            string served = Directory.CreateDirectory(Path.Combine(env.Dir, "served")).FullName;
            File.WriteAllText(Path.Combine(served, "ixvatixGenerator.html"), version == null ? "<html><body>Downloads</body></html>"
                : "<html><body><h2>Download ixvatixGenerator " + version + " for Microsoft Windows</h2></body></html>");
            using var server = new WebServer(served);
            var exceptions = new List<string>();
            // Exceptions logged during startup and later are gathered through a handler that is
            // handed to Start.
            env.Set(("IXVATIX_HOST_MAP", server.HostMap(Hosts))).Start(2, () => Application.logMessageReceived += (text, stack, type) =>
            {
                if (type == LogType.Exception)
                {
                    exceptions.Add(text);
                }
            });
            VersionChecker checker = MainScene.Get<VersionChecker>();
            GameObject popup = Player.Find("newVersionPopUp");

            // Each of the three cases ends the wait in its own way: the popup is shown, the
            // checker is disabled, or an exception is logged.
            Assert.True(RunUntil(() => popup.activeSelf || !checker.enabled || exceptions.Count > 0));
            Player.Frames(5);
            // Each environment must fetch the page exactly once, even after five more frames.
            Assert.Equal(1, server.Requests);
            Assert.Equal(version == newer, popup.activeSelf);
            if (version == newer)
            {
                Assert.StartsWith("There is a new version " + newer + " of ixvatixGenerator available. Your version is: " + Application.version + ".", checker.versionText.text);
            }
            else if (version == null)
            {
                // A page without the version text is expected to end in a logged length or range
                // exception. Even so, the GrayOutButtons object must stay active.
                Assert.Contains(exceptions, e => e.Contains("ArgumentOutOfRange") || e.Contains("length"));
                Assert.True(MainScene.Get<GrayOutButtons>().gameObject.activeInHierarchy);
            }
        }
    }

    // x and y read from the map's red and green (green counts from the bottom): a map that mirrors the photo left to right
    static void WriteMirrorMap(string path, int w, int h)
    {
        Mat map = new Mat(h, w, CvType.CV_32FC3);
        for (int y = 0; y < h; y++)
        {
            for (int x = 0; x < w; x++)
            {
                // Channel values are blue 0.5, green 1 - y/15 and red 1 - x/31. At x = 4, red is
                // 27/31, which the converter reads as source column 27. Green read from the bottom
                // gives back row y.
                map.put(y, x, 0.5, 1.0 - (double)y / (h - 1), 1.0 - (double)x / (w - 1));
            }
        }
        // imwrite returns false when it cannot write the file, which fails the test here rather
        // than later.
        Assert.True(Imgcodecs.imwrite(path, map));
    }

    // 32x16: red, blue over green, white (BGR), with the EXIF of a Canon EOS R5 with the dual fisheye lens and a GPS position
    static void WritePhoto(string path)
    {
        Mat photo = new Mat(16, 32, CvType.CV_8UC3);
        for (int y = 0; y < 16; y++)
        {
            for (int x = 0; x < 32; x++)
            {
                // Rows 0 to 7 hold red (BGR 0,0,255) on the left and blue on the right. Rows 8 to
                // 15 hold green on the left and white on the right. Each half is 16 columns wide.
                photo.put(y, x, y < 8 ? (x < 16 ? new double[] { 0, 0, 255 } : new double[] { 255, 0, 0 }) : (x < 16 ? new double[] { 0, 255, 0 } : new double[] { 255, 255, 255 }));
            }
        }
        Assert.True(Imgcodecs.imwrite(path, photo));
        Exif(path, "Canon", "Canon EOS R5", "RF5.2mm F2.8 L DUAL FISHEYE", null, -48.5f, 11.25f);
    }

    static void AssertColor(Mat image, int row, int col, double b, double g, double r)
    {
        double[] bgr = image.get(row, col);
        // Each channel may be off by up to 39, because the photo and the output are stored as
        // lossy JPEG.
        Assert.True(Math.Abs(bgr[0] - b) < 40 && Math.Abs(bgr[1] - g) < 40 && Math.Abs(bgr[2] - r) < 40, $"({row},{col}) = {string.Join(",", bgr)}, not {b},{g},{r}");
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Brabefen.UI.MenuStripUI;
using ExifLibrary;
using TMPro;
using UnityEngine;
using Xunit;

// A test's scene: a temp folder, the settings the test gives pointed into it (restored by Dispose, which deletes the folder), the static state
// an earlier scene leaves behind cleared, the scene built and run a few frames; and the helpers that more than one test file uses.
public sealed class SceneEnv : IDisposable
{
    public const string Header = "// ixvatixGenerator Project File. Company: Ixvatix Product: ixvatixGenerator Version: 1.0.0 11 2025-06-30";
    readonly List<(string name, string value)> saved = new List<(string, string)>();
    /// <summary>
    /// Each environment gets its own folder, created as the field initialises.
    /// </summary>
    public readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ixv-scene-" + Guid.NewGuid())).FullName;
    public string Media => Path.Combine(Dir, "media");
    // the exceptions and errors logged since Start (until a Player.Reset of the test's own)
    public readonly List<(string text, string stack, LogType type)> Errors = new List<(string, string, LogType)>();

    // with root, IXVATIX_ROOT points to <Dir>/root
    public SceneEnv(bool root = true)
    {
        if (root)
        {
            Set(("IXVATIX_ROOT", Path.Combine(Dir, "root")));
        }
    }

    public SceneEnv Set(params (string name, string value)[] settings)
    {
        foreach (var (name, value) in settings)
        {
            // The earlier value is recorded before each change. Dispose undoes the changes in
            // reverse, so a name set twice gets back the value it had before the first set.
            saved.Add((name, Environment.GetEnvironmentVariable(name)));
            Environment.SetEnvironmentVariable(name, value);
        }
        return this;
    }

    public SceneEnv Start(int frames = 2, Action beforeFirstFrame = null)
    {
        Player.Reset();
        Clear();
        // Only errors and exceptions are kept, whatever thread logs them.
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error)
            {
                lock (Errors)
                {
                    Errors.Add((text, stack, type));
                }
            }
        };
        MainScene.Build();
        // This runs after the scene is built and before any frame.
        beforeFirstFrame?.Invoke();
        Player.Frames(frames);
        return this;
    }

    // Static state a scene leaves behind: the headset poll's flags (a poll left running is gone with its scene), the flags an opened project
    // keeps until its images are loaded (an empty or cancelled project never clears them), the count and lock of image loads that a reset
    // cut short, the selection and the open menu.
    static void Clear()
    {
        foreach (string field in new[] { "coroutineRunning", "exitCoroutine" })
        {
            // These are private static fields, so a rename makes GetField return null and SetValue
            // throw.
            typeof(ADBManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }
        ProjectManager.justOpenedAProject = false;
        MenuHandler.somethingChangeDuringOpeningProject = false;
        ImageSelector.currentlySelected.Clear();
        LocalGallery.numLoadingImages = 0;
        typeof(ImageLoader).GetField("isLoadingImage", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        MenuBarItemUI.clickedMenuActive = false;
    }

    public void Dispose()
    {
        Player.Reset();
        Clear();
        for (int i = saved.Count - 1; i >= 0; i--)
        {
            Environment.SetEnvironmentVariable(saved[i].name, saved[i].value);
        }
        // A file still held open leaves the folder behind instead of failing the test.
        try
        {
            Directory.Delete(Dir, true);
        }
        catch (IOException)
        {
        }
    }

    // 8x4 JPEGs <Dir>/media/<name>.jpg (a name may hold a subfolder)
    public string[] Images(params string[] names)
    {
        string[] paths = names.Select(n => Path.Combine(Media, n + ".jpg")).ToArray();
        foreach (string path in paths)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            Jpeg(path, 8, 4);
        }
        return paths;
    }

    // the project saved through the save dialog, answered with <Dir>/<answer>
    public void Save(string answer)
    {
        Player.Answers.Enqueue(Path.Combine(Dir, answer));
        Player.Execute("click ProjectManager/SaveProject");
        Player.Frame();
        // The answer's extension is replaced: "x" or "x.foo" is expected as
        // <Dir>/x.ixvatixGallery.
        Assert.Equal(Path.Combine(Dir, Path.ChangeExtension(answer, "ixvatixGallery")), MainScene.Get<ProjectManager>().projectFileNameAndPath);
    }

    // a new project <Dir>/<name>.ixvatixGallery from the start screen
    public void NewProject(string name)
    {
        Player.Answers.Enqueue(Path.Combine(Dir, name + ".ixvatixGallery"));
        Player.Execute("click RequestNewProject");
        Player.Execute("wait 0.2");
        Assert.Equal(Path.Combine(Dir, name + ".ixvatixGallery"), MainScene.Get<ProjectManager>().projectFileNameAndPath);
    }

    public static string Jpeg(string path, int width, int height)
    {
        File.WriteAllBytes(path, new Texture2D(width, height).EncodeToJPG());
        return path;
    }

    // EXIF written into a JPEG: the camera (the texts given), the capture time (if given) and the GPS position (degrees; south and west below 0)
    public static void Exif(string path, string make, string model, string lens, DateTime? taken, float latitude, float longitude)
    {
        ImageFile image = ImageFile.FromFile(path);
        foreach (var (tag, text) in new[] { (ExifTag.Make, make), (ExifTag.Model, model), (ExifTag.LensModel, lens) }.Where(t => t.Item2 != null))
        {
            image.Properties.Set(tag, text);
        }
        if (taken != null)
        {
            image.Properties.Set(ExifTag.DateTimeOriginal, taken.Value);
        }
        // Degrees and minutes are split from the decimal value: 48.5 gives 48° 30' 0", and -3.5
        // gives 3° 30' with West as its reference.
        float latitudeDegrees = MathF.Floor(Math.Abs(latitude)), longitudeDegrees = MathF.Floor(Math.Abs(longitude));
        image.Properties.Set(ExifTag.GPSLatitude, latitudeDegrees, (Math.Abs(latitude) - latitudeDegrees) * 60, 0f);
        image.Properties.Set(ExifTag.GPSLatitudeRef, latitude < 0 ? GPSLatitudeRef.South : GPSLatitudeRef.North);
        image.Properties.Set(ExifTag.GPSLongitude, longitudeDegrees, (Math.Abs(longitude) - longitudeDegrees) * 60, 0f);
        image.Properties.Set(ExifTag.GPSLongitudeRef, longitude < 0 ? GPSLongitudeRef.West : GPSLongitudeRef.East);
        image.Save(path);
    }

    // a 16-bit mono 8 kHz WAV of a saw tone
    public static string Wav(string path, double seconds)
    {
        int samples = (int)(8000 * seconds);
        using var w = new BinaryWriter(File.Create(path), Encoding.ASCII);
        w.Write("RIFF".ToCharArray());
        // The RIFF size is the 44-byte header minus its first 8 bytes (36) plus the data. A 75 s
        // file has 600000 samples and 1200000 data bytes.
        w.Write(36 + samples * 2);
        w.Write("WAVEfmt ".ToCharArray());
        w.Write(16);
        w.Write((short)1);
        w.Write((short)1);
        w.Write(8000);
        // The byte rate is 8000 samples × 2 bytes, and each sample frame is 2 bytes.
        w.Write(16000);
        w.Write((short)2);
        w.Write((short)16);
        w.Write("data".ToCharArray());
        w.Write(samples * 2);
        for (int i = 0; i < samples; i++)
        {
            // Samples rise 0..4950 and repeat every 100 samples, which is an 80 Hz saw.
            w.Write((short)(i % 100 * 50));
        }
        return path;
    }

    public static bool RunUntil(Func<bool> done, double seconds = 30)
    {
        var clock = Stopwatch.StartNew();
        while (!done() && clock.Elapsed.TotalSeconds < seconds)
        {
            Player.Frame();
            Thread.Sleep(5);
        }
        // The check runs once more after the time limit, so a condition met on the last frame
        // still counts.
        return done();
    }

    // The gallery form: two more image rows, then each field typed (a path a/b where the image form has a field of the same name).
    public static void FillForm(IEnumerable<(string field, string value)> typed)
    {
        Player.Execute("click buttonPlus");
        Player.Execute("click buttonPlus");
        foreach (var (field, value) in typed)
        {
            Player.Execute("set " + field + " " + value);
        }
    }

    // a form field's text or dropdown choice
    public static string Text(string field) => Player.Find(field).GetComponent<TMP_InputField>()?.text
        ?? Player.Find(field).GetComponent<TMP_Dropdown>().options[Player.Find(field).GetComponent<TMP_Dropdown>().value].text;
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;

public class ProjectJobsTests
{
    const string Header = "// ixvatixGenerator Project File. Company: Ixvatix Product: ixvatixGenerator Version: 1.0.0 11 2025-06-30";

    [Fact]
    public void NewProjectAsksToSaveFirstThenWritesAHeaderOnlyFileClearsTitleAndFormAndOpensAgainWithoutError()
    {
        using var env = new Env();
        env.Import("a1", "a2");
        Player.Execute("set CsvManager/nameInputField My gallery");
        Assert.Equal("Untitled.ixvatixGallery*", env.Title);

        env.Menu("New project...");
        Assert.True(Player.Find("saveBeforeNewProjectDialogue").activeSelf);
        Player.Execute("click cancelNewProject");
        Assert.False(Player.Find("saveBeforeNewProjectDialogue").activeSelf);
        Assert.Equal(2, env.Urls().Length);

        env.Menu("New project...");
        Player.Answers.Enqueue(Path.Combine(env.Dir, "Fresh"));
        Player.Execute("click dontSaveBeforeNewProject");
        Player.Execute("wait 0.2");
        string file = Path.Combine(env.Dir, "Fresh.ixvatixGallery");
        Assert.Equal(new[] { Header }, File.ReadAllLines(file));
        Assert.True(Directory.Exists(Path.Combine(env.Dir, "Fresh")));
        Assert.Equal("Fresh.ixvatixGallery", env.Title);
        Assert.Empty(env.Urls());
        Assert.Equal("", MainScene.Get<CsvManager>().nameInputField.text);
        Assert.False(Player.Find("saveBeforeNewProjectDialogue").activeSelf);

        env.Open(file);
        Assert.Equal("Fresh.ixvatixGallery", env.Title);
        Assert.Empty(env.Urls());

        env.Import("a3");
        env.Menu("Save project");
        Assert.False(MainScene.Get<ProjectManager>().unsavedChangesExist);
        Player.Answers.Enqueue(Path.Combine(env.Dir, "Next"));
        env.Menu("New project...");
        Player.Execute("wait 0.2");
        Assert.Equal(new[] { Header }, File.ReadAllLines(Path.Combine(env.Dir, "Next.ixvatixGallery")));
        Assert.Equal("Next.ixvatixGallery", env.Title);
        Assert.Empty(env.Urls());
        Assert.Empty(env.Errors);
    }

    [Fact]
    public void SavedProjectListsTheImagesWithTheirPropertiesAndReopensByDialogLastProjectAndDrop()
    {
        using var env = new Env();
        string[] images = env.Import("c3", "a1", "b2");
        env.SelectAndSetMinimumAge(0, "12");
        env.SelectAndSetMinimumAge(2, "16");
        Player.Answers.Enqueue(Path.Combine(env.Dir, "Trip"));
        env.Menu("Save project as...");
        Player.Frame();

        string project = Path.Combine(env.Dir, "Trip.ixvatixGallery");
        Assert.Equal(new[] { Header }.Concat(images), File.ReadAllLines(project));
        string[] caldeVels = Directory.GetFiles(Path.Combine(env.Dir, "Trip")).OrderBy(f => f).ToArray();
        Assert.Equal(images.Select(i => i.Replace('/', '_') + ".caldeVel").OrderBy(f => f), caldeVels.Select(Path.GetFileName));
        Assert.Contains("minimumAgeRequiredToWatch 12\n", File.ReadAllText(Path.Combine(env.Dir, "Trip", images[0].Replace('/', '_') + ".caldeVel")));
        Assert.Contains("minimumAgeRequiredToWatch 16\n", File.ReadAllText(Path.Combine(env.Dir, "Trip", images[2].Replace('/', '_') + ".caldeVel")));
        Assert.Equal("Trip.ixvatixGallery", env.Title);

        Player.Answers.Enqueue("");
        env.Menu("Save project as...");
        Player.Frame();
        Assert.Equal(project, MainScene.Get<ProjectManager>().projectFileNameAndPath);
        Assert.Equal("Trip.ixvatixGallery", env.Title);

        var ways = new Dictionary<string, Action>
        {
            ["dialog"] = () => env.Open(project),
            ["last project"] = () => env.Menu("Open last project"),
            ["drop"] = () => Player.Execute("drop " + project),
            ["start screen button"] = () => Player.Execute("click openLastProjectButton"),
        };
        foreach (var way in ways)
        {
            env.Menu("Close project");
            Player.Execute("wait 0.2");
            Assert.Empty(env.Urls());
            way.Value();
            Player.Execute("wait 1");
            Assert.True(images.SequenceEqual(env.Urls()), way.Key);
            Assert.Equal(new[] { 12, 0, 16 }, env.Thumbs().Select(t => t.minimumAgeRequiredToWatch));
            Assert.Equal("Trip.ixvatixGallery", env.Title);
            Assert.False(MainScene.Get<ProjectManager>().unsavedChangesExist, way.Key);
        }
        Assert.Empty(env.Errors);
    }

    [Fact]
    public void MissingFileDialogIgnoresRemovesBrowsesIgnoresAllOrCancels()
    {
        using var env = new Env();
        string[] images = env.Images("a1", "a3", "moved/a2");
        string gone2 = Path.Combine(env.Dir, "gone", "a2.jpg"), gone4 = Path.Combine(env.Dir, "gone", "a4.jpg");
        string project = Path.Combine(env.Dir, "Missing.ixvatixGallery");
        File.WriteAllLines(project, new[] { Header, images[0], gone2, images[1], gone4 });

        var answers = new (string[] clicks, string browse, string[] urls, bool unsaved)[]
        {
            (new[] { "FileNotFoundIgnore", "FileNotFoundIgnore" }, null, new[] { images[0], gone2, images[1], gone4 }, false),
            (new[] { "FileNotFoundIgnore", "FileNotFoundRemove" }, null, new[] { images[0], gone2, images[1] }, true),
            (new[] { "FileNotFoundBrowse", "FileNotFoundIgnoreAll" }, images[2], new[] { images[0], images[2], images[1], gone4 }, true),
            (new[] { "FileNotFoundRemove", "FileNotFoundCancel" }, null, new string[0], false),
        };
        foreach (var (clicks, browse, urls, unsaved) in answers)
        {
            env.Open(project);
            Assert.True(Player.Find("fileNotFoundScreen").activeSelf);
            Assert.Equal("File: \n" + gone2 + "\n not found", Player.Find("fileNotFoundText").GetComponent<TextMeshProUGUI>().text);
            if (browse != null)
            {
                Player.Answers.Enqueue(browse);
            }
            Player.Execute("click " + clicks[0]);
            if (clicks[0] != "FileNotFoundBrowse")
            {
                Assert.Equal("File: \n" + gone4 + "\n not found", Player.Find("fileNotFoundText").GetComponent<TextMeshProUGUI>().text);
            }
            Player.Execute("click " + clicks[1]);
            Player.Execute("wait 1");
            string label = string.Join(",", clicks);
            Assert.False(Player.Find("fileNotFoundScreen").activeSelf, label);
            Assert.True(urls.SequenceEqual(env.Urls()), label + ": " + string.Join(",", env.Urls()));
            Assert.Equal(unsaved, MainScene.Get<ProjectManager>().unsavedChangesExist);
            Assert.Equal(urls.Length == 0 ? "Untitled.ixvatixGallery" : "Missing.ixvatixGallery" + (unsaved ? "*" : ""), env.Title);
            Player.Execute("click ProjectManager/CloseProject");
            Player.Execute("wait 0.2");
        }
    }

    [Fact]
    public void CloseAndQuitWithUnsavedChangesAskFirstAndSaveDiscardOrCancelQuittingWithNothingUnsavedQuits()
    {
        using (var env = new Env())
        {
            env.Import("a1");
            env.Menu("Close project");
            Assert.True(Player.Find("saveBeforeClosingProjectDialogue").activeSelf);
            Player.Execute("click cancelClosingProject");
            Assert.False(Player.Find("saveBeforeClosingProjectDialogue").activeSelf);
            Assert.Single(env.Urls());

            Player.Execute("quit");
            Player.Frame();
            Assert.False(Player.HasQuit);
            Assert.True(Player.Find("saveBeforeClosingDialogue").activeSelf);
            Player.Execute("click cancelClosing");
            Player.Frame();
            Assert.False(Player.HasQuit);
            Assert.False(Player.Find("saveBeforeClosingDialogue").activeSelf);

            Player.Execute("quit");
            Player.Answers.Enqueue(Path.Combine(env.Dir, "Kept"));
            Player.Execute("click SaveAndClose");
            Player.Frame();
            Assert.True(Player.HasQuit);
            Assert.Equal(new[] { Header, env.Urls()[0] }, File.ReadAllLines(Path.Combine(env.Dir, "Kept.ixvatixGallery")));
        }
        using (var env = new Env())
        {
            env.Import("a1");
            Player.Execute("quit");
            Player.Execute("click CloseWithoutSaving");
            Player.Frame();
            Assert.True(Player.HasQuit);
            Assert.Empty(Directory.GetFiles(env.Dir, "*.ixvatixGallery"));
        }
        using (var env = new Env())
        {
            Player.Execute("quit");
            Player.Frame();
            Assert.True(Player.HasQuit);
            Assert.False(Player.Find("saveBeforeClosingDialogue").activeSelf);
        }
    }

    [Fact]
    public void CancelledDialogsChangeNothingAndAnUntitledProjectStaysUnsaved()
    {
        using var env = new Env();
        env.Import("a1");
        Player.Answers.Enqueue("");
        env.Menu("Save project...");
        Player.Frame();
        Assert.Equal("", MainScene.Get<ProjectManager>().projectFileNameAndPath);
        Assert.True(MainScene.Get<ProjectManager>().unsavedChangesExist);
        Assert.Equal("Untitled.ixvatixGallery*", env.Title);

        env.Menu("Open project...");
        Assert.True(Player.Find("saveBeforeOpenOtherProjectDialogue").activeSelf);
        Player.Answers.Enqueue("");
        Player.Execute("click ProjectManager/OpenProject");
        Player.Frame();
        Assert.Single(env.Urls());
        Assert.Equal("Untitled.ixvatixGallery*", env.Title);
        Assert.Empty(Directory.GetFiles(env.Dir, "*.ixvatixGallery"));
        Assert.Empty(env.Errors);
    }

    [Fact]
    public void ANameEndingInADotLosesTheExtraDotAndALongPathSavesAndReopens()
    {
        using var env = new Env();
        string[] images = env.Import("a1");
        env.SelectAndSetMinimumAge(0, "18");
        Player.Answers.Enqueue(Path.Combine(env.Dir, "Dotted."));
        env.Menu("Save project as...");
        Player.Frame();
        Assert.Equal(Path.Combine(env.Dir, "Dotted.ixvatixGallery"), MainScene.Get<ProjectManager>().projectFileNameAndPath);
        Assert.Equal(new[] { "Dotted.ixvatixGallery" }, Directory.GetFiles(env.Dir, "*.ixvatixGallery").Select(Path.GetFileName));
        Assert.Single(Directory.GetFiles(Path.Combine(env.Dir, "Dotted")));
        Assert.Equal("Dotted.ixvatixGallery", env.Title);

        string deep = Path.Combine(env.Dir, new string('d', 120), new string('e', 120));
        Directory.CreateDirectory(deep);
        string project = Path.Combine(deep, "Long.ixvatixGallery");
        Assert.True(project.Length >= 260);
        Player.Answers.Enqueue(project);
        env.Menu("Save project as...");
        Player.Frame();
        Assert.Equal(new[] { Header, images[0] }, File.ReadAllLines(project));
        Assert.Contains("minimumAgeRequiredToWatch 18\n", File.ReadAllText(Assert.Single(Directory.GetFiles(Path.Combine(deep, "Long")))));

        env.Menu("Close project");
        env.Open(project);
        Player.Execute("wait 1");
        Assert.Equal(images, env.Urls());
        Assert.Equal(18, env.Thumbs()[0].minimumAgeRequiredToWatch);
        Assert.Equal("Long.ixvatixGallery", env.Title);
    }

    sealed class Env : IDisposable
    {
        readonly string savedRoot = Environment.GetEnvironmentVariable("IXVATIX_ROOT");
        public readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ixv-prj-" + Guid.NewGuid())).FullName;
        public readonly List<string> Errors = new List<string>();

        public Env()
        {
            Environment.SetEnvironmentVariable("IXVATIX_ROOT", Path.Combine(Dir, "root"));
            Player.Reset();
            Clear();
            Application.logMessageReceived += OnLog;
            MainScene.Build();
            Player.Frames(2);
        }

        // static state a scene leaves behind: the flags an opened project keeps until its images are loaded (an empty or cancelled project
        // never clears them) and the count and lock of image loads that a reset cut short
        static void Clear()
        {
            ProjectManager.justOpenedAProject = false;
            MenuHandler.somethingChangeDuringOpeningProject = false;
            ImageSelector.currentlySelected.Clear();
            LocalGallery.numLoadingImages = 0;
            typeof(ImageLoader).GetField("isLoadingImage", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }

        void OnLog(string condition, string stack, LogType type)
        {
            if (type == LogType.Exception && ((condition + stack).Contains("ProjectManager.") || (condition + stack).Contains("MenuHandler.")))
            {
                Errors.Add(condition + "\n" + stack);
            }
        }

        public string Title => Player.Find("titleTextMesh").GetComponent<TextMeshProUGUI>().text;

        public ImageDrariTec[] Thumbs() => MainScene.Get<ProjectManager>().timelineContent.transform.Cast<Transform>()
            .Select(t => t.GetComponent<ImageDrariTec>()).Where(i => i != null).ToArray();

        public string[] Urls() => Thumbs().Select(i => i.imageURL).ToArray();

        // a File menu item, the menu opened first when it is closed
        public void Menu(string item)
        {
            for (int i = 0; i < 2 && !Labelled(item); i++)
            {
                Player.Execute("click File");
            }
            Player.Execute("click " + item);
        }

        static bool Labelled(string item) => Player.AllObjects.Any(g => g.activeInHierarchy && g.name.Split('\t')[0].Trim() == item);

        public void Open(string path)
        {
            Player.Answers.Enqueue(path);
            Menu("Open project...");
            Player.Frame();
        }

        public string[] Images(params string[] names)
        {
            string[] paths = names.Select(n => Path.Combine(Dir, "media", n + ".jpg")).ToArray();
            foreach (string path in paths)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, new Texture2D(8, 4).EncodeToJPG());
            }
            return paths;
        }

        // images chosen in the import dialog, in this order
        public string[] Import(params string[] names)
        {
            string[] paths = Images(names);
            Player.Answers.Enqueue(string.Join("|", paths));
            Menu("Import media...");
            Player.Execute("wait 1");
            Assert.Equal(paths, Urls());
            return paths;
        }

        // the thumbnail clicked (named for the console, as all thumbnails share the prefab's name), then the minimum age typed into the property panel
        public void SelectAndSetMinimumAge(int index, string age)
        {
            Thumbs()[index].name = "thumb " + index;
            Player.Execute("click thumb " + index);
            Player.Frames(2);
            Player.Execute("set minimumAge " + age);
            Player.Execute("click ChangeSelectedMinimumAge");
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            Player.Reset();
            Clear();
            Environment.SetEnvironmentVariable("IXVATIX_ROOT", savedRoot);
            try
            {
                Directory.Delete(Dir, true);
            }
            catch (IOException)
            {
            }
        }
    }
}

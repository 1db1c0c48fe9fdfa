/*
 * End-to-end tests of the project workflow: new, save, save as, open, close, quit, and handling of
 * missing images. The File menu is driven through Menu, which opens the menu only when the item is
 * not already shown. A dialog answer is queued in Player.Answers before the action that raises
 * that dialog. Results are read from the timeline thumbnails, the title text and ProjectManager
 * fields. A saved project is the Header line followed by image paths in timeline order. Next to it
 * sits a folder of the same name holding one .caldeVel file per image, named after the image path
 * with '/' replaced by '_'.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using static SceneEnv;

public class ProjectJobsTests
{
    [Fact]
    public void NewProjectAsksToSaveFirstThenWritesAHeaderOnlyFileClearsTitleAndFormAndOpensAgainWithoutError()
    {
        using var env = new SceneEnv().Start();
        Import(env, "a1", "a2");
        // Editing the name field marks the project unsaved. The in-scene title shows this with a
        // trailing "*".
        Player.Execute("set CsvManager/nameInputField My gallery");
        Assert.Equal("Untitled.ixvatixGallery*", Title);

        // With unsaved changes, New project asks first, and Cancel keeps both images.
        Menu("New project...");
        Assert.True(Player.Find("saveBeforeNewProjectDialogue").activeSelf);
        Player.Execute("click cancelNewProject");
        Assert.False(Player.Find("saveBeforeNewProjectDialogue").activeSelf);
        Assert.Equal(2, Urls().Length);

        Menu("New project...");
        // The answer is queued before the don't-save click because the new-project file dialog
        // reads it next. The name is given without an extension: ".ixvatixGallery" is appended and
        // a folder of the bare name is created.
        Player.Answers.Enqueue(Path.Combine(env.Dir, "Fresh"));
        Player.Execute("click dontSaveBeforeNewProject");
        Player.Execute("wait 0.2");
        string file = Path.Combine(env.Dir, "Fresh.ixvatixGallery");
        Assert.Equal(new[] { Header }, File.ReadAllLines(file));
        Assert.True(Directory.Exists(Path.Combine(env.Dir, "Fresh")));
        Assert.Equal("Fresh.ixvatixGallery", Title);
        Assert.Empty(Urls());
        // The form is reset along with the timeline.
        Assert.Equal("", MainScene.Get<CsvManager>().nameInputField.text);
        Assert.False(Player.Find("saveBeforeNewProjectDialogue").activeSelf);

        // A header-only file opens to an empty timeline.
        Open(file);
        Assert.Equal("Fresh.ixvatixGallery", Title);
        Assert.Empty(Urls());

        Import(env, "a3");
        // After saving, nothing is unsaved, so New project goes straight to its file dialog. The
        // answer must therefore be queued before the menu click.
        Menu("Save project");
        Assert.False(MainScene.Get<ProjectManager>().unsavedChangesExist);
        Player.Answers.Enqueue(Path.Combine(env.Dir, "Next"));
        Menu("New project...");
        Player.Execute("wait 0.2");
        Assert.Equal(new[] { Header }, File.ReadAllLines(Path.Combine(env.Dir, "Next.ixvatixGallery")));
        Assert.Equal("Next.ixvatixGallery", Title);
        Assert.Empty(Urls());
        Assert.Empty(Errors(env));
    }

    [Fact]
    public void SavedProjectListsTheImagesWithTheirPropertiesAndReopensByDialogLastProjectAndDrop()
    {
        using var env = new SceneEnv().Start();
        // Import returns the paths in the order given (c3, a1, b2). The file must keep that order
        // rather than sort it.
        string[] images = Import(env, "c3", "a1", "b2");
        // Only the first and third images get an age, so the middle one keeps 0.
        SelectAndSetMinimumAge(0, "12");
        SelectAndSetMinimumAge(2, "16");
        Player.Answers.Enqueue(Path.Combine(env.Dir, "Trip"));
        Menu("Save project as...");
        Player.Frame();

        string project = Path.Combine(env.Dir, "Trip.ixvatixGallery");
        Assert.Equal(new[] { Header }.Concat(images), File.ReadAllLines(project));
        // Both sides are sorted because Directory.GetFiles does not promise an order.
        string[] caldeVels = Directory.GetFiles(Path.Combine(env.Dir, "Trip")).OrderBy(f => f).ToArray();
        Assert.Equal(images.Select(i => i.Replace('/', '_') + ".caldeVel").OrderBy(f => f), caldeVels.Select(Path.GetFileName));
        Assert.Contains("minimumAgeRequiredToWatch 12\n", File.ReadAllText(Path.Combine(env.Dir, "Trip", images[0].Replace('/', '_') + ".caldeVel")));
        Assert.Contains("minimumAgeRequiredToWatch 16\n", File.ReadAllText(Path.Combine(env.Dir, "Trip", images[2].Replace('/', '_') + ".caldeVel")));
        Assert.Equal("Trip.ixvatixGallery", Title);

        // An empty answer cancels Save as, leaving the path and title as they were.
        Player.Answers.Enqueue("");
        Menu("Save project as...");
        Player.Frame();
        Assert.Equal(project, MainScene.Get<ProjectManager>().projectFileNameAndPath);
        Assert.Equal("Trip.ixvatixGallery", Title);

        // Four routes to the same project. Each one starts from a closed, empty timeline, so every
        // route must load all images, ages and the clean state on its own.
        var ways = new Dictionary<string, Action>
        {
            ["dialog"] = () => Open(project),
            ["last project"] = () => Menu("Open last project"),
            ["drop"] = () => Player.Execute("drop " + project),
            ["start screen button"] = () => Player.Execute("click openLastProjectButton"),
        };
        foreach (var way in ways)
        {
            Menu("Close project");
            Player.Execute("wait 0.2");
            Assert.Empty(Urls());
            way.Value();
            Player.Execute("wait 1");
            Assert.True(images.SequenceEqual(Urls()), way.Key);
            Assert.Equal(new[] { 12, 0, 16 }, Thumbs().Select(t => t.minimumAgeRequiredToWatch));
            Assert.Equal("Trip.ixvatixGallery", Title);
            Assert.False(MainScene.Get<ProjectManager>().unsavedChangesExist, way.Key);
        }
        // the open project opened again keeps its images, and so does its file at the next save
        foreach (Action reopen in new Action[] { () => Open(project), () => Menu("Open last project") })
        {
            reopen();
            Player.Execute("wait 1");
            Assert.True(images.SequenceEqual(Urls()), string.Join(",", Urls()));
        }
        // Saving after the repeated openings must still write each path once.
        Menu("Save project");
        Assert.Equal(new[] { Header }.Concat(images), File.ReadAllLines(project));
        Assert.Empty(Errors(env));
    }

    [Fact]
    public void MissingFileDialogIgnoresRemovesBrowsesIgnoresAllOrCancels()
    {
        using var env = new SceneEnv().Start();
        // The third image is created in a subfolder. gone2 and gone4 are never created and are
        // interleaved with real images in the file.
        string[] images = env.Images("a1", "a3", "moved/a2");
        string gone2 = Path.Combine(env.Dir, "gone", "a2.jpg"), gone4 = Path.Combine(env.Dir, "gone", "a4.jpg");
        string project = Path.Combine(env.Dir, "Missing.ixvatixGallery");
        File.WriteAllLines(project, new[] { Header, images[0], gone2, images[1], gone4 });

        // Each row lists the clicks for the two missing-file prompts, an optional browse answer,
        // the expected timeline and the expected unsaved flag. Ignore keeps a path and Remove
        // drops it. Browse puts the chosen file in the missing one's place. Ignore all keeps the
        // remaining missing paths, and Cancel abandons the whole opening.
        var answers = new (string[] clicks, string browse, string[] urls, bool unsaved)[]
        {
            (new[] { "FileNotFoundIgnore", "FileNotFoundIgnore" }, null, new[] { images[0], gone2, images[1], gone4 }, false),
            (new[] { "FileNotFoundIgnore", "FileNotFoundRemove" }, null, new[] { images[0], gone2, images[1] }, true),
            (new[] { "FileNotFoundBrowse", "FileNotFoundIgnoreAll" }, images[2], new[] { images[0], images[2], images[1], gone4 }, true),
            (new[] { "FileNotFoundRemove", "FileNotFoundCancel" }, null, new string[0], false),
        };
        foreach (var (clicks, browse, urls, unsaved) in answers)
        {
            Open(project);
            Assert.True(Player.Find("fileNotFoundScreen").activeSelf);
            Assert.Equal("File: \n" + gone2 + "\n not found", Player.Find("fileNotFoundText").GetComponent<TextMeshProUGUI>().text);
            // The browse answer is queued before the Browse click so the file dialog it raises
            // finds it.
            if (browse != null)
            {
                Player.Answers.Enqueue(browse);
            }
            Player.Execute("click " + clicks[0]);
            // After Browse, the second prompt's text is not checked.
            if (clicks[0] != "FileNotFoundBrowse")
            {
                Assert.Equal("File: \n" + gone4 + "\n not found", Player.Find("fileNotFoundText").GetComponent<TextMeshProUGUI>().text);
            }
            Player.Execute("click " + clicks[1]);
            Player.Execute("wait 1");
            string label = string.Join(",", clicks);
            Assert.False(Player.Find("fileNotFoundScreen").activeSelf, label);
            Assert.True(urls.SequenceEqual(Urls()), label + ": " + string.Join(",", Urls()));
            Assert.Equal(unsaved, MainScene.Get<ProjectManager>().unsavedChangesExist);
            // With nothing loaded the title falls back to Untitled; otherwise the project name
            // gets "*" when unsaved.
            Assert.Equal(urls.Length == 0 ? "Untitled.ixvatixGallery" : "Missing.ixvatixGallery" + (unsaved ? "*" : ""), Title);
            Player.Execute("click ProjectManager/CloseProject");
            Player.Execute("wait 0.2");
        }
    }

    [Fact]
    public void CloseAndQuitWithUnsavedChangesAskFirstAndSaveDiscardOrCancelQuittingWithNothingUnsavedQuits()
    {
        // Three fresh environments cover three cases: unsaved changes answered in several ways,
        // discarding them, and quitting with nothing unsaved.
        using (var env = new SceneEnv().Start())
        {
            Import(env, "a1");
            Menu("Close project");
            Assert.True(Player.Find("saveBeforeClosingProjectDialogue").activeSelf);
            Player.Execute("click cancelClosingProject");
            Assert.False(Player.Find("saveBeforeClosingProjectDialogue").activeSelf);
            Assert.Single(Urls());

            // A quit request with unsaved changes does not quit; it shows the dialog.
            Player.Execute("quit");
            Player.Frame();
            Assert.False(Player.HasQuit);
            Assert.True(Player.Find("saveBeforeClosingDialogue").activeSelf);
            Player.Execute("click cancelClosing");
            Player.Frame();
            Assert.False(Player.HasQuit);
            Assert.False(Player.Find("saveBeforeClosingDialogue").activeSelf);

            Player.Execute("quit");
            // SaveAndClose whose save dialog is cancelled (empty answer) does not quit.
            Player.Answers.Enqueue("");
            Player.Execute("click SaveAndClose");
            Player.Frame();
            Assert.False(Player.HasQuit);

            Player.Execute("quit");
            // Given a name, SaveAndClose writes the project and then quits.
            Player.Answers.Enqueue(Path.Combine(env.Dir, "Kept"));
            Player.Execute("click SaveAndClose");
            Player.Frame();
            Assert.True(Player.HasQuit);
            Assert.Equal(new[] { Header, Urls()[0] }, File.ReadAllLines(Path.Combine(env.Dir, "Kept.ixvatixGallery")));
        }
        using (var env = new SceneEnv().Start())
        {
            Import(env, "a1");
            Player.Execute("quit");
            Player.Execute("click CloseWithoutSaving");
            Player.Frame();
            Assert.True(Player.HasQuit);
            // Closing without saving writes no project file.
            Assert.Empty(Directory.GetFiles(env.Dir, "*.ixvatixGallery"));
        }
        using (var env = new SceneEnv().Start())
        {
            // With nothing unsaved, quitting happens at once and no dialog appears.
            Player.Execute("quit");
            Player.Frame();
            Assert.True(Player.HasQuit);
            Assert.False(Player.Find("saveBeforeClosingDialogue").activeSelf);
        }
    }

    [Fact]
    public void CancelledDialogsChangeNothingAndAnUntitledProjectStaysUnsaved()
    {
        using var env = new SceneEnv().Start();
        Import(env, "a1");
        // The cancelled save leaves the untitled project with no path, still unsaved.
        Player.Answers.Enqueue("");
        Menu("Save project...");
        Player.Frame();
        Assert.Equal("", MainScene.Get<ProjectManager>().projectFileNameAndPath);
        Assert.True(MainScene.Get<ProjectManager>().unsavedChangesExist);
        Assert.Equal("Untitled.ixvatixGallery*", Title);

        // Opening another project with unsaved changes asks first. Going on to open and then
        // cancelling the file dialog keeps the image and writes nothing.
        Menu("Open project...");
        Assert.True(Player.Find("saveBeforeOpenOtherProjectDialogue").activeSelf);
        Player.Answers.Enqueue("");
        Player.Execute("click ProjectManager/OpenProject");
        Player.Frame();
        Assert.Single(Urls());
        Assert.Equal("Untitled.ixvatixGallery*", Title);
        Assert.Empty(Directory.GetFiles(env.Dir, "*.ixvatixGallery"));
        Assert.Empty(Errors(env));
    }

    [Fact]
    public void ANameEndingInADotLosesTheExtraDotAndALongPathSavesAndReopens()
    {
        using var env = new SceneEnv().Start();
        string[] images = Import(env, "a1");
        SelectAndSetMinimumAge(0, "18");
        // A name ending in a dot becomes "Dotted.ixvatixGallery", not "Dotted..ixvatixGallery".
        // Its folder "Dotted" holds the single image's file.
        Player.Answers.Enqueue(Path.Combine(env.Dir, "Dotted."));
        Menu("Save project as...");
        Player.Frame();
        Assert.Equal(Path.Combine(env.Dir, "Dotted.ixvatixGallery"), MainScene.Get<ProjectManager>().projectFileNameAndPath);
        Assert.Equal(new[] { "Dotted.ixvatixGallery" }, Directory.GetFiles(env.Dir, "*.ixvatixGallery").Select(Path.GetFileName));
        Assert.Single(Directory.GetFiles(Path.Combine(env.Dir, "Dotted")));
        Assert.Equal("Dotted.ixvatixGallery", Title);

        // Two 120-character folder levels push the full project path to at least 260 characters,
        // the classic Windows MAX_PATH length.
        string deep = Path.Combine(env.Dir, new string('d', 120), new string('e', 120));
        Directory.CreateDirectory(deep);
        string project = Path.Combine(deep, "Long.ixvatixGallery");
        Assert.True(project.Length >= 260);
        Player.Answers.Enqueue(project);
        Menu("Save project as...");
        Player.Frame();
        Assert.Equal(new[] { Header, images[0] }, File.ReadAllLines(project));
        Assert.Contains("minimumAgeRequiredToWatch 18\n", File.ReadAllText(Assert.Single(Directory.GetFiles(Path.Combine(deep, "Long")))));

        Menu("Close project");
        Open(project);
        Player.Execute("wait 1");
        // Reopening from the long path restores the image and its age of 18.
        Assert.Equal(images, Urls());
        Assert.Equal(18, Thumbs()[0].minimumAgeRequiredToWatch);
        Assert.Equal("Long.ixvatixGallery", Title);
    }

    // the exceptions thrown in the project and menu code
    static IEnumerable<string> Errors(SceneEnv env) => env.Errors.Where(e => e.type == LogType.Exception
        && ((e.text + e.stack).Contains("ProjectManager.") || (e.text + e.stack).Contains("MenuHandler."))).Select(e => e.text + "\n" + e.stack);

    static string Title => Player.Find("titleTextMesh").GetComponent<TextMeshProUGUI>().text;

    /// <summary>
    /// Timeline children in sibling order; children without an ImageDrariTec are skipped.
    /// </summary>
    static ImageDrariTec[] Thumbs() => MainScene.Get<ProjectManager>().timelineContent.transform.Cast<Transform>()
        .Select(t => t.GetComponent<ImageDrariTec>()).Where(i => i != null).ToArray();

    static string[] Urls() => Thumbs().Select(i => i.imageURL).ToArray();

    // a File menu item, the menu opened first when it is closed
    static void Menu(string item)
    {
        // Clicks File at most twice, stopping as soon as the item is shown. If it still is not
        // shown, the item click is issued anyway. An item already visible needs no click.
        for (int i = 0; i < 2 && !Labelled(item); i++)
        {
            Player.Execute("click File");
        }
        Player.Execute("click " + item);
    }

    /// <summary>
    /// Item names carry their shortcut after a tab, such as "New project...\t\tCtrl+N", so only the
    /// part before the first tab, trimmed, is compared.
    /// </summary>
    static bool Labelled(string item) => Player.AllObjects.Any(g => g.activeInHierarchy && g.name.Split('\t')[0].Trim() == item);

    static void Open(string path)
    {
        // Queued before the menu click so the open dialog it raises reads this path.
        Player.Answers.Enqueue(path);
        Menu("Open project...");
        Player.Frame();
    }

    // images chosen in the import dialog, in this order
    static string[] Import(SceneEnv env, params string[] names)
    {
        string[] paths = env.Images(names);
        // Several files go in one answer, joined by '|'.
        Player.Answers.Enqueue(string.Join("|", paths));
        Menu("Import media...");
        Player.Execute("wait 1");
        // The timeline must list the imported images in the order they were chosen.
        Assert.Equal(paths, Urls());
        return paths;
    }

    // the thumbnail clicked (named for the console, as all thumbnails share the prefab's name), then the minimum age typed into the property panel
    static void SelectAndSetMinimumAge(int index, string age)
    {
        Thumbs()[index].name = "thumb " + index;
        Player.Execute("click thumb " + index);
        Player.Frames(2);
        Player.Execute("set minimumAge " + age);
        Player.Execute("click ChangeSelectedMinimumAge");
    }
}

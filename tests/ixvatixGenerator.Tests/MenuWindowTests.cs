/*
 * Drives the running scene through Player commands (click, key, wait) and checks what the menus,
 * dialogs, window title and frame loop do in response. The Win32 calls GetWindowText and
 * SetWindowText read and seed a window title through P/Invoke, so the title test can check the
 * version suffix and the unsaved-changes asterisk. OpenItems lists the active objects that carry a
 * MenuStripItemUI, which shows which menu entries are on screen. Each test starts its own SceneEnv
 * inside a using block, so the environment is disposed when the test ends.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Brabefen.UI.MenuStripUI;
using TMPro;
using UnityEngine;
using Xunit;
using static SceneEnv;

public class MenuWindowTests
{
    [DllImport("user32.dll")]
    static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int maxCount);

    [DllImport("user32.dll")]
    static extern bool SetWindowText(IntPtr hWnd, string text);

    /// <summary>
    /// GetWindowText counts the terminating null in maxCount, so at most 255 characters come back;
    /// the handle is the same one SetWindowText seeds in the title test.
    /// </summary>
    static string WindowTitle()
    {
        var title = new StringBuilder(256);
        GetWindowText((IntPtr)1, title, title.Capacity);
        return title.ToString();
    }

    /// <summary>
    /// activeInHierarchy is false when any parent is inactive, so a screen under a hidden panel
    /// counts as closed.
    /// </summary>
    static bool Active(string name) => Player.Find(name).activeInHierarchy;

    /// <summary>
    /// Names come back in Player.AllObjects order, and the first test compares against an ordered
    /// array.
    /// </summary>
    static string[] OpenItems() => Player.AllObjects.Where(g => g.activeInHierarchy && g.GetComponent<MenuStripItemUI>() != null).Select(g => g.name).ToArray();

    [Fact]
    public void EachToolsAndHelpItemOpensItsScreenAndTheWebsiteButtonsOpenTheirPages()
    {
        using var env = new SceneEnv(false).Start();
        Player.Execute("click Help");
        Assert.Equal(new[] { "Report a bug...", "About ixvatixGenerator..." }, OpenItems());
        Player.Execute("click About ixvatixGenerator...");
        // Choosing an item closes its menu, so no menu entries stay active.
        Assert.Empty(OpenItems());
        Assert.True(Active("aboutScreen"));
        Assert.Equal("Product: ixvatixGenerator Version 1.0.0\nCompany: Ixvatix GmbH", Player.Find("aboutScreen/aboutIxvatixGeneratorText").GetComponent<TextMeshProUGUI>().text);

        // Each screen is checked inactive before its menu is opened, so the later assertion proves
        // that the item click opened it; the item name is passed as the assertion message.
        foreach ((string menu, string item, string screen) in new[] { ("Help", "Report a bug...", "reportBugScreen"), ("Tools", "Android Debug Bridge (ADB)...", "adbDialogue"),
            ("Tools", "ixvatixConverter for 3D Canon...", "dualFisheyeScreen") })
        {
            Assert.False(Active(screen));
            Player.Execute("click " + menu);
            Player.Execute("click " + item);
            Assert.True(Active(screen), item);
        }

        Player.Execute("click File");
        // The shortcut text is part of the item name itself, after two tabs, and is not in a
        // separate column.
        Assert.Equal("New project...\t\tCtrl+N", OpenItems()[0]);
        Player.Execute("click Exit");
        Assert.True(Active("saveBeforeClosingDialogue"));

        // Each button click appends one URL to Application.OpenedUrls, so the list below must
        // follow the order of these buttons.
        foreach (string button in new[] { "OpenWebsiteInBrowser", "OpenADBWebsiteBrowser", "OpenStereoAutoAlignWebsiteBrowser", "OpenNallicWebsiteInBrowser", "OpenGeneratorDownloadPageInBrowser" })
        {
            Player.Execute("click " + button);
        }
        Assert.Equal(new[] { "https://vendor.example", "https://androidmtk.com/download-minimal-adb-and-fastboot-tool", "https://stereo.jpn.org/stereoautoalign/index_wine.html",
            "https://github.example/vr180-converter", "https://vendor.example/generator.html" }, Application.OpenedUrls);

        // ToggleFileMenu followed by ToggleKeepOpenFlag is expected to leave the file menu panel
        // inactive.
        ExpandableMenu fileMenu = MainScene.Get<ExpandableMenu>();
        fileMenu.ToggleFileMenu();
        fileMenu.ToggleKeepOpenFlag();
        Assert.False(fileMenu.fileMenuPanel.activeSelf);
    }

    // The menu text of this program writes "Ctrl+N" into the item name; a shortcut in the parser's own column reaches MenuHandler by key while its menu is open.
    [Fact]
    public void ShortcutInItsOwnColumnOpensTheItemByKeyWhileTheMenuIsOpenAndDisabledItemsDoNothing()
    {
        // The callback rewrites the second menu's item text: the ADB item gets Ctrl+D in its own
        // comma-separated field, and the converter item is marked disable with Ctrl+K.
        using var env = new SceneEnv(false).Start(2, () => MainScene.Get<MenuBarUI>().menuBarData[1].itemText = "Android Debug Bridge (ADB)...,Ctrl+D\nixvatixConverter for 3D Canon...,disable,Ctrl+K");

        // With no menu open the shortcut does nothing.
        Player.Execute("key Ctrl+D");
        Assert.False(Active("adbDialogue"));

        Player.Execute("click Tools");
        // A disabled item ignores both its shortcut key and a click.
        Player.Execute("key Ctrl+K");
        Player.Execute("click ixvatixConverter for 3D Canon...");
        Assert.False(Active("dualFisheyeScreen"));

        Player.Execute("click Tools");
        // A bare D without Ctrl does not match the shortcut.
        Player.Execute("key D");
        Assert.False(Active("adbDialogue"));
        Player.Execute("key Ctrl+D");
        Assert.True(Active("adbDialogue"));
        // Opening an item by its key also closes the menu.
        Assert.Empty(OpenItems());
    }

    [Fact]
    public void WindowTitleShowsTheProgramAndMarksUnsavedChangesOfTheOpenedProject()
    {
        // The environment is created but started only later, so the media, the project file and
        // the seeded title exist before the program runs.
        using var env = new SceneEnv();
        string image = Path.Combine(env.Dir, "a.jpg"), project = Path.Combine(env.Dir, "Trip.ixvatixGallery");
        Jpeg(image, 8, 4);
        File.Copy(image, image.Replace("a.jpg", "b.jpg"));
        // A project file is a header line followed by one media path per line.
        File.WriteAllLines(project, new[] { Header, image });
        SetWindowText((IntPtr)1, "ixvatixGenerator"); // the window of a fresh start, titled by the player with the product name
        env.Start();
        Assert.Equal("ixvatixGenerator 1.0.0", WindowTitle());

        Player.Answers.Enqueue(project);
        Player.Execute("click File");
        Player.Execute("click Open project...");
        Player.Execute("wait 0.5");
        Assert.Equal("Trip.ixvatixGallery", Player.Find("titleTextMesh").GetComponent<TextMeshProUGUI>().text);
        // Opening an unchanged project puts its file name in titleTextMesh and leaves the window
        // title without an asterisk.
        Assert.Equal("ixvatixGenerator 1.0.0", WindowTitle());

        Player.Execute("wait 1");
        Player.Answers.Enqueue(image.Replace("a.jpg", "b.jpg"));
        Player.Execute("click File");
        Player.Execute("click Import media...");
        Player.Execute("wait 0.5");
        // Importing into the open project marks it unsaved with a leading asterisk.
        Assert.Equal("*ixvatixGenerator 1.0.0", WindowTitle());

        Player.Execute("click File");
        Player.Execute("click Save project");
        Assert.Equal("ixvatixGenerator 1.0.0", WindowTitle());
        Assert.Equal("Trip.ixvatixGallery", Player.Find("titleTextMesh").GetComponent<TextMeshProUGUI>().text);
    }

    [Fact]
    public void LoopSlowsAfterTenSecondsWithoutInputAndSpeedsUpOnAKeyOrClick()
    {
        using var env = new SceneEnv(false).Start();
        // Returns the shortest single frame among the given count; taking the minimum ignores
        // one-off slow frames, so a result of 0.12 s or more means every frame was slowed.
        double Fastest(int frames)
        {
            double best = double.MaxValue;
            for (int i = 0; i < frames; i++)
            {
                var watch = Stopwatch.StartNew();
                Player.Frame();
                best = Math.Min(best, watch.Elapsed.TotalSeconds);
            }
            return best;
        }
        // The key press resets the idle clock; at 9.8 s frames are still fast, and once the total
        // reaches 10 s they take at least 0.12 s.
        Player.Execute("key A");
        Player.Execute("wait 9.8");
        Assert.True(Fastest(3) < 0.1);
        Player.Execute("wait 0.2");
        Assert.True(Fastest(2) >= 0.12);

        // A key press restores full speed at once, and so does a click.
        Player.Execute("key A");
        Assert.True(Fastest(3) < 0.1);
        Player.Execute("wait 10");
        Assert.True(Fastest(1) >= 0.12);
        Player.Execute("click Help");
        Assert.True(Fastest(3) < 0.1);
    }
}

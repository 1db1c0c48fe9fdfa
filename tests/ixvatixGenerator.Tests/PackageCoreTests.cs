/*
 * Tests for the menu strip parser, the calendar day picker and the colour picker. The parser reads
 * lines of comma-separated fields, with leading tabs giving the depth, into a tree of
 * MenuStripItemData. It recognises flags and shortcuts in any case and drops lines that have no
 * parent. The calendar and colour picker tests build the main scene and drive it through Player
 * clicks and direct pointer events.
 */
using System;
using System.Collections.Generic;
using Brabefen.UI.MenuStripUI;
using ColorPickerUtil;
using Paroxe.SuperCalendar;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Shortcut = Brabefen.UI.MenuStripUI.MenuStripItemData.ShortcutModifier;

public class PackageCoreTests
{
    [Fact]
    public void MenuTextBecomesNestedItemsUnderTheNearestParentWithShortcutsSplitBoldAndDisabledEntries()
    {
        Player.Reset();
        Sprite folder = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
        // "Open recent,folderIcon" finds its icon under this registered name.
        Resources.Register("folderIcon", folder);
        // "\tOrphan" sits at depth 1 before any root, so it is dropped. The whitespace-only line
        // is skipped, and both "\r\n" and "\n" end a line. Flags such as DISABLE, Bold and Split
        // and modifiers such as alt+ are matched in any case, while the letter keeps the case it
        // was written in.
        string text = "\tOrphan,bold\r\n"
            + "File\r\n"
            + "\tNew project...,Ctrl+N,split\r\n"
            + "\tOpen recent,folderIcon\r\n"
            + "\t\tA.ixvatixGallery,Ctrl+Alt+1\r\n"
            + "\t\tB.ixvatixGallery,DISABLE,Ctrl+Shift+b\r\n"
            + "\tSave,Bold,alt+s\r\n"
            + "\t\tSave a copy,Split\r\n"
            + "   \t\n"
            + "\tQuit,shift+Q,Cmd+W\n"
            + "Help";
        List<MenuStripItemData> roots = MenuStripParser.ParseMenuItemsFromCsvLines(text);

        Assert.Equal(new[] { "File", "Help" }, roots.ConvertAll(i => i.name));
        List<MenuStripItemData> file = roots[0].childItems;
        Assert.Equal(new[] { "New project...", "Open recent", "Save", "Quit" }, file.ConvertAll(i => i.name));
        Assert.Equal(new[] { "A.ixvatixGallery", "B.ixvatixGallery" }, file[1].childItems.ConvertAll(i => i.name));
        Assert.Equal("Save a copy", Assert.Single(file[2].childItems).name);
        Assert.True(file[2].childItems[0].isSplit);
        // Items without a shortcut get None with an empty letter. Quit carries two shortcuts and
        // ends with Shift and "Q".
        Assert.Equal(new[] { Shortcut.Ctrl, Shortcut.None, Shortcut.Alt, Shortcut.Shift }, file.ConvertAll(i => i.shortcutKey));
        Assert.Equal(new[] { "N", "", "s", "Q" }, file.ConvertAll(i => i.shortcutLetter));
        Assert.Equal((Shortcut.Ctrl_Alt, "1"), (file[1].childItems[0].shortcutKey, file[1].childItems[0].shortcutLetter));
        Assert.Equal((Shortcut.Ctrl_Shift, "b"), (file[1].childItems[1].shortcutKey, file[1].childItems[1].shortcutLetter));
        // The split and bold flags land on the item whose line carries them.
        Assert.Equal(new[] { true, false, false, false }, file.ConvertAll(i => i.isSplit));
        Assert.Equal(new[] { false, false, true, false }, file.ConvertAll(i => i.isBold));
        Assert.Equal(new[] { false, true }, file[1].childItems.ConvertAll(i => i.isDisable));
        Assert.Same(folder, file[1].icon);

        // Tabs after the start of the text stay part of the name. A path-like icon with no
        // registered resource gives a null icon, and an empty field is skipped. " \tSpaced" is
        // trimmed to level 0, because a tab after a space does not count as depth.
        List<MenuStripItemData> tabbed = MenuStripParser.ParseMenuItemsFromCsvLines("New project...\t\tCtrl+N,Icons/New_16x16\nImport media...,,Icons/upload\n \tSpaced\t");
        Assert.Equal(new[] { "New project...\t\tCtrl+N", "Import media...", "Spaced" }, tabbed.ConvertAll(i => i.name));
        Assert.All(tabbed, i => Assert.Equal((Shortcut.None, "", 0, null), (i.shortcutKey, i.shortcutLetter, i.level, i.icon)));

        // The depth-2 line after B attaches to A1, the last depth-1 item, rather than to B. "Too
        // deep" jumps to depth 4 with no depth-3 parent and is dropped. A shortcut letter may be
        // several characters ("F5") or empty ("Ctrl+").
        roots = MenuStripParser.ParseMenuItemsFromCsvLines("A\n\tA1\nB\n\t\tUnder A1\n\t\t\t\tToo deep\nC,Ctrl+F5\nD,Ctrl+");
        Assert.Equal(new[] { "A", "B", "C", "D" }, roots.ConvertAll(i => i.name));
        Assert.Equal("Under A1", Assert.Single(Assert.Single(roots[0].childItems).childItems).name);
        Assert.Empty(roots[0].childItems[0].childItems[0].childItems);
        Assert.Empty(roots[1].childItems);
        Assert.Equal((Shortcut.Ctrl, "F5"), (roots[2].shortcutKey, roots[2].shortcutLetter));
        Assert.Equal((Shortcut.Ctrl, ""), (roots[3].shortcutKey, roots[3].shortcutLetter));
        Assert.Empty(MenuStripParser.ParseMenuItemsFromCsvLines(""));
    }

    [Fact]
    public void DayCellClickedInTheCalendarGivesThatDate()
    {
        Player.Reset();
        MainScene.Build();
        LocalGallery.currentImageDrariTec = new GameObject("image").AddComponent<ImageDrariTec>();
        Calendar calendar = MainScene.Get<Calendar>();
        Player.Frame();
        calendar.CurrentDate = new DateTime(2024, 5, 10, 13, 14, 15);
        string days = MainScene.Get<Paroxe.SuperCalendar.Internal.CalendarDayPicker>().name;
        // May 2024 starts on a Wednesday (cell 3 is the 1st); June 2024 on a Saturday.
        foreach (var (cell, expected) in new[] { (22, new DateTime(2024, 5, 20)), (41, new DateTime(2024, 6, 8)), (0, new DateTime(2024, 5, 26)) })
        {
            Assert.Equal(expected.Day.ToString(), Player.Find(days + "/Cell " + cell).GetComponentInChildren<Text>().text);
            Player.Execute("click " + days + "/Cell " + cell);
            Assert.Equal(expected.Add(new TimeSpan(13, 14, 15)), calendar.CurrentDate);
        }
    }

    [Fact]
    public void ColourPickedOnAreaAndBarComesBackAsTheSameColourInEveryMode()
    {
        Player.Reset();
        MainScene.Build();
        Player.Frame();
        ColorPicker picker = MainScene.Get<ColorPicker>();
        ColorPickingButton button = MainScene.Get<ColorPickingButton>();
        Color wanted = new Color(0.8f, 0.3f, 0.55f, 1f);
        // For each mode, the first opening reads where the area and bar sit for the wanted colour
        // and then cancels. The second opening starts from gray, presses those same spots and ends
        // the pick, which must reproduce the colour.
        foreach (ColorPicker.ColorMode mode in Enum.GetValues(typeof(ColorPicker.ColorMode)))
        {
            picker.mode = mode;
            button.targetGraphic.color = wanted;
            picker.gameObject.SetActive(true);
            button.OnColorPickerOpen();
            Vector2 area = picker.pickArea.Value;
            float bar = picker.pickBar.Value;
            picker.Cancel();

            button.targetGraphic.color = Color.gray;
            picker.gameObject.SetActive(true);
            button.OnColorPickerOpen();
            Press(picker.pickArea, area);
            Press(picker.pickBar, new Vector2(0.5f, bar));
            picker.EndPick();
            Color got = button.targetGraphic.color;
            // Only r, g and b are compared, and the summed absolute error must stay below 0.003.
            Assert.True(Mathf.Abs(got.r - wanted.r) + Mathf.Abs(got.g - wanted.g) + Mathf.Abs(got.b - wanted.b) < 0.003f, mode + ": " + got);
        }
    }

    // A left press at the fraction (x, y) of the control's rectangle.
    static void Press(Selectable control, Vector2 at)
    {
        RectTransform rect = (RectTransform)control.transform;
        // rect.position is the rectangle's minimum corner in local space, so (0, 0) presses the
        // lower-left corner and (1, 1) the upper-right. The local point is then mapped to world
        // space.
        Vector3 point = rect.TransformPoint(rect.rect.position + Vector2.Scale(at, rect.rect.size));
        control.OnPointerDown(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, position = point });
    }
}

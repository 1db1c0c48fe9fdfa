/*
 * Turns menu text into a tree of menu item data, one item per line. Each line is comma-separated:
 * the first field is the item name, and its leading tabs give the nesting depth. The remaining
 * fields set flags, a keyboard shortcut or an icon. Items are linked to parents in file order, so
 * a child must appear after its parent; only top-level items are returned, with deeper ones
 * reached through childItems.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuStripParser
{
    /// <summary>
    /// Counts only consecutive tabs at the start and stops at the first other character, so
    /// "\t\tOpen" gives 2 and "\tA\tB" gives 1; an empty string gives 0.
    /// </summary>
    private static int CountLeadingTabs(string text)
    {
        int count = 0;
        for (int index = 0; index < text.Length; index++)
        {
            if (!(text.Substring(index, 1) == "\t"))
            {
                break;
            }

            count++;
        }

        return count;
    }

    public static List<Brabefen.UI.MenuStripUI.MenuStripItemData> ParseMenuItemsFromCsvLines(string text)
    {
        List<Brabefen.UI.MenuStripUI.MenuStripItemData> rootItems;
        rootItems = new List<Brabefen.UI.MenuStripUI.MenuStripItemData>();
        List<Brabefen.UI.MenuStripUI.MenuStripItemData> allItems;
        allItems = new List<Brabefen.UI.MenuStripUI.MenuStripItemData>();
        // Stripping carriage returns makes CRLF and LF input split the same way; otherwise the
        // last field on a line would keep a trailing "\r" and fail to match an option such as
        // "bold".
        text = text.Replace("\r", "");
        foreach (string line in text.Split("\n", System.StringSplitOptions.None))
        {
            string[] parts;
            parts = line.Split(',', System.StringSplitOptions.None);
            Brabefen.UI.MenuStripUI.MenuStripItemData item;
            item = new Brabefen.UI.MenuStripUI.MenuStripItemData();
            item.name = parts[0].Trim();
            // Depth is measured on the untrimmed field, because the name above has already had its
            // tabs trimmed away.
            item.level = CountLeadingTabs(parts[0]);
            // Blank lines, or lines whose name is only whitespace, produce no item. They are never
            // added to allItems either, so they cannot act as parents.
            if (item.name.Trim() != "")
            {
                if (parts.Length >= 2)
                {
                    for (int partIndex = 1; partIndex < parts.Length; partIndex++)
                    {
                        string option;
                        // Options match without regard to case but are not trimmed, so "Bold"
                        // matches while " bold" falls through to the default branch.
                        option = parts[partIndex].ToLower();
                        switch (option)
                        {
                            case "split":
                                item.isSplit = true;
                                break;
                                
                            case "bold":
                                item.isBold = true;
                                break;
                                
                            case "disable":
                                item.isDisable = true;
                                break;
                                
                            default:
                                // A field containing '+' is read as a shortcut. The letter keeps
                                // its original case, e.g. "Ctrl+Shift+S" gives Ctrl_Shift with
                                // "S", and "ctrl+s" gives Ctrl with "s". A first key other than
                                // alt, shift or ctrl leaves the shortcut unset.
                                if (parts[partIndex].IndexOf('+') > -1)
                                {
                                    string[] keys;
                                    keys = parts[partIndex].Split('+', System.StringSplitOptions.None);
                                    switch (keys[0].ToLower())
                                    {
                                        case "alt":
                                            item.shortcutKey = Brabefen.UI.MenuStripUI.MenuStripItemData.ShortcutModifier.Alt;
                                            item.shortcutLetter = keys[1];
                                            break;
                                            
                                        case "shift":
                                            item.shortcutKey = Brabefen.UI.MenuStripUI.MenuStripItemData.ShortcutModifier.Shift;
                                            item.shortcutLetter = keys[1];
                                            break;
                                            
                                        case "ctrl":
                                            if (keys[1].ToLower() == "alt")
                                            {
                                                item.shortcutKey = Brabefen.UI.MenuStripUI.MenuStripItemData.ShortcutModifier.Ctrl_Alt;
                                                item.shortcutLetter = keys[2];
                                            }
                                            else
                                            {
                                                if (keys[1].ToLower() == "shift")
                                                {
                                                    item.shortcutKey = Brabefen.UI.MenuStripUI.MenuStripItemData.ShortcutModifier.Ctrl_Shift;
                                                    item.shortcutLetter = keys[2];
                                                }
                                                else
                                                {
                                                    item.shortcutKey = Brabefen.UI.MenuStripUI.MenuStripItemData.ShortcutModifier.Ctrl;
                                                    item.shortcutLetter = keys[1];
                                                }
                                            }

                                            break;
                                    }
                                }
                                else
                                {
                                    // Any other field is treated as a Resources path and loaded as
                                    // a Sprite icon.
                                    item.icon = UnityEngine.Resources.Load<UnityEngine.Sprite>(parts[partIndex]);
                                }

                                break;
                        }
                    }
                }

                if (item.level == 0)
                {
                    rootItems.Add(item);
                }
                else
                {
                    Brabefen.UI.MenuStripUI.MenuStripItemData parent = null;
                    // Scans backwards for the nearest earlier item exactly one level up. For
                    // example, in "File", "\tRecent", "\t\tA.txt", the entry "A.txt" attaches to
                    // "Recent", not to "File".
                    for (int index = allItems.Count - 1; index >= 0; index--)
                    {
                        if (allItems[index].level == item.level - 1)
                        {
                            parent = allItems[index];
                            break;
                        }
                    }

                    // With no such parent, for example a level-2 line right after a level-0 line,
                    // the item is not placed in the returned tree.
                    if (parent != null)
                    {
                        parent.childItems.Add(item);
                    }
                }

                // The item is added only after parent lookup, so it can never be chosen as its own
                // parent.
                allItems.Add(item);
            }
        }

        return rootItems;
    }
}

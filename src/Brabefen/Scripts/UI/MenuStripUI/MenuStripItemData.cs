// Project class (Brabefen MenuStrip, missing from the first commit): one menu entry parsed from the menu text.
using System.Collections.Generic;
using UnityEngine;

namespace Brabefen.UI.MenuStripUI
{
    [System.Serializable]
    public class MenuStripItemData
    {
        public enum ShortcutModifier
        {
            None,
            Alt,
            Shift,
            Ctrl,
            Ctrl_Shift,
            Ctrl_Alt
        }

        // The parser's name for the shortcut modifiers: the same values as ShortcutModifier.
        public static class MNEEKENLKLD
        {
            public const ShortcutModifier None = ShortcutModifier.None;
            public const ShortcutModifier Alt = ShortcutModifier.Alt;
            public const ShortcutModifier Shift = ShortcutModifier.Shift;
            public const ShortcutModifier Ctrl = ShortcutModifier.Ctrl;
            public const ShortcutModifier Ctrl_Shift = ShortcutModifier.Ctrl_Shift;
            public const ShortcutModifier Ctrl_Alt = ShortcutModifier.Ctrl_Alt;
        }

        public string name = "";
        public int level;
        public Sprite icon;
        public bool isBold;
        public bool isDisable;
        public bool isSplit;
        public ShortcutModifier shortcutKey = ShortcutModifier.None;
        public string shortcutLetter = "";
        public List<MenuStripItemData> childItems = new List<MenuStripItemData>();
    }
}

// Project class (Brabefen MenuStrip, missing from the first commit): one menu entry parsed from the menu text.
using System.Collections.Generic;
using UnityEngine;

namespace Brabefen.UI.MenuStripUI
{
    /// <summary>
    /// One menu entry; childItems holds its submenu entries.
    /// </summary>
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

        public string name = "";
        public int level;
        public Sprite icon;
        public bool isBold;
        public bool isDisable;
        public bool isSplit;
        public ShortcutModifier shortcutKey = ShortcutModifier.None;
        /// <summary>
        /// Only the first character is matched as a key; an empty string turns the shortcut off.
        /// </summary>
        public string shortcutLetter = "";
        /// <summary>
        /// A non-empty list gives the entry an arrow and its own submenu.
        /// </summary>
        public List<MenuStripItemData> childItems = new List<MenuStripItemData>();
    }
}

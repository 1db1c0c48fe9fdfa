// Project class (Brabefen MenuStrip, missing from the first commit): colours and sizes of the menu bar and its menus.
using UnityEngine;

namespace Brabefen.UI.MenuStripUI
{
    /// <summary>
    /// Asset holding the menu bar's colours, icon settings and, in itemTheme, the look of each menu
    /// item row.
    /// </summary>
    public class MenuStripTheme : ScriptableObject
    {
        public Color menuBarBackground = new Color(0.94f, 0.94f, 0.94f, 1f);
        public Color menuBarTextColor = Color.black;
        public Color menuBarSelectedTextColor = new Color(0f, 0.47f, 0.84f, 1f);
        public bool isShowIcon = true;
        public float iconBarWidth = 28f;
        public MenuStripItemTheme itemTheme = new MenuStripItemTheme();
    }

    /// <summary>
    /// Serializable, so it is stored inside the theme asset and edited inline with it.
    /// </summary>
    [System.Serializable]
    public class MenuStripItemTheme
    {
        /// <summary>
        /// BuildItems in MenuStripUI steps each row down by this amount and sizes the menu to count
        /// × height. For example, five items at 22 give a 110-high menu, with the third row at y =
        /// −44.
        /// </summary>
        public float itemHeight = 22f;
        public float textLeftSpace = 8f;
        public Sprite arrowIcon;
        public Color normalBackground = new Color(0.98f, 0.98f, 0.98f, 1f);
        public Color enterBackground = new Color(0.8f, 0.91f, 0.99f, 1f);
        public Color normalTextColor = Color.black;
        public Color enterTextColor = Color.black;
        public Color disableTextColor = new Color(0.6f, 0.6f, 0.6f, 1f);
        public bool isShowItemBorder = true;
        public Color itemBorderColor = new Color(0.6f, 0.78f, 0.95f, 1f);
        public Color splitColor1 = new Color(0.84f, 0.84f, 0.84f, 1f);
        public Color splitColor2 = Color.white;
    }
}

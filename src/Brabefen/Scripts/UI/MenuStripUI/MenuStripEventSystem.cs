// Project class (Brabefen MenuStrip, missing from the first commit): the one place that hands a clicked menu item on and opens/closes menus.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Brabefen.UI.MenuStripUI
{
    /// <summary>
    /// Awake makes the most recently woken instance the static one. OnDestroy clears it only if it
    /// still points here, so destroying an older copy leaves the current one in place.
    /// </summary>
    public class MenuStripEventSystem : MonoBehaviour
    {
        [System.Serializable]
        public class MenuClickEvent : UnityEvent<MenuStripItemData>
        {
        }

        public static MenuStripEventSystem instance;

        // Receives every clicked (or shortcut-triggered) menu item.
        public MenuClickEvent MenuClickHandler = new MenuClickEvent();

        /// <summary>
        /// Filled at runtime by ShowMenu; CloseAllMenu walks it.
        /// </summary>
        [HideInInspector]
        public List<MenuStripUI> menuUIs = new List<MenuStripUI>();

        // Pop-up menus opened by key (RightPopMenu).
        public MenuStripData[] menuStripData = new MenuStripData[0];
        public MenuStripTheme theme;
        public GameObject menuTemplate;
        public GameObject menuItemTemplate;
        public RectTransform canvasTransform;

        private void Awake()
        {
            instance = this;
        }

        private void OnDestroy()
        {
            if (instance == this)
                instance = null;
        }

        /// <summary>
        /// Each menu's item sub-menus close first (closeAll false, so parents are not walked), then
        /// the menu itself. Entries that are null are skipped.
        /// </summary>
        public void CloseAllMenu()
        {
            foreach (MenuStripUI menuUI in menuUIs)
            {
                if (menuUI != null)
                {
                    menuUI.CloseChildMenu(false);
                    menuUI.CloseMenu();
                }
            }
        }

        /// <summary>
        /// Only the first entry whose key matches is used; an unknown key does nothing. The menu
        /// object is built on its first show, under dockTransform or else the canvas. Its items are
        /// parsed once from itemText, with null treated as empty. Later shows reuse the same menu.
        /// </summary>
        public void ShowMenu(string key, Vector3 position)
        {
            foreach (MenuStripData data in menuStripData)
            {
                if (data == null || data.key != key)
                    continue;
                if (data.menuUI == null)
                {
                    GameObject menuGO = Instantiate(menuTemplate, data.dockTransform != null ? data.dockTransform : canvasTransform);
                    data.menuUI = menuGO.GetComponent<MenuStripUI>();
                    data.itemData = MenuStripParser.ParseMenuItemsFromCsvLines(data.itemText ?? "");
                    data.menuUI.theme = theme;
                    data.menuUI.menuTemplate = menuTemplate;
                    data.menuUI.menuItemTemplate = menuItemTemplate;
                    data.menuUI.canvasTransform = canvasTransform;
                    data.menuUI.items = data.itemData;
                    menuUIs.Add(data.menuUI);
                }
                // Closing everything before positioning leaves only this menu open, including when
                // it is the one being reopened.
                CloseAllMenu();
                data.menuUI.GetComponent<RectTransform>().position = position;
                data.menuUI.ShowMenu();
                return;
            }
        }
    }
}

// Project class (Brabefen MenuStrip, missing from the first commit): one open-able menu that builds an item row per MenuStripItemData.
using System.Collections.Generic;
using UnityEngine;

namespace Brabefen.UI.MenuStripUI
{
    public class MenuStripUI : MonoBehaviour
    {
        public MenuStripTheme theme;
        public GameObject menuTemplate;
        public GameObject menuItemTemplate;
        public RectTransform canvasTransform;
        public MenuStripUI parentMenuStripUI;
        public List<MenuStripItemData> items = new List<MenuStripItemData>();

        private readonly List<MenuStripItemUI> itemUIs = new List<MenuStripItemUI>();
        /// <summary>
        /// The items list this menu was last built from. ShowMenu compares references, so assigning
        /// a new list triggers a rebuild, while editing the same list in place does not.
        /// </summary>
        private List<MenuStripItemData> builtItems;

        public void ShowMenu()
        {
            gameObject.SetActive(true);
            // Moving it to the last sibling draws the menu above its siblings.
            transform.SetAsLastSibling();
            if (builtItems != items)
                BuildItems();
        }

        public void CloseMenu()
        {
            gameObject.SetActive(false);
        }

        // Closes the sub-menus of this menu's items; closeAll also closes this menu and the menus above it.
        public void CloseChildMenu(bool closeAll)
        {
            foreach (MenuStripItemUI itemUI in itemUIs)
            {
                if (itemUI != null)
                    itemUI.CloseChildMenu();
            }
            // With closeAll, the closing climbs through each parent menu. Every level also closes
            // its own items' sub-menus again.
            if (closeAll)
            {
                CloseMenu();
                if (parentMenuStripUI != null)
                    parentMenuStripUI.CloseChildMenu(true);
            }
        }

        /// <summary>
        /// Templates and the canvas missing here are taken from the parent menu. Old rows are
        /// destroyed before new ones are made.
        /// </summary>
        private void BuildItems()
        {
            if (parentMenuStripUI != null)
            {
                if (menuTemplate == null)
                    menuTemplate = parentMenuStripUI.menuTemplate;
                if (menuItemTemplate == null)
                    menuItemTemplate = parentMenuStripUI.menuItemTemplate;
                if (canvasTransform == null)
                    canvasTransform = parentMenuStripUI.canvasTransform;
            }
            foreach (MenuStripItemUI itemUI in itemUIs)
            {
                if (itemUI != null)
                    Destroy(itemUI.gameObject);
            }
            itemUIs.Clear();
            // Recorded before the checks below, so a null list or missing template is not retried
            // on every show until items is replaced.
            builtItems = items;
            if (items == null || menuItemTemplate == null)
                return;

            // Needs a theme; a null theme throws here. Rows hang downward from the menu's top at y
            // = −i × itemHeight.
            float itemHeight = theme.itemTheme.itemHeight;
            for (int i = 0; i < items.Count; i++)
            {
                GameObject itemGO = Instantiate(menuItemTemplate, transform);
                itemGO.name = items[i].name;
                itemGO.SetActive(true);
                RectTransform itemRect = itemGO.GetComponent<RectTransform>();
                if (itemRect != null)
                    itemRect.anchoredPosition = new Vector2(0f, -i * itemHeight);
                // The item template must carry a MenuStripItemUI; otherwise Initialization is
                // called on null and throws.
                MenuStripItemUI itemUI = itemGO.GetComponent<MenuStripItemUI>();
                itemUI.Initialization(this, items[i]);
                itemUIs.Add(itemUI);
            }
            // Only the height changes, to count × itemHeight; the width is kept as it was.
            RectTransform rect = GetComponent<RectTransform>();
            if (rect != null)
                rect.sizeDelta = new Vector2(rect.sizeDelta.x, items.Count * itemHeight);
        }
    }
}

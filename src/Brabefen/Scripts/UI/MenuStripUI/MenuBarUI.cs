/*
 * Builds a menu bar at Start. For each MenuBarData it instantiates a bar item under content and
 * wires that item back to this bar. When the entry has item data, it also instantiates a hidden
 * drop-down under the canvas, fills it from parsed CSV lines, and adds it to MenuStripEventSystem
 * if an instance exists. Update then lays the bar items out left to right once, and CloseAllMenu
 * closes each drop-down that was created.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Brabefen.UI.MenuStripUI
{
    public class MenuBarUI : MonoBehaviour
    {

        public RectTransform canvasTransform;

        public MenuStripTheme theme;

        [Header("Template")]
        public GameObject menuTemplate;
        public GameObject menuItemTemplate;
        public GameObject menuBarItemTemplate;

        [Header("Binding")]
        // about background
        public Image background;
        public RectTransform content;

        // should be setup for each menu
        public MenuBarData[] menuBarData;
        public float textSpace = 12;
        

        /// <summary>
        /// Once true, Order does nothing. It is set after the first complete layout pass, so
        /// leaving it true from the inspector skips layout entirely.
        /// </summary>
        public bool isOrderBarItem = false;
        RectTransform myT;

        public void CloseAllMenu()
        {
            foreach (MenuBarData menu in menuBarData)
            {
                // Entries without item data never get a drop-down, so their menuStripUI stays
                // unset.
                if (menu.menuStripUI != null)
                    menu.menuStripUI.CloseMenu();
            }
        }


        public void Start()
        {
            // Order reads this bar's size through myT, so it must be cached before the first
            // Update.
            myT = GetComponent<RectTransform>();
            background.color = theme.menuBarBackground;
            CreateBarItems();
        }

        private void Update()
        {
            Order();
        }

        private void Order()
        {
            if (isOrderBarItem)
                return;
            float lastX = textSpace;
            for (int i = 0; i < menuBarData.Length; i++)
            {
                RectTransform rt = menuBarData[i].menuBarUI.GetComponent<RectTransform>();
                // Layout waits until every item has a positive width. Returning without setting
                // the flag retries on the next frame.
                if ( rt.rect.width <= 0)
                    return;
                // Example with a bar width of 400 and textSpace of 12: the first item sits at x =
                // -200 + 12 = -188. If that item is 50 wide, lastX becomes 74, so the next item
                // sits at -126.
                rt.localPosition = new Vector3(myT.rect.width/ -2 + lastX, myT.rect.height - rt.rect.height / 2f, 0);
                lastX += rt.rect.width + textSpace;

            }
            isOrderBarItem = true;
        }

        void CreateBarItems()
        {
            foreach (MenuBarData menu in menuBarData)
            {
                GameObject barItemUI = Instantiate(menuBarItemTemplate, content);
                TextMeshProUGUI barItemText = barItemUI.GetComponent<TextMeshProUGUI>();
                MenuBarItemUI itemUI = barItemUI.GetComponent<MenuBarItemUI>();
                itemUI.menuBarData = menu;
                itemUI.theme = theme;
                itemUI.menuBarUI = this;

                if (barItemText != null)
                {
                    barItemText.text = menu.name;
                    barItemText.color = theme.menuBarTextColor;
                }

                menu.menuBarUI = barItemUI;

                if (menu.itemData != null && menu.itemData.Count > 0)
                {
                    GameObject menuGO = Instantiate(menuTemplate, canvasTransform);
                    MenuStripUI menuUI = menuGO.GetComponent<MenuStripUI>();
                    if (menuUI != null)
                    {
                        menuUI.theme = theme;
                        menuUI.menuTemplate = menuTemplate;
                        menuUI.menuItemTemplate = menuItemTemplate;
                        menuUI.canvasTransform = canvasTransform;
                        // The items come from itemText, while itemData only decides whether a
                        // drop-down is created.
                        menuUI.items = MenuStripParser.ParseMenuItemsFromCsvLines(menu.itemText);
                    }

                    menu.menuStripUI = menuUI;
                    // Drop-downs start hidden until the bar opens them.
                    menuGO.SetActive(false);

                    if (MenuStripEventSystem.instance != null)
                    {
                        MenuStripEventSystem.instance.menuUIs.Add(menuUI);
                    }
                }
            }
        }
    }
}

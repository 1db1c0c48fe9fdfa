/*
 * Runs one item of a menu bar: pressing it opens its dropdown strip just below it, and hovering
 * tints its label with the theme colours. All items share two static flags. clickedMenuActive,
 * toggled by clicks, lets hovering another item switch the open dropdown to that item's strip.
 * hoveringOnMenu lets Update tell a press on the bar from a press elsewhere.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Brabefen.UI.MenuStripUI
{
    public class MenuBarItemUI : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler

        //Public Properties
    {
        /// <summary>
        /// When this or its menuStripUI is null, presses and hovers open no dropdown.
        /// </summary>
        public MenuBarData menuBarData = null;

        public MenuStripTheme theme;
        public MenuBarUI menuBarUI;
        //Private Properties

        private RectTransform rect = null;
        private TextMeshProUGUI text = null;
        /// <summary>
        /// Shared by every item, so clicking one item and then hovering a different one still
        /// counts as click mode.
        /// </summary>
        public static bool clickedMenuActive;

        public static bool hoveringOnMenu;

        #region PointerDown

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            if (menuBarData != null)
            {
                if (menuBarData.menuStripUI != null)
                {
                    // Moves the strip's pivot down by one item height from this item's pivot, so
                    // the strip appears under the item.
                    menuBarData.menuStripUI.GetComponent<RectTransform>().position = rect.position - new Vector3(0f, rect.rect.height, 0f);

                    menuBarData.menuStripUI.ShowMenu();
                }
            }
        }
        #endregion

        #region CheckPointerUp
        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (clickedMenuActive == true)
                {
                    // A left press made while no item is hovered ends click mode; a press on an
                    // item keeps it on.
                    if (hoveringOnMenu == false)
                    {
                            clickedMenuActive = false;

                    }

                    // In click mode, any left press closes all strips, whether or not it lands on
                    // the bar.
                    MenuStripEventSystem.instance.CloseAllMenu();







                }
            }


        }
        #endregion
        #region IPoint
        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            if (MenuStripEventSystem.instance != null)
            {
                // Every open strip is closed first. This item's strip is reopened only in click
                // mode, so hovering before any click opens nothing.
                MenuStripEventSystem.instance.CloseAllMenu();
            }

            if (menuBarUI != null)
            {
                menuBarUI.CloseAllMenu();
            }

            if (clickedMenuActive == true)
            {
                if (menuBarData != null)
                {
                    if (menuBarData.menuStripUI != null)
                    {
                        menuBarData.menuStripUI.GetComponent<RectTransform>().position = rect.position - new Vector3(0f, rect.rect.height, 0f);

                        menuBarData.menuStripUI.ShowMenu();
                    }
                }
            }


            text.color = theme.menuBarSelectedTextColor;
            hoveringOnMenu = true;
        }

        #endregion


        #region HOVER
        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            text.color = theme.menuBarTextColor;
            hoveringOnMenu = false;


        }
        #endregion

        #region IpointerClick
        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            // The first click turns click mode on, and the next click on any item turns it off and
            // closes every strip.
            clickedMenuActive = !clickedMenuActive;
            if (clickedMenuActive == false)
            {
                MenuStripEventSystem.instance.CloseAllMenu();
            }
        }
        #endregion

        // Use this for initialization
        void Start()
        {
            // The pointer handlers dereference these, so they need Start to have run first.
            this.rect = this.GetComponent<RectTransform>();
            this.text = this.GetComponent<TextMeshProUGUI>();
        }
    }
}

/*
 * Drives one row of a menu strip: it fills the row's icon, label, shortcut text, separator lines
 * and submenu arrow from a MenuStripItemData and the owning MenuStripUI's theme. It then swaps
 * colors as the pointer enters, leaves or presses the row. Initialization must run first, because
 * every other method reads the menuStripUI, itemData and cached rectTransform it sets. When the
 * item has child items, a hidden MenuStripUI is cloned from the owner's template and shown beside
 * the row on hover. A click, or the keyboard shortcut polled every frame, is passed to
 * MenuStripEventSystem's click handler, and the owner is then asked to close its child menus.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;


namespace Brabefen.UI.MenuStripUI
{
	public class MenuStripItemUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler
	{
		public Image icon;
		public TextMeshProUGUI text;
		public TextMeshProUGUI textShortcut;
		public Image selector;
		public RectTransform border;
		public RectTransform split1;
		public RectTransform split2;
		public Image arrow;

		public MenuStripUI menuStripUI;
		public MenuStripItemData itemData;

		private RectTransform rectTransform;
		/// <summary>
		/// Stays null unless CreateChildMenu built a submenu; OnPointerExit keeps the row
		/// highlighted while this is set.
		/// </summary>
		private MenuStripUI childMenuStripUI;

		/// <summary>
		/// Order matters: UpdateMenuState runs after SetupMenuState so the disabled color overrides
		/// the normal text color just written.
		/// </summary>
		public void Initialization(MenuStripUI menuStripUI, MenuStripItemData itemData)
		{
			rectTransform = this.GetComponent<RectTransform>();
			this.menuStripUI = menuStripUI;
			this.itemData = itemData;
			ChangeBorderColor();
			SetupMenuState();
			UpdateMenuState();
			CreateChildMenu();
		}

		/// <summary>
		/// Sizes a one-pixel separator to the row width minus 4, also minus the icon bar when icons
		/// are shown. With width 200, height 20, itemHeight 20 and iconBarWidth 24, it gets size
		/// 172x1 at (198, -20 + offset).
		/// </summary>
		private void SetupSplit(RectTransform rectTransform, float spliteOffsetY)
		{
			if(menuStripUI.theme.isShowIcon)
			{
				rectTransform.sizeDelta = new Vector2(this.rectTransform.rect.width - 4 - menuStripUI.theme.iconBarWidth, 1);
				rectTransform.localPosition = new Vector3(this.rectTransform.rect.width - 2, this.rectTransform.rect.height * -0.5f - menuStripUI.theme.itemTheme.itemHeight / 2 + spliteOffsetY, 0);
			}
			else
			{
				rectTransform.sizeDelta = new Vector2(this.rectTransform.rect.width - 4, 1);
				rectTransform.localPosition = new Vector3(this.rectTransform.rect.width - 2, this.rectTransform.rect.height * -0.5f - menuStripUI.theme.itemTheme.itemHeight / 2 + spliteOffsetY, 0);
			}
		}

		private void SetupMenuState()
		{
			if(icon != null && itemData.icon != null && menuStripUI.theme.isShowIcon)
			{
				icon.gameObject.SetActive(true);
				icon.sprite = itemData.icon;
			}
			else if(icon != null)
			{
				icon.gameObject.SetActive(false);
			}
			// The arrow is hidden unless the theme has an arrow sprite and the item has children;
			// in that case its active state is left unchanged.
			if(arrow != null)
			{
				if(menuStripUI.theme.itemTheme.arrowIcon != null)
				{
					if(itemData.childItems != null && itemData.childItems.Count > 0)
					{
						arrow.sprite = menuStripUI.theme.itemTheme.arrowIcon;
						arrow.color = menuStripUI.theme.itemTheme.normalTextColor;
					}
					else
					{
						arrow.gameObject.SetActive(false);
					}
				}
				else
				{
					arrow.gameObject.SetActive(false);
				}
			}
			if(text != null)
			{
				text.text = itemData.name;
				text.color = menuStripUI.theme.itemTheme.normalTextColor;
				if(itemData.isBold)
				{
					text.fontStyle = FontStyles.Bold;
				}
				RectTransform textTransform = text.GetComponent<RectTransform>();
				// The label starts at half the row width plus textLeftSpace, shifted right by the
				// icon bar width when icons are shown.
				if(menuStripUI.theme.isShowIcon)
				{
					textTransform.localPosition = new Vector3(this.rectTransform.rect.width * 0.5f + menuStripUI.theme.itemTheme.textLeftSpace + menuStripUI.theme.iconBarWidth, this.rectTransform.rect.height * -0.5f, 0);
				}
				else
				{
					textTransform.localPosition = new Vector3(this.rectTransform.rect.width * 0.5f + menuStripUI.theme.itemTheme.textLeftSpace, this.rectTransform.rect.height * -0.5f, 0);
				}
			
			}
		 	if(textShortcut != null)
			{
				// A shortcut needs both a modifier and a letter. The label is the enum name with
				// underscores turned into plus signs, so Ctrl_Shift with "s" shows "Ctrl+Shift+S".
				if(itemData.shortcutKey == MenuStripItemData.ShortcutModifier.None ||
				 	itemData.shortcutLetter == "")
				{
					textShortcut.gameObject.SetActive(false);
				}
				else
				{
					string keyType = itemData.shortcutKey.ToString().Replace("_", "+");
					textShortcut.text = keyType + "+" + itemData.shortcutLetter.ToUpper(); 
				}
			}
			// Both separators must be assigned. split2 is laid out one unit from split1 on y, so
			// the two colors form a double line.
			if(split1 != null && split2 != null)
			{
				if(!itemData.isSplit)
				{
					split1.gameObject.SetActive(false);
					split2.gameObject.SetActive(false);
				}
				else
				{
					split1.gameObject.SetActive(true);
					split2.gameObject.SetActive(true);
					split1.GetComponent<Image>().color = menuStripUI.theme.itemTheme.splitColor1;
					split2.GetComponent<Image>().color = menuStripUI.theme.itemTheme.splitColor2;

					SetupSplit(split1, 0);
					SetupSplit(split2, +1);
				}
			}
			if(selector != null)
			{
				selector.color = menuStripUI.theme.itemTheme.normalBackground;
			}
			if(border != null)
			{
				border.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Polled from Update for each enabled item with a shortcut. The modifier must be held
		/// while the letter goes down this frame. Extra held modifiers do not block a match, so
		/// Ctrl alone also matches while Shift is down.
		/// </summary>
		private void CheckKeyDown()
		{
			if(itemData == null)
			{
				return;
			}
			if(itemData.isDisable)
			{
				return;
			}
			if(itemData.shortcutKey == MenuStripItemData.ShortcutModifier.None)
			{
				return;
			}
			if(itemData.shortcutLetter == "")
			{
				return;
			}

			bool check = false;

			switch(itemData.shortcutKey)
			{
			case MenuStripItemData.ShortcutModifier.Alt:
				if(Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt))
				{
					check = true;
				}
				break;
			case MenuStripItemData.ShortcutModifier.Shift:
				if(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
				{
					check = true;
				}
				break;
			case MenuStripItemData.ShortcutModifier.Ctrl:
				if(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
				{
					check = true;
				}
				break;
			case MenuStripItemData.ShortcutModifier.Ctrl_Shift:
				if(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
				{
					if(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
					{
						check = true;
					}
				}
				break;
			case MenuStripItemData.ShortcutModifier.Ctrl_Alt:
				if(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
				{
					if(Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt))
					{
						check = true;
					}
				}
				break;
			}
			if(!check)
			{
				return;
			}

			// Takes the first character in lowercase and casts its character code to KeyCode.
			// Unity's letter KeyCodes equal lowercase ASCII, so 's' is 115, which is KeyCode.S.
			if(Input.GetKeyDown((KeyCode)Convert.ToInt16(itemData.shortcutLetter.ToLower().Substring(0, 1) [0])))
			{
				if(MenuStripEventSystem.instance != null)
				{
					MenuStripEventSystem.instance.MenuClickHandler.Invoke(itemData);
				}
				menuStripUI.CloseChildMenu(true);
			}
		}

		void IPointerEnterHandler.OnPointerEnter(PointerEventData arg0)
		{
			if(itemData == null)
			{
				return;
			}
			if(itemData.isDisable)
			{
				return;
			}

			// Closes any sibling's open submenu before this row highlights and possibly opens its
			// own.
			menuStripUI.CloseChildMenu(false);

			if(selector != null)
			{
				selector.color = menuStripUI.theme.itemTheme.enterBackground;
			}
			if(text != null)
			{
				text.color = menuStripUI.theme.itemTheme.enterTextColor;
				if(textShortcut != null) textShortcut.color = menuStripUI.theme.itemTheme.enterTextColor;
			}
			if(arrow != null)
			{
				arrow.color = menuStripUI.theme.itemTheme.enterTextColor;
			}
			if(border != null)
			{
				border.gameObject.SetActive(true);
			}
			if(childMenuStripUI != null)
			{
				// Places the submenu at this row's world position shifted right by the row's
				// width, so it opens beside the row.
				childMenuStripUI.GetComponent<RectTransform>().position = transform.position + new Vector3(rectTransform.rect.width, 0, 0);
				childMenuStripUI.ShowMenu();
			}

		}

		void IPointerExitHandler.OnPointerExit(PointerEventData arg0)
		{
			if(itemData == null)
			{
				return;
			}
			if(itemData.isDisable)
			{
				return;
			}
			// A row that owns a submenu keeps its highlight after the pointer moves into that
			// submenu; CloseChildMenu restores the colors.
			if(childMenuStripUI != null)
			{
				return;
			}

			ChangeOriginalColor();
		}

		private void Update()
		{
			CheckKeyDown();
		}

		/// <summary>
		/// Tints every Image child of the border. When borders are off it also uses a transparent
		/// color, so the SetActive(true) in OnPointerEnter still shows nothing.
		/// </summary>
		private void ChangeBorderColor()
		{
			if(border == null)
			{
				return;
			}
			Color color = menuStripUI.theme.itemTheme.itemBorderColor;
			if(!menuStripUI.theme.itemTheme.isShowItemBorder)
			{
				border.gameObject.SetActive(false);
				color = new Color(0, 0, 0, 0);
			}
			for(int i = 0; i < border.childCount; i++)
			{
				Image image = border.GetChild(i).GetComponent<Image>();
				if(image != null)
				{
					image.color = color;
				}
			}
		}

		private void ChangeOriginalColor()
		{
			if(selector != null)
			{
				selector.color = menuStripUI.theme.itemTheme.normalBackground;
			}
			if(text != null)
			{
				text.color = menuStripUI.theme.itemTheme.normalTextColor;
				if(textShortcut != null) textShortcut.color = menuStripUI.theme.itemTheme.normalTextColor;
			}
			if(arrow != null)
			{
				arrow.color = menuStripUI.theme.itemTheme.normalTextColor;
			}
			if(border != null)
			{
				border.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Resets the hover colors, except the arrow's, before raising the click; it then calls
		/// CloseChildMenu(true) on the owning menu.
		/// </summary>
		void IPointerDownHandler.OnPointerDown(PointerEventData arg0)
		{
			if(itemData.isDisable)
			{
				return;
			}
			if(selector != null)
			{
				selector.color = menuStripUI.theme.itemTheme.normalBackground;
			}
			if(text != null)
			{
				text.color = menuStripUI.theme.itemTheme.normalTextColor;
				if(textShortcut != null) textShortcut.color = menuStripUI.theme.itemTheme.normalTextColor;
			}
			if(border != null)
			{
				border.gameObject.SetActive(false);
			}
			if(MenuStripEventSystem.instance != null)
			{
				MenuStripEventSystem.instance.MenuClickHandler.Invoke(itemData);
			}
			menuStripUI.CloseChildMenu(true);
		}

		/// <summary>
		/// Returns false when there are no children or the template lacks a MenuStripUI. The clone
		/// is parented to the owner's canvas rather than to this row, takes the theme, parent link
		/// and child list, and starts hidden.
		/// </summary>
		private bool CreateChildMenu()
		{
			if(itemData.childItems == null)
			{
				return false;
			}
			if(itemData.childItems.Count == 0)
			{
				return false;
			}
			var obj = UnityEngine.Object.Instantiate(menuStripUI.menuTemplate, menuStripUI.canvasTransform);
			childMenuStripUI = obj.GetComponent<MenuStripUI>();
			if(childMenuStripUI == null)
			{
				return false;
			}
			childMenuStripUI.theme = menuStripUI.theme;
			childMenuStripUI.parentMenuStripUI = menuStripUI;
			childMenuStripUI.items = itemData.childItems;
			childMenuStripUI.gameObject.SetActive(false);
			return true;
		}

		/// <summary>
		/// Restores this row's colors, then closes the submenu's own open children before hiding
		/// the submenu itself.
		/// </summary>
		public void CloseChildMenu()
		{
			if(childMenuStripUI != null)
			{
				ChangeOriginalColor();
				childMenuStripUI.CloseChildMenu(false);
				childMenuStripUI.CloseMenu();
			}
		}

		/// <summary>
		/// Disabled rows tint text, shortcut, icon and arrow with one color. Enabled rows tint the
		/// icon white so the sprite shows its own colors.
		/// </summary>
		public void UpdateMenuState()
		{
			if(itemData.isDisable)
			{
				if(text != null)
				{
					text.color = menuStripUI.theme.itemTheme.disableTextColor;
				}
				if(textShortcut != null)
				{
					textShortcut.color = menuStripUI.theme.itemTheme.disableTextColor;
				}
				if(icon != null)
				{
					icon.color = menuStripUI.theme.itemTheme.disableTextColor;
				}
				if(arrow != null)
				{
					arrow.color = menuStripUI.theme.itemTheme.disableTextColor;
				}
			}
			else
			{
				if(text != null)
				{
					text.color = menuStripUI.theme.itemTheme.normalTextColor;
				}
				if(textShortcut != null)
				{
					textShortcut.color = menuStripUI.theme.itemTheme.normalTextColor;
				}
				if(arrow != null)
				{
					arrow.color = menuStripUI.theme.itemTheme.normalTextColor;
				}
				if(icon != null)
				{
					icon.color = Color.white;
				}
			}
		}

		private void Start()
		{
			
		}
	}
}

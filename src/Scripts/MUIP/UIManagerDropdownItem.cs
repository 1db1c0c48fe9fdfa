/*
 * Applies the shared dropdown-item font and colors from a UIManager asset to one item's text, icon
 * and background. Awake falls back to the asset loaded from Resources; with dynamic update off it
 * styles once and disables itself, otherwise Update restyles every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Michsky.MUIP
{
    [ExecuteInEditMode]
    public class UIManagerDropdownItem : MonoBehaviour
    {
        [SerializeField]
        [HeaderAttribute("Settings")]
        private UIManager UIManagerAsset;

        public bool overrideColors;
        public bool overrideFonts;

        [HeaderAttribute("Resources")]
        [SerializeField] private Image itemBackground;
        [SerializeField] private Image itemIcon;
        [SerializeField] private TextMeshProUGUI itemText;

        void Awake()
        {
            if (UIManagerAsset == null)
                UIManagerAsset = Resources.Load<UIManager>("MUIP Manager");

            // Set true first so a component switched off by an earlier one-time styling runs again
            // once dynamic update is turned on.
            enabled = true;

            if (!UIManagerAsset.enableDynamicUpdate)
            {
                UpdateValues();
                this.enabled = false;
            }
        }

        void Update()
        {
            if (UIManagerAsset == null)
                return;

            if (UIManagerAsset.enableDynamicUpdate)
                UpdateValues();
        }

        void UpdateValues()
        {
            // Each override flag keeps the item's own values for that group.
            if (!overrideFonts)
            {
                if (itemText != null)
                    itemText.font = UIManagerAsset.dropdownItemFont;
            }

            if (!overrideColors)
            {
                if (itemBackground != null)
                    itemBackground.color = UIManagerAsset.dropdownItemBackgroundColor;

                // Icon and text share the primary color.
                if (itemIcon != null)
                    itemIcon.color = UIManagerAsset.dropdownItemPrimaryColor;

                if (itemText != null)
                    itemText.color = UIManagerAsset.dropdownItemPrimaryColor;
            }
        }
    }
}

/*
 * Keeps a list of colors mirrored onto a fixed pool of child swatch buttons: the first
 * colors.Count buttons show those colors and the rest are hidden. Awake gathers and paints the
 * buttons. AddColor and RemoveColor change the list using sourceGraphic's color, acting on the
 * button chosen through OnPickColor if there is one, otherwise on the last slot. Selection is
 * cleared on enable and after each edit made through a selected button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ColorPickerUtil
{
    public class ColorSwatch : MonoBehaviour
    {
        [SerializeField]
        private Transform buttonHolder;

        [SerializeField]
        private RectTransform indicator;

        public Image targetGraphic;

        public Image sourceGraphic;

        public ColorPickerColorEvent onPickColor;

        /// <summary>
        /// Filled once in SwatchInit; its length caps how many colors can be shown.
        /// </summary>
        private ColorSwatchButton[] buttons;

        public List<Color> colors = new List<Color>();

        private ColorSwatchButton selectedButton;

        private void Awake() { SwatchInit(); }
        private void OnEnable() { Deselect(); }

        public void AddColor()
        {
            if (sourceGraphic == null)
            {
                return;
            }

            if (selectedButton == null)
            {
                if (colors.Count < buttons.Length)
                {
                    colors.Add(sourceGraphic.color);
                    // After the Add, the new color sits at Count - 1, so with 3 colors and 5
                    // buttons it lands on button 3, which is then shown.
                    ColorSwatchButton button = buttons[colors.Count - 1];
                    button.SetColor(sourceGraphic.color);
                    button.gameObject.SetActive(true);
                }
                else
                {
                    // With every button in use, the last color is overwritten instead of the list
                    // growing.
                    ColorSwatchButton button = buttons[colors.Count - 1];
                    colors[colors.Count - 1] = sourceGraphic.color;
                    button.SetColor(sourceGraphic.color);
                }
            }
            else
            {
                colors[selectedButton.Index] = sourceGraphic.color;
                selectedButton.SetColor(sourceGraphic.color);
                Deselect();
            }
        }

        public void OnPickColor(ColorSwatchButton button)
        {
            if (targetGraphic != null)
            {
                targetGraphic.color = colors[button.Index];
            }
            selectedButton = button;
            indicator.gameObject.SetActive(true);
            // Moves the indicator over the picked button; SwatchInit sized it to one grid cell.
            indicator.anchoredPosition = button.GetComponent<RectTransform>().anchoredPosition;
            onPickColor.Invoke(colors[button.Index]);
        }

        public void Deselect()
        {
            selectedButton = null;
            indicator.gameObject.SetActive(false);
        }

        private void SwitchSwatchButtonsToNormalMode(Int32 startIndex = 0)
        {
            // Buttons below startIndex are left as they are.
            for (int i = startIndex; i < buttons.Length; i++)
            {
                if (i < colors.Count)
                {
                    buttons[i].SetColor(colors[i]);
                }
                else
                {
                    buttons[i].gameObject.SetActive(false);
                }
            }
        }

        public void RemoveColor()
        {
            if (selectedButton == null)
            {
                if (colors.Count > 0)
                {
                    Int32 index = colors.Count - 1;
                    colors.RemoveAt(colors.Count - 1);
                    buttons[index].gameObject.SetActive(false);
                }
            }
            else
            {
                colors.RemoveAt(selectedButton.Index);
                // Removing shifts later colors down one place. With 4 colors and index 1 removed,
                // buttons 1 and 2 are repainted and button 3 is hidden.
                SwitchSwatchButtonsToNormalMode(selectedButton.Index);
                Deselect();
            }
        }

        private void SwatchInit()
        {
            // Passing true includes inactive children, so hidden buttons are found too; their
            // order sets each button's Index.
            buttons = buttonHolder.GetComponentsInChildren<ColorSwatchButton>(true);
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Initialize(this, i);
                if (i < colors.Count)
                {
                    buttons[i].SetColor(colors[i]);
                }
                else
                {
                    buttons[i].gameObject.SetActive(false);
                }
            }

            indicator.sizeDelta = buttonHolder.GetComponent<GridLayoutGroup>().cellSize;
        }
    }
}

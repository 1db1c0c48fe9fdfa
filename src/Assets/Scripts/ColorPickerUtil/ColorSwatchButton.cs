/*
 * Makes a Unity UI button act as one swatch cell: clicks report the cell itself to its owning
 * ColorSwatch, which can read Index, and SetColor tints the button image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ColorPickerUtil
{
    [RequireComponent(typeof(Button))]
    public class ColorSwatchButton : MonoBehaviour
    {
        private ColorSwatch swatch;
        private Button button;
        private int index;

        public int Index
        {
            get
            {
                return index;
            }
        }

        private void OnClicked()
        {
            swatch.OnPickColor(this);
        }

        /// <summary>
        /// Must run before SetColor, because it caches the Button that SetColor tints; it also
        /// wires the click listener.
        /// </summary>
        public void Initialize(ColorPickerUtil.ColorSwatch swatch, int index)
        {
            button = GetComponent<Button>();
            button.onClick.AddListener(OnClicked);
            this.swatch = swatch;
            this.index = index;
        }

        public void SetColor(UnityEngine.Color color)
        {
            button.image.color = color;
        }
    }
}

// Project class (ColorPickerUtil, missing from the first commit): a colour picked on a 2D area and a bar in one of nine colour modes.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ColorPickerUtil
{
    /// <summary>
    /// Keeps one colour, currentColor, in step with two normalised values: areaValue (0–1 on each
    /// axis) for the 2D area and barValue (0–1) for the bar. Moving the area or the bar rebuilds
    /// the colour through ColorFromValues. Setting initColor goes the other way: ValuesFromColor
    /// runs, then the values are pushed into the controls.
    /// </summary>
    public class ColorPicker : MonoBehaviour
    {
        // The bar holds the named channel; the area holds the other two.
        public enum ColorMode
        {
            HSV_H,
            HSV_S,
            HSV_V,
            RGB_R,
            RGB_G,
            RGB_B,
            Lab_L,
            Lab_a,
            Lab_b
        }

        public PickArea pickArea;
        public PickBar pickBar;
        public Image previewGraphic;
        public ColorMode mode = ColorMode.HSV_H;

        public ColorPickerColorEvent onEndPick = new ColorPickerColorEvent();
        public UnityEvent onCancel = new UnityEvent();

        /// <summary>
        /// Starts as opaque white. Its alpha survives every edit because ColorFromValues copies
        /// currentColor.a into each new colour.
        /// </summary>
        private Color currentColor = Color.white;
        private Vector2 areaValue;
        private float barValue;

        /// <summary>
        /// Unlike CurrentColor, assigning this recomputes the area and bar values and redraws both
        /// controls and the preview.
        /// </summary>
        public Color initColor
        {
            get { return currentColor; }
            set
            {
                currentColor = value;
                UpdateControls();
            }
        }

        public Color CurrentColor
        {
            get { return currentColor; }
        }

        /// <summary>
        /// Each event is created when its field is null, so that AddListener always has an event to
        /// register on.
        /// </summary>
        private void Awake()
        {
            if (pickArea != null)
            {
                if (pickArea.onValueChanged == null)
                    pickArea.onValueChanged = new ColorPickerVector2Event();
                pickArea.onValueChanged.AddListener(OnAreaChanged);
            }
            if (pickBar != null)
            {
                if (pickBar.onValueChanged == null)
                    pickBar.onValueChanged = new ColorPickerFloatEvent();
                pickBar.onValueChanged.AddListener(OnBarChanged);
            }
        }

        /// <summary>
        /// Runs each time the picker is activated, so a colour assigned while it was inactive is
        /// shown on the controls when it opens.
        /// </summary>
        private void OnEnable()
        {
            UpdateControls();
        }

        // OK button.
        public void EndPick()
        {
            onEndPick.Invoke(currentColor);
            // Listeners get the colour before the picker hides itself.
            gameObject.SetActive(false);
        }

        // Cancel button.
        public void Cancel()
        {
            onCancel.Invoke();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The bar is given the new area value and refreshed. The area only gets the new Lab
        /// lightness in lValue and is not refreshed here.
        /// </summary>
        private void OnAreaChanged(Vector2 value)
        {
            areaValue = value;
            currentColor = ColorFromValues();
            if (pickBar != null)
            {
                pickBar.pickAreaValue = areaValue;
                pickBar.Refresh();
            }
            if (pickArea != null)
                pickArea.lValue = new LabColor(currentColor).Lightness;
            UpdatePreview();
        }

        /// <summary>
        /// The area is given both the bar value and the Lab lightness of the new colour, then
        /// refreshed.
        /// </summary>
        private void OnBarChanged(float value)
        {
            barValue = value;
            currentColor = ColorFromValues();
            if (pickArea != null)
            {
                pickArea.pickBarValue = barValue;
                pickArea.lValue = new LabColor(currentColor).Lightness;
                pickArea.Refresh();
            }
            UpdatePreview();
        }

        /// <summary>
        /// ValuesFromColor must run first, so the bar and area values copied below match
        /// currentColor. Mode is set on each control before its Value, so the value is read in the
        /// current mode.
        /// </summary>
        private void UpdateControls()
        {
            ValuesFromColor(currentColor);
            if (pickArea != null)
            {
                pickArea.mode = mode;
                pickArea.pickBarValue = barValue;
                pickArea.lValue = new LabColor(currentColor).Lightness;
                pickArea.Value = areaValue;
            }
            if (pickBar != null)
            {
                pickBar.mode = mode;
                pickBar.pickAreaValue = areaValue;
                pickBar.Value = barValue;
            }
            UpdatePreview();
        }

        private void UpdatePreview()
        {
            if (previewGraphic != null)
                previewGraphic.color = currentColor;
        }

        /// <summary>
        /// Maps the normalised values to a colour for the current mode. For example, in HSV_H with
        /// bar 0.5, x 1 and y 1, the hue is 180, saturation 1 and value 1, which gives cyan. In Lab
        /// modes, L is value×100 and a or b is value×255−128, so 0.5 becomes −0.5.
        /// </summary>
        private Color ColorFromValues()
        {
            float x = areaValue.x;
            float y = areaValue.y;
            Color color;
            switch (mode)
            {
                case ColorMode.HSV_S:
                    color = new HsvColor(x * 360f, barValue, y, 1f).ToRgbColorStandard();
                    break;
                case ColorMode.HSV_V:
                    color = new HsvColor(x * 360f, y, barValue, 1f).ToRgbColorStandard();
                    break;
                case ColorMode.RGB_R:
                    color = new Color(barValue, y, x);
                    break;
                case ColorMode.RGB_G:
                    color = new Color(y, barValue, x);
                    break;
                case ColorMode.RGB_B:
                    color = new Color(x, y, barValue);
                    break;
                case ColorMode.Lab_L:
                    color = new LabColor(barValue * 100f, x * 255f - 128f, y * 255f - 128f, 1f).ToSrgbColor();
                    break;
                case ColorMode.Lab_a:
                    color = new LabColor(y * 100f, barValue * 255f - 128f, x * 255f - 128f, 1f).ToSrgbColor();
                    break;
                case ColorMode.Lab_b:
                    color = new LabColor(y * 100f, x * 255f - 128f, barValue * 255f - 128f, 1f).ToSrgbColor();
                    break;
                // Covers HSV_H: the bar is the hue, x is saturation and y is value.
                default:
                    color = new HsvColor(barValue * 360f, x, y, 1f).ToRgbColorStandard();
                    break;
            }
            // Keeps the alpha the user already had; every branch above builds an opaque colour.
            color.a = currentColor.a;
            return color;
        }

        /// <summary>
        /// Inverse of ColorFromValues, using the same axis layout for each mode. For example, in
        /// RGB_R, x is blue and y is green. A Lab a of 0 becomes 128/255 ≈ 0.502.
        /// </summary>
        private void ValuesFromColor(Color color)
        {
            HsvColor hsv = new HsvColor(color);
            LabColor lab = new LabColor(color);
            float h = hsv.Hue / 360f;
            float labA = (lab.GreenRed + 128f) / 255f;
            float labB = (lab.BlueYellow + 128f) / 255f;
            float labL = lab.Lightness / 100f;
            switch (mode)
            {
                case ColorMode.HSV_S:
                    barValue = hsv.Saturation;
                    areaValue = new Vector2(h, hsv.Value);
                    break;
                case ColorMode.HSV_V:
                    barValue = hsv.Value;
                    areaValue = new Vector2(h, hsv.Saturation);
                    break;
                case ColorMode.RGB_R:
                    barValue = color.r;
                    areaValue = new Vector2(color.b, color.g);
                    break;
                case ColorMode.RGB_G:
                    barValue = color.g;
                    areaValue = new Vector2(color.b, color.r);
                    break;
                case ColorMode.RGB_B:
                    barValue = color.b;
                    areaValue = new Vector2(color.r, color.g);
                    break;
                case ColorMode.Lab_L:
                    barValue = labL;
                    areaValue = new Vector2(labA, labB);
                    break;
                case ColorMode.Lab_a:
                    barValue = labA;
                    areaValue = new Vector2(labB, labL);
                    break;
                case ColorMode.Lab_b:
                    barValue = labB;
                    areaValue = new Vector2(labA, labL);
                    break;
                default:
                    barValue = h;
                    areaValue = new Vector2(hsv.Saturation, hsv.Value);
                    break;
            }
            // Lab a or b outside −128..127, or L above 100, would give values outside 0–1;
            // clamping pins them. For example, a = −150 gives −22/255, which becomes 0. Such
            // colours therefore do not round-trip exactly.
            barValue = Mathf.Clamp01(barValue);
            areaValue = new Vector2(Mathf.Clamp01(areaValue.x), Mathf.Clamp01(areaValue.y));
        }
    }
}

/*
 * Keeps a text input field and a slider in two-way sync. Slider changes and leaving the field
 * rewrite the text from the slider's value. Submitting the field parses the text and pushes it
 * back to the slider. All wiring happens in Awake, which stops early if no slider manager is
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Michsky.MUIP
{
    [RequireComponent(typeof(CustomInputField))]
    public class SliderInput : MonoBehaviour
    {
        // Resources
        [Header("Resources")]
        [SerializeField] private SliderManager sliderManager;

        // Settings
        [Header("Settings")]
        [Range(1, 10)] public int maxChar = 5;
        [Range(0, 4)] public int decimals = 1;

        // Helpers
        CustomInputField inputField;
        TMP_InputField tmpInputField;

        void Awake()
        {
            inputField = GetComponent<CustomInputField>();
            tmpInputField = inputField.inputText;

            if (sliderManager == null)
            {
                Debug.LogWarning("'Slider Manager' is missing!");
                return;
            }

            // Whole-number sliders limit typing to integers.
            if (sliderManager.mainSlider.wholeNumbers == true) { tmpInputField.contentType = TMP_InputField.ContentType.IntegerNumber; }

            tmpInputField.characterLimit = maxChar;
            // Leaving the field without submitting replaces any typed text with the slider's
            // current value.
            tmpInputField.onDeselect.AddListener(delegate { SetValue(sliderManager.mainSlider.value); });
            inputField.processSubmit = true;
            inputField.clearOnSubmit = false;
            inputField.onSubmit.AddListener(delegate { SubmitValue(); });
            sliderManager.mainSlider.onValueChanged.AddListener(delegate { SetValue(sliderManager.mainSlider.value); });
            // Firing the event once fills the field with the starting value before any user
            // change.
            sliderManager.mainSlider.onValueChanged.Invoke(sliderManager.mainSlider.value);
        }

        void SetValue(float val)
        {
            // A decimals value outside 0 to 4 leaves the text unchanged. For example, 2.456 with
            // decimals 1 shows "2.5".
            if (decimals == 0) { tmpInputField.text = val.ToString("F0"); }
            else if (decimals == 1) { tmpInputField.text = val.ToString("F1"); }
            else if (decimals == 2) { tmpInputField.text = val.ToString("F2"); }
            else if (decimals == 3) { tmpInputField.text = val.ToString("F3"); }
            else if (decimals == 4) { tmpInputField.text = val.ToString("F4"); }
        }

        void SubmitValue()
        {
            float parsed;
            // Text that cannot be parsed is replaced by the slider's current value.
            if (!float.TryParse(tmpInputField.text, out parsed)) { SetValue(sliderManager.mainSlider.value); return; }
            if (sliderManager.mainSlider.wholeNumbers == true)
            {
                // For example, a typed 3.6 sets the slider to 4.
                sliderManager.mainSlider.value = Mathf.RoundToInt(parsed);
            }

            else { sliderManager.mainSlider.value = parsed; }
            // A value above maxValue leaves the slider at maxValue.
            if (parsed > sliderManager.mainSlider.maxValue)
            {
                sliderManager.mainSlider.value = sliderManager.mainSlider.maxValue;
            }
        }
    }
}

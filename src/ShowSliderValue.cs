/*
 * Shows the slider's value as one-decimal text on a TextMeshPro or legacy Text component on this
 * object, at start and on every change.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Globalization;

public class ShowSliderValue : MonoBehaviour {
    public Slider slider;

    Text valueText;
    TextMeshProUGUI valueTextMeshPro;

    /// <summary>
    /// Awake runs before Start, so the text components are cached before the first update.
    /// </summary>
    void Start() {
        UpdateValue(slider.value);
        slider.onValueChanged.AddListener(UpdateValue);
    }
    void UpdateValue(float value) {
        // Invariant culture keeps a dot separator, e.g. 3 shows as "3.0".
        string formatted = slider.value.ToString("0.0", CultureInfo.InvariantCulture);
        // TextMeshPro takes priority; with neither component present nothing is written.
        if (valueTextMeshPro != null) {
            valueTextMeshPro.text = formatted;
        } else if (valueText != null) {
            valueText.text = formatted;
        }
    }
    // Use this for initialization
    void Awake () {
		valueTextMeshPro = GetComponent<TextMeshProUGUI>();
        valueText = GetComponent<Text>();
	}
}

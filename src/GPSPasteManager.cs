using UnityEngine;
using TMPro;
using System.Globalization;
using UnityEngine.UI;

public class GPSPasteManager : MonoBehaviour
{
    [Header("UI Input Fields")]
    public TMP_InputField latitudeInputField;
    public TMP_InputField longitudeInputField;

    [Header("UI Button")]
    public Button copyButton;
    public Button pasteButton;

    /// <summary>
    /// A length of 3 is the shortest possible pair, such as "1,2".
    /// </summary>
    private const int MinNrOfUsableLatLongChars = 3;
    /// <summary>
    /// Clipboard text longer than this never enables the paste button, however it would parse.
    /// </summary>
    private const int LengthOfGPSLocation = 48;

    private void Start()
    {
    }

    /// <summary>
    /// Called when copyButton is pressed.
    /// Writes the latitude/longitude from the input fields to the system clipboard as "lat,lon".
    /// </summary>
    public void OnCopyButtonClicked()
    {
        string latText = latitudeInputField.text;
        string lonText = longitudeInputField.text;

        if (double.TryParse(latText, NumberStyles.Float, CultureInfo.InvariantCulture, out double latVal) &&
            double.TryParse(lonText, NumberStyles.Float, CultureInfo.InvariantCulture, out double lonVal))
        {
            // Invariant formatting keeps '.' as the decimal separator, so the comma stays the only
            // separator. A culture that uses ',' for decimals would turn 52.1 and 4.3 into
            // "52,1,4,3", which the paste parsers reject.
            string gpsText = string.Format(CultureInfo.InvariantCulture, "{0},{1}", latVal, lonVal);
            GUIUtility.systemCopyBuffer = gpsText;
            Debug.Log("Copied to clipboard: " + gpsText);
            return;
        }

        Debug.LogError("Invalid GPS input. Make sure you use '.' as decimal separator.\nLatitude input: '" + latText + "'\nLongitude input: '" + lonText + "'");
    }

    /// <summary>
    /// Called when pasteButton is pressed. 
    /// Reads text from the system clipboard and attempts to parse
    /// it as GPS latitude/longitude (either comma-separated or space-separated).
    /// If the clipboard does not match the expected GPS format, nothing happens.
    /// </summary>
    public void OnPasteButtonClicked()
    {
        // Retrieve the current clipboard contents
        string clipboardText = GUIUtility.systemCopyBuffer;

        // Prevent pasting more than 128 characters
        if (clipboardText.Length > 128)
        {
            Debug.Log("Clipboard text exceeds 128 characters. Truncating to save performance.");
            // Truncation runs before Trim, so leading whitespace counts toward the 128 characters.
            clipboardText = clipboardText.Substring(0, 128);
        }
        // Trim leading/trailing whitespace/newlines
        clipboardText = clipboardText.Trim();

        Debug.Log("Clipboard text: " + clipboardText);

        // If it's empty, nothing to do
        if (string.IsNullOrEmpty(clipboardText))
        {
            Debug.Log("Clipboard is empty. Nothing to paste.");
            return;
        }
        
        // Try to parse as "lat,lon"
        if (TryParseGpsInput(clipboardText, out float latitude, out float longitude, ','))
        {
            Debug.Log("Parsed coordinates from comma-separated string.");
            // The pasted values are floats, which hold about 7 significant digits, so 52.123456789
            // is written back as roughly 52.12346.
            latitudeInputField.text = latitude.ToString(CultureInfo.InvariantCulture);
            longitudeInputField.text = longitude.ToString(CultureInfo.InvariantCulture);
            return;
        }
        // Try to parse as "lat lon"
        if (TryParseGpsInput(clipboardText, out latitude, out longitude, ' '))
        {
            Debug.Log("Parsed coordinates from space-separated string.");
            latitudeInputField.text = latitude.ToString(CultureInfo.InvariantCulture);
            longitudeInputField.text = longitude.ToString(CultureInfo.InvariantCulture);
            return;
        }

        // Try to parse a single float
        if (TryParseInt(clipboardText, out float singleValue))
        {
            Debug.Log("Parsed single coordinate.");
            // A single value fills latitude first and longitude on the next paste. Once both hold
            // text, further single values are ignored.
            bool latitudeIsEmpty = string.IsNullOrWhiteSpace(latitudeInputField.text);
            bool longitudeIsEmpty = string.IsNullOrWhiteSpace(longitudeInputField.text);

            // If either field is empty, fill the first empty one with this single value.
            if (latitudeIsEmpty)
            {
                latitudeInputField.text = singleValue.ToString(CultureInfo.InvariantCulture);
                Debug.Log("Set single coordinate to LatitudeInputField.");
            }
            else if (longitudeIsEmpty)
            {
                longitudeInputField.text = singleValue.ToString(CultureInfo.InvariantCulture);
                Debug.Log("Set single coordinate to LongitudeInputField.");
            }
            else
            {
                Debug.Log("Latitude and Longitude fields already have values. Doing nothing.");
            }
        }
        else
        {
            Debug.Log("Input did not adhere to expected GPS format. Doing nothing.");
        }
    }
    /// <summary>
    /// Attempts to parse a string that may contain just one GPS coordinate value.
    /// </summary>
    /// <param name="input">String to parse</param>
    /// <param name="value">Output float value if success</param>
    /// <returns>True if input could be parsed as a float</returns>
    private bool TryParseInt(string input, out float value)
    {
        value = 0f;
        try
        {
            // NumberStyles.Float accepts a sign, a decimal point and an exponent such as "1e2". It
            // rejects thousands separators.
            value = float.Parse(input.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
            return true;
        }
        catch
        {
            // If we reach here, it means the float parsing failed,
            // which indicates the input is invalid.
            return false;
        }
    }
    /// <summary>
    /// Attempts to parse a string containing two GPS coordinate values separated by a given delimiter.
    /// </summary>
    /// <param name="input">The full string, e.g. "lat, lon" or "lat lon"</param>
    /// <param name="latitude">Output parsed latitude</param>
    /// <param name="longitude">Output parsed longitude</param>
    /// <param name="delimiter">The char separating lat/lon (',' or ' ' typically)</param>
    /// <returns>True if parsing succeeded to floats</returns>
    private bool TryParseGpsInput(string input, out float latitude, out float longitude, char delimiter)
    {
        // Initialize the output parameters to safe defaults
        latitude = 0f;
        longitude = 0f;

        // Split the input string by the given delimiter
        string[] parts = input.Split(delimiter, System.StringSplitOptions.None);

        // We expect exactly two parts for latitude and longitude.
        // If not, this is definitely not valid GPS data.
        if (parts.Length != 2)
        {
            // Empty entries are kept, so "52.1,,4.3" gives three parts and is rejected rather than
            // read as a pair.
            return false;
        }

        // float.Parse throws on an empty or non-numeric part, such as the "" from "52.1,". The
        // catch turns that into false.
        try
        {
            // Parse the first element as a float for latitude
            float parsedLat = float.Parse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);

            // Parse the second element as a float for longitude
            float parsedLon = float.Parse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);

            // If both parse successfully, store them into the out parameters
            latitude = parsedLat;
            longitude = parsedLon;
            return true;
        }
        catch
        {
            // If we reach here, it means any of the string conversions or float parsing failed,
            // which indicates the input is invalid.
            return false;
        }
    }
    
    /// <summary>
    /// Called every frame. Enables the copy button when the input fields hold valid, non-zero coordinates,
    /// and the paste button when the clipboard holds valid, non-zero GPS coordinates.
    /// Both buttons are disabled while no image is selected.</summary>
    private void Update()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            // Nothing selected, so neither copying nor pasting makes sense.
            copyButton.interactable = false;
            pasteButton.interactable = false;
            return;
        }
        // If the input fields are set and not both zero,
        // we then set enableCopyButton to true.
        var enableCopyButton = false;
        // The null-conditional keeps a null text from throwing. A null result then fails the
        // IsNullOrEmpty check.
        string latText = latitudeInputField.text?.Trim();
        string lonText = longitudeInputField.text?.Trim();
        if (!string.IsNullOrEmpty(latText) && !string.IsNullOrEmpty(lonText))
        {
            if (double.TryParse(latText, NumberStyles.Float, CultureInfo.InvariantCulture, out double latVal) &&
                double.TryParse(lonText, NumberStyles.Float, CultureInfo.InvariantCulture, out double lonVal))
            {
                // A pair that is all zero counts as unset. "0,0" keeps copy disabled, while
                // "0,4.5" enables it.
                if (latVal != 0d || lonVal != 0d)
                {
                    enableCopyButton = true;
                }
            }
        }

        copyButton.interactable = enableCopyButton;

        // Check if the clipboard content is valid GPS coordinates
        string clipboard = GUIUtility.systemCopyBuffer;
        // A single number never enables the button here, even though the click handler accepts
        // one.
        bool enablePasteButton = !string.IsNullOrEmpty(clipboard) && 
                                 clipboard.Length >= MinNrOfUsableLatLongChars && 
                                 clipboard.Length <= LengthOfGPSLocation;
        if (enablePasteButton)
        {
            // This check splits on both ',' and ' ' and drops empty entries. "52.1, 4.3" therefore
            // yields exactly two entries, and so does "52.1 4.3".
            var testLatLon = clipboard.Split(new char[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (testLatLon.Length == 2 && 
                double.TryParse(testLatLon[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double testLat) && 
                double.TryParse(testLatLon[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double testLon) &&
                (testLat != 0d || testLon != 0d))
            {
                enablePasteButton = true;
            }
            else
            {
                // If the clipboard is not a valid pair or contains only zeros, we disable the paste button.
                enablePasteButton = false;
            }
        }

        pasteButton.interactable = enablePasteButton;
    }
}

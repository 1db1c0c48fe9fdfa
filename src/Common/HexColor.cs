using System.Text.RegularExpressions;
using UnityEngine;

public class HexColor
{
     public string HexValue; // Store the color as a 6-digit hex string

     // Alpha intensity
     public float Alpha;

     // Default constructor
     public HexColor()
     {
          HexValue = "000000";
     }

     // Constructor
     public HexColor(string hexValue)
     {
          Regex hexRegex = new Regex(@"^[a-fA-F0-9]*$");
          // Length is checked first because the regex also matches an empty string; only exactly
          // six hex digits are kept, and anything else falls back to black.
          if (hexValue.Length == 6 && hexRegex.IsMatch(hexValue))
          {
               HexValue = hexValue;
          }
          else
          {
               HexValue = "000000"; // Default hex color
          }
          Alpha = 1f;
     }

     // Constructor with alpha parameter
     public HexColor(string hexValue, float alphaValue)
     {
          Regex hexRegex = new Regex(@"^[a-fA-F0-9]*$");
          if (hexValue.Length == 6 && hexRegex.IsMatch(hexValue))
          {
               HexValue = hexValue;
          }
          else
          {
               HexValue = "000000"; // Default hex color
          }
          Alpha = Mathf.Clamp01(alphaValue);
     }

     public void SetHexFromColorVariant46(UnityEngine.Color color)
     {
          // The Color32 cast clamps each channel to 0–1 and scales it to a byte, so r = 0.5
          // becomes 128, written as "80".
          UnityEngine.Color32 c32 = (UnityEngine.Color32)color;
          HexValue = c32.r.ToString("x2") + c32.g.ToString("x2") + c32.b.ToString("x2");
          Alpha = color.a;
     }

     // Constructor for converting Unity Color to Hex
     public HexColor(UnityEngine.Color color)
     {
          SetHexFromColorVariant46(color);
     }

     // Method to convert the hex color to Unity Color
     public UnityEngine.Color GetColorFromHexVariant29()
     {
          // Alpha is overwritten from the float afterwards, so it keeps full precision rather than
          // a byte.
          UnityEngine.Color color = new UnityEngine.Color32(
               byte.Parse(HexValue.Substring(0, 2), System.Globalization.NumberStyles.HexNumber),
               byte.Parse(HexValue.Substring(2, 2), System.Globalization.NumberStyles.HexNumber),
               byte.Parse(HexValue.Substring(4, 2), System.Globalization.NumberStyles.HexNumber),
               255
          );

          // Apply alpha to the color
          color.a = Alpha;
          return color;
     }
}

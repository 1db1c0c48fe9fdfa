/*
 * Parses three strings into a Vector3 with culture-independent float rules, logging rather than
 * throwing on bad input.
 */
using System;
using UnityEngine;
using System.Globalization;

public partial class Parsers : MonoBehaviour {
    public static void parseVector3(string inputStringX, string inputStringY, string inputStringZ, ref Vector3 result)
    {
        try
        {
            // NumberStyles.Any with the invariant culture reads "." as the decimal point and ","
            // as a group separator, so "1,5" yields 15.
            float xF = float.Parse(inputStringX, NumberStyles.Any,
                CultureInfo.InvariantCulture);

            float yF = float.Parse(inputStringY, NumberStyles.Any,
                CultureInfo.InvariantCulture);

            float zF = float.Parse(inputStringZ, NumberStyles.Any,
                CultureInfo.InvariantCulture);

            // Reached only once all three parses succeed; on any failure the caller's result keeps
            // its previous value.
            result = new Vector3(xF, yF, zF);
        }
        catch (FormatException)
        {
            Debug.Log("parseVector3. " + inputStringX + ", " + inputStringY + ", " + inputStringZ + ". Float FormatException parsing error");
        }
        catch (OverflowException)
        {
            Debug.Log("parseVector3. " + inputStringX + ", " + inputStringY + ", " + inputStringZ + ". Float OverflowException parsing error");
        }
        catch (Exception)
        {
            Debug.Log("parseVector3. " + inputStringX + ", " + inputStringY + ", " + inputStringZ + ". Float Exception parsing error");
        }
    }
}

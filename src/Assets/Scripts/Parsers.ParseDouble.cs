/*
 * Parses text as a double with the invariant culture and writes it to the caller's variable only
 * when parsing succeeds. On a format, overflow or other parse error, it logs the input and its
 * length instead, and the variable keeps its previous value.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Globalization;
using UnityEngine.EventSystems;

public partial class Parsers : MonoBehaviour
{

    public static void parseDouble(string input, ref double result)
    {
        try
        {
            // NumberStyles.Any accepts thousands separators and exponents, so "1,234.5" gives
            // 1234.5 and "2e3" gives 2000.
            result = double.Parse(input, NumberStyles.Any, CultureInfo.InvariantCulture);
        }
        catch (FormatException)
        {
            Debug.Log("parseDouble. Input was: " + input + " with numCharacters: " + input.Length.ToString() + " --- Double FormatException parsing error.");
        }
        catch (OverflowException)
        {
            Debug.Log("parseDouble. Input was: " + input + " with numCharacters: " + input.Length.ToString() + " --- Double OverflowException parsing error.");
        }
        catch (Exception)
        {
            Debug.Log("parseDouble. Input was: " + input + " with numCharacters: " + input.Length.ToString() + " --- Double Exception parsing error.");
        }
    }
}

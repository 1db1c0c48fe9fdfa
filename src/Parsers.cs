/*
 * Parses text as a float with invariant-culture rules, writing the result through a ref parameter
 * and logging parse failures instead of throwing.
 */
using System;
using System.Globalization;
using UnityEngine;

public partial class Parsers : MonoBehaviour
{
    /// <summary>
    /// On failure variableToSet keeps its earlier value, so callers should preset a default.
    /// NumberStyles.Any accepts thousands separators, so "1,234.5" yields 1234.5.
    /// </summary>
    public static void parseFloat(string input, ref float variableToSet, string debugString){try{variableToSet=float.Parse(input,NumberStyles.Any,CultureInfo.InvariantCulture);}catch(FormatException){Debug.Log("parseFloat. Input was: "+ input + " with numCharacters: " + input.Length.ToString()+" --- Float FormatException parsing error. Debugstring: "+debugString);}catch(OverflowException){Debug.Log("parseFloat. Input was: "+ input + " with numCharacters: " + input.Length.ToString()+" --- Float OverflowException parsing error. Debugstring: "+debugString);}catch(Exception){Debug.Log("parseFloat. Input was: "+ input + " with numCharacters: " + input.Length.ToString()+" --- Float Exception parsing error. Debugstring: "+debugString);}}
}

/*
 * Turns text fields into numbers and vectors under the invariant culture, so '.' is the decimal
 * mark whatever the machine's locale. Every method is static and reports through a ref parameter.
 * The parsed value is written only after every component has parsed, and any exception is caught
 * and logged with Debug.Log instead of being rethrown. A failed call therefore leaves result
 * holding whatever the caller put there, which is the only way a caller can supply a default. The
 * methods share no state and can be called in any order without an instance of the component.
 */
using System;
using UnityEngine;

public partial class Parsers : MonoBehaviour
{
   /// <summary>
   /// Parses three strings as floats into a Vector3. The components are parsed x, then y, then z,
   /// and result is assigned only after z succeeds. With "1", "oops", "3" the y parse throws, the x
   /// already parsed is discarded, and result is left untouched.
   /// </summary>
   public static void ParseFloatVector3(string xText, string yText, string zText, ref Vector3 result)
   {
      // Default float styles under the invariant culture accept an exponent and ',' as a thousands
      // separator, so "1e2" yields 100 and "1,5" yields 15, not 1.5.
      try { float x, y, z; x = float.Parse(xText, System.Globalization.CultureInfo.InvariantCulture); y = float.Parse(yText, System.Globalization.CultureInfo.InvariantCulture); z = float.Parse(zText, System.Globalization.CultureInfo.InvariantCulture); result = new Vector3(x, y, z); }
      catch (System.FormatException) { UnityEngine.Debug.Log("ParseFloatVector3. " + xText + ", " + yText + ", " + zText + ". Float FormatException parsing error"); }
      catch (System.OverflowException) { UnityEngine.Debug.Log("ParseFloatVector3. " + xText + ", " + yText + ", " + zText + ". Float OverflowException parsing error"); }
      catch (System.Exception) { UnityEngine.Debug.Log("ParseFloatVector3. " + xText + ", " + yText + ", " + zText + ". Float Exception parsing error"); }
   }
   /// <summary>
   /// Parses one double into result. A null text is not a FormatException; it falls through to the
   /// general catch, which is why only that catch reads the length with ?. — the first two catches
   /// are reached only with a non-null string.
   /// </summary>
   public static void ParseDouble(string text, ref double result)
   {
      // The local w keeps result unchanged until parsing succeeds. The length is logged beside the
      // quoted text so characters that print as nothing are still counted; an empty string throws
      // FormatException and logs as "'' Length: 0".
      try { double w; w = double.Parse(text, System.Globalization.CultureInfo.InvariantCulture); result = w; }
      catch (System.FormatException) { UnityEngine.Debug.Log("ParseDouble. '" + text + "' Length: " + text.Length + ". Double FormatException parsing error"); }
      catch (System.OverflowException) { UnityEngine.Debug.Log("ParseDouble. '" + text + "' Length: " + text.Length + ". Double OverflowException parsing error"); }
      catch (System.Exception) { UnityEngine.Debug.Log("ParseDouble. '" + text + "' Length: " + text?.Length + ". Double Exception parsing error"); }
   }

   /// <summary>
   /// Parses an int into result; when logErrors is false, every failure path is silent and result
   /// keeps its prior value. Integer style allows surrounding whitespace and a leading sign but no
   /// decimal point or separators. " -42 " gives -42, "4.0" and "1,000" throw FormatException, and
   /// "2147483648" throws OverflowException.
   /// </summary>
   public static void ParseInt(string text, ref int result, bool logErrors = true)
   {
      // ArgumentNullException is caught ahead of ArgumentException because it derives from it; the
      // reverse order would not compile. A null text reaches that catch and logs as '' because
      // concatenating null adds nothing.
      try { int w; w = int.Parse(text, System.Globalization.CultureInfo.InvariantCulture); result = w; }
      catch (System.FormatException) { if(logErrors)UnityEngine.Debug.Log("ParseInt. '" + text + "'. Int FormatException parsing error"); }
      catch (System.OverflowException) { if(logErrors)UnityEngine.Debug.Log("ParseInt. '" + text + "'. Int OverflowException parsing error"); }
      catch (System.ArgumentNullException) { if(logErrors)UnityEngine.Debug.Log("ParseInt. '" + text + "'. Int ArgumentNullException parsing error"); }
      catch (System.ArgumentException) { if(logErrors)UnityEngine.Debug.Log("ParseInt. '" + text + "'. Int ArgumentException parsing error"); }
      catch (System.Exception)
      {  if(logErrors)UnityEngine.Debug.Log("ParseInt. '" + text + "'. Int Exception parsing error"); }
   }
   /// <summary>
   /// Double counterpart of ParseFloatVector3 that writes a PreciseVector3, with the same
   /// all-or-nothing assignment after z parses. Doubles keep about 15 to 17 significant digits, so
   /// "1234567.891" keeps its digits here, while the float version rounds it to 1234567.875.
   /// </summary>
   public static void ParseDoubleVector3(string xText, string yText, string zText, ref PreciseVector3 result)
   {
      try { double x, y, z; x = double.Parse(xText, System.Globalization.CultureInfo.InvariantCulture); y = double.Parse(yText, System.Globalization.CultureInfo.InvariantCulture); z = double.Parse(zText, System.Globalization.CultureInfo.InvariantCulture); result = new PreciseVector3(x, y, z); }
      catch (System.FormatException) { UnityEngine.Debug.Log("ParseDoubleVector3. " + xText + ", " + yText + ", " + zText + ". Double FormatException parsing error"); }
      catch (System.OverflowException) { UnityEngine.Debug.Log("ParseDoubleVector3. " + xText + ", " + yText + ", " + zText + ". Double OverflowException parsing error"); }
      catch (System.Exception) { UnityEngine.Debug.Log("ParseDoubleVector3. " + xText + ", " + yText + ", " + zText + ". Double Exception parsing error"); }
   }
   /// <summary>
   /// Uses the same parse, culture, exceptions and logging as ParseDoubleVector3. The name in the
   /// log text is what distinguishes a failure here from one in the other double vector parsers.
   /// </summary>
   public static void ParseDoubleVector3Lenient(string xText, string yText, string zText, ref PreciseVector3 result)    
   {
      try { double x, y, z; x = double.Parse(xText, System.Globalization.CultureInfo.InvariantCulture); y = double.Parse(yText, System.Globalization.CultureInfo.InvariantCulture); z = double.Parse(zText, System.Globalization.CultureInfo.InvariantCulture); result = new PreciseVector3(x, y, z); }
      catch (System.FormatException) { UnityEngine.Debug.Log("ParseDoubleVector3Lenient. " + xText + ", " + yText + ", " + zText + ". Double FormatException parsing error"); }
      catch (System.OverflowException) { UnityEngine.Debug.Log("ParseDoubleVector3Lenient. " + xText + ", " + yText + ", " + zText + ". Double OverflowException parsing error"); }
      catch (System.Exception) { UnityEngine.Debug.Log("ParseDoubleVector3Lenient. " + xText + ", " + yText + ", " + zText + ". Double Exception parsing error"); }
   }
   

   /// <summary>
   /// Applies the same default styles as ParseDoubleVector3 and also logs instead of throwing. A
   /// caller learns of a rejected vector only by comparing result with the value it passed in.
   /// </summary>
   public static void ParseDoubleVector3Checked(string xText, string yText, string zText, ref PreciseVector3 result)    
   {
      try { double x, y, z; x = double.Parse(xText, System.Globalization.CultureInfo.InvariantCulture); y = double.Parse(yText, System.Globalization.CultureInfo.InvariantCulture); z = double.Parse(zText, System.Globalization.CultureInfo.InvariantCulture); result = new PreciseVector3(x, y, z); }
      catch (System.FormatException) { UnityEngine.Debug.Log("ParseDoubleVector3Checked. " + xText + ", " + yText + ", " + zText + ". Double FormatException parsing error"); }
      catch (System.OverflowException) { UnityEngine.Debug.Log("ParseDoubleVector3Checked. " + xText + ", " + yText + ", " + zText + ". Double OverflowException parsing error"); }
      catch (System.Exception) { UnityEngine.Debug.Log("ParseDoubleVector3Checked. " + xText + ", " + yText + ", " + zText + ". Double Exception parsing error"); }
   }
  
   /// <summary>
   /// Behaves as ParseInt, including the silent path when logErrors is false. The text is read only
   /// as base-10 digits, so a hex string such as "0x1F" or "1F" throws FormatException.
   /// </summary>
   public static void ParseIntAlt(string text, ref int result, bool logErrors = true)    
   {
      try { int x; x = int.Parse(text, System.Globalization.CultureInfo.InvariantCulture); result = x; }
      catch (System.FormatException) { if(logErrors)UnityEngine.Debug.Log("ParseIntAlt. '" + text + "'. Int FormatException parsing error"); }
      catch (System.OverflowException) { if(logErrors)UnityEngine.Debug.Log("ParseIntAlt. '" + text + "'. Int OverflowException parsing error"); }
      catch (System.ArgumentNullException) { if(logErrors)UnityEngine.Debug.Log("ParseIntAlt. '" + text + "'. Int ArgumentNullException parsing error"); }
      catch (System.ArgumentException) { if(logErrors)UnityEngine.Debug.Log("ParseIntAlt. '" + text + "'. Int ArgumentException parsing error"); }
      catch (System.Exception) { if(logErrors)UnityEngine.Debug.Log("ParseIntAlt. '" + text + "'. Int Exception parsing error"); }
   }

   /// <summary>
   /// Parses one float and appends the caller's line argument to every log message; that argument
   /// only gives context for finding the bad field and plays no part in parsing. As with the other
   /// single-value parsers, result is the fallback: a caller that sets it to 1f before the call
   /// keeps 1f when text is "abc".
   /// </summary>
   public static void ParseFloatWithFallback(string text, ref float result, string line)    
   {
      try { float w; w = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture); result = w; }
      catch (System.FormatException) { UnityEngine.Debug.Log("ParseFloatWithFallback. '" + text + "' Length: " + text.Length + ". Float FormatException parsing error. Line: " + line); }
      catch (System.OverflowException) { UnityEngine.Debug.Log("ParseFloatWithFallback. '" + text + "' Length: " + text.Length + ". Float OverflowException parsing error. Line: " + line); }
      catch (System.Exception) { UnityEngine.Debug.Log("ParseFloatWithFallback. '" + text + "' Length: " + text?.Length + ". Float Exception parsing error. Line: " + line); }
   }
   
   /// <summary>
   /// Same parse and logging as ParseDouble. On failure result keeps the caller's value, so a zero
   /// default has to be set by the caller before the call.
   /// </summary>
   public static void ParseDoubleOrZero(string text, ref double result)    
   {
      try { double w; w = double.Parse(text, System.Globalization.CultureInfo.InvariantCulture); result = w; }
      catch (System.FormatException) { UnityEngine.Debug.Log("ParseDoubleOrZero. '" + text + "' Length: " + text.Length + ". Double FormatException parsing error"); }
      catch (System.OverflowException) { UnityEngine.Debug.Log("ParseDoubleOrZero. '" + text + "' Length: " + text.Length + ". Double OverflowException parsing error"); }
      catch (System.Exception) { UnityEngine.Debug.Log("ParseDoubleOrZero. '" + text + "' Length: " + text?.Length + ". Double Exception parsing error"); }
   }
   
   /// <summary>
   /// Same as ParseDouble apart from its log prefix. The invariant culture accepts "NaN" and
   /// "Infinity", which are written to result as non-finite doubles rather than rejected.
   /// </summary>
   public static void ParseDoubleSafe(string text, ref double result)    
   {
      try { double w; w = double.Parse(text, System.Globalization.CultureInfo.InvariantCulture); result = w; }
      catch (System.FormatException) { UnityEngine.Debug.Log("ParseDoubleSafe. '" + text + "' Length: " + text.Length + ". Double FormatException parsing error"); }
      catch (System.OverflowException) { UnityEngine.Debug.Log("ParseDoubleSafe. '" + text + "' Length: " + text.Length + ". Double OverflowException parsing error"); }
      catch (System.Exception) { UnityEngine.Debug.Log("ParseDoubleSafe. '" + text + "' Length: " + text?.Length + ". Double Exception parsing error"); }
   }
   
   /// <summary>
   /// Float vector parse identical to ParseFloatVector3. Because each component is parsed
   /// separately, the default styles trim whitespace around each one, so " 1", "2 ", "3" gives (1,
   /// 2, 3).
   /// </summary>
   public static void ParseFloatVector3Lenient(string xText, string yText, string zText, ref Vector3 result)    
   {
      try { float x, y, z; x = float.Parse(xText, System.Globalization.CultureInfo.InvariantCulture); y = float.Parse(yText, System.Globalization.CultureInfo.InvariantCulture); z = float.Parse(zText, System.Globalization.CultureInfo.InvariantCulture); result = new Vector3(x, y, z); }
      catch (System.FormatException) { UnityEngine.Debug.Log("ParseFloatVector3Lenient. " + xText + ", " + yText + ", " + zText + ". Float FormatException parsing error"); }
      catch (System.OverflowException) { UnityEngine.Debug.Log("ParseFloatVector3Lenient. " + xText + ", " + yText + ", " + zText + ". Float OverflowException parsing error"); }
      catch (System.Exception) { UnityEngine.Debug.Log("ParseFloatVector3Lenient. " + xText + ", " + yText + ", " + zText + ". Float Exception parsing error"); }
   }
   
   /// <summary>
   /// Same as ParseDouble; a leading sign and an exponent are accepted, so "-2.5E-3" yields
   /// -0.0025.
   /// </summary>
   public static void ParseDoubleAlt(string text, ref double result)    
   {
      try { double w; w = double.Parse(text, System.Globalization.CultureInfo.InvariantCulture); result = w; }
      catch (System.FormatException) { UnityEngine.Debug.Log("ParseDoubleAlt. '" + text + "' Length: " + text.Length + ". Double FormatException parsing error"); }
      catch (System.OverflowException) { UnityEngine.Debug.Log("ParseDoubleAlt. '" + text + "' Length: " + text.Length + ". Double OverflowException parsing error"); }
      catch (System.Exception) { UnityEngine.Debug.Log("ParseDoubleAlt. '" + text + "' Length: " + text?.Length + ". Double Exception parsing error"); }
   }
   
   /// <summary>
   /// Same as ParseFloatWithFallback with a different log prefix. A null text is logged with
   /// nothing after "Length: ", since ?. yields null and concatenation prints nothing for it.
   /// </summary>
   public static void ParseFloatWithContext5(string text, ref float result, string line)    
   {
      try { float w; w = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture); result = w; }
      catch (System.FormatException) { UnityEngine.Debug.Log("ParseFloatWithContext5. '" + text + "' Length: " + text.Length + ". Float FormatException parsing error. Line: " + line); }
      catch (System.OverflowException) { UnityEngine.Debug.Log("ParseFloatWithContext5. '" + text + "' Length: " + text.Length + ". Float OverflowException parsing error. Line: " + line); }
      catch (System.Exception) { UnityEngine.Debug.Log("ParseFloatWithContext5. '" + text + "' Length: " + text?.Length + ". Float Exception parsing error. Line: " + line); }
   }
 
  
   /// <summary>
   /// Same as ParseFloatVector3. All three strings are logged on any failure, so the message does
   /// not say which component was rejected; with "1", "2", "x" the whole triple appears.
   /// </summary>
   public static void ParseFloatVector3Alt(string xText, string yText, string zText, ref Vector3 result)    
   {
      try { float x, y, z; x = float.Parse(xText, System.Globalization.CultureInfo.InvariantCulture); y = float.Parse(yText, System.Globalization.CultureInfo.InvariantCulture); z = float.Parse(zText, System.Globalization.CultureInfo.InvariantCulture); result = new Vector3(x, y, z); }
      catch (System.FormatException) { UnityEngine.Debug.Log("ParseFloatVector3Alt. " + xText + ", " + yText + ", " + zText + ". Float FormatException parsing error"); }
      catch (System.OverflowException) { UnityEngine.Debug.Log("ParseFloatVector3Alt. " + xText + ", " + yText + ", " + zText + ". Float OverflowException parsing error"); }
      catch (System.Exception) { UnityEngine.Debug.Log("ParseFloatVector3Alt. " + xText + ", " + yText + ", " + zText + ". Float Exception parsing error"); }
   }
   
   /// <summary>
   /// Same as ParseDoubleVector3. A null component makes the parse throw ArgumentNullException,
   /// which lands in the general catch and is logged as an empty slot, e.g. "ParseDoubleVector3Alt.
   /// 1, , 3."
   /// </summary>
   public static void ParseDoubleVector3Alt(string xText, string yText, string zText, ref PreciseVector3 result)    
   {
      try { double x, y, z; x = double.Parse(xText, System.Globalization.CultureInfo.InvariantCulture); y = double.Parse(yText, System.Globalization.CultureInfo.InvariantCulture); z = double.Parse(zText, System.Globalization.CultureInfo.InvariantCulture); result = new PreciseVector3(x, y, z); }
      catch (System.FormatException) { UnityEngine.Debug.Log("ParseDoubleVector3Alt. " + xText + ", " + yText + ", " + zText + ". Double FormatException parsing error"); }
      catch (System.OverflowException) { UnityEngine.Debug.Log("ParseDoubleVector3Alt. " + xText + ", " + yText + ", " + zText + ". Double OverflowException parsing error"); }
      catch (System.Exception) { UnityEngine.Debug.Log("ParseDoubleVector3Alt. " + xText + ", " + yText + ", " + zText + ". Double Exception parsing error"); }
   }
   
   /// <summary>
   /// Same as ParseDouble. Debug.Log records failures as ordinary info messages, not as warnings or
   /// errors.
   /// </summary>
   public static void ParseDoubleSimple2(string text, ref double result)    
   {
      try { double w; w = double.Parse(text, System.Globalization.CultureInfo.InvariantCulture); result = w; }
      catch (System.FormatException) { UnityEngine.Debug.Log("ParseDoubleSimple2. '" + text + "' Length: " + text.Length + ". Double FormatException parsing error"); }
      catch (System.OverflowException) { UnityEngine.Debug.Log("ParseDoubleSimple2. '" + text + "' Length: " + text.Length + ". Double OverflowException parsing error"); }
      catch (System.Exception) { UnityEngine.Debug.Log("ParseDoubleSimple2. '" + text + "' Length: " + text?.Length + ". Double Exception parsing error"); }
   }
   
   /// <summary>
   /// Same as ParseFloatWithFallback with its own log prefix. A float keeps about 7 significant
   /// digits, so "0.1234567891" is stored rounded rather than exactly.
   /// </summary>
   public static void ParseFloatWithSource2(string text, ref float result, string line)    
   {
      try { float w; w = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture); result = w; }
      catch (System.FormatException) { UnityEngine.Debug.Log("ParseFloatWithSource2. '" + text + "' Length: " + text.Length + ". Float FormatException parsing error. Line: " + line); }
      catch (System.OverflowException) { UnityEngine.Debug.Log("ParseFloatWithSource2. '" + text + "' Length: " + text.Length + ". Float OverflowException parsing error. Line: " + line); }
      catch (System.Exception) { UnityEngine.Debug.Log("ParseFloatWithSource2. '" + text + "' Length: " + text?.Length + ". Float Exception parsing error. Line: " + line); }
   }
   
   /// <summary>
   /// Unlike the other vector parsers, passes NumberStyles.Any, which adds currency symbols,
   /// parentheses for negatives and trailing signs to the default float styles. "(2.5)" and "2.5-"
   /// both parse as -2.5, and "1,5" still reads as 15.
   /// </summary>
   public static void parseVector3d(string xText, string yText, string zText, ref PreciseVector3 result) 
   {
      try { double xVal = double.Parse(xText, System.Globalization.NumberStyles.Any,  System.Globalization.CultureInfo.InvariantCulture);
            double yVal = double.Parse(yText, System.Globalization.NumberStyles.Any,  System.Globalization.CultureInfo.InvariantCulture);
            double zVal = double.Parse(zText, System.Globalization.NumberStyles.Any,  System.Globalization.CultureInfo.InvariantCulture);
            // Reached only when x, y and z have all parsed; a throw on any of them skips this
            // assignment and leaves result as the caller passed it.
            result = new PreciseVector3(xVal, yVal, zVal); }
      catch (System.FormatException) { UnityEngine.Debug.Log("parseVector3d. " + xText + ", " + yText + ", " + zText + ". Double FormatException parsing error"); }
      catch (System.OverflowException) { UnityEngine.Debug.Log("parseVector3d. " + xText + ", " + yText + ", " + zText + ". Double OverflowException parsing error"); }
      catch (System.Exception) { UnityEngine.Debug.Log("parseVector3d. " + xText + ", " + yText + ", " + zText + ". Double Exception parsing error"); }
   } 
  
   /// <summary>
   /// Same as ParseFloatWithFallback with its own log prefix. The line argument may be null, which
   /// simply prints as nothing after "Line: ".
   /// </summary>
   public static void ParseFloatWithLabel3(string text, ref float result, string line) 
   {
      try { float w; w = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture); result = w; }
      catch (System.FormatException) { UnityEngine.Debug.Log("ParseFloatWithLabel3. '" + text + "' Length: " + text.Length + ". Float FormatException parsing error. Line: " + line); }
      catch (System.OverflowException) { UnityEngine.Debug.Log("ParseFloatWithLabel3. '" + text + "' Length: " + text.Length + ". Float OverflowException parsing error. Line: " + line); }
      catch (System.Exception) { UnityEngine.Debug.Log("ParseFloatWithLabel3. '" + text + "' Length: " + text?.Length + ". Float Exception parsing error. Line: " + line); }
   }
}

/*
 * Converts text fields into numbers: single doubles, floats and ints, or three-component Vector3
 * and PreciseVector3 values. Every parse uses the invariant culture and a fixed set of
 * NumberStyles chosen per method and per component. Each method writes its ref result only after
 * every parse in it has succeeded, so on any failure the caller's previous value stays in place
 * and serves as the default. Failures are caught by exception type and logged with Debug.Log
 * together with the input text, and in some methods its length or a context string. They are never
 * rethrown.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine.Networking;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;

public partial class Parsers : MonoBehaviour {

    /// <summary>
    /// The three components accept different styles: x allows a trailing sign and thousands
    /// separators but no exponent, y and z allow exponents but no separators, and z has no leading
    /// sign. So "1,234.5" parses as 1234.5 for x but throws FormatException for y or z, and "2-"
    /// gives -2 for z while "-2" fails there.
    /// </summary>
    public static void ParseDoubleTriple (string xText, string yText, string zText,   ref PreciseVector3 result ) {
				try {
					double x = double.Parse(xText, NumberStyles.AllowDecimalPoint |  NumberStyles.AllowTrailingSign | NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
					double y = double.Parse(yText, NumberStyles.AllowTrailingWhite  | NumberStyles.AllowDecimalPoint |  NumberStyles.AllowLeadingSign | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
					double z = double.Parse(zText, NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowTrailingWhite  | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);		
					// The vector is built only after all three parses succeed; if z fails, the
					// already parsed x and y are discarded and result keeps its old value.
					result = new PreciseVector3(x, y, z);
				}
				catch (FormatException e) {
					// Null text raises ArgumentNullException rather than FormatException, so it
					// reaches the last catch. String concatenation treats a null piece as empty,
					// so these log lines do not throw themselves.
					Debug.Log("empty"+ xText + "Gallery URL: "+yText + ","+ zText + " - " );				
				}			
				catch (OverflowException e) {
					Debug.Log("scaleAudioBackgroundVolume" + xText  + "Failed to delete temporary zip file: " + yText + "jpegHeight "+ zText + "Forward");				
				}						
				catch (Exception e) {
					Debug.Log(" was added to image " + xText  + "0.0" + yText + "Sender email address: "+ zText + "_180F_3DPVF");				
				}				
	} 
    /// <summary>
    /// Parses one float, allowing leading whitespace but not trailing whitespace: " 3.5" gives 3.5,
    /// while "3.5 " throws FormatException and result keeps its old value. context appears only in
    /// the log messages, where it tells the reader which field failed.
    /// </summary>
    public static void ParseFloatWithContext3 (string text,   ref float result, string context ) {
				try {
					float x = float.Parse(text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
					result = x;
				}
				catch (FormatException e) {
					// text.Length is reachable here because null text never produces
					// FormatException or OverflowException; the general catch below uses (text ??
					// "") since that is the branch a null input reaches.
					Debug.Log("0" + text  + "Out"  + text.Length.ToString() + "DisableObject"+ context );				
				}			
				catch (OverflowException e) {
					Debug.Log(text + ". ArgumentOutOfRangeException" + text.Length.ToString()  + "imageThumbMediumURL "+ context + "VR_180_mono");				
				}						
				catch (Exception e) {
					Debug.Log("\n" + text  + "OpenFolderAfterExport"  + (text ?? "").Length.ToString()  + "Coroutine is getting called"+ context );				
				}				
	} 
	
	
	
    /// <summary>
    /// No whitespace is allowed at either end and exponents are rejected, so "1e3" and " 2" both
    /// leave result unchanged, while "-1,000.25" gives -1000.25.
    /// </summary>
    public static void ParseDoubleWithContext (string text,   ref double result ) {
				try {
					double x = double.Parse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
					result = x;
				}
				catch (FormatException e) {
					Debug.Log("onSaveFileCompleteSaveProject: Now we save to file: " + text  + "_180" + text.Length.ToString() + ":\n");				
				}			
				catch (OverflowException e) {
					Debug.Log(text + "MUIPSliderValue" + text.Length.ToString()  + "Latitude and Longitude fields already have values. Doing nothing." + text + "Invalid parent rect transform size");				
				}						
				catch (Exception e) {
					Debug.Log(text+ "/"  + (text ?? "").Length.ToString() + "*" + text + ". Abort.");				
				}				
	} 
	
	
    /// <summary>
    /// Same styles as ParseDoubleWithContext plus whitespace on both sides, so " -12.5 " yields
    /// -12.5. Exponent notation still fails.
    /// </summary>
    public static void ParseDoubleLoose (string text,   ref double result ) {
				try {
					double x = double.Parse(text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
					result = x;
				}
				catch (FormatException e) {
					Debug.Log("/fo/" + text  + "Date || UTC: " + text.Length.ToString() + "Save project...          Ctrl+S");				
				}			
				catch (OverflowException e) {
					Debug.Log("_180_3DPVF" + text  + "MUIP Manager" + text.Length.ToString()  + "/");				
				}						
				catch (Exception e) {
					Debug.Log(text+ "\n"  + text + " for " + (text ?? "").Length.ToString() + "_SBS_fisheye");				
				}				
	} 
	
	
    /// <summary>
    /// Whitespace is allowed only after the number, the mirror of ParseFloatWithContext3: "7 "
    /// gives 7 and " 7" fails, leaving result unchanged.
    /// </summary>
    public static void ParseFloatWithLabel4 (string text,   ref float result, string context ) {
				try {
					float x = float.Parse(text, NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
					result = x;
				}
				catch (FormatException e) {
					Debug.Log(text + "imageEnvironmentEffectColor " + text.Length.ToString()  + "Cylindrical 3D Panorama half L/R"+ context + "\n");				
				}			
				catch (OverflowException e) {
					Debug.Log(text  + "DissolveHelper"+ context + "https://tools.example/align/index.html" + text.Length.ToString() + "url"  + " Version: ");				
				}						
				catch (Exception e) {
					Debug.Log(text  + "Selected"  +  (text ?? "").Length.ToString() + "_180F_LR"+ context + "Cylindrical 3D Panorama half L/R" );				
				}				
	} 
	
	
	
	
	
    /// <summary>
    /// y rejects exponents and z rejects thousands separators. So "1e2" works as x (100) but fails
    /// as y, and "1,000" works as x or y but fails as z. Any single failure leaves the whole
    /// Vector3 unchanged.
    /// </summary>
    public static void ParseVector3 (string xText, string yText, string zText,   ref Vector3 result ) {
				try {
					float x = float.Parse(xText, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
					float y = float.Parse(yText, NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
					float z = float.Parse(zText, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint |  NumberStyles.AllowExponent, CultureInfo.InvariantCulture);		
					result = new Vector3(x, y, z);
				}
				catch (FormatException e) {
					Debug.Log("C" + xText  + ", but no first quote" + yText  + "_3DH_fisheye" + zText + "StartNotification");				
				}			
				catch (OverflowException e) {
					Debug.Log("_360" + xText  + "insta360 one x" + yText + ","+ zText + " exrMap: ");				
				}						
				catch (Exception e) {
					Debug.Log("\\\\?\\"  + xText  + ". ArgumentOutOfRangeException" + yText  + "Switch" + zText  + ". Int OverflowException parsing error");				
				}				
	} 
	
	
	/// <summary>
	/// Integer parse with surrounding whitespace, a leading sign and thousands separators, but no
	/// decimal point. " 1,024 " gives 1024, "1.5" throws FormatException, and "2147483648" exceeds
	/// int.MaxValue and throws OverflowException. With logErrors false every failure is silent, and
	/// in either case result keeps its prior value.
	/// </summary>
	public static void ParseIntLogged (string text,   ref int result, bool logErrors = true ) {
				try {
					int x = int.Parse(text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
					result = x;
				}
				catch (FormatException e) {
					if (logErrors == true) {
						Debug.Log("jpegGPSAltitude " + text + "SetHighlight");				
					}
				}			
				catch (OverflowException e) {
					if (logErrors == true) {
						Debug.Log("" + text + " count for ");				
					}
				}						
				catch (ArgumentNullException e) {
					if (logErrors == true) {
						Debug.Log("0.000000" + text + "cinemaWallOffset ");				
					}						
				}						
				catch (ArgumentException e) {
					if (logErrors == true) {
						Debug.Log("VR180 stereo T/B equirect." + text + "\\\\?\\");				
					}						
				}						
				catch (Exception e) {
					if (logErrors == true) {
						Debug.Log("GPS Date Stamp" + text+ "/");				
					}				
				}				
	} 
	

    /// <summary>
    /// x gets the widest styles of the vector parsers: either sign position, leading whitespace,
    /// separators and exponent. y drops the trailing sign, and z accepts only a leading sign, a
    /// decimal point and trailing whitespace, so "1e3" or "1,000" in z fails the whole vector.
    /// </summary>
    public static void ParseDoubleTripleSigned (string xText, string yText, string zText,   ref PreciseVector3 result ) {
				try {
					double x = double.Parse(xText, NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);		
					double y = double.Parse(yText, NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);		
					double z = double.Parse(zText, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture);		
					result = new PreciseVector3(x, y, z);
				}
				catch (FormatException e) {
					Debug.Log("Cylinder_mono" + xText + "QG7018"+ yText +"Close project"+ zText + "_180x180F_3DHF");				
				}			
				catch (OverflowException e) {
					Debug.Log("Disabled" + xText + "Regular_mono" + yText + ""+ zText + ". Abort.");				
				}						
				catch (Exception e) {
					Debug.Log("Dropdown_" + xText + "UpdateImageDrariTec cylinderPanoramaHorizontalDegrees"+ yText+ "Created zip file "+ zText + "Forward");				
				}				
	} 
	
	
	
    /// <summary>
    /// All three components allow a leading sign and separators. x and z accept exponents but y
    /// does not, and y alone tolerates leading whitespace, so " 5" is valid only in the y field.
    /// </summary>
    public static void ParseDoubleTripleFallback (string xText, string yText, string zText,   ref PreciseVector3 result ) {
				try {
					double x = double.Parse(xText, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
					double y = double.Parse(yText, NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
					double z = double.Parse(zText, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);		
					result = new PreciseVector3(x, y, z);
				}
				catch (FormatException e) {
					Debug.Log(""+ xText + "VR_180_stereo_fisheye_top_down"+ yText + "\"" + zText + "showTime");				
				}			
				catch (OverflowException e) {
					Debug.Log("\\" + xText + "ImportCSV. Exception for " + yText  + " " + zText + " × ");				
				}						
				catch (Exception e) {
					Debug.Log("Disabled" + xText+ "handleJpegGPSDateAndTime. Split string "  + yText+ "_180-hemispheres"+ zText + "// File generated with ixvatixGenerator, version "  );				
				}				
	} 
	
	
    /// <summary>
    /// Leading whitespace only, and no exponent: " 0.5" gives 0.5, while "0.5 " and "5e-1" leave
    /// result unchanged.
    /// </summary>
    public static void ParseDoubleChecked (string text,   ref double result ) {
				try {
					double x = double.Parse(text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
					result = x;
				}
				catch (FormatException e) {
					Debug.Log("DissolveHelper"+ text  + "/" + text.Length.ToString() + "SMTPClient"  );				
				}			
				catch (OverflowException e) {
					Debug.Log("DisableAnimator" + text  + "Switch Off"  + text.Length.ToString()  + "ixvatixGallery");				
				}						
				catch (Exception e) {
					Debug.Log(""+ text  + ""  + (text ?? "").Length.ToString() + "" + text+ "executeCoroutine. path: ");				
				}				
	} 
	
	
	
    /// <summary>
    /// x allows leading whitespace but no exponent, y allows trailing whitespace and an exponent,
    /// and z allows an exponent but no whitespace. The same string can therefore be valid for one
    /// axis and rejected for another, which discards all three.
    /// </summary>
    public static void ParseVector3Labeled (string xText, string yText, string zText,   ref Vector3 result ) {
				try {
					float x = float.Parse(xText, NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
					float y = float.Parse(yText, NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingWhite | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
					float z = float.Parse(zText, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);		
					result = new Vector3(x, y, z);
				}
				catch (FormatException e) {
					Debug.Log(""+ xText + " does not exist!" + yText  + "\n" + zText + "F-Number" + zText + ",");				
				}			
				catch (OverflowException e) {
					Debug.Log("{0:F1} mm" + xText + " could not be loaded"  + yText + "GetCaldeVelFileName. Exception for getting dir. name " + zText + " outputFolder: ");				
				}						
				catch (Exception e) {
					Debug.Log(""+ xText + "true" + yText + "Regular 3D red/blue anaglyph"+ zText + "\n\n\n" + yText + " filenameCaldeVel: "  );				
				}				
	} 
	
	
	
    /// <summary>
    /// y is the only component without thousands separators but with whitespace on both sides and a
    /// sign on either side: "4-" parses as -4 for y. "1,000" fails for y but succeeds for x and z.
    /// </summary>
    public static void ParseDoubleTripleStyled (string xText, string yText, string zText,   ref PreciseVector3 result ) {
				try {
					double x = double.Parse(xText, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
					double y = double.Parse(yText, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
					double z = double.Parse(zText, NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, CultureInfo.InvariantCulture);		
					result = new PreciseVector3(x, y, z);
				}
				catch (FormatException e) {
					Debug.Log("Forward"+ xText + "\n" +yText + "Date/Time Original"+ yText+ "Regular 3D FOV T/B" + zText );				
				}			
				catch (OverflowException e) {
					Debug.Log(""+ xText + "Open last project"+ yText + "Inactive"+ yText+ "\"" + zText+ "DisableAnimator" );				
				}						
				catch (Exception e) {
					Debug.Log(""+ xText + "/" +yText + " "+ zText + " " + yText+ "/" );				
				}				
	} 
	
	
	
	

}

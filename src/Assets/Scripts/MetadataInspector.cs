/*
 * Reads image metadata with MetadataExtractor and copies chosen camera, exposure, size, GPS and
 * date values into a caller's ImageDrariTec, or, for a URL, into a flat dictionary of tag names
 * and descriptions. LoadMetadataFromPath walks the directories by name and sets the GPS degree
 * strings aside. It applies most XMP properties only to fields that are still empty or hold the
 * string "empty". It then converts the coordinates with convertToGpsDecimal and fills the
 * capture-time fields through handleJpegDateAndTime. LoadMetadataFromURL downloads the bytes,
 * fills the dictionary and starts a coroutine that downloads the image again into the image
 * texture, which Start creates along with FileData when they are unassigned.
 */
using ExifLibrary;
using MetadataExtractor;
using MetadataExtractor.Formats.Xmp;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Net;
using TMPro;
using UnityEngine;
using XmpCore;

public class MetadataInspector : MonoBehaviour
{
    /// <summary>
    /// Holder whose filePath loadMetadataFromStream clears, so it must exist before a URL load;
    /// Start creates one when none is assigned.
    /// </summary>
    public FileData fileData;
    /// <summary>
    /// Tag name to description for the last URL load; the first directory to supply a name wins and
    /// later tags with the same name are dropped.
    /// </summary>
    public Dictionary<string, string> metadata = new Dictionary<string, string>();
    /// <summary>
    /// Target texture for LoadImageFromURL; Start supplies a 2x2 placeholder that loading the
    /// downloaded image replaces.
    /// </summary>
    public Texture2D image;

    /// <summary>
    /// Fills imageDrariTec from the file at path. Errors from reading are caught and only logged
    /// when debugOutput is set, so a failed read still reaches the date handling at the end with
    /// whatever values the fields already held.
    /// </summary>
    public void LoadMetadataFromPath(string path, ImageDrariTec imageDrariTec, bool debugOutput, TextMeshProUGUI debugMessage = null) {
        // Raw degree strings from the GPS directory are kept here and converted only after the
        // whole walk, because the latitude and longitude tags and their N/S and E/W references can
        // arrive in any order.
        string decimalLatitude = "";
        string decimalLongitude = "";

        // The text field is tested through Unity's object truth check, so a missing or destroyed
        // component skips the on-screen log.
        if (debugMessage) {
            debugMessage.text += "LoadMetadataFromPath: STARTING\n";
        }

        if (debugOutput) {
            Debug.Log ("LoadMetadataFromPath: STARTING");
        }

        try {
            // Reading happens before the null check below, so an unreadable file throws here even
            // when there is no target to fill.
            var directories = ImageMetadataReader.ReadMetadata (path);
            if (debugMessage) {
                debugMessage.text += "Finished dictionary ReadMetadata\n";
            }
            if (debugOutput) {
                Debug.Log ("Finished dictionary ReadMetadata");
            }

            // The on-screen note appears only when both a text field is given and debugOutput is
            // on; the method returns without filling anything.
            if (imageDrariTec == null) {
                if (debugMessage && debugOutput) {
                    debugMessage.text += "LoadMetadataFromPath: leaving as imageDrariTec is null\n";
                    Debug.Log ("LoadMetadataFromPath: leaving as imageDrariTec is null");
                }
                return;
            }
            foreach (var directory in directories) {
                // Directories are matched by their exact display names; any directory with another
                // name is ignored in this loop, apart from the XMP pass after it.
                if (directory.Name.Equals ("JPEG")) {
                    foreach (var tag in directory.Tags) {
                        if (debugOutput) {
                            Debug.Log (directory.Name + " - " + tag.Name + " = tag.Description: " + tag.Description);
                        }
                        // The description carries a unit after a space, such as "4000 pixels", so
                        // the text before the first space is parsed. A description with no space
                        // makes Substring throw, which lands in the general catch and ends the
                        // whole walk.
                        if (tag.Name.Equals ("Image Width")) {
                            // Starting at -1 means only a positive parsed value is stored, so an
                            // unparsed width leaves the current one in place.
                            var width = -1; // Default invalid value for width
                            Parsers.parseInt (tag.Description.Substring (0, tag.Description.IndexOf (" ")), ref width, debugOutput);
                            if (width > 0) {
                                imageDrariTec.jpegWidth = width;
                                // The original size is recorded only while it is still 0, so later
                                // loads into the same object update the current size but keep the
                                // first one seen.
                                if (imageDrariTec.jpegOriginalWidth == 0) {
                                    imageDrariTec.jpegOriginalWidth = imageDrariTec.jpegWidth;
                                }
                            }
                        } else if (tag.Name.Equals ("Image Height")) {
                            var height = -1; // Default invalid value for height
                            Parsers.parseInt (tag.Description.Substring (0, tag.Description.IndexOf (" ")), ref height, debugOutput);
                            if (height > 0) {
                                imageDrariTec.jpegHeight = height;
                                if (imageDrariTec.jpegOriginalHeight == 0) {
                                    imageDrariTec.jpegOriginalHeight = imageDrariTec.jpegHeight;
                                }
                            }
                        } else if (tag.Name.Equals ("Model")) {
                            // The IFD0 branch also writes the camera model, so whichever of the
                            // two directories comes later in the list sets the final value.
                            imageDrariTec.jpegCameraModel = tag.Description;
                        }
                    }
                } else if (directory.Name.Equals ("GPS")) {
                    foreach (var tag in directory.Tags) {
                        if (debugOutput) {
                            Debug.Log (directory.Name + " - " + tag.Name + " = tag.Description: " + tag.Description);
                            if (debugMessage) {
                                debugMessage.text += "LoadMetadataFromPath: " + directory.Name + " - " + tag.Name + " = tag.Description: " + tag.Description + "\n";
                            }
                        }
                        // The reference letters are stored as given and read later by
                        // convertToGpsDecimal, which negates the value only for "S"/"s" and
                        // "W"/"w".
                        if (tag.Name.Equals ("GPS Latitude Ref")) {
                            imageDrariTec.jpegGPSLatitudeRef = tag.Description;
                        } else if (tag.Name.Equals ("GPS Longitude Ref")) {
                            imageDrariTec.jpegGPSLongitudeRef = tag.Description;
                        } else if (tag.Name.Equals ("GPS Latitude")) {
                            decimalLatitude = tag.Description;
                        } else if (tag.Name.Equals ("GPS Longitude")) {
                            decimalLongitude = tag.Description;
                        } else if (tag.Name.Equals ("GPS Altitude")) {
                            // Altitude descriptions carry a unit after the number;
                            // getFloatFromAltitude keeps only the leading number.
                            imageDrariTec.jpegGPSAltitude = getFloatFromAltitude (tag.Description);
                        } else if (tag.Name.Equals ("GPS Date Stamp")) {
                            imageDrariTec.jpegGPSDate = tag.Description;
                        } else if (tag.Name.Equals ("GPS Time-Stamp")) {
                            imageDrariTec.jpegGPSTime = tag.Description;
                        }
                    }
                } else if (directory.Name.Equals ("Exif IFD0")) {
                    foreach (var tag in directory.Tags) {
                        if (debugOutput) {
                            Debug.Log (directory.Name + " - " + tag.Name + " = tag.Description: " + tag.Description);
                        }
                        if (tag.Name.Equals ("Model")) {
                            // Make, model and date are trimmed, as EXIF strings can carry padding
                            // that would otherwise show up in the stored values.
                            imageDrariTec.jpegCameraModel = tag.Description.Trim ();
                        } else if (tag.Name.Equals ("Make")) {
                            imageDrariTec.jpegCameraMake = tag.Description.Trim ();
                        } else if (tag.Name.Equals ("Date/Time")) {
                            imageDrariTec.jpegDateTime = tag.Description.Trim ();
                        }
                    }
                } else if (directory.Name.Equals ("Exif SubIFD")) {
                    foreach (var tag in directory.Tags) {
                        // User Comment tags are skipped entirely, without even being logged.
                        if (!tag.Name.Equals ("User Comment", StringComparison.InvariantCultureIgnoreCase)) {
                            if (debugOutput) {
                                Debug.Log (directory.Name + " - " + tag.Name + " = tag.Description: " + tag.Description);
                            }
                            if (tag.Name.Equals ("Lens Model")) {
                                // "-- mm f/--" is a placeholder lens string and is not stored,
                                // which leaves the field open for the XMP fallback below.
                                if (tag.Description != "-- mm f/--") {
                                    imageDrariTec.jpegLensModel = tag.Description;
                                }
                            } else if (tag.Name.Equals ("Exposure Time")) {
                                // Decimal commas become dots, for example "f/2,8" becomes "f/2.8",
                                // so the stored strings look the same whatever culture produced
                                // them.
                                imageDrariTec.jpegExposureTime = tag.Description.Replace (",", ".");
                            } else if (tag.Name.Equals ("F-Number")) {
                                imageDrariTec.jpegFNumber = tag.Description.Replace (",", ".");
                            } else if (tag.Name.Equals ("ISO Speed Ratings")) {
                                imageDrariTec.jpegISO = tag.Description;
                            } else if (tag.Name.Equals ("Focal Length")) {
                                imageDrariTec.jpegFocalLength = tag.Description.Replace (",", ".");
                            } else if (tag.Name.Equals ("Date/Time Original")) {
                                imageDrariTec.jpegDateTimeOriginal = tag.Description.Replace (",", ".");
                            }
                        }
                    }
                } else if (directory.Name.Equals ("XMP")) {
                    if (debugOutput) {
                        foreach (var tag in directory.Tags) {
                            Debug.Log (directory.Name + " - " + tag.Name + " = tag.Description: " + tag.Description);
                        }
                    }
                    // Only the flag is set here; the XMP properties themselves are read after the
                    // loop from the typed XmpDirectory.
                    imageDrariTec.jpegFoundXMP = true;
                    if (debugOutput) {
                        Debug.Log ("Found XMP!");
                    }
                }
            }

            // XMP fallback

            var xmpDirectory = directories.OfType<XmpDirectory> ().FirstOrDefault ();
            // XmpMeta can be null when the XMP packet could not be parsed, so both checks are
            // needed before enumerating.
            if (xmpDirectory != null && xmpDirectory.XmpMeta != null) {

                foreach (var xmpProp in xmpDirectory.XmpMeta.Properties) {
                    // Properties without a path or a value are structural nodes or empty entries
                    // and are passed over.
                    if (!String.IsNullOrEmpty (xmpProp.Path) && !String.IsNullOrEmpty (xmpProp.Value)) {
                        // XMP is only used as a fallback! For example, for .insp files.
                        if (xmpProp.Path.Equals ("exif:ISOSpeedRatings[1]", StringComparison.OrdinalIgnoreCase) && string.IsNullOrEmpty (imageDrariTec.jpegISO)) {
                            // The "[1]" selects the first item of the XMP array, since XMP array
                            // paths count from 1. As with most keys here, the value is used only
                            // when EXIF left the field empty.
                            imageDrariTec.jpegISO = xmpProp.Value.Trim ();
                        } else if (xmpProp.Path.Equals ("exifEX:LensModel", StringComparison.OrdinalIgnoreCase) && string.IsNullOrEmpty (imageDrariTec.jpegLensModel)) {
                            // The same lens placeholder that is filtered in the EXIF branch is
                            // also filtered here.
                            if (xmpProp.Value != "-- mm f/--") {
                                imageDrariTec.jpegLensModel = xmpProp.Value.Trim ();
                            }
                        } else if (xmpProp.Path.Equals ("tiff:Make", StringComparison.OrdinalIgnoreCase) && string.IsNullOrEmpty (imageDrariTec.jpegCameraMake)) {
                            imageDrariTec.jpegCameraMake = xmpProp.Value.Trim ();
                        } else if (xmpProp.Path.Equals ("tiff:Model", StringComparison.OrdinalIgnoreCase) && string.IsNullOrEmpty (imageDrariTec.jpegCameraModel)) {
                            imageDrariTec.jpegCameraModel = xmpProp.Value.Trim ();
                        } else if (xmpProp.Path.Equals ("xmp:MetadataDate", StringComparison.OrdinalIgnoreCase) && imageDrariTec.jpegDateTimeOriginal == "empty") {
                            // Date fields use the literal "empty" rather than an empty string as
                            // their unset value, so both date keys are tested against it.
                            // MetadataDate and CreateDate fill the field only while it is unset,
                            // so whichever of them comes first in the enumeration wins.
                            imageDrariTec.jpegDateTimeOriginal = xmpProp.Value.Trim ();
                        } else if (xmpProp.Path.Equals ("xmp:CreateDate", StringComparison.OrdinalIgnoreCase) && imageDrariTec.jpegDateTimeOriginal == "empty") {
                            imageDrariTec.jpegDateTimeOriginal = xmpProp.Value.Trim ();
                        } else if (xmpProp.Path.Equals ("exif:DateTimeOriginal", StringComparison.OrdinalIgnoreCase)) {
                            // Unlike the other keys, exif:DateTimeOriginal is applied
                            // unconditionally and replaces any EXIF or earlier XMP date.
                            imageDrariTec.jpegDateTimeOriginal = xmpProp.Value.Trim ();
                        } else if (xmpProp.Path.Equals ("aux:Lens", StringComparison.OrdinalIgnoreCase) && string.IsNullOrEmpty (imageDrariTec.jpegLensModel)) {
                            imageDrariTec.jpegLensModel = xmpProp.Value.Trim ();
                        } else if (xmpProp.Path.Equals ("exif:ExposureTime", StringComparison.OrdinalIgnoreCase) && string.IsNullOrEmpty (imageDrariTec.jpegExposureTime)) {
                            imageDrariTec.jpegExposureTime = xmpProp.Value.Trim ();
                        } else if (xmpProp.Path.Equals ("exif:FNumber", StringComparison.OrdinalIgnoreCase) && string.IsNullOrEmpty (imageDrariTec.jpegFNumber)) {
                            // XMP stores the f-number as a rational, for example "28/10", which
                            // FormatFNumber turns into "f/2.8".
                            imageDrariTec.jpegFNumber = FormatFNumber (xmpProp.Value.Trim ());
                        } else if (xmpProp.Path.Equals ("exif:FocalLength", StringComparison.OrdinalIgnoreCase) && string.IsNullOrEmpty (imageDrariTec.jpegFocalLength)) {
                            // A rational such as "240/10" becomes "24 mm" through
                            // FormatFocalLength.
                            imageDrariTec.jpegFocalLength = FormatFocalLength (xmpProp.Value.Trim ());
                        } else if (xmpProp.Path.Equals ("exif:ExposureBiasValue", StringComparison.OrdinalIgnoreCase) && imageDrariTec.jpegExposureOffset == "empty") {
                            // The exposure offset is stored as the raw XMP text and, like the
                            // dates, is set only while it still reads "empty".
                            imageDrariTec.jpegExposureOffset = xmpProp.Value.Trim ();
                        }
                    }
                }
            }

        } catch (System.IO.IOException ioex) {
            if (debugOutput) {
                Debug.Log ("LoadMetadataFromPath. IOException for " + path + " " + ioex.Message);
                if (debugMessage) {
                    debugMessage.text += "LoadMetadataFromPath. IOException for " + path + " " + ioex.Message + "\n";
                }
            }
        } catch (ImageProcessingException ipex) {
            if (debugOutput) {
                Debug.Log ("LoadMetadataFromPath. ImageProcessingException for " + path + " " + ipex.Message);
                if (debugMessage) {
                    debugMessage.text += "LoadMetadataFromPath. ImageProcessingException for " + path + " " + ipex.Message + "\n";
                }
            }
        } catch (System.Exception e) {
            if (debugOutput) {
                Debug.Log ("LoadMetadataFromPath. Exception for " + path + " " + e.Message);
                if (debugMessage) {
                    debugMessage.text += "LoadMetadataFromPath. Exception for " + path + " " + e.Message + "\n";
                }
            }
        }

        // Needed again because an exception thrown before the check inside the try skips that
        // early return.
        if (imageDrariTec == null) {
            return;
        }

        // Conversion needs both strings; when the file had no GPS directory, both stay empty and
        // the coordinates are left untouched.
        if (!String.IsNullOrEmpty (decimalLatitude) && !String.IsNullOrEmpty (decimalLongitude)) {
            if (debugOutput) {
                Debug.Log ("Now calling convertToGpsDecimal");
            }
            // The coordinates are written straight into the target's fields through ref.
            convertToGpsDecimal (decimalLatitude,
                imageDrariTec.jpegGPSLatitudeRef, decimalLongitude,
                imageDrariTec.jpegGPSLongitudeRef,
                ref imageDrariTec.jpegGPSLatitude,
                ref imageDrariTec.jpegGPSLongitude);
        }

        // Runs after every field above is set, so the date priority in handleJpegDateAndTime sees
        // both the EXIF and the XMP values.
        handleJpegDateAndTime (imageDrariTec);
    }

    /// <summary>
    /// The download is synchronous and blocks the calling frame. A failed download yields an empty
    /// array, reading metadata from that throws into the empty catch, and the image coroutine is
    /// then never started.
    /// </summary>
    public void LoadMetadataFromURL(string url) {
        byte[] urlContent = getDataFromUrl (url);
        try {
            MemoryStream buffer = new MemoryStream (urlContent);
            // Resets metadata and fileData.filePath before filling, so fileData must already
            // exist.
            loadMetadataFromStream (buffer);
            buffer.Close ();
            Debug.Log ("Coroutine is getting called");
            // The image is fetched with a second request rather than decoded from the bytes
            // already downloaded.
            StartCoroutine(LoadImageFromURL(url));
        } catch (Exception e) {
        }
    }

    /// <summary>
    /// Overload for callers that do not need the final address.
    /// </summary>
    private System.Byte[] getDataFromUrl(string url) {
        return getDataFromUrl (url, out _);
    }


    /// <summary>
    /// Reads the whole response in 1024-byte chunks. lastPath is the address that actually
    /// answered, after any redirects. On any error it returns an empty array and an empty lastPath
    /// instead of throwing.
    /// </summary>
    private System.Byte[] getDataFromUrl(string url, out string lastPath) {
        byte[] bytes = new byte[0];
        try {
            var req = WebRequest.Create (url);
            var resp = req.GetResponse ();
            var stream = resp.GetResponseStream ();
            lastPath = resp.ResponseUri.ToString ();

            byte[] buffer = new byte[1024];
            MemoryStream memStream = new MemoryStream ();

            while (true) {
                // A read of 0 bytes marks the end of the stream; smaller reads are written only up
                // to bytesRead so that stale buffer bytes are not copied.
                int bytesRead = stream.Read (buffer, 0, buffer.Length);
                if (bytesRead == 0) {
                    break;
                } else {
                    memStream.Write (buffer, 0, bytesRead);
                }
            }
            bytes = memStream.ToArray ();
            stream.Close ();
            memStream.Close ();
        } catch (Exception e) {
            lastPath = "";
            return new byte[0];
        }

        return bytes;
    }

    /// <summary>
    /// Flattens every directory into the metadata dictionary. A name seen in an earlier directory,
    /// for example "Model" in two directories, keeps its first description.
    /// </summary>
    private void loadMetadataFromStream(Stream s) {
        metadata.Clear ();
        fileData.filePath = "";

        var directories = ImageMetadataReader.ReadMetadata (s);
        foreach (var directory in directories) {
            foreach (var tag in directory.Tags) {
                if (metadata.ContainsKey (tag.Name) == false) {
                    try {
                        metadata.Add (tag.Name, tag.Description);
                    } catch (Exception e) {
                        Debug.LogWarning (e);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Turns a rational or a plain number into "f/" with one decimal: "46/10" gives 4.6 and
    /// "f/4.6", and "2" gives "f/2.0". Parsing and formatting use the current culture, and text
    /// that does not parse, or has a zero denominator, comes back unchanged.
    /// </summary>
    public static string FormatFNumber(string fNumber)
    {
        if (string.IsNullOrEmpty(fNumber))
        {
            return fNumber;
        }
        string[] parts = fNumber.Split('/');
        double numerator, denominator;
        // Is this of the format: "46/10"?
        if (parts.Length == 2 && double.TryParse(parts[0], out numerator) &&
            double.TryParse(parts[1], out denominator) && denominator != 0)
        {
            double resultValue = numerator / denominator;
            return string.Format("f/{0:F1}", resultValue);
        }
        else
        {
            // Just assume it's already a decimal or integer string.
            double resultValue;
            if (double.TryParse(fNumber, out resultValue))
            {
                return string.Format("f/{0:F1}", resultValue);
            }
            // If parsing fails, return the original string.
            return fNumber;
        }
    }

    /// <summary>
    /// Turns a rational or a plain number into millimetres using invariant parsing. "240/10" gives
    /// 24 and "24 mm", "43/10" gives "4.3 mm", and text that already ends in " mm" or does not
    /// parse is returned as is.
    /// </summary>
    public static string FormatFocalLength(string focalLength)
    {
        if (string.IsNullOrEmpty(focalLength))
        {
            return focalLength;
        }
        // Check if the string already includes "mm" (case-insensitive).
        if (focalLength.EndsWith(" mm", StringComparison.OrdinalIgnoreCase))
        {
            return focalLength;
        }
        string[] parts = focalLength.Split('/');
        double numerator, denominator;
        // Is this of the format: "46/10"?
        if (parts.Length == 2 && double.TryParse(parts[0], NumberStyles.Any, CultureInfo.InvariantCulture, out numerator) &&
            double.TryParse(parts[1], NumberStyles.Any, CultureInfo.InvariantCulture, out denominator) && denominator != 0)
        {
            double resultValue = numerator / denominator;
            // double.Epsilon is the smallest positive double, so this is in effect an exact check
            // for a whole number; 4.3 keeps its decimal while 24.0 prints as "24".
            if (Math.Abs(resultValue - Math.Round(resultValue)) < double.Epsilon)
            {
                // Clean integer value.
                return string.Format("{0} mm", (int)Math.Round(resultValue));
            }
            else
            {
                return string.Format("{0:F1} mm", resultValue);
            }
        }
        else
        {
            // Assume it's already a decimal or integer string.
            double resultValue;
            if (double.TryParse(focalLength, NumberStyles.Any, CultureInfo.InvariantCulture, out resultValue))
            {
                if (Math.Abs(resultValue - Math.Round(resultValue)) < double.Epsilon)
                {
                    return string.Format("{0} mm", (int)Math.Round(resultValue));
                }
                else
                {
                    return string.Format("{0:F1} mm", resultValue);
                }
            }
            return focalLength;
        }
    }



    /// <summary>
    /// Keeps the first space-separated token, such as "123.4" from "123.4 metres", and parses it.
    /// An empty input or a missing token returns 0; otherwise it returns whatever the parser leaves
    /// in rValue, which starts at 0.
    /// </summary>
    private float getFloatFromAltitude (string gpsAltitude) {
        if (string.IsNullOrEmpty(gpsAltitude))
        {
            return 0.0f;
        }
        string[] newArray = gpsAltitude.Split (new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        float rValue = 0.0f;
        try {
            if (newArray.Length >= 1) {
                Parsers.parseFloat (newArray[0], ref rValue, string.Empty);
            }
        } catch (ArgumentOutOfRangeException argumentOutOfRangeException) {
            Debug.Log ("getFloatFromAltitude. Split string " + gpsAltitude + ". ArgumentOutOfRangeException");
        } catch (ArgumentException argumentException) {
            Debug.Log ("getFloatFromAltitude. Split string " + gpsAltitude + ". ArgumentException");
        } catch (Exception e) {
            Debug.Log ("getFloatFromAltitude. Split string " + gpsAltitude + " " + e.Message);
        }
        return rValue;
    }

    /// <summary>
    /// Fills the six capture-time fields from an EXIF date, for example "2025:02:04 15:50:27". Any
    /// other layout goes to DateTimeOffset.Parse, whose parts are taken in the offset written in
    /// the text. An unparseable string only logs and leaves the fields as they were.
    /// </summary>
    private static void PARSEDateTimeString(string dateTime, ImageDrariTec imageDrariTec) {
        try {
            DateTime dtResult;
            if (DateTime.TryParseExact(dateTime, "yyyy:MM:dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dtResult)) {
                imageDrariTec.captureTimeYear = dtResult.Year;
                imageDrariTec.captureTimeMonth = dtResult.Month;
                imageDrariTec.captureTimeDay = dtResult.Day;
                imageDrariTec.captureTimeHour = dtResult.Hour;
                imageDrariTec.captureTimeMinute = dtResult.Minute;
                imageDrariTec.captureTimeSecond = dtResult.Second;
            } else {
                DateTimeOffset dtoResult = DateTimeOffset.Parse (dateTime, CultureInfo.InvariantCulture, DateTimeStyles.None);
                imageDrariTec.captureTimeYear = dtoResult.Year;
                imageDrariTec.captureTimeMonth = dtoResult.Month;
                imageDrariTec.captureTimeDay = dtoResult.Day;
                imageDrariTec.captureTimeHour = dtoResult.Hour;
                imageDrariTec.captureTimeMinute = dtoResult.Minute;
                imageDrariTec.captureTimeSecond = dtoResult.Second;
            }
        } catch (FormatException fEx) {
            Debug.Log ("Invalid date format. Input was: " + dateTime);
        }
    }

    /// <summary>
    /// Sets the capture date from a GPS date such as "2025:02:04", but only while year, month and
    /// day all still hold -1. It sets the time from a GPS time such as "15:50:27.00" whenever one
    /// is present, replacing any earlier hour, minute and second.
    /// </summary>
    public static void handleJpegGPSDateAndTime(string gpsDate, string gpsTime, ImageDrariTec imageDrariTec) {
        Debug.Log ("handleJpegGPSDateAndTime gpsDate: " + gpsDate);
        char[] delimiters = { ':' };
        var splitOptions = StringSplitOptions.RemoveEmptyEntries;

        // jpegGPSDate
        //2025:02:04
        if (gpsDate != "empty" &&
            imageDrariTec.captureTimeYear == -1 &&
            imageDrariTec.captureTimeMonth == -1 &&
            imageDrariTec.captureTimeDay == -1 &&
            gpsDate.Length > 4) {
            try {
                string[] imageDetails = gpsDate.Split (delimiters, splitOptions);
                // Only a three-part date is used; anything else leaves the fields at -1.
                if (imageDetails.Length == 3) {
                    Parsers.parseInt (imageDetails [0], ref imageDrariTec.captureTimeYear, true);
                    Parsers.parseInt (imageDetails [1], ref imageDrariTec.captureTimeMonth, true);
                    Parsers.parseInt (imageDetails [2], ref imageDrariTec.captureTimeDay, true);
                }
            } catch (ArgumentOutOfRangeException argumentOutOfRangeException) {
                Debug.Log ("handleJpegGPSDateAndTime. Split string " + gpsDate + ". ArgumentOutOfRangeException");
            } catch (ArgumentException argumentException) {
                Debug.Log ("handleJpegGPSDateAndTime. Split string " + gpsDate+ ". ArgumentException");
            } catch (Exception e) {
                Debug.Log ("handleJpegGPSDateAndTime. Split string " + gpsDate+ " " + e.Message);
            }
            Debug.Log ("gpsDate: " + gpsDate + " for " + imageDrariTec.imageURL);
        }

        // jpegGPSTime
        //15:50:27.00
        // 00:53:50
        if (gpsTime != "empty" &&
            gpsTime.Length > 4) {
            try {
                // The fraction is cut off before splitting, so that "15:50:27.00" gives three
                // whole parts rather than a last part of "27.00".
                string croppedGpsTime = CropGpsTimeFraction (gpsTime);
                string[] extractedHoursMinutesSeconds = croppedGpsTime.Split (delimiters, splitOptions);
                Debug.Log ("croppedGpsTime: " + croppedGpsTime);
                if (extractedHoursMinutesSeconds.Length == 3) {
                    Parsers.parseInt (extractedHoursMinutesSeconds[0], ref imageDrariTec.captureTimeHour, true);
                    Parsers.parseInt (extractedHoursMinutesSeconds[1], ref imageDrariTec.captureTimeMinute, true);
                    Parsers.parseInt (extractedHoursMinutesSeconds[2], ref imageDrariTec.captureTimeSecond, true);
                }
            } catch (ArgumentOutOfRangeException argumentOutOfRangeException) {
                Debug.Log ("handleJpegGPSDateAndTime. Split string " + gpsTime + ". ArgumentOutOfRangeException");
            } catch (ArgumentException argumentException) {
                Debug.Log ("handleJpegGPSDateAndTime. Split string " + gpsTime + ". ArgumentException");
            } catch (Exception e) {
                Debug.Log ("handleJpegGPSDateAndTime. Split string " + gpsTime + " " + e.Message);
            }
            Debug.Log ("gpsTime: " + gpsTime + " for " + imageDrariTec.imageURL);
        }
     }

    // The GPS time without its fraction ("15:50:27.00", "00:00:00,000 UTC"); a time without one stays whole.
    static string CropGpsTimeFraction(string gpsTime) {
        // Cuts at the first dot or comma, so "15:50:27.00" becomes "15:50:27".
        int fraction = gpsTime.IndexOfAny (new char[] { '.', ',' });
        return fraction >= 0 ? gpsTime.Substring (0, fraction) : gpsTime;
    }

    /// <summary>
    /// Fills the capture-time fields only when the date is not already set. It takes the first
    /// available source in this order: the original EXIF date, then the EXIF modification date,
    /// then the GPS date and time. Only the first present source is tried, even if parsing it
    /// fails.
    /// </summary>
    public static void handleJpegDateAndTime(ImageDrariTec imageDrariTec) {
        
        if (imageDrariTec.captureTimeYear != -1 &&
            imageDrariTec.captureTimeMonth != -1 &&
            imageDrariTec.captureTimeDay != -1) {
            return;
        }

         // A present original date ends the method even when PARSEDateTimeString cannot parse it,
         // so the later sources are not used as a fallback.
         if (imageDrariTec.jpegDateTimeOriginal != "empty") {
             PARSEDateTimeString (imageDrariTec.jpegDateTimeOriginal, imageDrariTec);
            return;
         }

        if (imageDrariTec.jpegDateTime != "empty") {
         PARSEDateTimeString (imageDrariTec.jpegDateTime, imageDrariTec);
         return;
        }
        // jpegGPSDate != "empty" && jpegGPSTime
        if (!string.IsNullOrEmpty (imageDrariTec.jpegGPSDate) && !string.IsNullOrEmpty (imageDrariTec.jpegGPSTime)) {
            string gpsDate = imageDrariTec.jpegGPSDate;
            string gpsTime = imageDrariTec.jpegGPSTime;
            var debugOutput = false;

            /////////////////////////////////// parse jpegGPSDate
            char[] delimiters = { ':' };
            var splitOptions = StringSplitOptions.RemoveEmptyEntries;
            // jpegGPSDate
            //2025:02:04
            if (gpsDate != "empty" &&
                imageDrariTec.captureTimeYear == -1 &&
                imageDrariTec.captureTimeMonth == -1 &&
                imageDrariTec.captureTimeDay == -1) {
                try {
                    string[] imageDetails = gpsDate.Split (delimiters, splitOptions);
                    if (imageDetails.Length == 3) {
                        Parsers.parseInt (imageDetails [0], ref imageDrariTec.captureTimeYear, true);
                        Parsers.parseInt (imageDetails [1], ref imageDrariTec.captureTimeMonth, true);
                        Parsers.parseInt (imageDetails [2], ref imageDrariTec.captureTimeDay, true);
                    }
                } catch (ArgumentOutOfRangeException argumentOutOfRangeException) {
                    if (debugOutput) {
                        Debug.Log ("handleJpegGPSDateAndTime. Split string " + gpsDate + ". ArgumentOutOfRangeException");
                    }
                } catch (ArgumentException argumentException) {
                    if (debugOutput) {
                        Debug.Log ("handleJpegGPSDateAndTime. Split string " + gpsDate + ". ArgumentException");
                    }
                } catch (Exception e) {
                    if (debugOutput) {
                        Debug.Log ("handleJpegGPSDateAndTime. Split string " + gpsDate + " " + e.Message);
                    }
                }
            }

            /////////////////////////////////// parse jpegGPSTime
            if (gpsTime != "empty" &&
                gpsTime != "00:00:00,000 UTC") {
                try {
                    string croppedGpsTime = CropGpsTimeFraction (gpsTime);
                    string[] extractedHoursMinutesSeconds = croppedGpsTime.Split (delimiters, splitOptions);
                    if (extractedHoursMinutesSeconds.Length == 3) {
                        Parsers.parseInt (extractedHoursMinutesSeconds[0], ref imageDrariTec.captureTimeHour, true);
                        Parsers.parseInt (extractedHoursMinutesSeconds[1], ref imageDrariTec.captureTimeMinute, true);
                        Parsers.parseInt (extractedHoursMinutesSeconds[2], ref imageDrariTec.captureTimeSecond, true);
                    }
                } catch (ArgumentOutOfRangeException argumentOutOfRangeException) {
                    if (debugOutput) {
                        Debug.Log ("handleJpegGPSDateAndTime. Split string " + gpsTime + ". ArgumentOutOfRangeException");
                    }
                } catch (ArgumentException argumentException) {
                    if (debugOutput) {
                        Debug.Log ("handleJpegGPSDateAndTime. Split string " + gpsTime + ". ArgumentException");
                    }
                } catch (Exception e) {
                    if (debugOutput) {
                        Debug.Log ("handleJpegGPSDateAndTime. Split string " + gpsTime + " " + e.Message);
                    }
                }
            }
        }
    }




    /// <summary>
    /// Converts degree-minute-second text to signed decimal degrees. "0°12'58.5"" becomes
    /// "0°12'58.5", splits on the degree and minute marks into 0, 12 and 58.5, and gives 0 + 12/60
    /// + 58.5/3600 = 0.21625, which becomes -0.21625 for a reference of "S".
    /// </summary>
    private void convertToGpsDecimal(string latitude, string latRef, string longitude, string longRef, ref float decimalLat, ref float decimalLong) {
        bool debugOutput = false;
        // An all-zero latitude in this exact form returns early and leaves both output fields
        // unchanged.
        if (latitude == "0° 0' 0\"") {
            return;
        }

        if (debugOutput) {
            Debug.Log ("convertToGpsDecimal called with latitude: " + latitude + " latRef: " + latRef + " longitude: " + longitude + " longRef: " + longRef);
        }

        double aDegree = 0;
        double aMinute = 0;
        double aSecond = 0;
        // Commas become dots and the trailing second mark is removed, so the three parts parse
        // with the invariant culture. Spaces around the parts are accepted by double.Parse.
        latitude = latitude.Replace (',', '.');
        latitude = latitude.TrimEnd ('"');

        char[] separators = { '°', '\'' };
        try {
            var aDegValues = latitude.Split (separators);
            // A string that does not split into exactly three parts, or whose parts fail to parse,
            // leaves degrees, minutes and seconds at 0, and the result is then 0.
            if (aDegValues.Length == 3) { //0°12'58.000000"
                aDegree = double.Parse (aDegValues [0], System.Globalization.CultureInfo.InvariantCulture);
                aMinute = double.Parse (aDegValues [1], System.Globalization.CultureInfo.InvariantCulture);
                aSecond = double.Parse (aDegValues [2], System.Globalization.CultureInfo.InvariantCulture);
            }
        } catch (Exception e) {
            if (debugOutput) {
                Debug.Log ("convertToGpsDecimal. Split string " + latitude + " " + e.Message);
            }
        }

        double degs1 = 0;
        double mins1 = 0;
        double secs1 = 0;
        longitude = longitude.Replace (',', '.');
        longitude = longitude.TrimEnd ('"');
        try {
            var aDegValues1 = longitude.Split (separators);
            if (aDegValues1.Length == 3) {
                degs1 = double.Parse (aDegValues1 [0], System.Globalization.CultureInfo.InvariantCulture);
                mins1 = double.Parse (aDegValues1 [1], System.Globalization.CultureInfo.InvariantCulture);
                secs1 = double.Parse (aDegValues1 [2], System.Globalization.CultureInfo.InvariantCulture);
            }
        } catch (Exception e) {
            if (debugOutput) {
                Debug.Log ("convertToGpsDecimal. Split string " + longitude + " " + e.Message);
            }
        }
        double initialDegree = aDegree;
        double initialMinutes = aMinute;
        double initialSeconds = aSecond;

        // The degree value is taken as absolute, so the sign comes only from the reference letter,
        // never from a minus in the text.
        double resultingLatitude = (Math.Abs (initialDegree)) + (initialMinutes / 60) + (initialSeconds / 3600);

        if (latRef == "S" || latRef == "s") {
            resultingLatitude *= -1;
        }

        double initialDegree1 = degs1;
        double initialMinutes1 = mins1;
        double initialSeconds1 = secs1;

        double resultingLongitude = (Math.Abs (initialDegree1)) + (initialMinutes1 / 60) + (initialSeconds1 / 3600);

        if (longRef == "W" || longRef == "w") {
            resultingLongitude *= -1;
        }

        decimalLat = (float)resultingLatitude;
        decimalLong = (float)resultingLongitude;

        if (debugOutput) {
            Debug.Log ("convertToGpsDecimal output decimalLat: " + decimalLat.ToString (System.Globalization.CultureInfo.InvariantCulture) + " decimalLong: " + decimalLong.ToString (System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Parses degree-minute-second text the same way as convertToGpsDecimal but applies no N/S or
    /// E/W sign, so "0°12'58.5"" gives 0.21625. Empty or unparseable input gives 0.
    /// </summary>
    private float getGpsFromString(string gpsString) {
        if (string.IsNullOrEmpty(gpsString))
        {
            return 0.0f;
        }
        // 0°12'58.746626", 0°10'23.559928"
        gpsString = gpsString.Replace (',', '.');
        gpsString = gpsString.TrimEnd ('"');
        char[] del = { '°', '\'' };
        try {
            string[] result = gpsString.Split (del);
            if (result.Length == 3) {
                double first = double.Parse (result [0], System.Globalization.CultureInfo.InvariantCulture);
                double second = double.Parse (result [1], System.Globalization.CultureInfo.InvariantCulture);
                double third = double.Parse (result [2], System.Globalization.CultureInfo.InvariantCulture);
                return (float)(first + (second / 60.0) + (third / 3600.0));
            }
        } catch (ArgumentOutOfRangeException argumentOutOfRangeException) {
            Debug.Log ("getGpsFromString. Split string " + gpsString + ". ArgumentOutOfRangeException");
        } catch (ArgumentException argumentException) {
            Debug.Log ("getGpsFromString. Split string " + gpsString + ". ArgumentException");
        } catch (Exception e) {
            Debug.Log ("getGpsFromString. Split string " + gpsString + " " + e.Message);
        }
        return 0.0f;

    }

    /// <summary>
    /// Waits for the download across frames, then loads the image data into the existing texture,
    /// which takes on the downloaded image's size.
    /// </summary>
    private IEnumerator LoadImageFromURL(string url) {
        WWW www = new WWW(url);
        yield return www;
        if(www.isDone) {
            www.LoadImageIntoTexture(image);
            OnValidate();
        }
    }

    void OnValidate()
    {
    }

    [Serializable]
    public class FileData
    {
        public string filePath;
    }

	/// <summary>
	/// Creates the placeholder texture and the FileData holder so that the URL load and its
	/// coroutine have objects to write into.
	/// </summary>
	void Start () {
        if (image == null) {
            image = new Texture2D(2, 2);
        }
        if (fileData == null)
        {
            fileData = new FileData();
        }
    }
}

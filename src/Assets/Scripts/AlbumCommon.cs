/*
 * Static helpers that derive related file paths and URLs from a media file path: a sidecar with
 * another extension, thumbnail locations in a "thumb" or "thumbMedium" subfolder, a "_map"
 * variant, the bare filename and the containing directory. Several methods first turn backslashes
 * into forward slashes so the last-separator search works on Windows-style input. When the
 * expected slash or dot is missing they return an empty string, mostly with a Unity console log.
 * The methods share no state.
 */
using UnityEngine;
using System.IO;
using System;
using System.Linq;
using System.Reflection;

public class AlbumCommon : MonoBehaviour{

    public static string createStringToCaldeVelFile(string path){
        return createStringWithDifferentExtension(path, "caldeVel");
    }
    public static string createStringToThumbnail(string path, bool logErrors=true){
        path = path.Replace('\\','/');
        int myIndex = path.LastIndexOf("/");
        if (myIndex == -1){
            if (logErrors) Debug.Log(MethodBase.GetCurrentMethod().Name + " error. Last / not found");
            return string.Empty;
        }
        // Inserting right after the last slash moves the file into a thumb subfolder, e.g.
        // "a/b/pic.png" becomes "a/b/thumb/pic.png".
        string result = path.Insert(myIndex + 1, "thumb/");
        if (result.EndsWith(".jpg", true, System.Globalization.CultureInfo.InvariantCulture) || result.EndsWith(".png", true, System.Globalization.CultureInfo.InvariantCulture) || result.EndsWith(".mpo", true, System.Globalization.CultureInfo.InvariantCulture) || result.EndsWith(".jps", true, System.Globalization.CultureInfo.InvariantCulture))
        {
            string output = Path.GetFileNameWithoutExtension(result);
            // Web URLs are cut at the last slash instead of going through Path.GetDirectoryName,
            // which works on file-system paths. Either way the extension becomes .jpg, e.g.
            // "a/b/thumb/pic.png" ends as "a/b/thumb/pic.jpg".
            if (FileHelper.isWebURL(result)) {
                int index = result.LastIndexOf("/");
                result = result.Substring(0, index) + "/" + output + ".jpg";
            } else {
                result = Path.GetDirectoryName(result) + "/" + output + ".jpg";
            }
        }
        // Path.GetDirectoryName can return backslashes on Windows, so separators are normalised
        // again.
        result = result.Replace('\\','/');
        return result;
    }
    public static string createStringToThumbnailMedium(string path){
        path = path.Replace('\\','/');
        int myIndex = path.LastIndexOf("/");
        if (myIndex == -1){
            Debug.Log(MethodBase.GetCurrentMethod().Name + " error. Last / not found");
            return string.Empty;
        }
        string result = path.Insert(myIndex + 1, "thumbMedium/");
        if (result.EndsWith(".png", true, System.Globalization.CultureInfo.InvariantCulture) || result.EndsWith(".mpo", true, System.Globalization.CultureInfo.InvariantCulture) || result.EndsWith(".jps", true, System.Globalization.CultureInfo.InvariantCulture))
        {
            // This drops the last three characters and appends jpg; .jpg input is left as is.
            result = result.Substring(0, result.Length - 3) + "jpg";
        }
        return result;
    }

    public static string getFilenameFromFilenameWithPath(string path){
        // Splits only on '/', so a path that uses backslashes comes back whole.
        string[] words = path.TrimEnd(Path.DirectorySeparatorChar).Split('/');
        return words.Last();
    }

    public static string createStringWithDifferentExtension(string path,string newExtension){
        int myIndex = path.LastIndexOf(".");
        // An index below 1 also rejects a leading dot such as ".png". The kept dot means "a.png"
        // with "caldeVel" gives "a.caldeVel".
        if (myIndex < 1){
            Debug.Log(MethodBase.GetCurrentMethod().Name + " error trying to find last . in input: " + path);
            return "";
        }else{
            return path.Substring(0, myIndex+1) + newExtension;
        }
    }
    public static string createURLforMapProvided(string path){
        string myExtension = Path.GetExtension(path);
        int myIndex = path.LastIndexOf('.');
        if (myIndex <= 0){
            return "";
        }else{
            // For example, "a/b.png" gives "a/b_map.png".
            return path.Substring(0, myIndex) + "_map" + myExtension;
        }
    }
    public static string extractPath(string path){
        path = path.Replace('\\', '/');
        int num = path.LastIndexOf("/");
        // A slash at index 0 counts as not found, so "/file" yields an empty string rather than
        // the root.
        if (num < 1){
            Debug.Log(MethodBase.GetCurrentMethod().Name + " error trying to find last / in input: " + path);
            return "";
        }else{
            return path.Substring(0, num);
        }
    }
}

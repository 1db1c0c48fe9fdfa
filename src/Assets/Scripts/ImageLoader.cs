/*
 * Loads local image files into Unity textures through OpenCV, with a UnityWebRequest fallback, and
 * builds and writes cache file paths. The image coroutine first decodes at one-eighth size to
 * learn the dimensions, then chooses the smallest reduced decode that still covers 2048x1300,
 * scales down with area interpolation, converts BGR to RGB and hands the texture to a callback. A
 * static flag makes concurrent calls wait so only one image is decoded at a time. The cache
 * helpers map a URL to a path under the current directory's cache folder, create its parent
 * folders and write the bytes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

using OpenCVForUnity.CoreModule;
using OpenCVForUnity.ImgprocModule;
using OpenCVForUnity.ImgcodecsModule;
using OpenCVForUnity.UnityUtils;

/** @brief Loads an image from the url to a new Texture2D inputTexture, or an old one if you gave it a reference.
  * */
public class ImageLoader : MonoBehaviour
{
    /// <summary>
    /// Subfolder of the current directory under which getCachedURL places every cached path.
    /// </summary>
    public const string CACHE_FOLDER = ".cache";
    public const string CACHE_MAP_FOLDER = ".cache/.map";
    /// <summary>
    /// Shared by every call of loadImageIntoTextureSimple; coroutines run on the main thread, so
    /// the check-and-set below cannot interleave between callers.
    /// </summary>
    private static bool isLoadingImage;

    public static IEnumerator loadImage(string url, int imageIndex, List<ImageDrariTec> imageDrariTecs)
    {
        yield return null;
    }

    /** @brief loadImageIntoTextureSimple
      * @param callback the method in the parent script that will intercept the output texture
      * @param url using local filepath starting with file:// or a plain local path
      * @param inputTexture Texture2D output texture reference.
      * @param imageDrariTec ImageDrariTec receives the original width and height of the image
      * @return IEnumerator
      * */
    public static IEnumerator loadImageIntoTextureSimple(Action<Texture2D> callback, string url, Texture2D inputTexture, ImageDrariTec imageDrariTec)
    {
        // Waits one frame at a time until the previous load clears the flag, so loads run one
        // after another.
        while (isLoadingImage)
        {
            yield return null;
        }

        isLoadingImage = true;
        // The finally clears the flag even when an exception ends the load.
        try
        {
        // Surrounding whitespace is removed before both OpenCV and the web request see the path.
        url = url.Trim();
        UnityEngine.Debug.Log(Time.frameCount + " loadImageIntoTextureSimple for url incoming: " + url);

        // read at 1/8 size first to get the dimensions cheaply
        Mat mat = Imgcodecs.imread(url, Imgcodecs.IMREAD_REDUCED_COLOR_8);
        // Each yield hands control back to Unity, spreading decode, resize and upload over several
        // frames.
        yield return null;

        if (!mat.empty())
        {
            // A multiple of eight derived from the reduced decode, so it can differ slightly from
            // the exact file size.
            int originalWidth = mat.width() * 8;
            int originalHeight = mat.height() * 8;
            if (imageDrariTec != null)
            {
                imageDrariTec.jpegOriginalWidth = originalWidth;
                imageDrariTec.jpegOriginalHeight = originalHeight;
            }

            // Passes the full, half, quarter and eighth sizes; for example a 6000x4000 file reads
            // back as 750x500, the quarter size 1500x1000 is the first below the limits, and
            // REDUCED_COLOR_4 is chosen.
            int readMode = getReducedReadMode(originalWidth, originalHeight,
                                              mat.width() * 4, mat.height() * 4,
                                              mat.width() * 2, mat.height() * 2,
                                              mat.width(), mat.height());
            // If the eighth-size decode is already the right mode it is kept; otherwise the file
            // is decoded again, at full size when the mode is -1.
            if (readMode != Imgcodecs.IMREAD_REDUCED_COLOR_8)
            {
                mat.release();
                if (readMode == Imgcodecs.IMREAD_REDUCED_COLOR_2 || readMode == Imgcodecs.IMREAD_REDUCED_COLOR_4)
                    mat = Imgcodecs.imread(url, readMode);
                else
                    mat = Imgcodecs.imread(url);
                yield return null;
            }

            // Fits the image inside 2048x1300 while keeping its aspect ratio; for example
            // 4000x1000 gives scale min(0.512, 1.3) = 0.512 and becomes 2048x512.
            if (mat.width() > 2048 || mat.height() > 1300)
            {
                double scale = Math.Min(2048d / mat.width(), 1300d / mat.height());
                int newWidth = (int)Math.Round(mat.width() * scale);
                int newHeight = (int)Math.Round(mat.height() * scale);
                Size newSize = new Size(newWidth, newHeight);
                Mat resized = new Mat();
                Imgproc.resize(mat, resized, newSize, 0d, 0d, Imgproc.INTER_AREA);
                mat.release();
                mat = resized;
                yield return null;
            }

            // imread returns BGR channel order while the texture below is RGB24, so the channels
            // are swapped in place.
            Imgproc.cvtColor(mat, mat, Imgproc.COLOR_BGR2RGB);
            yield return null;

            // The inputTexture argument is replaced here and in both fallback branches, so the
            // callback is the way to receive the result.
            inputTexture = new Texture2D(mat.width(), mat.height(), TextureFormat.RGB24, true);
            Utils.matToTexture2D(mat, inputTexture, true, 0, true, true);
            yield return null;

            mat.release();
        }
        else
        {
            UnityEngine.Debug.Log("OpenCV was not able to open the image. Could be special characters. We try with WebRequest now: " + url);
            if (!url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                url = "file://" + url;
            }

            using (UnityWebRequest request = UnityWebRequestTexture.GetTexture(url, false))
            {
                yield return request.SendWebRequest();

                // On failure a 2x2 RGB24 placeholder is built from 12 bytes, three per pixel, so
                // the callback still receives a texture.
                if (request.result != UnityWebRequest.Result.Success)
                {
                    inputTexture = new Texture2D(2, 2, TextureFormat.RGB24, true);
                    byte[] pixelData = new byte[] { 255, 0, 0, 0, 255, 0, 0, 0, 255, 255, 235, 4 };
                    inputTexture.SetPixelData<byte>(pixelData, 0, 0);
                    inputTexture.Apply(false);
                    UnityEngine.Debug.Log("loadImageIntoTextureSimple FAIL both OpenCV and WebRequest");
                }
                else
                {
                    inputTexture = ((DownloadHandlerTexture)request.downloadHandler).texture;
                    UnityEngine.Debug.Log("loadImageIntoTextureSimple WebRequest SUCCESS");
                }
            }
            UnityEngine.Debug.Log("loadImageIntoTextureSimple FAIL");
        }

        // Applied to every branch's texture, including the placeholder.
        inputTexture.filterMode = FilterMode.Bilinear;
        inputTexture.wrapMode = TextureWrapMode.Clamp;
        }
        finally
        {
            isLoadingImage = false;
        }
        // Invoked after the flag is cleared, so a load started from the callback does not wait on
        // this one.
        callback.Invoke(inputTexture);
    }

    // Picks the OpenCV read mode so that the image fits into 2048x1300
    private static int getReducedReadMode(int width1, int height1, int width2, int height2, int width4, int height4, int width8, int height8)
    {
        // Each check passes when either side drops below its limit, so the returned size still
        // covers at least one limit; 3000x2000 fails the full-size check, its half 1500x1000
        // passes, and REDUCED_COLOR_2 is returned.
        int maxWidth = 2048;
        int maxHeight = 1300;
        if (width1 < maxWidth || height1 < maxHeight)
        {
            // -1 tells the caller to decode at full size.
            return -1;
        }
        if (width2 < maxWidth || height2 < maxHeight)
        {
            return Imgcodecs.IMREAD_REDUCED_COLOR_2;
        }
        if (width4 < maxWidth || height4 < maxHeight)
        {
            return Imgcodecs.IMREAD_REDUCED_COLOR_4;
        }
        return Imgcodecs.IMREAD_REDUCED_COLOR_8;
    }

    /// <summary>
    /// Decodes an OpenCV Mat type code, where the low three bits hold the depth and the remaining
    /// bits hold channels minus one; for example 21 gives depth 5 and 1 + (21 &gt;&gt; 3) = 3
    /// channels, returning "32FC3".
    /// </summary>
    public static string type2str(int type)
    {
        string result = string.Empty;
        int depthBits = 3;
        int depthMask = (1 << depthBits) - 1;
        byte depth = (byte)(type & depthMask);
        byte channels = (byte)(1 + (type >> depthBits));
        switch (depth)
        {
            case 0: result = "8U"; break;
            case 1: result = "8S"; break;
            case 2: result = "16U"; break;
            case 3: result = "16S"; break;
            case 4: result = "32S"; break;
            case 5: result = "32F"; break;
            case 6: result = "64F"; break;
            default: result = "User"; break;
        }
        result += "C";
        result += channels.ToString();
        return result;
    }

    /// <summary>
    /// Both overloads return the current working directory with backslashes turned into forward
    /// slashes; their other arguments do not affect the result.
    /// </summary>
    public static string getCurrentFolder(string folderName, string fileName)
    {
        return Directory.GetCurrentDirectory().Replace('\\', '/');
    }

    public static string getCurrentFolder(string url, string folderName, string fileName)
    {
        return Directory.GetCurrentDirectory().Replace('\\', '/');
    }

    /// <summary>
    /// Split with no arguments splits on every whitespace character, so joining the pieces drops
    /// all of them, turning "a b\tc" into "abc".
    /// </summary>
    public static string removeWhitespace(string text)
    {
        return String.Join("", text.Split());
    }

    public static void saveFileToCache(string localPath, byte[] bytes)
    {
        // Parent folders are created first because FileStream cannot create them.
        ensureCachedPathsExist(localPath);

        string path = localPath;
        // The \\?\ prefix lets Windows file APIs accept paths longer than the classic
        // 260-character limit.
        if (path.Length >= 260 && !path.StartsWith(@"\\?\"))
        {
            int length = path.Length;
            path = @"\\?\" + path;
            UnityEngine.Debug.Log("saveFileToCache. Changed urlCache due to length (" + length + "): " + path);
        }

        // open for writing
        try
        {
            // FileMode.Create overwrites an existing cache file; errors below are only logged, so
            // callers get no signal that the write failed.
            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }
        catch (IOException ioException)
        {
            UnityEngine.Debug.Log("saveFileToCache. IOException for " + path + " " + ioException.Message);
        }
        catch (UnauthorizedAccessException accessException)
        {
            UnityEngine.Debug.Log("saveFileToCache. UnauthorizedAccessException for " + path + " " + accessException.Message);
        }
        catch (Exception exception)
        {
            UnityEngine.Debug.Log("saveFileToCache. Exception for " + path + " " + exception.Message);
        }
    }

    public static void ensureCachedPathsExist(string url)
    {
        try
        {
            // If GetDirectoryName throws, the error is logged and folder creation below still
            // runs.
            if (Directory.Exists(Path.GetDirectoryName(url)))
            {
                return;
            }
        }
        catch (Exception exception)
        {
            UnityEngine.Debug.Log("ensureCachedPathsExist failed: " + exception + " for " + url);
        }

        // Builds each ancestor path in turn and skips the last segment as the file name;
        // "C:/a/b/f.jpg" creates "C:/a" and then "C:/a/b". Only '/' separates segments.
        String[] parts = url.Split('/');
        string currentPath = parts[0];
        for (int index = 1; index < parts.Length - 1; index++)
        {
            currentPath += '/' + parts[index];
            FileHelper.createFolderIfItDoesNotExist(currentPath);
        }
    }

    public static string getCachedURL(string url, string folderName, string fileName)
    {
        string folder = getCurrentFolder(folderName, fileName).Replace('\\', '/');
        bool logWarnings = false;
        // With logWarnings off, a URL without "//" is used unchanged.
        string path = getCleanUrlNoProtocol(url, logWarnings);

        path = path.Replace('\\', '/');
        path = path.Replace(':', '_');
        path = path.TrimStart('/');

        string name = folder + "/" + CACHE_FOLDER + "/" + path;
        // Each suffix swap keeps the dot and replaces only the extension, so cached files end in
        // .jpg; the x.tif example ends as ".cache/C_/pics/x.jpg" under the current folder.
        if (name.EndsWith(".mpo", true, System.Globalization.CultureInfo.InvariantCulture)) { name = name.Substring(0, name.Length - 3) + "jpg"; }
        if (name.EndsWith(".jps", true, System.Globalization.CultureInfo.InvariantCulture)) { name = name.Substring(0, name.Length - 3) + "jpg"; }
        if (name.EndsWith(".insp", true, System.Globalization.CultureInfo.InvariantCulture)) { name = name.Substring(0, name.Length - 4) + "jpg"; }
        if (name.EndsWith(".bmp", true, System.Globalization.CultureInfo.InvariantCulture)) { name = name.Substring(0, name.Length - 3) + "jpg"; }
        if (name.EndsWith(".webp", true, System.Globalization.CultureInfo.InvariantCulture)) { name = name.Substring(0, name.Length - 4) + "jpg"; }
        if (name.EndsWith(".tiff", true, System.Globalization.CultureInfo.InvariantCulture)) { name = name.Substring(0, name.Length - 4) + "jpg"; }
        if (name.EndsWith(".tif", true, System.Globalization.CultureInfo.InvariantCulture)) { name = name.Substring(0, name.Length - 3) + "jpg"; }
        if (name.EndsWith(".gif", true, System.Globalization.CultureInfo.InvariantCulture)) { name = name.Substring(0, name.Length - 3) + "jpg"; }

        // urls with query parameters
        if (name.Contains("="))
        {
            // Query strings become part of the file name; "host/get?id=5" becomes "get_id=5",
            // which has no dot and so gains ".jpg".
            name = name.Replace('?', '_');
            var segments = name.Split('/');
            if (segments.Last().Contains(".") == false) { name = name + ".jpg"; }
        }
        return name;
    }

    public static string getCleanUrlNoProtocol(string url, bool logWarnings = true)
    {
        // Everything after the first "//" is kept, which drops a scheme such as "https:" or
        // "file:".
        int index = url.IndexOf(@"//");
        if (index == -1)
        {
            if (logWarnings)
            {
                UnityEngine.Debug.Log("getCleanUrlNoProtocol: did not find //: " + url);
            }

            return url;
        }

        return removeInvalidPathChars(url.Substring(index + 2));
    }

    static string removeInvalidPathChars(string path)
    {
        // The invalid character set depends on the platform, so the same URL can yield different
        // paths on different systems.
        foreach (char invalidChar in Path.GetInvalidPathChars())
        {
            path = path.Replace(invalidChar.ToString(), "_");
        }

        return path;
    }
}

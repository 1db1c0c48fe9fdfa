/*
 * Coroutine that reads a text file through UnityWebRequest from a local or remote URL, fills the
 * given ImageDrariTec from it and sets its thumbnail paths. Once the request finishes, the same
 * object is passed to the callback, even when the download fails.
 */
using System.Collections;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class DrariTecLoader : MonoBehaviour
{
	public static int MAGIC_DRARITECLOADER = -111;

	public static IEnumerator loadDrariTecFile(System.Action<ImageDrariTec> callback, string url, ImageDrariTec inputImageDrariTec, string imageString, bool isResource = false)
	{
		if (string.IsNullOrEmpty(inputImageDrariTec.imageURL))
		{
			// Defaults are filled only when empty, with backslashes turned into forward slashes.
			inputImageDrariTec.imageURL = imageString.Replace("\\", "/");
		}
		if (string.IsNullOrEmpty(inputImageDrariTec.originalURL))
		{
			inputImageDrariTec.originalURL = imageString.Replace("\\", "/");
		}
		url = url.Trim();
		bool fromURL = url.StartsWith("http:", System.StringComparison.InvariantCultureIgnoreCase) || url.StartsWith("https:", System.StringComparison.InvariantCultureIgnoreCase);
		string fileText = string.Empty;
		string finalUrl = url;
		if (finalUrl.StartsWith("file://file://"))
		{
			finalUrl = finalUrl.Substring(7);
		}
		UnityWebRequest www = UnityWebRequest.Get(finalUrl);
		yield return www.SendWebRequest();
		// On failure fileText stays empty, so parsing is skipped but the callback still runs.
		if (www.result == UnityWebRequest.Result.Success)
		{
			fileText = www.downloadHandler.text;
		}
		if (!fromURL)
		{
			string thumbPath = AlbumCommon.createStringToThumbnail(imageString, true);
			if (File.Exists(thumbPath))
			{
				inputImageDrariTec.imageThumbURL = thumbPath;
			}
		}
		string imageExtension = AlbumCommon.extractPath(imageString);
		if (fileText != string.Empty)
		{
			// Text is parsed only for ".caldeVel" URLs, matched case-insensitively, or for
			// resources.
			if ((finalUrl.EndsWith(".caldeVel", true, CultureInfo.InvariantCulture)) || isResource)
			{
				inputImageDrariTec.fillInformationFromDrariTecFile(fileText, imageExtension);
			}
			else
			{
				Debug.Log("WARNING loadDrariTecFile: finalUrl ends with: " + finalUrl);
			}
		}
		if (!isResource && !fromURL)
		{
			if ((inputImageDrariTec.imageFormat == ImageDrariTec.ImageFormat.Regular_mono) || (inputImageDrariTec.imageFormat == ImageDrariTec.ImageFormat.Regular_3D))
			{
				string thumbPathMedium = AlbumCommon.createStringToThumbnailMedium(imageString);
				// For "jar:" URLs the medium thumbnail path is set without a File.Exists check.
				if (!finalUrl.StartsWith("jar:"))
				{
					if (File.Exists(thumbPathMedium))
					{
						inputImageDrariTec.imageThumbMediumURL = thumbPathMedium;
					}
				}
				else
				{
					inputImageDrariTec.imageThumbMediumURL = thumbPathMedium;
				}
			}
		}
		// The MAGIC_DRARITECLOADER sentinel is cleared to 0; any other value is kept.
		if (inputImageDrariTec.internalInt0 == MAGIC_DRARITECLOADER)
		{
			inputImageDrariTec.internalInt0 = 0;
		}
		callback(inputImageDrariTec);
	}
}

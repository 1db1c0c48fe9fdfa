/*
 * Builds a comma-separated camera summary from the stored JPEG metadata fields, adding each
 * non-empty one in a fixed order and rewriting some values for display.
 */
using System;
using UnityEngine;

public partial class ImageDrariTec : MonoBehaviour 
{
	// Composes a string to show next to time.
	string ComposeCameraInfo()
	{
		string otherInfo = string.Empty;
		// The make is skipped when the model already contains it, ignoring case, so make "Canon"
		// with model "Canon EOS" shows only the model.
		if (string.IsNullOrEmpty(jpegCameraMake) == false && jpegCameraModel.Contains(jpegCameraMake, StringComparison.OrdinalIgnoreCase) == false)
		{
			if (otherInfo.Length > 0)
			{
				otherInfo += ", ";
			}
			otherInfo += jpegCameraMake;
		}
		if (string.IsNullOrEmpty(jpegCameraModel) == false)
		{
			if (otherInfo.Length > 0)
			{
				otherInfo += ", ";
			}
			if (jpegCameraModel.Contains("QG7018"))
			{
				otherInfo += "QooCam EGO";
			}
			else
			{
				otherInfo += jpegCameraModel;
			}
			// These replacements run on the whole string built so far, make included. The specific
			// phrases go first, because once the generic lowercase match has been replaced they
			// would no longer match.
			if (otherInfo.Contains("insta360"))
			{
				otherInfo = otherInfo.Replace("insta360 one x", "Insta360 ONE X");
				otherInfo = otherInfo.Replace("insta360 evo", "Insta360 EVO");
				otherInfo = otherInfo.Replace("insta360", "Insta360");
			}
		}
		if (string.IsNullOrEmpty(jpegLensModel) == false)
		{
			if (otherInfo.Length > 0)
			{
				otherInfo += ", ";
			}
			otherInfo += jpegLensModel;
			// This removal also applies to everything built so far, not just the lens.
			otherInfo = otherInfo.Replace(" DUAL FISHEYE", "");
		}
		if (string.IsNullOrEmpty(jpegFocalLength) == false
			&& jpegFocalLength.Equals("0 mm") == false) 
		{
			if (otherInfo.Length > 0)
			{
				otherInfo += ", ";
			}
			otherInfo += jpegFocalLength;
		}
		if (string.IsNullOrEmpty(jpegExposureTime) == false)
		{
			if (otherInfo.Length > 0)
			{
				otherInfo += ", ";
			}
			// A value such as "500/1000000 sec" becomes 500 / 1000000 = 0.0005 s, then 1 / 0.0005
			// = 2000, giving "1/2000 sec". A zero numerator gives "1/0 sec", and the int cast
			// truncates fractions.
			if (jpegExposureTime.Contains("/") && jpegExposureTime.Contains("1000000 sec", StringComparison.OrdinalIgnoreCase)) 
			{
				int indexOfSlash = jpegExposureTime.IndexOf("/");
				string leftSide = jpegExposureTime.Substring(0, indexOfSlash);
				float leftSideFloat = 0;
				Parsers.parseFloat(leftSide, ref leftSideFloat, "composeStringWithOtherExifData jpegExposureTime");
				float result = leftSideFloat / 1000000;
				float shutterSpeed = 0;
				if (result != 0) 
				{
					shutterSpeed = 1f / result;
				}
				otherInfo += "1/" + ((int)shutterSpeed).ToString () + " sec";
			}
			else
			{
				otherInfo += jpegExposureTime;
			}
		}
		if (string.IsNullOrEmpty(jpegFNumber) == false)
		{
			if (otherInfo.Length > 0)
			{
				otherInfo += ", ";
			}
			otherInfo += jpegFNumber;
		}
		if (string.IsNullOrEmpty(jpegISO) == false)
		{
			if (otherInfo.Length > 0)
			{
				otherInfo += ", ";
			}
			otherInfo += "ISO " + jpegISO;
		}
		// Empty when every field is empty.
		return otherInfo;
	}

}

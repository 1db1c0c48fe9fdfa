/*
 * Classifies the image's imageFormat and imageEnvironment fields and formats its capture time, as
 * members of the ImageDrariTec partial class that read or write its shared fields. The three
 * format predicates each test imageFormat against a fixed set of enum values, and the sets
 * overlap: Regular_mono counts as both flat and mono, and Cylinder_mono as both cylinder and mono.
 * SetImageEnvironment turns a name into an ImageEnvironment value. getDateString builds a display
 * string from the capture-time fields, treating -1 as unset.
 */
using System;
using UnityEngine;
public partial class ImageDrariTec : MonoBehaviour
{
	/// <summary>
	/// True only for Regular_mono and Regular_3D, so a Regular_3D image is flat yet not mono.
	/// </summary>
	public bool isFlatFormat()
	{
		if (imageFormat == ImageDrariTec.ImageFormat.Regular_mono || imageFormat == ImageDrariTec.ImageFormat.Regular_3D)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Covers the five cylinder variants, both mono and stereo, so a true result does not mean the
	/// image is mono.
	/// </summary>
	public bool isCylinder()
	{
		if (imageFormat == ImageDrariTec.ImageFormat.Cylinder_mono || imageFormat == ImageDrariTec.ImageFormat.Cylinder_stereo_left_right || imageFormat == ImageDrariTec.ImageFormat.Cylinder_stereo_top_down || imageFormat == ImageDrariTec.ImageFormat.Cylinder_stereo_left_right_half || imageFormat == ImageDrariTec.ImageFormat.Cylinder_stereo_top_down_half)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Each capture-time field holds -1 when unset. The result joins the parts that are set as
	/// year-month-day, then hour:minute:second, zero-padding every part except the year.
	/// </summary>
	public string getDateString()
	{
		string text = string.Empty;
		// Minute and second are not checked here, so an empty string is returned when these four
		// fields are unset, whatever minute and second hold.
		if (captureTimeYear == -1 && captureTimeMonth == -1 && captureTimeDay == -1 && captureTimeHour == -1)
		{
			return text;
		}
		// A month with neither year nor day, or a day without a month, yields an empty string
		// rather than a partial date.
		if ((captureTimeYear == -1 && captureTimeMonth != -1 && captureTimeDay == -1) || (captureTimeMonth == -1 && captureTimeDay != -1))
		{
			return text;
		}
		if (captureTimeYear != -1)
		{
			text += captureTimeYear.ToString();
			if (captureTimeMonth != -1)
			{
				text += "-";
			}
		}
		if (captureTimeMonth != -1)
		{
			text += captureTimeMonth.ToString("D2");
			if (captureTimeDay != -1)
			{
				text += "-";
			}
			else
			{
				// The trailing space separates the date from an hour that may follow; for example,
				// year 2021, month 3 and no day give "2021-03 ".
				text += " ";
			}
		}
		if (captureTimeDay != -1)
		{
			text += captureTimeDay.ToString("D2");
			text += " ";
		}
		// For year 2021, month 3, day 7, hour 9 and minute -1, the result is "2021-03-07 09:00".
		// Seconds appear only when the minute is also set.
		if (captureTimeHour != -1)
		{
			text += captureTimeHour.ToString("D2");
			if (captureTimeMinute != -1)
			{
				text = text + ":" + captureTimeMinute.ToString("D2");
				if (captureTimeSecond != -1)
				{
					text = text + ":" + captureTimeSecond.ToString("D2");
				}
			}
			else
			{
				// With no minute, the hour is completed as HH:00, and any second value is ignored.
				text += ":00";
			}
		}
		return text;
	}

	/// <summary>
	/// Compares the name with fixed names using ordinal, case-insensitive matching. A name that
	/// matches none leaves imageEnvironment unchanged. environmentName must not be null, because
	/// Equals is called on it.
	/// </summary>
	public void SetImageEnvironment(string environmentName)
	{
		if (environmentName.Equals("Meadow", StringComparison.OrdinalIgnoreCase))
		{
			imageEnvironment = ImageDrariTec.ImageEnvironment.Meadow;
			return;
		}
		if (environmentName.Equals("MeadowNoButterflies", StringComparison.OrdinalIgnoreCase))
		{
			imageEnvironment = ImageDrariTec.ImageEnvironment.MeadowNoButterflies;
			return;
		}
		if (environmentName.Equals("Snow", StringComparison.OrdinalIgnoreCase))
		{
			imageEnvironment = ImageDrariTec.ImageEnvironment.Snow;
			return;
		}
		if (environmentName.Equals("Rain", StringComparison.OrdinalIgnoreCase))
		{
			imageEnvironment = ImageDrariTec.ImageEnvironment.Rain;
			return;
		}
		// "Thunderstorm" maps to the same Rain value as "Rain".
		if (environmentName.Equals("Thunderstorm", StringComparison.OrdinalIgnoreCase))
		{
			imageEnvironment = ImageDrariTec.ImageEnvironment.Rain;
			return;
		}
		if (environmentName.Equals("Underwater", StringComparison.OrdinalIgnoreCase))
		{
			imageEnvironment = ImageDrariTec.ImageEnvironment.Underwater;
			return;
		}
		if (environmentName.Equals("Halloween", StringComparison.OrdinalIgnoreCase))
		{
			imageEnvironment = ImageDrariTec.ImageEnvironment.Halloween;
			return;
		}
		if (environmentName.Equals("Leaves", StringComparison.OrdinalIgnoreCase))
		{
			imageEnvironment = ImageDrariTec.ImageEnvironment.Leaves;
			return;
		}
		if (environmentName.Equals("Xmas", StringComparison.OrdinalIgnoreCase))
		{
			imageEnvironment = ImageDrariTec.ImageEnvironment.Xmas;
			return;
		}
		if (environmentName.Equals("StPatricksDay", StringComparison.OrdinalIgnoreCase))
		{
			imageEnvironment = ImageDrariTec.ImageEnvironment.StPatricksDay;
			return;
		}
		if (environmentName.Equals("HotAirBalloons", StringComparison.OrdinalIgnoreCase))
		{
			imageEnvironment = ImageDrariTec.ImageEnvironment.HotAirBalloons;
			return;
		}
		if (environmentName.Equals("HotAirBalloonsBirds", StringComparison.OrdinalIgnoreCase))
		{
			imageEnvironment = ImageDrariTec.ImageEnvironment.HotAirBalloonsBirds;
			return;
		}
		if (environmentName.Equals("HotAirBalloonsEgo", StringComparison.OrdinalIgnoreCase))
		{
			imageEnvironment = ImageDrariTec.ImageEnvironment.HotAirBalloonsEgo;
			return;
		}
		if (environmentName.Equals("HotAirBalloonsBirdsEgo", StringComparison.OrdinalIgnoreCase))
		{
			imageEnvironment = ImageDrariTec.ImageEnvironment.HotAirBalloonsBirdsEgo;
			return;
		}
		if (environmentName.Equals("Birds", StringComparison.OrdinalIgnoreCase))
		{
			imageEnvironment = ImageDrariTec.ImageEnvironment.Birds;
			return;
		}
		if (environmentName.Equals("Easter", StringComparison.OrdinalIgnoreCase))
		{
			imageEnvironment = ImageDrariTec.ImageEnvironment.Easter;
			return;
		}
		if (environmentName.Equals("Unknown", StringComparison.OrdinalIgnoreCase))
		{
			imageEnvironment = ImageDrariTec.ImageEnvironment.Unknown;
			return;
		}
		if (environmentName.Equals("Egypt", StringComparison.OrdinalIgnoreCase))
		{
			imageEnvironment = ImageDrariTec.ImageEnvironment.Egypt;
			return;
		}
		if (environmentName.Equals("UnderwaterNoAnimals", StringComparison.OrdinalIgnoreCase))
		{
			imageEnvironment = ImageDrariTec.ImageEnvironment.UnderwaterNoAnimals;
			return;
		}
		if (environmentName.Equals("HotAirBalloonsOnlyEgo", StringComparison.OrdinalIgnoreCase))
		{
			imageEnvironment = ImageDrariTec.ImageEnvironment.HotAirBalloonsOnlyEgo;
		}
	}

	/// <summary>
	/// Counts ten formats as mono. These include Regular_mono and Cylinder_mono, which also satisfy
	/// isFlatFormat and isCylinder.
	/// </summary>
	public bool isMonoFormat()
	{
		if (imageFormat == ImageDrariTec.ImageFormat.VR_360_mono)
		{
			return true;
		}
		if (imageFormat == ImageDrariTec.ImageFormat.VR_360_mono_cubemap)
		{
			return true;
		}
		if (imageFormat == ImageDrariTec.ImageFormat.VR_180_mono)
		{
			return true;
		}
		if (imageFormat == ImageDrariTec.ImageFormat.VR_180_mono_fisheye)
		{
			return true;
		}
		if (imageFormat == ImageDrariTec.ImageFormat.VR_360_mono_fisheye_left_right)
		{
			return true;
		}
		if (imageFormat == ImageDrariTec.ImageFormat.VR_360_mono_fisheye_top_down)
		{
			return true;
		}
		if (imageFormat == ImageDrariTec.ImageFormat.VR_360_mono_INSP_left_right)
		{
			return true;
		}
		if (imageFormat == ImageDrariTec.ImageFormat.VR_360_mono_fisheye_two_files)
		{
			return true;
		}
		if (imageFormat == ImageDrariTec.ImageFormat.Regular_mono)
		{
			return true;
		}
		if (imageFormat == ImageDrariTec.ImageFormat.Cylinder_mono)
		{
			return true;
		}
		return false;
	}
}

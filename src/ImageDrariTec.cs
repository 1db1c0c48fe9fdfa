/*
 * Holds one image's assets and display settings as a Unity component: textures, audio clips,
 * playback timing, JPEG size and GPS metadata, and viewing options. SetImageFormat turns a format
 * name into the imageFormat enum, and IsVr180Format reads that same field to tell whether the
 * chosen format is one of the 180-degree layouts. Because both methods share imageFormat,
 * IsVr180Format answers for whatever SetImageFormat, the inspector or other code assigned last.
 */
using System;
using UnityEngine;

public partial class ImageDrariTec : MonoBehaviour
{
	/// <summary>
	/// Returns true for exactly ten enum members, the VR_180 mono, stereo, fisheye, INSP,
	/// VR_DOT_JPG, canon52 and two-files variants; Regular, Cylinder, VR_360 and Unknown all give
	/// false. A new VR_180 member added to the enum returns false here until it is also added to
	/// this chain.
	/// </summary>
	public bool IsVr180Format()
	{
		return this.imageFormat == ImageDrariTec.ImageFormat.VR_180_stereo_left_right || this.imageFormat == ImageDrariTec.ImageFormat.VR_180_stereo_left_right_canon52 || this.imageFormat == ImageDrariTec.ImageFormat.VR_180_stereo_VR_DOT_JPG_left_right || this.imageFormat == ImageDrariTec.ImageFormat.VR_180_mono || this.imageFormat == ImageDrariTec.ImageFormat.VR_180_mono_fisheye || this.imageFormat == ImageDrariTec.ImageFormat.VR_180_stereo_top_down || this.imageFormat == ImageDrariTec.ImageFormat.VR_180_stereo_fisheye_left_right || this.imageFormat == ImageDrariTec.ImageFormat.VR_180_stereo_fisheye_top_down || this.imageFormat == ImageDrariTec.ImageFormat.VR_180_stereo_fisheye_INSP_left_right || this.imageFormat == ImageDrariTec.ImageFormat.VR_180_stereo_fisheye_two_files;
	}

	/// <summary>
	/// Compares the whole name with ordinal, case-insensitive equality, so "vr_360_STEREO_cubemap"
	/// selects VR_360_stereo_cubemap. Because whole strings are compared, "VR_180_mono" cannot
	/// match "VR_180_mono_fisheye", and the order of the checks does not matter. The first match
	/// assigns the field and returns. A null formatName throws, because Equals is called on it.
	/// </summary>
	public void SetImageFormat(string formatName)
	{
		if (formatName.Equals("Regular_mono", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.Regular_mono;
			return;
		}
		if (formatName.Equals("VR_180_mono", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.VR_180_mono;
			return;
		}
		if (formatName.Equals("VR_180_mono_fisheye", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.VR_180_mono_fisheye;
			return;
		}
		if (formatName.Equals("VR_180_stereo_left_right", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.VR_180_stereo_left_right;
			return;
		}
		if (formatName.Equals("VR_180_stereo_top_down", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.VR_180_stereo_top_down;
			return;
		}
		if (formatName.Equals("VR_180_stereo_fisheye_left_right", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.VR_180_stereo_fisheye_left_right;
			return;
		}
		if (formatName.Equals("VR_180_stereo_fisheye_top_down", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.VR_180_stereo_fisheye_top_down;
			return;
		}
		if (formatName.Equals("VR_180_stereo_fisheye_INSP_left_right", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.VR_180_stereo_fisheye_INSP_left_right;
			return;
		}
		if (formatName.Equals("VR_180_stereo_VR_DOT_JPG_left_right", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.VR_180_stereo_VR_DOT_JPG_left_right;
			return;
		}
		if (formatName.Equals("VR_180_stereo_fisheye_two_files", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.VR_180_stereo_fisheye_two_files;
			return;
		}
		if (formatName.Equals("VR_360_mono", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.VR_360_mono;
			return;
		}
		if (formatName.Equals("VR_360_mono_cubemap", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.VR_360_mono_cubemap;
			return;
		}
		if (formatName.Equals("VR_360_mono_fisheye_left_right", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.VR_360_mono_fisheye_left_right;
			return;
		}
		if (formatName.Equals("VR_360_mono_fisheye_top_down", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.VR_360_mono_fisheye_top_down;
			return;
		}
		if (formatName.Equals("VR_360_mono_INSP_left_right", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.VR_360_mono_INSP_left_right;
			return;
		}
		if (formatName.Equals("VR_360_stereo_VR_DOT_JPG_left_right", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.VR_360_stereo_VR_DOT_JPG_left_right;
			return;
		}
		if (formatName.Equals("VR_360_mono_fisheye_two_files", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.VR_360_mono_fisheye_two_files;
			return;
		}
		if (formatName.Equals("VR_360_stereo_left_right", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.VR_360_stereo_left_right;
			return;
		}
		if (formatName.Equals("VR_360_stereo_top_down", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.VR_360_stereo_top_down;
			return;
		}
		if (formatName.Equals("VR_360_stereo_cubemap", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.VR_360_stereo_cubemap;
			return;
		}
		if (formatName.Equals("VR_180_stereo_left_right_canon52", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.VR_180_stereo_left_right_canon52;
			return;
		}
		if (formatName.Equals("Regular_3D", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.Regular_3D;
			return;
		}
		if (formatName.Equals("Regular_3D_half", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.Regular_3D_half;
			return;
		}
		if (formatName.Equals("Cylinder_mono", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.Cylinder_mono;
			return;
		}
		if (formatName.Equals("Cylinder_stereo_left_right", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.Cylinder_stereo_left_right;
			return;
		}
		if (formatName.Equals("Cylinder_stereo_left_right_half", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.Cylinder_stereo_left_right_half;
			return;
		}
		if (formatName.Equals("Cylinder_stereo_top_down", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.Cylinder_stereo_top_down;
			return;
		}
		if (formatName.Equals("Cylinder_stereo_top_down_half", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.Cylinder_stereo_top_down_half;
			return;
		}
		if (formatName.Equals("Regular_3D_top_down", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.Regular_3D_top_down;
			return;
		}
		if (formatName.Equals("Regular_3D_top_down_half", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.Regular_3D_top_down_half;
			return;
		}
		if (formatName.Equals("Regular_3D_anaglyph", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.Regular_3D_anaglyph;
			return;
		}
		// Only the name "Unknown", in any case, resets the field. Any other unmatched text falls
		// through and leaves the previous imageFormat unchanged. For example, "VR_270" after
		// "VR_360_mono" keeps VR_360_mono.
		if (formatName.Equals("Unknown", StringComparison.OrdinalIgnoreCase))
		{
			this.imageFormat = ImageDrariTec.ImageFormat.Unknown;
		}
	}

	public Texture2D image;

	public Texture2D image2;

	public Texture2D imageThumbnail;

	public Texture2D imageThumbnailMedium;

	public Texture2D depthImage;

	public Sprite mapSprite;

	public AudioClip audioBackgroundClip;

	public AudioClip audioVoiceOverClip;

	public bool loopAudioVoiceOver;

	public int delayAudioBackgroundPlaybackMs;

	public int delayAudioVoiceOverPlaybackMs;

	public float autoSwitchToNextImageSeconds;

	/// <summary>
	/// This is a public const, so its value of 3 seconds is compiled into any assembly that reads
	/// it. Changing it means rebuilding those assemblies as well.
	/// </summary>
	public const float minTimeAutoSwitchSeconds = 3f;

	public bool mapProvided;

	/// <summary>
	/// Unity serializes this public enum field. Until the inspector or SetImageFormat sets it, it
	/// holds the enum member whose value is 0.
	/// </summary>
	public ImageDrariTec.ImageFormat imageFormat;

	public ImageDrariTec.ImageFilter imageFilter;

	public ImageDrariTec.ImageEnvironment imageEnvironment;

	/// <summary>
	/// The private search limits give a default page of 100, which lies between the minimum of 60
	/// and the maximum of 300. Keep that ordering if any of the three values change.
	/// </summary>
	private const int MaxSearchResults = 300;

	private const int MinSearchResults = 60;

	private const int DefaultPageSize = 100;

	public bool showCopyright;

	public bool showOnlyYear;

	public bool drariTecInfoHasBeenLoaded;

	public float compassDirection;

	public float startRotationOffsetFor360;

	public ImageDrariTec.BlendMode blendMode;

	public float blendTime;

	public float blendOffset;

	public bool swapLeftRight;

	public bool trimFilenameStart;

	public bool forceKeepRotationOff;

	public bool disableImageSwitchSound;

	public int minimumAgeRequiredToWatch;

	public int internalInt0;

	public int jpegWidth;

	public int jpegHeight;

	public int jpegOriginalWidth;

	public int jpegOriginalHeight;

	/// <summary>
	/// Single-precision floats hold about seven significant digits. A longitude such as 123.456789
	/// therefore keeps only about four decimal places, roughly ten metres of resolution.
	/// </summary>
	public float jpegGPSLatitude;

	public float jpegGPSLongitude;

	public float jpegGPSAltitude;

	public bool jpegFoundXMP;

	public bool jpegHasGAudio;

	public float cinemaWallOffset;

	public bool disabledBackgroundForLowFov;

	public bool forceHighestResolution;

	public bool autoSwitchNextCountdownSet;

	public bool internalIsMPO;

	/// <summary>
	/// The two constants below give the intended range of 50 to 360 degrees for this value. The
	/// field itself is a plain float that accepts any number.
	/// </summary>
	public float cylinderPanoramaHorizontalDegrees;

	/// <summary>
	/// Like minTimeAutoSwitchSeconds, these bounds are public consts baked into callers at compile
	/// time.
	/// </summary>
	public const float minCylinderPanormaDegrees = 50f;

	public const float maxCylinderPanormaDegrees = 360f;

	public ImageDrariTec.ImageRotation imageRotation;

	public bool allowMoreAliasing;

	public bool lowerMusicDuringVoiceover;
}

/*
 * Checks single components built on new GameObjects after Player.Reset. It saves and loads an
 * ImageDrariTec through a .caldeVel file, calls the private quoting helpers of CsvManager through
 * reflection, and lets MetadataInspector read camera fields from an XMP packet in a JPEG that has
 * no EXIF. Temporary files get unique names in the system temp folder and are deleted by the
 * tests.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

public class DrariTecCsvTests
{
    [Theory]
    [InlineData("")]
    [InlineData("de-DE")]
    public void CaldeVelSavedByTheProjectReadsBackWithTheSameImageProperties(string culture)
    {
        Player.Reset();
        CultureInfo saved = CultureInfo.CurrentCulture;
        string file = Path.Combine(Path.GetTempPath(), "ixv-rt-" + Guid.NewGuid() + ".caldeVel");
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo(culture);
            ImageDrariTec a = new GameObject("a").AddComponent<ImageDrariTec>();
            a.imageURL = "/photos/img 1.jpg";
            a.SetImageFormat("VR_180_stereo_left_right");
            a.SetImageEnvironment("HotAirBalloons");
            // The assertion compares this as Color32, so float rounding while the bytes pass
            // through Color cannot fail it.
            a.imageEnvironmentEffectColor = new Color32(51, 102, 153, 255);
            a.audioBackgroundFile = "/audio/music a.mp3";
            a.scaleAudioBackgroundVolume = 0.35f;
            a.loopAudioBackground = false;
            a.audioVoiceOverFile = "/audio/voice b.mp3";
            a.scaleAudioVoiceOverVolume = 0.7f;
            a.loopAudioVoiceOver = true;
            a.gpsLatLongAltitude = new Vector3(52.520008f, 13.404954f, 34.5f);
            a.gpsLongLatAltitude = new Vector3(13.404954f, 52.520008f, 34.5f);
            (a.captureTimeYear, a.captureTimeMonth, a.captureTimeDay) = (2024, 5, 17);
            (a.captureTimeHour, a.captureTimeMinute, a.captureTimeSecond) = (8, 9, 10);
            a.phobiaElements.Add(new GraphicsOption("arachnophobia", "high"));
            // These rectangle values are 1/8, 1/2, 1/4 and 3/8, which floats hold exactly, so the
            // Rect read back can be compared with plain equality.
            a.phobiaElements.Add(new GraphicsOption("trypophobia", 0.125f, 0.5f, 0.25f, 0.375f, false));
            a.Save(file, false);

            ImageDrariTec b = new GameObject("b").AddComponent<ImageDrariTec>();
            b.Load(file);
            Assert.Equal((a.imageFormat, a.imageEnvironment), (b.imageFormat, b.imageEnvironment));
            Assert.Equal((Color32)a.imageEnvironmentEffectColor, (Color32)b.imageEnvironmentEffectColor);
            Assert.Equal((a.audioBackgroundFile, a.scaleAudioBackgroundVolume, a.loopAudioBackground),
                (b.audioBackgroundFile, b.scaleAudioBackgroundVolume, b.loopAudioBackground));
            Assert.Equal((a.audioVoiceOverFile, a.scaleAudioVoiceOverVolume, a.loopAudioVoiceOver),
                (b.audioVoiceOverFile, b.scaleAudioVoiceOverVolume, b.loopAudioVoiceOver));
            Assert.Equal((a.gpsLatLongAltitude, a.gpsLongLatAltitude), (b.gpsLatLongAltitude, b.gpsLongLatAltitude));
            Assert.Equal((2024, 5, 17, 8, 9, 10), (b.captureTimeYear, b.captureTimeMonth, b.captureTimeDay,
                b.captureTimeHour, b.captureTimeMinute, b.captureTimeSecond));
            Assert.Equal(2, b.phobiaElements.Count);
            // The quality name "high" given as a string must come back as the enum value
            // QualityLevel.high.
            Assert.Equal(("arachnophobia", GraphicsOption.QualityLevel.high), (b.phobiaElements[0].Name, b.phobiaElements[0].Quality));
            Assert.Equal(("trypophobia", new Rect(0.125f, 0.5f, 0.25f, 0.375f)), (b.phobiaElements[1].Name, b.phobiaElements[1].ScreenRect));
        }
        finally
        {
            CultureInfo.CurrentCulture = saved;
            File.Delete(file);
        }
    }

    [Fact]
    public void QuotingHelpersWrapAFieldHoldingTheirMarkerAndUnquoteFieldTrims()
    {
        Player.Reset();
        CsvManager csv = new GameObject("csv").AddComponent<CsvManager>();
        // Each helper is a non-public instance method taking one string. If one is renamed,
        // GetMethod returns null and the Invoke throws a NullReferenceException instead of failing
        // an assertion.
        Func<string, string, string> call = (name, field) => (string)typeof(CsvManager)
            .GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(csv, new object[] { field });
        Assert.Equal("\"2024-05-17\"", call("WrapFieldIfContainsDash", "2024-05-17"));
        Assert.Equal("\"4x3\"", call("WrapFieldIfContainsX", "4x3"));
        Assert.Equal("\"Disabled\"", call("WrapFieldIfContainsDisabled", "Disabled"));
        Assert.Equal("\"l1\nl2\"", call("WrapFieldIfContainsSplitMarker", "l1\nl2"));
        // UnquoteField removes the surrounding quotes and trims the spaces inside them; an
        // unquoted field is trimmed the same way.
        Assert.Equal(("x y", "x y"), (call("UnquoteField", "\" x y \""), call("UnquoteField", " x y ")));
    }

    [Fact]
    public void ImageWithoutExifTakesCameraValuesFromXmp()
    {
        Player.Reset();
        string path = Path.Combine(Path.GetTempPath(), "ixv-xmp-" + Guid.NewGuid() + ".jpg");
        string xmp = "<x:xmpmeta xmlns:x=\"adobe:ns:meta/\"><rdf:RDF xmlns:rdf=\"http://www.w3.org/1999/02/22-rdf-syntax-ns#\">"
            + "<rdf:Description rdf:about=\"\" xmlns:tiff=\"http://ns.adobe.com/tiff/1.0/\" xmlns:exif=\"http://ns.adobe.com/exif/1.0/\""
            + " xmlns:exifEX=\"http://cipa.jp/exif/1.0/\" tiff:Make=\"Arashi\" tiff:Model=\"ONE X2\" exifEX:LensModel=\"L1\""
            + " exif:ExposureTime=\"1/100\" exif:FNumber=\"28/10\" exif:FocalLength=\"7/1\">"
            + "<exif:ISOSpeedRatings><rdf:Seq><rdf:li>200</rdf:li></rdf:Seq></exif:ISOSpeedRatings></rdf:Description></rdf:RDF></x:xmpmeta>";
        // XMP travels in a JPEG APP1 segment whose payload is the XMP namespace identifier, a NUL
        // byte, then the packet.
        byte[] app1 = Encoding.UTF8.GetBytes("http://ns.adobe.com/xap/1.0/\0" + xmp);
        byte[] jpeg = new Texture2D(8, 8).EncodeToJPG();
        using (FileStream file = File.Create(path))
        {
            // The first two bytes are the start-of-image marker. The APP1 segment goes right after
            // it, ahead of the rest of the encoded image.
            file.Write(jpeg, 0, 2);
            // The APP1 marker is followed by a big-endian length that counts its own two bytes. A
            // 700-byte payload gives 702, written as 0x02 and 0xBE, so the payload must stay below
            // 65534 bytes.
            file.Write(new byte[] { 0xFF, 0xE1, (byte)((app1.Length + 2) >> 8), (byte)(app1.Length + 2) });
            file.Write(app1);
            file.Write(jpeg, 2, jpeg.Length - 2);
        }
        ImageDrariTec target = new GameObject("image").AddComponent<ImageDrariTec>();
        new GameObject("inspector").AddComponent<MetadataInspector>().LoadMetadataFromPath(path, target, false);
        // The file is deleted before the asserts, so LoadMetadataFromPath must read everything
        // during the call.
        File.Delete(path);
        Assert.Equal(("Arashi", "ONE X2", "L1", "200"), (target.jpegCameraMake, target.jpegCameraModel, target.jpegLensModel, target.jpegISO));
        // FNumber 28/10 must become 2.8, formatted with the current culture like the expected
        // string; FocalLength 7/1 becomes "7 mm", and the exposure time keeps its fraction.
        Assert.Equal(("1/100", $"f/{2.8:F1}", "7 mm"), (target.jpegExposureTime, target.jpegFNumber, target.jpegFocalLength));
    }
}

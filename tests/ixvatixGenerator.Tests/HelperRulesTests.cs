/*
 * These tests check small helpers one rule at a time: natural sorting, colour-space round trips,
 * invariant number parsing that keeps the old value on failure, medium-thumbnail path building and
 * Lanczos texture scaling.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HelperRulesTests
{
    [Fact]
    public void NaturalSortPutsNumbersInNumericOrderIgnoringCase()
    {
        var names = new List<string> { "img10.jpg", "IMG2.jpg", "img1.jpg", "a.jpg", "" };
        names.Sort(NaturalStringComparer.Instance);
        // The empty name sorts first, and IMG2 comes before img10 because digit runs compare as
        // numbers and case is ignored.
        Assert.Equal(new[] { "", "a.jpg", "img1.jpg", "IMG2.jpg", "img10.jpg" }, names);
    }

    [Fact]
    public void ColourConversionsRoundTrip()
    {
        Color c = new Color(0.8f, 0.3f, 0.1f, 0.5f);
        AssertClose(c, new HsvColor(c).ToRgbColorStandard());
        AssertClose(c, new CmykColor(c).ToColor());
        // Lab conversion is allowed a looser tolerance than the other spaces.
        AssertClose(c, new LabColor(c).ToSrgbColor(), 0.01f);
        Color hex = new HexColor(c).GetColorFromHexVariant29();
        // Two hex digits per channel round to steps of 1/255, so one step of error is accepted.
        AssertClose(c, hex, 1f / 255f);
        // Invalid hex digits give black.
        Assert.Equal("000000", new HexColor("zz0000").HexValue);
    }

    [Fact]
    public void ParsersTakeInvariantNumbersAndKeepTheValueOnBadInput()
    {
        float f = 7f;
        Parsers.parseFloat("1.5", ref f, "test");
        Assert.Equal(1.5f, f);
        Parsers.parseFloat("abc", ref f, "test");
        Assert.Equal(1.5f, f);

        Vector3 v = Vector3.zero;
        // "3e2" shows that exponent notation is accepted and gives 300.
        Parsers.parseVector3("1", "-2.5", "3e2", ref v);
        Assert.Equal(new Vector3(1f, -2.5f, 300f), v);
        Parsers.parseVector3("1", "x", "3", ref v);
        // z is still 300, so a bad y stops the whole vector from being updated.
        Assert.Equal(new Vector3(1f, -2.5f, 300f), v);

        int i = 4;
        Parsers.parseInt("12", ref i, false);
        Assert.Equal(12, i);
        // A decimal is not a valid int, so i keeps 12.
        Parsers.parseInt("12.5", ref i, false);
        Assert.Equal(12, i);
        Parsers.ParseIntLogged("-3", ref i, false);
        Assert.Equal(-3, i);
    }

    [Fact]
    public void MediumThumbnailPathOfAWindowsPathLiesInTheThumbMediumFolderAsAJpg()
    {
        // Backslashes become forward slashes, thumbMedium is inserted before the file name, and
        // the extension becomes .jpg.
        Assert.Equal("C:/pics/thumbMedium/a.jpg", AlbumCommon.createStringToThumbnailMedium(@"C:\pics\a.png"));
    }

    [Fact]
    public void LanczosScalerGivesTheNewSizeAndKeepsAFlatColour()
    {
        // An 8 by 6 texture holds 48 pixels; scaling it to 4 by 3 halves each side.
        Texture2D texture = new Texture2D(8, 6);
        Color[] pixels = new Color[48];
        for (int p = 0; p < pixels.Length; p++)
        {
            pixels[p] = new Color(0.2f, 0.4f, 0.6f, 1f);
        }
        texture.SetPixels(pixels);
        TextureScaler.ScaleHighQuality(texture, 4, 3);
        Assert.Equal(4, texture.width);
        Assert.Equal(3, texture.height);
        AssertClose(new Color(0.2f, 0.4f, 0.6f, 1f), texture.GetPixel(2, 1), 0.01f);
    }

    /// <summary>
    /// Every channel, alpha included, must lie within the tolerance, which defaults to 0.001.
    /// </summary>
    private static void AssertClose(Color expected, Color actual, float tolerance = 0.001f)
    {
        Assert.InRange(actual.r, expected.r - tolerance, expected.r + tolerance);
        Assert.InRange(actual.g, expected.g - tolerance, expected.g + tolerance);
        Assert.InRange(actual.b, expected.b - tolerance, expected.b + tolerance);
        Assert.InRange(actual.a, expected.a - tolerance, expected.a + tolerance);
    }
}

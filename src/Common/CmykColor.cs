/*
 * Stores a color as cyan, magenta, yellow and black fractions plus alpha, and converts it to and
 * from Unity's RGB Color.
 */
using UnityEngine;

public class CmykColor
{
    public float Cyan;

    public float Magenta;

    public float Yellow;

    public float Black;

    public float Alpha;

    /// <summary>
    /// Each channel is clamped to 0..1; the four-argument overload below does the same but fixes
    /// Alpha at 1.
    /// </summary>
    public CmykColor( float cyan, float magenta, float yellow, float black, float alpha )
    {
        Cyan = Mathf.Clamp01(cyan);
        Magenta = Mathf.Clamp01(magenta);
        Yellow = Mathf.Clamp01(yellow);
        Black = Mathf.Clamp01(black);
        Alpha = Mathf.Clamp01(alpha);
    }

    public CmykColor()
    {
    }

    public CmykColor( Color color )
    {
        SetFromColor(color);
    }

    public CmykColor( float cyan, float magenta, float yellow, float black )
    {
        Cyan = Mathf.Clamp01(cyan);
        Magenta = Mathf.Clamp01(magenta);
        Yellow = Mathf.Clamp01(yellow);
        Black = Mathf.Clamp01(black);
        Alpha = 1f;
    }

    public Color ToColor()
    {
        // Each RGB channel is the inverse ink times the inverse black, so Cyan 0.5 and Black 0.2
        // give r = 0.5 * 0.8 = 0.4.
        return new Color
        {
            r = ((1f - Cyan) * (1f - Black)),
            g = ((1f - Magenta) * (1f - Black)),
            b = ((1f - Yellow) * (1f - Black)),
            a = Alpha
        };
    }

    public void SetFromColor( Color color )
    {
        float max = Mathf.Max(Mathf.Max(color.r, color.g), color.b);
        Black = 1f - max;

        // Black input would divide by zero, so the inks are zeroed and Black = 1 alone carries it.
        if ( max == 0f )
        {
            Cyan = (Magenta = Yellow = 0f);
        }
        else
        {
            // For r=0.4, g=0.8, b=0.8: max 0.8 gives Black 0.2, Cyan 0.5, Magenta and Yellow 0.
            Cyan = ((max - color.r) / max);
            Magenta = ((max - color.g) / max);
            Yellow = ((max - color.b) / max);
        }

        Alpha = color.a;
    }
}

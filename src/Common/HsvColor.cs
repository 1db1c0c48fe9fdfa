/*
 * Holds a color as hue in degrees, saturation, value and alpha, and converts it to and from a
 * Unity Color. The constructors either copy the components with clamping or derive them from a
 * Color through SetHsvFromRgb.
 */
using UnityEngine;

public class HsvColor
{
	public float Hue;

	public float Saturation;

	public float Value;

	public float Alpha;

	public HsvColor(Color color)
	{
		SetHsvFromRgb(color);
	}

	public HsvColor(float hue, float saturation, float value, float alpha)
	{
		Hue = Mathf.Clamp(hue, 0f, 360f);
		Saturation = Mathf.Clamp01(saturation);
		Value = Mathf.Clamp01(value);
		Alpha = Mathf.Clamp01(alpha);
	}

	public HsvColor()
	{
	}

	public HsvColor(float hue, float saturation, float value)
	{
		Hue = Mathf.Clamp(hue, 0f, 360f);
		Saturation = Mathf.Clamp01(saturation);
		Value = Mathf.Clamp01(value);
		Alpha = 1f;
	}

	public Color ToRgbColorStandard()
	{
		Color result = default(Color);
		result.a = Alpha;
		float num = Value * Saturation;
		// The middle channel, for example hue 90 at full saturation and value gives 1 - |1.5 - 1|
		// = 0.5.
		float num2 = num * (1f - Mathf.Abs(Hue / 60f % 2f - 1f));
		float num3 = Value - num;
		// This writes back to the field, so a 360 hue becomes 0 after conversion.
		if (Hue == 360f)
		{
			Hue = 0f;
		}
		if (Hue < 60f)
		{
			result.r = num;
			result.g = num2;
			result.b = 0f;
		}
		else if (Hue < 120f)
		{
			result.r = num2;
			result.g = num;
			result.b = 0f;
		}
		else if (Hue < 180f)
		{
			result.r = 0f;
			result.g = num;
			result.b = num2;
		}
		else if (Hue < 240f)
		{
			result.r = 0f;
			result.g = num2;
			result.b = num;
		}
		else if (Hue < 300f)
		{
			result.r = num2;
			result.g = 0f;
			result.b = num;
		}
		else if (Hue < 360f)
		{
			result.r = num;
			result.g = 0f;
			result.b = num2;
		}
		// Adding value minus chroma raises all three channels to the colour's brightness.
		result.r += num3;
		result.g += num3;
		result.b += num3;
		return result;
	}

	public void SetHsvFromRgb(Color color)
	{
		float num = Mathf.Min(Mathf.Min(color.r, color.g), color.b);
		float num2 = Mathf.Max(Mathf.Max(color.r, color.g), color.b);
		float num3 = num2 - num;
		if (num3 == 0f)
		{
			Hue = 0f;
		}
		else if (num2 == color.r)
		{
			Hue = (color.g - color.b) / num3 % 6f * 60f;
		}
		else if (num2 == color.g)
		{
			Hue = ((color.b - color.r) / num3 + 2f) * 60f;
		}
		else if (num2 == color.b)
		{
			Hue = ((color.r - color.g) / num3 + 4f) * 60f;
		}
		Hue = Mathf.Repeat(Hue, 360f);
		// Black has no defined saturation, and this branch avoids dividing by zero.
		if (num2 == 0f)
		{
			Saturation = 0f;
		}
		else
		{
			Saturation = num3 / num2;
		}
		Value = num2;
		Alpha = color.a;
	}
}

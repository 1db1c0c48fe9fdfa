/*
 * Converts between Unity Color values, treated as gamma-encoded sRGB, and CIE L*a*b* held in three
 * public fields plus alpha. The Color constructor and SetLabFromSrgb linearize each channel, map
 * it to XYZ and then to L*a*b*. ToSrgbColor runs the chain in reverse and clamps the result to
 * 0..1. Values written straight to the public fields skip the clamping that the numeric
 * constructors apply.
 */
using UnityEngine;

public class LabColor {
 public float Lightness;
 public float GreenRed;
 public float BlueYellow;
 public float Alpha;

 public LabColor(Color color) {
  SetLabFromSrgb(color);
 }

 /// <summary>
 /// Clamps L to 0..100 and both opponent axes to -128..127, and sets alpha to fully opaque.
 /// </summary>
 public LabColor(float Lightness, float GreenRed, float BlueYellow) {
  this.Lightness = Mathf.Clamp(Lightness, 0, 100);
  this.GreenRed = Mathf.Clamp(GreenRed, -128, 127);
  this.BlueYellow = Mathf.Clamp(BlueYellow, -128, 127);
  Alpha = 1;
 }

 /// <summary>
 /// Leaves every field at zero, Alpha included, so the color is black and fully transparent.
 /// </summary>
 public LabColor() {}

 public LabColor(float Lightness, float GreenRed, float BlueYellow, float Alpha) {
  this.Lightness = Mathf.Clamp(Lightness, 0, 100);
  this.GreenRed = Mathf.Clamp(GreenRed, -128, 127);
  this.BlueYellow = Mathf.Clamp(BlueYellow, -128, 127);
  this.Alpha = Mathf.Clamp01(Alpha);
 }

 public Color ToSrgbColor() {
  Matrix4x4 matrix = new Matrix4x4();
  matrix.SetColumn (0, new Vector4(3.2404542f, -0.969266f, 0.0556434f, 0f));
  matrix.SetColumn (1, new Vector4(-1.5371385f, 1.8760108f, -0.2040259f, 0f));
  matrix.SetColumn (2, new Vector4(-0.4985314f, 0.041556f, 1.0572252f, 0f));
  matrix.SetColumn (3, new Vector4(0f, 0f, 0f, 1f));
  float epsilon = 0.008856f, kappa = 903.3f;
  Vector4 v = new Vector4();
  v.w = 1;
  // Rebuilds f(Y), f(X) and f(Z) from L, a and b. For L=100 and a=b=0 all three are 1, which after
  // cubing and white scaling gives pure white.
  v.y = (Lightness + 16) / 116;
  v.z = v.y - BlueYellow / 200;
  v.x = GreenRed / 500 + v.y;
  if (Mathf.Pow(v.x, 3) > epsilon) {
   v.x = Mathf.Pow(v.x, 3);
  } else {
   v.x = (116 * v.x - 16) / kappa;
  }
  // Y tests L against kappa*epsilon, about 8, which is the same as testing the cube of f(Y)
  // against epsilon.
  if (Lightness > kappa * epsilon) {
   v.y = Mathf.Pow((Lightness + 16) / 116, 3);
  } else {
   v.y = Lightness / kappa;
  }
  if (Mathf.Pow(v.z, 3) > epsilon) {
   v.z = Mathf.Pow(v.z, 3);
  } else {
   v.z = (116 * v.z - 16) / kappa;
  }
  v.x = v.x * 0.950456f;
  v.z = v.z * 1.088754f;
  v = matrix * v;
  if (v.x <= 0.0031308f) {
   v.x = 12.92f * v.x;
  } else {
   // 0.4166667 is 1/2.4, the inverse of the exponent SetLabFromSrgb uses to linearize.
   v.x = 1.055f * Mathf.Pow(v.x, 0.4166667f) - 0.055f;
  }
  if (v.y <= 0.0031308f) {
   v.y = 12.92f * v.y;
  } else {
   v.y = 1.055f * Mathf.Pow(v.y, 0.4166667f) - 0.055f;
  }
  if (v.z <= 0.0031308f) {
   v.z = 12.92f * v.z;
  } else {
   v.z = 1.055f * Mathf.Pow(v.z, 0.4166667f) - 0.055f;
  }
  return new Color() {
   r = Mathf.Clamp01(v.x), g = Mathf.Clamp01(v.y), b = Mathf.Clamp01(v.z), a = Alpha
  };
 }

 public void SetLabFromSrgb(Color color) {
  Matrix4x4 matrix = new Matrix4x4();
  matrix.SetColumn (0, new Vector4(0.4124564f, 0.2126729f, 0.0193339f, 0f));
  matrix.SetColumn (1, new Vector4(0.3575761f, 0.7151522f, 0.119192f, 0f));
  matrix.SetColumn (2, new Vector4(0.1804375f, 0.072175f, 0.9503041f, 0f));
  matrix.SetColumn (3, new Vector4(0f, 0f, 0f, 1f));
  float epsilon = 0.008856f, kappa = 903.3f;
  Vector4 v = color;
  if (v.x <= 0.04045f) {
   v.x = v.x / 12.92f;
  } else {
   v.x = Mathf.Pow((v.x + 0.055f) / 1.055f, 2.4f);
  }
  if (v.y <= 0.04045f) {
   v.y = v.y / 12.92f;
  } else {
   v.y = Mathf.Pow((v.y + 0.055f) / 1.055f, 2.4f);
  }
  if (v.z <= 0.04045f) {
   v.z = v.z / 12.92f;
  } else {
   v.z = Mathf.Pow((v.z + 0.055f) / 1.055f, 2.4f);
  }
  v = matrix * v;
  v.x = v.x / 0.950456f;
  v.z = v.z / 1.088754f;
  // At or below epsilon the linear segment replaces the cube root, which rises very steeply near
  // zero.
  if (v.x > epsilon) {
   v.x = Mathf.Pow(v.x, 0.3333333f);
  } else {
   v.x = (kappa * v.x + 16) / 116;
  }
  if (v.y > epsilon) {
   v.y = Mathf.Pow(v.y, 0.3333333f);
  } else {
   v.y = (kappa * v.y + 16) / 116;
  }
  if (v.z > epsilon) {
   v.z = Mathf.Pow(v.z, 0.3333333f);
  } else {
   v.z = (kappa * v.z + 16) / 116;
  }
  Lightness = 116 * v.y - 16;
  GreenRed = 500 * (v.x - v.y);
  BlueYellow = 200 * (v.y - v.z);
  Alpha = color.a;
 }
}

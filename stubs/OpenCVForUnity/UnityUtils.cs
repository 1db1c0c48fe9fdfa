// Stand-in for OpenCVForUnity.UnityUtils: copies an 8-bit RGB(A)/gray Mat into a Texture2D (flipped upright for Unity's bottom-up rows).
using System;
using OpenCVForUnity.CoreModule;
using UnityEngine;

namespace OpenCVForUnity.UnityUtils
{
    public static class Utils
    {
        public static void matToTexture2D(Mat mat, Texture2D texture2D, bool flip = true, int flipCode = 0, bool flipAfter = false, bool updateMipmaps = false, bool makeNoLongerReadable = false)
        {
            if (mat.Cols != texture2D.width || mat.Rows != texture2D.height)
            {
                throw new ArgumentException("The Mat object (" + mat + ") and the Texture2D (" + texture2D.width + "x" + texture2D.height + ") must be the same size.");
            }
            int w = mat.Cols, h = mat.Rows, ch = mat.Channels;
            bool flipRows = flip && flipCode <= 0;
            bool flipCols = flip && flipCode != 0;
            Color32[] pixels = new Color32[w * h];
            for (int y = 0; y < h; y++)
            {
                int sy = flipRows ? h - 1 - y : y;
                for (int x = 0; x < w; x++)
                {
                    int i = (sy * w + (flipCols ? w - 1 - x : x)) * ch;
                    // Any depth or channel count is saturated to bytes here, and two channels are
                    // read as gray. OpenCVForUnity throws unless the Mat is CV_8UC1, CV_8UC3 or
                    // CV_8UC4.
                    byte r = Mat.Saturate(mat[i]);
                    byte g = ch >= 3 ? Mat.Saturate(mat[i + 1]) : r;
                    byte b = ch >= 3 ? Mat.Saturate(mat[i + 2]) : r;
                    byte a = ch == 4 ? Mat.Saturate(mat[i + 3]) : (byte)255;
                    pixels[y * w + x] = new Color32(r, g, b, a);
                }
            }
            texture2D.SetPixels32(pixels);
            texture2D.Apply(updateMipmaps, makeNoLongerReadable);
        }
    }
}

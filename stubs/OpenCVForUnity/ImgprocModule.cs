// Stand-in for OpenCVForUnity.ImgprocModule: resize (area/bilinear), remap (bilinear), cvtColor, threshold and erode on real pixels.
using System;
using System.Threading.Tasks;
using OpenCVForUnity.CoreModule;

namespace OpenCVForUnity.ImgprocModule
{
    public static class Imgproc
    {
        public const int INTER_NEAREST = 0, INTER_LINEAR = 1, INTER_AREA = 3, INTER_LANCZOS4 = 4;
        public const int THRESH_BINARY = 0, THRESH_BINARY_INV = 1, THRESH_TRUNC = 2, THRESH_TOZERO = 3;
        public const int MORPH_RECT = 0;
        public const int COLOR_BGR2RGB = 4, COLOR_BGRA2RGBA = 5;
        public const int COLOR_BGR2GRAY = 6, COLOR_RGB2GRAY = 7, COLOR_GRAY2BGR = 8;

        public static void cvtColor(Mat src, Mat dst, int code)
        {
            Mat r;
            int n = src.Rows * src.Cols;
            if ((code == COLOR_BGR2RGB && src.Channels == 3) || (code == COLOR_BGRA2RGBA && src.Channels == 4))
            {
                r = src.clone();
                for (int p = 0, i = 0; p < n; p++, i += src.Channels)
                {
                    r[i] = src[i + 2];
                    r[i + 2] = src[i];
                }
            }
            else if ((code == COLOR_BGR2GRAY || code == COLOR_RGB2GRAY) && src.Channels >= 3)
            {
                r = new Mat(src.Rows, src.Cols, CvType.makeType(src.Depth, 1));
                int blue = code == COLOR_BGR2GRAY ? 0 : 2;
                for (int p = 0, i = 0; p < n; p++, i += src.Channels)
                {
                    r[p] = 0.114 * src[i + blue] + 0.587 * src[i + 1] + 0.299 * src[i + 2 - blue];
                }
            }
            else if (code == COLOR_GRAY2BGR && src.Channels == 1)
            {
                r = new Mat(src.Rows, src.Cols, CvType.makeType(src.Depth, 3));
                for (int p = 0; p < n; p++)
                {
                    r[p * 3] = r[p * 3 + 1] = r[p * 3 + 2] = src[p];
                }
            }
            else
            {
                // OpenCV supports many more conversion codes, but this stub throws for every code
                // and channel count not handled above.
                throw new ArgumentException("cvtColor: code " + code + " is not supported for " + src);
            }
            dst.Assign(r);
        }

        public static double threshold(Mat src, Mat dst, double thresh, double maxval, int type)
        {
            Mat r = new Mat(src.Rows, src.Cols, src.type());
            Mat.Blocks(src.Length, (from, to) =>
            {
                for (int i = from; i < to; i++)
                {
                    double v = src[i];
                    bool above = v > thresh;
                    // Masking with 7 drops the THRESH_OTSU and THRESH_TRIANGLE bits, so no
                    // threshold is computed here and thresh is returned unchanged. OpenCV computes
                    // the threshold from the histogram and returns that value.
                    switch (type & 7)
                    {
                        case THRESH_BINARY: r[i] = above ? maxval : 0; break;
                        case THRESH_BINARY_INV: r[i] = above ? 0 : maxval; break;
                        case THRESH_TRUNC: r[i] = above ? thresh : v; break;
                        case THRESH_TOZERO: r[i] = above ? v : 0; break;
                        default: r[i] = above ? 0 : v; break;
                    }
                }
            });
            dst.Assign(r);
            return thresh;
        }

        // the structuring element is a rectangle of ones (MORPH_RECT)
        public static Mat getStructuringElement(int shape, Size ksize)
        {
            // shape is ignored, so MORPH_CROSS or MORPH_ELLIPSE also give a full rectangle of ones
            // here. OpenCV builds a cross or an ellipse for those shapes.
            return Mat.ones(ksize, CvType.CV_8U);
        }

        // minimum over the kernel's rectangle (anchor at its centre); pixels outside the image are left out, as OpenCV does
        public static void erode(Mat src, Mat dst, Mat kernel)
        {
            // Only the kernel's size is used and its values are ignored. OpenCV takes the minimum
            // only where the kernel is nonzero.
            int kw = Math.Max(1, kernel.Cols), kh = Math.Max(1, kernel.Rows);
            Mat horizontal = MinPass(src, kw, true);
            dst.Assign(MinPass(horizontal, kh, false));
        }

        private static Mat MinPass(Mat src, int k, bool alongRow)
        {
            Mat r = new Mat(src.Rows, src.Cols, src.type());
            int ch = src.Channels, anchor = k / 2;
            int len = alongRow ? src.Cols : src.Rows;
            int lines = alongRow ? src.Rows : src.Cols;
            int step = alongRow ? ch : src.Cols * ch;
            Parallel.For(0, lines, line =>
            {
                int start = alongRow ? line * src.Cols * ch : line * ch;
                for (int c = 0; c < ch; c++)
                {
                    for (int p = 0; p < len; p++)
                    {
                        double m = double.MaxValue;
                        int from = Math.Max(0, p - anchor), to = Math.Min(len - 1, p - anchor + k - 1);
                        for (int q = from; q <= to; q++)
                        {
                            m = Math.Min(m, src[start + q * step + c]);
                        }
                        r[start + p * step + c] = m;
                    }
                }
            });
            return r;
        }

        // INTER_AREA averages the covered source area when shrinking; the other modes interpolate bilinearly
        public static void resize(Mat src, Mat dst, Size dsize, double fx = 0, double fy = 0, int interpolation = INTER_LINEAR)
        {
            int dw = dsize != null && dsize.width > 0 ? (int)dsize.width : (int)Math.Round(src.Cols * fx);
            int dh = dsize != null && dsize.height > 0 ? (int)dsize.height : (int)Math.Round(src.Rows * fy);
            int ch = src.Channels;
            var wx = Weights(src.Cols, dw, interpolation);
            var wy = Weights(src.Rows, dh, interpolation);
            float[] tmp = new float[src.Rows * dw * ch];
            Parallel.For(0, src.Rows, y =>
            {
                for (int x = 0; x < dw; x++)
                {
                    for (int c = 0; c < ch; c++)
                    {
                        double sum = 0;
                        foreach (var (index, weight) in wx[x])
                        {
                            sum += weight * src[(y * src.Cols + index) * ch + c];
                        }
                        tmp[(y * dw + x) * ch + c] = (float)sum;
                    }
                }
            });
            Mat r = new Mat(dh, dw, src.type());
            Parallel.For(0, dh, y =>
            {
                for (int x = 0; x < dw; x++)
                {
                    for (int c = 0; c < ch; c++)
                    {
                        double sum = 0;
                        foreach (var (index, weight) in wy[y])
                        {
                            sum += weight * tmp[(index * dw + x) * ch + c];
                        }
                        r[(y * dw + x) * ch + c] = sum;
                    }
                }
            });
            dst.Assign(r);
        }

        private static (int, double)[][] Weights(int srcLen, int dstLen, int interpolation)
        {
            var table = new (int, double)[dstLen][];
            double scale = (double)srcLen / dstLen;
            for (int i = 0; i < dstLen; i++)
            {
                if (interpolation == INTER_AREA && scale > 1)
                {
                    double from = i * scale, to = Math.Min(srcLen, (i + 1) * scale);
                    int first = (int)Math.Floor(from), last = Math.Min(srcLen - 1, (int)Math.Ceiling(to) - 1);
                    table[i] = new (int, double)[last - first + 1];
                    for (int j = first; j <= last; j++)
                    {
                        table[i][j - first] = (j, (Math.Min(to, j + 1) - Math.Max(from, j)) / (to - from));
                    }
                }
                else if (interpolation == INTER_NEAREST)
                {
                    table[i] = new[] { (Math.Min(srcLen - 1, (int)Math.Floor(i * scale)), 1.0) };
                }
                else
                {
                    double s = Math.Max(0, Math.Min(srcLen - 1, (i + 0.5) * scale - 0.5));
                    int j0 = (int)Math.Floor(s);
                    int j1 = Math.Min(srcLen - 1, j0 + 1);
                    double f = s - j0;
                    table[i] = new[] { (j0, 1 - f), (j1, f) };
                }
            }
            return table;
        }

        // dst(y, x) = src(map2(y, x), map1(y, x)), bilinear (nearest for INTER_NEAREST); BORDER_CONSTANT gives borderValue outside
        public static void remap(Mat src, Mat dst, Mat map1, Mat map2, int interpolation, int borderMode, Scalar borderValue)
        {
            int ch = src.Channels, w = src.Cols, h = src.Rows;
            Mat r = new Mat(map1.Rows, map1.Cols, src.type());
            Parallel.For(0, map1.Rows, y =>
            {
                double[] acc = new double[ch];
                for (int x = 0; x < map1.Cols; x++)
                {
                    int m = y * map1.Cols + x;
                    // map1 and map2 are read as separate one-channel x and y maps. OpenCV also
                    // accepts a two-channel map1 with an empty map2, or fixed-point maps, which
                    // this stub does not handle.
                    double sx = map1[m], sy = map2[m];
                    Array.Clear(acc);
                    if (interpolation == INTER_NEAREST)
                    {
                        AddPixel(src, (int)Math.Round(sx), (int)Math.Round(sy), 1, acc, borderMode, borderValue);
                    }
                    else
                    {
                        int x0 = (int)Math.Floor(sx), y0 = (int)Math.Floor(sy);
                        double fx = sx - x0, fy = sy - y0;
                        AddPixel(src, x0, y0, (1 - fx) * (1 - fy), acc, borderMode, borderValue);
                        AddPixel(src, x0 + 1, y0, fx * (1 - fy), acc, borderMode, borderValue);
                        AddPixel(src, x0, y0 + 1, (1 - fx) * fy, acc, borderMode, borderValue);
                        AddPixel(src, x0 + 1, y0 + 1, fx * fy, acc, borderMode, borderValue);
                    }
                    for (int c = 0; c < ch; c++)
                    {
                        r[m * ch + c] = acc[c];
                    }
                }
            });
            dst.Assign(r);
        }

        private static void AddPixel(Mat src, int x, int y, double weight, double[] acc, int borderMode, Scalar borderValue)
        {
            if (weight == 0)
            {
                return;
            }
            bool outside = x < 0 || y < 0 || x >= src.Cols || y >= src.Rows;
            if (outside && borderMode == Core.BORDER_CONSTANT)
            {
                for (int c = 0; c < acc.Length; c++)
                {
                    acc[c] += weight * borderValue.val[Math.Min(c, 3)];
                }
                return;
            }
            // Any border mode other than BORDER_CONSTANT clamps to the nearest edge pixel here, as
            // BORDER_REPLICATE does. OpenCV reflects or wraps for BORDER_REFLECT,
            // BORDER_REFLECT_101 and BORDER_WRAP, and leaves the destination pixel unchanged for
            // BORDER_TRANSPARENT.
            x = Math.Clamp(x, 0, src.Cols - 1);
            y = Math.Clamp(y, 0, src.Rows - 1);
            int i = (y * src.Cols + x) * acc.Length;
            for (int c = 0; c < acc.Length; c++)
            {
                acc[c] += weight * src[i + c];
            }
        }
    }
}

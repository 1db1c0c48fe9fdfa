// Stand-in for OpenCVForUnity.CoreModule: Mat with real 8-bit or float pixels (interleaved channels, BGR like OpenCV) and the element-wise Core operations.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace OpenCVForUnity.CoreModule
{
    public static class CvType
    {
        public const int CV_8U = 0, CV_32F = 5;
        public const int CV_8UC3 = 16;
        public const int CV_32FC3 = 21;

        public static int makeType(int depth, int channels)
        {
            return (depth & 7) + ((channels - 1) << 3);
        }

        public static int depth(int type)
        {
            return type & 7;
        }

        public static int channels(int type)
        {
            return (type >> 3) + 1;
        }
    }

    public class Scalar
    {
        public double[] val = new double[4];

        public Scalar(double v0, double v1 = 0, double v2 = 0, double v3 = 0)
        {
            val = new[] { v0, v1, v2, v3 };
        }
    }

    public class Size
    {
        public double width;
        public double height;

        public Size()
        {
        }

        public Size(double width, double height)
        {
            this.width = width;
            this.height = height;
        }

        public override string ToString()
        {
            return width + "x" + height;
        }
    }

    /// <summary>
    /// This stub's Point holds no coordinates, unlike OpenCV's Point, which has x and y. Rect below
    /// is likewise empty, where OpenCV's has x, y, width and height.
    /// </summary>
    public class Point
    {
        public Point()
        {
        }
    }

    public class Rect
    {
        public Rect()
        {
        }
    }

    public class Mat : IDisposable
    {
        internal int Rows, Cols, Channels = 1, Depth;
        internal byte[] B;
        internal float[] F;

        public Mat()
        {
        }

        public Mat(int rows, int cols, int type)
        {
            Create(rows, cols, type);
        }

        public Mat(int rows, int cols, int type, Scalar s) : this(rows, cols, type)
        {
            setTo(s);
        }

        internal int Length
        {
            get { return Rows * Cols * Channels; }
        }

        internal double this[int i]
        {
            get { return B != null ? B[i] : F[i]; }
            set
            {
                if (B != null)
                {
                    B[i] = Saturate(value);
                }
                else
                {
                    F[i] = (float)value;
                }
            }
        }

        internal static byte Saturate(double v)
        {
            if (double.IsNaN(v) || v <= 0)
            {
                return 0;
            }
            return v >= 255 ? (byte)255 : (byte)Math.Round(v, MidpointRounding.ToEven);
        }

        // runs body(from, to) over [0, n) in parallel blocks
        internal static void Blocks(int n, Action<int, int> body)
        {
            const int block = 1 << 16;
            Parallel.For(0, (n + block - 1) / block, b => body(b * block, Math.Min(n, (b + 1) * block)));
        }

        internal void Create(int rows, int cols, int type)
        {
            Rows = rows;
            Cols = cols;
            Channels = CvType.channels(type);
            Depth = CvType.depth(type);
            // Every depth other than CV_8U is stored as 32-bit float here, so a CV_16U or CV_64F
            // Mat holds floats, while OpenCV keeps each depth's own element type. New pixels also
            // start at zero, whereas OpenCV leaves newly allocated data uninitialised.
            B = Depth == CvType.CV_8U ? new byte[rows * cols * Channels] : null;
            F = Depth == CvType.CV_8U ? null : new float[rows * cols * Channels];
        }

        // takes over the pixels of another Mat (OpenCV writes results into the destination header)
        internal void Assign(Mat other)
        {
            Rows = other.Rows;
            Cols = other.Cols;
            Channels = other.Channels;
            Depth = other.Depth;
            B = other.B;
            F = other.F;
        }

        public int rows()
        {
            return Rows;
        }

        public int cols()
        {
            return Cols;
        }

        public int width()
        {
            return Cols;
        }

        public int height()
        {
            return Rows;
        }

        public int type()
        {
            return CvType.makeType(Depth, Channels);
        }

        public Size size()
        {
            return new Size(Cols, Rows);
        }

        public bool empty()
        {
            return Rows == 0 || Cols == 0 || (B == null && F == null);
        }

        public void release()
        {
            Rows = 0;
            Cols = 0;
            B = null;
            F = null;
        }

        public void Dispose()
        {
            release();
        }

        public Mat clone()
        {
            Mat m = new Mat();
            m.Assign(this);
            m.B = B == null ? null : (byte[])B.Clone();
            m.F = F == null ? null : (float[])F.Clone();
            return m;
        }

        public Mat setTo(Scalar s)
        {
            for (int i = 0; i < Length; i++)
            {
                this[i] = s.val[Math.Min(i % Channels, 3)];
            }
            return this;
        }

        public void convertTo(Mat dst, int rtype, double alpha = 1, double beta = 0)
        {
            Mat r = new Mat(Rows, Cols, CvType.makeType(CvType.depth(rtype), Channels));
            Blocks(Length, (from, to) =>
            {
                for (int i = from; i < to; i++)
                {
                    r[i] = this[i] * alpha + beta;
                }
            });
            dst.Assign(r);
        }

        public double[] get(int row, int col)
        {
            if (row < 0 || col < 0 || row >= Rows || col >= Cols)
            {
                return null;
            }
            double[] v = new double[Channels];
            int i = (row * Cols + col) * Channels;
            for (int k = 0; k < Channels; k++)
            {
                v[k] = this[i + k];
            }
            return v;
        }

        public int put(int row, int col, params double[] data)
        {
            int i = (row * Cols + col) * Channels;
            int n = Math.Min(data.Length, Length - i);
            for (int k = 0; k < n; k++)
            {
                this[i + k] = data[k];
            }
            return n;
        }

        public static Mat ones(Size size, int type)
        {
            return ones((int)size.height, (int)size.width, type);
        }

        public static Mat ones(int rows, int cols, int type)
        {
            return new Mat(rows, cols, type, new Scalar(1));
        }

        public override string ToString()
        {
            // The text gives only size and type, and any depth other than 8U prints as 32F.
            // OpenCV's Mat.toString also lists the continuity, submatrix, native object and data
            // address fields.
            return "Mat [ " + Rows + "*" + Cols + "*CV_" + (Depth == 0 ? "8U" : "32F") + "C" + Channels + " ]";
        }
    }

    public static class Core
    {
        public const int BORDER_CONSTANT = 0;

        public static void add(Mat src1, Mat src2, Mat dst)
        {
            Apply(src1, src2, null, dst, (a, b) => a + b);
        }

        public static void subtract(Mat src1, Mat src2, Mat dst)
        {
            Apply(src1, src2, null, dst, (a, b) => a - b);
        }

        public static void multiply(Mat src1, Scalar src2, Mat dst)
        {
            Apply(src1, null, src2, dst, (a, b) => a * b);
        }

        public static void divide(Mat src1, Scalar src2, Mat dst)
        {
            Apply(src1, null, src2, dst, (a, b) => b == 0 ? 0 : a / b);
        }

        // one result element per element of src1; the second operand is a Mat of the same size or a Scalar per channel
        private static void Apply(Mat a, Mat b, Scalar s, Mat dst, Func<double, double, double> op)
        {
            if (b != null && (b.Rows != a.Rows || b.Cols != a.Cols || b.Channels != a.Channels))
            {
                throw new ArgumentException("Core: operands differ in size or channels (" + a + ", " + b + ")");
            }
            Mat r = new Mat(a.Rows, a.Cols, a.type());
            int ch = a.Channels;
            Mat.Blocks(a.Length, (from, to) =>
            {
                for (int i = from; i < to; i++)
                {
                    r[i] = op(a[i], b != null ? b[i] : s.val[Math.Min(i % ch, 3)]);
                }
            });
            dst.Assign(r);
        }

        public static void split(Mat m, List<Mat> mv)
        {
            mv.Clear();
            for (int k = 0; k < m.Channels; k++)
            {
                Mat c = new Mat(m.Rows, m.Cols, CvType.makeType(m.Depth, 1));
                int channel = k;
                Mat.Blocks(c.Length, (from, to) =>
                {
                    for (int i = from; i < to; i++)
                    {
                        c[i] = m[i * m.Channels + channel];
                    }
                });
                mv.Add(c);
            }
        }
    }
}

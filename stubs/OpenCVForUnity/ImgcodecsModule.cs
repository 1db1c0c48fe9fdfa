// Stand-in for OpenCVForUnity.ImgcodecsModule: imread/imwrite through StbImageSharp/StbImageWriteSharp (BGR order, EXIF orientation, reduced reads) and PFM float maps.
using System;
using System.Buffers.Binary;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using OpenCVForUnity.CoreModule;
using OpenCVForUnity.ImgprocModule;

namespace OpenCVForUnity.ImgcodecsModule
{
    public static class Imgcodecs
    {
        public const int IMREAD_COLOR = 1, IMREAD_ANYDEPTH = 2, IMREAD_ANYCOLOR = 4;
        public const int IMREAD_REDUCED_COLOR_2 = 17;
        public const int IMREAD_REDUCED_COLOR_4 = 33, IMREAD_REDUCED_COLOR_8 = 65;
        public const int IMREAD_IGNORE_ORIENTATION = 128;

        public static Mat imread(string filename)
        {
            return imread(filename, IMREAD_COLOR);
        }

        // an unreadable or missing file gives an empty Mat, as in OpenCV
        public static Mat imread(string filename, int flags)
        {
            try
            {
                if (!File.Exists(filename))
                {
                    return new Mat();
                }
                byte[] bytes = File.ReadAllBytes(filename);
                bool unchanged = flags < 0;
                Mat m = bytes.Length > 2 && bytes[0] == 'P' && (bytes[1] == 'F' || bytes[1] == 'f') ? ReadPfm(bytes) : ReadStb(bytes, flags);
                if (unchanged)
                {
                    return m;
                }
                if ((flags & IMREAD_ANYDEPTH) == 0 && m.Depth != CvType.CV_8U)
                {
                    m.convertTo(m, CvType.CV_8U, 255);
                }
                bool gray = (flags & (IMREAD_COLOR | IMREAD_ANYCOLOR)) == 0;
                if (gray && m.Channels >= 3)
                {
                    Imgproc.cvtColor(m, m, Imgproc.COLOR_BGR2GRAY);
                }
                else if ((flags & IMREAD_COLOR) != 0 && m.Channels == 1)
                {
                    Imgproc.cvtColor(m, m, Imgproc.COLOR_GRAY2BGR);
                }
                // Reduced reads decode at full size and then shrink with INTER_AREA, while OpenCV
                // scales JPEGs inside the decoder, so reduced JPEG pixels can differ slightly from
                // OpenCV's.
                int factor = (flags & 64) != 0 ? 8 : (flags & 32) != 0 ? 4 : (flags & 16) != 0 ? 2 : 1;
                if (factor > 1)
                {
                    Size size = new Size((m.Cols + factor - 1) / factor, (m.Rows + factor - 1) / factor);
                    Imgproc.resize(m, m, size, 0, 0, Imgproc.INTER_AREA);
                }
                if ((flags & IMREAD_IGNORE_ORIENTATION) == 0)
                {
                    m = Orient(m, ExifOrientation(filename));
                }
                return m;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("imread " + filename + ": " + e.Message);
                return new Mat();
            }
        }

        /// <summary>
        /// stb_image decodes to 8 bits per channel, so a 16-bit PNG comes out CV_8U even with
        /// IMREAD_ANYDEPTH or a negative flag, where OpenCV returns CV_16U. It also reads no TIFF
        /// or WebP, so such files end in the catch of imread and give an empty Mat, unlike OpenCV,
        /// which decodes them.
        /// </summary>
        private static Mat ReadStb(byte[] bytes, int flags)
        {
            StbImageSharp.ImageResult image;
            if (flags < 0)
            {
                image = StbImageSharp.ImageResult.FromMemory(bytes, StbImageSharp.ColorComponents.Default);
                if (image.Comp == StbImageSharp.ColorComponents.GreyAlpha)
                {
                    image = StbImageSharp.ImageResult.FromMemory(bytes, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                }
            }
            else
            {
                StbImageSharp.ImageInfo? info = StbImageSharp.ImageInfo.FromStream(new MemoryStream(bytes));
                bool sourceGray = info.HasValue && (info.Value.ColorComponents == StbImageSharp.ColorComponents.Grey || info.Value.ColorComponents == StbImageSharp.ColorComponents.GreyAlpha);
                bool gray = (flags & IMREAD_COLOR) == 0 && ((flags & IMREAD_ANYCOLOR) == 0 || sourceGray);
                image = StbImageSharp.ImageResult.FromMemory(bytes, gray ? StbImageSharp.ColorComponents.Grey : StbImageSharp.ColorComponents.RedGreenBlue);
            }
            int ch = (int)image.Comp;
            Mat m = new Mat(image.Height, image.Width, CvType.makeType(CvType.CV_8U, ch));
            Buffer.BlockCopy(image.Data, 0, m.B, 0, m.B.Length);
            if (ch >= 3)
            {
                Imgproc.cvtColor(m, m, ch == 3 ? Imgproc.COLOR_BGR2RGB : Imgproc.COLOR_BGRA2RGBA);
            }
            return m;
        }

        // PFM: "PF" (RGB) or "Pf" (gray), width height, scale (negative = little endian), float rows from bottom to top
        private static Mat ReadPfm(byte[] bytes)
        {
            string[] header = new string[4];
            int pos = 0;
            for (int t = 0; t < 4; t++)
            {
                while (char.IsWhiteSpace((char)bytes[pos]))
                {
                    pos++;
                }
                int start = pos;
                while (!char.IsWhiteSpace((char)bytes[pos]))
                {
                    pos++;
                }
                header[t] = Encoding.ASCII.GetString(bytes, start, pos - start);
            }
            pos++;
            int ch = header[0] == "PF" ? 3 : 1;
            int w = int.Parse(header[1], CultureInfo.InvariantCulture);
            int h = int.Parse(header[2], CultureInfo.InvariantCulture);
            bool little = double.Parse(header[3], CultureInfo.InvariantCulture) < 0;
            Mat m = new Mat(h, w, CvType.makeType(CvType.CV_32F, ch));
            int rowLen = w * ch;
            for (int y = 0; y < h; y++)
            {
                for (int i = 0; i < rowLen; i++)
                {
                    var span = bytes.AsSpan(pos + ((h - 1 - y) * rowLen + i) * 4, 4);
                    m.F[y * rowLen + i] = little ? BinaryPrimitives.ReadSingleLittleEndian(span) : BinaryPrimitives.ReadSingleBigEndian(span);
                }
            }
            if (ch == 3)
            {
                Imgproc.cvtColor(m, m, Imgproc.COLOR_BGR2RGB);
            }
            return m;
        }

        private static int ExifOrientation(string filename)
        {
            try
            {
                var ifd0 = MetadataExtractor.ImageMetadataReader.ReadMetadata(filename).OfType<MetadataExtractor.Formats.Exif.ExifIfd0Directory>().FirstOrDefault();
                if (ifd0 != null && MetadataExtractor.DirectoryExtensions.TryGetInt32(ifd0, MetadataExtractor.Formats.Exif.ExifDirectoryBase.TagOrientation, out int orientation))
                {
                    return orientation;
                }
            }
            catch (Exception)
            {
            }
            return 1;
        }

        // turns the pixels upright according to the EXIF orientation (2..8)
        private static Mat Orient(Mat m, int o)
        {
            if (o < 2 || o > 8)
            {
                return m;
            }
            int h = m.Rows, w = m.Cols, ch = m.Channels;
            Mat r = o >= 5 ? new Mat(w, h, m.type()) : new Mat(h, w, m.type());
            for (int y = 0; y < r.Rows; y++)
            {
                for (int x = 0; x < r.Cols; x++)
                {
                    int sy, sx;
                    switch (o)
                    {
                        case 2: sy = y; sx = w - 1 - x; break;
                        case 3: sy = h - 1 - y; sx = w - 1 - x; break;
                        case 4: sy = h - 1 - y; sx = x; break;
                        case 5: sy = x; sx = y; break;
                        case 6: sy = h - 1 - x; sx = y; break;
                        case 7: sy = h - 1 - x; sx = w - 1 - y; break;
                        default: sy = x; sx = w - 1 - y; break;
                    }
                    for (int c = 0; c < ch; c++)
                    {
                        r[(y * r.Cols + x) * ch + c] = m[(sy * w + sx) * ch + c];
                    }
                }
            }
            return r;
        }

        // writes by extension: .jpg/.jpeg (quality 95), .png, .bmp, .tga, .pfm; the Mat is BGR(A) or gray
        public static bool imwrite(string filename, Mat img)
        {
            try
            {
                if (img == null || img.empty())
                {
                    return false;
                }
                string ext = Path.GetExtension(filename).ToLowerInvariant();
                if (!new[] { ".jpg", ".jpeg", ".jpe", ".png", ".bmp", ".tga", ".pfm" }.Contains(ext))
                {
                    throw new ArgumentException("no writer for extension " + ext);
                }
                using (FileStream fs = File.Create(filename))
                {
                    if (ext == ".pfm")
                    {
                        WritePfm(fs, img);
                        return true;
                    }
                    Mat m = img;
                    if (m.Depth != CvType.CV_8U)
                    {
                        m = new Mat();
                        img.convertTo(m, CvType.CV_8U);
                    }
                    if (m.Channels >= 3)
                    {
                        Mat rgb = new Mat();
                        Imgproc.cvtColor(m, rgb, m.Channels == 3 ? Imgproc.COLOR_BGR2RGB : Imgproc.COLOR_BGRA2RGBA);
                        m = rgb;
                    }
                    var comps = (StbImageWriteSharp.ColorComponents)m.Channels;
                    var writer = new StbImageWriteSharp.ImageWriter();
                    switch (ext)
                    {
                        case ".jpg":
                        case ".jpeg":
                        case ".jpe":
                            writer.WriteJpg(m.B, m.Cols, m.Rows, comps, fs, 95);
                            break;
                        case ".png":
                            writer.WritePng(m.B, m.Cols, m.Rows, comps, fs);
                            break;
                        case ".bmp":
                            writer.WriteBmp(m.B, m.Cols, m.Rows, comps, fs);
                            break;
                        default:
                            writer.WriteTga(m.B, m.Cols, m.Rows, comps, fs);
                            break;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("imwrite " + filename + ": " + e.Message);
                return false;
            }
        }

        private static void WritePfm(Stream stream, Mat img)
        {
            Mat m = img;
            if (m.Channels == 3)
            {
                m = new Mat();
                Imgproc.cvtColor(img, m, Imgproc.COLOR_BGR2RGB);
            }
            byte[] header = Encoding.ASCII.GetBytes((m.Channels == 3 ? "PF" : "Pf") + "\n" + m.Cols + " " + m.Rows + "\n-1.0\n");
            stream.Write(header, 0, header.Length);
            int rowLen = m.Cols * m.Channels;
            byte[] row = new byte[rowLen * 4];
            for (int y = m.Rows - 1; y >= 0; y--)
            {
                for (int i = 0; i < rowLen; i++)
                {
                    BinaryPrimitives.WriteSingleLittleEndian(row.AsSpan(i * 4), (float)m[y * rowLen + i]);
                }
                stream.Write(row, 0, row.Length);
            }
        }
    }
}

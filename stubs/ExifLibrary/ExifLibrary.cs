// Stand-in for ExifLibrary: reads EXIF through MetadataExtractor and saves a JPEG with a new APP1 Exif segment (IFD0, Exif and GPS IFDs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using MetadataExtractor.Formats.Exif;

namespace ExifLibrary
{
    public enum IFD
    {
        Unknown = 0,
        Zeroth = 100000,
        EXIF = 200000,
        GPS = 300000,
        Interop = 400000
    }

    // value = IFD + TIFF tag id, as in ExifLibrary
    public enum ExifTag
    {
        Make = IFD.Zeroth + 271,
        Model = IFD.Zeroth + 272,
        Software = IFD.Zeroth + 305,
        DateTime = IFD.Zeroth + 306,
        ExposureTime = IFD.EXIF + 33434,
        FNumber = IFD.EXIF + 33437,
        ExposureProgram = IFD.EXIF + 34850,
        ISOSpeedRatings = IFD.EXIF + 34855,
        ExifVersion = IFD.EXIF + 36864,
        DateTimeOriginal = IFD.EXIF + 36867,
        DateTimeDigitized = IFD.EXIF + 36868,
        ShutterSpeedValue = IFD.EXIF + 37377,
        ApertureValue = IFD.EXIF + 37378,
        BrightnessValue = IFD.EXIF + 37379,
        ExposureBiasValue = IFD.EXIF + 37380,
        MeteringMode = IFD.EXIF + 37383,
        Flash = IFD.EXIF + 37385,
        FocalLength = IFD.EXIF + 37386,
        ExposureMode = IFD.EXIF + 41986,
        WhiteBalance = IFD.EXIF + 41987,
        BodySerialNumber = IFD.EXIF + 42033,
        LensModel = IFD.EXIF + 42036,
        LensSerialNumber = IFD.EXIF + 42037,
        GPSLatitudeRef = IFD.GPS + 1,
        GPSLatitude = IFD.GPS + 2,
        GPSLongitudeRef = IFD.GPS + 3,
        GPSLongitude = IFD.GPS + 4
    }

    public enum GPSLatitudeRef : byte
    {
        North = (byte)'N',
        South = (byte)'S'
    }

    public enum GPSLongitudeRef : byte
    {
        East = (byte)'E',
        West = (byte)'W'
    }

    /// <summary>
    /// This enum is empty in this stub, while ExifLibrary's GPSAltitudeRef defines AboveSeaLevel
    /// and BelowSeaLevel, so the altitude-reference byte read below is cast to an unnamed value and
    /// written back as that byte.
    /// </summary>
    public enum GPSAltitudeRef : byte
    {
    }

    public static class MathEx
    {
        public struct UFraction32
        {
            public uint Numerator;
            public uint Denominator;

            public UFraction32(uint numerator, uint denominator)
            {
                Numerator = numerator;
                Denominator = denominator;
            }

            public UFraction32(double value)
            {
                (long n, long d) = Approximate(Math.Max(0, value), uint.MaxValue);
                Numerator = (uint)n;
                Denominator = (uint)d;
            }

            public override string ToString()
            {
                return Numerator + "/" + Denominator;
            }
        }

        public struct Fraction32
        {
            public int Numerator;
            public int Denominator;

            public Fraction32(int numerator, int denominator)
            {
                Numerator = numerator;
                Denominator = denominator;
            }

            public override string ToString()
            {
                return Numerator + "/" + Denominator;
            }
        }

        // smallest power-of-ten denominator that gives the value to 1e-6, reduced
        internal static (long, long) Approximate(double value, long max)
        {
            long d = 1;
            while (Math.Abs(value * d - Math.Round(value * d)) > 1e-6 * d && d < 1000000 && value * d * 10 < max)
            {
                d *= 10;
            }
            long n = (long)Math.Min(max, Math.Round(value * d));
            long a = n, b = d;
            while (b != 0)
            {
                (a, b) = (b, a % b);
            }
            return a == 0 ? (0, 1) : (n / a, d / a);
        }
    }

    public class ExifProperty
    {
        public ExifProperty(ExifTag tag, object value)
        {
            Tag = tag;
            Value = value;
        }

        public ExifTag Tag { get; }

        public IFD IFD
        {
            get { return (IFD)((int)Tag / 100000 * 100000); }
        }

        public object Value { get; set; }

        public override string ToString()
        {
            return Value is Array a ? string.Join(" ", a.Cast<object>()) : Convert.ToString(Value, CultureInfo.InvariantCulture);
        }
    }

    public class ExifURational : ExifProperty
    {
        public ExifURational(ExifTag tag, MathEx.UFraction32 value) : base(tag, value)
        {
        }
    }

    public class ExifURationalArray : ExifProperty
    {
        public ExifURationalArray(ExifTag tag, MathEx.UFraction32[] value) : base(tag, value)
        {
        }
    }

    public class ExifPropertyCollection<T> : IEnumerable<T> where T : ExifProperty
    {
        private readonly List<T> items = new List<T>();

        public bool Remove(ExifTag tag)
        {
            return items.RemoveAll(p => p.Tag == tag) > 0;
        }

        public void Set(T item)
        {
            Remove(item.Tag);
            items.Add(item);
        }

        private void SetValue(ExifTag tag, object value)
        {
            Set((T)new ExifProperty(tag, value));
        }

        public void Set(ExifTag key, string value)
        {
            SetValue(key, value);
        }

        public void Set(ExifTag key, ushort value)
        {
            SetValue(key, value);
        }

        public void Set(ExifTag key, int value)
        {
            SetValue(key, value);
        }

        public void Set(ExifTag key, float value)
        {
            SetValue(key, new MathEx.UFraction32(value));
        }

        public void Set(ExifTag key, DateTime value)
        {
            SetValue(key, value);
        }

        public void Set<TEnum>(ExifTag key, TEnum value) where TEnum : struct, Enum
        {
            SetValue(key, value);
        }

        // GPS latitude or longitude as degrees, minutes, seconds
        public void Set(ExifTag key, float d, float m, float s)
        {
            SetValue(key, new[] { new MathEx.UFraction32(d), new MathEx.UFraction32(m), new MathEx.UFraction32(s) });
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ImageFile
    {
        private static readonly HashSet<int> SignedRationalTags = new HashSet<int> { 37377, 37379, 37380 };
        private static readonly HashSet<int> DateTimeTags = new HashSet<int> { 306, 36867, 36868 };
        private static readonly HashSet<int> VersionTags = new HashSet<int> { 36864, 40960 };

        private byte[] fileBytes;

        public ExifPropertyCollection<ExifProperty> Properties { get; } = new ExifPropertyCollection<ExifProperty>();

        public static ImageFile FromFile(string filename)
        {
            ImageFile file = new ImageFile();
            file.fileBytes = File.ReadAllBytes(filename);
            using (MemoryStream stream = new MemoryStream(file.fileBytes))
            {
                foreach (MetadataExtractor.Directory directory in MetadataExtractor.ImageMetadataReader.ReadMetadata(stream))
                {
                    IFD ifd = directory is ExifIfd0Directory ? IFD.Zeroth : directory is ExifSubIfdDirectory ? IFD.EXIF
                        : directory is GpsDirectory ? IFD.GPS : directory is ExifInteropDirectory ? IFD.Interop : IFD.Unknown;
                    if (ifd == IFD.Unknown)
                    {
                        continue;
                    }
                    foreach (MetadataExtractor.Tag tag in directory.Tags)
                    {
                        object value = FromMetadataExtractor(ifd, tag.Type, directory.GetObject(tag.Type));
                        if (value != null)
                        {
                            // Every property read here is a plain ExifProperty holding the
                            // converted value. ExifLibrary instead creates a typed subclass per
                            // tag type, such as ExifURational or ExifAscii, so casting a read
                            // property to one of those subclasses fails in this stub.
                            file.Properties.Set(new ExifProperty((ExifTag)((int)ifd + tag.Type), value));
                        }
                    }
                }
            }
            return file;
        }

        private static object FromMetadataExtractor(IFD ifd, int id, object value)
        {
            switch (value)
            {
                case MetadataExtractor.StringValue s:
                    return FromString(ifd, id, s.ToString().TrimEnd('\0', ' '));
                case string s:
                    return FromString(ifd, id, s.TrimEnd('\0', ' '));
                case MetadataExtractor.Rational r:
                    return Fraction(ifd, id, r);
                case MetadataExtractor.Rational[] rs:
                    return ifd == IFD.EXIF && SignedRationalTags.Contains(id) ? rs.Select(r => new MathEx.Fraction32((int)r.Numerator, (int)r.Denominator)).ToArray()
                        : (object)rs.Select(r => new MathEx.UFraction32((uint)r.Numerator, (uint)r.Denominator)).ToArray();
                case byte b when ifd == IFD.GPS && id == 5:
                    return (GPSAltitudeRef)b;
                case byte[] bytes when ifd == IFD.EXIF && VersionTags.Contains(id):
                    return Encoding.ASCII.GetString(bytes);
                default:
                    return value;
            }
        }

        private static object Fraction(IFD ifd, int id, MetadataExtractor.Rational r)
        {
            if (ifd == IFD.EXIF && SignedRationalTags.Contains(id))
            {
                return new MathEx.Fraction32((int)r.Numerator, (int)r.Denominator);
            }
            return new MathEx.UFraction32((uint)r.Numerator, (uint)r.Denominator);
        }

        private static object FromString(IFD ifd, int id, string s)
        {
            if (ifd == IFD.GPS && id == 1 && s.Length > 0)
            {
                return (GPSLatitudeRef)s[0];
            }
            if (ifd == IFD.GPS && id == 3 && s.Length > 0)
            {
                return (GPSLongitudeRef)s[0];
            }
            string format = ifd == IFD.GPS && id == 29 ? "yyyy:MM:dd" : "yyyy:MM:dd HH:mm:ss";
            if (((ifd == IFD.GPS && id == 29) || DateTimeTags.Contains(id))
                && System.DateTime.TryParseExact(s, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime time))
            {
                return time;
            }
            return s;
        }

        /// <summary>
        /// Saving works for JPEG files only in this stub, while ExifLibrary also saves other
        /// formats such as TIFF and PNG.
        /// </summary>
        public void Save(string filename)
        {
            byte[] jpeg = fileBytes;
            if (jpeg.Length < 4 || jpeg[0] != 0xFF || jpeg[1] != 0xD8)
            {
                throw new NotSupportedException("ExifLibrary stand-in saves JPEG files only: " + filename);
            }
            using (MemoryStream output = new MemoryStream())
            {
                output.Write(jpeg, 0, 2);
                int pos = 2;
                bool exifWritten = false;
                while (pos + 4 <= jpeg.Length && jpeg[pos] == 0xFF && jpeg[pos + 1] != 0xDA)
                {
                    int marker = jpeg[pos + 1];
                    int length = (jpeg[pos + 2] << 8) | jpeg[pos + 3];
                    bool isExif = marker == 0xE1 && length >= 8 && Encoding.ASCII.GetString(jpeg, pos + 4, 4) == "Exif";
                    if (!exifWritten && marker != 0xE0)
                    {
                        WriteExifSegment(output);
                        exifWritten = true;
                    }
                    if (!isExif)
                    {
                        output.Write(jpeg, pos, length + 2);
                    }
                    pos += length + 2;
                }
                if (!exifWritten)
                {
                    WriteExifSegment(output);
                }
                output.Write(jpeg, pos, jpeg.Length - pos);
                fileBytes = output.ToArray();
            }
            File.WriteAllBytes(filename, fileBytes);
        }

        private void WriteExifSegment(Stream output)
        {
            byte[] tiff = BuildTiff();
            if (tiff == null)
            {
                return;
            }
            int length = tiff.Length + 8;
            if (length > 0xFFFF)
            {
                throw new InvalidOperationException("Exif segment too large");
            }
            output.Write(new byte[] { 0xFF, 0xE1, (byte)(length >> 8), (byte)length }, 0, 4);
            output.Write(Encoding.ASCII.GetBytes("Exif\0\0"), 0, 6);
            output.Write(tiff, 0, tiff.Length);
        }

        private struct Entry
        {
            public int Id;
            public ushort Type;
            public int Count;
            public byte[] Data;
        }

        // little-endian TIFF: IFD0 at 8, then the Exif IFD, then the GPS IFD, each followed by its out-of-line values
        private byte[] BuildTiff()
        {
            // Only the IFD0, Exif and GPS entries are rebuilt. Interop properties read from the
            // file, the Interop pointer and any thumbnail IFD are dropped when the new APP1
            // segment replaces the old one, whereas ExifLibrary writes the Interop and first
            // (thumbnail) IFDs back.
            List<Entry> zeroth = Entries(IFD.Zeroth), exif = Entries(IFD.EXIF), gps = Entries(IFD.GPS);
            if (zeroth.Count + exif.Count + gps.Count == 0)
            {
                return null;
            }
            if (exif.Count > 0)
            {
                zeroth.Add(new Entry { Id = 34665, Type = 4, Count = 1, Data = new byte[4] });
            }
            if (gps.Count > 0)
            {
                zeroth.Add(new Entry { Id = 34853, Type = 4, Count = 1, Data = new byte[4] });
            }
            zeroth.Sort((a, b) => a.Id.CompareTo(b.Id));
            int exifOffset = 8 + IfdSize(zeroth);
            int gpsOffset = exifOffset + (exif.Count > 0 ? IfdSize(exif) : 0);
            foreach (Entry e in zeroth)
            {
                if (e.Id == 34665)
                {
                    BitConverter.TryWriteBytes(e.Data, (uint)exifOffset);
                }
                if (e.Id == 34853)
                {
                    BitConverter.TryWriteBytes(e.Data, (uint)gpsOffset);
                }
            }
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter w = new BinaryWriter(ms))
            {
                w.Write(new byte[] { (byte)'I', (byte)'I', 42, 0, 8, 0, 0, 0 });
                WriteIfd(w, zeroth);
                if (exif.Count > 0)
                {
                    WriteIfd(w, exif);
                }
                if (gps.Count > 0)
                {
                    WriteIfd(w, gps);
                }
                w.Flush();
                return ms.ToArray();
            }
        }

        private static int IfdSize(List<Entry> entries)
        {
            return 2 + 12 * entries.Count + 4 + entries.Sum(e => e.Data.Length > 4 ? (e.Data.Length + 1) & ~1 : 0);
        }

        private static void WriteIfd(BinaryWriter w, List<Entry> entries)
        {
            int dataOffset = (int)w.BaseStream.Position + 2 + 12 * entries.Count + 4;
            List<byte[]> outOfLine = new List<byte[]>();
            w.Write((ushort)entries.Count);
            foreach (Entry e in entries)
            {
                w.Write((ushort)e.Id);
                w.Write(e.Type);
                w.Write((uint)e.Count);
                if (e.Data.Length <= 4)
                {
                    w.Write(e.Data);
                    w.Write(new byte[4 - e.Data.Length]);
                }
                else
                {
                    w.Write((uint)dataOffset);
                    dataOffset += (e.Data.Length + 1) & ~1;
                    outOfLine.Add(e.Data);
                }
            }
            w.Write(0u);
            foreach (byte[] data in outOfLine)
            {
                w.Write(data);
                if (data.Length % 2 == 1)
                {
                    w.Write((byte)0);
                }
            }
        }

        private List<Entry> Entries(IFD ifd)
        {
            List<Entry> entries = new List<Entry>();
            foreach (ExifProperty p in Properties.Where(p => p.IFD == ifd).OrderBy(p => (int)p.Tag))
            {
                int id = (int)p.Tag - (int)ifd;
                if (id == 34665 || id == 34853 || id == 40965)
                {
                    continue;
                }
                Entry? e = Encode(ifd, id, p.Value);
                if (e.HasValue)
                {
                    entries.Add(e.Value);
                }
            }
            return entries;
        }

        private static Entry? Encode(IFD ifd, int id, object value)
        {
            switch (value)
            {
                case string s when ifd == IFD.EXIF && VersionTags.Contains(id):
                    return Make(id, 7, s.Length, Encoding.ASCII.GetBytes(s));
                case string s:
                    return Ascii(id, s);
                case DateTime d:
                    return Ascii(id, d.ToString(ifd == IFD.GPS && id == 29 ? "yyyy:MM:dd" : "yyyy:MM:dd HH:mm:ss", CultureInfo.InvariantCulture));
                case GPSLatitudeRef r:
                    return Ascii(id, ((char)r).ToString());
                case GPSLongitudeRef r:
                    return Ascii(id, ((char)r).ToString());
                case GPSAltitudeRef r:
                    return Make(id, 1, 1, new[] { (byte)r });
                case byte b:
                    return Make(id, 1, 1, new[] { b });
                case byte[] bytes:
                    return Make(id, (ushort)(ifd == IFD.GPS ? 1 : 7), bytes.Length, bytes);
                case ushort u:
                    return Make(id, 3, 1, BitConverter.GetBytes(u));
                case ushort[] us:
                    return Make(id, 3, us.Length, us.SelectMany(BitConverter.GetBytes).ToArray());
                case short sh:
                    return Make(id, 8, 1, BitConverter.GetBytes(sh));
                case uint ui:
                    return Make(id, 4, 1, BitConverter.GetBytes(ui));
                case uint[] uis:
                    return Make(id, 4, uis.Length, uis.SelectMany(BitConverter.GetBytes).ToArray());
                case int i:
                    return Make(id, 9, 1, BitConverter.GetBytes(i));
                case int[] ints:
                    return Make(id, 9, ints.Length, ints.SelectMany(BitConverter.GetBytes).ToArray());
                case MathEx.UFraction32 f:
                    return Make(id, 5, 1, URational(f));
                case MathEx.UFraction32[] fs:
                    return Make(id, 5, fs.Length, fs.SelectMany(URational).ToArray());
                case MathEx.Fraction32 f:
                    return Make(id, 10, 1, SRational(f));
                case MathEx.Fraction32[] fs:
                    return Make(id, 10, fs.Length, fs.SelectMany(SRational).ToArray());
                case Enum e:
                    return Make(id, 3, 1, BitConverter.GetBytes(Convert.ToUInt16(e, CultureInfo.InvariantCulture)));
                default:
                    return null;
            }
        }

        private static Entry Make(int id, ushort type, int count, byte[] data)
        {
            return new Entry { Id = id, Type = type, Count = count, Data = data };
        }

        private static Entry Ascii(int id, string s)
        {
            byte[] data = Encoding.UTF8.GetBytes(s + "\0");
            return Make(id, 2, data.Length, data);
        }

        private static byte[] URational(MathEx.UFraction32 f)
        {
            return BitConverter.GetBytes(f.Numerator).Concat(BitConverter.GetBytes(f.Denominator)).ToArray();
        }

        private static byte[] SRational(MathEx.Fraction32 f)
        {
            return BitConverter.GetBytes(f.Numerator).Concat(BitConverter.GetBytes(f.Denominator)).ToArray();
        }
    }
}

// Stand-in for Unity.SharpZipLib (Unity's copy of SharpZipLib): the types the code names, handing on to the SharpZipLib 1.4.2 package.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Unity.SharpZipLib.Core
{
    public static class StreamUtils
    {
        public static void Copy(Stream source, Stream destination, byte[] buffer)
        {
            ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(source, destination, buffer);
        }
    }
}

namespace Unity.SharpZipLib.Zip
{
    public static class CompressionMethod
    {
        public const ICSharpCode.SharpZipLib.Zip.CompressionMethod Deflate64 = ICSharpCode.SharpZipLib.Zip.CompressionMethod.Deflate64;
    }

    public static class ZipStrings
    {
#pragma warning disable CS0618
        public static int CodePage
        {
            get { return ICSharpCode.SharpZipLib.Zip.ZipStrings.CodePage; }
            set { ICSharpCode.SharpZipLib.Zip.ZipStrings.CodePage = value; }
        }
#pragma warning restore CS0618
    }

    public class ZipEntry : ICSharpCode.SharpZipLib.Zip.ZipEntry
    {
        public ZipEntry(string name) : base(name)
        {
        }

#pragma warning disable CS0618
        public ZipEntry(ICSharpCode.SharpZipLib.Zip.ZipEntry entry) : base(entry)
        {
        }
#pragma warning restore CS0618
    }

    public class ZipOutputStream : ICSharpCode.SharpZipLib.Zip.ZipOutputStream
    {
        public ZipOutputStream(Stream baseOutputStream) : base(baseOutputStream)
        {
        }
    }

    public class ZipFile : ICSharpCode.SharpZipLib.Zip.ZipFile, IEnumerable<ZipEntry>
    {
        public ZipFile(string name) : base(name, null)
        {
        }

        public new IEnumerator<ZipEntry> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
            {
                // Each pass wraps every entry in a new ZipEntry built from it. SharpZipLib's
                // enumerator returns the archive's own entry objects instead, so here enumerated
                // entries are not the instances that this[i] returns.
                yield return new ZipEntry(this[i]);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

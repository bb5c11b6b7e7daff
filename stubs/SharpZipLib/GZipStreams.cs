// Stand-in for Unity.SharpZipLib (Unity.SharpZipLib.GZip): GZip streams handed on to System.IO.Compression.
using System.IO;
using System.IO.Compression;

namespace Unity.SharpZipLib.GZip
{
    public class GZipOutputStream : GZipStream
    {
        public GZipOutputStream(Stream baseOutputStream) : base(baseOutputStream, CompressionMode.Compress)
        {
        }
    }

    public class GZipInputStream : GZipStream
    {
        public GZipInputStream(Stream baseInputStream) : base(baseInputStream, CompressionMode.Decompress)
        {
        }
    }
}

/*
 * Converts strings to gzip-compressed UTF-8 bytes and back; Decompress expects gzip data holding
 * UTF-8 text.
 */
using System.IO;
using System.Text;
using Unity.SharpZipLib.GZip;

public static class GZipCompressor
{
    static readonly Encoding ENCODING = Encoding.UTF8;

    public static byte[] Compress(string rawString)
    {
        byte[] rawData = ENCODING.GetBytes(rawString);
        using (var compressedStream = new MemoryStream())
        {
            using (var zipStream = new GZipOutputStream(compressedStream))
            {
                zipStream.Write(rawData);
            }

            // ToArray is read after the gzip stream is disposed, because disposing writes the
            // final block and trailer; reading earlier would give incomplete data.
            return compressedStream.ToArray();
        }
    }

    public static string Decompress(byte[] buffer)
    {
        using (var compressedStream = new MemoryStream(buffer))
        {
            using (var zipStream = new GZipInputStream(compressedStream))
            {
                using (var rawStream = new StreamReader(zipStream, ENCODING))
                {
                    return rawStream.ReadToEnd();
                }
            }
        }
    }
}

/*
 * Converts between UTF-8 text and gzip bytes: Uncompress reads a whole compressed buffer into one
 * string, and Compress produces bytes that Uncompress turns back into the same text.
 */
using System.IO;
using System.IO.Compression;
using System.Text;

namespace ccU3DEngine
{
    // 脚本表的压缩: UTF-8 文本的 GZip (RFC 1952)
    public static class ZipTools
    {
        public static string Uncompress(byte[] szBuf)
        {
            using (GZipStream tZip = new GZipStream(new MemoryStream(szBuf), CompressionMode.Decompress))
            using (StreamReader tReader = new StreamReader(tZip, Encoding.UTF8))
            {
                return tReader.ReadToEnd();
            }
        }

        // 服务器一方打包脚本表用
        public static byte[] Compress(string strText)
        {
            MemoryStream tOut = new MemoryStream();
            using (GZipStream tZip = new GZipStream(tOut, CompressionMode.Compress))
            {
                byte[] b = Encoding.UTF8.GetBytes(strText);
                tZip.Write(b, 0, b.Length);
            }
            // ToArray is read after the gzip stream is disposed, because disposing writes the
            // final block and footer; MemoryStream.ToArray still works after its stream is closed.
            return tOut.ToArray();
        }
    }
}

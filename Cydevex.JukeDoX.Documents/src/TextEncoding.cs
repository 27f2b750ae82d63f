using System.IO;
using System.Text;

namespace Cydevex.JukeDoX.Documents
{
    /// <summary>
    /// 文字コードを判定してテキストを読む。
    /// </summary>
    public static class TextEncoding
    {
        /// <summary>
        /// Reads the whole stream as text: a byte order mark names the encoding; without one,
        /// bytes that are valid UTF-8 are read as UTF-8, anything else as Shift_JIS.
        /// </summary>
        public static string GetString(Stream s)
        {
            byte[] bytes;
            using (var ms = new MemoryStream())
            {
                s.CopyTo(ms);
                bytes = ms.ToArray();
            }

            // StreamReader honours a UTF-8, UTF-16 or UTF-32 byte order mark and drops it.
            var fallback = IsUtf8(bytes) ? new UTF8Encoding(false) : Encoding.GetEncoding("shift_jis");
            using (var reader = new StreamReader(new MemoryStream(bytes), fallback, true))
            {
                return reader.ReadToEnd();
            }
        }

        private static bool IsUtf8(byte[] bytes)
        {
            try
            {
                new UTF8Encoding(false, true).GetString(bytes);
                return true;
            }
            catch (DecoderFallbackException)
            {
                return false;
            }
        }
    }
}

/*
 * Cleans text before it enters a rich text box: strips characters U+F000 through U+F0FF, then
 * turns CRLF and lone CR into LF.
 */
using System.Text.RegularExpressions;

namespace Cydevex.JukeDoX.Controls
{
    public static class RichTextBoxFix
    {
        private static readonly string NgPtn = "[\\uF000-\\uF0FF]";

        public static string Fix(string text)
        {
            return NormalizeNewlineToLineFeed(FixRTBBug(text));
        }

        private static string FixRTBBug(string text)
        {
            return Regex.Replace(text, NgPtn, "");
        }

        private static string NormalizeNewlineToLineFeed(string str)
        {
            // CRLF must go first; otherwise a CR LF pair would become two LFs.
            str = str.Replace("\r\n", "\n");
            str = str.Replace("\r", "\n");
            return str;
        }
    }
}

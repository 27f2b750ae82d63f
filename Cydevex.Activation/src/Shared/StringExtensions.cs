/*
 * String helpers for emptiness checks, text readers and line endings. Conversion to LF, CRLF or
 * the system ending first turns every CRLF and lone CR into LF and then maps LF to the target.
 * Conversion to CR maps CRLF first and then LF, so mixed endings come out uniform either way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Cydevex.Shared {
    static class StringExtensions
    {
        public static TextReader ToTextReader(this string str)
        {
            return new StringReader(str);
        }

        public static bool HasContent(this string str)
        {
            // Returns true only when the string has a non-whitespace character; null gives false,
            // because extension methods can be called on null.
            return !IsNullOrWhiteSpace(str);
        }

        public static bool HasContentOrWhiteSpace(this string str)
        {
            // Whitespace-only strings count as content here, unlike in HasContent.
            return !IsNullOrEmpty(str);
        }

        public static bool IsNullOrEmpty(this string str)
        {
            return string.IsNullOrEmpty(str);
        }

        public static bool IsNullOrWhiteSpace(this string str)
        {
            return string.IsNullOrWhiteSpace(str);
        }

        /// <summary>
        /// 改行コードを置換する
        /// </summary>
        /// <param name="str"></param>
        /// <param name="el"></param>
        /// <returns></returns>
        public static string NormalizeNewLine(this string str, NewLine el = NewLine.System)
        {
            // Null and empty strings are returned as they are, so null never reaches the Replace
            // calls.
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }

            switch (el)
            {
                case NewLine.Cr:
                    return NormalizeNewLineToCr(str);
                case NewLine.Lf:
                    return NormalizeNewLineToLf(str);
                case NewLine.Crlf:
                    return NormalizeNewLineToCrlf(str);
                // NewLine.System and any value not listed fall through to Environment.NewLine.
                default:
                    return NormalizeNewLineToSystem(str);
            }
        }

        public static string EnsureLineBreak(this string str)
        {
            // Only the platform newline counts as an ending here: on Windows a string ending in
            // "\n" gets "\r\n" appended. A null string throws.
            if (str.EndsWith(Environment.NewLine))
            {
                return str;
            }
            return str + Environment.NewLine;
        }

        public static string RemoveNewLine(this string self)
        {
            // Every ending style is removed, because all of them become LF first; lines are joined
            // with nothing between them.
            return NormalizeNewLineToLf(self).Replace("\n", "");
        }

        public static IEnumerable<string> SplitByLineBreak(this string self)
        {
            return _splitLineBreakRegex.Split(self);
        }

        /// <summary>
        /// The split is zero-width, after each newline not followed by another, so breaks stay
        /// attached to their line: "a\n\nb" gives "a\n\n" and "b", and "a\n" gives "a\n" and "".
        /// </summary>
        static readonly Regex _splitLineBreakRegex = new Regex(@"(?<=\n)(?!\n)", RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

        #region NormalizeNewLine

        static string NormalizeNewLineToCr(string str)
        {
            // CRLF is replaced first so it becomes one CR rather than two.
            return str.Replace("\r\n", "\r").Replace("\n", "\r");
        }

        static string NormalizeNewLineToLf(string str)
        {
            // The order matters: replacing lone CR first would turn each CRLF into two LFs.
            return str.Replace("\r\n", "\n").Replace("\r", "\n");
        }

        static string NormalizeNewLineToCrlf(string str)
        {
            // Going through LF first keeps an existing CRLF from turning into CR CR LF.
            return NormalizeNewLineToLf(str).Replace("\n", "\r\n");
        }

        static string NormalizeNewLineToSystem(string str)
        {
            return NormalizeNewLineToLf(str).Replace("\n", Environment.NewLine);
        }

        #endregion
    }
}

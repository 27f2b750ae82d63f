/*
 * String helpers for content checks, newline normalization and line splitting. Conversion to LF,
 * CRLF or the system newline goes through NormalizeNewLineToLf first, so mixed endings in one
 * string come out uniform.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Cydevex.Shared
{
    internal static class StringExtensions
    {
        public static TextReader ToTextReader(this string str)
        {
            return new StringReader(str);
        }

        /// <summary>
        /// HasContent is false for null, empty and whitespace-only strings; HasContentOrWhiteSpace
        /// is true for a string such as "  ".
        /// </summary>
        public static bool HasContent(this string str)
        {
            return !IsNullOrWhiteSpace(str);
        }

        public static bool HasContentOrWhiteSpace(this string str)
        {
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

        public static string NormalizeNewLine(this string str, NewLine el = NewLine.System)
        {
            // Null and empty input come back unchanged. The default branch covers NewLine.System
            // and any other value.
            if (string.IsNullOrEmpty(str)) { return str; }
            switch (el)
            {
                case NewLine.Cr: return NormalizeNewLineToCr(str);
                case NewLine.Lf: return NormalizeNewLineToLf(str);
                case NewLine.Crlf: return NormalizeNewLineToCrlf(str);
                default: return NormalizeNewLineToSystem(str);
            }

        }

        public static string EnsureLineBreak(this string str)
        {
            // A null string throws on the EndsWith call.
            if (str.EndsWith(Environment.NewLine)) { return str; }
            return str + Environment.NewLine;
        }

        public static string RemoveNewLine(this string self)
        {
            // Every ending becomes LF before removal, so "a\r\nb\rc" becomes "abc"; a null string
            // throws.
            return NormalizeNewLineToLf(self).Replace("\n", "");
        }

        public static IEnumerable<string> SplitByLineBreak(this string self)
        {
            return _splitLineBreakRegex.Split(self);
        }

        #region private

        /// <summary>
        /// The split points are the positions after a \n that is not followed by another \n, and
        /// the lookarounds match no text. Newlines therefore stay on the piece before them, and
        /// blank lines stay together: "a\n\nb\n" splits into "a\n\n", "b\n" and a final empty
        /// string.
        /// </summary>
        private static readonly Regex _splitLineBreakRegex =
            new Regex(@"(?<=\n)(?!\n)", (RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace));

        private static string NormalizeNewLineToCr(string str)
        {
            // Pairs are replaced before lone characters so each \r\n turns into one \r and not
            // two.
            return str.Replace("\r\n", "\r").Replace("\n", "\r");
        }

        private static string NormalizeNewLineToLf(string str)
        {
            // \r\n is replaced before \r for the same reason, so a CRLF pair becomes a single \n.
            return str.Replace("\r\n", "\n").Replace("\r", "\n");
        }

        private static string NormalizeNewLineToCrlf(string str)
        {
            return NormalizeNewLineToLf(str).Replace("\n", "\r\n");
        }

        private static string NormalizeNewLineToSystem(string str)
        {
            return NormalizeNewLineToLf(str).Replace("\n", Environment.NewLine);
        }
        #endregion
    }
}

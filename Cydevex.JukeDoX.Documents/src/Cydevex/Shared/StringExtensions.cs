/*
 * String helpers for null or blank checks and for line-break handling. Every target form in
 * NormalizeNewLine collapses CRLF pairs first, so a CRLF never turns into two line breaks, and
 * SplitByLineBreak cuts text into pieces that keep their own trailing breaks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Cydevex.Shared {

    internal static class StringExtensions {

        public static TextReader ToTextReader(this string str) {
            return new StringReader(str);
        }

        public static bool HasContent(this string str) {
            return !str.IsNullOrWhiteSpace();
        }

        public static bool HasContentOrWhiteSpace(this string str) {
            return !str.IsNullOrEmpty();
        }

        public static bool IsNullOrEmpty(this string str) {
            return string.IsNullOrEmpty(str);
        }

        public static bool IsNullOrWhiteSpace(this string str) {
            return string.IsNullOrWhiteSpace(str);
        }

        public static string NormalizeNewLine(this string str, NewLine el = NewLine.System) {
            // Null and empty strings come back unchanged, so a null string does not throw here.
            if (string.IsNullOrEmpty(str)) {
                return str;
            }
            switch (el) {
                case NewLine.Cr:
                    return str.NormalizeNewLineToCr();
                case NewLine.Lf:
                    return str.NormalizeNewLineToLf();
                case NewLine.Crlf:
                    return str.NormalizeNewLineToCrlf();
            }
            // Any other NewLine value, including System, falls through to Environment.NewLine.
            return str.NormalizeNewLineToSystem();
        }

        public static string EnsureLineBreak(this string str) {
            // Only Environment.NewLine counts as an existing ending, so a string ending in some
            // other line ending still gets one appended.
            if (str.EndsWith(Environment.NewLine)) {
                return str;
            }
            return str + Environment.NewLine;
        }

        public static string RemoveNewLine(this string self) {
            // Folding to LF first means CR, LF and CRLF are all removed; for example "a\r\nb\rc"
            // becomes "abc".
            return self.NormalizeNewLineToLf().Replace("\n", "");
        }

        public static IEnumerable<string> SplitByLineBreak(this string self) {
            // Splits at the empty position after an LF that is not followed by another LF, so
            // pieces keep their breaks. For example, "a\nb\n\nc" gives "a\n", "b\n\n" and "c", and
            // a trailing LF adds a final empty string.
            return _splitLineBreakRegex.Split(self);
        }

        private static string NormalizeNewLineToCr(this string str) {
            // CRLF must be replaced before LF, or "\r\n" would become "\r\r".
            return str.Replace("\r\n", "\r").Replace("\n", "\r");
        }

        private static string NormalizeNewLineToLf(this string str) {
            // CRLF is replaced first, or "\r\n" would turn into "\n\n".
            return str.Replace("\r\n", "\n").Replace("\r", "\n");
        }

        private static string NormalizeNewLineToCrlf(this string str) {
            // Going through LF keeps existing CRLF pairs from becoming "\r\r\n".
            return str.NormalizeNewLineToLf().Replace("\n", "\r\n");
        }

        private static string NormalizeNewLineToSystem(this string str) {
            return str.NormalizeNewLineToLf().Replace("\n", Environment.NewLine);
        }

        private static readonly Regex _splitLineBreakRegex = new Regex(@"(?<=\n)(?!\n)", RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
    }

}

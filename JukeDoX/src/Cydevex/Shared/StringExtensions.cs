/*
 * String helpers for testing content, converting line breaks, removing them and splitting text
 * into lines. Every converter passes through the LF form: CR, LF and CRLF breaks, even mixed,
 * first become LF and are then rewritten to the chosen style, so any mix of input gives one
 * consistent style.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Cydevex.Shared
{
    internal static class StringExtensions
    {
        #region String

        /// <summary>
        /// Matches the empty position just after a newline that is not followed by another one, so
        /// each piece keeps its own newline and blank lines stay together, e.g. "a\n\nb" splits
        /// into "a\n\n" and "b".
        /// </summary>
        private static readonly Regex _splitLineBreakRegex = new Regex(@"(?<=\n)(?!\n)", RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

        public static TextReader ToTextReader(this string str)
        {
            return new StringReader(str);
        }

        public static bool HasContent(this string str)
        {
            return IsNullOrWhiteSpace(str) == false;
        }

        /// <summary>
        /// Returns true for "  ", unlike HasContent, because only null and empty count as having no
        /// content.
        /// </summary>
        public static bool HasContentOrWhiteSpace(this string str)
        {
            return IsNullOrEmpty(str) == false;
        }

        public static bool IsNullOrEmpty(this string str)
        {
            return (string.IsNullOrEmpty(str));
        }

        public static bool IsNullOrWhiteSpace(this string str)
        {
            return (string.IsNullOrWhiteSpace(str));
        }

        public static string NormalizeNewLine(this string str, NewLine el = NewLine.System)
        {
            // Null and empty strings come back unchanged.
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
                case NewLine.System:
                default:
                    return NormalizeNewLineToSystem(str);
            }
        }

        public static string EnsureLineBreak(this string str)
        {
            if (str.EndsWith(Environment.NewLine))
            {
                return str;
            }
            return str + Environment.NewLine;
        }

        /// <summary>
        /// 改行を削除する
        /// </summary>
        public static string RemoveNewLine(this string self)
        {
            // Normalising first means lone CR and CRLF breaks are removed as well, not only LF.
            return NormalizeNewLineToLf(self).Replace("\n", "");
        }

        public static IEnumerable<string> SplitByLineBreak(this string self)
        {
            // A trailing newline yields a final empty element, e.g. "a\n" gives "a\n" and "".
            return _splitLineBreakRegex.Split(self);
        }

        private static string NormalizeNewLineToCr(string str)
        {
            return str.Replace("\r\n", "\r").Replace("\n", "\r");
        }

        private static string NormalizeNewLineToLf(string str)
        {
            // CRLF must be replaced before lone CR so that one CRLF becomes one LF; the other
            // order would turn "a\r\nb" into "a\n\nb".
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

        #endregion String
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Cydevex.Shared
{
    /// <summary>
    /// <c>string</c> 型の拡張メソッドを操作を提供するクラス。
    /// このクラスは静的クラスです。
    /// </summary>
    internal static class StringExtensions
        {
        #region Methods
        /// <summary>
        /// <c>String</c> を <c>TextReader</c> に変換します。
        /// </summary>
        /// <param name="str">変換対象の文字列。</param>
        /// <returns><paramref name="str"/> を格納した <see cref="StringReader"/> のインスタンス。</returns>
        public static TextReader ToTextReader(this String str)
            => new StringReader(str);

        /// <summary>
        /// NULL でも <see cref="String.Empty"/> でもなく、空白文字のみでもないことを表す
        /// <see cref="Boolean"/> を返します。
        /// </summary>
        /// <param name="str">判断する文字列</param>
        /// <returns>NULL でも <see cref="String.Empty"/> でもなく、空白文字のみでもないときに <c>true</c>、それ以外のときに <c>false</c>。</returns>
        public static Boolean HasContent(this String str)
            => !str.IsNullOrWhiteSpace();
        /// <summary>
        /// NULL でもなく <see cref="String.Empty"/> でもないことを表す
        /// <see cref="Boolean"/> を返します。
        /// </summary>
        /// <param name="str">判断する文字列</param>
        /// <returns>NULL でもなく <see cref="String.Empty"/> でもないときに <c>true</c>、それ以外のときに <c>false</c>。</returns>
        public static Boolean HasContentOrWhiteSpace(this String str)
            => !str.IsNullOrEmpty();
        /// <summary>
        /// NULL または <see cref="String.Empty"/> であることを表す
        /// <see cref="Boolean"/> を返します。
        /// </summary>
        /// <param name="str">判断する文字列</param>
        /// <returns>NULL または <see cref="String.Empty"/> のときに <c>true</c>、それ以外のときに <c>false</c>。</returns>
        public static Boolean IsNullOrEmpty(this String str)
            => String.IsNullOrEmpty(str);
        /// <summary>
        /// NULL または <see cref="String.Empty"/>、もしくは
        /// <see cref="Char.IsWhiteSpace(string, int)"> 空白文字 </see> で
        /// 構成されていることを表す
        /// <see cref="Boolean"/> を返します。
        /// </summary>
        /// <param name="str">判断する文字列</param>
        /// <returns>NULL または <see cref="String.Empty"/>、もしくは空白文字で構成されているときに <c>true</c>、それ以外のときに <c>false</c>。</returns>
        public static Boolean IsNullOrWhiteSpace(this String str)
            => String.IsNullOrWhiteSpace(str);

        /// <summary>
        /// 改行文字を統一します。
        /// </summary>
        /// <param name="str">対象の文字列。</param>
        /// <param name="el">改行コードの指定。</param>
        /// <returns>改行文字を統一された文字列。</returns>
        public static String NormalizeNewLine(this String str, NewLine el = NewLine.System)
        {
            // Null and empty input come back unchanged. The other helpers here have no such guard
            // and need a non-null string.
            if (String.IsNullOrEmpty(str))
                return str;

            // NewLine.System and any value outside the enum both fall to the default branch, which
            // uses Environment.NewLine.
            return el switch
                {
                    NewLine.Cr => NormalizeNewLineToCr(str),
                    NewLine.Lf => NormalizeNewLineToLf(str),
                    NewLine.Crlf => NormalizeNewLineToCrlf(str),
                    _ => NormalizeNewLineToSystem(str)
                };
        }
        /// <summary>
        /// 指定した文字列の末尾に改行がない場合、改行を追加する。
        /// </summary>
        /// <param name="str">対象となる文字列。</param>
        /// <returns>改行付き文字列。</returns>
        public static String EnsureLineBreak(this String str)
        {
            // Only Environment.NewLine counts as an existing break. A string ending in a different
            // line ending still gets Environment.NewLine appended after it.
            if (str.EndsWith(Environment.NewLine))
                return str;

            return str + Environment.NewLine;
        }
        /// <summary>
        /// 改行コードを取り除いた文字列を返す。
        /// </summary>
        /// <param name="self">対象となる文字列。</param>
        /// <returns>改行を取り除いた文字列</returns>
        public static String RemoveNewLine(this String self)
            => NormalizeNewLineToLf(self).Replace("\n", "");
        /// <summary>
        /// 行終末文字で文字列を区切った文字列を取得します。
        /// </summary>
        /// <param name="self">区切り対象の文字列。</param>
        /// <returns>行終末文字で区切った文字列のコレクション。</returns>
        public static IEnumerable<String> SplitByLineBreak(this String self)
            => _splitLineBreakRegex.Split(self);
        /// <summary>
        /// 指定した文字列の <c>CR</c> <c>LF</c> <c>CR+LF</c>を <c>CR</c> に統一します。
        /// </summary>
        /// <param name="str">書き換える文字列 </param>
        /// <returns>書き換え後の文字列 </returns>
        static String NormalizeNewLineToCr(String str)
        {
            // CR+LF must be replaced before the lone LF, or "\r\n" would become "\r\r".
            return str
                .Replace("\r\n", "\r")
                .Replace("\n", "\r")
                ;
        }
        /// <summary>
        /// 指定した文字列の <c>CR</c> <c>LF</c> <c>CR+LF</c>を <c>LF</c> に統一します。
        /// </summary>
        /// <param name="str">変換前の文字列</param>
        /// <returns>変換後の文字列 </returns>
        static String NormalizeNewLineToLf(String str)
        {
            // CR+LF must be replaced before the lone CR, or "\r\n" would become "\n\n".
            // RemoveNewLine relies on this to drop all three forms, e.g. "a\r\nb\rc" becomes
            // "abc".
            return str
                .Replace("\r\n", "\n")
                .Replace("\r", "\n")
                ;
        }
        /// <summary>
        /// 指定した文字列の <c>CR</c> <c>LF</c> <c>CR+LF</c>を <c>CR+LF</c> に統一します。
        /// </summary>
        /// <param name="str">変換前の文字列</param>
        /// <returns>変換後の文字列 </returns>
        static String NormalizeNewLineToCrlf(String str)
        {
            // Going through LF first keeps existing CR+LF pairs from turning into "\r\r\n".
            return NormalizeNewLineToLf(str)
                .Replace("\n", "\r\n");
        }
        /// <summary>
        /// 指定した文字列の <c>CR</c> <c>LF</c> <c>CR+LF</c>を <see cref="Environment.NewLine"/> に統一します。
        /// </summary>
        /// <param name="str">変換前の文字列。 </param>
        /// <returns>変換後の文字列 </returns>
        static String NormalizeNewLineToSystem(String str)
        {
            // This uses the same LF-first step as the CR+LF case, so existing pairs are not
            // doubled.
            return str
                .NormalizeNewLine(NewLine.Lf)
                .Replace("\n", Environment.NewLine);
        }

        /// <summary>
        /// This splits at the empty position after an LF that is not followed by another LF. Each
        /// piece keeps its own line ending, and blank-line runs stay with the line before them.
        /// "a\nb\n\nc" gives "a\n", "b\n\n", "c", and "a\n" gives "a\n" and "". A lone CR is never
        /// a split point.
        /// </summary>
        static readonly Regex _splitLineBreakRegex = new Regex(@"
                (?<=\n)
                (?!\n)
                ",
                RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
        #endregion
    }

    /// <summary>
    /// System is the zero value, so default(NewLine) means Environment.NewLine.
    /// </summary>
    internal enum NewLine
    {
        System,
        Cr,
        Lf,
        Crlf,
    }
}

/*
 * Orders headwords by raw UTF-16 code units, not by culture rules; null sorts before any string.
 */
using System.Collections.Generic;

namespace Cydevex.Voices.Dictionary
{
    /// <summary>
    /// 辞書の見出し語の並び順。0 は同じ語。
    /// </summary>
    public class DictionaryEntryComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            return string.CompareOrdinal(x, y);
        }
    }
}

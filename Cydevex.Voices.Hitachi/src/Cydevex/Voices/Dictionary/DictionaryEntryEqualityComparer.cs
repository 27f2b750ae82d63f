/*
 * Gives value equality for dictionary entries, for use in hash sets, dictionaries and LINQ set
 * operations.
 */
using System.Collections.Generic;

namespace Cydevex.Voices.Dictionary
{
    /// <summary>
    /// 辞書の 1 語を値で比べる (語、読み、種別、オプション)。null とは等しくない。
    /// </summary>
    public class DictionaryEntryEqualityComparer : IEqualityComparer<VoiceDictionaryEntry>
    {
        public bool Equals(VoiceDictionaryEntry x, VoiceDictionaryEntry y)
        {
            if (x == null || y == null) { return false; }
            return x.Word == y.Word && x.Reading == y.Reading && x.Kind == y.Kind && x.Option == y.Option;
        }

        public int GetHashCode(VoiceDictionaryEntry e)
        {
            if (e == null) { return 0; }
            // Option is left out of the hash, which still keeps equal entries hashing alike. A
            // null Word or Reading hashes as an empty string.
            return (e.Word ?? "").GetHashCode() ^ (e.Reading ?? "").GetHashCode() ^ e.Kind;
        }
    }
}

/*
 * Pairs a word with its reading and supplies a comparer that treats two pairs as equal when both
 * strings match exactly.
 */
using System;
using System.Collections.Generic;

namespace Cydevex.JukeDoX.Documents
{
    /// <summary>
    /// ルビ情報。
    /// 青空文庫形式のルビ情報も含める。
    /// </summary>
    public class RubyInfo
    {
        /// <summary>
        /// 読み。
        /// </summary>
        public string Reading { get; set; }

        /// <summary>
        /// 単語。
        /// </summary>
        public string Word { get; set; }
    }
    
    /// <summary>
    /// ルビを比較するためのIEqualityComparer
    /// </summary>
    public class RubyInfoComparer : EqualityComparer<RubyInfo>
    {
        public override bool Equals(RubyInfo x, RubyInfo y)
        {
            var strcomparer = EqualityComparer<string>.Default;
            // Both fields are compared with the default ordinal string equality, and two nulls
            // count as equal; both arguments must be non-null objects.
            if (strcomparer.Equals(x.Reading, y.Reading)
            && strcomparer.Equals(x.Word, y.Word))
                return true;
            return false;
        }

        public override int GetHashCode(RubyInfo obj)
        {
            // Null strings hash as 0, so a pair with Reading null and Word null hashes to 0*17+0 =
            // 0, consistent with Equals treating nulls as equal.
            return (obj.Reading?.GetHashCode() ?? 0)*17 + (obj.Word?.GetHashCode() ?? 0);
        }
    }
}

/*
 * Parses a katakana reading with accent marks into tokens and groups them into phrases; each group
 * holds its kana tokens plus the separator that ends it. Split tokenizes with the pattern built in
 * the static constructor and keeps only matched tokens, so other characters are dropped. It then
 * groups the tokens with SplitSeparater and lets SetPosition set each group's accent and high or
 * low positions. Enumeration and ToString walk the groups in order as one flat sequence, so
 * ToString rebuilds the reading from the kept tokens.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Cydevex.Voices.Hitachi
{
    public class HitachiDictReading : IEnumerable<HitachiDitReadingElement>
    {
        public HitachiDictReading(string str)
        {
            Items = Split(str);
        }

        /// <summary>
        /// Finds the group that holds this exact element object. The element type does not override
        /// Equals, so Contains compares references, and a new element with the same text is not
        /// found. Returns null when no group holds the element.
        /// </summary>
        public IList<HitachiDitReadingElement> GetCountainer(HitachiDitReadingElement value)
        {
            foreach (IList<HitachiDitReadingElement> s in Items)
            {
                if (s.Contains(value)) { return s; }
            }
            return null;
        }

        private static readonly string largeKanaSet;
        private static readonly string smallKanaSet;
        private static readonly string splitPtn;

        private IList<IList<HitachiDitReadingElement>> Split(string str)
        {
            // Null or blank input becomes an empty string, which yields no elements and no groups.
            if (string.IsNullOrWhiteSpace(str)) { str = ""; }
            // The whole pattern is one capturing group, so Split keeps each matched token, and the
            // Where drops empty strings and the leftover text between tokens. For example, カ’ナ｜ア
            // gives カ’, ナ, ｜ and ア.
            var arr = Regex.Split(str, splitPtn).Where(s => Regex.IsMatch(s, splitPtn)).Select(s => new HitachiDitReadingElement(s)).ToList();
            var r = SplitSeparater(arr).ToList();
            foreach (IList<HitachiDitReadingElement> list in r)
            {
                SetPosition(list);
            }
            return r;
        }

        private readonly IList<IList<HitachiDitReadingElement>> Items;

        /// <summary>
        /// Each group is a run of Char elements plus the separator that follows it, if any. The scan
        /// then goes on after that separator.
        /// </summary>
        private IEnumerable<IList<HitachiDitReadingElement>> SplitSeparater(IList<HitachiDitReadingElement> orig)
        {
            // Example: カ’, ナ, ｜, ア becomes [カ’, ナ, ｜] and [ア]. Two separators in a row, such as ｜
            // and ／, become [｜] and [／].
            var seq = orig.AsEnumerable();
            while (seq.Any())
            {
                var buff = seq.TakeWhile(s => s.ElementType == ElementType.Char).ToList();
                seq = seq.SkipWhile(s => s.ElementType == ElementType.Char);
                buff.AddRange(seq.Take(1));
                yield return buff;
                seq = seq.Skip(1);
            }
        }

        private void SetPosition(IList<HitachiDitReadingElement> a)
        {
            // Only the first accented element in a group keeps HasAccent, and any later marks are
            // cleared. Positions then follow that element's index k. With no accent, the first
            // element is Low and the rest are High. With k = 0, the first is High and the rest are
            // Low. Otherwise index 0 is Low, indexes 1 through k are High and the rest are Low.
            // For example, ア, カ’, ナ (k = 1) becomes Low, High, Low. Separator elements in the
            // group are counted like any other element.
            HitachiDitReadingElement findElement = a.FirstOrDefault(s => s.HasAccent);
            int findPosition = 0;
            if (findElement == null) { findPosition = -1; }
            else
            {
                findPosition = a.IndexOf(findElement);
            }
            for (int i = 0; i < a.Count; i++)
            {
                if (findPosition == i) { a[i].HasAccent = true; }
                else
                {
                    a[i].HasAccent = false;
                }
                if (findPosition < 0)
                {
                    a[i].HasAccent = false;
                    if (i == 0) { a[i].Position = ElementPosition.Low; }
                    else
                    {
                        a[i].Position = ElementPosition.High;
                    }
                }
                else if (findPosition == 0)
                {
                    if (findPosition == i) { a[i].HasAccent = true; }
                    if (i == 0) { a[i].Position = ElementPosition.High; }
                    else
                    {
                        a[i].Position = ElementPosition.Low;
                    }
                }
                else if (i >= 1 && i <= findPosition) { a[i].Position = ElementPosition.High; }
                else
                {
                    a[i].Position = ElementPosition.Low;
                }
            }
        }

        public override string ToString()
        {
            return string.Concat(Items.SelectMany(s => s).Select(s => s.ToString()));
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Items.SelectMany(s => s).GetEnumerator();
        }

        public IEnumerator<HitachiDitReadingElement> GetEnumerator()
        {
            return Items.SelectMany(s => s).GetEnumerator();
        }

        static HitachiDictReading()
        {
            // The static constructor fills these patterns before any instance runs Split. The
            // accent mark in the pattern is the same ’ character that HitachiDitReadingElement
            // checks for.
            largeKanaSet = "[アイウエオカガキギクグケゲコゴサザシジスズセゼソゾタダチヂツヅテデトドナニヌネノハバパヒビピフブプヘベペホボポマミムメモヤユヨラリルレロワヰヱヲンヴー]";
            smallKanaSet = "[ァィゥェォッャュョヮヵヶ]";

            // A token is either one large kana followed by any small kana and an optional accent
            // mark, or a single ｜ or ／ separator.
            splitPtn = string.Format("((?:{0}{1}*’?)|(?:[｜／]))", largeKanaSet, smallKanaSet);
        }
    }
}

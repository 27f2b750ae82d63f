using System.Linq;
using System.Text;
using Cydevex.Voices.Hitachi.Phonetic;

namespace Cydevex.Voices.Phonetic
{
    /// <summary>
    /// Hitachi phonetic symbols (half-width kana morae, ' after the accented mora, / between words,
    /// | between phrases) to L&amp;H+ as the Japanese keyboard writes it: morae joined by the
    /// syllable mark ".", '1 before the accented mora, ー as the length mark of the vowel before,
    /// a space between words. Waits, speed and pitch marks and the devoicing mark &gt; have no
    /// L&amp;H+ form and are left out; so is a mora that the keyboard does not hold.
    /// "ｶﾞｯｺ'ｰ" gives "ga.Q.'1ko:".
    /// </summary>
    public class SymToLandHplusPhoneticConverter
    {
        private const string SmallVowels = "ァィゥェォャュョ";

        public string Convert(string sym)
        {
            var words = new HitachiSym(sym).SelectMany(l => l).SelectMany(p => p);
            return string.Join(" ", words.Select(ConvertWord).Where(w => w.Length > 0));
        }

        private static string ConvertWord(Word word)
        {
            var sb = new StringBuilder();
            foreach (var m in word)
            {
                // Half-width to full-width kana, voicing marks joined: ｶﾞ to ガ.
                var kana = m.Kana.Replace(">", "").Normalize(NormalizationForm.FormKC);
                // A small ッ comes as the end of the mora before it.
                var geminate = kana.Length > 1 && kana.EndsWith("ッ");
                kana = kana.TrimEnd('ッ');
                var lhp = Lookup(kana);
                if (lhp == ":")
                {
                    sb.Append(lhp);
                }
                else if (lhp.Length > 0)
                {
                    if (sb.Length > 0) { sb.Append('.'); }
                    if (m.HasAccent) { sb.Append("'1"); }
                    sb.Append(lhp);
                }
                if (geminate) { sb.Append(sb.Length > 0 ? ".Q" : "Q"); }
            }
            return sb.ToString();
        }

        private static string Lookup(string kana)
        {
            if (JapanesePhoneticNotation.ByKana.TryGetValue(kana, out var k)) { return k.LandHplus; }
            // A pair the keyboard lacks, e.g. キェ: the consonant of the first and the small vowel.
            if (kana.Length == 2 && SmallVowels.IndexOf(kana[1]) >= 0
                && JapanesePhoneticNotation.ByKana.TryGetValue(kana.Substring(0, 1), out var c))
            {
                var v = JapanesePhoneticNotation.ByKana[((char)(kana[1] + 1)).ToString()].LandHplus;
                return c.LandHplus.Substring(0, c.LandHplus.Length - 1) + v;
            }
            return "";
        }
    }
}

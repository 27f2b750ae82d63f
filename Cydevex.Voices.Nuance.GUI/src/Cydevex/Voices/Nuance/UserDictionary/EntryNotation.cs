using Cydevex.Voices.Dictionary;

namespace Cydevex.Voices.Nuance.UserDictionary
{
    /// <summary>
    /// How an entry's reading is written: ordinary text, L&amp;H+ phonetic symbols, or pinyin.
    /// The value is the entry's Kind.
    /// </summary>
    public enum EntryNotation
    {
        Orthographic = 0,
        LHp = 1,
        Pinyin = 2,
    }

    public static class EntryNotationExtension
    {
        public static string GetDisplayString(this EntryNotation en)
        {
            switch (en)
            {
                case EntryNotation.LHp: return "発音記号 (L&H+)";
                case EntryNotation.Pinyin: return "ピンイン";
                default: return "表記";
            }
        }

        public static EntryNotation GetEntryNotation(this VoiceDictionaryEntry e)
        {
            return NuanceDictionaryEntryUtil.GetEntryNotation(e.Kind);
        }
    }
}

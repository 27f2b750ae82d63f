/*
 * Builds user dictionary entries whose Kind is the number of the chosen notation; the three public
 * methods differ only in that notation, and all pass the word and reading through unchanged.
 */
using Cydevex.Voices.Dictionary;

namespace Cydevex.Voices.Nuance.UserDictionary
{
    /// <summary>
    /// Makes a dictionary entry of one notation: the word and its reading in that notation.
    /// </summary>
    public class NuanceEntryFactory
    {
        public VoiceDictionaryEntry CreateOrthographic(string word, string reading)
        {
            return Create(word, reading, EntryNotation.Orthographic);
        }

        public VoiceDictionaryEntry CreateLHp(string word, string reading)
        {
            return Create(word, reading, EntryNotation.LHp);
        }

        public VoiceDictionaryEntry CreatePinyin(string word, string reading)
        {
            return Create(word, reading, EntryNotation.Pinyin);
        }

        private static VoiceDictionaryEntry Create(string word, string reading, EntryNotation en)
        {
            // Kind stores the enum's int, e.g. Pinyin gives 2, which GetEntryNotation and
            // DictionaryWriter later turn back into the notation.
            return new VoiceDictionaryEntry() { Word = word, Reading = reading, Kind = (int)en };
        }
    }
}

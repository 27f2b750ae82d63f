/*
 * Presents the HitVoice user dictionaries as an IVoiceDictionary by loading the words of the V3
 * and V4 engines held by a HitVoiceSwitcher into one in-memory map keyed by word. Register and
 * UnRegister change only that map and set the dirty flag. Save writes back in a fixed order: it
 * deletes every word the engines currently report through the switcher, registers every in-memory
 * entry, calls UpdateUserDic, and then reloads the map from the engines. Restore drops unsaved
 * edits by reloading the same way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Cydevex.JukeDoX;
using Cydevex.Voices.Dictionary;
using Serilog;

namespace Cydevex.Voices.Hitachi
{
    public class HitVoiceDictionary : IVoiceDictionary
    {
        internal HitVoiceDictionary(HitVoiceSwitcher hv)
        {
            // Loading happens here, so constructing the object reads both engine dictionaries at
            // once.
            hitvoice = hv;
            compare = new DictionaryEntryComparer();
            IEnumerable<VoiceDictionaryEntry> entries = GetEntries(hv);
            dictionary = CreateDictionary(entries);
            modified = false;
        }

        public IEnumerable<string> GetWords()
        {
            return dictionary.Select(kv => kv.Key);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Both enumerators return entries sorted by word with DictionaryEntryComparer, whereas
            // GetWords returns keys in the map's own unspecified order.
            return dictionary.Values.OrderBy(e => e.Word, compare).GetEnumerator();
        }

        public IEnumerator<VoiceDictionaryEntry> GetEnumerator()
        {
            return dictionary.Values.OrderBy(e => e.Word, compare).GetEnumerator();
        }

        public string DisplayName
        {
            get { return "標準音声(日本語)"; }
        }

        public VoiceEngine Engine
        {
            get { return VoiceEngine.HitVoice; }
        }

        public Language Language
        {
            get
            {
                return null;
            }
        }

        public bool Contains(string word)
        {
            return dictionary.ContainsKey(word);
        }

        public VoiceDictionaryEntry Get(string word)
        {
            // An unknown word gives null instead of an exception.
            if (Contains(word)) { return dictionary[word]; }
            return null;
        }

        public void Register(VoiceDictionaryEntry ne)
        {
            // If the word is already present under the map's comparer, Add throws and the dirty
            // flag keeps its old value.
            dictionary.Add(ne.Word, ne);
            modified = true;
        }

        public void UnRegister(string w)
        {
            // Removing a word that is not there does nothing and leaves the dirty flag as it was.
            if (dictionary.ContainsKey(w))
            {
                dictionary.Remove(w);
                modified = true;
            }
        }

        public void Save()
        {
            // The engines' words are deleted before the writes so that words removed from the map
            // also leave the engines. SaveEntries(this) then writes the entries in sorted
            // enumeration order.
            Clear();
            SaveEntries(this);
            hitvoice.UpdateUserDic();
            Reload();
            modified = false;
            return;
        }

        public void Restore()
        {
            Reload();
            modified = false;
        }

        public bool IsDirty()
        {
            return modified;
        }

        private Dictionary<string, VoiceDictionaryEntry> CreateDictionary(IEnumerable<VoiceDictionaryEntry> entries)
        {
            // Keys are compared by Japanese culture rules, case-sensitively, not ordinally.
            var d = new Dictionary<string, VoiceDictionaryEntry>(StringComparer.Create(CultureInfo.GetCultureInfo("ja"), false));
            foreach (VoiceDictionaryEntry e in entries)
            {
                try
                {
                    d.Add(e.Word, e);
                }
                catch (Exception ex)
                {
                    // A duplicate or null word makes Add throw. The entry already in the map is
                    // kept, the error is logged, a failed assertion goes to the Trace listeners,
                    // and loading goes on with the next entry.
                    Log.Logger.Here().Error(ex, "辞書の初期化に失敗しました。");
                    System.Diagnostics.Trace.Assert(false, "辞書の初期化に失敗しました。",ex.ToString());
                }
            }
            return d;
        }

        private void Reload()
        {
            IEnumerable<VoiceDictionaryEntry> entries = GetEntries(hitvoice);
            dictionary = CreateDictionary(entries);
        }

        private void Clear()
        {
            // The word list is collected in full before DicOpen, because reading it opens and
            // closes each engine dictionary on its own.
            string[] words = GetWords(hitvoice);
            hitvoice.DicOpen();
            foreach (string w in words)
            {
                hitvoice.DicDelWord(w);
            }
            // Writes end with DicClose(true), while the reads in ReadDict close with false.
            hitvoice.DicClose(true);
        }

        private void SaveEntries(IEnumerable<VoiceDictionaryEntry> es)
        {
            hitvoice.DicOpen();
            foreach (VoiceDictionaryEntry e in es)
            {
                // Every word gets the same fixed WordOption, and the entry's own Option value is
                // not passed to the engine.
                var option = GetWordOption();
                hitvoice.DicRegWordEx(e.Word, e.Reading, e.Kind, option);
            }
            hitvoice.DicClose(true);
        }

        class ListWordExResultComparer : IEqualityComparer<HitVoiceDicListWordExResult>
        {
            /// <summary>
            /// Two results count as equal when their words match under invariant culture rules, and
            /// the hash uses the same rules so Distinct groups them consistently.
            /// </summary>
            public bool Equals(HitVoiceDicListWordExResult x, HitVoiceDicListWordExResult y)
            {
                return x.Word.Equals(y.Word,StringComparison.InvariantCulture);
            }

            public int GetHashCode(HitVoiceDicListWordExResult obj)
            {
                return StringComparer.InvariantCulture.GetHashCode(obj.Word);
            }
        }

        private static IEnumerable<VoiceDictionaryEntry> GetEntries(HitVoiceSwitcher hv)
        {
            // ReadDict is lazy, so these lines do not touch the engines yet; the ToArray below
            // runs both reads, V4 first.
            IEnumerable<HitVoiceDicListWordExResult> v3Results = ReadDict(hv.V3);
            IEnumerable<HitVoiceDicListWordExResult> v4Results = ReadDict(hv.V4);

            IEnumerable<HitVoiceDicListWordExResult> v3Words = v3Results.Where(r => !r.HasError);
            IEnumerable<HitVoiceDicListWordExResult> v4Words = v4Results.Where(r => !r.HasError);
            // V4 results come first, so when a word is in both engines Distinct keeps the V4
            // reading and kind: a word read as A in V4 and as B in V3 yields one entry with A.
            // Results flagged with an error were already filtered out.
            return v4Words.Concat(v3Words).Distinct(new ListWordExResultComparer()).ToArray().Select(CreateEntry);
        }

        private static VoiceDictionaryEntry CreateEntry(HitVoiceDicListWordExResult arg)
        {
            // Loaded entries always carry Option 0.
            return new VoiceDictionaryEntry { Word = arg.Word, Reading = arg.Reading, Kind = arg.Hinshi, Option = 0};
        }

        /// <summary>
        /// This method is lazy, so nothing runs until it is enumerated. On a count error it closes
        /// the dictionary and ends early.
        /// </summary>
        private static IEnumerable<HitVoiceDicListWordExResult> ReadDict(HitVoiceWrapper v)
        {
            v.DicOpen();
            HitVoiceDicGetCountResult c = v.DicGetCount();
            if (c.HasError) { v.DicClose(false); yield break; }
            // A count of zero or less yields no items, and the dictionary is still closed below.
            if (c.Count > 0)
            {
                for (int i = 0; i < c.Count; i++)
                {
                    yield return v.DicListWordEx(i);
                }
            }
            v.DicClose(false);
        }

        private static string[] GetWords(HitVoiceSwitcher hv)
        {
            // Reads the engines, not the in-memory map, so Clear deletes what the engines hold at
            // that moment.
            return GetEntries(hv).Select(v=>v.Word).ToArray();
        }

        private static WordOption GetWordOption()
        {
            return new WordOption {futsuOpt1 = 1, futsuOpt2 = 2};
        }

        private readonly HitVoiceSwitcher hitvoice;
        private readonly DictionaryEntryComparer compare;

        /// <summary>
        /// Reload replaces this map as a whole. Register and UnRegister set modified, and Save and
        /// Restore clear it.
        /// </summary>
        private Dictionary<string, VoiceDictionaryEntry> dictionary;
        private bool modified;
    }
}

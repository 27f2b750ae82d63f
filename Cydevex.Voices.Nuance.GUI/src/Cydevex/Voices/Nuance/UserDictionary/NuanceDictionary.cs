using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Cydevex.Voices.Dictionary;

namespace Cydevex.Voices.Nuance.UserDictionary
{
    /// <summary>
    /// The user dictionary of one language, one entry per word in word order, read from its file
    /// when made. Changes stay in memory until Save; a change tells the list that shows it.
    /// </summary>
    public class NuanceDictionary : IEnumerable<VoiceDictionaryEntry>, INotifyCollectionChanged
    {
        private static readonly DictionaryEntryEqualityComparer compare = new DictionaryEntryEqualityComparer();
        private readonly SortedDictionary<string, VoiceDictionaryEntry> entries
            = new SortedDictionary<string, VoiceDictionaryEntry>(new DictionaryEntryComparer());
        private bool dirty;

        public NuanceDictionary(LanguageCode languageCode, string path)
        {
            LanguageCode = languageCode;
            Path = path;
            foreach (var e in DictionaryReader.Read(path))
            {
                entries[e.Word] = e;
            }
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public LanguageCode LanguageCode { get; }

        /// <summary>The dictionary file; null at design time.</summary>
        public string Path { get; }

        public bool Contains(string word)
        {
            return entries.ContainsKey(word);
        }

        /// <summary>True when the word is there with the same reading and kind.</summary>
        public bool Contains(VoiceDictionaryEntry e)
        {
            return e != null && entries.TryGetValue(e.Word, out var x) && compare.Equals(x, e);
        }

        /// <summary>The word's entry, or null.</summary>
        public VoiceDictionaryEntry Get(string word)
        {
            return entries.TryGetValue(word, out var e) ? e : null;
        }

        /// <summary>A word that is there already gets the new entry.</summary>
        public void Register(VoiceDictionaryEntry e)
        {
            entries[e.Word] = e;
            Changed();
        }

        public void UnRegister(string word)
        {
            if (entries.Remove(word))
            {
                Changed();
            }
        }

        public bool IsDirty()
        {
            return dirty;
        }

        public void Save()
        {
            using (var w = new DictionaryWriter(Path))
            {
                w.Write(this);
            }
            dirty = false;
        }

        public IEnumerator<VoiceDictionaryEntry> GetEnumerator()
        {
            return entries.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            return LanguageCode.ToString();
        }

        private void Changed()
        {
            dirty = true;
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}

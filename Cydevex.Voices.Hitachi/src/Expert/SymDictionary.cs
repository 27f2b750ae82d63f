/*
 * Keeps symbol entries sorted by word with DictionaryEntryComparer and rejects words that compare
 * equal, because every insertion passes through InsertItem, including those made by Add and by the
 * copying constructor; lookups then search by exact string equality on Word.
 */
using Cydevex.Voices.Dictionary;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Cydevex.Voices.Hitachi.Expert
{
    internal class SymDictionary : ObservableCollection<SymEntry>
    {
        public SymDictionary() : base()
        {
        }
        public SymDictionary(IEnumerable<SymEntry> ents) : base()
        {
            // A duplicate word in ents throws InvalidOperationException partway through the copy.
            foreach (var ent in ents) this.Add(ent);
        }

        public bool Contains(string str)
        {
            return this.Any(e => e.Word == str);
        }
        public bool Remove(string word)
        {
            var ent = this.FirstOrDefault(e => e.Word == word);
            return (ent == null) ? false : this.Remove(ent);
        }
        public string GetSym(string str)
        {
            return this.FirstOrDefault(e => e.Word == str)?.Sym;
        }
        public IEnumerable<string> Keys()
        {
            return this.Select(e => e.Word);
        }

        protected override void InsertItem(int index, SymEntry item)
        {
            var comparer = new DictionaryEntryComparer();
            for (int i = 0; i < this.Count; i++)
            {
                // Example: with words A and C, inserting B passes A (-1) and goes in before C (1);
                // the given index is used only when no existing word sorts after the new one.
                switch (System.Math.Sign(comparer.Compare(this[i].Word, item.Word)))
                {
                    case -1:
                        //続行
                        break;
                    case 0:
                        throw new System.InvalidOperationException("Cannot insert duplicated items");
                    case 1:
                        base.InsertItem(i, item);
                        return;
                }
            }
            base.InsertItem(index, item);
        }
    }
}

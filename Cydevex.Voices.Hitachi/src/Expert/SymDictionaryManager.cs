/*
 * Holds the symbol dictionary for a Hitachi setting, loading it from HitachiSymPath through
 * SymDictionaryReader and writing it back through SymDictionaryWriter. Registering, unregistering
 * and importing go through TryRegister or the dictionary's Remove and raise IsDirty. Save clears
 * IsDirty only after the main file is written, and Reset reloads the file. The parameterless
 * constructor supplies two fixed sample entries and no setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Serilog;
using Cydevex.JukeDoX;

namespace Cydevex.Voices.Hitachi.Expert
{
    public class SymDictionaryManager
    {
        #region Member Variables

        private readonly IHitachiSetting set;

        private SymDictionary dictionary;

        #endregion

        #region Methods
        public SymDictionaryManager()
        {
            this.set = null;
            this.dictionary = new SymDictionary();
            var e = new SymEntry()
            {
                Word = "サンプル",
                Sym = "ｻﾝﾌﾟﾙ"
            };
            var e2 = new SymEntry()
            {
                Word = "サンプル入力",
                Sym = "ｻﾝﾌﾟﾙﾆｭｳﾘｮｸ"
            };
            this.dictionary.Add(e);
            this.dictionary.Add(e2);
        }

        public SymDictionaryManager(IHitachiSetting set)
        {
            this.set = set;

            var reader = new SymDictionaryReader(set);
            this.dictionary = new SymDictionary(reader.GetEntries(set.HitachiSymPath));
        }

        /// <summary>
        /// Edits made directly on the returned collection do not set IsDirty, and Reset swaps in a
        /// different instance.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<SymEntry> Dictionary
        {
            get { return this.dictionary; }
        }

        public bool IsDirty { get; private set; }

        public string GetSym(string text)
        {
            return this.dictionary.FirstOrDefault(e => e.Word == text)?.Sym;
        }

        public IEnumerable<string> Keys()
        {
            return this.dictionary.Select(e => e.Word);
        }

        public bool Contains(string word)
        {
            return this.dictionary.Contains(word);
        }

        /// <summary>
        /// When the word is already present, check decides: true removes the old entry and adds e
        /// in its sorted place, while false returns false and leaves IsDirty unchanged.
        /// </summary>
        public bool TryRegister(SymEntry e, Func<bool> check)
        {
            if (this.dictionary.Contains(e.Word))
            {
                if (check())
                {
                    Unregister(e.Word);
                }
                else
                {
                    return false;
                }
            }
            this.dictionary.Add(e);
            this.IsDirty = true;
            return true;
        }

        /// <summary>
        /// IsDirty is set even when no entry matched and false is returned.
        /// </summary>
        public bool Unregister(string word)
        {
            this.IsDirty = true;
            return this.dictionary.Remove(word);
        }
        public bool Unregister(SymEntry e)
        {
            this.IsDirty = true;
            return this.dictionary.Remove(e);
        }

        public void Export(string s)
        {
            if (s != null)
            {
                var listWriter = new SymDictionaryWriter(set);
                listWriter.Write(s, this.dictionary);
            }
        }
        /// <summary>
        /// A null path does nothing; otherwise IsDirty becomes true after each entry that is read,
        /// including ones that check rejected.
        /// </summary>
        public void Import(string s, Func<bool> check)
        {
            if (s != null)
            {
                var listReader = new SymDictionaryReader(set);
                foreach (var e in listReader.GetEntries(s))
                {
                    TryRegister(e, check);
                    IsDirty = true;
                }
            }
        }

        public void Save()
        {
            try
            {
                var writer = new SymDictionaryWriter(set);
                try
                {
                    // A failed backup is only logged, so the main file is still written.
                    var backuppath = GetBackupPath();
                    writer.Write(backuppath, this.dictionary);
                }catch(System.Exception e)
                {
                    Serilog.Log.Logger.Here().Error(e, "Buckup writing error.");
                }
                try
                {
                    writer.Write(set.HitachiSymPath, this.dictionary);
                    // Reached only when the write did not throw, so a failed write keeps the
                    // unsaved state.
                    IsDirty = false;
                }
                catch (System.Exception e)
                {
                    Serilog.Log.Logger.Here().Error(e, "Write error.");
                }
            }catch (System.Exception e)
            {
                Serilog.Log.Logger.Here().Error(e, "Error.");
            }
        }
        /// <summary>
        /// Dictionary now returns a new collection, so anything bound to the old one stops seeing
        /// changes. IsDirty is cleared, because the collection matches the file again.
        /// </summary>
        public void Reset()
        {
            // Unsaved edits are discarded, and the file at HitachiSymPath is read again.
            var reader = new SymDictionaryReader(set);
            this.dictionary = new SymDictionary(reader.GetEntries(set.HitachiSymPath));
            IsDirty = false;
        }

        private string GetBackupPath()
        {
            var dir = System.IO.Path.Combine(set.HitachiDictBackupFolder, "sym");
            // Creates the sym subfolder if it is missing, so the writer has a place for the
            // backup.
            System.IO.Directory.CreateDirectory(dir);
            // Names have minute resolution, so saves within the same minute target the same backup
            // file.
            var s = System.DateTime.Now.ToString("yyyyMMddHHmm") + ".txt";
            return System.IO.Path.Combine(dir, s);
        }

        #endregion

    }
}

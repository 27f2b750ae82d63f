/*
 * Acts as a view model over a fixed set of user dictionaries, one of which is the selected
 * Dictionary that the editing commands act on. Delete, Save, Export and Import return without
 * effect when nothing is selected. Import runs the importer's output through the filter and then
 * writes each surviving entry into the selected dictionary, replacing any entry with the same
 * word. Each save first backs up the dictionary's on-disk contents and then writes it; SaveAll
 * does this only for dictionaries reporting changes. Errors during backup or save are logged and
 * rethrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Serilog;
using Cydevex.JukeDoX;
using Cydevex.Voices.Dictionary;

namespace Cydevex.Voices.Nuance.UserDictionary
{
    public class NuanceDictionaryManager : INotifyPropertyChanged
    {
        private readonly INuanceSetting set;
        private readonly SAPI.NuanceSAPIVoices nuanceSapi;
        private readonly NuanceFolder folder;
        private readonly IImportFilter filter;
        private readonly INuanceImporter importer;
        private readonly INuanceExporter exporter;

        public NuanceDictionaryManager(
            IEnumerable<NuanceDictionary> dics,
            INuanceSetting set,
            INuanceImporter imp,
            INuanceExporter exp, 
            IImportFilter filter)
        {
            this.set = set;
            folder = new NuanceFolder(set);
            this.filter = filter;
            this.importer = imp;
            this.exporter = exp;
            nuanceSapi = new SAPI.NuanceSAPIVoices(set);
            // An empty sequence leaves Dictionary null, which turns every single-dictionary
            // command into a no-op.
            Dictionaries = dics.ToArray();
            Dictionary = Dictionaries.FirstOrDefault();
        }
        private NuanceDictionary[] _Dictionaries;
        private NuanceDictionary _Dictionary;
        public NuanceDictionary[] Dictionaries
        {
            get { return _Dictionaries; }
            set
            {
                if (value == _Dictionaries) { return; }
                _Dictionaries = value;
                RaisePropertyChanged();
            }
        }

        public NuanceDictionary Dictionary
        {
            get { return _Dictionary; }
            set
            {
                if (value == _Dictionary) { return; }
                _Dictionary = value;
                RaisePropertyChanged();
            }
        }

        private VoiceDictionaryEntry _SelectedEntry;
        public VoiceDictionaryEntry SelectedEntry
        {
            get { return _SelectedEntry; }
            set
            {
                if (value == _SelectedEntry) { return; }
                _SelectedEntry = value;
                RaisePropertyChanged();
            }

        }

        public void Delete()
        {
            if (this.Dictionary == null) { return; }
            if (SelectedEntry == null) { return; }
            // Removal is by the selected entry's word, not by entry identity.
            this.Dictionary.UnRegister(SelectedEntry.Word);
        }

        public void Save()
        {
            if (this.Dictionary == null) { return; }
            // The backup must come first so it captures the file as it was before this save
            // overwrites it; a failed backup throws and skips the save.
            BackUp(this.Dictionary);
            Save(this.Dictionary);

        }

        public void Export()
        {
            if (this.Dictionary == null) { return; }
            exporter.Export(this.Dictionary);
        }

        public void Import()
        {
            if (this.Dictionary == null) { return; }
            var imported = importer.Import();
            var entries = filter.Filter(imported);

            // A null or empty filter result ends the import with no change to the dictionary.
            if (entries == null) { return; }
            if (!entries.Any()) { return; }

            foreach (var item in entries)
            {
                // An existing entry with the same word is removed first, so the imported entry
                // replaces it instead of being registered alongside it.
                if (this.Dictionary.Contains(item.Word))
                {
                    this.Dictionary.UnRegister(item.Word);
                }
                this.Dictionary.Register(item);
            }
        }

        public void SaveAll()
        {
            foreach (var item in this.Dictionaries)
            {
                // Clean dictionaries are neither backed up nor rewritten.
                if (item.IsDirty())
                {
                    BackUp(item);
                    Save(item);
                }
            }
        }

        public bool IsDirty()
        {
            // True if any dictionary has unsaved changes; an empty array gives false.
            return Dictionaries.Any(d => d.IsDirty());
        }


		public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged([CallerMemberName] string name = "")
        {
            var handler = PropertyChanged;
            if (handler == null) { return; }
            var e = new PropertyChangedEventArgs(name);
            handler(this, e);
        }


        private void Save(NuanceDictionary d)
        {
            try
            {
                // A null dictionary is skipped; a failure is logged and rethrown so the caller
                // still sees it.
                d?.Save();
            }
            catch (Exception err)
            {
                Log.Logger.Here().Error(err, "");
                throw;
            }
        }
        private void BackUp(NuanceDictionary d)
        {
            try
            {
                // The backup location comes from the folder helper and is chosen by the
                // dictionary's language code.
                var backup = folder.GetBackupPath(d.LanguageCode);
                using (var w = new DictionaryWriter(backup))
                {
                    // The version in the file, before this save.
                    w.Write(new NuanceDictionary(d.LanguageCode, d.Path));
                }
            }
            catch (Exception err)
            {
                Log.Logger.Here().Error(err, "");
                throw;
            }
        }

    }
}

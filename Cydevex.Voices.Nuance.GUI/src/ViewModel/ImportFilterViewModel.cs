/*
 * Backs the import filter window. Reset clears Result and fills Entries with one ImportEntry per
 * imported entry, each paired with the dictionary's current entry. Continue turns the entries into
 * the list to import, and Cancel sets Result to null. ImportFilter.Filter calls Reset, shows the
 * window and then reads Result, so it gets whatever the last command left there when the window
 * closed.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Cydevex.Voices.Dictionary;
using Cydevex.Voices.Nuance.GUI.Model;
using Cydevex.Voices.Nuance.UserDictionary;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Cydevex.Voices.Nuance.GUI.ViewModel
{
    public class ImportFilterViewModel : ViewModelBase
    {
        private readonly NuanceDictionaryManager model;

        private RelayCommand _OnClose = null;

        private RelayCommand _Continue = null;

        private RelayCommand _Cancel = null;

        private ObservableCollection<ImportEntry> _Entries = null;
        /// <summary>
        /// Initializes a new instance of the ImportFilterViewModel class.
        /// </summary>
        public ImportFilterViewModel(INuanceService ns) : base(Messenger.Default) { 
            // The dictionary manager is fetched once; Reset uses it to look up the current entry
            // for each imported word.
            model = ns.GetDictionaries();
            // In the designer, the list holds five identical sample pairs.
            if (this.IsInDesignMode)
            {
                Entries = new ObservableCollection<ImportEntry>();
                Entries.Add(new ImportEntry(new VoiceDictionaryEntry() { Word = "単語1", Reading = "読み1" }, new VoiceDictionaryEntry() { Word = "単語2", Reading = "読み2" }));
                Entries.Add(new ImportEntry(new VoiceDictionaryEntry() { Word = "単語1", Reading = "読み1" }, new VoiceDictionaryEntry() { Word = "単語2", Reading = "読み2" }));
                Entries.Add(new ImportEntry(new VoiceDictionaryEntry() { Word = "単語1", Reading = "読み1" }, new VoiceDictionaryEntry() { Word = "単語2", Reading = "読み2" }));
                Entries.Add(new ImportEntry(new VoiceDictionaryEntry() { Word = "単語1", Reading = "読み1" }, new VoiceDictionaryEntry() { Word = "単語2", Reading = "読み2" }));
                Entries.Add(new ImportEntry(new VoiceDictionaryEntry() { Word = "単語1", Reading = "読み1" }, new VoiceDictionaryEntry() { Word = "単語2", Reading = "読み2" }));
            }

        }

        public RelayCommand OnClose
        {
            get
            {
                // Each command is created on the first get and reused after that.
                return _OnClose ?? (_OnClose = new RelayCommand(ExecuteOnClose));
            }
        }

        public RelayCommand Continue
        {
            get
            {
                return _Continue ?? (_Continue = new RelayCommand(ExecuteContinue));
            }
        }

        public RelayCommand Cancel
        {
            get
            {
                return _Cancel ?? (_Cancel = new RelayCommand(ExecuteCancel));
            }
        }

        /// <summary>
        /// null if cancel else importing entries
        /// </summary>
        public IEnumerable<VoiceDictionaryEntry> Result { get; private set; }

        public ObservableCollection<ImportEntry> Entries
        {
            get
            {
                return _Entries;
            }

            set
            {
                // Reference comparison: assigning the same collection again raises no change
                // notification.
                if (_Entries == value)
                {
                    return;
                }

                _Entries = value;
                RaisePropertyChanged();
            }
        }

        public void Reset(IEnumerable<VoiceDictionaryEntry> es)
        {
            // A window closed without Continue or Cancel imports nothing, not the last import.
            Result = null;
            // A new collection is assigned on each call, so bindings are notified even though the
            // container shares one instance of this view model.
            Entries = new ObservableCollection<ImportEntry>(ImportLogic.CreateEntries(model, es));
        }

        private void ExecuteOnClose()
        {
        }

        private void ExecuteContinue()
        {
            // Deferred: GetProcess runs for each entry only when the caller enumerates Result, and
            // entries for which it returns null are left out of the import.
            Result = Entries.Select(e=>e.GetProcess()).Where(e=>e != null);
        }

        private void ExecuteCancel()
        {
            // Same outcome as closing the window without using any command.
            Result = null;
        }
    }
}

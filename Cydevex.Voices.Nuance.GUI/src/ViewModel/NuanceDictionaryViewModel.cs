/*
 * Drives the main dictionary window. It exposes the dictionary manager, voices and test player
 * taken from the services and wraps their operations in commands. It also keeps a list of
 * selectable notations that follows the open dictionary's language, offering pinyin only when that
 * language supports it. Add and edit do not open dialogs themselves: they send a message with the
 * chosen notation, and the dialog manager opens the matching dialog. Closing offers to save when
 * the manager reports unsaved changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Cydevex.Voices.Nuance.UserDictionary;
using Cydevex.Voices.Nuance.SAPI;
using Cydevex.Voices.Nuance.GUI.Messaging;
using Cydevex.Voices.Hitachi;
using Cydevex.Voices.Phonetic;
using Cydevex.Voices.Nuance.GUI.Model;
using Cydevex.Voices.Dictionary;
using System.ComponentModel;
using static Cydevex.Voices.Nuance.UserDictionary.EntryNotationExtension;

namespace Cydevex.Voices.Nuance.GUI.ViewModel
{
    public class NuanceDictionaryViewModel : ViewModelBase
    {
        /// <summary>
        /// Pairs of display text and notation, built once in the static constructor and shared by
        /// every instance.
        /// </summary>
        private static readonly Tuple<string, EntryNotation>[] entryNotationsWithPinyin;
        private static readonly Tuple<string, EntryNotation>[] entryNotationsWithoutPinyin;

        private readonly HitVoiceControl hitVoice;
        private readonly SymToLandHplusPhoneticConverter symToLHp;

        public NuanceDictionaryViewModel(IHitvoiceService hs, INuanceService ns) : base(Messenger.Default)
        {
            hitVoice = hs.GetHitVoice();
            symToLHp = hs.GetSymToLhp();
            DictMan = ns.GetDictionaries();
            DictMan.PropertyChanged += DictMan_PropertyChanged;
            NuanceSAPI = ns.GetVoice();
            TestPlayer = ns.GetTestPlay();
            // In the designer, a sample orthographic entry is registered before the notations are
            // set.
            if (this.IsInDesignMode)
            {
                var v = new VoiceDictionaryEntry() { Word = "サンプル", Reading = "サンプル", Kind = NuanceDictionaryEntryUtil.GetOrthographicKind() };
                DictMan.Dictionary.Register(v);
                SetEntryNotations();
            } else
            {
                SetEntryNotations();
            }
            // SetEntryNotations leaves EntryNotations null when there is no dictionary; the
            // notation then stays Orthographic.
            EntryNotation = EntryNotations?.FirstOrDefault()?.Item2 ?? EntryNotation.Orthographic;
            // The lambda reads EntryNotation when the command runs, so the message carries the
            // notation selected at that moment. Both notation lists begin with Orthographic, so
            // the initial notation is Orthographic in every case.
            Add = new RelayCommand(() => MessengerInstance.Send(new AddEntryMessage(EntryNotation)));
            Edit = new RelayCommand(OnEdit);
            Delete = new RelayCommand(DictMan.Delete);
            Import = new RelayCommand(() => DictMan.Import());
            Export = new RelayCommand(() => DictMan.Export());
            TestPlay = new RelayCommand(TestPlayFunc);
            // The Save command calls the manager's Save, while closing calls SaveAll.
            Save = new RelayCommand(() => DictMan.Save());
            OnClose = new RelayCommand(OnCloseFunc);

        }

        #region Commands
        /// <summary>
        /// Gets the Add Command
        /// </summary>
        public RelayCommand Add { get; }
        /// <summary>
        /// Gets the Edit Command.
        /// </summary>
        public RelayCommand Edit { get; }
        /// <summary>
        /// Gets the Delete Command
        /// </summary>
        public RelayCommand Delete { get; }
        /// <summary>
        /// Gets the Import Command
        /// </summary>
        public RelayCommand Import { get; }
        /// <summary>
        /// Gets the Export Command
        /// </summary>
        public RelayCommand Export { get; }
        /// <summary>
        /// Gets the TestPlay Command
        /// </summary>
        public RelayCommand TestPlay { get; }
        /// <summary>
        /// Gets the Save Command
        /// </summary>
        public RelayCommand Save { get; }
        /// <summary>
        /// Gets the OnClose Command
        /// </summary>
        public RelayCommand OnClose { get; }
        #endregion
        #region Model properties
        /// <summary>
        /// System
        /// </summary>
        public NuanceSAPIVoices NuanceSAPI { get; }
        /// <summary>
        /// System
        /// </summary>
        public TestPlay TestPlayer { get; }

        /// <summary>
        /// Model
        /// </summary>
        public NuanceDictionaryManager DictMan { get; }
        #endregion

        #region View properties 
        private Tuple<string, EntryNotation>[] _EntryNotations = null;

        private EntryNotation _EntryNotation;

        /// <summary>
        /// Both arrays keep the order Orthographic, LHp, Pinyin, and their display text comes from
        /// GetDisplayString.
        /// </summary>
        static NuanceDictionaryViewModel()
        {
            entryNotationsWithPinyin = new[] { EntryNotation.Orthographic, EntryNotation.LHp, EntryNotation.Pinyin }
            .Select(e => Tuple.Create(e.GetDisplayString(), e)).ToArray();
            entryNotationsWithoutPinyin = new[] { EntryNotation.Orthographic, EntryNotation.LHp }
            .Select(e => Tuple.Create(e.GetDisplayString(), e)).ToArray();
        }

        public Tuple<string, EntryNotation>[] EntryNotations
        {
            get
            {
                return _EntryNotations;
            }

            set
            {
                // Reference comparison: because the lists are static arrays, assigning the same
                // list again is a no-op that raises no notification.
                if (_EntryNotations == value)
                {
                    return;
                }

                _EntryNotations = value;
                RaisePropertyChanged();
            }
        }

        public EntryNotation EntryNotation
        {
            get
            {
                return _EntryNotation;
            }

            set
            {
                if (_EntryNotation == value)
                {
                    return;
                }

                _EntryNotation = value;
                RaisePropertyChanged();
            }
        }
        #endregion

        /// <summary>
        /// Runs on the manager's PropertyChanged for every property name, not only for dictionary
        /// changes.
        /// </summary>
        private void DictMan_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SetEntryNotations();
        }

        private void SetEntryNotations()
        {
            // Without a dictionary or language code, the current list and notation stay as they
            // are.
            if (DictMan?.Dictionary?.LanguageCode == null)
            {
                return;
            }
            if (DictMan.Dictionary.LanguageCode.PinyinSupported)
            {
                this.EntryNotations = entryNotationsWithPinyin;
            }
            else
            {
                this.EntryNotations = entryNotationsWithoutPinyin;
                // Example: opening a language without pinyin support while Pinyin is selected cuts
                // the list to two items and switches the notation to LHp, so the selection stays
                // within the list.
                if (EntryNotation == EntryNotation.Pinyin)
                {
                    EntryNotation = EntryNotation.LHp;
                }
            }
        }
        private void OnEdit()
        {
            // A selected entry's own notation takes precedence, so editing opens the dialog that
            // matches that entry; with no selection, the notation chosen in the selector is used.
            var en = EntryNotation.Orthographic;
            if (DictMan.SelectedEntry != null)
            {
                en = DictMan.SelectedEntry.GetEntryNotation();
            }
            else
            {
                en = EntryNotation;
            }
            var msg = new EditEntryMessage(en);
            MessengerInstance.Send(msg);
        }

        private void TestPlayFunc()
        {
            // With no selected entry, nothing is spoken.
            if (DictMan.SelectedEntry == null)
            {
                return;
            }
            this.TestPlayer.Speak(DictMan.SelectedEntry);
        }

        private void OnCloseFunc()
        {
            // The question is asked only when the manager is dirty, and only a Yes answer calls
            // SaveAll; any other answer saves nothing here.
            if (DictMan.IsDirty())
            {
                if (ConfirmSave())
                {
                    DictMan.SaveAll();
                }
            }
        }
        private bool ConfirmSave()
        {
            var message = "表示中の辞書に変更があります。保存しますか？";
            var caption = "辞書保存確認";
            var result = System.Windows.MessageBox.Show(message, caption, System.Windows.MessageBoxButton.YesNo);
            return result == System.Windows.MessageBoxResult.Yes;
        }
    }
}

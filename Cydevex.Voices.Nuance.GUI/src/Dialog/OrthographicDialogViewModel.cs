/*
 * Backs the dialog that creates or edits an orthographic dictionary entry, where Key is the word
 * and Value is its text; NuanceEntryFactory.CreateOrthographic turns the pair into an entry. Edit
 * must be set before the view raises Loaded, which copies the selected entry into the fields. Save
 * registers the entry and asks before replacing an existing entry for the same word. Closing saves
 * only when an equal entry is not already stored, and TestPlay speaks the current fields without
 * saving them.
 */
using System;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Cydevex.Voices.Dictionary;
using Cydevex.Voices.Nuance.GUI.Dialog;
using Cydevex.Voices.Nuance.GUI.Model;
using Cydevex.Voices.Nuance.SAPI;
using Cydevex.Voices.Nuance.UserDictionary;

namespace Cydevex.Voices.Nuance.GUI.Dialog
{
    public class OrthographicDialogViewModel : ViewModelBase
    {
        private string _Key;
        private string _Value;
        public OrthographicDialogViewModel( INuanceService ns)
            : base(Messenger.Default)
        {
            Model = ns.GetDictionaries();
            TestPlayer = ns.GetTestPlay();

            if (IsInDesignMode)
            {
                // 表示目的
                Key = "DLL";
                Value = "Dynamic Link Library";
            }

            Loaded = new RelayCommand(OnLoaded);
            Closing = new RelayCommand(OnClosing);
            Save = new RelayCommand(SaveAction);
            TestPlay = new RelayCommand(TestPlayAction);
        }

        public NuanceDictionaryManager Model { get; }
        public Boolean Edit { get; set; }

        public RelayCommand Loaded { get; }
        public RelayCommand Closing { get; }
        public RelayCommand Save { get; }
        public RelayCommand TestPlay { get; }

        public String Key
        {
            get => _Key;
            set
            {
                _Key = value;
                RaisePropertyChanged("Key");
            }
        }

        public String Value
        {
            get => _Value;
            set
            {
                _Value = value;
                RaisePropertyChanged("Value");
            }
        }
        public TestPlay TestPlayer { get; }

        /// <summary>
        /// With no selected entry, the null-conditional gives null, and the two checks below reset
        /// both fields to empty strings.
        /// </summary>
        private void OnLoaded()
        {
            if (Edit)
            {
                Key = Model.SelectedEntry?.Word;
                Value = Model.SelectedEntry?.Reading;
            }

            if (Key == null) Key = "";
            if (Value == null) Value = "";
        }

        /// <summary>
        /// Only an empty Key stops the save, so an empty Value is still registered.
        /// </summary>
        private void SaveAction()
        {
            if (String.IsNullOrEmpty(Key))
            {
                return;
            }

            NuanceEntryFactory nef = new NuanceEntryFactory();
            VoiceDictionaryEntry e = nef.CreateOrthographic(Key, Value);

            // The lookup matches on the word alone, so any existing entry for that word triggers
            // the prompt whatever its reading. Answering No leaves the dictionary untouched.
            // Answering Yes removes the old entry first, so Register puts the new one in its
            // place.
            Boolean ctn = Model.Dictionary.Contains(e.Word);
            if (ctn)
            {
                MessageBoxResult mbr = MessageBox.Show("同じ単語に対する辞書設定が存在します。上書きしますか?", "辞書項目上書き確認", MessageBoxButton.YesNo);
                if (mbr != MessageBoxResult.Yes)
                {
                    return;
                }
                Model.Dictionary.UnRegister(e.Word);
            }
            Model.Dictionary.Register(e);
        }

        private void OnClosing()
        {
            NuanceEntryFactory nef = new NuanceEntryFactory();
            VoiceDictionaryEntry e = nef.CreateOrthographic(Key, Value);

            // This check uses the whole entry rather than the word. Closing after an unchanged
            // edit saves nothing, while changed fields go through SaveAction with its empty-Key
            // skip and overwrite prompt.
            if (Model.Dictionary.Contains(e) == false)
            {
                SaveAction();
            }
        }

        private void TestPlayAction()
        {
            NuanceEntryFactory nef = new NuanceEntryFactory();
            VoiceDictionaryEntry e = nef.CreateOrthographic(Key, Value);

            // The entry is spoken without being registered, so a reading can be heard before it is
            // saved.
            TestPlayer.Speak(e);
        }
    }
}

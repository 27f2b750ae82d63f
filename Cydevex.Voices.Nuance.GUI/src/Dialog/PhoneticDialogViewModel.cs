/*
 * Backs the dialog for phonetic dictionary entries whose Value is a LandHplus symbol string built
 * through NuanceEntryFactory.CreateLHp. Value can be typed, or filled by inserting symbols from
 * the English and Japanese notation tables exposed for the view, or from Japanese text that
 * HitVoice converts to symbols and symToLHp converts to LandHplus. Each insertion replaces the
 * text range given by SelectionStart and SelectionLength, so those must track the bound text box.
 * Loaded, Save, Closing and TestPlay fill, register, auto-save and speak the entry.
 */
using System;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Cydevex.Voices.Dictionary;
using Cydevex.Voices.Hitachi;
using Cydevex.Voices.Nuance.GUI.Dialog;
using Cydevex.Voices.Nuance.GUI.Model;
using Cydevex.Voices.Nuance.SAPI;
using Cydevex.Voices.Nuance.UserDictionary;
using Cydevex.Voices.Phonetic;

namespace Cydevex.Voices.Nuance.GUI.Dialog
{
    public class PhoneticDialogViewModel : ViewModelBase
    {
        /// <summary>
        /// Both converters are fetched once from the Hitachi service and reused for every
        /// conversion.
        /// </summary>
        private readonly HitVoiceControl hitVoice;
        private readonly SymToLandHplusPhoneticConverter symToLHp;
        private string _Key;
        private string _Value;
        private string _HitachiText;
        private int _SelectionStart;
        private int _SelectionLength;
        public PhoneticDialogViewModel( IHitvoiceService hs, INuanceService ns)
            : base(Messenger.Default)
        {
            hitVoice = hs.GetHitVoice();
            symToLHp = hs.GetSymToLhp();
            Model = ns.GetDictionaries();
            TestPlayer = ns.GetTestPlay();
            if (IsInDesignMode)
            {
                // 表示目的
                Key = "gion";
                Value = "gioN";
            }

            Loaded = new RelayCommand(OnLoaded);
            Closing = new RelayCommand(OnClosing);
            Save = new RelayCommand(SaveAction);
            HitachiInput = new RelayCommand(HitachiInputAction);
            JpnInput = new RelayCommand<JapanesePhoneticNotation>(JpnInputAction);
            EngInput = new RelayCommand<EngrishPhoneticNotation>(EngInputAction);
            TestPlay = new RelayCommand(TestPlayAction);
        }

        /// <summary>
        /// These pass the static symbol groups through so the view can bind one input button per
        /// notation item.
        /// </summary>
        public EngrishPhoneticNotation[] Vowels => EngrishPhoneticNotation.Vowels;
        public EngrishPhoneticNotation[] Diphthongs => EngrishPhoneticNotation.Diphthongs;
        public EngrishPhoneticNotation[] Consonants => EngrishPhoneticNotation.Consonants;
        public EngrishPhoneticNotation[] Suprasegmentals => EngrishPhoneticNotation.Suprasegmentals;
        public EngrishPhoneticNotation[] NuanceAdditional => EngrishPhoneticNotation.NuanceAdditional;

        /// <summary>
        /// Each Japanese plane is an array of arrays of notation items, and any item can be passed
        /// to JpnInput.
        /// </summary>
        public JapanesePhoneticNotation[][] PlaneS1 => JapanesePhoneticNotation.PlaneS1;
        public JapanesePhoneticNotation[][] PlaneS2 => JapanesePhoneticNotation.PlaneS2;
        public JapanesePhoneticNotation[][] PlaneA1 => JapanesePhoneticNotation.PlaneA1;
        public JapanesePhoneticNotation[][] PlaneA2 => JapanesePhoneticNotation.PlaneA2;
        public JapanesePhoneticNotation[][] PlaneB1 => JapanesePhoneticNotation.PlaneB1;
        public JapanesePhoneticNotation[][] PlaneB2 => JapanesePhoneticNotation.PlaneB2;
        public JapanesePhoneticNotation[][] PlaneC1 => JapanesePhoneticNotation.PlaneC1;
        public JapanesePhoneticNotation[][] PlaneC2 => JapanesePhoneticNotation.PlaneC2;

        public RelayCommand Loaded { get; }
        public RelayCommand Closing { get; }
        public RelayCommand HitachiInput { get; }
        public RelayCommand<JapanesePhoneticNotation> JpnInput { get; }
        public RelayCommand<EngrishPhoneticNotation> EngInput { get; }
        public RelayCommand TestPlay { get; }
        public RelayCommand Save { get; }
        public RelayCommand Cancel { get; private set; }

        public NuanceDictionaryManager Model { get; }
        public Boolean Edit { get; set; }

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

        public String HitachiText
        {
            get => _HitachiText;
            set
            {
                _HitachiText = value;
                RaisePropertyChanged("HitachiText");
            }
        }

        public int SelectionStart
        {
            get => _SelectionStart;
            set
            {
                // Assigning the current value returns early and raises no change notification.
                if (value == _SelectionStart)
                {
                    return;
                }
                _SelectionStart = value;
                RaisePropertyChanged("SelectionStart");
            }
        }
        public int SelectionLength
        {
            get => _SelectionLength;
            set
            {
                if (value == _SelectionLength)
                {
                    return;
                }
                _SelectionLength = value;
                RaisePropertyChanged("SelectionLength");
            }
        }

        public TestPlay TestPlayer { get; }

        /// <summary>
        /// Trims in a set order. For a generated string "abc . ", Trim gives "abc .", TrimEnd('.')
        /// gives "abc ", and TrimEnd(null) strips the whitespace that was left, giving "abc" for
        /// the LandHplus converter.
        /// </summary>
        public String ConvertJapaneseToLandHplus(String japanese)
        {
            string sym = hitVoice.MakeSym(japanese);
            sym = sym.Trim();
            sym = sym.TrimEnd('.');
            sym = sym.TrimEnd(null);
            return symToLHp.Convert(sym);
        }

        private void OnLoaded()
        {
            // Edit must be set before Loaded fires, and missing values fall back to empty strings
            // below.
            if (Edit)
            {
                Key = Model.SelectedEntry?.Word;
                Value = Model.SelectedEntry?.Reading;
            }

            if (Key == null) Key = "";
            if (Value == null) Value = "";
        }

        private void OnClosing()
        {
            NuanceEntryFactory nef = new NuanceEntryFactory();
            VoiceDictionaryEntry e = nef.CreateLHp(Key, Value);

            // Compares whole entries, so closing without changes registers nothing and any change
            // goes through SaveAction.
            if (Model.Dictionary.Contains(e) == false)
            {
                SaveAction();
            }
        }

        /// <summary>
        /// The whole HitachiText is converted in one call and inserted at the current selection.
        /// </summary>
        private void HitachiInputAction()
        {
            string japanese = HitachiText;
            string hp = ConvertJapaneseToLandHplus(japanese);
            Input(hp);
        }

        /// <summary>
        /// 英語読み入力
        /// </summary>
        private void EngInputAction(EngrishPhoneticNotation key)
        {
            string hp = key.LandHplus;
            Input(hp);
        }

        /// <summary>
        /// 日本語読み入力
        /// </summary>
        private void JpnInputAction(JapanesePhoneticNotation key)
        {
            string hp = key.LandHplus;
            Input(hp);
        }

        /// <summary>
        /// Replaces the selection with input and puts the caret after it. For Value "abcdef" with
        /// start 2, length 3 and input "XY", head is "ab" and foot is "f", so Value becomes "abXYf"
        /// and SelectionStart becomes 4. A selection that reaches past Value makes Substring throw.
        /// SelectionLength is left as it was.
        /// </summary>
        private void Input(string input)
        {
            string head = Value.Substring(0, SelectionStart);
            string selected = Value.Substring(SelectionStart, SelectionLength);
            string foot = Value.Substring(SelectionStart + SelectionLength);

            int selectionStart = SelectionStart + input.Length;
            Value = head + input + foot;
            selectionStart = Math.Min(Value.Length, selectionStart);
            SelectionStart = selectionStart;
        }

        private void SaveAction()
        {
            // Both Key and Value must be non-empty before anything is registered.
            if (String.IsNullOrEmpty(Key))
            {
                return;
            }

            if (String.IsNullOrEmpty(Value))
            {
                return;
            }

            NuanceEntryFactory nef = new NuanceEntryFactory();
            VoiceDictionaryEntry e = nef.CreateLHp(Key, Value);

            // Matches on the word only; declining the prompt leaves the old entry, and accepting
            // unregisters it before the new one is added.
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

        private void TestPlayAction()
        {
            NuanceEntryFactory nef = new NuanceEntryFactory();
            VoiceDictionaryEntry e = nef.CreateLHp(Key, Value);

            // Speaks the unsaved entry so the symbols can be checked before saving.
            TestPlayer.Speak(e);
        }
    }
}

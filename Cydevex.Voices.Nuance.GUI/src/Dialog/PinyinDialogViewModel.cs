/*
 * Backs the dialog for Pinyin dictionary entries, where Key is the word, such as Chinese
 * characters, and Value is its Pinyin reading; NuanceEntryFactory.CreatePinyin combines them. Edit
 * must be set before Loaded copies the selected entry into the fields. Save registers after an
 * overwrite prompt, Closing saves only when an equal entry is not already stored, and TestPlay
 * speaks the fields unsaved. The display font is picked through a Windows Forms font dialog and
 * its results are converted into WPF font properties for the view to bind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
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
    public class PinyinDialogViewModel : ViewModelBase
    {
        private string _Key;
        private string _Value;
        private int _ValueSelectionStart;
        private int _ValueSelectionLength;
        /// <summary>
        /// Until a font is chosen, the family is null, the size is zero and the style and weight
        /// keep their default values.
        /// </summary>
        private FontFamily _FontFamily;
        private double _FontSize;
        private FontStyle _FontStyle;
        private FontWeight _FontWeight;
        public PinyinDialogViewModel( INuanceService ns) : 
            base(Messenger.Default)
        {
            Model = ns.GetDictionaries();
            TestPlayer = ns.GetTestPlay();
            if ( IsInDesignMode)
            {
                // 表示目的
                Key = "你好";
                Value = "ni3 hao3";
            }

            Loaded = new RelayCommand(OnLoaded);
            Closing = new RelayCommand(OnClosing);
            SelectFont = new RelayCommand(SelectFontAction);
            TestPlay = new RelayCommand(TestPlayAction);
            Save = new RelayCommand(SaveAction);
        }

        public RelayCommand Loaded { get; }
        public RelayCommand Closing { get; }
        public RelayCommand SelectFont { get; }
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

        public int ValueSelectionStart
        {
            get => _ValueSelectionStart;
            set
            {
                if (value == _ValueSelectionStart)
                {
                    return;
                }
                _ValueSelectionStart = value;
                RaisePropertyChanged("ValueSelectionStart");
            }
        }
        public int ValueSelectionLength
        {
            get => _ValueSelectionLength;
            set
            {
                if (value == _ValueSelectionLength)
                {
                    return;
                }
                _ValueSelectionLength = value;
                RaisePropertyChanged("ValueSelectionLength");
            }
        }

        public FontFamily FontFamily
        {
            get => _FontFamily;
            set
            {
                if (value == _FontFamily)
                {
                    return;
                }
                _FontFamily = value;
                RaisePropertyChanged("FontFamily");
            }
        }

        public double FontSize
        {
            get => _FontSize;
            set
            {
                // An equal size returns early without a change notification, as do the other
                // selection and font setters.
                if (value == _FontSize)
                {
                    return;
                }
                _FontSize = value;
                RaisePropertyChanged("FontSize");
            }
        }

        public FontStyle FontStyle
        {
            get => _FontStyle;
            set
            {
                if (value == _FontStyle)
                {
                    return;
                }

                _FontStyle = value;
                RaisePropertyChanged("FontStyle");
            }
        }

        public FontWeight FontWeight
        {
            get => _FontWeight;
            set
            {
                if (value == _FontWeight)
                {
                    return;
                }
                _FontWeight = value;
                RaisePropertyChanged("FontWeight");
            }
        }

        public TestPlay TestPlayer { get; }

        private void OnLoaded()
        {
            // Without a selected entry, both fields end up as empty strings through the null
            // checks below.
            if (this.Edit)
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
            VoiceDictionaryEntry e = nef.CreatePinyin(Key, Value);

            // Compares the whole entry, so closing with unchanged fields saves nothing; otherwise
            // SaveAction applies its empty checks and prompt.
            if (Model.Dictionary.Contains(e) == false)
            {
                SaveAction();
            }
        }

        private void SaveAction()
        {
            // Both Key and Value must be non-empty, so closing a blank dialog registers nothing.
            if (String.IsNullOrEmpty(Key))
            {
                return;
            }

            if (String.IsNullOrEmpty(Value))
            {
                return;
            }

            NuanceEntryFactory nef = new NuanceEntryFactory();
            VoiceDictionaryEntry e = nef.CreatePinyin(Key, Value);

            // Matches on the word only. Yes removes the existing entry before Register, and No
            // keeps it and abandons the save.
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
            VoiceDictionaryEntry e = nef.CreatePinyin(Key, Value);

            // The entry is spoken without being registered, so tones can be checked before saving.
            TestPlayer.Speak(e);
        }

        /// <summary>
        /// Cancelling the dialog leaves every font property unchanged.
        /// </summary>
        private void SelectFontAction()
        {
            var dialog = new System.Windows.Forms.FontDialog();
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Only the family name carries over; the WPF family is rebuilt from that name.
                FontFamily = new FontFamily(dialog.Font.FontFamily.Name);
                // Converts points to WPF device-independent units at 96 per inch, so 12 pt gives
                // 12 / 72 * 96 = 16.
                FontSize = dialog.Font.SizeInPoints / 72d * 96d;
                // Only the Italic and Bold flags are mapped, so bold italic sets both, while
                // underline and strikeout are dropped.
                FontStyle = ((dialog.Font.Style & System.Drawing.FontStyle.Italic) == 0) ? FontStyles.Normal : FontStyles.Italic;
                FontWeight = ((dialog.Font.Style & System.Drawing.FontStyle.Bold) == 0) ? FontWeights.Normal : FontWeights.Bold;
            }
        }
    }
}

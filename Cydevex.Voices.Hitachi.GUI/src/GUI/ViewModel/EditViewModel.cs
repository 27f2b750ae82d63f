/*
 * Backs the dialog that edits one dictionary entry: StartAction turns OriginalString into phonetic
 * symbols through the voice engine, and the user then picks a line, phrase and word, changes
 * accents and plays back the whole string, a phrase or a word. Selection cascades downward, with
 * each setter choosing the first child of its new parent. Every change to the selected word, its
 * accent or the phrase-prefix option rebuilds TestWord. DoOK and DoOnClose register the word with
 * its symbol string in the dictionary manager, and they share the Saved flag so that one closing
 * does not register twice; EdittingExists suppresses the overwrite question.
 */
using System;
using System.Text;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Cydevex.Voices.Hitachi.Phonetic;
using Cydevex.Voices.Hitachi.Expert;
using Cydevex.Voices.Hitachi.GUI.Model;
using Cydevex.Voices.Hitachi.WPF.Properties;

namespace Cydevex.Voices.Hitachi.GUI.ViewModel
{
	public class EditViewModel : ViewModelBase
	{
		private readonly IEditDataService data;

		private string _OriginalString;
		private HitachiSym _PhoneticSymbolString;
		/// <summary>
		/// Fixed list of eleven choices, null followed by 0 through 9, exposed read-only through
		/// PhraseValues for binding.
		/// </summary>
		private readonly int?[] _PhraseValues = new int?[] { null, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
		private bool _PrasePropEnabled = false;
		private SymLine _SelectedLine;
		private Phrase _SelectedPhrase;
		private Word _SelectedWord;
		private string _TestWord;

		/// <summary>
		/// Used when the view model is made without the container: outside design mode it sets
		/// nothing, so data, the commands and the symbol string stay null.
		/// </summary>
		public EditViewModel()
		{
			if (IsInDesignMode)
			{
				// Code runs in Blend --> create design time data.
				var str = "ﾊﾞﾚ'ﾝｼｱﾜ|S2P2ｽ>ﾍﾟ'ｲﾝ/ﾊﾞﾚﾝｼｱ'ｼｭｰ|S8P82ﾊﾞﾚﾝｼｱ'ｹﾝﾉ/ﾑﾆｼ>ﾋﾟ|9ｷ>'ｿ/ｼﾞﾁ>ﾀｲ.ﾊﾞﾚﾝｼｱ'ｼｭｰﾉ/ｼｭ'ｰﾄ/ﾃﾞｱ'ﾘ|0ﾊﾞﾚﾝｼｱ'ｹﾝﾉ/ｱｶﾟﾀ'ﾄ/ﾃﾞｱ'ﾙ.";
				_PhoneticSymbolString = new HitachiSym(str);
				// The first line, phrase and word are set directly through the fields, so no
				// change notifications or TestWord update run here.
				_SelectedLine = _PhoneticSymbolString?.FirstOrDefault();
				_SelectedPhrase = _SelectedLine?.FirstOrDefault();
				_SelectedWord = _SelectedPhrase?.FirstOrDefault();
			}	
		}

		/// <summary>
		/// SimpleIoc builds the view model through this constructor and passes the registered
		/// IEditDataService; Messenger.Default goes to the base class.
		/// </summary>
		[PreferredConstructor]
		public EditViewModel(IEditDataService dataservice) : base(Messenger.Default)
		{
			this.data = dataservice;

            if (IsInDesignMode)
            {
                // Code runs in Blend --> create design time data.
                var str = "ﾊﾞﾚ'ﾝｼｱﾜ|S2P2ｽ>ﾍﾟ'ｲﾝ/ﾊﾞﾚﾝｼｱ'ｼｭｰ|S8P82ﾊﾞﾚﾝｼｱ'ｹﾝﾉ/ﾑﾆｼ>ﾋﾟ|9ｷ>'ｿ/ｼﾞﾁ>ﾀｲ.ﾊﾞﾚﾝｼｱ'ｼｭｰﾉ/ｼｭ'ｰﾄ/ﾃﾞｱ'ﾘ|0ﾊﾞﾚﾝｼｱ'ｹﾝﾉ/ｱｶﾟﾀ'ﾄ/ﾃﾞｱ'ﾙ.";
                _PhoneticSymbolString = new HitachiSym(str);
                _SelectedLine = _PhoneticSymbolString?.FirstOrDefault();
                _SelectedPhrase = _SelectedLine?.FirstOrDefault();
                _SelectedWord = _SelectedPhrase?.FirstOrDefault();
            }
            else
            {
                // Outside design mode the symbol string starts empty but not null, because
                // StartAction and the play and save paths read it without a null check.
                _PhoneticSymbolString = new HitachiSym();
            }

            Start = new RelayCommand(StartAction);

			SetAccent = new RelayCommand<Mora>(SetAccentAction);
			ResetAccent = new RelayCommand(ResetAccentAction);

			TestPlay = new RelayCommand(TestPlayAction);
			TestPlayPhrase = new RelayCommand(TestPlayPhraseAction);
			TestPlayWord = new RelayCommand(TestPlayWordAction);
			PlayTestWord = new RelayCommand(PlayTestWordAction);

			OK = new RelayCommand(DoOK);
			Cancel = new RelayCommand(DoCancel);
			OnClose = new RelayCommand(DoOnClose);
		}
		
		#region ICommand

		public RelayCommand<Mora> SetAccent { get; private set; }

		public RelayCommand Start { get; private set; }
		public RelayCommand TestPlay { get; private set; }
		public RelayCommand TestPlayPhrase { get; private set; }
		public RelayCommand TestPlayWord { get; private set; }
		public RelayCommand PlayTestWord { get; private set; }
		public RelayCommand OK { get; private set; }
		public RelayCommand Cancel { get; private set; }
		public RelayCommand OnClose { get; private set; }
		#endregion

		public string OriginalString
		{
			get
			{
				return _OriginalString;
			}
			set
			{
				if (value == _OriginalString) { return; }
				_OriginalString = value;
				RaisePropertyChanged("OriginalString");
			}
		}

		public HitachiSym PhoneticSymbolString
		{
			get
			{
				return _PhoneticSymbolString;
			}

			set
			{
				if (_PhoneticSymbolString == value) { return; }
				_PhoneticSymbolString = value;
				// Changing the symbol string cascades: the first line becomes selected, which
				// selects its first phrase, which selects its first word and refreshes TestWord; a
				// null or empty value clears all three selections, though TestWord keeps its last
				// text.
				SelectedLine = value?.FirstOrDefault();
				RaisePropertyChanged("PhoneticSymbolString");
			}
		}

		public int?[] PhraseValues
		{
			get
			{
				return _PhraseValues;
			}
		}

		public bool PrasePropEnabled
		{
			get
			{
				return _PrasePropEnabled;
			}

			set
			{
				if (value == _PrasePropEnabled) { return; }
				_PrasePropEnabled = value;
				RaisePropertyChanged("PrasePropEnabled");
				UpdateTestPlayWord();
			}
		}

		public RelayCommand ResetAccent { get; private set; }

		public SymLine SelectedLine
		{
			get
			{
				return _SelectedLine;
			}

			set
			{
				if (value == _SelectedLine) { return; }

				_SelectedLine = value;
				// The child selection is set before this property's notification, so handlers
				// reacting to SelectedLine already see the new phrase and word.
				SelectedPhrase = value?.FirstOrDefault();
				RaisePropertyChanged("SelectedLine");
			}
		}

		public Phrase SelectedPhrase
		{
			get
			{
				return _SelectedPhrase;
			}

			set
			{
				if (value == _SelectedPhrase) { return; }
				_SelectedPhrase = value;
				SelectedWord = _SelectedPhrase?.FirstOrDefault();
				RaisePropertyChanged("SelectedPhrase");
			}
		}

		public Word SelectedWord
		{
			get
			{
				return _SelectedWord;
			}

			set
			{
				if (value == _SelectedWord) { return; }
				_SelectedWord = value;
				RaisePropertyChanged("SelectedWord");

				UpdateTestPlayWord();
			}
		}

		public string TestWord
		{
			get
			{
				return _TestWord;
			}

			set
			{
				if (value == _TestWord) { return; }
				_TestWord = value;
				RaisePropertyChanged("TestWord");
			}
		}

		/// <summary>
		/// When true, CheckOverWrite approves overwriting without asking.
		/// </summary>
		public bool EdittingExists { get; set; } = false;

		/// <summary>
		/// Set by DoOK and cleared by DoOnClose; while it is true, NeedSave reports nothing to
		/// save.
		/// </summary>
		public bool Saved { get; set; } = false;
		#region Control

		public Action CloseView { get; set; }

		public void StartAction()
		{
			if (string.IsNullOrWhiteSpace(OriginalString)) { return; }
			string sym = data.GetHitVoice().MakeSym(OriginalString);
            // The existing HitachiSym is updated in place rather than replaced, so the
            // PhoneticSymbolString setter and its selection reset are not triggered.
            // MakeSym gives null when the engine fails; that leaves no symbols.
            PhoneticSymbolString.String = sym ?? string.Empty;
		}

		/// <summary>
		/// TestWord becomes the phrase property string followed by the word's String when
		/// PrasePropEnabled is set, and the word alone otherwise; with no selected word the
		/// previous TestWord is kept.
		/// </summary>
		public void UpdateTestPlayWord()
		{
			if (SelectedWord == null) { return; }

			var builder = new StringBuilder();
			if (PrasePropEnabled)
			{
				builder.Append(SelectedPhrase.GetPropString());
			}

			builder.Append(SelectedWord.String);
			TestWord = builder.ToString();
		}
		#endregion

		#region Play
		private void PlayTestWordAction()
		{
			if (SelectedWord == null) { return; }
			// Builds the same prefix-plus-word text as UpdateTestPlayWord from the current
			// selection, using the word's ToString, and sends it to the engine.
			string str = SelectedWord.ToString();
			if (PrasePropEnabled)
			{
				str = SelectedPhrase.GetPropString() + str;
			}
			data.GetHitVoice().TestPlaySym(str);
		}
		#endregion

		#region Accent
		private void ResetAccentAction()
		{
			SelectedWord?.ResetAccent();
			UpdateTestPlayWord();
		}

		/// <summary>
		/// Applies the accent to the given mora of the selected word, then rebuilds TestWord so it
		/// shows the changed accent.
		/// </summary>
		private void SetAccentAction(Mora mora)
		{
			SelectedWord?.SetAccent(mora);
			UpdateTestPlayWord();
		}

		private void TestPlayAction()
		{
			string str = PhoneticSymbolString.ToString();
            data.GetHitVoice().TestPlaySym(str);
        }

		private void TestPlayPhraseAction()
		{
			if (SelectedPhrase == null)
			{
				return;
			}
			string str = SelectedPhrase.ToString();
			data.GetHitVoice().TestPlaySym(str);
		}

		private void TestPlayWordAction()
		{
			if (SelectedPhrase == null)
			{
				return;
			}
			if (SelectedWord == null)
			{
				return;
			}
			// Unlike PlayTestWord, this always adds the phrase property string as a prefix,
			// whatever PrasePropEnabled says.
			string phraseProp = SelectedPhrase.GetPropString();
			string word = SelectedWord.ToString();
			data.GetHitVoice().TestPlaySym(phraseProp + word);
		}
		#endregion

		#region Window
		/// <summary>
		/// Registers the word and its symbols when NeedSave allows, passing CheckOverWrite to
		/// TryRegister as the overwrite question; Saved is then set, so a DoOnClose that follows
		/// finds nothing to save and does not ask again.
		/// </summary>
		private void DoOK()
		{
			if (NeedSave())
			{
				var defEntry = new SymEntry();
				defEntry.Word = OriginalString;
				defEntry.Sym = PhoneticSymbolString.ToString();
				data.GetSymManager().TryRegister(defEntry, CheckOverWrite);
			}
            Saved = true;
            CloseView.Invoke();
		}

		/// <summary>
		/// Closes without touching Saved, so a DoOnClose that follows may still ask whether to
		/// register unsaved changes.
		/// </summary>
		private void DoCancel()
		{
			CloseView.Invoke();
		}

		private void DoOnClose()
		{
			// Registration on close needs both NeedSave and a Yes from CheckRegister; because
			// NeedSave is checked first, the question is asked only when there is something to
			// save.
			if (NeedSave() && CheckRegister())
			{
                var defEntry = new SymEntry();
                defEntry.Word = OriginalString;
                defEntry.Sym = PhoneticSymbolString.ToString();
                data.GetSymManager().TryRegister(defEntry, CheckOverWrite);
            }
			// This one instance serves every edit, so the next one starts unsaved.
			Saved = false;
		}

		private bool NeedSave()
		{
			// 登録しない。
			if (Saved) { return false; }

			// 単語が不正
			if (string.IsNullOrWhiteSpace(OriginalString)) { return false; }

			// 重複しているなら余計なことはしない。
			if (HasSameEntry()) { return false; }

			return true;
		}

		/// <summary>
		/// True only when the dictionary has the word and its stored symbols equal the current
		/// symbol string exactly; a word stored with different symbols still counts as something to
		/// save.
		/// </summary>
		private bool HasSameEntry()
		{
			// コンテナが持ってれば、それと比較して一致するか
			if (data.GetSymManager().Contains(OriginalString))
			{
				string containerItem = data.GetSymManager().GetSym(OriginalString);
				if (containerItem == PhoneticSymbolString.ToString())
				{
					return true;
				}
			}

			return false;
		}

		private bool CheckRegister()
		{
			string msg = HitachiResources.HitachiDicConfirmSave;
			string caption = HitachiResources.HitachiDicConfirmSaveCaption;
			if (MessageBox.Show(msg, caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
			{
				return true;
			}
			return false;
		}

		private bool CheckOverWrite()
		{
			// Editing an existing entry overwrites it without asking; otherwise the user must
			// answer Yes.
			if (EdittingExists) { return true; }

			string msg = HitachiResources.HitachiDicConfirmOverwrite;
			string caption = HitachiResources.HitachiDicConfirmOverwriteCaption;
			if (MessageBox.Show(msg, caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
			{
				return true;
			}

			return false;
		}
		#endregion
	}
}

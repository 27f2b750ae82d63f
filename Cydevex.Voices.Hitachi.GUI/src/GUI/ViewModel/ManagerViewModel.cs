/*
 * Drives the dictionary manager window over the symbol dictionary held by the voice control. Add
 * and Edit open the edit dialog through the dialog factory, and Delete removes every selected
 * entry. Export and Import move the dictionary to and from a file chosen in a dialog, and TestPlay
 * speaks the selected entry's symbols. On closing, pending changes are saved after a Yes, and
 * otherwise the dictionary is reset.
 */
using System.Linq;
using System.Windows;
using System.Collections;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Ioc;
using Cydevex.Voices.Hitachi.Expert;
using Cydevex.Voices.Hitachi.GUI.Model;
using Cydevex.Voices.Hitachi.WPF.Properties;

namespace Cydevex.Voices.Hitachi.GUI.ViewModel
{
	public class ManagerViewModel : ViewModelBase
	{
		private readonly IManagerDataService data;
		private readonly SymbolDialogFactory dialog;

		private SymDictionaryManager _Manager;
		private SymEntry _Selected;
		private IEnumerable _SelectedItems;

		/// <summary>
		/// The parameterless constructor leaves the data service, dialog factory, dictionary and
		/// commands null.
		/// </summary>
		public ManagerViewModel()
		{
		}

		[PreferredConstructor]
		public ManagerViewModel(IManagerDataService dataservice)
		{
			this.data = dataservice;
			this.dialog = data.GetDialogFactory();
            // The dictionary shown is the one the voice control holds, read once at construction;
            // the Manager setter can replace it and notify the view.
            _Manager = data.GetHitVoice().SymDict;

            Add = new RelayCommand(DoAdd);
			Edit = new RelayCommand(DoEdit);
			Delete = new RelayCommand(DoDelete);

			Export = new RelayCommand(DoExport);
			Import = new RelayCommand(DoImport);

			TestPlay = new RelayCommand(DoTestPlay);

			Save = new RelayCommand(DoSave);
			
			OnClose = new RelayCommand(DoOnClose);
		}

		#region ICommand
		public RelayCommand Add { get; }

		public RelayCommand Delete { get; }

		public RelayCommand Edit { get; }

		public RelayCommand Export { get; }

		public RelayCommand Import { get; }

		public RelayCommand TestPlay { get; }

		public RelayCommand Save { get; }

		public RelayCommand OnClose { get; }

		#endregion

		#region Prop

		public SymDictionaryManager Manager
		{
			get
			{
				return _Manager;
			}

			set
			{
				if (value == _Manager) { return; }
				_Manager = value;
				RaisePropertyChanged("Manager");
			}
		}

		public SymEntry Selected
		{
			get
			{
				return _Selected;
			}

			set
			{
				if (value == _Selected) { return; }
				_Selected = value;
				RaisePropertyChanged("Selected");
			}
		}

		public IEnumerable SelectedItems
		{
			get
			{
				return _SelectedItems;
			}

			set
			{
				if (value == _SelectedItems) { return; }
				_SelectedItems = value;
				RaisePropertyChanged("SelectedItems");
			}
		}

		#endregion

		#region Window
		private void DoAdd()
		{
			dialog.OpenEdit();
		}

		private void DoDelete()
		{
            if (SelectedItems == null)
            {
                return;
            }
            // OfType drops any selected item that is not an entry, and ToList copies the selection
            // first, so Unregister works through a fixed list rather than the live selection.
            foreach (var item in SelectedItems.OfType<SymEntry>().ToList())
            {
                this.Manager.Unregister(item);
            }
        }

        private void DoEdit()
		{
			if (Selected == null) { return; }
			dialog.OpenEdit(Selected);
		}

		private void DoExport()
		{
			string file = dialog.OpenSave();
			// The path from the save dialog goes straight to Export, with no check here.
			Manager.Export(file);
		}

		private void DoImport()
		{
			string file = dialog.OpenLoad();
            // Check is passed to Import as the overwrite question.
            Manager.Import(file, Check);
		}

		private void DoTestPlay()
		{
			if (Selected == null) { return; }
			data.GetHitVoice().TestPlaySym(Selected.Sym);
		}

		private void DoSave()
		{
            Manager.Save();
        }

		private void DoOnClose()
		{
			// Only a dirty dictionary with a Yes answer is saved; every other case, including a
			// clean dictionary, calls Reset.
			if (Manager.IsDirty && ConfirmSave())
			{
                Manager.Save();
            }
			else
			{
				Manager.Reset();
			}
		}

		/// <summary>
		/// Asks whether to overwrite; only Yes returns true.
		/// </summary>
		private bool Check()
		{
			string msg = HitachiResources.HitachiDicConfirmOverwrite;
			string caption = HitachiResources.HitachiDicConfirmOverwriteCaption;
			if (MessageBox.Show(msg, caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
			{
				return true;
			}
			return false;
		}

		private bool ConfirmSave()
		{
			string msg = HitachiResources.HitachiDicConfirmSave;
			string caption = HitachiResources.HitachiDicConfirmSaveCaption;
			return MessageBox.Show(msg, caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
		}
		#endregion
	}
}

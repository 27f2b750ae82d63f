using Microsoft.Win32;
using Cydevex.Voices.Hitachi.Expert;
using Cydevex.Voices.Hitachi.Phonetic;
using Cydevex.Voices.Hitachi.GUI.ViewModel;

namespace Cydevex.Voices.Hitachi.GUI.Model
{
    /// <summary>
    /// Opens the manager's dialogs: the edit window, with the locator's EditViewModel set up for a
    /// new or an existing entry, and the file dialogs for export and import.
    /// </summary>
    public class SymbolDialogFactory
    {
        private const string filter = "発音記号辞書 (*.txt)|*.txt|すべてのファイル (*.*)|*.*";

        public void OpenEdit()
        {
            OpenEdit(new SymEntry(), false);
        }

        public void OpenEdit(SymEntry entry)
        {
            OpenEdit(entry, true);
        }

        /// <summary>
        /// The path to export to, or null when cancelled.
        /// </summary>
        public virtual string OpenSave()
        {
            var d = new SaveFileDialog() { Filter = filter, FileName = "HitachiSym.txt" };
            return d.ShowDialog() == true ? d.FileName : null;
        }

        /// <summary>
        /// The path to import from, or null when cancelled.
        /// </summary>
        public virtual string OpenLoad()
        {
            var d = new OpenFileDialog() { Filter = filter };
            return d.ShowDialog() == true ? d.FileName : null;
        }

        private void OpenEdit(SymEntry entry, bool exists)
        {
            var vm = new ViewModelLocator().Edit;
            vm.EdittingExists = exists;
            vm.OriginalString = entry.Word;
            vm.PhoneticSymbolString = new HitachiSym(entry.Sym ?? string.Empty);
            ShowEdit(vm);
        }

        /// <summary>
        /// Shows the edit window modally; its Closing runs the view model's OnClose (see the XAML).
        /// </summary>
        protected virtual void ShowEdit(EditViewModel vm)
        {
            var view = new PhoneticSymbolEdit() { DataContext = vm };
            vm.CloseView = view.Close;
            view.ShowDialog();
        }
    }
}

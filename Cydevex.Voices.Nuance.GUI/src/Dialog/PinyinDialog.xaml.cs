/*
 * Window that loads its XAML controls and hands back the DataContext as its typed view model.
 */
using System.Windows;

namespace Cydevex.Voices.Nuance.GUI.Dialog
{
    /// <summary>PinyinDialog.xaml に対するインタラクション ロジック</summary>
    public partial class PinyinDialog : Window
    {
        public PinyinDialog()
        {
            this.InitializeComponent();
        }

        // 読み値修正ViewModel
        public PinyinDialogViewModel VM
        {
            // Yields null if DataContext is missing or of another type.
            get { return this.DataContext as PinyinDialogViewModel; }
        }
    }
}

/*
 * Window that builds its XAML controls and exposes whatever DataContext holds as its typed view
 * model.
 */
using System.Windows;

namespace Cydevex.Voices.Nuance.GUI.Dialog
{
    /// <summary>OrthographicDialog.xaml に対するインタラクション ロジック</summary>
    public partial class OrthographicDialog : Window
    {
        public OrthographicDialog()
        {
            this.InitializeComponent();
        }

        // 読み値修正ViewModel
        public OrthographicDialogViewModel VM
        {
            // The as-cast returns null if DataContext is unset or another type, so check before
            // use.
            get { return this.DataContext as OrthographicDialogViewModel; }
        }
    }
}

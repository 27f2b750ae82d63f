/*
 * Window whose controls come from XAML; the caller reads the dialog's state through VM.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Cydevex.Voices.Nuance;

namespace Cydevex.Voices.Nuance.GUI.Dialog
{
    /// <summary>PhoneticDialog.xaml に対するインタラクション ロジック</summary>
    public partial class PhoneticDialog : Window
    {
        public PhoneticDialog()
        {
            // Must run first so the XAML-defined controls exist before anything touches them.
            this.InitializeComponent();
        }

        // 読み値修正ViewModel
        public PhoneticDialogViewModel VM
        {
            // Null whenever DataContext is not a PhoneticDialogViewModel.
            get { return this.DataContext as PhoneticDialogViewModel; }
        }
    }
}

using System.Windows;

namespace Cydevex.Voices.Nuance.GUI.View
{
    /// <summary>ImportFilterView.xaml に対するインタラクション ロジック</summary>
    public partial class ImportFilterView : Window
    {
        public ImportFilterView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Closes the window; the button's Continue command runs after this Click, before
        /// ShowDialog returns.
        /// </summary>
        private void ContinueClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}

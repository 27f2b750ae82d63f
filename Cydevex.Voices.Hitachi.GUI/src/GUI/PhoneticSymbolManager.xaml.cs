/*
 * Backs the symbol manager window: one button closes it, and the list box's live selection is
 * handed to the view model on each change. Moving over items while the left mouse button is held
 * selects each item entered, so a drag selects a range.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Media;

namespace Cydevex.Voices.Hitachi.GUI
{
    /// <summary>
    /// PhoneticSymbolManager.xaml の相互作用ロジック
    /// </summary>
    public partial class PhoneticSymbolManager : Window
    {
        public PhoneticSymbolManager()
        {
            InitializeComponent();
        }

        public ViewModel.ManagerViewModel VM { get { return DataContext as ViewModel.ManagerViewModel; } }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // ListBox.SelectedItems cannot be bound; Delete reads this live list.
            VM.SelectedItems = ((ListBox)sender).SelectedItems;
        }

        private void ListBoxItem_MouseEnter(object sender, MouseEventArgs e)
        {
            // Items are selected only while the left button is pressed, so plain hovering leaves
            // the selection alone. This handler selects items and never deselects them.
            if (e.MouseDevice.LeftButton == MouseButtonState.Pressed)
            {
                ((ListBoxItem)sender).IsSelected = true;
            }
        }
    }
}

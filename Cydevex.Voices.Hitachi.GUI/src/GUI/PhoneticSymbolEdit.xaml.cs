/*
 * Inserts the text of a clicked symbol button into symTextBox at the caret. Before inserting, it
 * moves the caret past any run of characters from the small set that follows it, so a new symbol
 * never lands in front of one of those characters.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.Voices.Hitachi.GUI
{
    public partial class PhoneticSymbolEdit : Window
    {
        public PhoneticSymbolEdit()
        {
            InitializeComponent();
        }

        public ViewModel.EditViewModel VM { get { return DataContext as ViewModel.EditViewModel; } }

        private void OnSymButtonClick(object sender, RoutedEventArgs e)
        {
            string text = (sender as Button).Content as string;
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }

            // Collapses any selection first, so the inserted symbol is added rather than replacing
            // selected text.
            this.symTextBox.SelectionLength = 0;
            // For example, with text "ｷｬ" and the caret at 1, the run "ｬ" counts 1, so the caret
            // moves to 2 and the symbol goes after "ｬ".
            this.symTextBox.SelectionStart += this.GetFixSelectionValue();
            this.symTextBox.SelectedText = text;
            // Moves the selection start past the inserted text, so the next click adds its symbol
            // after this one.
            this.symTextBox.SelectionStart += text.Length;
        }

        static readonly char[] small = new char[] { 'ｧ', 'ｨ', 'ｩ', 'ｪ', 'ｫ', 'ｬ', 'ｭ', 'ｮ', '>', 'ﾞ', 'ﾟ' };
        private int GetFixSelectionValue()
        {
            // When the caret is at the end, this is empty and no shift is applied.
            string str = this.symTextBox.Text.Substring(this.symTextBox.SelectionStart);
            if (string.IsNullOrWhiteSpace(str))
            {
                return 0;
            }

            return str.TakeWhile(this.IsSecond).Count();
        }

        private bool IsSecond(char c)
        {
            return small.Contains(c);
        }
    }
}

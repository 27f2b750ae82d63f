using System;
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.Voices.Nuance.GUI.Dialog
{
    /// <summary>
    /// Binds a TextBox's selection (SelectionStart and SelectionLength are no dependency
    /// properties) both ways, so that the phonetic keyboards insert at the caret.
    /// </summary>
    public static class TextBoxSelection
    {
        // -1 is no value yet, so that the first value bound, 0 too, hooks the TextBox.
        public static readonly DependencyProperty StartProperty = DependencyProperty.RegisterAttached(
            "Start", typeof(int), typeof(TextBoxSelection),
            new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnChanged));

        public static readonly DependencyProperty LengthProperty = DependencyProperty.RegisterAttached(
            "Length", typeof(int), typeof(TextBoxSelection),
            new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnChanged));

        public static int GetStart(DependencyObject d) => (int)d.GetValue(StartProperty);
        public static void SetStart(DependencyObject d, int value) => d.SetValue(StartProperty, value);
        public static int GetLength(DependencyObject d) => (int)d.GetValue(LengthProperty);
        public static void SetLength(DependencyObject d, int value) => d.SetValue(LengthProperty, value);

        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tb = (TextBox)d;
            tb.SelectionChanged -= OnSelectionChanged;
            var start = Math.Max(0, Math.Min(GetStart(tb), tb.Text.Length));
            var length = Math.Max(0, Math.Min(GetLength(tb), tb.Text.Length - start));
            tb.Select(start, length);
            tb.SelectionChanged += OnSelectionChanged;
        }

        private static void OnSelectionChanged(object sender, RoutedEventArgs e)
        {
            var tb = (TextBox)sender;
            SetStart(tb, tb.SelectionStart);
            SetLength(tb, tb.SelectionLength);
        }
    }
}

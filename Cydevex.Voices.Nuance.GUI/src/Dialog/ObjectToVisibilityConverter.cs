/*
 * Maps any non-null binding value to Visible and null to Hidden, which keeps the element's layout
 * space; ConvertBack returns null, so it works one way only.
 */
using Serilog;
using Cydevex.Voices.Phonetic;
using System;
using System.Windows;
using System.Windows.Data;

namespace Cydevex.Voices.Nuance.GUI.Dialog
{
    /// <summary>
    /// The attribute names JapanesePhoneticNotation, but Convert accepts any object.
    /// </summary>
    [System.Windows.Data.ValueConversion(typeof(JapanesePhoneticNotation), typeof(Visibility))]
    public class ObjectToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                return Visibility.Visible;
            }
            return Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}

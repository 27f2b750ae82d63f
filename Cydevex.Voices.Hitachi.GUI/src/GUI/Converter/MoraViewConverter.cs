/*
 * Converts a mora position to an integer for WPF bindings. Attack gives 1; release and any other
 * position give 2.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Cydevex.Voices.Hitachi.Phonetic;

namespace Cydevex.Voices.Hitachi.GUI.Converter
{
    public class MoraViewConverter : IValueConverter
    {
        const int lower = 2;
        const int upper = 1;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed MoraPosition; any other type throws InvalidCastException
            // and null throws NullReferenceException.
            switch ((MoraPosition)value)
            {
                case MoraPosition.Attack:
                    return upper;

                case MoraPosition.Release:
                    return lower;

                default:
                    return lower;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only, so any binding that writes back to its source throws here.
            throw new NotSupportedException();
        }
    }
}

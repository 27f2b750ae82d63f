/*
 * Turns an integer entry-kind code into the display text of its EntryNotation for one-way WPF
 * binding. If the cast or the lookup fails, the error is logged and the orthographic label is
 * shown instead. Converting back is refused.
 */
using System;
using System.Windows.Data;
using Serilog;
using Cydevex.JukeDoX;
using Cydevex.Voices.Nuance.GUI;
using Cydevex.Voices.Nuance.UserDictionary;

namespace Cydevex.Voices.Nuance.GUI.Converter
{
    [ValueConversion(typeof(int), typeof(string))]
    class KindToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Unboxing throws when the value is null or not a boxed int, and the catch below
                // then returns the fallback label.
                int val = (int)value;
                EntryNotation en = NuanceDictionaryEntryUtil.GetEntryNotation(val);
                return en.GetDisplayString();
            }
            catch (Exception e)
            {
                Log.Logger.Here().Error(e, "");
                return EntryNotation.Orthographic.GetDisplayString();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

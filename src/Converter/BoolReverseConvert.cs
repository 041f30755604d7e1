/*
 * Inverts a bound boolean in both directions, so one converter serves two-way bindings where a
 * flag must read as its opposite.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace BrileRa.Converter
{
    public class BoolReverseConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null maps to false both ways; a non-null value must be a bool or the cast fails.
            if (value == null)
            {
                return false;
            }
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return false;
            }
            return !(bool)value;
        }
    }
}

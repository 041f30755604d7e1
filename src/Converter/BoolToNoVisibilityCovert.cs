/*
 * Maps true to Collapsed and false or null to Visible, the inverse of the usual bool-to-visibility
 * conversion.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace BrileRa.Converter
{
    public class BoolToNoVisibilityCovert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return Visibility.Visible;
            }
            return (bool)value ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return false;
            }

            // Only Collapsed converts back to true; Visible and Hidden both give false.
            return (Visibility)value == Visibility.Collapsed;
        }
    }
}

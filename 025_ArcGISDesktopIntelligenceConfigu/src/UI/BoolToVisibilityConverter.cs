/*
 * Maps a bool to one of two settable Visibility values for WPF bindings, Visible for true and
 * Collapsed for false by default, and maps those values back to bool.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Intelligence.Configuration.UI
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    internal sealed class BoolToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Both values are settable, so a binding can use Hidden instead of Collapsed for false.
        /// </summary>
        public Visibility TrueValue { get; set; }
        public Visibility FalseValue { get; set; }

        public BoolToVisibilityConverter()
        {
            TrueValue = Visibility.Visible;
            FalseValue = Visibility.Collapsed;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a bool, null included, gives null rather than a Visibility.
            if (!(value is bool))
                return null;

            return (bool)value ? TrueValue : FalseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // TrueValue is checked first, so if both properties hold the same Visibility it
            // converts back to true; any other value gives null.
            if (object.Equals(value, TrueValue))
                return true;
            else if (object.Equals(value, FalseValue))
                return false;
            else
                return null;
        }
    }
}

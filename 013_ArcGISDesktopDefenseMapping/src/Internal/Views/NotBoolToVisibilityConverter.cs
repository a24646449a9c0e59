/*
 * Inverse of BoolToVisibilityConverter: true collapses the element, while false, null and non-bool
 * values show it.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.DefenseMapping.Internal.Views
{
    // Opposite of BoolToVisiblilityConverter
    internal class NotBoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return Visibility.Visible;

            bool valueAsBool = value is bool b && b;
            // A non-bool value such as the string "true" counts as false here and so returns
            // Visible.
            if (!valueAsBool)
                return Visibility.Visible;

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return false;
            if (!(value is Visibility)) return false;
            var vis = (Visibility)value;
            // Hidden and Collapsed both give true and Visible gives false; null or non-Visibility
            // input gives false.
            return (vis == Visibility.Collapsed || vis == Visibility.Hidden);
        }
    }
}

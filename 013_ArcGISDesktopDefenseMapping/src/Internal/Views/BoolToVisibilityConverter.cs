/*
 * WPF binding converter from a bool to Visible or Collapsed, with a reverse mapping back to bool.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.DefenseMapping.Internal.Views
{
    internal class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return Visibility.Collapsed;
            // Only a boxed true gives Visible; null, false and any non-bool value, such as the
            // string "true", give Collapsed.
            bool valueAsBool = value is bool b && b;
            if (valueAsBool)
                return Visibility.Visible;
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return false;
            if (!(value is Visibility)) return false;
            var vis = (Visibility)value;
            // Hidden and Collapsed both map back to false, so Hidden round-trips to false and then
            // to Collapsed.
            return (vis != Visibility.Collapsed && vis != Visibility.Hidden);
        }
    }
}

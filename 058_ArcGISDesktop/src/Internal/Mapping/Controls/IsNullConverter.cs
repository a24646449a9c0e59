/*
 * WPF binding converter that yields true only for a null bound value; the target type, parameter
 * and culture are ignored.
 */
using System;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
    public class IsNullConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value == null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returning Binding.DoNothing leaves the source value unchanged.
            return Binding.DoNothing;
        }
    }
}

/*
 * One-way WPF binding converter that passes the bound value's text to ColorUtils.DecimalToHexRegex
 * and returns its result; converting back is not supported.
 */
using System;
using System.Windows.Data;
using System.Globalization;


namespace ArcGIS.Desktop.DataSourcesRaster
{
    internal sealed class DecimalToHexColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returning null here avoids calling ToString on a null value.
            if (value == null) return null;
            return ColorUtils.DecimalToHexRegex(value.ToString());
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

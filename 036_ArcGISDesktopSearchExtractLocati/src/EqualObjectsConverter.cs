/*
 * Returns true when every bound value equals the first by object.Equals; a null or empty array
 * gives false, and a single value gives true.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    class EqualObjectsConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
                return false;
            if (values.Length == 0)
                return false;
            return values.All(v => Equals(v, values[0]));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

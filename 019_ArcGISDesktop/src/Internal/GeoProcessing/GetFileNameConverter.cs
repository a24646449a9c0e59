/*
 * Binding converter that shows only the last non-empty segment of a backslash-separated path, e.g.
 * "C:\data\roads.shp\" splits into "C:", "data", "roads.shp", "" and yields "roads.shp".
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;


namespace ArcGIS.Desktop.Internal.GeoProcessing
{
    [ValueConversion(typeof(string), typeof(string))]
    internal class GetFileNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
			var s = value as string;
            if (!string.IsNullOrEmpty(s))
            {
                try
                {
                    // Last() throws when every segment is empty, as for "\\"; the catch then
                    // returns the input unchanged.
                    return string.IsNullOrEmpty(s) ? s : s.Split('\\').Where(e => !string.IsNullOrEmpty(e)).Last();
                }
                catch { }
            }
            return s;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
			throw new NotSupportedException();
        }
    }
}

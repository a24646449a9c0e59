/*
 * Maps a bound int to a Visibility: Visible above zero, Collapsed for zero, negatives or any
 * non-int value. Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Desktop.Editing;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DataSourcesFile
{
    public class NotCollapsedIfGreaterThanZeroConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int intValue)
            {
                return intValue > 0 ? Visibility.Visible : Visibility.Collapsed;
            }

            // Null and other numeric types, such as a boxed long, fall through to here.
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

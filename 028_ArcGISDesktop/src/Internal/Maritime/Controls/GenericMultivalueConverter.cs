/*
 * Hands the whole array of multi-binding values to the binding target as a single object, so it
 * receives every bound value together; converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    internal class GenericMultivalueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Clone makes a shallow copy, so the target gets its own array that holds the same
            // element objects.
            return values.Clone();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

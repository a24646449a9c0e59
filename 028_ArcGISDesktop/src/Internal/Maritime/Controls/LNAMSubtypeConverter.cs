/*
 * Combines two bound values into one display string: the first value, then in parentheses the
 * second string cut off at its last underscore.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    internal class LNAMSubtypeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other number of values, or a second value that is not a string, yields null.
            if (values.Length != 2) return null;

            string sSubtypeMinusFCSubtype = values[1] as string;
            if (sSubtypeMinusFCSubtype == null) return null;
            // LastIndexOf returns -1 when there is no underscore, and Substring then throws.
            sSubtypeMinusFCSubtype = sSubtypeMinusFCSubtype.Substring(0, sSubtypeMinusFCSubtype.LastIndexOf('_'));

            // For example, "X1" and "Buoy_12" give "X1 (Buoy)". Because values[0] is concatenated,
            // a null first value becomes an empty string.
            return values[0] + " (" + sSubtypeMinusFCSubtype + ")";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

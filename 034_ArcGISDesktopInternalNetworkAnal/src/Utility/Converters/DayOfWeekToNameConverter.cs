/*
 * Binds day-of-week values to display text. Convert turns an int, a boxed enum or numeric text
 * into a DayOfWeek and asks NAEnumConverter for its name. ConvertBack hands the text back as a
 * string rather than as a DayOfWeek. Both directions return DependencyProperty.UnsetValue when
 * ConverterHelper.HasValue rejects the input or the conversion throws, so the binding keeps its
 * fallback.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters
{
    [ValueConversion(typeof(DayOfWeek), typeof(string))]
    public sealed class DayOfWeekToNameConverter : IValueConverter
    {
        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              System.Globalization.CultureInfo cultureInfo)
        {
            if (!ConverterHelper.HasValue(value))
            {
                return DependencyProperty.UnsetValue;
            }

            var flagsAsInt = 0;
            // A boxed DayOfWeek is not an int, so it takes the Convert.ToInt32 path below, which
            // accepts enums and numeric strings such as "3".
            if (value is int)
            {
                flagsAsInt = (int)value;
            }
            else
            {
                try
                {
                    flagsAsInt = System.Convert.ToInt32(value, cultureInfo);
                }
                catch
                {
                    // Text such as "Monday" cannot be read by Convert.ToInt32 and ends up here.
                    return DependencyProperty.UnsetValue;
                }
            }
            return NAEnumConverter.DayOfWeekToString((DayOfWeek)flagsAsInt, null);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (!ConverterHelper.HasValue(value))
            {
                return DependencyProperty.UnsetValue;
            }

            var returnText = string.Empty;
            if (value is string)
            {
                // noop cast.
                returnText = (string)value;
            }
            else
            {
                try
                {
                    // Non-string input is formatted with the binding culture, so a boxed 3 becomes
                    // "3".
                    returnText = System.Convert.ToString(value, cultureInfo);
                }
                catch
                {
                    return DependencyProperty.UnsetValue;
                }
            }
            return returnText;
        }
    }
}

/*
 * Binds NASynchronizeUsageType values to display text. Convert coerces an int, a boxed enum or
 * numeric text to the enum and asks NAEnumConverter.SynchronizeUsageTypeToString for its name with
 * the flag set to true. ConvertBack returns the text itself as a string, not as an enum value.
 * Input rejected by ConverterHelper.HasValue, or that throws during conversion, gives
 * DependencyProperty.UnsetValue in both directions.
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
    [ValueConversion(typeof(NASynchronizeUsageType), typeof(string))]
    public sealed class SynchronizeUsageTypeToLocalizedNameConverter : IValueConverter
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
            // A boxed enum is not an int, so it takes the Convert.ToInt32 path, which also accepts
            // numeric strings such as "2".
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
                    return DependencyProperty.UnsetValue;
                }
            }
            return NAEnumConverter.SynchronizeUsageTypeToString((NASynchronizeUsageType)flagsAsInt, true);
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
                    // Non-string input is formatted with the binding culture before it is passed
                    // back.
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

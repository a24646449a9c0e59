/*
 * Replaces a null or empty string with a default text given as the converter parameter, leaving
 * other values alone.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public sealed class StringNullOrEmptyToDefaultValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            string defaultValue = parameter as string;
            // Without a string parameter, the value passes through unchanged.
            if (null != defaultValue)
            {
                if (null == value)
                    return defaultValue;

                string stringValue = value as string;
                if (null != stringValue)
                {
                    // Only null and "" are replaced; whitespace such as " " is returned as is, and
                    // non-string values also pass through.
                    if (string.IsNullOrEmpty(stringValue))
                        return defaultValue;
                    else
                        return stringValue;
                }
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }
    }
}

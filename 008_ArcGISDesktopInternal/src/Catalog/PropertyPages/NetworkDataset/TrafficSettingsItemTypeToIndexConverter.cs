/*
 * Converts a TrafficSettingsItemType to its int value and back, with the same steps as the source
 * settings item converter. Convert takes the enum, a boxed int or parseable text. ConvertBack
 * takes any value System.Convert can turn into an int using CurrentCulture. Numbers that name no
 * member become DependencyProperty.UnsetValue in either direction, so a round trip passes only
 * defined members.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using System.Globalization;
using ArcGIS.Core.Geometry;


namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    #region Converters

    public sealed class TrafficSettingsItemTypeToIndexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (!ConverterHelper.HasValue(value))
                return DependencyProperty.UnsetValue;

            // General is only the initial value for the out parameter; every path below either
            // overwrites it or returns.
            TrafficSettingsItemType typedValue = TrafficSettingsItemType.General;
            if (value is TrafficSettingsItemType || value is int)
                typedValue = (TrafficSettingsItemType)value;
            else
            {
                try
                {
                    // A value that does not parse as a kind name or number gives UnsetValue.
                    if (!Enum.TryParse<TrafficSettingsItemType>((null != value) ? value.ToString() : null, out typedValue))
                        return DependencyProperty.UnsetValue;
                }
                catch
                {
                    return DependencyProperty.UnsetValue;
                }
            }

            // This check is needed because both the direct cast and TryParse of numeric text let
            // undefined numbers through.
            if (!Enum.IsDefined(typeof(TrafficSettingsItemType), typedValue))
                return DependencyProperty.UnsetValue;

            return (int)typedValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (!ConverterHelper.HasValue(value))
                return DependencyProperty.UnsetValue;

            var culture = CultureInfo.CurrentCulture;

            int localValue = 0;
            if (value is int)
                localValue = (int)value;
            else
            {
                try
                {
                    // Example: "2" or 2.0 become 2, but "General" as text throws here, so
                    // ConvertBack, unlike Convert, does not take member names.
                    localValue = System.Convert.ToInt32(value, culture);
                }
                catch
                {
                    return DependencyProperty.UnsetValue;
                }
            }

            var typedValue = (TrafficSettingsItemType)localValue;
            if (!Enum.IsDefined(typeof(TrafficSettingsItemType), typedValue))
                return DependencyProperty.UnsetValue;

            return typedValue;
        }
    }

    #endregion
}

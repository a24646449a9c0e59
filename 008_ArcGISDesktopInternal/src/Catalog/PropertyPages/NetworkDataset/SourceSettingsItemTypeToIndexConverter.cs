/*
 * Converts between a SourceSettingsItemType and its integer value in both directions, so a
 * property of that enum can drive an int target or be driven by one. Convert accepts the enum, a
 * boxed int, or text naming a member or a number. ConvertBack accepts anything System.Convert can
 * make an int of. Both directions return DependencyProperty.UnsetValue for numbers with no defined
 * member.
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

    public sealed class SourceSettingsItemTypeToIndexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (!ConverterHelper.HasValue(value))
                return DependencyProperty.UnsetValue;

            SourceSettingsItemType typedValue = SourceSettingsItemType.Source;
            // Enum and boxed int values are taken as they are; any other value is parsed from its
            // text.
            if (value is SourceSettingsItemType || value is int)
                typedValue = (SourceSettingsItemType)value;
            else
            {
                try
                {
                    // Enum.TryParse accepts both member names and numeric text, so "7" parses even
                    // if no member has the value 7; the IsDefined check below rejects it.
                    if (!Enum.TryParse<SourceSettingsItemType>((null != value) ? value.ToString() : null, out typedValue))
                        return DependencyProperty.UnsetValue;
                }
                catch
                {
                    return DependencyProperty.UnsetValue;
                }
            }

            if (!Enum.IsDefined(typeof(SourceSettingsItemType), typedValue))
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
                    localValue = System.Convert.ToInt32(value, culture);
                }
                catch
                {
                    return DependencyProperty.UnsetValue;
                }
            }

            // The cast accepts any int; IsDefined is what rejects values that name no member.
            var typedValue = (SourceSettingsItemType)localValue;
            if (!Enum.IsDefined(typeof(SourceSettingsItemType), typedValue))
                return DependencyProperty.UnsetValue;

            return typedValue;
        }
    }

    #endregion
}

/*
 * Looks up the image for a network element type. The bound value is turned into an int, cast to
 * esriNetworkElementType, mapped to a resource key by SourceSettingsImageResourceUtility and
 * resolved by ImageResourceUtility. Values that are missing, cannot be converted or yield no image
 * give DependencyProperty.UnsetValue.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using System.Globalization;
using ArcGIS.Core.Geometry;

using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    #region Converters

    public sealed class NetworkElementTypeToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (!ConverterHelper.HasValue(value))
                return DependencyProperty.UnsetValue;

            // Parsing follows CurrentCulture, not the cultureInfo argument.
            var culture = CultureInfo.CurrentCulture;

            int localValue = 0;
            if (value is int)
                localValue = (int)value;
            else
            {
                try
                {
                    // Text such as "abc" or numbers beyond the int range throw here, and both end
                    // in UnsetValue.
                    localValue = System.Convert.ToInt32(value, culture);
                }
                catch
                {
                    return DependencyProperty.UnsetValue;
                }
            }

            return ImageResourceUtility.FindResourceImage(SourceSettingsImageResourceUtility.NetworkElementTypeEnumValueToImageResourceKey((esriNetworkElementType)localValue)) ?? DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }
    }

    #endregion
}

/*
 * Maps an integer network attribute data type to its localized display name for WPF bindings. Only
 * integer, float, double and Boolean have names, and binding back is not supported.
 */
using System;
using System.Globalization;

using System.Windows;
using System.Windows.Data;

using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;


namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public sealed class NADataTypeEnumValueToLocalizedNameConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // Values rejected by ConverterHelper.HasValue leave the target unset.
            if (!ConverterHelper.HasValue(value))
                return System.Windows.DependencyProperty.UnsetValue;

            // Parsing uses the thread's current culture rather than the binding's cultureInfo
            // argument.
            CultureInfo currentCulture = CultureInfo.CurrentCulture;

            int intValue = 0;
            if (value is int)
                intValue = (int)value;

            else
            {
                try
                {
                    // Boxed enums and numeric strings arrive here; for example, the string "2"
                    // becomes 2. A failed conversion leaves the target unset.
                    intValue = System.Convert.ToInt32(value, currentCulture);
                }
                catch
                {
                    return DependencyProperty.UnsetValue;
                }
            }

            // The cast accepts any integer, and the switch alone decides whether it is a known
            // data type.
            ArcGIS.Core.Internal.CIM.esriNetworkAttributeDataType networkAttributeDataType =
                (ArcGIS.Core.Internal.CIM.esriNetworkAttributeDataType)intValue;
            switch (networkAttributeDataType)
            {
                case ArcGIS.Core.Internal.CIM.esriNetworkAttributeDataType.esriNADTInteger:
                    return TravelAttributesPropertyPageViewRes.DataTypeName_Integer;

                case ArcGIS.Core.Internal.CIM.esriNetworkAttributeDataType.esriNADTFloat:
                    return TravelAttributesPropertyPageViewRes.DataTypeName_Float;

                case ArcGIS.Core.Internal.CIM.esriNetworkAttributeDataType.esriNADTDouble:
                    return TravelAttributesPropertyPageViewRes.DataTypeName_Double;

                case ArcGIS.Core.Internal.CIM.esriNetworkAttributeDataType.esriNADTBoolean:
                    return TravelAttributesPropertyPageViewRes.DataTypeName_Boolean;

                // Undefined or unlisted data types yield an empty string, which displays as blank
                // text instead of letting the target fall back to its default value.
                default:
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }

        #endregion
    }
}

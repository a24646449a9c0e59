/*
 * Converts a numeric binding value into the localized display name of a landmarks guidance type,
 * choosing long or short resource strings by Verbose. Missing values and values that can't become
 * an Int32 yield DependencyProperty.UnsetValue. Numbers outside the two named guidance types yield
 * an empty string, and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public sealed class DirectionsLandmarksGuidanceTypeToLocalizedNameConverter : IValueConverter
    {
        public DirectionsLandmarksGuidanceTypeToLocalizedNameConverter()
        {
            // Short names are used unless Verbose is set to true.
            this.Verbose = false;
        }

        public bool Verbose
        {
            get; set;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // A value rejected by ConverterHelper.HasValue returns UnsetValue, so the binding
            // falls back to its fallback or default value.
            if (!ConverterHelper.HasValue(value))
            {
                return DependencyProperty.UnsetValue;
            }

            int intValue = 0;
            if (value is int)
            {
                intValue = (int)value;
            }
            else
            {
                // Other types, such as strings or enum values, are converted with the binding
                // culture. Any failure, such as a bad format, an overflow or an unsupported type,
                // is caught and returns UnsetValue.
                try
                {
                    intValue = System.Convert.ToInt32(value, provider: cultureInfo);
                }
                catch
                {
                    return DependencyProperty.UnsetValue;
                }
            }

            // The cast does not check that the number is a defined member, so undefined numbers
            // reach the default branches and give an empty string.
            var guidanceType = (DirectionsLandmarksGuidanceType)intValue;
            string guidanceTypeName = string.Empty;
            if (this.Verbose)
            {
                switch (guidanceType)
                {
                    case DirectionsLandmarksGuidanceType.Confirmation:
                        guidanceTypeName = DirectionsSettingsPropertyPageViewRes.Landmarks_GuidanceType_LocalizedName_Verbose_Confirmation;
                        break;
                    case DirectionsLandmarksGuidanceType.Turn:
                        guidanceTypeName = DirectionsSettingsPropertyPageViewRes.Landmarks_GuidanceType_LocalizedName_Verbose_Turn;
                        break;
                    default:
                        guidanceTypeName = string.Empty;
                        break;
                }
            }
            else
            {
                switch (guidanceType)
                {
                    case DirectionsLandmarksGuidanceType.Confirmation:
                        guidanceTypeName = DirectionsSettingsPropertyPageViewRes.Landmarks_GuidanceType_LocalizedName_Confirmation;
                        break;
                    case DirectionsLandmarksGuidanceType.Turn:
                        guidanceTypeName = DirectionsSettingsPropertyPageViewRes.Landmarks_GuidanceType_LocalizedName_Turn;
                        break;
                    default:
                        guidanceTypeName = string.Empty;
                        break;
                }
            }

            return guidanceTypeName;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // Conversion is one-way only; this delegates to
            // ConverterHelper.ThrowConvertBackNotSupported.
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }
    }
}

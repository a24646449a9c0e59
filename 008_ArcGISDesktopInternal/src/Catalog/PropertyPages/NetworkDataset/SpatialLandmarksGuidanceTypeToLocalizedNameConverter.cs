/*
 * Gives the localized name of a spatial landmarks guidance type, drawn from the directions
 * settings resources. The bound value is made into an int and cast to
 * SpatialLandmarksGuidanceType, and Verbose chooses between the longer and shorter wording for
 * Confirmation and Turn. Other values return an empty string rather than UnsetValue, so the target
 * shows blank text. Inputs that cannot be converted give DependencyProperty.UnsetValue.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using System.IO;
using System.Globalization;
using ArcGIS.Core.Geometry;

using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    #region Path Walker Converters

    public sealed class SpatialLandmarksGuidanceTypeToLocalizedNameConverter : IValueConverter
    {
        public SpatialLandmarksGuidanceTypeToLocalizedNameConverter()
        {
            // Short names are the default; set Verbose to true, for example in XAML, to get the
            // verbose resource strings.
            this.Verbose = false;
        }

        public bool Verbose { get; set; }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (!ConverterHelper.HasValue(value))
                return DependencyProperty.UnsetValue;

            // Parsing uses CurrentCulture rather than the cultureInfo argument.
            var culture = CultureInfo.CurrentCulture;

            int localValue = 0;
            if (value is int)
                localValue = (int)value;
            else
            {
                try
                {
                    // Example: "1" becomes 1, but "Turn" as text is not a number and throws, so
                    // member names are not accepted.
                    localValue = System.Convert.ToInt32(value, culture);
                }
                catch
                {
                    return DependencyProperty.UnsetValue;
                }
            }

            var localizableEnumValue = (SpatialLandmarksGuidanceType)localValue;
            string localizedName = string.Empty;

            if (this.Verbose)
            {
                switch (localizableEnumValue)
                {
                    case SpatialLandmarksGuidanceType.Confirmation:
                        localizedName = DirectionsSettingsPropertyPageViewRes.Landmarks_GuidanceType_LocalizedName_Verbose_Confirmation;
                        break;
                    case SpatialLandmarksGuidanceType.Turn:
                        localizedName = DirectionsSettingsPropertyPageViewRes.Landmarks_GuidanceType_LocalizedName_Verbose_Turn;
                        break;
                    // Any number other than the two members leaves the name empty, whatever
                    // Verbose is.
                    default:
                        localizedName = string.Empty;
                        break;
                }
            }
            else
            {
                switch (localizableEnumValue)
                {
                    case SpatialLandmarksGuidanceType.Confirmation:
                        localizedName = DirectionsSettingsPropertyPageViewRes.Landmarks_GuidanceType_LocalizedName_Confirmation;
                        break;
                    case SpatialLandmarksGuidanceType.Turn:
                        localizedName = DirectionsSettingsPropertyPageViewRes.Landmarks_GuidanceType_LocalizedName_Turn;
                        break;
                    default:
                        localizedName = string.Empty;
                        break;
                }
            }

            // Empty text is returned as a value here, unlike the evaluator converters that turn
            // empty into UnsetValue.
            return localizedName;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }

        #endregion
    }

    #endregion
}

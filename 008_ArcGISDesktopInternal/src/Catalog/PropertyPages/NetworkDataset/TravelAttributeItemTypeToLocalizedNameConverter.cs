/*
 * Maps a TravelAttributeItemType to the localized header of its travel attributes sub-page for WPF
 * bindings. The instance Convert turns the bound value into an int and passes it, with the
 * StripAccessKey and PluralTravelMode settings, to the static Convert. The static Convert picks a
 * header resource and, when asked, passes it through StringUtility.StripAccessKey. Binding back is
 * not supported.
 */
using System;
using System.Globalization;

using System.Windows;
using System.Windows.Data;

using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    [ValueConversion(typeof(TravelAttributeItemType), typeof(string))]
    public sealed class TravelAttributeItemTypeToLocalizedNameConverter : IValueConverter
    {
        #region Constructors
        public TravelAttributeItemTypeToLocalizedNameConverter()
        {
            // Both options default to true: headers go through StripAccessKey, and travel modes
            // use the plural sub-page header.
            this.StripAccessKey = true;
            this.PluralTravelMode = true;
        }
        #endregion

        #region Properties
        /// <summary>
        /// When false, the header resource string is returned unchanged.
        /// </summary>
        public bool StripAccessKey { get; set; }

        /// <summary>
        /// Only the TravelMode item reads this setting; every other item type has a single header.
        /// </summary>
        public bool PluralTravelMode { get; set; }
        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // Values rejected by ConverterHelper.HasValue leave the target unset.
            if (!ConverterHelper.HasValue(value))
                return System.Windows.DependencyProperty.UnsetValue;

            CultureInfo currentCulture = CultureInfo.CurrentCulture;

            int intValue = 0;
            if (value is int)
                intValue = (int)value;

            else
            {
                try
                {
                    // Uses the current thread culture, not the cultureInfo argument, and any
                    // conversion exception leaves the target unset.
                    intValue = System.Convert.ToInt32(value, currentCulture);
                }
                catch
                {
                    return DependencyProperty.UnsetValue;
                }
            }

            // The unchecked cast lets undefined integers through to the default case.
            return Convert((TravelAttributeItemType)intValue, this.StripAccessKey, this.PluralTravelMode);
        }

        public static string Convert(TravelAttributeItemType enumValue, bool stripAccessKey, bool pluralTravelMode)
        {
            string localizedName;
            // Six item types are mapped, and TravelMode chooses between the plural sub-page header
            // and the singular header.
            switch (enumValue)
            {
                case TravelAttributeItemType.TravelMode:
                    localizedName = pluralTravelMode
                        ? TravelAttributesPropertyPageViewRes.TravelModesSubPageHeaderWithAccessKey
                        : TravelAttributesPropertyPageViewRes.TravelModeHeaderWithAccessKey;
                    
                    break;

                case TravelAttributeItemType.Cost:
                    localizedName = TravelAttributesPropertyPageViewRes.CostsSubPageHeaderWithAccessKey;
                    break;

                case TravelAttributeItemType.Restriction:
                    localizedName = TravelAttributesPropertyPageViewRes.RestrictionsSubPageHeaderWithAccessKey;
                    break;

                case TravelAttributeItemType.Descriptor:
                    localizedName = TravelAttributesPropertyPageViewRes.DescriptorsSubPageHeaderWithAccessKey;
                    break;

                case TravelAttributeItemType.TimeZone:
                    localizedName = TravelAttributesPropertyPageViewRes.TimeZoneSubPageHeaderWithAccessKey;
                    break;

                case TravelAttributeItemType.Hierarchy:
                    localizedName = TravelAttributesPropertyPageViewRes.HierarchySubPageHeaderWithAccessKey;
                    break;

                default:
                    localizedName = string.Empty;
                    break;
            }

            // Stripping happens after the switch, so every branch is treated alike, including the
            // empty default.
            return stripAccessKey 
                ? StringUtility.StripAccessKey(localizedName) 
                : localizedName;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }

        #endregion
    }
}

/*
 * Holds three converters that map network dataset travel attribute values to image resources
 * through TravelAttributeImageResourceUtility and ImageResourceUtility. The multi-value converter
 * combines a mode category descriptor with the units domain of a network attribute view model to
 * pick a size-32 image. The other two turn an int-like value into a units domain or a U-turn
 * setting and look up an image with a fixed size part. Each returns DependencyProperty.UnsetValue
 * when input is missing or of the wrong type, or when no image is found.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using System.Globalization;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    #region Converters

    public sealed class ModeCategoryDescriptorAndImpedanceToImageConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // The MultiBinding must list exactly two children in this order: the
            // ModeCategoryDescriptor first, then the NetworkAttributeViewModelBase. Swapped inputs
            // fail the first cast and give UnsetValue.
            const uint ExpectedValueCount = 2;
            const uint ModeCategoryDescriptorIndex = 0;
            const uint NetworkAttributeViewModelBaseIndex = 1;

            if (null == values || values.Length != ExpectedValueCount)
                return DependencyProperty.UnsetValue;

            // If ConverterHelper.HasValue rejects either input, no image is looked up.
            if (values.Any(value => !ConverterHelper.HasValue(value)))
                return DependencyProperty.UnsetValue;

            var modeCategoryDescriptor = values[(int)ModeCategoryDescriptorIndex] as ModeCategoryDescriptor;
            if (null == modeCategoryDescriptor)
                return DependencyProperty.UnsetValue;

            var networkAttributeViewModelBase = values[(int)NetworkAttributeViewModelBaseIndex] as NetworkAttributeViewModelBase;
            if (null == networkAttributeViewModelBase)
                return DependencyProperty.UnsetValue;

            var modeCategory = modeCategoryDescriptor.EnumValue;
            // The units domain comes from the attribute's units descriptor, not from the
            // descriptor in the first slot.
            var unitsDomain = networkAttributeViewModelBase.NetworkAttributeUnitsDescriptor.DomainEnumValue;

            // A null lookup result becomes UnsetValue through the ?? operator, so the target keeps
            // its fallback.
            return ImageResourceUtility.FindResourceImage(
                TravelAttributeImageResourceUtility.ModeCategoryAndUnitsDomainPairToImageResourceKey(
                    modeCategory,
                    unitsDomain,
                    32)) ??
                DependencyProperty.UnsetValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }
    }

    /// <summary>
    /// Maps a units domain, bound as an int or as something convertible to one, to its image using
    /// the size part "24x16". The cast to UnitsDomain does not check the value, so an undefined
    /// number is passed on to the key builder as is.
    /// </summary>
    public sealed class UnitsDomainEnumValueToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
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

            return ImageResourceUtility.FindResourceImage(TravelAttributeImageResourceUtility.UnitsDomainEnumValueToImageResourceKey((UnitsDomain)localValue, "24x16")) ?? DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }
    }

    /// <summary>
    /// Same steps as the units converter, but it casts to esriNetworkForwardStarBacktrack and
    /// passes an empty size part to the key builder.
    /// </summary>
    public sealed class AllowedUTurnTypeToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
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

            return ImageResourceUtility.FindResourceImage(TravelAttributeImageResourceUtility.AllowedUTurnTypeToImageResourceKey((ArcGIS.Core.CIM.esriNetworkForwardStarBacktrack)localValue, string.Empty)) ?? DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }
    }

    #endregion
}

/*
 * Builds a tooltip for a travel mode category paired with an impedance attribute in a WPF
 * multi-binding. It expects exactly two values: a ModeCategoryDescriptor first and a
 * NetworkAttributeViewModelBase second. It fills a four-argument resource format with the category
 * name, the attribute name, the units domain name and the plural unit name. Any other input leaves
 * the target unset.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public sealed class ModeCategoryDescriptorAndImpedanceToTooltipConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // Binding order matters: if the two bindings are swapped, the as-casts below fail and
            // the tooltip stays unset.
            if (values == null || values.Length != 2)
                return DependencyProperty.UnsetValue;
            
            // Do not proceed on DependencyProperty.UnsetValue values.
            if (values.Any((value) => !ConverterHelper.HasValue(value)))
                return DependencyProperty.UnsetValue;

            ModeCategoryDescriptor modeCategoryDescriptor = values[0] as ModeCategoryDescriptor;
            if (modeCategoryDescriptor == null)
                return DependencyProperty.UnsetValue;

            NetworkAttributeViewModelBase networkAttribute = values[1] as NetworkAttributeViewModelBase;
            if (networkAttribute == null)
                return DependencyProperty.UnsetValue;

            // Null names become empty and missing units the Other domain and unknown units, so that
            // string.Format always gets its four arguments.
            string modeCategoryLocalizedName = modeCategoryDescriptor.LocalizedName ?? string.Empty;
            string networkAttributeName = networkAttribute.Name ?? string.Empty;
            string networkAttributeUnitsLocalizedName = ConverterHelper.ConvertUnitsDomainEnumValueToLocalizedString(
                networkAttribute.NetworkAttributeUnitsDescriptor?.DomainEnumValue ??
                UnitsDomain.Other);
            ArcGIS.Core.Internal.CIM.esriNetworkAttributeUnits2 enum2Value = networkAttribute.NetworkAttributeUnitsDescriptor?.Enum2Value ??
                                 ArcGIS.Core.Internal.CIM.esriNetworkAttributeUnits2.esriNAUUnknown;
	        // The lookup key is the esriNetworkAttributeUnits2 value cast numerically to
	        // esriNetworkAttributeUnits, so the lookup depends on the two enums sharing integer
	        // values. Any unit without an entry uses the plural name stored for esriNAUMiles.
	        if (!NetworkAttributeUnitsEnumManager.PluralNames.TryGetValue((ArcGIS.Core.CIM.esriNetworkAttributeUnits)enum2Value, out var networkAttributeUnitsPluralName))
		        networkAttributeUnitsPluralName = NetworkAttributeUnitsEnumManager.PluralNames[ArcGIS.Core.CIM.esriNetworkAttributeUnits.esriNAUMiles];
			// Arguments fill placeholders 0 to 3 in this order, so a translated format may reorder
			// them but must keep the indices.
			return string.Format(TravelAttributesPropertyPageViewRes.TravelModeCategoryAndImpedanceTooltipFormat4Arg,
                modeCategoryLocalizedName,
                networkAttributeName,
                networkAttributeUnitsLocalizedName,
                networkAttributeUnitsPluralName
	        );
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }

        #endregion
    }
}

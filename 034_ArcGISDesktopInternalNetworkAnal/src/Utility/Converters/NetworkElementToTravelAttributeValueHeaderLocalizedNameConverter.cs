/*
 * Chooses the column header for an element's travel attribute values. Junctions and turns get the
 * plain value header, and every other element type gets the along-value header. Input that is not
 * a NetworkDatasetElementViewModel gives DependencyProperty.UnsetValue, and ConvertBack is not
 * supported.
 */
using System;
using System.Windows;
using System.Windows.Data;

using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.NetworkDataSource;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using System.Diagnostics.CodeAnalysis;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters
{
    [ValueConversion(typeof(NetworkDatasetElementViewModel), typeof(string))]
    public sealed class NetworkElementToTravelAttributeValueHeaderLocalizedNameConverter : IValueConverter
    {
        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              System.Globalization.CultureInfo cultureInfo)
        {
            var elt = value as NetworkDatasetElementViewModel;
            if (elt is null)
            {
                // Returning UnsetValue lets the binding use its FallbackValue or target default
                // while no element is bound.
                return DependencyProperty.UnsetValue;
            }
            string text = string.Empty;
            switch (elt.ElementTypeNetworkQueryItem.ElementType)
            {
                case NDElementType.Junction:
                case NDElementType.Turn:
                    text = NetworkElementsExploreDockPaneViewRes.ElementDetails_TravelAttributes_ValueColHeader;
                    break;
                // Edges and any type not listed above fall here, so a new type that needs the
                // plain header must be added as a case above.
                default:
                    text = NetworkElementsExploreDockPaneViewRes.ElementDetails_TravelAttributes_AlongValueColHeader;
                    break;
            }
            return text;
        }
        /// <summary>
        /// The ConvertBack method is not used
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }
    }
}

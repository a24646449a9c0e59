/*
 * Builds the tree-node header for container query view models, starting from the container's
 * Description and adding to it by container kind. Element-type groups under a network element get
 * a connectivity-mode word in front. System-managed sources get the localized element-type name
 * added through a format string. Any other container shows its Description unchanged, and a value
 * that is not a container gives DependencyProperty.UnsetValue.
 */
using System;
using System.Windows;
using System.Windows.Data;

using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.NetworkDataSource;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters
{
    [ValueConversion(typeof(ContainerNetworkQueryViewModelBase), typeof(string))]
    public sealed class NetworkElementContainerQueryItemHeaderConverter : IValueConverter
    {
        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              System.Globalization.CultureInfo cultureInfo)
        {
            var container = value as ContainerNetworkQueryViewModelBase;
            if (container is null)
            {
                return DependencyProperty.UnsetValue;
            }
            string returnHeader = container.Description;
            switch (container)
            {
                case ElementTypeNetworkQueryViewModel elementTypeGroup:
                    // The prefix is added only when the group's Root has a
                    // NetworkDatasetElementViewModel as its Parent; without one the header stays
                    // the bare Description.
                    var parentElt = elementTypeGroup.Root?.Parent as NetworkDatasetElementViewModel;
                    if (parentElt is not null)
                    {
                        var eltType = parentElt.ElementTypeNetworkQueryItem.ElementType;
                        var prefix = string.Empty;
                        switch (eltType)
                        {
                            // Turns read as Component and every other element type as Adjacent. A
                            // group with Description D under an edge therefore reads as the
                            // Adjacent word, a space, then D.
                            case NDElementType.Turn:
                                prefix = NetworkElementsExploreDockPaneViewRes.ElementTypeGroup_ConnectivityMode_Component;
                                break;
                            default:
                                prefix = NetworkElementsExploreDockPaneViewRes.ElementTypeGroup_ConnectivityMode_Adjacent;
                                break;
                        }
                        returnHeader = $"{prefix} {returnHeader}";
                    }
                    break;

                case SourceNetworkQueryViewModel netSource:
                    if (netSource.IsSystemManaged)
                    {
                        // set the network class alias with a cross-ref to dataset name.
                        var suffix = NAEnumConverter.NDElementTypeToLocalizedNameConverter.ElementTypeToLocalizedName(netSource.ElementTypeNetworkQueryItem.ElementType, true);
                        // The format takes two arguments: the Description first, then the
                        // element-type name obtained with the flag set to true.
                        returnHeader = string.Format(NetworkElementsExploreDockPaneViewRes.NetworkElementsTree_NameAdornedWithSystemManagedClassDescriptorFormat2Arg, returnHeader, suffix);
                    }
                    break;
                default:
                    break;
            }
            return returnHeader;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }
    }
}

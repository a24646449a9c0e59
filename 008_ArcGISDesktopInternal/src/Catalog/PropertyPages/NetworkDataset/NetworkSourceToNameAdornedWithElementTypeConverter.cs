/*
 * Formats a network source view model as its name followed by its localized element type in
 * parentheses, then passes the text through StringUtility.AdornBidirectionalPunctuation with
 * false.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  public sealed class NetworkSourceToNameAdornedWithElementTypeConverter : IValueConverter
  {
    public object Convert(object value, Type targetType,
      object parameter, CultureInfo cultureInfo)
    {
      if (!ConverterHelper.HasValue(value))
      {
        return DependencyProperty.UnsetValue;
      }

      // Only DataSourceViewModelBase instances are accepted; any other object, or a source whose
      // name is null or whitespace, gives UnsetValue.
      if (!(value is DataSourceViewModelBase networkSource))
      {
        return DependencyProperty.UnsetValue;
      }

      string networkSourceName = networkSource.NetworkSourceName;
      if (string.IsNullOrWhiteSpace(networkSourceName))
      {
        return DependencyProperty.UnsetValue;
      }

      esriNetworkElementType elementType = networkSource.NetworkElementType;

      string elementTypeName = string.Empty;
      // These are the same singular resources that NetworkElementTypeToLocalizedNameConverter
      // uses; any other element type leaves the type text empty.
      switch (elementType)
      {
        case esriNetworkElementType.esriNETEdge:
          elementTypeName =
            SourceSettingsPropertyPageViewRes.NetworkElementTypeEdge;
          break;
        case esriNetworkElementType.esriNETJunction:
          elementTypeName =
            SourceSettingsPropertyPageViewRes.NetworkElementTypeJunction;
          break;
        case esriNetworkElementType.esriNETTurn:
          elementTypeName =
            SourceSettingsPropertyPageViewRes.NetworkElementTypeTurn;
          break;
      }

      // A source named "Streets" whose element-type text is T gives "Streets (T)"; without
      // element-type text, the bare name is used.
      string result = string.IsNullOrWhiteSpace(elementTypeName) ?
        networkSourceName :
        networkSourceName + " (" + elementTypeName + ")";

      return StringUtility.AdornBidirectionalPunctuation(
        result, false);
    }

    public object ConvertBack(object value, Type targetType, 
      object parameter, CultureInfo cultureInfo)
    {
      return ConverterHelper.ThrowConvertBackNotSupported(this);
    }
  }
}

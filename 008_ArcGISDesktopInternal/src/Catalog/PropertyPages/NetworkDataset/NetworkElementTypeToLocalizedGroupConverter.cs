/*
 * Builds a localized group caption for a network element type: the value goes through a
 * NetworkElementTypeToLocalizedNameConverter, and its text is inserted into
 * TravelAttributesPropertyPageViewRes.GroupFormat1Arg.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  public sealed class NetworkElementTypeToLocalizedGroupConverter : IValueConverter
  {
    public NetworkElementTypeToLocalizedGroupConverter()
    {
      this.InnerConverter = new NetworkElementTypeToLocalizedNameConverter();
    }

    /// <summary>
    /// Set once in the constructor and never replaced, so each call on this instance uses the same
    /// name converter.
    /// </summary>
    public IValueConverter InnerConverter { get; }

    /// <summary>
    /// Optional: Pass a bool usePluralName
    /// </summary>
    public object Convert(object value, Type targetType, 
      object parameter, CultureInfo cultureInfo)
    {
      // The parameter passes straight through, so a usePluralName flag selects the plural name
      // inside the caption.
      object result = this.InnerConverter.Convert(
        value, targetType, parameter, cultureInfo);

      if (!ConverterHelper.HasValue(value))
      {
        return DependencyProperty.UnsetValue;
      }

      string s = result as string;
      // An element type without a name, for which the inner converter returns an empty string,
      // gives UnsetValue instead of a caption.
      if (string.IsNullOrEmpty(s))
      {
        return DependencyProperty.UnsetValue;
      }

      return string.Format(
        TravelAttributesPropertyPageViewRes.GroupFormat1Arg, s);
    }

    public object ConvertBack(object value, Type targetType, 
      object parameter, CultureInfo cultureInfo)
    {
      return ConverterHelper.ThrowConvertBackNotSupported(this);
    }
  }
}

/*
 * Produces a localized group caption for a UnitsDomain value by looking up its name with
 * ConverterHelper.ConvertUnitsDomainEnumValueToLocalizedString and inserting that name into
 * TravelAttributesPropertyPageViewRes.GroupFormat1Arg.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  public sealed class UnitsDomainEnumValueToLocalizedGroupConverter : IValueConverter
  {
    public object Convert(object value, Type targetType,
      object parameter, CultureInfo cultureInfo)
    {
      if (!ConverterHelper.HasValue(value))
      {
        return DependencyProperty.UnsetValue;
      }

      System.Globalization.CultureInfo dataCulture =
        System.Globalization.CultureInfo.CurrentCulture;

      int valueInteger = 0;

      if (value is int intValue)
      {
        valueInteger = intValue;
      }
      else
      {
        try
        {
          // A value that is not an int is converted with the current culture; a failed conversion
          // returns UnsetValue.
          valueInteger = System.Convert.ToInt32(value, dataCulture);
        }
        catch
        {
          return DependencyProperty.UnsetValue;
        }
      }

      string uomString =
        ConverterHelper.ConvertUnitsDomainEnumValueToLocalizedString(
          (UnitsDomain)valueInteger);
      // A domain with a null or empty name gives UnsetValue, so no caption is formatted around
      // missing text.
      if (string.IsNullOrEmpty(uomString))
      {
        return DependencyProperty.UnsetValue;
      }

      return string.Format(
        TravelAttributesPropertyPageViewRes.GroupFormat1Arg, uomString);
    }

    public object ConvertBack(object value, Type targetType,
      object parameter, CultureInfo cultureInfo)
    {
      return ConverterHelper.ThrowConvertBackNotSupported(this);
    }
  }
}

/*
 * Converts a UnitsDomain value, bound as an integer, to its localized name through
 * ConverterHelper.ConvertUnitsDomainEnumValueToLocalizedString.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  public sealed class UnitsDomainEnumValueToLocalizedNameConverter : IValueConverter
  {
    public object Convert(object value, Type targetType,
      object parameter, CultureInfo cultureInfo)
    {
      if (!ConverterHelper.HasValue(value))
      {
        return DependencyProperty.UnsetValue;
      }

      System.Globalization.CultureInfo dataCulture = System.Globalization.CultureInfo.CurrentCulture;

      int enumValueInteger = 0;

      if (value is int intValue)
      {
        enumValueInteger = intValue;
      }
      else
      {
        try
        {
          // A failed conversion of input that is not an int returns UnsetValue.
          enumValueInteger = System.Convert.ToInt32(value, dataCulture);
        }
        catch
        {
          return DependencyProperty.UnsetValue;
        }
      }

      // The helper's result is returned as is, with no empty check;
      // UnitsDomainEnumValueToLocalizedGroupConverter is the variant that maps an empty name to
      // UnsetValue.
      return ConverterHelper.ConvertUnitsDomainEnumValueToLocalizedString(
        (UnitsDomain)enumValueInteger);
    }

    public object ConvertBack(object value, Type targetType,
      object parameter, CultureInfo cultureInfo)
    {
      return ConverterHelper.ThrowConvertBackNotSupported(this);
    }
  }
}

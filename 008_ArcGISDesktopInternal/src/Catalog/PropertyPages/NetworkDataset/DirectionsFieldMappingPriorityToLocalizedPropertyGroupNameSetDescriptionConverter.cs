/*
 * Turns a numeric priority from a binding into a localized group-name-set label from
 * DirectionsSettingsPropertyPageViewRes. The value is first read as an int and then sorted into
 * one of four buckets: zero or below, one, two, or an Nth alternate.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  public sealed class DirectionsFieldMappingPriorityToLocalizedPropertyGroupNameSetDescriptionConverter : IValueConverter
  {
    public object Convert(object value, Type targetType,
      object parameter, CultureInfo cultureInfo)
    {
      // A value that ConverterHelper.HasValue rejects yields UnsetValue, so WPF uses the binding's
      // FallbackValue or the property default.
      if (!ConverterHelper.HasValue(value))
      {
        return DependencyProperty.UnsetValue;
      }

      CultureInfo dataCulture = CultureInfo.CurrentCulture;

      int valueInteger = 0;

      if (value is int intValue)
      {
        valueInteger = intValue;
      }
      else
      {
        // Input that is not an int, such as the string "3" or a long, is converted with the
        // current culture; a format, cast or overflow error is swallowed and also yields
        // UnsetValue.
        try
        {
          valueInteger = System.Convert.ToInt32(value, dataCulture);
        }
        catch
        {
          return DependencyProperty.UnsetValue;
        }
      }

      string result = string.Empty;

      // Negative priorities share the auxiliary label with zero.
      if (valueInteger <= 0)
      {
        result = DirectionsSettingsPropertyPageViewRes.FieldMappings_GroupNameSet_Auxiliary;
      }
      else if (valueInteger == 1)
      {
        result = DirectionsSettingsPropertyPageViewRes.FieldMappings_GroupNameSet_Primary;
      }
      else if (valueInteger == 2)
      {
        result = DirectionsSettingsPropertyPageViewRes.FieldMappings_GroupNameSet_FirstAlternate;
      }
      else
      {
        // Alternates are numbered from priority 2, which is the first alternate, so priority 4
        // formats the argument as 3.
        result = string.Format(DirectionsSettingsPropertyPageViewRes.FieldMappings_GroupNameSet_NthAlternateFormat1Arg, valueInteger - 1);
      }

      return result;
    }

    public object ConvertBack(object value, Type targetType,
      object parameter, CultureInfo cultureInfo)
    {
      return ConverterHelper.ThrowConvertBackNotSupported(this);
    }
  }
}

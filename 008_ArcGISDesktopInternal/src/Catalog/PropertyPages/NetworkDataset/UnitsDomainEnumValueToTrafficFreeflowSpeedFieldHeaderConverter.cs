/*
 * Picks the localized header for the historical traffic free-flow field from a UnitsDomain value
 * bound as an integer. Speed and Time each have their own header in
 * TrafficSettingsPropertyPageViewRes.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  public sealed class UnitsDomainEnumValueToTrafficFreeflowSpeedFieldHeaderConverter : IValueConverter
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
          // Input that is not an int is converted with the current culture; a failure returns
          // UnsetValue.
          enumValueInteger = System.Convert.ToInt32(value, dataCulture);
        }
        catch
        {
          return DependencyProperty.UnsetValue;
        }
      }

      UnitsDomain unitsDomain = (UnitsDomain)enumValueInteger;

      string speedString = string.Empty;

      switch (unitsDomain)
      {
        case UnitsDomain.Speed:
          speedString = TrafficSettingsPropertyPageViewRes.Historical_TrafficProfilesFreeflowSpeedFieldHeader;
          break;
        case UnitsDomain.Time:
          speedString = TrafficSettingsPropertyPageViewRes.Historical_TrafficProfilesFreeflowTimeFieldHeader;
          break;
        // Other has no header, and neither does any value outside the listed cases; both leave the
        // header empty.
        case UnitsDomain.Other:
          break;
      }

      // An empty header becomes UnsetValue, so the binding's fallback or default is shown instead
      // of a blank header.
      if (string.IsNullOrEmpty(speedString))
      {
        return DependencyProperty.UnsetValue;
      }

      return speedString;
    }

    public object ConvertBack(object value, Type targetType,
      object parameter, CultureInfo cultureInfo)
    {
      return ConverterHelper.ThrowConvertBackNotSupported(this);
    }
  }
}

/*
 * Maps a short connectivity-policy value from a binding to a localized edge-source-group
 * connectivity label by comparing it with the EdgeSourceGroupConnectivityPolicy members cast to
 * short.
 */
using System;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  public sealed class EdgeSourceGroupConnectivityPolicyEnumValueToLocalizedNameConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, 
      object parameter, System.Globalization.CultureInfo cultureInfo)
    {
      // Missing values give UnsetValue, so the binding's fallback applies.
      if (!ConverterHelper.HasValue(value))
      {
        return DependencyProperty.UnsetValue;
      }

      System.Globalization.CultureInfo dataCulture = 
        System.Globalization.CultureInfo.CurrentCulture;

      short valueInteger = 0;

      if (value is short sValue)
      {
        valueInteger = sValue;
      }
      else
      {
        try
        {
          // Conversion goes through Int16, so a value outside -32768 to 32767, such as 40000,
          // overflows and is caught, which returns UnsetValue.
          valueInteger = System.Convert.ToInt16(value, dataCulture);
        }
        catch
        {
          return DependencyProperty.UnsetValue;
        }
      }

      string result = string.Empty;

      switch (valueInteger)
      {
        case (short)EdgeSourceGroupConnectivityPolicy.AnyVertex:
          result = SourceSettingsPropertyPageViewRes.AnyVertexEdgeSourceGroupConnectivityPolicy;
          break;
        case (short)EdgeSourceGroupConnectivityPolicy.EndVertex:
          result = SourceSettingsPropertyPageViewRes.EndVertexEdgeSourceGroupConnectivityPolicy;
          break;
        // A value that matches neither policy gives an empty string rather than UnsetValue, so the
        // target shows blank text instead of the fallback.
        default:
          result = string.Empty;
          break;
      }

      return result;
    }

    public object ConvertBack(object value, Type targetType,
      object parameter, System.Globalization.CultureInfo cultureInfo)
    {
      return ConverterHelper.ThrowConvertBackNotSupported(this);
    }
  }
}

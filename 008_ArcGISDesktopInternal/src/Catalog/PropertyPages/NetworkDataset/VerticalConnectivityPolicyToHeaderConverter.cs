/*
 * Converts a VerticalConnectivityPolicy value, bound as an integer, into its localized header. The
 * binding entry point only normalises and casts the value; the static ToHeader holds the lookup,
 * so code can reuse it without a binding.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  public sealed class VerticalConnectivityPolicyToHeaderConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, 
      object parameter, CultureInfo cultureInfo)
    {
      if (!ConverterHelper.HasValue(value))
      {
        return DependencyProperty.UnsetValue;
      }

      CultureInfo dataCulture = CultureInfo.CurrentCulture;

      int enumValueInteger = 0;

      if (value is int intValue)
      {
        enumValueInteger = intValue;
      }
      else
      {
        try
        {
          // Input that is not an int is converted with the current culture; any failure returns
          // UnsetValue.
          enumValueInteger = System.Convert.ToInt32(value, dataCulture);
        }
        catch
        {
          return DependencyProperty.UnsetValue;
        }
      }

      // The cast accepts any integer, so unmatched values reach the default branch of ToHeader.
      VerticalConnectivityPolicy enumValue = 
        (VerticalConnectivityPolicy)enumValueInteger;

      return ToHeader(enumValue);
    }

    public object ConvertBack(object value, Type targetType, 
      object parameter, CultureInfo cultureInfo)
    {
      return ConverterHelper.ThrowConvertBackNotSupported(this);
    }

    public static string ToHeader(VerticalConnectivityPolicy enumValue)
    {
      string result;
      switch (enumValue)
      {
        case VerticalConnectivityPolicy.None:
          result = SourceSettingsPropertyPageViewRes.VerticalConnectivityPolicyNoneHeader;
          break;
        case VerticalConnectivityPolicy.Fields:
          // The Fields policy uses the elevation-fields header resource.
          result = SourceSettingsPropertyPageViewRes.VerticalConnectivityPolicyFieldsElevationFieldsHeader;
          break;
        case VerticalConnectivityPolicy.ZCoordinates:
          result = SourceSettingsPropertyPageViewRes.VerticalConnectivityPolicyZCoordinatesHeader;
          break;
        // Policies other than None, Fields and ZCoordinates give an empty string, not UnsetValue,
        // so the header shows blank text.
        default:
          result = string.Empty;
          break;
      }
      return result;
    }
  }
}

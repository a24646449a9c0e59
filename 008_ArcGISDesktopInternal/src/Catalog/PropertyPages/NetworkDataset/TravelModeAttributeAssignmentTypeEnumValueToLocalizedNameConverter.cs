/*
 * Converts a TravelModeAttributeAssignmentType value, bound as an integer, into its localized name
 * from TravelAttributesPropertyPageViewRes. The value is normalised to an int, cast to the enum
 * and matched against five assignment types: impedance, time cost, distance cost, restriction and
 * hierarchy.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  public sealed class TravelModeAttributeAssignmentTypeEnumValueToLocalizedNameConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, 
      object parameter, CultureInfo cultureInfo)
    {
      // Null or otherwise missing input gives UnsetValue, so the binding's fallback is shown.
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
          // Boxed enum values, longs or numeric strings are converted with the current culture; a
          // failure such as "abc" returns UnsetValue.
          enumValueInteger = System.Convert.ToInt32(value, dataCulture);
        }
        catch
        {
          return DependencyProperty.UnsetValue;
        }
      }

      // The cast itself never fails, so an integer with no matching member reaches the default
      // branch.
      TravelModeAttributeAssignmentType enumValue =
        (TravelModeAttributeAssignmentType)enumValueInteger;

      string result;
      switch (enumValue)
      {
        case TravelModeAttributeAssignmentType.Impedance:
          result = TravelAttributesPropertyPageViewRes.TravelModeAttributeAssignmentType_Impedance;
          break;
        case TravelModeAttributeAssignmentType.TimeCost:
          result = TravelAttributesPropertyPageViewRes.TravelModeAttributeAssignmentType_TimeCost;
          break;
        case TravelModeAttributeAssignmentType.DistanceCost:
          result = TravelAttributesPropertyPageViewRes.TravelModeAttributeAssignmentType_DistanceCost;
          break;
        case TravelModeAttributeAssignmentType.Restriction:
          result = TravelAttributesPropertyPageViewRes.TravelModeAttributeAssignmentType_Restriction;
          break;
        case TravelModeAttributeAssignmentType.Hierarchy:
          result = TravelAttributesPropertyPageViewRes.TravelModeAttributeAssignmentType_Hierarchy;
          break;
        // Unmatched values produce an empty string, which displays as blank text rather than
        // triggering the binding's fallback.
        default:
          result = string.Empty;
          break;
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

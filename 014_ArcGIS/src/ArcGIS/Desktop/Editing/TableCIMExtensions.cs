/*
 * Provides value-based copies and comparisons for CIM range, time, field description and number
 * format objects, plus two helpers for FieldSortInfo. Each ValuesEqual extension first treats the
 * same reference as equal and a null right side as unequal, then compares fields. Each Safe
 * companion also accepts a null left side, which equals only another null, and otherwise calls the
 * extension. Number format comparison dispatches on the exact runtime type, going through
 * CIMNumericFormatBase for its subtypes and combining subtype fields with the shared base fields,
 * while the time comparisons route a TimeValue to its TimeExtent or TimeInstant overload.
 */
using ArcGIS.Core.CIM;
using System;
using System.Linq;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// CIM Extension methods
  /// </summary>
  internal static class TableCIMExtensions
  {
    #region CIM Extensions

    /// <summary>
    /// Builds a new CIMRange with the same Min and Max. The receiver must be non-null because its
    /// members are read directly, so callers that may hold null use SafeCopyValues.
    /// </summary>
    public static CIMRange CopyValues(this CIMRange range)
    {
      return new CIMRange()
      {
        Min = range.Min,
        Max = range.Max
      };
    }

    /// <summary>
    /// Returns null for a null range instead of throwing; otherwise it delegates to the CopyValues
    /// extension.
    /// </summary>
    public static CIMRange SafeCopyValues(CIMRange range)
    {
      if (range == null)
        return null;

      return range.CopyValues();
    }

    /// <summary>
    /// Copies a layer range field by field. The nested CurrentRange goes through SafeCopyValues, so
    /// a null current range stays null and a non-null one becomes a separate CIMRange object rather
    /// than a shared reference. The receiver must be non-null.
    /// </summary>
    public static CIMLayerRange CopyValues(this CIMLayerRange layerRange)
    {
      return new CIMLayerRange()
      {
        CurrentRange = SafeCopyValues(layerRange.CurrentRange),
        IsExclusion = layerRange.IsExclusion,
        LayerURI = layerRange.LayerURI,
        RangeName = layerRange.RangeName
      };
    }

    public static CIMLayerRange SafeCopyValues(CIMLayerRange layerRange)
    {
      if (layerRange == null)
        return null;

      return layerRange.CopyValues();
    }

    /// <summary>
    /// Compares time values by their concrete kind. A TimeExtent on the left is compared with the
    /// right side cast through as, so a TimeInstant on the right becomes null and that overload
    /// returns false. The same happens the other way round for a TimeInstant on the left. Any other
    /// left-side TimeValue is compared only on its TimeReference, whatever the type of the right
    /// side.
    /// </summary>
    public static bool ValuesEqual(this TimeValue leftValue, TimeValue rightValue)
    {
      // The same reference, or both sides null, counts as equal without reading any fields.
      if (leftValue == rightValue)
        return true;

      if (rightValue == null)
        return false;

      if (leftValue is TimeExtent lefttimeExtent)
        return lefttimeExtent.ValuesEqual(rightValue as TimeExtent);

      if (leftValue is TimeInstant leftValueTimeInstant)
        return leftValueTimeInstant.ValuesEqual(rightValue as TimeInstant);

      return SafeValuesEqual(leftValue.TimeReference, rightValue.TimeReference);
    }

    /// <summary>
    /// A null left side equals only a null right side; otherwise the comparison dispatches through
    /// the TimeValue extension above.
    /// </summary>
    public static bool SafeValuesEqual(TimeValue leftValue, TimeValue rightValue)
    {
      if (leftValue == null)
        return rightValue == null;
      return leftValue.ValuesEqual(rightValue);
    }

    /// <summary>
    /// Two extents match only when the start and end times, both Specified flags and the time
    /// references all match. DateTime equality compares ticks only, so values that differ only in
    /// DateTimeKind still count as equal.
    /// </summary>
    public static bool ValuesEqual(this TimeExtent leftExtent, TimeExtent rightExtent)
    {
      if (leftExtent == rightExtent)
        return true;

      if (rightExtent == null)
        return false;

      return DateTime.Equals(leftExtent.StartTime, rightExtent.StartTime) &&
             leftExtent.StartTimeSpecified == rightExtent.StartTimeSpecified &&
             DateTime.Equals(leftExtent.EndTime, rightExtent.EndTime) &&
             leftExtent.EndTimeSpecified == rightExtent.EndTimeSpecified &&
             SafeValuesEqual(leftExtent.TimeReference, rightExtent.TimeReference);
    }

    /// <summary>
    /// An instant matches on its Time and on its time reference, which is compared through the
    /// null-tolerant overload, so two instants without a reference can still be equal.
    /// </summary>
    public static bool ValuesEqual(this TimeInstant leftInstant, TimeInstant rightInstant)
    {
      if (leftInstant == rightInstant)
        return true;

      if (rightInstant == null)
        return false;

      return DateTime.Equals(leftInstant.Time, rightInstant.Time) &&
             SafeValuesEqual(leftInstant.TimeReference, rightInstant.TimeReference);
    }

    /// <summary>
    /// Time references match on the time zone ID and on both the daylight-saving flag and the
    /// dynamic-adjustment flag.
    /// </summary>
    public static bool ValuesEqual(this TimeReference leftReference, TimeReference rightReference)
    {
      if (leftReference == rightReference)
        return true;

      if (rightReference == null)
        return false;

      return leftReference.TimeZoneNameID == rightReference.TimeZoneNameID &&
             leftReference.RespectsDaylightSavingTime == rightReference.RespectsDaylightSavingTime &&
             leftReference.RespectsDynamicAdjustmentRules == rightReference.RespectsDynamicAdjustmentRules;
    }

    public static bool SafeValuesEqual(TimeReference leftReference, TimeReference rightReference)
    {
      if (leftReference == null)
        return rightReference == null;
      return leftReference.ValuesEqual(rightReference);
    }

    /// <summary>
    /// Visibility is checked first and only when checkVisibility is true, so a caller passing false
    /// treats a shown field and a hidden field as equal when everything else matches. NumberFormat
    /// goes through the null-tolerant comparison, so two fields with no format are equal on that
    /// property, while a field with a format never equals one without.
    /// </summary>
    public static bool ValuesEqual(this CIMFieldDescription leftDescription, CIMFieldDescription rightDescription, bool checkVisibility = true)
    {
      if (leftDescription == rightDescription)
        return true;

      if (rightDescription == null)
        return false;

      if (checkVisibility && leftDescription.Visible != rightDescription.Visible)
        return false;

      return leftDescription.Alias == rightDescription.Alias &&
             leftDescription.FieldName == rightDescription.FieldName &&
             leftDescription.Highlight == rightDescription.Highlight &&
             leftDescription.ReadOnly == rightDescription.ReadOnly &&
             leftDescription.Searchable == rightDescription.Searchable &&
             leftDescription.SearchMode == rightDescription.SearchMode &&
             leftDescription.ValueAsRatio == rightDescription.ValueAsRatio &&
             SafeValuesEqual(leftDescription.NumberFormat, rightDescription.NumberFormat);
    }

    /// <summary>
    /// Passes checkVisibility through unchanged and has the same default of true as the extension.
    /// </summary>
    public static bool SafeValuesEqual(CIMFieldDescription leftDescription, CIMFieldDescription rightDescription, bool checkVisibility = true)
    {
      if (leftDescription == null)
        return rightDescription == null;
      return leftDescription.ValuesEqual(rightDescription, checkVisibility);
    }

    /// <summary>
    /// Both formats must have exactly the same runtime type, so a derived format never equals its
    /// base type. Any CIMNumericFormatBase goes to its own overload, and a pair of
    /// CIMCurrencyFormat objects is equal without comparing any property. The other listed types
    /// compare their own fields. A type that matches none of the branches leaves formatsEqual
    /// false, so two such formats are equal only when they are the same reference.
    /// </summary>
    public static bool ValuesEqual(this CIMNumberFormat leftFormat, CIMNumberFormat rightFormat)
    {
      if (leftFormat == rightFormat)
        return true;

      if (rightFormat == null)
        return false;

      var type = leftFormat.GetType();
      if (type != rightFormat.GetType())
        return false;

      var formatsEqual = false;
      // The is check runs before the exact-type checks, so every numeric subtype is routed here.
      // Casting rightFormat cannot fail, because both runtime types were already found equal.
      if (leftFormat is CIMNumericFormatBase numericFormatBaseLeft)
        formatsEqual = numericFormatBaseLeft.ValuesEqual((CIMNumericFormatBase)rightFormat);
      else if (type == typeof(CIMCurrencyFormat))
        formatsEqual = true;
      else if (type == typeof(CIMCustomNumberFormat))
        formatsEqual = ((CIMCustomNumberFormat)leftFormat).ValuesEqual((CIMCustomNumberFormat)rightFormat);
      else if (type == typeof(CIMDirectionFormat))
        formatsEqual = ((CIMDirectionFormat)leftFormat).ValuesEqual((CIMDirectionFormat)rightFormat);
      else if (type == typeof(CIMFractionFormat))
        formatsEqual = ((CIMFractionFormat)leftFormat).ValuesEqual((CIMFractionFormat)rightFormat);
      else if (type == typeof(CIMScientificNumberFormat))
        formatsEqual = ((CIMScientificNumberFormat)leftFormat).ValuesEqual((CIMScientificNumberFormat)rightFormat);

      return formatsEqual;
    }

    public static bool SafeValuesEqual(CIMNumberFormat leftDescription, CIMNumberFormat rightDescription)
    {
      if (leftDescription == null)
        return rightDescription == null;
      return leftDescription.ValuesEqual(rightDescription);
    }

    /// <summary>
    /// Custom formats match on FormatString alone.
    /// </summary>
    public static bool ValuesEqual(this CIMCustomNumberFormat leftFormat, CIMCustomNumberFormat rightFormat)
    {
      if (leftFormat == rightFormat)
        return true;

      if (rightFormat == null)
        return false;

      return leftFormat.FormatString == rightFormat.FormatString;
    }

    public static bool SafeValuesEqual(CIMCustomNumberFormat leftDescription, CIMCustomNumberFormat rightDescription)
    {
      if (leftDescription == null)
        return rightDescription == null;
      return leftDescription.ValuesEqual(rightDescription);
    }

    /// <summary>
    /// Direction formats must agree on decimal places, direction type, format, units and the
    /// negative-angle flag.
    /// </summary>
    public static bool ValuesEqual(this CIMDirectionFormat leftFormat, CIMDirectionFormat rightFormat)
    {
      if (leftFormat == rightFormat)
        return true;

      if (rightFormat == null)
        return false;

      return leftFormat.DecimalPlaces == rightFormat.DecimalPlaces &&
             leftFormat.DirectionType == rightFormat.DirectionType &&
             leftFormat.Format == rightFormat.Format &&
             leftFormat.Units == rightFormat.Units &&
             leftFormat.UseNegativeAngles == rightFormat.UseNegativeAngles;
    }

    public static bool SafeValuesEqual(CIMDirectionFormat leftDescription, CIMDirectionFormat rightDescription)
    {
      if (leftDescription == null)
        return rightDescription == null;
      return leftDescription.ValuesEqual(rightDescription);
    }

    /// <summary>
    /// Fraction formats match on Option and Factor only.
    /// </summary>
    public static bool ValuesEqual(this CIMFractionFormat leftFormat, CIMFractionFormat rightFormat)
    {
      if (leftFormat == rightFormat)
        return true;

      if (rightFormat == null)
        return false;

      return leftFormat.Option == rightFormat.Option &&
             leftFormat.Factor == rightFormat.Factor;
    }

    public static bool SafeValuesEqual(CIMFractionFormat leftDescription, CIMFractionFormat rightDescription)
    {
      if (leftDescription == null)
        return rightDescription == null;
      return leftDescription.ValuesEqual(rightDescription);
    }

    /// <summary>
    /// Scientific formats match on DecimalPlaces alone.
    /// </summary>
    public static bool ValuesEqual(this CIMScientificNumberFormat leftFormat, CIMScientificNumberFormat rightFormat)
    {
      if (leftFormat == rightFormat)
        return true;

      if (rightFormat == null)
        return false;

      return leftFormat.DecimalPlaces == rightFormat.DecimalPlaces;
    }

    public static bool SafeValuesEqual(CIMScientificNumberFormat leftDescription, CIMScientificNumberFormat rightDescription)
    {
      if (leftDescription == null)
        return rightDescription == null;
      return leftDescription.ValuesEqual(rightDescription);
    }

    /// <summary>
    /// Compares subtype fields first and the shared base fields second. The first stage accepts
    /// only the five listed exact types, and any other runtime type returns false before the base
    /// fields are read. For example, two CIMNumericFormat objects with equal Suffix pass the first
    /// stage and then must also agree on alignment option and width, rounding option and value,
    /// plus sign, separator and zero padding.
    /// </summary>
    public static bool ValuesEqual(this CIMNumericFormatBase leftFormat, CIMNumericFormatBase rightFormat)
    {
      if (leftFormat == rightFormat)
        return true;

      if (rightFormat == null)
        return false;

      var type = leftFormat.GetType();
      if (type != rightFormat.GetType())
        return false;

      // The flag starts false, so only a listed type whose own fields match lets the comparison
      // continue.
      var specificFormatsEqual = false;
      if (type == typeof(CIMAngleFormat))
        specificFormatsEqual = ((CIMAngleFormat)leftFormat).ValuesEqual((CIMAngleFormat)rightFormat);
      else if (type == typeof(CIMLatLonFormat))
        specificFormatsEqual = ((CIMLatLonFormat)leftFormat).ValuesEqual((CIMLatLonFormat)rightFormat);
      else if (type == typeof(CIMNumericFormat))
        specificFormatsEqual = ((CIMNumericFormat)leftFormat).ValuesEqual((CIMNumericFormat)rightFormat);
      else if (type == typeof(CIMPercentageFormat))
        specificFormatsEqual = ((CIMPercentageFormat)leftFormat).ValuesEqual((CIMPercentageFormat)rightFormat);
      else if (type == typeof(CIMRateFormat))
        specificFormatsEqual = ((CIMRateFormat)leftFormat).ValuesEqual((CIMRateFormat)rightFormat);

      if (!specificFormatsEqual)
        return false;

      return leftFormat.AlignmentOption == rightFormat.AlignmentOption &&
             leftFormat.AlignmentWidth == rightFormat.AlignmentWidth &&
             leftFormat.RoundingOption == rightFormat.RoundingOption &&
             leftFormat.RoundingValue == rightFormat.RoundingValue &&
             leftFormat.ShowPlusSign == rightFormat.ShowPlusSign &&
             leftFormat.UseSeparator == rightFormat.UseSeparator &&
             leftFormat.ZeroPad == rightFormat.ZeroPad;
    }

    public static bool SafeValuesEqual(CIMNumericFormatBase leftDescription, CIMNumericFormatBase rightDescription)
    {
      if (leftDescription == null)
        return rightDescription == null;
      return leftDescription.ValuesEqual(rightDescription);
    }

    /// <summary>
    /// Angle formats must agree on both the AngleInDegrees flag and the DisplayDegrees flag.
    /// </summary>
    public static bool ValuesEqual(this CIMAngleFormat leftFormat, CIMAngleFormat rightFormat)
    {
      if (leftFormat == rightFormat)
        return true;

      if (rightFormat == null)
        return false;

      return leftFormat.AngleInDegrees == rightFormat.AngleInDegrees &&
             leftFormat.DisplayDegrees == rightFormat.DisplayDegrees;
    }

    public static bool SafeValuesEqual(CIMAngleFormat leftDescription, CIMAngleFormat rightDescription)
    {
      if (leftDescription == null)
        return rightDescription == null;
      return leftDescription.ValuesEqual(rightDescription);
    }

    /// <summary>
    /// Latitude/longitude formats compare the direction display, the latitude flag and both
    /// zero-minutes and zero-seconds display flags.
    /// </summary>
    public static bool ValuesEqual(this CIMLatLonFormat leftFormat, CIMLatLonFormat rightFormat)
    {
      if (leftFormat == rightFormat)
        return true;

      if (rightFormat == null)
        return false;

      return leftFormat.ShowDirections == rightFormat.ShowDirections &&
             leftFormat.IsLatitude == rightFormat.IsLatitude &&
             leftFormat.ShowZeroMinutes == rightFormat.ShowZeroMinutes &&
             leftFormat.ShowZeroSeconds == rightFormat.ShowZeroSeconds;
    }

    public static bool SafeValuesEqual(CIMLatLonFormat leftDescription, CIMLatLonFormat rightDescription)
    {
      if (leftDescription == null)
        return rightDescription == null;
      return leftDescription.ValuesEqual(rightDescription);
    }

    /// <summary>
    /// Numeric formats match on Suffix alone. The remaining numeric settings are the base fields
    /// checked by the CIMNumericFormatBase overload.
    /// </summary>
    public static bool ValuesEqual(this CIMNumericFormat leftFormat, CIMNumericFormat rightFormat)
    {
      if (leftFormat == rightFormat)
        return true;

      if (rightFormat == null)
        return false;

      return leftFormat.Suffix == rightFormat.Suffix;
    }

    public static bool SafeValuesEqual(CIMNumericFormat leftDescription, CIMNumericFormat rightDescription)
    {
      if (leftDescription == null)
        return rightDescription == null;
      return leftDescription.ValuesEqual(rightDescription);
    }

    /// <summary>
    /// Percentage formats match on AdjustPercentage alone.
    /// </summary>
    public static bool ValuesEqual(this CIMPercentageFormat leftFormat, CIMPercentageFormat rightFormat)
    {
      if (leftFormat == rightFormat)
        return true;

      if (rightFormat == null)
        return false;

      return leftFormat.AdjustPercentage == rightFormat.AdjustPercentage;
    }

    public static bool SafeValuesEqual(CIMPercentageFormat leftDescription, CIMPercentageFormat rightDescription)
    {
      if (leftDescription == null)
        return rightDescription == null;
      return leftDescription.ValuesEqual(rightDescription);
    }

    /// <summary>
    /// Rate formats must agree on both Factor and Label.
    /// </summary>
    public static bool ValuesEqual(this CIMRateFormat leftFormat, CIMRateFormat rightFormat)
    {
      if (leftFormat == rightFormat)
        return true;

      if (rightFormat == null)
        return false;

      return leftFormat.Factor == rightFormat.Factor &&
             leftFormat.Label == rightFormat.Label;
    }

    public static bool SafeValuesEqual(CIMRateFormat leftDescription, CIMRateFormat rightDescription)
    {
      if (leftDescription == null)
        return rightDescription == null;
      return leftDescription.ValuesEqual(rightDescription);
    }

    /// <summary>
    /// True only for AscCase and DescCase; Asc, Desc and any other value give false.
    /// </summary>
    public static bool IsCaseSensitive(this FieldSortInfo fieldInfo)
    {
      return fieldInfo == FieldSortInfo.AscCase ||
        fieldInfo == FieldSortInfo.DescCase;
    }

    /// <summary>
    /// Maps each FieldSortInfo to the FieldSortProperty of the same name with an e prefix.
    /// </summary>
    public static FieldSortProperty ToFieldSortProperty(this FieldSortInfo fieldInfo)
    {
      switch (fieldInfo)
      {
        case FieldSortInfo.Desc:
          return FieldSortProperty.eDesc;

        case FieldSortInfo.AscCase:
          return FieldSortProperty.eAscCase;

        case FieldSortInfo.DescCase:
          return FieldSortProperty.eDescCase;

        // Asc and any value not listed above, including an out-of-range cast, fall through to
        // eAsc.
        default:
          return FieldSortProperty.eAsc;
      }
    }
    #endregion
  }
}

/*
 * A numeric edit box, used inside a DoubleEdit, that parses typed text with an optional unit
 * suffix, converts the number into the configured display unit, and rounds the values the spinner
 * produces. When the box loads, it searches up the visual tree for an enclosing DoubleEdit and
 * caches its Attributes. TryConvertFromString strips the unit through SplitText and
 * FindLengthDisplayUnit, parses the number and converts it by PE code through GeodesyService. It
 * then rounds the result, and hands empty, unconfigured or failed input to the base class.
 * CreateIncrementalChangeRequest rounds each stepped value to the decimal count of its step, which
 * DecimalPlaces measures.
 */
using ArcGIS.Desktop.Core;
using QuaneniaSoftware.Windows.Controls.Editors;
using QuaneniaSoftware.Windows.Controls.Editors.Primitives;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  // 'DoubleEditBoxWithSpinnerRounding' overrides the existing behavior of incrementing
  // and decrementing, by rounding to account for accumulated error.
  // Additionally, the converting from text to a double is handled, by removing the units
  // from the text, and converting to the respective unit.
  internal class DoubleEditBoxWithSpinnerRounding : DoubleEditBox
  {
    public DoubleEditBoxWithSpinnerRounding()
    {
      // The parent's attributes are read only once Loaded fires, so any text parsed before then
      // finds _attributes null and is left to the base class.
      Loaded += DoubleEditBoxWithSpinnerRounding_Loaded;
    }

    /// <summary>
    /// The search starts at the child's parent, not the child itself, and returns null if it
    /// reaches the root without finding a DoubleEdit.
    /// </summary>
    private DoubleEdit FindParentDoubleEdit(DependencyObject child)
    {
      DependencyObject parent = VisualTreeHelper.GetParent(child);

      while (parent != null && !(parent is DoubleEdit))
        parent = VisualTreeHelper.GetParent(parent);

      return parent as DoubleEdit;
    }

    private void DoubleEditBoxWithSpinnerRounding_Loaded(object sender, RoutedEventArgs e)
    {
      // We need access to the parent control to check how the DisplayUnits are
      // configured
      DoubleEdit parent = FindParentDoubleEdit(this);

      if (parent != null)
      {
        _attributes = parent.Attributes;
      }
    }

    /// <summary>
    /// Stays null until Loaded finds a parent DoubleEdit.
    /// </summary>
    private DoubleEditAttributes _attributes;

    // Handled when the user types into the box and presses 'enter'
    protected override bool TryConvertFromString(string textToConvert, bool canCoerce, out double? value)
    {
      value = null;
      bool isInvalid = false;

      if (string.IsNullOrWhiteSpace(textToConvert))
      {
        isInvalid = true;
      }

      if (_attributes == null)
      {
        isInvalid = true;
      }

      if (isInvalid)
      {
        return base.TryConvertFromString(textToConvert, canCoerce, out value);
      }

      // A null displayUnit means no known unit suffix was found in the text.
      var (str, displayUnit) = SplitText(textToConvert, _attributes.Type);

      str = str.Trim();

      double doubleValue;

      // If parsing fails, doubleValue is 0 and only isInvalid records the failure, so the later
      // steps run but the base class decides the result.
      if (!double.TryParse(str, NumberStyles.Any, CultureInfo.CurrentCulture, out doubleValue))
      {
        isInvalid = true;
      }

      // No display units, pass it on the base class
      if (displayUnit == null && !isInvalid)
      {
        // This path returns before the rounding step, so a value typed without a unit is not
        // rounded to RoundingDecimalPlace.
        value = doubleValue;
        return true;
      }

      // A conversion happens only when the parent has display units and the typed unit's PE code
      // differs from them.
      if (_attributes.DisplayUnits != null && displayUnit != null)
      {
        try
        {
          switch (_attributes.Type)
          {
            case DoubleEditType.AngularUnits:
              if (_attributes.DisplayUnits is AngularDisplayUnit && displayUnit.PECode != _attributes.DisplayUnits.PECode)
              {
                // The value is first reduced modulo one full turn in the typed unit, obtained by
                // converting 360 from unit 9102. For example, if a full turn is 360 in that unit,
                // 370 becomes 10.
                doubleValue %= GeodesyUtilities.GeodesyService.ConvertAngle(360, 9102, displayUnit.PECode);
                doubleValue = GeodesyUtilities.GeodesyService.ConvertAngle(doubleValue, displayUnit.PECode, _attributes.DisplayUnits.PECode);
              }

              break;

            case DoubleEditType.AreaUnits:
              if (_attributes.DisplayUnits is AreaDisplayUnit && displayUnit.PECode != _attributes.DisplayUnits.PECode)
              {
                doubleValue = GeodesyUtilities.GeodesyService.ConvertArea(doubleValue, displayUnit.PECode, _attributes.DisplayUnits.PECode);
              }

              break;

            case DoubleEditType.LinearUnits:
            case DoubleEditType.PageUnits:
            case DoubleEditType.Symbol2DUnits:
            case DoubleEditType.Symbol3DUnits:
              if (_attributes.DisplayUnits is LinearDisplayUnit && displayUnit.PECode != _attributes.DisplayUnits.PECode)
              {
                doubleValue = GeodesyUtilities.GeodesyService.ConvertDistance(doubleValue, displayUnit.PECode, _attributes.DisplayUnits.PECode);
              }

              break;
          }
        }
        catch (Exception)
        {
          // Any conversion exception marks the input invalid, so the base class parses the
          // original text instead.
          value = null;
          isInvalid = true;
        }
      }
      else
      {
        // For the Degrees type with no display units configured, a typed angular unit is converted
        // to unit 9102 and wrapped by FixAngle.
        if (_attributes.Type == DoubleEditType.Degrees)
        {
          var angularUnit = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(9102, DisplayUnitType.Any);

          if (displayUnit != null && angularUnit != null && displayUnit.PECode != angularUnit.PECode)
          {
            doubleValue %= GeodesyUtilities.GeodesyService.ConvertAngle(360, 9102, displayUnit.PECode);
            doubleValue = GeodesyUtilities.GeodesyService.ConvertAngle(doubleValue, displayUnit.PECode, angularUnit.PECode);
            doubleValue = FixAngle(doubleValue);
          }
        }
      }

      // A null or negative RoundingDecimalPlace leaves the value unrounded, and larger values are
      // capped at MaxRoundingDepth.
      if (RoundingDecimalPlace.HasValue)
      {
        if (RoundingDecimalPlace.Value >= 0)
        {
          // doubles are precise up to 15 decimal places
          int digits = Math.Min(MaxRoundingDepth, RoundingDecimalPlace.Value);
          doubleValue = Math.Round(doubleValue, digits, MidpointRounding.AwayFromZero);
        }
      }

      // Don't let -0 get through, it looks sloppy
      if (doubleValue == 0)
      {
        doubleValue = 0;
      }

      if (isInvalid)
      {
        return base.TryConvertFromString(textToConvert, canCoerce, out value);
      }

      value = doubleValue;
      return true;
    }

    protected override IncrementalChangeRequest<double?> CreateIncrementalChangeRequest(IncrementalChangeRequestKind kind)
    {
      // The base class computes the stepped value, and it is rounded here to remove drift. For
      // example, with SmallChange 0.1, DecimalPlaces gives 1, so 0.30000000000000004 becomes 0.3.
      var incrementalChangeRequest = base.CreateIncrementalChangeRequest(kind);

      // If there is no value then do no rounding
      if (incrementalChangeRequest.Value.HasValue)
      {
        switch (kind)
        {
          case IncrementalChangeRequestKind.Increment:
          case IncrementalChangeRequestKind.Decrement:

            // The first rounding is done based on small change. Up / Down arrow key, scroll wheel
            if (!incrementalChangeRequest.SmallChange.HasValue) { return incrementalChangeRequest; }
            // Math.Round without a mode rounds midpoints to even, unlike the away-from-zero
            // rounding used when parsing typed text.
            incrementalChangeRequest.Value = Math.Round(incrementalChangeRequest.Value.Value, DecimalPlaces(incrementalChangeRequest.SmallChange.Value));
            break;
          case IncrementalChangeRequestKind.LargeDecrement:
          case IncrementalChangeRequestKind.LargeIncrement:

            // The final value is rounded based on the large change. Page Up, Page Down key
            if (!incrementalChangeRequest.LargeChange.HasValue) { return incrementalChangeRequest; }
            incrementalChangeRequest.Value = Math.Round(incrementalChangeRequest.Value.Value, DecimalPlaces(incrementalChangeRequest.LargeChange.Value));
            break;
        }
      }

      return incrementalChangeRequest;
    }

    private const int MaxRoundingDepth = 15;

    private int DecimalPlaces(double value)
    {
      // Invariant formatting with up to 15 optional decimals drops trailing zeros. So 0.25 gives
      // "0.25" and returns 2, 5 gives "5" and returns 0, and anything smaller than the 15th
      // decimal formats as "0".
      string two = value.ToString("0.###############", CultureInfo.InvariantCulture);
      if (!two.Contains(".")) { return 0; }

      string[] parts = two.Split('.');
      if (parts.Length < 2) { return 0; }
      return parts[1].Length;
    }

    private (string, DisplayUnit) SplitText(string textToSplit, DoubleEditType searchType)
    {
      var strippedString = textToSplit;
      DisplayUnit displayUnit = null;

      switch (searchType)
      {
        case DoubleEditType.LinearUnits:
        case DoubleEditType.PageUnits:
        case DoubleEditType.Symbol2DUnits:
        case DoubleEditType.Symbol3DUnits:
          // Page units are tried before map linear units, and the first suffix that matches wins.
          displayUnit = FindLengthDisplayUnit(DisplayUnitEnvironment.GetEnvironment.PageUnits, ref strippedString);

          if (displayUnit == null)
          {
            displayUnit = FindLengthDisplayUnit(DisplayUnitEnvironment.GetEnvironment.MapLinearUnits, ref strippedString);
          }

          break;

        case DoubleEditType.AreaUnits:
          displayUnit = FindLengthDisplayUnit(DisplayUnitEnvironment.GetEnvironment.MapAreaUnits, ref strippedString);

          break;

        case DoubleEditType.Degrees:
        case DoubleEditType.AngularUnits:
          displayUnit = FindLengthDisplayUnit(DisplayUnitEnvironment.GetEnvironment.MapAngularUnits, ref strippedString);

          // When displaying degrees, the degree kind unit will be appended on just to show
          // that it is degrees. Remove it when converting to a double
          if (strippedString.EndsWith("°", true, CultureInfo.CurrentCulture))
          {
            // Every degree sign is removed, and the unit becomes 9102, replacing any angular unit
            // matched above.
            strippedString = strippedString.Replace("°", "");

            displayUnit = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(9102, DisplayUnitType.Any) as AngularDisplayUnit;
          }

          break;
      }

      return (strippedString, displayUnit);
    }

    /// <summary>
    /// The result keeps the sign of the input, with a magnitude below 360. For example, -370 gives
    /// -10 and 725 gives 5.
    /// </summary>
    public static double FixAngle(double angle)
    {
      if (angle < 0)
        return -(-angle % 360);
      else
        return angle % 360;
    }

    /// <summary>
    /// Units are checked in order, and the first one whose non-empty abbreviation is a
    /// case-insensitive suffix of text wins. The suffix is cut off, and any remaining exact or
    /// upper-case copies of the abbreviation are removed. For example, "12 m" with the abbreviation
    /// "m" becomes "12 ", which the caller trims. If nothing matches, text is left unchanged and
    /// null is returned.
    /// </summary>
    internal static DisplayUnit FindLengthDisplayUnit(IEnumerable<DisplayUnit> units, ref string text)
    {
      foreach (var unit in units)
      {
        if (!string.IsNullOrEmpty(unit.AbbreviationName) && text.EndsWith(unit.AbbreviationName, StringComparison.CurrentCultureIgnoreCase))
        {
          text = text.Substring(0, text.Length - unit.AbbreviationName.Length);
          text = text.Replace(unit.AbbreviationName, "");
          text = text.Replace(unit.AbbreviationName.ToUpper(), "");

          return unit;
        }
      }

      return null;
    }
  }
}

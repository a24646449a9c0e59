using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
  /// <summary>
  /// A collection of utility methods and members used for <see cref="Int64"/> values.
  /// </summary>
  internal static class Int64Helper
  {
    public const string DefaultFormat = "D";
    public const long DefaultInt64 = 0L;
    public const long DefaultLargeChangeInt64 = 5L;
    public const long DefaultMaxInt64 = long.MaxValue;
    public const long DefaultMinInt64 = long.MinValue;
    public const long DefaultSmallChangeInt64 = 1L;

    /// <summary>
    /// Converts the specified value to a <see cref="String"/> value using the specified format.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <param name="format">The format.</param>
    /// <returns>The converted value.</returns>
    public static string ConvertToString(long? value, string format) {
      if (!value.HasValue)
        return null;
      // Formatting uses the current culture, which is also the culture that TryConvertFromString
      // and PartSeparator read.
      return value.Value.ToString(format, CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// Generates the parts for mask processing.
    /// </summary>
    /// <param name="format">The format.</param>
    /// <param name="culture">The culture.  May be <see langword="null"/>.</param>
    /// <returns>A list of mask parts.</returns>
    public static System.Collections.Generic.IList<IPart> GenerateParts(string format, CultureInfo culture) {
      format = Int64Helper.GetResolvedFormat(format, culture);
      var result = new List<IPart>();
      result.Add(new Int64Part() { Format = format });
      return new ReadOnlyCollection<IPart>(result);
    }

    /// <summary>
    /// Gets the resolved format string based on an original format string.
    /// </summary>
    /// <param name="format">The raw format string.</param>
    /// <param name="culture">The culture.  May be <see langword="null"/>.</param>
    /// <returns>The resolved format string.</returns>
    public static string GetResolvedFormat(string format, CultureInfo culture) {
      // The culture is resolved but never consulted; only the format is trimmed and defaulted, so
      // culture can be null without effect.
      if (culture == null)
        culture = CultureInfo.CurrentCulture;
      if (format != null)
        format = format.Trim();
      if (string.IsNullOrEmpty(format))
        format = DefaultFormat;
      return format;
    }

    /// <summary>
    /// Increments a value.
    /// </summary>
    /// <param name="value">The value to be incremented.</param>
    /// <param name="delta">The number to add.</param>
    /// <param name="minimum">The minimum value.</param>
    /// <param name="maximum">The maximum value.</param>
    /// <param name="spinWrapping">A <see cref="SpinWrapping"/> that specifies how wrapping is applied.</param>
    /// <returns>The updated value.</returns>
    public static long Increment(long value, long delta, long? minimum, long? maximum, SpinWrapping spinWrapping) {
      // A null bound means no limit, so the full long range applies.
      long min = minimum ?? DefaultMinInt64;
      long max = maximum ?? DefaultMaxInt64;
      try {
        if (delta >= 0) {
          // Testing value > max - delta instead of value + delta > max avoids overflow; with max =
          // 10, delta = 3 and value = 8, the step would pass max, so the value clamps to 10, or
          // wraps to min if it already sat at max and wrapping is on.
          if (value > max - delta)
            value = (value < max || spinWrapping == SpinWrapping.Clamp ? max : min);
          else
            value = Range(value + delta, min, max);
        }
        else {
          // Because delta is negative here, min - delta can exceed long.MaxValue when min is near
          // long.MaxValue, which the catch below handles.
          if (value < min - delta)
            value = (value > min || spinWrapping == SpinWrapping.Clamp ? min : max);
          else
            value = Range(value + delta, min, max);
        }
      }
      catch (OverflowException) {
        // On overflow the value saturates at the bound in the direction of travel.
        value = delta > 0 ? max : min;
      }
      return value;
    }

    /// <summary>
    /// Gets a maximum value from two values.
    /// </summary>
    /// <param name="left">The left value.</param>
    /// <param name="right">The right value.</param>
    /// <returns>The maximum value.</returns>
    public static long Max(long left, long right) {
      return left > right ? left : right;
    }

    /// <summary>
    /// Gets a minimum value from two values.
    /// </summary>
    /// <param name="left">The left value.</param>
    /// <param name="right">The right value.</param>
    /// <returns>The minimum value.</returns>
    public static long Min(long left, long right) {
      return left < right ? left : right;
    }

    /// <summary>
    /// Gets the part separator.
    /// </summary>
    public static string PartSeparator {
      get {
        // Mask parsing will treat non-literal parts that aren't optional
        // such that the only valid separator will be contained within them
        char partSeparator = ',';
        string decimalPart = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        // When the culture's decimal separator is ',' (as in many European cultures), ';' is used
        // instead so that separating parts never clashes with fractional input.
        if (!string.IsNullOrEmpty(decimalPart) && (partSeparator == decimalPart[0]))
          partSeparator = ';';
        
        // The trailing space is part of the separator for display; parsers trim it back off.
        return partSeparator.ToString() + ' ';
      }
    }

    /// <summary>
    /// Gets a value within a range.  The return value is constrained so
    /// that it lies between the specified minimum and maximum values, inclusive.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="min">The minimum value.</param>
    /// <param name="max">The maximum value.</param>
    /// <returns>The value, constrained to a range.</returns>
    public static long Range(long value, long min, long max) {
      return Max(min, Min(value, max));
    }

    /// <summary>
    /// Tries to convert the <see cref="String"/> to an <see cref="Int64"/> using the specified format.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <param name="format">The format.</param>
    /// <param name="value">The converted value.</param>
    /// <returns>A value indicating if the conversion was successful.</returns>
    public static bool TryConvertFromString(string text, string format, out long? value) {
      value = null;
      if (string.IsNullOrEmpty(text))
        return true;

      long result;

      // Hex
      if (format.StartsWith("X", StringComparison.OrdinalIgnoreCase)) {
        // Hex formats skip digit coercion and custom-format stripping entirely.
        if (long.TryParse(text, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out result)) {
          value = result;
          return true;
        }

        return false;
      }

      // Currency
      //
      // Do this check w/o normalizing non-latin digits
      // since currency symbol will change 
      if (format.StartsWith("C", StringComparison.OrdinalIgnoreCase)) {
        if (long.TryParse(text, NumberStyles.Currency, CultureInfo.CurrentCulture, out result)) {
          value = result;
          return true;
        }

        return false;
      }

      // Coerce non-latin digits and then remove custom format augmenters that the field uses to edit values
      string[] pieces = NumberHelper.CoerceTextForParsingCustomFormat(NumberHelper.CoerceTextForNonLatinDigits(text), format);
      
      // Check for a negative first since -1 can be parsed as an int32 resulting in 1
      if (!string.IsNullOrEmpty(pieces[1])) {
        if (long.TryParse(pieces[1], NumberStyles.Integer, CultureInfo.CurrentCulture, out result) ||
            long.TryParse(pieces[1], NumberStyles.Any, CultureInfo.CurrentCulture, out result)) {
          
          // We negate the value to make sure it is negative since it is possible
          // to go cross the scale from positive value to negative value meaning
          // we would see a positive number but have to make it negative to be valid
          long negativeResult = -Math.Abs(result);
          
          // Ensure that the scale allows this value to be a valid X value
          string negativeResultString = ConvertToString(negativeResult, format);
          // The negative reading is accepted only if formatting it reproduces the exact input
          // text; otherwise parsing falls through to the positive reading.
          if (text == negativeResultString)
          {
            value = negativeResult;
            return true;
          }
        }
      }

      // NumberStyles.Integer is tried first, and NumberStyles.Any is the fallback for text with
      // grouping or currency symbols.
      if (long.TryParse(pieces[0], NumberStyles.Integer, CultureInfo.CurrentCulture, out result) ||
          long.TryParse(pieces[0], NumberStyles.Any, CultureInfo.CurrentCulture, out result)) {
        value = result;
        return true;
      }

      return false;
    }
  }
}

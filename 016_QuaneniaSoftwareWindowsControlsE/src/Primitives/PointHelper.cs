using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
  /// <summary>
  /// A collection of utility methods and members used for <see cref="Point"/> values.
  /// </summary>
  internal static class PointHelper
  {
    public const string DefaultFormat = "G";
    
    public static readonly Point DefaultLargeChangePoint = new Point(5D, 5D);
    public static readonly Point DefaultPoint = new Point(0D, 0D);
    public static readonly Point DefaultMaxPoint = new Point(100000D, 100000D);
    public static readonly Point DefaultMinPoint = new Point(-100000D, -100000D);
    public static readonly Point DefaultSmallChangePoint = new Point(1D, 1D);

    /// <summary>
    /// Converts the specified value to a <see cref="String"/> value using the specified format.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <param name="format">The format.</param>
    /// <returns>The converted value.</returns>
    public static string ConvertToString(Point? value, string format) {
      if (!value.HasValue)
        return null;
      double x = value.Value.X;
      double y = value.Value.Y;
      // Only the general format is rounded to 4 places, so something like 0.30000000000000004
      // shows as 0.3; explicit formats keep their own precision.
      if (format == "g" || format == "G") {
        x = System.Math.Round(x, 4);
        y = System.Math.Round(y, 4);
      }
      StringBuilder sb = new StringBuilder();
      sb.Append(DoubleHelper.ConvertToString(x, format));
      sb.Append(DoubleHelper.PartSeparator);
      sb.Append(DoubleHelper.ConvertToString(y, format));
      return sb.ToString();
    }

    /// <summary>
    /// Generates the parts for mask processing.
    /// </summary>
    /// <param name="format">The format.</param>
    /// <param name="culture">The culture.  May be <see langword="null"/>.</param>
    /// <returns>A list of mask parts.</returns>
    public static IList<IPart> GenerateParts(string format, CultureInfo culture) {
      format = DoubleHelper.GetResolvedFormat(format, culture);
      List<IPart> result = new List<IPart>();
      result.Add(new PointXPart { Format = format });
      result.Add(new LiteralPart() { Text = DoubleHelper.PartSeparator });
      result.Add(new PointYPart { Format = format });
      return new ReadOnlyCollection<IPart>(result);
    }

    /// <summary>
    /// Increments the X value.
    /// </summary>
    /// <param name="value">The value to be incremented.</param>
    /// <param name="delta">The number to add.</param>
    /// <param name="minimum">The minimum value.</param>
    /// <param name="maximum">The maximum value.</param>
    /// <param name="spinWrapping">A <see cref="SpinWrapping"/> that specifies how wrapping is applied.</param>
    /// <returns>The updated value.</returns>
    public static Point IncrementX(Point value, double delta, Point? minimum, Point? maximum, SpinWrapping spinWrapping
      , int? roundingDecimalPlace) {
      // Without bounds the range is all finite doubles; only X is limited, and Y is copied from
      // the value so that Range keeps it.
      Point minTest= new Point(minimum.HasValue ? minimum.Value.X : double.MinValue, value.Y);
      Point maxTest= new Point(maximum.HasValue ? maximum.Value.X : double.MaxValue, value.Y);
      try {
        value.X = DoubleHelper.Increment(value.X, delta, minTest.X, maxTest.X, spinWrapping, roundingDecimalPlace);
        value = Range(value, minTest, maxTest, roundingDecimalPlace);
      }
      catch (ArgumentException) {
        // A failure snaps X to the bound in the direction of the step while keeping Y.
        value = (delta > 0D ? maxTest : minTest);
      }
      return value;
    }

    /// <summary>
    /// Increments the Y value.
    /// </summary>
    /// <param name="value">The value to be incremented.</param>
    /// <param name="delta">The number to add.</param>
    /// <param name="minimum">The minimum value.</param>
    /// <param name="maximum">The maximum value.</param>
    /// <param name="spinWrapping">A <see cref="SpinWrapping"/> that specifies how wrapping is applied.</param>
    /// <returns>The updated value.</returns>
    public static Point IncrementY(Point value, double delta, Point? minimum, Point? maximum, SpinWrapping spinWrapping
      , int? roundingDecimalPlace) {
      Point minTest= new Point(value.X, minimum.HasValue ? minimum.Value.Y : double.MinValue);
      Point maxTest= new Point(value.X, maximum.HasValue ? maximum.Value.Y : double.MaxValue);
      try {
        value.Y = DoubleHelper.Increment(value.Y, delta, minTest.Y, maxTest.Y, spinWrapping, roundingDecimalPlace);
        value = Range(value, minTest, maxTest, roundingDecimalPlace);
      }
      catch (ArgumentException) {
        value = (delta > 0D ? maxTest : minTest);
      }
      return value;
    }

    /// <summary>
    /// Gets a value within a range.  The return value is constrained so
    /// that it lies between the specified minimum and maximum values, inclusive.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="min">The minimum value.</param>
    /// <param name="max">The maximum value.</param>
    /// <returns>The value, constrained to a range.</returns>
    public static Point Range(Point value, Point min, Point max, int? roundingDecimalPlace) {
      return new Point(
        DoubleHelper.Range(value.X, min.X, max.X, roundingDecimalPlace),
        DoubleHelper.Range(value.Y, min.Y, max.Y, roundingDecimalPlace)
      );
    }

    /// <summary>
    /// Gets a value within a range.  The return value is constrained so
    /// that it lies between the specified minimum and maximum values, inclusive.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="min">The minimum value.</param>
    /// <param name="max">The maximum value.</param>
    /// <returns>The value, constrained to a range.</returns>
    public static Point Range(Point value, Point min, Point max, int? roundingDecimalPlace, bool isNaNAllowed, bool isNegativeInfinityAllowed, bool isPositiveInfinityAllowed) {
      return new Point(
        DoubleHelper.Range(value.X, min.X, max.X, roundingDecimalPlace, isNaNAllowed, isNegativeInfinityAllowed, isPositiveInfinityAllowed),
        DoubleHelper.Range(value.Y, min.Y, max.Y, roundingDecimalPlace, isNaNAllowed, isNegativeInfinityAllowed, isPositiveInfinityAllowed)
      );
    }

    /// <summary>
    /// Tries to convert the <see cref="String"/> to a <see cref="Point"/> using the specified format.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <param name="format">The format.</param>
    /// <param name="value">The converted value.</param>
    /// <returns>A value indicating if the conversion was successful.</returns>
    public static bool TryConvertFromString(string text, string format, out Point? value) {
      value = null;
      if (string.IsNullOrEmpty(text))
        return true;

      // The trimmed separator is matched with optional whitespace around it, as in the Int32Rect
      // parser.
      string partSeparator = DoubleHelper.PartSeparator.Trim();
      
      {
        Regex regex = new Regex(string.Format(CultureInfo.InvariantCulture, @"^\s*(.*?)\s*{0}\s*(.*?)\s*$", partSeparator), RegexOptions.Singleline);
        Match match = regex.Match(text);
        if (match.Success && !match.Groups[2].Value.Contains(partSeparator)) {
          double? x = null;
          double? y = null;
          // An unparsable coordinate becomes 0 instead of failing the conversion.
          DoubleHelper.TryConvertFromString(match.Groups[1].Value, format, out x);
          DoubleHelper.TryConvertFromString(match.Groups[2].Value, format, out y);
          try {
            value = new Point(x.HasValue ? x.Value : 0d, y.HasValue ? y.Value : 0d); 
            return true;
          }
          catch (ArgumentException) {
            return false;
          }
        }
      }

      {
        // A single number with no separator, or with only whitespace after a trailing separator,
        // is accepted as a point with equal coordinates: "5" gives (5, 5).
        int index = text.IndexOf(partSeparator, StringComparison.OrdinalIgnoreCase);
        if (index == -1)
          index = text.Length;
        else if (!string.IsNullOrEmpty(text.Substring(index + 1).Trim()))
          index = -1;

        // Leading separator text gives index 0, which is rejected the same way as index -1.
        if (index > 0) {
          double? x = null;
          DoubleHelper.TryConvertFromString(text.Substring(0, index).Trim(), format, out x);
          if (x.HasValue) {
            try {
              value = new Point(x.Value, x.Value);
              return true;
            }
            catch (ArgumentException) { }
          }          
        }
      }

      return false;
    }
  }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Globalization;
using System.Text.RegularExpressions;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
  /// <summary>
  /// A collection of utility methods and members used for <see cref="Int32Rect"/> values.
  /// </summary>
  internal static class Int32RectHelper
  {
    public const string DefaultFormat = "G";
    public static readonly Int32Rect DefaultLargeChangeInt32Rect = new Int32Rect(5, 5, 5, 5);
    public static readonly Int32Rect DefaultInt32Rect= new Int32Rect(0, 0, 0, 0);
    /// <summary>
    /// Height and width lower bounds are zero because an Int32Rect cannot hold a negative size;
    /// only X and Y may go below zero.
    /// </summary>
    public static readonly Int32Rect DefaultMaxInt32Rect= new Int32Rect(100000, 100000, 100000, 100000);
    public static readonly Int32Rect DefaultMinInt32Rect= new Int32Rect(-100000, -100000, 0, 0);
    public static readonly Int32Rect DefaultSmallChangeInt32Rect = new Int32Rect(1, 1, 1, 1);

    /// <summary>
    /// Converts the specified value to a <see cref="String"/> value using the specified format.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <param name="format">The format.</param>
    /// <returns>The converted value.</returns>
    public static string ConvertToString(Int32Rect? value, string format) {
      if (!value.HasValue)
        return null;
      var x = value.Value.X;
      var y = value.Value.Y;
      var width = value.Value.Width;
      var height = value.Value.Height;
      StringBuilder sb = new StringBuilder();
      // The four values are written in X, Y, width, height order, matching the part order built by
      // GenerateParts and the group order read back by TryConvertFromString.
      sb.Append(Int32Helper.ConvertToString(x, format));
      sb.Append(Int32Helper.PartSeparator);
      sb.Append(Int32Helper.ConvertToString(y, format));
      sb.Append(Int32Helper.PartSeparator);
      sb.Append(Int32Helper.ConvertToString(width, format));
      sb.Append(Int32Helper.PartSeparator);
      sb.Append(Int32Helper.ConvertToString(height, format));
      return sb.ToString();
    }

    /// <summary>
    /// Generates the parts for mask processing.
    /// </summary>
    /// <param name="format">The format.</param>
    /// <param name="culture">The culture.  May be <see langword="null"/>.</param>
    /// <returns>A list of mask parts.</returns>
    public static IList<IPart> GenerateParts(string format, CultureInfo culture) {
      // The format is resolved once here so every numeric part shares the same format string.
      format = Int32Helper.GetResolvedFormat(format, culture);
      List<IPart> result = new List<IPart>();
      result.Add(new Int32RectXPart { Format = format });
      // Each separator is a literal part, so the parts list alternates numeric and literal parts,
      // for seven entries in all.
      result.Add(new LiteralPart() { Text = Int32Helper.PartSeparator });
      result.Add(new Int32RectYPart { Format = format });
      result.Add(new LiteralPart() { Text = Int32Helper.PartSeparator });
      result.Add(new Int32RectWidthPart { Format = format });
      result.Add(new LiteralPart() { Text = Int32Helper.PartSeparator });
      result.Add(new Int32RectHeightPart { Format = format });
      return new ReadOnlyCollection<IPart>(result);
    }

    /// <summary>
    /// Increments the height of a 32-bit signed integer rectangle.
    /// </summary>
    /// <param name="value">The Int32Rect value to be incremented.</param>
    /// <param name="delta">The number to add to height.</param>
    /// <param name="minimum">The minimum value.</param>
    /// <param name="maximum">The maximum value.</param>
    /// <param name="spinWrapping">A <see cref="SpinWrapping"/> that specifies how wrapping is applied.</param>
    /// <returns>The updated Int32Rect value.</returns>
    public static Int32Rect IncrementHeight(Int32Rect value, int delta,
      Int32Rect? minimum, Int32Rect? maximum, SpinWrapping spinWrapping) {
      // Only the height is bounded by the caller's limits; the other three fields are copied from
      // the value so that Range leaves them unchanged.
      Int32Rect minTest= new Int32Rect(value.X, value.Y, value.Width, minimum.HasValue ? minimum.Value.Height : 0);
      Int32Rect maxTest = new Int32Rect(value.X, value.Y, value.Width, maximum.HasValue ? maximum.Value.Height : int.MaxValue);
      try {
        // The result is floored at zero because a negative height would make the Int32Rect
        // invalid, even when the caller's minimum is below zero.
        value.Height = Math.Max(0, Int32Helper.Increment(value.Height, delta, minTest.Height, maxTest.Height, spinWrapping));
        // Range clamps all four fields, but the test rectangles copy X, Y and width from the value
        // itself, so in effect only the height is constrained.
        value= Range(value, minTest, maxTest);
      }
      catch (ArgumentException) {
        // If anything throws an ArgumentException, the value snaps to the bound in the direction
        // of travel, keeping the current X, Y and width.
        value = (delta > 0 ? maxTest : minTest);
      }
      return value;
    }

    public static Int32Rect IncrementWidth(Int32Rect value, int delta,
      Int32Rect? minimum, Int32Rect? maximum, SpinWrapping spinWrapping) {
      // Same scheme as IncrementHeight, applied to width: without a minimum the width floor is
      // zero, not int.MinValue.
      Int32Rect minTest= new Int32Rect(value.X, value.Y, minimum.HasValue ? minimum.Value.Width : 0, value.Height);
      Int32Rect maxTest= new Int32Rect(value.X, value.Y, maximum.HasValue ? maximum.Value.Width : int.MaxValue, value.Height);
      try {
        value.Width = Math.Max(0, Int32Helper.Increment(value.Width, delta, minTest.Width, maxTest.Width, spinWrapping));
        value= Range(value, minTest, maxTest);
      }
      catch (ArgumentException) {
        value = (delta > 0 ? maxTest : minTest);
      }
      return value;
    }

    public static Int32Rect IncrementX(Int32Rect value, int delta,
      Int32Rect? minimum, Int32Rect? maximum, SpinWrapping spinWrapping) {
      // Without a minimum, X may reach int.MinValue, unlike width and height, which stop at zero.
      Int32Rect minTest= new Int32Rect(minimum.HasValue ? minimum.Value.X : int.MinValue, value.Y, value.Width, value.Height);
      Int32Rect maxTest= new Int32Rect(maximum.HasValue ? maximum.Value.X : int.MaxValue, value.Y, value.Width, value.Height);
      try {
        value.X = Int32Helper.Increment(value.X, delta, minTest.X, maxTest.X, spinWrapping);
        value= Range(value, minTest, maxTest);
      }
      catch (ArgumentException) {
        value = (delta > 0 ? maxTest : minTest);
      }
      return value;
    }

    public static Int32Rect IncrementY(Int32Rect value, int delta,
      Int32Rect? minimum, Int32Rect? maximum, SpinWrapping spinWrapping) {
      Int32Rect minTest= new Int32Rect(value.X, minimum.HasValue ? minimum.Value.Y : int.MinValue, value.Width, value.Height);
      Int32Rect maxTest= new Int32Rect(value.X, maximum.HasValue ? maximum.Value.Y : int.MaxValue, value.Width, value.Height);
      try {
        value.Y = Int32Helper.Increment(value.Y, delta, minTest.Y, maxTest.Y, spinWrapping);
        value= Range(value, minTest, maxTest);
      }
      catch (ArgumentException) {
        value = delta > 0 ? maxTest : minTest;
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
    public static Int32Rect Range(Int32Rect value, Int32Rect min, Int32Rect max) {
      return new Int32Rect(Int32Helper.Max(min.X, Int32Helper.Min(value.X, max.X)),
                           Int32Helper.Max(min.Y, Int32Helper.Min(value.Y, max.Y)),
                           Int32Helper.Max(min.Width, Int32Helper.Min(value.Width, max.Width)),
                           Int32Helper.Max(min.Height, Int32Helper.Min(value.Height, max.Height)));
    }

    /// <summary>
    /// Tries to convert the <see cref="String"/> to an <see cref="Int32Rect"/> using the specified format.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <param name="format">The format.</param>
    /// <param name="value">The converted value.</param>
    /// <returns>A value indicating if the conversion was successful.</returns>
    public static bool TryConvertFromString(string text, string format, out Int32Rect? value) {
      value = null;
      if (string.IsNullOrEmpty(text))
        return true;

      // The separator is trimmed because the pattern already allows whitespace on either side of
      // it; for a "," separator, "1,2,3,4" and "1 , 2 , 3 , 4" both match.
      string partSeparator = Int32Helper.PartSeparator.Trim();
      Regex regex = new Regex(string.Format(CultureInfo.InvariantCulture, @"^\s*(.*?)\s*{0}\s*(.*?)\s*{0}\s*(.*?)\s*{0}\s*(.*?)\s*$", partSeparator), RegexOptions.Singleline);
      Match match = regex.Match(text);
      if (match.Success) {
        int? X = null;
        int? Y = null;
        int? w = null;
        int? h = null;
        // The return values are ignored: a part that fails to parse, or is empty, becomes 0 in the
        // rectangle instead of making the whole conversion fail.
        Int32Helper.TryConvertFromString(match.Groups[1].Value, format, out X);
        Int32Helper.TryConvertFromString(match.Groups[2].Value, format, out Y);
        Int32Helper.TryConvertFromString(match.Groups[3].Value, format, out w);
        Int32Helper.TryConvertFromString(match.Groups[4].Value, format, out h);
        value = new Int32Rect(X.HasValue ? X.Value : 0, Y.HasValue ? Y.Value : 0, w.HasValue ? w.Value : 0, h.HasValue ? h.Value : 0);
        return true;
      }

      // Two-part text is read as a size: "10, 20" gives X=0, Y=0, Width=10, Height=20.
      Regex twoPartRegex = new Regex(string.Format(CultureInfo.InvariantCulture, @"^\s*(.*?)\s*{0}\s*(.*?)\s*$", partSeparator), RegexOptions.Singleline);
      match = twoPartRegex.Match(text);
      if (match.Success && !match.Groups[2].Value.Contains(partSeparator)) {
        int? w = null;
        int? h = null;
        Int32Helper.TryConvertFromString(match.Groups[1].Value, format, out w);
        Int32Helper.TryConvertFromString(match.Groups[2].Value, format, out h);
        value = new Int32Rect(0, 0, w.HasValue ? w.Value : 0, h.HasValue ? h.Value : 0);
        return true;
      }

      // Text with no separator at all is rejected; a single number is never accepted as a
      // rectangle.
      return false;
    }
  }
}

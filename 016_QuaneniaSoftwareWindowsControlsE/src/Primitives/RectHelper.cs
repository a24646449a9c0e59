using System;
using System.Globalization;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Text.RegularExpressions;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
	/// <summary>
	/// Represents a helper class for working with the <see cref="Rect"/> type.
	/// </summary>
	internal static class RectHelper
	{

		/// <summary>
		/// Represents the default format.
		/// </summary>
		public const string DefaultFormat = "G";

		/// <summary>
		/// Represents the default large change rect.
		/// </summary>
		public static readonly Rect DefaultLargeChangeRect = new Rect(5, 5, 5, 5);

		/// <summary>
		/// Represents the default rect.
		/// </summary>
		public static readonly Rect DefaultRect = new Rect(0, 0, 0, 0);

		/// <summary>
		/// Represents the default max rect.
		/// </summary>
		public static readonly Rect DefaultMaxRect = new Rect(100000, 100000, 100000, 100000);

		/// <summary>
		/// Represents the default min rect.
		/// </summary>
		public static readonly Rect DefaultMinRect = new Rect(-100000, -100000, 0, 0);

		/// <summary>
		/// Represents the default small change rect.
		/// </summary>
		public static readonly Rect DefaultSmallChangeRect = new Rect(1, 1, 1, 1);

		/// <summary>
		/// Converts the specified value to a string representation.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="format">The format.</param>
		/// <returns>A string representation.</returns>
		public static string ConvertToString(Rect? value, string format)
		{
			// A null value gives null rather than an empty string, so callers can tell "no value"
			// apart from text.
			if (value == null)
				return null;

			var x = value.Value.X;
			var y = value.Value.Y;
			var width = value.Value.Width;
			var height = value.Value.Height;

			// Only the general format rounds each component to 4 places, which hides binary noise
			// such as 0.30000000000000004 (shown as 0.3); other formats pass the raw doubles
			// through.
			if ((format == "g") || (format == "G"))
			{
				x = Math.Round(x, 4);
				y = Math.Round(y, 4);
				width = Math.Round(width, 4);
				height = Math.Round(height, 4);
			}

			// The order X, Y, Width, Height joined by PartSeparator must match the group order
			// that TryConvertFromString reads back.
			StringBuilder text = new StringBuilder();
			text.Append(DoubleHelper.ConvertToString(x, format));
			text.Append(DoubleHelper.PartSeparator);
			text.Append(DoubleHelper.ConvertToString(y, format));
			text.Append(DoubleHelper.PartSeparator);
			text.Append(DoubleHelper.ConvertToString(width, format));
			text.Append(DoubleHelper.PartSeparator);
			text.Append(DoubleHelper.ConvertToString(height, format));
			return text.ToString();
		}

		/// <summary>
		/// Generates the parts.
		/// </summary>
		/// <param name="format">The format.</param>
		/// <param name="culture">The culture.</param>
		/// <returns>The list of parts.</returns>
		public static IList<IPart> GenerateParts(string format, CultureInfo culture)
		{
			// All four numeric parts share one resolved format, so they display with the same
			// precision.
			format = DoubleHelper.GetResolvedFormat(format, culture);

			List<IPart> parts = new List<IPart>();
			// The seven parts (x, separator, y, separator, width, separator, height) must stay in
			// the same order as ConvertToString's output.
			RectXPart xPart = new RectXPart() { Format = format };
			parts.Add(xPart);
			LiteralPart literalPart = new LiteralPart() { Text = DoubleHelper.PartSeparator };
			parts.Add(literalPart);
			RectYPart yPart = new RectYPart() { Format = format };
			parts.Add(yPart);
			literalPart = new LiteralPart() { Text = DoubleHelper.PartSeparator };
			parts.Add(literalPart);
			RectWidthPart widthPart = new RectWidthPart() { Format = format };
			parts.Add(widthPart);
			literalPart = new LiteralPart() { Text = DoubleHelper.PartSeparator };
			parts.Add(literalPart);
			RectHeightPart heightPart = new RectHeightPart() { Format = format };
			parts.Add(heightPart);
			return new ReadOnlyCollection<IPart>(parts);
		}

		/// <summary>
		/// Increments the height by the specified amount, respecting an optional minimum and maximum.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="delta">The amount to increment.</param>
		/// <param name="minimum">The optional, case-by-case minimum.</param>
		/// <param name="maximum">The optional, case-by-case maximum.</param>
		/// <param name="spinWrapping">A <see cref="SpinWrapping"/> value indicating whether and how spinning will wrap when an end-point is met.</param>
		/// <param name="roundingDecimalPlace">A value indicating how many decimal places to round a result to; specify zero for no rounding to occur.</param>
		/// <returns>The incremented value.</returns>
		public static Rect IncrementHeight(Rect value, double delta, Rect? minimum, Rect? maximum, SpinWrapping spinWrapping, int? roundingDecimalPlace)
		{
			// Generate min and max Rects that will abstractly lock x, y, and width to their respective minimums and maximums
			Rect snappedMin = new Rect(value.X, value.Y, value.Width, (minimum != null ? minimum.Value.Height : 0));
			// A missing maximum means no upper limit. A missing minimum falls back to 0 because a
			// Rect cannot hold a negative height.
			Rect snappedMax = new Rect(value.X, value.Y, value.Width, (maximum != null ? maximum.Value.Height : Double.MaxValue));
			try
			{
				// Math.Max(0, ...) keeps the height non-negative, since assigning a negative
				// height to a Rect throws ArgumentException.
				value.Height = Math.Max(0, DoubleHelper.Increment(value.Height, delta, snappedMin.Height, snappedMax.Height, spinWrapping, roundingDecimalPlace));
				// Range clamps all four components, but X, Y and Width have equal snapped minimum
				// and maximum, so they keep their current values.
				value = RectHelper.Range(value, snappedMin, snappedMax, roundingDecimalPlace);
			}
			catch (ArgumentException)
			{
				// Increment/Range will cause this exception be thrown if the snapped min/max range is and empty range but
				// with different scalar values.  For example, the range (2, 5, 0, 3) to (2, 5, 0, 1) would cause this exception
				// which essentially means, x, y, and width are all locked, making height increment/decrement impossible
				value = (delta > 0 ? snappedMax : snappedMin);
			}
			return value;
		}

		/// <summary>
		/// Increments the width by the specified amount, respecting an optional minimum and maximum.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="delta">The amount to increment.</param>
		/// <param name="minimum">The optional, case-by-case minimum.</param>
		/// <param name="maximum">The optional, case-by-case maximum.</param>
		/// <param name="spinWrapping">A <see cref="SpinWrapping"/> value indicating whether and how spinning will wrap when an end-point is met.</param>
		/// <param name="roundingDecimalPlace">A value indicating how many decimal places to round a result to; specify zero for no rounding to occur.</param>
		/// <returns>The incremented value.</returns>
		public static Rect IncrementWidth(Rect value, double delta, Rect? minimum, Rect? maximum, SpinWrapping spinWrapping, int? roundingDecimalPlace)
		{
			// Generate min and max Rects that will abstractly lock x, y, and height to their respective minimums and maximums
			Rect snappedMin = new Rect(value.X, value.Y, (minimum != null ? minimum.Value.Width : 0), value.Height);
			// A missing maximum means no upper limit. A missing minimum falls back to 0 because a
			// Rect cannot hold a negative width.
			Rect snappedMax = new Rect(value.X, value.Y, (maximum != null ? maximum.Value.Width : Double.MaxValue), value.Height);
			try
			{
				// Math.Max(0, ...) keeps the width non-negative, since assigning a negative width
				// to a Rect throws ArgumentException.
				value.Width = Math.Max(0, DoubleHelper.Increment(value.Width, delta, snappedMin.Width, snappedMax.Width, spinWrapping, roundingDecimalPlace));
				// Y, Height and X have equal snapped bounds here, so only Width is actually
				// constrained.
				value = RectHelper.Range(value, snappedMin, snappedMax, roundingDecimalPlace);
			}
			catch (ArgumentException)
			{
				// Increment/Range will cause this exception be thrown if the snapped min/max range is and empty range but
				// with different scalar values.  For example, the range (2, 5, 0, 3) to (2, 5, 0, 1) would cause this exception
				// which essentially means, x, y, and height are all locked, making width increment/decrement impossible
				value = (delta > 0 ? snappedMax : snappedMin);
			}
			return value;
		}

		/// <summary>
		/// Increments the X value by the specified amount, respecting an optional minimum and maximum.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="delta">The amount to increment.</param>
		/// <param name="minimum">The optional, case-by-case minimum.</param>
		/// <param name="maximum">The optional, case-by-case maximum.</param>
		/// <param name="spinWrapping">A <see cref="SpinWrapping"/> value indicating whether and how spinning will wrap when an end-point is met.</param>
		/// <param name="roundingDecimalPlace">A value indicating how many decimal places to round a result to; specify zero for no rounding to occur.</param>
		/// <returns>The incremented value.</returns>
		public static Rect IncrementX(Rect value, double delta, Rect? minimum, Rect? maximum, SpinWrapping spinWrapping, int? roundingDecimalPlace)
		{
			// Generate min and max Rects that will abstractly lock y, width, and height to their respective minimums and maximums
			Rect snappedMin = new Rect((minimum != null ? minimum.Value.X : Double.MinValue), value.Y, value.Width, value.Height);
			// X may be negative, so a missing minimum falls back to Double.MinValue rather than 0.
			Rect snappedMax = new Rect((maximum != null ? maximum.Value.X : Double.MaxValue), value.Y, value.Width, value.Height);
			try
			{
				// No Math.Max(0, ...) is applied here, because X is a position and negative values
				// are valid.
				value.X = DoubleHelper.Increment(value.X, delta, snappedMin.X, snappedMax.X, spinWrapping, roundingDecimalPlace);
				value = RectHelper.Range(value, snappedMin, snappedMax, roundingDecimalPlace);
			}
			catch (ArgumentException)
			{
				// Increment/Range will cause this exception be thrown if the snapped min/max range is and empty range but
				// with different scalar values.  For example, the range (2, 5, 0, 3) to (2, 5, 0, 1) would cause this exception
				// which essentially means, y, width, and height are all locked, making X increment/decrement impossible
				value = (delta > 0 ? snappedMax : snappedMin);
			}
			return value;
		}

		/// <summary>
		/// Increments the Y value by the specified amount, respecting an optional minimum and maximum.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="delta">The amount to increment.</param>
		/// <param name="minimum">The optional, case-by-case minimum.</param>
		/// <param name="maximum">The optional, case-by-case maximum.</param>
		/// <param name="spinWrapping">A <see cref="SpinWrapping"/> value indicating whether and how spinning will wrap when an end-point is met.</param>
		/// <param name="roundingDecimalPlace">A value indicating how many decimal places to round a result to; specify zero for no rounding to occur.</param>
		/// <returns>The incremented value.</returns>
		public static Rect IncrementY(Rect value, double delta, Rect? minimum, Rect? maximum, SpinWrapping spinWrapping, int? roundingDecimalPlace)
		{
			// Generate min and max Rects that will abstractly lock x, width, and height to their respective minimums and maximums
			Rect snappedMin = new Rect(value.X, (minimum != null ? minimum.Value.Y : Double.MinValue), value.Width, value.Height);
			// Y may be negative, so a missing minimum falls back to Double.MinValue rather than 0.
			Rect snappedMax = new Rect(value.X, (maximum != null ? maximum.Value.Y : Double.MaxValue), value.Width, value.Height);
			try
			{
				// No Math.Max(0, ...) is applied here, because Y is a position and negative values
				// are valid.
				value.Y = DoubleHelper.Increment(value.Y, delta, snappedMin.Y, snappedMax.Y, spinWrapping, roundingDecimalPlace);
				value = RectHelper.Range(value, snappedMin, snappedMax, roundingDecimalPlace);
			}
			catch (ArgumentException)
			{
				// Increment/Range will cause this exception be thrown if the snapped min/max range is and empty range but
				// with different scalar values.  For example, the range (2, 5, 0, 3) to (2, 5, 0, 1) would cause this exception
				// which essentially means, x, width, and height are all locked, making Y increment/decrement impossible
				value = (delta > 0 ? snappedMax : snappedMin);
			}
			return value;
		}

		/// <summary>
		/// Limits a value to fall between a specified minimum and maximum.
		/// </summary>
		/// <param name="value">The value to constrain.</param>
		/// <param name="min">The minimum.</param>
		/// <param name="max">The maximum.</param>
		/// <param name="roundingDecimalPlace">A value indicating how many decimal places to round a result to; specify zero for no rounding to occur.</param>
		/// <returns>The constrained value.</returns>
		public static Rect Range(Rect value, Rect min, Rect max, int? roundingDecimalPlace)
		{
			// Each component is clamped on its own. A negative clamped width or height makes the
			// Rect constructor throw ArgumentException, which the Increment methods catch.
			return new Rect(
				DoubleHelper.Range(value.X, min.X, max.X, roundingDecimalPlace),
				DoubleHelper.Range(value.Y, min.Y, max.Y, roundingDecimalPlace),
				DoubleHelper.Range(value.Width, min.Width, max.Width, roundingDecimalPlace),
				DoubleHelper.Range(value.Height, min.Height, max.Height, roundingDecimalPlace)
			);
		}

		/// <summary>
		/// Limits a value to fall between a specified minimum and maximum.
		/// </summary>
		/// <param name="value">The value to constrain.</param>
		/// <param name="min">The minimum.</param>
		/// <param name="max">The maximum.</param>
		/// <param name="roundingDecimalPlace">A value indicating how many decimal places to round a result to; specify zero for no rounding to occur.</param>
		/// <param name="isNaNAllowed">A value indicating whether not-a-number is to be allowed, bypassing the range evaluation.</param>
		/// <param name="isNegativeInfinityAllowed">A value indicating whether negative infinity is to be allowed, bypassing the range evaluation.</param>
		/// <param name="isPositiveInfinityAllowed">A value indicating whether positive infinity is to be allowed, bypassing the range evaluation.</param>
		/// <returns>The constrained value.</returns>
		public static Rect Range(Rect value, Rect min, Rect max, int? roundingDecimalPlace, bool isNaNAllowed, bool isNegativeInfinityAllowed, bool isPositiveInfinityAllowed)
		{
			// Same as the other overload, except that allowed NaN or infinite components pass
			// through unclamped.
			return new Rect(
				DoubleHelper.Range(value.X, min.X, max.X, roundingDecimalPlace, isNaNAllowed, isNegativeInfinityAllowed, isPositiveInfinityAllowed),
				DoubleHelper.Range(value.Y, min.Y, max.Y, roundingDecimalPlace, isNaNAllowed, isNegativeInfinityAllowed, isPositiveInfinityAllowed),
				DoubleHelper.Range(value.Width, min.Width, max.Width, roundingDecimalPlace, isNaNAllowed, isNegativeInfinityAllowed, isPositiveInfinityAllowed),
				DoubleHelper.Range(value.Height, min.Height, max.Height, roundingDecimalPlace, isNaNAllowed, isNegativeInfinityAllowed, isPositiveInfinityAllowed)
			);
		}

		/// <summary>
		/// Tries to convert the specified string to a Rect type.
		/// </summary>
		/// <param name="text">The text to convert.</param>
		/// <param name="format">The format to use.</param>
		/// <param name="value">The converted value, or undefined if the method failed.</param>
		/// <returns><c>true</c> if the string was successfully converted; otherwise, <c>false</c>.</returns>
		public static bool TryConvertFromString(string text, string format, out Rect? value)
		{
			// Set initial value
			value = null;

			// Check for empty string
			if (String.IsNullOrEmpty(text))
				return true;

			// Clean up the separator for use with Regex
			string trimmedSeparator = DoubleHelper.PartSeparator.Trim();

			// Fetch the String representations of up to 4 values.  This should handle
			// scenarios with 1, 2, or 4 values in the text; other Double Regex's will still handle 1, 2, and 4 values
			Regex regex = new Regex(
				String.Format(CultureInfo.InvariantCulture, "^\\s*(.*?)\\s*{0}\\s*(.*?)\\s*{0}\\s*(.*?)\\s*{0}\\s*(.*?)\\s*$", trimmedSeparator)
				, RegexOptions.Singleline);
			// The match needs three separators, with whitespace trimmed around each one. For
			// example, "1, 2, 3, 4" with a "," separator gives groups "1", "2", "3" and "4". Any
			// extra separators stay in the last group.
			Match match = regex.Match(text);

			// Look for 4 value match.  Regex will match based only on separators found; 4 values is ok
			if (match.Success)
			{
				// Otherwise treat all four as parts of a Rect
				double? x = null;
				double? y = null;
				double? width = null;
				double? height = null;

				// Parse results are ignored, so a component that does not parse stays null and
				// becomes 0. For example, "a, 2, 3, 4" gives (0, 2, 3, 4).
				DoubleHelper.TryConvertFromString(match.Groups[1].Value, format, out x);
				DoubleHelper.TryConvertFromString(match.Groups[2].Value, format, out y);
				DoubleHelper.TryConvertFromString(match.Groups[3].Value, format, out width);
				DoubleHelper.TryConvertFromString(match.Groups[4].Value, format, out height);

				try
				{
					// A negative width or height makes the constructor throw, and this returns
					// false without trying the two-value form.
					value = new Rect(
						(x != null ? x.Value : 0),
						(y != null ? y.Value : 0),
						(width != null ? width.Value : 0),
						(height != null ? height.Value : 0)
						);
					return true;
				}
				catch (ArgumentException)
				{
					return false;
				}
			}

			// Failed attempt to match a 4-value Rect, check for 2-value Rect
			regex = new Regex(
				String.Format(CultureInfo.InvariantCulture, "^\\s*(.*?)\\s*{0}\\s*(.*?)\\s*$", trimmedSeparator)
				, RegexOptions.Singleline);
			// Two values become width and height at origin 0,0. For example, "10, 20" gives
			// Rect(0, 0, 10, 20).
			match = regex.Match(text);

			// Look for 2 value match.  Regex will match based only on separators found; 2 values is ok
			if (match.Success && !match.Groups[2].Value.Contains(trimmedSeparator))
			{
				// Otherwise treat all 2 as parts of a Rect
				double? x = null;
				double? y = null;

				DoubleHelper.TryConvertFromString(match.Groups[1].Value, format, out x);
				DoubleHelper.TryConvertFromString(match.Groups[2].Value, format, out y);

				try
				{
					value = new Rect(
						0,
						0,
						(x != null ? x.Value : 0),
						(y != null ? y.Value : 0)
						);
					return true;
				}
				catch (ArgumentException) { }
			}

			// Text without any separator is rejected, so a single number never becomes a Rect.
			return false;
		}

	}
}

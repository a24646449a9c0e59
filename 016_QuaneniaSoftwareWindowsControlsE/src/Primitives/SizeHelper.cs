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
	/// Represents a helper class for working with the <see cref="Size"/> type.
	/// </summary>
	internal static class SizeHelper
	{

		/// <summary>
		/// Represents the default format.
		/// </summary>
		public const string DefaultFormat = "G";

		/// <summary>
		/// Represents the default large change size.
		/// </summary>
		public static readonly Size DefaultLargeChangeSize = new Size(5, 5);

		/// <summary>
		/// Represents the default max <see cref="DefaultMaxSizeDouble"/>.
		/// </summary>
		public const double DefaultMaxSizeDouble = 100000;

		/// <summary>
		/// Represents the default max <see cref="DefaultMaxSizeInt32"/>.
		/// </summary>
		public const int DefaultMaxSizeInt32 = 100000;

		/// <summary>
		/// Represents the default size.
		/// </summary>
		public static readonly Size DefaultSize = new Size(0, 0);

		/// <summary>
		/// Represents the default max size.
		/// </summary>
		public static readonly Size DefaultMaxSize = new Size(DefaultMaxSizeDouble, DefaultMaxSizeDouble);

		/// <summary>
		/// Represents the default min size.
		/// </summary>
		public static readonly Size DefaultMinSize = new Size(0, 0);

		/// <summary>
		/// Represents the default small change size.
		/// </summary>
		public static readonly Size DefaultSmallChangeSize = new Size(1, 1);

		/// <summary>
		/// Converts the specified value to a string representation.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="format">The format.</param>
		/// <returns>A string representation.</returns>
		public static string ConvertToString(Size? value, string format)
		{
			// A null value gives null rather than an empty string.
			if (value == null)
				return null;

			var width = value.Value.Width;
			var height = value.Value.Height;

			// Only the general format rounds to 4 places to hide binary noise; other formats use
			// the raw doubles.
			if ((format == "g") || (format == "G"))
			{
				width = Math.Round(width, 4);
				height = Math.Round(height, 4);
			}

			// Width comes before height, matching the group order that TryConvertFromString reads
			// back.
			StringBuilder text = new StringBuilder();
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
			// Both numeric parts share one resolved format.
			format = DoubleHelper.GetResolvedFormat(format, culture);

			List<IPart> parts = new List<IPart>();
			// The parts (width, separator, height) must stay in the same order as
			// ConvertToString's output.
			SizeWidthPart widthPart = new SizeWidthPart() { Format = format };
			parts.Add(widthPart);
			LiteralPart literalPart = new LiteralPart() { Text = DoubleHelper.PartSeparator };
			parts.Add(literalPart);
			SizeHeightPart heightPart = new SizeHeightPart() { Format = format };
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
		public static Size IncrementHeight(Size value, double delta, Size? minimum, Size? maximum, SpinWrapping spinWrapping, int? roundingDecimalPlace)
		{
			// Generate min and max Sizes that will abstractly lock width to its minimum and maximum
			Size snappedMin = new Size(value.Width, (minimum != null ? minimum.Value.Height : 0));
			// A missing maximum means no upper limit. A missing minimum falls back to 0 because a
			// Size cannot be negative.
			Size snappedMax = new Size(value.Width, (maximum != null ? maximum.Value.Height : double.MaxValue));
			try
			{
				// Math.Max(0, ...) keeps the height non-negative, since assigning a negative
				// height to a Size throws ArgumentException.
				value.Height = Math.Max(0, DoubleHelper.Increment(value.Height, delta, snappedMin.Height, snappedMax.Height, spinWrapping, roundingDecimalPlace));
				// Width has equal snapped bounds, so only Height is actually constrained.
				value = SizeHelper.Range(value, snappedMin, snappedMax, roundingDecimalPlace);
			}
			catch (ArgumentException)
			{
				// Increment/Range causes this exception to be thrown if the snapped min/max range is an empty range but
				// with different scalar values.  For example, the range (2, 0) to (2, 10) would cause this exception
				// which essentially means that width is locked.  It makes height increment and decrement impossible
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
		public static Size IncrementWidth(Size value, double delta, Size? minimum, Size? maximum, SpinWrapping spinWrapping, int? roundingDecimalPlace)
		{
			// Generate min and max Sizes that will abstractly lock height to its minimum and maximum
			Size snappedMin = new Size((minimum != null ? minimum.Value.Width : 0), value.Height);
			// A missing maximum means no upper limit. A missing minimum falls back to 0 because a
			// Size cannot be negative.
			Size snappedMax = new Size((maximum != null ? maximum.Value.Width : double.MaxValue), value.Height);
			try
			{
				// Math.Max(0, ...) keeps the width non-negative, since assigning a negative width
				// to a Size throws ArgumentException.
				value.Width = Math.Max(0, DoubleHelper.Increment(value.Width, delta, snappedMin.Width, snappedMax.Width, spinWrapping, roundingDecimalPlace));
				value = SizeHelper.Range(value, snappedMin, snappedMax, roundingDecimalPlace);
			}
			catch (ArgumentException)
			{
				// Increment/Range will cause this exception to be thrown if the snapped min/max range is an empty range but
				// with different scalar values.  For example, the range (0, 2) to (10, 2) would cause this exception,
				// which will essentially mean that height is locked and width increment/decrement is not possible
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
		public static Size Range(Size value, Size min, Size max, int? roundingDecimalPlace)
		{
			// Each dimension is clamped on its own. A negative result makes the Size constructor
			// throw ArgumentException, which the Increment methods catch.
			return new Size(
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
		public static Size Range(Size value, Size min, Size max, int? roundingDecimalPlace, bool isNaNAllowed, bool isNegativeInfinityAllowed, bool isPositiveInfinityAllowed)
		{
			// Same as the other overload, except that allowed NaN or infinite dimensions pass
			// through unclamped.
			return new Size(
				DoubleHelper.Range(value.Width, min.Width, max.Width, roundingDecimalPlace, isNaNAllowed, isNegativeInfinityAllowed, isPositiveInfinityAllowed),
				DoubleHelper.Range(value.Height, min.Height, max.Height, roundingDecimalPlace, isNaNAllowed, isNegativeInfinityAllowed, isPositiveInfinityAllowed)
			);
		}

		/// <summary>
		/// Tries to convert the specified string to a Size type.
		/// </summary>
		/// <param name="text">The text to convert.</param>
		/// <param name="format">The format to use.</param>
		/// <param name="value">The converted value, or undefined if the method failed.</param>
		/// <returns><c>true</c> if the string was successfully converted; otherwise, <c>false</c>.</returns>
		public static bool TryConvertFromString(string text, string format, out Size? value)
		{
			// Set initial value
			value = null;

			// Check for empty string
			if (String.IsNullOrEmpty(text))
				return true;

			// Clean up the separator for use with Regexs
			string trimmedSeparator = DoubleHelper.PartSeparator.Trim();

			// Check if they deliberately made it a Size (width  height)
			Regex regex = new Regex(
				String.Format(CultureInfo.InvariantCulture, "^\\s*(.*?)\\s*{0}\\s*(.*?)\\s*$", trimmedSeparator)
				, RegexOptions.Singleline);
			// Any separator makes this match. For example, "10, 20" gives groups "10" and "20".
			// Extra separators stay in the second group, and such text is not taken as a Size.
			Match match = regex.Match(text);

			// Look for 2 value match.  Regex will match based only on separators found; 2 values is ok
			if (match.Success && !match.Groups[2].Value.Contains(trimmedSeparator))
			{
				// Otherwise treat both as parts of a Size
				double? width = null;
				double? height = null;

				// Parse results are ignored, so an unparsable dimension stays null and becomes 0.
				// For example, "7," gives Size(7, 0).
				DoubleHelper.TryConvertFromString(match.Groups[1].Value, format, out width);
				DoubleHelper.TryConvertFromString(match.Groups[2].Value, format, out height);

				try
				{
					// A negative dimension makes the constructor throw, and the method then
					// returns false.
					value = new Size(
						(width != null ? width.Value : 0),
						(height != null ? height.Value : 0)
						);
					return true;
				}
				catch (ArgumentException) { }
			}
			else
			{
				// Find the first separator occurance
				int separatorPos = text.IndexOf(trimmedSeparator, StringComparison.OrdinalIgnoreCase);

				// If not found then parse the entire thing
				if (separatorPos == -1)
					separatorPos = text.Length;

				// Otherwise, make sure there's nothing after the separator before parsing it
				else if (!String.IsNullOrEmpty(text.Substring(separatorPos + 1).Trim()))
					separatorPos = -1;

				// Parse the single value
				if (separatorPos > 0)
				{
					// A single number fills both dimensions. For example, "7" gives Size(7, 7).
					double? size = null;
					// A separatorPos of 0 or -1 skips this block, so empty leading text is never
					// parsed.
					DoubleHelper.TryConvertFromString(text.Substring(0, separatorPos).Trim(), format, out size);

					// If successful...
					if (size != null)
					{
						try
						{
							value = new Size(
								(size != null ? size.Value : 0),
								(size != null ? size.Value : 0)
								);
							return true;
						}
						catch (ArgumentException) { }
					}
				}
			}

			// This is reached when no form produced a valid Size.
			return false;
		}
	}
}

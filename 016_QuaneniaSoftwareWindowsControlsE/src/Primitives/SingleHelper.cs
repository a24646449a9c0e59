using System;
using System.Globalization;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
	/// <summary>
	/// Represents a helper class for working with the <see cref="Single"/> type.
	/// </summary>
	internal static class SingleHelper
	{

		/// <summary>
		/// Represents the default format.
		/// </summary>
		public const string DefaultFormat = "G";

		/// <summary>
		/// Represents the default <see cref="Single"/>.
		/// </summary>
		public const float DefaultSingle = 0F;

		/// <summary>
		/// Represents the default large change <see cref="Single"/>.
		/// </summary>
		public const float DefaultLargeChangeSingle = 5F;

		/// <summary>
		/// Represents the default max <see cref="Single"/>.
		/// </summary>
		public const float DefaultMaxSingle = Single.MaxValue;

		/// <summary>
		/// Represents the default min <see cref="Single"/>.
		/// </summary>
		public const float DefaultMinSingle = Single.MinValue;

		/// <summary>
		/// Represents the default rounding decimal place.
		/// </summary>
		public const int DefaultRoundingDecimalPlace = 7;

		/// <summary>
		/// Represents the default small change <see cref="Single"/>.
		/// </summary>
		public const float DefaultSmallChangeSingle = 1F;

		/// <summary>
		/// Represents the maximum rounding depth that is allowed.
		/// </summary>
		public const int MaxRoundingDepth = 15;

		/// <summary>
		/// Converts the specified value to a string representation.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="format">The format.</param>
		/// <returns>A string representation.</returns>
		public static string ConvertToString(float? value, string format)
		{
			if (value == null)
				return null;

			// This uses the current culture, not a passed-in one. TryConvertFromString compares
			// text against this output, so both sides rely on the same culture.
			return value.Value.ToString(format, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Generates the parts.
		/// </summary>
		/// <param name="format">The format.</param>
		/// <param name="culture">The culture.</param>
		/// <returns>The list of parts.</returns>
		public static IList<IPart> GenerateParts(string format, CultureInfo culture)
		{
			format = GetResolvedFormat(format, culture);

			List<IPart> parts = new List<IPart>();
			// A single numeric part with the resolved format.
			SinglePart part = new SinglePart() { Format = format };
			parts.Add(part);
			return new ReadOnlyCollection<IPart>(parts);
		}

		/// <summary>
		/// Gets the resolved format.
		/// </summary>
		/// <param name="format">The format.</param>
		/// <param name="culture">The culture that the format should use; specify null to use the current culture.</param>
		/// <returns>The resolved format.</returns>
		public static string GetResolvedFormat(string format, CultureInfo culture)
		{
			// Make sure we have a culture
			if (culture == null)
				culture = CultureInfo.CurrentCulture;

			// Handle format
			if (format != null)
				format = format.Trim();
			// A null, empty or whitespace-only format falls back to "G".
			if (String.IsNullOrEmpty(format))
				format = DefaultFormat;

			return format;
		}

		/// <summary>
		/// Increments the value by the specified amount, respecting optional minimum and maximum values.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="delta">The amount to increment.</param>
		/// <param name="minimum">The optional, case-by-case minimum.</param>
		/// <param name="maximum">The optional, case-by-case maximum.</param>
		/// <param name="spinWrapping">A <see cref="SpinWrapping"/> value indicating whether and how spinning will wrap when an end-point is met.</param>
		/// <param name="roundingDecimalPlace">A value indicating how many decimal places to round a result to; specify zero for no rounding to occur.</param>
		/// <returns>The incremented value.</returns>
		public static float Increment(float value, float delta, float? minimum, float? maximum, SpinWrapping spinWrapping, int? roundingDecimalPlace)
		{
			// Missing bounds default to the full float range.
			float min = minimum ?? DefaultMinSingle;
			float max = maximum ?? DefaultMaxSingle;

			// Handle special cases
			if (float.IsNaN(value))
				return Range(0F, min, max, roundingDecimalPlace);
			else if (float.IsNegativeInfinity(value))
				return min;
			else if (float.IsPositiveInfinity(value))
				return max;

			// OverflowException will be thrown by Math.Round() if value is too far from zero for rounding to be possible
			// delta values can range from 0.0001 to 5, so Math.Round to the decimal count will cut off number before more rounding is needed to solve precision issue.
			try
			{
				// If the step would pass the maximum, a value below the maximum snaps to it. A
				// value already at the maximum wraps to the minimum unless wrapping is disabled.
				// For example, with max 10 and delta 1, 9.5 gives 10, and 10 gives the minimum.
				if (delta >= 0)
				{
					if (value > (max - delta))
						value = ((value < max) || (spinWrapping == SpinWrapping.Disabled) ? max : min);
					else
						value = Range((float)Math.Round((double)value, DoubleHelper.GetDecimalCount(delta), MidpointRounding.AwayFromZero) + delta, min, max, roundingDecimalPlace);
				}
				else
				{
					// Mirror of the upward case: a step below the minimum snaps to it, and a value
					// already at the minimum wraps to the maximum unless wrapping is disabled.
					if (value < (min - delta))
						value = ((value > min) || (spinWrapping == SpinWrapping.Disabled) ? min : max);
					else
						value = Range((float)Math.Round((double)value, DoubleHelper.GetDecimalCount(delta), MidpointRounding.AwayFromZero) + delta, min, max, roundingDecimalPlace);
				}
			}
			catch (OverflowException)
			{
				// The value saturates toward the direction of travel. A zero delta lands on the
				// minimum.
				value = (delta > 0 ? max : min);
			}

			// Return the value
			return (float)value;
		}

		/// <summary>
		/// Gets the maximum value of two provided <see cref="Single"/>s.
		/// </summary>
		/// <param name="left">The left value to compare.</param>
		/// <param name="right">The right value to compare.</param>
		/// <returns>The maximum value.</returns>
		public static float Max(float left, float right)
		{
			// Any comparison with NaN is false, so NaN in either argument returns right. Inside
			// Range this makes a NaN value clamp to max.
			if (!(left > right))
				return right;

			return left;
		}

		/// <summary>
		/// Gets the minimum value of two provided <see cref="Single"/>s.
		/// </summary>
		/// <param name="left">The left value to compare.</param>
		/// <param name="right">The right value to compare.</param>
		/// <returns>The minimum value.</returns>
		public static float Min(float left, float right)
		{
			// Any comparison with NaN is false, so NaN in either argument returns right.
			if (!(left < right))
				return right;

			return left;
		}

		/// <summary>
		/// Gets the part separator that should be used in formatted text.
		/// </summary>
		/// <value>The part separator that should be used in formatted text.</value>
		public static string PartSeparator
		{
			// This shares the Int32 separator, so all numeric editors split parts the same way.
			get { return Int32Helper.PartSeparator; }
		}

		/// <summary>
		/// Limits a value to fall between a specified minimum and maximum.
		/// </summary>
		/// <param name="value">The value to constrain.</param>
		/// <param name="min">The minimum.</param>
		/// <param name="max">The maximum.</param>
		/// <param name="roundingDecimalPlace">A value indicating how many decimal places to round a result to; specify zero for no rounding to occur.</param>
		/// <returns>The constrained value.</returns>
		public static float Range(float value, float min, float max, int? roundingDecimalPlace)
		{
			// For example, Range(12.345, 0, 10, 1) gives 10. Rounding is capped at 15 places. Zero
			// rounds to a whole number, and only null or a negative value skips rounding.
			float scalar = Max(min, Min(value, max));
			if ((roundingDecimalPlace != null) && (roundingDecimalPlace.Value >= 0))
				return (float)Math.Round(scalar, Math.Min(MaxRoundingDepth, roundingDecimalPlace.Value), MidpointRounding.AwayFromZero);

			return scalar;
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
		public static float Range(float value, float min, float max, int? roundingDecimalPlace, bool isNaNAllowed, bool isNegativeInfinityAllowed, bool isPositiveInfinityAllowed)
		{
			// Special case for special case
			if (float.IsNaN(value) & isNaNAllowed)
				return value;
			if (float.IsNegativeInfinity(value) & isNegativeInfinityAllowed)
				return value;
			if (float.IsPositiveInfinity(value) & isPositiveInfinityAllowed)
				return value;

			// Apply range
			return Range(value, min, max, roundingDecimalPlace);
		}

		/// <summary>
		/// Tries to convert the specified string to a <see cref="Single"/> type.
		/// </summary>
		/// <param name="text">The text to convert.</param>
		/// <param name="format">The format to use.</param>
		/// <param name="value">The converted value, or undefined if the method failed.</param>
		/// <returns><c>true</c> if the string was successfully converted; otherwise, <c>false</c>.</returns>
		public static bool TryConvertFromString(string text, string format, out float? value)
		{
			// Set initial value
			value = null;

			// Check for empty string
			if (String.IsNullOrEmpty(text))
				return true;

			// Check for percentage format
			// This only does something if the input and the pattern contain percent signs and we are using a Percent pattern
			bool isPercentageFormat = (format?.StartsWith("P", StringComparison.OrdinalIgnoreCase)) ?? false;
			// For a percent format, the symbol is stripped before parsing and the result is
			// divided by 100. For example, "50 %" gives 0.5.
			if (isPercentageFormat)
			{
				string percentSymbol = CultureInfo.CurrentCulture.NumberFormat.PercentSymbol;
				if (!String.IsNullOrEmpty(percentSymbol) && text.Contains(percentSymbol))
					text = text.Replace(percentSymbol, String.Empty);
			}

			// Parse out number parts
			string[] parts = NumberHelper.CoerceTextForParsingCustomFormat(NumberHelper.CoerceTextForNonLatinDigits(text), format);

			// Check for custom negative numbers
			if (!String.IsNullOrEmpty(parts[1]))
			{
				// Attempt parse
				if (float.TryParse(parts[1], NumberStyles.Integer, CultureInfo.CurrentCulture, out float singleValue) || float.TryParse(parts[1], NumberStyles.Any, CultureInfo.CurrentCulture, out singleValue))
				{
					// Ensure value we just parsed is negative since the negative number pattern might not have a '-' in it; but,
					// it still has to be considered negative
					singleValue = -Math.Abs(singleValue);

					// Coerce the existing text into the pattern manually to determine if it
					// is a match
					string coercedText = ConvertToString(singleValue, format);
					// A custom negative-pattern parse is accepted only if reformatting the value
					// reproduces the input exactly. Otherwise parsing falls through to the plain
					// part.
					if (text == coercedText)
					{
						// Percent input is scaled back to a fraction to match how the "P" format
						// multiplies by 100.
						value = (singleValue / (isPercentageFormat ? 100f : 1f));
						return true;
					}
				}
			}

			// Attempt parse
			if (float.TryParse(parts[0], NumberStyles.Integer, CultureInfo.CurrentCulture, out float plainSingleValue) || float.TryParse(parts[0], NumberStyles.Any, CultureInfo.CurrentCulture, out plainSingleValue))
			{
				// Percent input is scaled back to a fraction, as in the negative branch.
				value = (plainSingleValue / (isPercentageFormat ? 100f : 1f));
				return true;
			}

			// Return the failure
			return false;
		}
	}
}

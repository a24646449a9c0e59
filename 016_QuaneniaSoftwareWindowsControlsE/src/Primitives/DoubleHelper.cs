#pragma warning disable 1591

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {

	using System;
	using System.Collections.Generic;
	using System.Globalization;

	/// <summary>
	/// Defines methods used to help generate UI features.
	/// </summary>
	internal static class DoubleHelper {

		public const string DefaultFormat = "G";
		public const double DefaultDouble = 0d;
		public const double DefaultLargeChangeDouble = 5d;
		public const double DefaultMaxDouble = Double.MaxValue;
		public const double DefaultMinDouble = Double.MinValue;
		public const int DefaultRoundingDecimalPlace = 8;
		public const double DefaultSmallChangeDouble = 1d;
		/// <summary>
		/// Upper bound on rounding digits, used by GetDecimalCount and Range; 15 is also the most
		/// digits Math.Round accepts for a double.
		/// </summary>
		public const int MaxRoundingDepth = 15;

		/// <summary>
		/// Converts a nullable <see cref="Double"/> to a <see cref="String"/>.
		/// </summary>
		/// <param name="value">The Double value to convert to a String.</param>
		/// <param name="format">The format pattern of the Double value.</param>
		public static string ConvertToString(double? value, string format) {
			if (value == null)
				return null;
			return value.Value.ToString(format, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Generates an ordered list of <see cref="IPart"/> objects to use when constructing a UI primitive for the <see cref="DoubleEditor"/>.
		/// </summary>
		/// <param name="format">The format specification that determines the formatting.</param>
		/// <param name="culture">The culture to use for the format or <see langword="null" /> for the current culture.</param>
		public static IList<IPart> GenerateParts(string format, CultureInfo culture) {
			format = DoubleHelper.GetResolvedFormat(format, culture);

			List<IPart> parts = new List<IPart>();
			DoublePart part = new DoublePart();
			part.Format = format;
			parts.Add(part);

			return new global::System.Collections.ObjectModel.ReadOnlyCollection<IPart>(parts);
		}
		
		/// <summary>
		/// Gets the number of decimals in a given value.
		/// </summary>
		/// <param name="value">The value to evaluate.</param>
		public static int GetDecimalCount(double value) {
			int count = 0;
			// Counts the fewest decimal places that leave the value unchanged when rounded, capped
			// at MaxRoundingDepth; e.g. 0.25 gives 2 and 3 gives 0.
			while ((count < MaxRoundingDepth) && (Math.Round(value, count, MidpointRounding.AwayFromZero) != value))
				++count;
			return count;
		}

		/// <summary>
		/// Gets the resolved format specification used to convert a value to and from its String representation.
		/// </summary>
		/// <param name="format">The format specification that determines the formatting.</param>
		/// <param name="culture">The culture to use for the format or <see langword="null" /> for the current culture.</param>
		/// <returns></returns>
		public static string GetResolvedFormat(string format, CultureInfo culture) {
			if (culture == null)
				culture = CultureInfo.CurrentCulture;
			if (format != null)
				format = format.Trim();
			if (String.IsNullOrEmpty(format))
				format = DoubleHelper.DefaultFormat;
			return format;
		}

		/// <summary>
		/// Increments a value using a specified delta and accounts for range and wrapping.
		/// </summary>
		/// <param name="value">The value to increment.</param>
		/// <param name="delta">The amount of change to wrap within the minimum and maximum bounds.</param>
		/// <param name="minimum">A nullable minimum value.</param>
		/// <param name="maximum">A nullable maximum value.</param>
		/// <param name="spinWrapping">A <see cref="SpinWrapping"/> value that determines what effect value incrementing will have when the maximum value has been reached.</param>
		/// <param name="roundingDecimalPlace">The decimal place to round to.</param>
		/// <returns>The incremented value.</returns>
		public static double Increment(double value, double delta, double? minimum, double? maximum, SpinWrapping spinWrapping, int? roundingDecimalPlace) {
			double min = minimum ?? DoubleHelper.DefaultMinDouble;
			double max = maximum ?? DoubleHelper.DefaultMaxDouble;

			// NaN restarts from zero clamped into range, and infinities snap to the matching
			// bound, so stepping always returns a finite value within range.
			if (Double.IsNaN(value))
				return DoubleHelper.Range(DefaultDouble, min, max, roundingDecimalPlace);
			else if (Double.IsNegativeInfinity(value))
				return min;
			else if (Double.IsPositiveInfinity(value))
				return max;
			try {
				if (delta >= 0) {
					// Compares against max - delta rather than value + delta, so a step past the
					// limit lands on max first and only wraps to min from max itself, and only when
					// the spin wraps (Continuous stops at the bound).
					if (value > max - delta)
						value = ((value < max) || (spinWrapping == SpinWrapping.Continuous)) ? max : min;
					else
						value = DoubleHelper.Range(Math.Round(value, GetDecimalCount(delta), MidpointRounding.AwayFromZero) + delta, min, max, roundingDecimalPlace);
				}
				else {
					// Mirror of the upward case: a step below min lands on min first and wraps to
					// max only from min itself.
					if (value < min - delta)
						value = ((value > min) || (spinWrapping == SpinWrapping.Continuous)) ? min : max;
					else
						value = DoubleHelper.Range(Math.Round(value, GetDecimalCount(delta), MidpointRounding.AwayFromZero) + delta, min, max, roundingDecimalPlace);
				}
			}
			catch (OverflowException) {
				// Double arithmetic does not throw on overflow, so this branch is only reached if
				// something called inside the try throws; delta of zero also lands on min here.
				value = (delta > 0) ? max : min;
			}
			return value;
		}

		/// <summary>
		/// Gets the maximum of two values.
		/// </summary>
		/// <param name="left">The left value to evaluate.</param>
		/// <param name="right">The right value to evaluate.</param>
		/// <returns>The maximum of the left and right values.</returns>
		public static double Max(double left, double right) {
			return ((left > right) ? left : right);
		}
		/// <summary>
		/// Gets the minimum of two values.
		/// </summary>
		/// <param name="left">The left value to evaluate.</param>
		/// <param name="right">The right value to evaluate.</param>
		/// <returns>The minimum of the left and right values.</returns>
		public static double Min(double left, double right) {
			return ((left < right) ? left : right);
		}

		/// <summary>
		/// Gets the separator to use between parts.
		/// </summary>
		public static string PartSeparator {
			get {
				// Shares the Int32 separator, which switches to a semicolon when the culture's
				// decimal separator is a comma.
				return Int32Helper.PartSeparator;
			}
		}

		/// <summary>
		/// Ranges a value within a minimum and maximum value.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <param name="min">The minimum value allowed.</param>
		/// <param name="max">The maximum value allowed.</param>
		/// <param name="roundingDecimalPlace">The decimal place to round to.</param>
		/// <returns>The value with the minimum and maximum applied.</returns>
		public static double Range(double value, double min, double max, int? roundingDecimalPlace) {

			// Clamps by applying max first, so if min exceeds max the result is min.
			double result = DoubleHelper.Max(min, DoubleHelper.Min(value, max));
			// A null or negative roundingDecimalPlace leaves the clamped value unrounded; larger
			// values are capped at MaxRoundingDepth.
			if ((roundingDecimalPlace != null) && (roundingDecimalPlace >= 0))
				result = Math.Round(result, Math.Min(MaxRoundingDepth, roundingDecimalPlace.Value), MidpointRounding.AwayFromZero);
			return result;
		}
		/// <summary>
		/// Ranges a value within a minimum and maximum value.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <param name="min">The minimum value allowed.</param>
		/// <param name="max">The maximum value allowed.</param>
		/// <param name="roundingDecimalPlace">The decimal place to round to.</param>
		/// <param name="isNaNAllowed">A value indicating whether a value defined as <see cref="Double.NaN"/> is allowed.</param>
		/// <param name="isNegativeInfinityAllowed">A value indicating whether a value defined as <see cref="Double.NegativeInfinity"/> is allowed.</param>
		/// <param name="isPositiveInfinityAllowed">A value indicating whether a value defined as <see cref="Double.PositiveInfinity"/> is allowed.</param>
		/// <returns>The value with the minimum and maximum applied.</returns>
		public static double Range(double value, double min, double max, int? roundingDecimalPlace, bool isNaNAllowed, bool isNegativeInfinityAllowed, bool isPositiveInfinityAllowed) {
			// Allowed special values bypass clamping entirely; disallowed ones are clamped, so NaN
			// comes out as min or max through the comparisons in Min and Max.
			if ((Double.IsNaN(value)) && (isNaNAllowed))
				return value;
			else if ((Double.IsNegativeInfinity(value)) && (isNegativeInfinityAllowed))
				return value;
			else if ((Double.IsPositiveInfinity(value)) && (isPositiveInfinityAllowed))
				return value;

			return DoubleHelper.Range(value, min, max, roundingDecimalPlace);
		}

		/// <summary>
		/// Attempts to convert a <see cref="String"/> value to a <see cref="Double"/>.
		/// </summary>
		/// <param name="text">The string text to convert.</param>
		/// <param name="format">The format pattern of the Double value.</param>
		/// <param name="value">The resulting Double value.</param>
		/// <returns><see langword="true" /> if the value was converted successfully; otherwise, <see langword="false" />.</returns>
		/// <remarks>
		/// <note type="caution">
		/// It is required that the <paramref name="value"/> parameter be the first parameter following the required string
		/// parameters so VersionStart 6.f.Runtime platform code will distinguish between platform and custom overloads.
		/// </note>
		/// </remarks>
		public static bool TryConvertFromString(string text, string format, out double? value) {
			value = null;
			// Empty or null text converts successfully to a null value, which is how the editor
			// clears its value.
			if (String.IsNullOrEmpty(text))
				return true;

			// Any format starting with P or p is treated as a percent, so the symbol is stripped
			// from the text and the parsed number is divided by 100; e.g. "25 %" gives 0.25.
			bool isPercentage = ((format?.StartsWith("P", StringComparison.OrdinalIgnoreCase)) ?? false);
			if (isPercentage) {
				string percentSymbol = CultureInfo.CurrentCulture.NumberFormat.PercentSymbol;
				if (!String.IsNullOrEmpty(percentSymbol)) {
					if (text.Contains(percentSymbol))
						text = text.Replace(percentSymbol, string.Empty);
				}
			}

			var parts = NumberHelper.CoerceTextForParsingCustomFormat(NumberHelper.CoerceTextForNonLatinDigits(text), format);
			// The second entry holds candidate text for a negative value; it is accepted only if
			// formatting its negated magnitude reproduces the original text exactly, which lets
			// custom negative sections such as parentheses round-trip.
			if (!String.IsNullOrEmpty(parts[1])) {
				double tryValue;
				// Integer style is tried before Any so plain whole numbers parse under the
				// narrower rules first.
				if ((Double.TryParse(parts[1], NumberStyles.Integer, CultureInfo.CurrentCulture, out tryValue)) ||
					(Double.TryParse(parts[1], NumberStyles.Any, CultureInfo.CurrentCulture, out tryValue))) {

					double tryNegativeValue = -Math.Abs(tryValue);
					var compareText = DoubleHelper.ConvertToString(tryNegativeValue, format);
					if (text == compareText) {
						value = tryNegativeValue / (isPercentage ? 100 : 1);
						return true;
					}
				}
			}

			// Falls back to the positive section; text that formats to neither the negative form
			// nor a parsable positive number fails.
			if ((Double.TryParse(parts[0], NumberStyles.Integer, CultureInfo.CurrentCulture, out double tryPosValue)) ||
				(Double.TryParse(parts[0], NumberStyles.Any, CultureInfo.CurrentCulture, out tryPosValue))) {
				value = tryPosValue / (isPercentage ? 100 : 1);
				return true;
			}

			return false;
		}
	}
}

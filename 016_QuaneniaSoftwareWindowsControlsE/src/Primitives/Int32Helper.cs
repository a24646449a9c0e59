#pragma warning disable 1591

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {

	using System;
	using System.Collections.Generic;
	using System.Globalization;

	/// <summary>
	/// Defines methods used to help generate UI features.
	/// </summary>
	internal static class Int32Helper {

		public const string DefaultFormat = "D";
		public const int DefaultInt32 = 0;
		public const int DefaultLargeChangeInt32 = 5;
		public const int DefaultMaxInt32 = Int32.MaxValue;
		public const int DefaultMinInt32 = Int32.MinValue;
		public const int DefaultSmallChangeInt32 = 1;

		/// <summary>
		/// Converts a nullable <see cref="Int32"/> to a <see cref="String"/>.
		/// </summary>
		/// <param name="value">The Int32 value to convert to a String.</param>
		/// <param name="format">The format pattern of the Int32 value.</param>
		public static string ConvertToString(int? value, string format) {
			if (value == null)
				return null;
			return value.Value.ToString(format, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Generates an ordered list of <see cref="IPart"/> objects to use when constructing a UI primitive for the <see cref="Int32Editor"/>.
		/// </summary>
		/// <param name="format">The format specification that determines the formatting.</param>
		/// <param name="culture">The culture to use for the format or <see langword="null" /> for the current culture.</param>
		public static IList<IPart> GenerateParts(string format, CultureInfo culture) {
			format = Int32Helper.GetResolvedFormat(format, culture);

			List<IPart> parts = new List<IPart>();
			Int32Part part = new Int32Part();
			part.Format = format;
			parts.Add(part);

			return new global::System.Collections.ObjectModel.ReadOnlyCollection<IPart>(parts);
		}

		/// <summary>
		/// Gets the resolved format specification used to convert a value to and from its String representation.
		/// </summary>
		/// <param name="format">The format specification that determines the formatting.</param>
		/// <param name="culture">The culture to use for the format or <see langword="null" /> for the current culture.</param>
		public static string GetResolvedFormat(string format, CultureInfo culture) {
			if (culture == null)
				culture = CultureInfo.CurrentCulture;
			if (format != null)
				format = format.Trim();
			if (String.IsNullOrEmpty(format))
				format = Int32Helper.DefaultFormat;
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
		/// <returns>The incremented value.</returns>
		public static int Increment(int value, int delta, int? minimum, int? maximum, SpinWrapping spinWrapping) {

			// Convert the nullable properties to non-nullable values
			int minValue = minimum ?? Int32Helper.DefaultMinInt32;
			int maxValue = maximum ?? Int32Helper.DefaultMaxInt32;

			try {
				if (delta >= 0) {
					// Comparing with maxValue - delta before adding keeps a step past the limit
					// from overflowing; it lands on maxValue first and wraps to minValue only from
					// maxValue, and only when the spin wraps (Continuous stops at the bound).
					if (value > maxValue - delta)
						value = ((value < maxValue) || (spinWrapping == SpinWrapping.Continuous)) ? maxValue : minValue;
					else
						value = Int32Helper.Range(value + delta, minValue, maxValue);
				}
				else {
					// Mirror of the upward case: steps below minValue stop there and wrap to
					// maxValue only from minValue itself.
					if (value < minValue - delta)
						value = ((value > minValue) || (spinWrapping == SpinWrapping.Continuous)) ? minValue : maxValue;
					else
						value = Int32Helper.Range(value + delta, minValue, maxValue);
				}
			}
			catch (OverflowException) {
				// Without a checked context the arithmetic above does not throw, so this runs only
				// if a call inside the try throws; delta of zero lands on minValue.
				value = (delta > 0) ? maxValue : minValue;
			}
			return value;
		}

		/// <summary>
		/// Gets the maximum of two values.
		/// </summary>
		/// <param name="left">The left value to evaluate.</param>
		/// <param name="right">The right value to evaluate.</param>
		/// <returns>The maximum of the left and right values.</returns>
		public static int Max(int left, int right) {
			return ((left > right) ? left : right);
		}
		/// <summary>
		/// Gets the minimum of two values.
		/// </summary>
		/// <param name="left">The left value to evaluate.</param>
		/// <param name="right">The right value to evaluate.</param>
		/// <returns>The minimum of the left and right values.</returns>
		public static int Min(int left, int right) {
			return ((left < right) ? left : right);
		}

		/// <summary>
		/// Gets the separator to use between parts.
		/// </summary>
		public static string PartSeparator {
			get {
				char result = ',';
				var decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
				// A comma decimal separator makes the separator a semicolon so lists of values
				// stay unambiguous.
				if ((!string.IsNullOrEmpty(decimalSeparator)) && (result == decimalSeparator[0]))
					result = ';';
				return result + " ";
			}
		}

		/// <summary>
		/// Ranges a value within a minimum and maximum value.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <param name="min">The minimum value allowed.</param>
		/// <param name="max">The maximum value allowed.</param>
		/// <returns>The value with the minimum and maximum applied.</returns>
		public static int Range(int value, int min, int max) {
			return Int32Helper.Max(min, Int32Helper.Min(value, max));
		}

		/// <summary>
		/// Attempts to convert a <see cref="String"/> value to a <see cref="Int32"/>.
		/// </summary>
		/// <param name="text">The string text to convert.</param>
		/// <param name="format">The format pattern of the Int32 value.</param>
		/// <param name="value">The resulting Int32 value.</param>
		/// <returns><see langword="true" /> if the value was converted successfully; otherwise, <see langword="false" />.</returns>
		/// <remarks>
		/// <note type="caution">
		/// It is required that the <paramref name="value"/> parameter be the first parameter following the required string
		/// parameters so VersionStart 6.f.Runtime platform code will distinguish between platform and custom overloads.
		/// </note>
		/// </remarks>
		public static bool TryConvertFromString(string text, string format, out int? value) {
			value = null;
			// Empty or null text converts successfully to a null value.
			if (String.IsNullOrEmpty(text))
				return true;

			int tryValue;
			// Hex and currency formats parse the whole text directly; format must not be null
			// here.
			if (format.StartsWith("X", StringComparison.OrdinalIgnoreCase)) {
				if (Int32.TryParse(text, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out tryValue)) {
					value = tryValue;
					return true;
				}
			}
			else if (format.StartsWith("C", StringComparison.OrdinalIgnoreCase)) {
				if (Int32.TryParse(text, NumberStyles.Currency, CultureInfo.CurrentCulture, out tryValue)) {
					value = tryValue;
					return true;
				}
			}
			else {
				var parts = NumberHelper.CoerceTextForParsingCustomFormat(NumberHelper.CoerceTextForNonLatinDigits(text), format);
				// The second entry holds candidate negative text, accepted only when the negated
				// magnitude formats back to exactly the input text.
				if (!String.IsNullOrEmpty(parts[1])) {
					if ((Int32.TryParse(parts[1], NumberStyles.Integer, CultureInfo.CurrentCulture, out tryValue)) ||
						(Int32.TryParse(parts[1], NumberStyles.Any, CultureInfo.CurrentCulture, out tryValue))) {

						// Math.Abs throws OverflowException for Int32.MinValue, so that parsed
						// value escapes this method as an exception.
						int tryNegativeValue = -Math.Abs(tryValue);
						var compareText = Int32Helper.ConvertToString(tryNegativeValue, format);
						if (text == compareText) {
							value = tryNegativeValue;
							return true;
						}
					}
				}

				// Falls back to parsing the positive section with Integer style before Any.
				if ((Int32.TryParse(parts[0], NumberStyles.Integer, CultureInfo.CurrentCulture, out tryValue)) ||
					(Int32.TryParse(parts[0], NumberStyles.Any, CultureInfo.CurrentCulture, out tryValue))) {
					value = tryValue;
					return true;
				}
			}

			return false;
		}
	}
}

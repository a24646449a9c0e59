/*
 * Formats, parses and steps nullable byte values for a numeric editor part. GenerateParts resolves
 * the format first, so its one BytePart never gets a null or blank format. TryConvertFromString
 * picks hex, currency or general parsing from the format's first letter. Increment keeps results
 * between optional bounds that default to 0 and 255.
 */
namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {
	using System.Globalization;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System;

	/// <summary>
	/// Provides utility methods for dealing with primitive <see cref="byte"/> values.
	/// </summary>
	internal static class ByteHelper {
		public const byte DefaultByte = 0;
		public const byte DefaultLargeChangeByte = 8;
		public const string DefaultFormat = "D";
		public const byte DefaultMaxByte = 255;
		public const byte DefaultMinByte = 0;
		public const byte DefaultSmallChangeByte = 1;

		public static string ConvertToString(byte? value, string format) {
			if (!value.HasValue)
				return null;
			return value.Value.ToString(format, CultureInfo.CurrentCulture);
		}

		public static IList<IPart> GenerateParts(string format, CultureInfo culture) {
			format = GetResolvedFormat(format, culture);

			List<IPart> parts = new List<IPart>();
			parts.Add(new BytePart { Format = format });

			return new ReadOnlyCollection<IPart>(parts);
		}

		/// <summary>
		/// This only trims the format and fills in a default: null or whitespace becomes "D", and "
		/// X2 " becomes "X2".
		/// </summary>
		public static string GetResolvedFormat(string format, CultureInfo culture) {
			if (culture == null)
				culture = CultureInfo.CurrentCulture;

			if (format != null)
				format = format.Trim();

			if (string.IsNullOrEmpty(format))
				format = ByteHelper.DefaultFormat;

			return format;
		}

		/// <summary>
		/// Steps value by delta and pins it to the bound when the step would pass it. When value
		/// already sits on that bound and spinWrapping is not None, it wraps to the opposite bound
		/// instead. With max 255 and delta 8, 250 becomes 255, while 255 becomes 0 (min) under
		/// wrapping and stays 255 without it.
		/// </summary>
		public static byte Increment(byte value, int delta, byte? minimum, byte? maximum, SpinWrapping spinWrapping) {
			byte min = minimum ?? ByteHelper.DefaultMinByte;
			byte max = maximum ?? ByteHelper.DefaultMaxByte;

			try {
				if (delta >= 0) {
					if (value > max - delta)
						value = (value < max) || (spinWrapping == SpinWrapping.None) ? max : min;
					else
						value = ByteHelper.Range((byte)(value + delta), min, max);
				}
				else {
					// With delta negative, min - delta is min plus the step size, so from 3 with
					// delta -8 and min 0 the result is 0.
					if (value < min - delta)
						value = (value > min) || (spinWrapping == SpinWrapping.None) ? min : max;
					else
						value = ByteHelper.Range((byte)(value + delta), min, max);
				}
			}
			catch (OverflowException) { value = delta > 0 ? max : min; }
			return value;
		}

		public static byte Max(byte left, byte right) {
			if (left > right)
				return left;
			return right;
		}

		public static byte Min(byte left, byte right) {
			if (left < right)
				return left;
			return right;
		}

		/// <summary>
		/// Gets the <see cref="byte"/> part separator.
		/// </summary>
		/// <value>The <see cref="byte"/> part separator.</value>
		public static string PartSeparator {
			get {
				// By default, separate byte parts with a comma...
				char separator = ',';

				// ...however, change the separator if it happens to match the number decimal separator
				string numberDecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
				if (!string.IsNullOrEmpty(numberDecimalSeparator) && (separator == numberDecimalSeparator[0]))
					separator = ';';

				// Yields ", " normally and "; " in cultures whose decimal separator starts with a
				// comma.
				return separator.ToString() + " ";
			}
		}

		/// <summary>
		/// If min exceeds max, the result is min.
		/// </summary>
		public static byte Range(byte value, byte min, byte max) {
			return Max(min, Min(value, max));
		}

		public static bool TryConvertFromString(string text, string format, out byte? value) {
			value = null;
			if (string.IsNullOrEmpty(text))
				return true;

			byte internalValue;
			// format must be non-null here. A format starting with X or x parses hex digits, so
			// "ff" gives 255.
			if (format.StartsWith("X", StringComparison.OrdinalIgnoreCase)) {
				if (byte.TryParse(text, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out internalValue)) {
					value = internalValue;
					return true;
				}
				return false;
			}
			else if (format.StartsWith("C", StringComparison.OrdinalIgnoreCase)) {
				if (byte.TryParse(text, NumberStyles.Currency, CultureInfo.CurrentCulture, out internalValue)) {
					value = internalValue;
					return true;
				}
				return false;
			}

			string[] parts = NumberHelper.CoerceTextForParsingCustomFormat(NumberHelper.CoerceTextForNonLatinDigits(text), format);
			// Integer style is tried first and NumberStyles.Any second, which also admits a zero
			// fraction, so "12.0" gives 12 while "12.5" fails.
			if (byte.TryParse(parts[0], NumberStyles.Integer, CultureInfo.CurrentCulture, out internalValue) ||
				byte.TryParse(parts[0], NumberStyles.Any, CultureInfo.CurrentCulture, out internalValue)) {
				value = internalValue;
				return true;
			}
			return false;
		}
	}
}

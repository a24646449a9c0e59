/*
 * Handles Vector values for an editor by applying DoubleHelper's formatting, parsing, stepping and
 * clamping to X and Y separately, with DoubleHelper.PartSeparator between them. GenerateParts
 * yields an X part, a separator literal and a Y part that share one resolved format.
 * TryConvertFromString accepts either an X-separator-Y pair or a single number for both
 * coordinates.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.ObjectModel;
using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {
	/// <summary>
	/// A collection of static helper methods to aid in <see cref="Vector"/> handling.
	/// </summary>
	internal static class VectorHelper {

		public const string DefaultFormat = "G";

		public static readonly Vector DefaultLargeChangeVector = new Vector(5, 5);
		public static readonly Vector DefaultVector = new Vector(0d, 0d);
		public static readonly Vector DefaultMaxVector = new Vector(100000, 100000);
		public static readonly Vector DefaultMinVector = new Vector(-100000, -100000);
		public static readonly Vector DefaultSmallChangeVector = new Vector(1, 1);

		public static string ConvertToString(Vector? value, string format) {
			// Null gives null. For "g" and "G" each coordinate is first rounded to four decimals,
			// e.g. 0.123456 becomes 0.1235, before DoubleHelper formats it.
			if (value == null)
				return null;

			// Resolved string
			double resolvedX = value.Value.X;
			double resolvedY = value.Value.Y;
			if (format == "g" || format == "G") {
				resolvedX = Math.Round(resolvedX, 4);
				resolvedY = Math.Round(resolvedY, 4);
			}

			StringBuilder builder = new StringBuilder();
			builder.Append(DoubleHelper.ConvertToString(resolvedX, format));
			builder.Append(DoubleHelper.PartSeparator);
			builder.Append(DoubleHelper.ConvertToString(resolvedY, format));
			return builder.ToString();
		}

		public static IList<IPart> GenerateParts(string format, CultureInfo culture) {
			format = DoubleHelper.GetResolvedFormat(format, culture);

			List<IPart> parts = new List<IPart>();
			parts.Add(new VectorXPart() { Format = format });
			parts.Add(new LiteralPart() { Text = DoubleHelper.PartSeparator });
			parts.Add(new VectorYPart() { Format = format });
			return new ReadOnlyCollection<IPart>(parts);
		}

		public static Vector IncrementX(Vector value, double delta, Vector? minimum, Vector? maximum, SpinWrapping spinWrapping, int? roundingDecimalPlace) {
			// The bounds copy the current Y, so the final Range leaves Y unchanged, and a missing
			// X bound becomes double's full range. IncrementY mirrors this for Y.
			Vector minValue = new Vector(((minimum != null) ? minimum.Value.X : Double.MinValue), value.Y);
			Vector maxValue = new Vector((maximum != null ? maximum.Value.X : Double.MaxValue), value.Y);

			try {
				value.X = DoubleHelper.Increment(value.X, delta, minValue.X, maxValue.X, spinWrapping, roundingDecimalPlace);
				value = VectorHelper.Range(value, minValue, maxValue, roundingDecimalPlace);
			}
			catch (ArgumentException) {
				// On ArgumentException, X jumps to its maximum for a positive delta and to its
				// minimum otherwise; Y keeps its original value.
				value = (delta > 0 ? maxValue : minValue);
			}
			return value;
		}

		public static Vector IncrementY(Vector value, double delta, Vector? minimum, Vector? maximum, SpinWrapping spinWrapping, int? roundingDecimalPlace) {
			Vector minValue = new Vector(value.X, ((minimum != null) ? minimum.Value.Y : Double.MinValue));
			Vector maxValue = new Vector(value.X, (maximum != null ? maximum.Value.Y : Double.MaxValue));

			try {
				value.Y = DoubleHelper.Increment(value.Y, delta, minValue.Y, maxValue.Y, spinWrapping, roundingDecimalPlace);
				value = VectorHelper.Range(value, minValue, maxValue, roundingDecimalPlace);
			}
			catch (ArgumentException) {
				value = (delta > 0 ? maxValue : minValue);
			}
			return value;
		}

		public static Vector Range(Vector value, Vector min, Vector max, int? roundingDecimalPlace) {
			// Clamps each coordinate independently through DoubleHelper.
			return new Vector(DoubleHelper.Range(value.X, min.X, max.X, roundingDecimalPlace), DoubleHelper.Range(value.Y, min.Y, max.Y, roundingDecimalPlace));
		}

		public static Vector Range(Vector value, Vector min, Vector max, int? roundingDecimalPlace, bool isNaNAllowed, bool isNegativeInfinityAllowed, bool isPositiveInfinityAllowed) {
			return new Vector(DoubleHelper.Range(value.X, min.X, max.X, roundingDecimalPlace, isNaNAllowed, isNegativeInfinityAllowed, isPositiveInfinityAllowed), DoubleHelper.Range(value.Y, min.Y, max.Y, roundingDecimalPlace, isNaNAllowed, isNegativeInfinityAllowed, isPositiveInfinityAllowed));
		}

		public static bool TryConvertFromString(string text, string format, out Vector? value) {
			value = null;
			if (string.IsNullOrEmpty(text))
				return true;

			// Parse simple x,y format
			string split = DoubleHelper.PartSeparator.Trim();
			// The separator is trimmed, and the lazy first group stops at its first occurrence;
			// with a comma separator, "1 , 2" gives "1" and "2".
			Regex regex = new Regex(String.Format(CultureInfo.InvariantCulture, @"^\s*(.*?)\s*{0}\s*(.*?)\s*$", split), RegexOptions.Singleline);

			Match match = regex.Match(text);
			// Text with a second separator, e.g. "1,2,3" with a comma, is not taken as a pair. A
			// coordinate that fails to parse becomes 0 and the call still succeeds, so "a,2" gives
			// (0,2).
			if (match.Success && !match.Groups[2].Value.Contains(split)) {
				double? x = null, y = null;
				DoubleHelper.TryConvertFromString(match.Groups[1].Value, format, out x);
				DoubleHelper.TryConvertFromString(match.Groups[2].Value, format, out y);
				value = new Vector(((x != null) ? x.Value : 0), ((y != null) ? y.Value : 0));
				return true;
			}

			// See if the whole string is just a number (and nothing else)
			int wholeIdx = text.IndexOf(split, StringComparison.OrdinalIgnoreCase);
			// This is reached when the x,y form did not match. A lone number fills both
			// coordinates, so "5" gives (5,5). Text that starts with the separator gives false.
			if (wholeIdx == -1) {
				// With no separator, the whole text is the number.
				wholeIdx = text.Length;
			}
			else if (!string.IsNullOrEmpty(text.Substring(wholeIdx + 1).Trim())) {
				wholeIdx = -1;
			}
			if (wholeIdx > 0) {
				double? x = null;
				DoubleHelper.TryConvertFromString(text.Substring(0, wholeIdx).Trim(), format, out x);
				// A lone value that does not parse as a double makes the call fail.
				if (x != null) {
					value = new Vector(x.Value, x.Value);
					return true;
				}
			}

			return false;
		}
	}
}

/*
 * Formats, parses, clamps and steps CornerRadius values corner by corner, always in the order
 * top-left, top-right, bottom-right, bottom-left. DoubleHelper handles each number and supplies
 * the separator. GenerateParts produces the same layout ConvertToString writes: four corner parts
 * with a separator literal between each pair. Each Increment method changes one corner, keeps it
 * at zero or above, then clamps with Range. TryConvertFromString accepts either four separated
 * numbers or one number for all corners.
 */
namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {
	using System.Globalization;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System;
	using System.Windows;

	internal static class CornerRadiusHelper {
		/// <summary>
		/// Per corner, the defaults are a range of 0 to 50, a small step of 1 and a large step of
		/// 5. DefaultMaxCornerRadiusDouble repeats the 50 as a plain double.
		/// </summary>
		public readonly static CornerRadius DefaultCornerRadius = new CornerRadius(0, 0, 0, 0);
		public readonly static CornerRadius DefaultLargeChangeCornerRadius = new CornerRadius(5, 5, 5, 5);
		public const string DefaultFormat = "G";
		public readonly static CornerRadius DefaultMaxCornerRadius = new CornerRadius(50, 50, 50, 50);
		public const double DefaultMaxCornerRadiusDouble = 50;
		public readonly static CornerRadius DefaultMinCornerRadius = new CornerRadius(0, 0, 0, 0);
		public readonly static CornerRadius DefaultSmallChangeCornerRadius = new CornerRadius(1, 1, 1, 1);

		public static string ConvertToString(CornerRadius? value, string format) {
			if (!value.HasValue)
				return null;

			double topLeft = value.Value.TopLeft;
			double topRight = value.Value.TopRight;
			double bottomRight = value.Value.BottomRight;
			double bottomLeft = value.Value.BottomLeft;

			// Only exactly "g" or "G" rounds each corner to four decimals first, so 1.234567
			// becomes 1.2346 before formatting, while "G4" or "F2" receive the raw values.
			if ((format == "g") || (format == "G")) {
				topLeft = Math.Round(topLeft, 4);
				topRight = Math.Round(topRight, 4);
				bottomRight = Math.Round(bottomRight, 4);
				bottomLeft = Math.Round(bottomLeft, 4);
			}
			StringBuilder sb = new StringBuilder();
			sb.Append(DoubleHelper.ConvertToString(topLeft, format));
			sb.Append(DoubleHelper.PartSeparator);
			sb.Append(DoubleHelper.ConvertToString(topRight, format));
			sb.Append(DoubleHelper.PartSeparator);
			sb.Append(DoubleHelper.ConvertToString(bottomRight, format));
			sb.Append(DoubleHelper.PartSeparator);
			sb.Append(DoubleHelper.ConvertToString(bottomLeft, format));
			return sb.ToString();
		}

		public static IList<IPart> GenerateParts(string format, CultureInfo culture) {
			format = DoubleHelper.GetResolvedFormat(format, culture);

			List<IPart> parts = new List<IPart>();
			parts.Add(new CornerRadiusTopLeftPart { Format = format });
			parts.Add(new LiteralPart { Text = DoubleHelper.PartSeparator });
			parts.Add(new CornerRadiusTopRightPart { Format = format });
			parts.Add(new LiteralPart { Text = DoubleHelper.PartSeparator });
			parts.Add(new CornerRadiusBottomRightPart { Format = format });
			parts.Add(new LiteralPart { Text = DoubleHelper.PartSeparator });
			parts.Add(new CornerRadiusBottomLeftPart { Format = format });

			return new ReadOnlyCollection<IPart>(parts);
		}

		/// <summary>
		/// min and max copy the current top-left, top-right and bottom-right values. Because of
		/// that, when Range clamps afterwards, only the bottom-left corner meets a bound that
		/// differs from its current value.
		/// </summary>
		public static CornerRadius IncrementBottomLeft(CornerRadius value, double delta, CornerRadius? minimum, CornerRadius? maximum, SpinWrapping spinWrapping, int? roundingDecimalPlace) {
			CornerRadius min = new CornerRadius(value.TopLeft, value.TopRight, value.BottomRight, minimum.HasValue ? minimum.Value.BottomLeft : double.MinValue);
			// With no minimum the lower bound is double.MinValue, as for the top corners, and the
			// outer Math.Max then keeps every result at zero or above.
			CornerRadius max = new CornerRadius(value.TopLeft, value.TopRight, value.BottomRight, maximum.HasValue ? maximum.Value.BottomLeft : double.MaxValue);

			try {
				value.BottomLeft = Math.Max((double)0, DoubleHelper.Increment(value.BottomLeft, delta, min.BottomLeft, max.BottomLeft, spinWrapping, roundingDecimalPlace));
				value = CornerRadiusHelper.Range(value, min, max, roundingDecimalPlace);
			}
			catch (ArgumentException) { value = delta > 0 ? max : min; }
			return value;
		}

		/// <summary>
		/// Same scheme as IncrementBottomLeft: top-left takes its bound from minimum and maximum,
		/// and the other three corners are copied from value.
		/// </summary>
		public static CornerRadius IncrementTopLeft(CornerRadius value, double delta, CornerRadius? minimum, CornerRadius? maximum, SpinWrapping spinWrapping, int? roundingDecimalPlace) {
			CornerRadius min = new CornerRadius(minimum.HasValue ? minimum.Value.TopLeft : double.MinValue, value.TopRight, value.BottomRight, value.BottomLeft);
			CornerRadius max = new CornerRadius(maximum.HasValue ? maximum.Value.TopLeft : double.MaxValue, value.TopRight, value.BottomRight, value.BottomLeft);

			try {
				value.TopLeft = Math.Max((double)0, DoubleHelper.Increment(value.TopLeft, delta, min.TopLeft, max.TopLeft, spinWrapping, roundingDecimalPlace));
				value = CornerRadiusHelper.Range(value, min, max, roundingDecimalPlace);
			}
			catch (ArgumentException) { value = delta > 0 ? max : min; }
			return value;
		}

		/// <summary>
		/// Same scheme for the bottom-right corner.
		/// </summary>
		public static CornerRadius IncrementBottomRight(CornerRadius value, double delta, CornerRadius? minimum, CornerRadius? maximum, SpinWrapping spinWrapping, int? roundingDecimalPlace) {
			CornerRadius min = new CornerRadius(value.TopLeft, value.TopRight, minimum.HasValue ? minimum.Value.BottomRight : double.MinValue, value.BottomLeft);
			CornerRadius max = new CornerRadius(value.TopLeft, value.TopRight, maximum.HasValue ? maximum.Value.BottomRight : double.MaxValue, value.BottomLeft);

			try {
				value.BottomRight = Math.Max((double)0, DoubleHelper.Increment(value.BottomRight, delta, min.BottomRight, max.BottomRight, spinWrapping, roundingDecimalPlace));
				value = CornerRadiusHelper.Range(value, min, max, roundingDecimalPlace);
			}
			catch (ArgumentException) { value = delta > 0 ? max : min; }
			return value;
		}

		/// <summary>
		/// Same scheme for the top-right corner.
		/// </summary>
		public static CornerRadius IncrementTopRight(CornerRadius value, double delta, CornerRadius? minimum, CornerRadius? maximum, SpinWrapping spinWrapping, int? roundingDecimalPlace) {
			CornerRadius min = new CornerRadius(value.TopLeft, minimum.HasValue ? minimum.Value.TopRight : double.MinValue, value.BottomRight, value.BottomLeft);
			CornerRadius max = new CornerRadius(value.TopLeft, maximum.HasValue ? maximum.Value.TopRight : double.MaxValue, value.BottomRight, value.BottomLeft);

			try {
				value.TopRight = Math.Max((double)0, DoubleHelper.Increment(value.TopRight, delta, min.TopRight, max.TopRight, spinWrapping, roundingDecimalPlace));
				value = CornerRadiusHelper.Range(value, min, max, roundingDecimalPlace);
			}
			catch (ArgumentException) { value = delta > 0 ? max : min; }
			return value;
		}

		/// <summary>
		/// Clamps each corner separately against the matching corner of min and max, so no corner's
		/// bound affects another.
		/// </summary>
		public static CornerRadius Range(CornerRadius value, CornerRadius min, CornerRadius max, int? roundingDecimalPlace) {
			return new CornerRadius(
				DoubleHelper.Range(value.TopLeft, min.TopLeft, max.TopLeft, roundingDecimalPlace),
				DoubleHelper.Range(value.TopRight, min.TopRight, max.TopRight, roundingDecimalPlace),
				DoubleHelper.Range(value.BottomRight, min.BottomRight, max.BottomRight, roundingDecimalPlace),
				DoubleHelper.Range(value.BottomLeft, min.BottomLeft, max.BottomLeft, roundingDecimalPlace));
		}

		/// <summary>
		/// Same per-corner clamp, also forwarding the NaN and infinity flags to DoubleHelper.Range
		/// for every corner.
		/// </summary>
		public static CornerRadius Range(CornerRadius value, CornerRadius min, CornerRadius max, int? roundingDecimalPlace, bool isNaNAllowed, bool isNegativeInfinityAllowed, bool isPositiveInfinityAllowed) {
			return new CornerRadius(
				DoubleHelper.Range(value.TopLeft, min.TopLeft, max.TopLeft, roundingDecimalPlace, isNaNAllowed, isNegativeInfinityAllowed, isPositiveInfinityAllowed),
				DoubleHelper.Range(value.TopRight, min.TopRight, max.TopRight, roundingDecimalPlace, isNaNAllowed, isNegativeInfinityAllowed, isPositiveInfinityAllowed),
				DoubleHelper.Range(value.BottomRight, min.BottomRight, max.BottomRight, roundingDecimalPlace, isNaNAllowed, isNegativeInfinityAllowed, isPositiveInfinityAllowed),
				DoubleHelper.Range(value.BottomLeft, min.BottomLeft, max.BottomLeft, roundingDecimalPlace, isNaNAllowed, isNegativeInfinityAllowed, isPositiveInfinityAllowed));
		}

		public static bool TryConvertFromString(string text, string format, out CornerRadius? value) {
			value = null;
			if (string.IsNullOrEmpty(text))
				return true;

			// The separator is trimmed so that the pattern and the single-value search match it
			// bare and tolerate any spacing around it.
			string sep = DoubleHelper.PartSeparator.Trim();
			// Four lazy groups split by three separators, with the surrounding whitespace left out
			// of each group; Singleline lets the groups span line breaks. With a comma separator,
			// " 1 , 2,3 ,4 " captures 1, 2, 3 and 4.
			Regex expression = new Regex(string.Format(CultureInfo.InvariantCulture, @"^\s*(.*?)\s*{0}\s*(.*?)\s*{0}\s*(.*?)\s*{0}\s*(.*?)\s*$", sep), RegexOptions.Singleline);
			Match match = expression.Match(text);
			if (match.Success) {
				double? top, right, bottom, left = null;
				// Each corner's success flag is ignored, and any corner whose value comes back
				// null is set to 0 instead of failing the parse.
				DoubleHelper.TryConvertFromString(match.Groups[1].Value, format, out top);
				DoubleHelper.TryConvertFromString(match.Groups[2].Value, format, out right);
				DoubleHelper.TryConvertFromString(match.Groups[3].Value, format, out bottom);
				DoubleHelper.TryConvertFromString(match.Groups[4].Value, format, out left);
				try {
					value = new CornerRadius(
						top.HasValue ? top.Value : 0,
						right.HasValue ? right.Value : 0,
						bottom.HasValue ? bottom.Value : 0,
						left.HasValue ? left.Value : 0
					);
				}
				catch (ArgumentException) { return false; }
				return true;
			}
			else {
				// Without a four-part match, this falls back to one uniform radius. Text without a
				// separator is used whole, and text whose separator is followed only by whitespace
				// uses what precedes it. Anything after the separator, or a separator at the
				// start, fails. With a comma separator, "5" and "5 ," give CornerRadius(5), while
				// "5,6" fails.
				int length = text.IndexOf(sep, StringComparison.OrdinalIgnoreCase);
				if (length == -1)
					length = text.Length;
				else if (!string.IsNullOrEmpty(text.Substring(length + 1).Trim()))
					length = -1;
				if (length > 0) {
					double? radius = null;
					string single = text.Substring(0, length).Trim();
					DoubleHelper.TryConvertFromString(single, format, out radius);
					// A null radius means the single value did not parse, and the method returns
					// false.
					if (radius != null) {
						try {
							value = new CornerRadius(radius.Value);
						}
						catch (ArgumentException) { return false; }
						return true;
					}
				}
			}
			return false;
		}
	}
}

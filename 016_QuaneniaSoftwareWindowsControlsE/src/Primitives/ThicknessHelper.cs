using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {

	/// <summary>
	/// Contains static methods that aid in the use of a <see cref="Thickness"/>.
	/// </summary>
	internal static class ThicknessHelper {

		#region Default Format

		/// <summary>
		/// The default format to use in the ToString method.
		/// </summary>
		public const string DefaultFormat = "G";

		#endregion

		#region DefaultLargeChangeThickness Field

		/// <summary>
		/// The default <see cref="Thickness"/> when pressing the PageUp and PageDown
		/// keys, or when clicking the up or down spin buttons.
		/// </summary>
		public static readonly Thickness DefaultLargeChangeThickness = new Thickness(5, 5, 5, 5);

		#endregion

		#region DefaultMaxThickness Field

		/// <summary>
		/// The default maximum <see cref="Thickness"/>.
		/// </summary>
		public static readonly Thickness DefaultMaxThickness = new Thickness(100, 100, 100, 100);

		#endregion

		#region DefaultMaxThicknessDouble Field

		/// <summary>
		/// The default maximum <see cref="double"/> when putting a max <see cref="Thickness"/> value into a <see cref="TypeConverter"/>.
		/// </summary>
		public const double DefaultMaxThicknessDouble = 100.0;

		#endregion

		#region DefaultMinThickness Field

		/// <summary>
		/// The default minimum <see cref="Thickness"/>.
		/// </summary>
		public static readonly Thickness DefaultMinThickness = new Thickness(0, 0, 0, 0);

		#endregion

		#region DefaultSmallChangeThickness Field

		/// <summary>
		/// The default <see cref="Thickness"/> when pressing the Up and Down 
		/// keys, or when clicking the up or down spin buttons.
		/// </summary>
		public static readonly Thickness DefaultSmallChangeThickness = new Thickness(1, 1, 1, 1);

		#endregion

		#region DefaultThickness Field

		/// <summary>
		/// The default <see cref="Thickness"/> instance value.
		/// </summary>
		public static readonly Thickness DefaultThickness = new Thickness(0, 0, 0, 0);

		#endregion
	
		#region ConvertToString Method

		/// <summary>
		/// Returns the <see cref="Thickness"/> converted to a <see cref="string"/>.
		/// </summary>
		/// <param name="value">The <see cref="Thickness"/>.</param>
		/// <param name="format">The string formatting definition that indicates how the value is converted.  Specify a null string reference to yield the default format of "G".</param>
		/// <returns>
		/// The <see cref="Thickness"/> converted to a <see cref="string"/>, or <c>null</c> if the <paramref name="value"/> is <c>null</c>.
		/// </returns>
		public static string ConvertToString(Thickness? value, string format) {
			// A null Thickness gives a null string rather than an empty one.
			if (value == null) return null;

			double left = value.Value.Left;
			double top = value.Value.Top;
			double right = value.Value.Right;
			double bottom = value.Value.Bottom;

			// Rounding to four places happens only when the format is exactly "g" or "G". For
			// example, 1.234567 is written as 1.2346, while other formats receive the unrounded
			// value.
			if ((format == "g") || (format == "G")) {
				left = Math.Round(left, 4);
				top = Math.Round(top, 4);
				right = Math.Round(right, 4);
				bottom = Math.Round(bottom, 4);
			}

			// The order is left, top, right, bottom, and it must match the part order in
			// GenerateParts and the field order that TryConvertFromString reads back.
			StringBuilder builder = new StringBuilder();
			builder.Append(DoubleHelper.ConvertToString(left, format));
			builder.Append(DoubleHelper.PartSeparator);
			builder.Append(DoubleHelper.ConvertToString(top, format));
			builder.Append(DoubleHelper.PartSeparator);
			builder.Append(DoubleHelper.ConvertToString(right, format));
			builder.Append(DoubleHelper.PartSeparator);
			builder.Append(DoubleHelper.ConvertToString(bottom, format));

			return builder.ToString();
		}

		#endregion

		#region GenerateParts Method

		/// <summary>
		/// Returns a list of generated parts.
		/// </summary>
		/// <param name="format">The string formatting definition that indicates how the value is converted.  Specify a null or empty string  to yield the default display format of "G".</param>
		/// <param name="culture">The <see cref="CultureInfo"/> to use in resolving the <paramref name="format"/> or <c>null</c> to use the thread's current culture.</param>
		/// <returns>A list of generated parts.</returns>
		public static IList<IPart> GenerateParts(string format, CultureInfo culture) {
			// The format is resolved once, so all four sides display with the same format.
			format = DoubleHelper.GetResolvedFormat(format, culture);

			// The result alternates sides with literal separators: left, separator, top,
			// separator, right, separator, bottom. That is seven parts in the same order as
			// ConvertToString.
			List<IPart> parts = new List<IPart>();
			ThicknessLeftPart leftPart = new ThicknessLeftPart();
			leftPart.Format = format;
			parts.Add(leftPart);
			LiteralPart literalPart = new LiteralPart();
			literalPart.Text = DoubleHelper.PartSeparator;
			parts.Add(literalPart);
			ThicknessTopPart topPart = new ThicknessTopPart();
			topPart.Format = format;
			parts.Add(topPart);
			literalPart = new LiteralPart();
			literalPart.Text = DoubleHelper.PartSeparator;
			parts.Add(literalPart);
			ThicknessRightPart rightPart = new ThicknessRightPart();
			rightPart.Format = format;
			parts.Add(rightPart);
			literalPart = new LiteralPart();
			literalPart.Text = DoubleHelper.PartSeparator;
			parts.Add(literalPart);
			ThicknessBottomPart bottomPart = new ThicknessBottomPart();
			bottomPart.Format = format;
			parts.Add(bottomPart);

			// The list is wrapped as read-only, so callers cannot add, remove or reorder parts.
			return new ReadOnlyCollection<IPart>(parts);
		}

		#endregion

		#region IncrementBottom Method

		/// <summary>
		/// Adds an increment value to the current <see cref="Thickness"/>.
		/// </summary>
		/// <param name="value">The <see cref="Thickness"/> to which to add the increment value.</param>
		/// <param name="delta">
		/// The increment value to add. If negative, the value of the <paramref name="value"/> parameter is decremented rather than incremented.
		/// </param>
		/// <param name="minimum">The minimum <see cref="Thickness"/> value that <paramref name="delta"/> is added to or subtracted from when wrapping is enabled.</param>
		/// <param name="maximum">The maximum <see cref="Thickness"/> value that <paramref name="delta"/> is added to or subtracted from when wrapping is enabled.</param>
		/// <param name="spinWrapping">Indicates how to wrap a number that is outside of the range defined by the <paramref name="minimum"/> and <paramref name="maximum"/> values.</param>
		/// <param name="roundingDecimalPlace">
		/// The number of decimal places to which all calculations are rounded; or <c>null</c> to indicate no rounding will occur.
		/// </param>
		/// <returns>
		/// The <see cref="Thickness"/> that results from adding the value of the <paramref name="delta"/> parameter to the <paramref name="value"/> parameter.
		/// </returns>
		public static Thickness IncrementBottom(
			Thickness value,
			double delta,
			Thickness? minimum,
			Thickness? maximum,
			SpinWrapping spinWrapping,
			int? roundingDecimalPlace) {
			// Get the minimum and maximum for just this property
			Thickness min = new Thickness(
				value.Left,
				value.Top,
				value.Right,
				minimum.HasValue ? minimum.Value.Bottom : double.MinValue);
			// The other three sides of both bounds are copied from the value itself, so the Range
			// call below cannot change them and only this side is constrained. When no maximum is
			// given, this side has no upper limit beyond double.MaxValue.
			Thickness max = new Thickness(
				value.Left,
				value.Top,
				value.Right,
				maximum.HasValue ? maximum.Value.Bottom : double.MaxValue);
			// The stepped side is clamped at 0 after DoubleHelper.Increment runs, so wrapping
			// happens first and the result is then raised to 0 if negative. Range then reapplies
			// the bounds with the same rounding.
			try {
				// Guard against negative values
				value.Bottom = Math.Max(0, DoubleHelper.Increment(value.Bottom, delta, min.Bottom, max.Bottom, spinWrapping, roundingDecimalPlace));

				// Range off the value
				value = ThicknessHelper.Range(value, min, max, roundingDecimalPlace);
			}
			catch (ArgumentException) {
				// On an ArgumentException the whole result becomes the bound Thickness, whose
				// other sides equal the input's, so only the stepped side jumps to its limit. A
				// delta of zero or less selects the minimum.
				value = delta > 0 ? max : min;
			}

			return value;
		}

		#endregion

		#region IncrementLeft Method

		/// <summary>
		/// Adds an increment value to the current <see cref="Thickness"/>.
		/// </summary>
		/// <param name="value">The <see cref="Thickness"/> to which to add the increment value.</param>
		/// <param name="delta">
		/// The increment value to add. If negative, the value of the <paramref name="value"/> parameter is decremented rather than incremented.
		/// </param>
		/// <param name="minimum">The minimum <see cref="Thickness"/> value that <paramref name="delta"/> is added to or subtracted from when wrapping is enabled.</param>
		/// <param name="maximum">The maximum <see cref="Thickness"/> value that <paramref name="delta"/> is added to or subtracted from when wrapping is enabled.</param>
		/// <param name="spinWrapping">Indicates how to wrap a number that is outside of the range defined by the <paramref name="minimum"/> and <paramref name="maximum"/> values.</param>
		/// <param name="roundingDecimalPlace">
		/// The number of decimal places to which all calculations are rounded; or <c>null</c> to indicate no rounding will occur.
		/// </param>
		/// <returns>
		/// The <see cref="Thickness"/> that results from adding the value of the <paramref name="delta"/> parameter to the <paramref name="value"/> parameter.
		/// </returns>
		public static Thickness IncrementLeft(
			Thickness value,
			double delta,
			Thickness? minimum,
			Thickness? maximum,
			SpinWrapping spinWrapping,
			int? roundingDecimalPlace) {
			// Get the minimum and maximum for just this property
			Thickness min = new Thickness(
				minimum.HasValue ? minimum.Value.Left : double.MinValue,
				value.Top,
				value.Right,
				value.Bottom);
			// As for every side, the default lower bound for Left is double.MinValue. The
			// Math.Max(0, ...) below still keeps the result from going negative.
			Thickness max = new Thickness(
				maximum.HasValue ? maximum.Value.Left : double.MaxValue,
				value.Top,
				value.Right,
				value.Bottom);
			try {
				// Guard against negative values
				value.Left = Math.Max(0, DoubleHelper.Increment(value.Left, delta, min.Left, max.Left, spinWrapping, roundingDecimalPlace));

				// Range off the value
				value = ThicknessHelper.Range(value, min, max, roundingDecimalPlace);
			}
			catch (ArgumentException) {
				// Falls back to the bound on this side only; see the notes in IncrementBottom.
				value = delta > 0 ? max : min;
			}

			return value;
		}

		#endregion

		#region IncrementRight Method

		/// <summary>
		/// Adds an increment value to the current <see cref="Thickness"/>.
		/// </summary>
		/// <param name="value">The <see cref="Thickness"/> to which to add the increment value.</param>
		/// <param name="delta">
		/// The increment value to add. If negative, the value of the <paramref name="value"/> parameter is decremented rather than incremented.
		/// </param>
		/// <param name="minimum">The minimum <see cref="Thickness"/> value that <paramref name="delta"/> is added to or subtracted from when wrapping is enabled.</param>
		/// <param name="maximum">The maximum <see cref="Thickness"/> value that <paramref name="delta"/> is added to or subtracted from when wrapping is enabled.</param>
		/// <param name="spinWrapping">Indicates how to wrap a number that is outside of the range defined by the <paramref name="minimum"/> and <paramref name="maximum"/> values.</param>
		/// <param name="roundingDecimalPlace">
		/// The number of decimal places to which all calculations are rounded; or <c>null</c> to indicate no rounding will occur.
		/// </param>
		/// <returns>
		/// The <see cref="Thickness"/> that results from adding the value of the <paramref name="delta"/> parameter to the <paramref name="value"/> parameter.
		/// </returns>
		public static Thickness IncrementRight(
			Thickness value,
			double delta,
			Thickness? minimum,
			Thickness? maximum,
			SpinWrapping spinWrapping,
			int? roundingDecimalPlace) {
			// Get the minimum and maximum for just this property
			Thickness min = new Thickness(
				value.Left,
				value.Top,
				minimum.HasValue ? minimum.Value.Right : double.MinValue,
				value.Bottom);
			// When no minimum is given, the lower bound for Right is double.MinValue, as for Left.
			Thickness max = new Thickness(
				value.Left,
				value.Top,
				maximum.HasValue ? maximum.Value.Right : double.MaxValue,
				value.Bottom);
			try {
				// Guard against negative values
				value.Right = Math.Max(0, DoubleHelper.Increment(value.Right, delta, min.Right, max.Right, spinWrapping, roundingDecimalPlace));

				// Range off the value
				value = ThicknessHelper.Range(value, min, max, roundingDecimalPlace);
			}
			catch (ArgumentException) {
				// Falls back to the bound on this side only; see the notes in IncrementBottom.
				value = delta > 0 ? max : min;
			}

			return value;
		}

		#endregion

		#region IncrementTop Method

		/// <summary>
		/// Adds an increment value to the current <see cref="Thickness"/>.
		/// </summary>
		/// <param name="value">The <see cref="Thickness"/> to which to add the increment value.</param>
		/// <param name="delta">
		/// The increment value to add. If negative, the value of the <paramref name="value"/> parameter is decremented rather than incremented.
		/// </param>
		/// <param name="minimum">The minimum <see cref="Thickness"/> value that <paramref name="delta"/> is added to or subtracted from when wrapping is enabled.</param>
		/// <param name="maximum">The maximum <see cref="Thickness"/> value that <paramref name="delta"/> is added to or subtracted from when wrapping is enabled.</param>
		/// <param name="spinWrapping">Indicates how to wrap a number that is outside of the range defined by the <paramref name="minimum"/> and <paramref name="maximum"/> values.</param>
		/// <param name="roundingDecimalPlace">
		/// The number of decimal places to which all calculations are rounded; or <c>null</c> to indicate no rounding will occur.
		/// </param>
		/// <returns>
		/// The <see cref="Thickness"/> that results from adding the value of the <paramref name="delta"/> parameter to the <paramref name="value"/> parameter.
		/// </returns>
		public static Thickness IncrementTop(
			Thickness value,
			double delta,
			Thickness? minimum,
			Thickness? maximum,
			SpinWrapping spinWrapping,
			int? roundingDecimalPlace) {
			// Get the minimum and maximum for just this property
			Thickness min = new Thickness(
				value.Left,
				minimum.HasValue ? minimum.Value.Top : double.MinValue,
				value.Right,
				value.Bottom);
			// The default lower bound for Top is double.MinValue, as for Left; the Math.Max(0,
			// ...) below still keeps the result from going negative.
			Thickness max = new Thickness(
				value.Left,
				maximum.HasValue ? maximum.Value.Top : double.MaxValue,
				value.Right,
				value.Bottom);
			try {
				// Guard against negative values
				value.Top = Math.Max(0, DoubleHelper.Increment(value.Top, delta, min.Top, max.Top, spinWrapping, roundingDecimalPlace));

				// Range off the value
				value = ThicknessHelper.Range(value, min, max, roundingDecimalPlace);
			}
			catch (ArgumentException) {
				// Falls back to the bound on this side only; see the notes in IncrementBottom.
				value = delta > 0 ? max : min;
			}

			return value;
		}

		#endregion

		#region Range Method

		/// <summary>
		/// Returns a <see cref="Thickness"/> value that is constrained by the <paramref name="min"/> and <paramref name="max"/> parameters.
		/// </summary>
		/// <param name="value">The <see cref="Thickness"/> to constrain.</param>
		/// <param name="min">The minimum value.</param>
		/// <param name="max">The maximum value.</param>
		/// <param name="roundingDecimalPlace">
		/// The number of decimal places to which all calculations are rounded; or <c>null</c> to indicate no rounding will occur.
		/// </param>
		public static Thickness Range(Thickness value, Thickness min, Thickness max, int? roundingDecimalPlace) {
			// Each side is constrained on its own against the matching side of min and max, so a
			// bound on one side never affects another.
			return new Thickness(
				DoubleHelper.Range(value.Left, min.Left, max.Left, roundingDecimalPlace),
				DoubleHelper.Range(value.Top, min.Top, max.Top, roundingDecimalPlace),
				DoubleHelper.Range(value.Right, min.Right, max.Right, roundingDecimalPlace),
				DoubleHelper.Range(value.Bottom, min.Bottom, max.Bottom, roundingDecimalPlace)
			);
		}

		/// <summary>
		/// Returns a <see cref="Thickness"/> value that is constrained by the <paramref name="min"/> and <paramref name="max"/> parameters.
		/// </summary>
		/// <param name="value">The <see cref="Thickness"/> to constrain.</param>
		/// <param name="min">The minimum value.</param>
		/// <param name="max">The maximum value.</param>
		/// <param name="roundingDecimalPlace">
		/// The number of decimal places to which all calculations are rounded; or <c>null</c> to indicate no rounding will occur.
		/// </param>
		/// <param name="isNaNAllowed">
		/// Indicates whether to indicate a failure if the <paramref name="value"/> parameter is <c>NaN</c> and <c>NaN</c> is not within the range.
		/// </param>
		/// <param name="isNegativeInfinityAllowed">
		/// Indicates whether to indicate a failure if the <paramref name="value"/> parameter is <c>NegativeInfinity</c> and infinity is not within the range.
		/// </param>
		/// <param name="isPositiveInfinityAllowed">
		/// Indicates whether to indicate a failure if the <paramref name="value"/> parameter is <c>PositiveInfinity</c> and infinity is not within the range.
		/// </param>
		public static Thickness Range(
			Thickness value,
			Thickness min,
			Thickness max,
			int? roundingDecimalPlace,
			bool isNaNAllowed,
			bool isNegativeInfinityAllowed,
			bool isPositiveInfinityAllowed) {
			// Each side is constrained independently, and the same NaN and infinity rules apply to
			// all four sides.
			return new Thickness(
				DoubleHelper.Range(value.Left, min.Left, max.Left, roundingDecimalPlace, isNaNAllowed, isNegativeInfinityAllowed, isPositiveInfinityAllowed),
				DoubleHelper.Range(value.Top, min.Top, max.Top, roundingDecimalPlace, isNaNAllowed, isNegativeInfinityAllowed, isPositiveInfinityAllowed),
				DoubleHelper.Range(value.Right, min.Right, max.Right, roundingDecimalPlace, isNaNAllowed, isNegativeInfinityAllowed, isPositiveInfinityAllowed),
				DoubleHelper.Range(value.Bottom, min.Bottom, max.Bottom, roundingDecimalPlace, isNaNAllowed, isNegativeInfinityAllowed, isPositiveInfinityAllowed)
			);
		}

		#endregion

		#region TryConvertFromString Method

		/// <summary>
		/// Attempts to convert a <see cref="string"/> to the equivalent <see cref="Thickness"/>.
		/// </summary>
		/// <param name="text">The string to convert.</param>
		/// <param name="format">The string formatting definition that indicates how the value is converted.  Specify a null string reference to yield the default format of "G".</param>
		/// <param name="value">When the method returns, contains the equivalent <see cref="Thickness"/> or <c>null</c>.</param>
		/// <returns><c>true</c> if the conversion succeeds; otherwise <c>false</c>.</returns>
		public static bool TryConvertFromString(string text, string format, out Thickness? value) {
			// Null and empty text count as a successful conversion to a null Thickness, so callers
			// must handle a true result with no value.
			value = null;

			// See if we received a null or empty string
			if (string.IsNullOrEmpty(text)) return true;

			// The separator is trimmed because the patterns below supply their own \s* around it,
			// so surrounding spaces in the separator are matched either way. All three forms below
			// use this same trimmed separator.
			string splitter = DoubleHelper.PartSeparator.Trim();

			// Match 4 parts separated by comma (e.g., "1,2,3,4")
			Regex regex = new Regex(
				string.Format(
					CultureInfo.InvariantCulture,
					@"^\s*(.*?)\s*{0}\s*(.*?)\s*{0}\s*(.*?)\s*{0}\s*(.*?)\s*$",
					splitter
				),
				RegexOptions.Singleline
			);
			Match match = regex.Match(text);
			if (match.Success) {
				double? left = null;
				double? top = null;
				double? right = null;
				double? bottom = null;

				// Any field that fails to parse stays null and becomes 0 below, so "1,x,3,4" still
				// succeeds as (1, 0, 3, 4). Only the single-part form requires its number to
				// parse.
				DoubleHelper.TryConvertFromString(match.Groups[1].Value, format, out left);
				DoubleHelper.TryConvertFromString(match.Groups[2].Value, format, out top);
				DoubleHelper.TryConvertFromString(match.Groups[3].Value, format, out right);
				DoubleHelper.TryConvertFromString(match.Groups[4].Value, format, out bottom);

				try {
					// Missing fields default to 0 on each side.
					value = new Thickness(left.HasValue ? left.Value : 0, top.HasValue ? top.Value : 0, right.HasValue ? right.Value : 0, bottom.HasValue ? bottom.Value : 0);
					return true;
				}
				catch (ArgumentException) {
					return false;
				}
			}

			// Match 2 parts separated by comma (e.g., "1,2")
			regex = new Regex(
				string.Format(
					CultureInfo.InvariantCulture,
					@"^\s*(.*?)\s*{0}\s*(.*?){0}?\s*$",
					splitter
				),
				RegexOptions.Singleline
			);
			match = regex.Match(text);
			if (match.Success && !match.Groups[2].Value.Contains(splitter)) {
				double? horizontal = null;
				double? vertical = null;

				DoubleHelper.TryConvertFromString(match.Groups[1].Value, format, out horizontal);
				DoubleHelper.TryConvertFromString(match.Groups[2].Value, format, out vertical);

				try {
					// The first value is used for left and right and the second for top and
					// bottom, so "1,2" becomes (1, 2, 1, 2).
					value = new Thickness(
						horizontal.HasValue ? horizontal.Value : 0,
						vertical.HasValue ? vertical.Value : 0,
						horizontal.HasValue ? horizontal.Value : 0,
						vertical.HasValue ? vertical.Value : 0
					);
					return true;
				}
				catch (ArgumentException) {
					return false;
				}
			}

			// Match a single part (e.g., "1")
			int commaPos = text.IndexOf(splitter, StringComparison.OrdinalIgnoreCase);
			if (commaPos == -1)
				commaPos = text.Length;
			else if (!string.IsNullOrEmpty(text.Substring(commaPos + 1).Trim()))
				commaPos = -1;
			// A value of 0 means the text starts with the separator, so there is no number before
			// it, and the text is rejected like the -1 case.
			if (commaPos > 0) {
				double? all = null;
				// Here an unparsable number leads to false, unlike the multi-part forms, which
				// fall back to 0.
				DoubleHelper.TryConvertFromString(text.Substring(0, commaPos).Trim(), format, out all);
				if (all.HasValue) {
					try {
						value = new Thickness(all.Value);
						return true;
					}
					catch (ArgumentException) {
						return false;
					}
				}
			}

			// Return false since we couldn't parse the text
			return false;
		}

		#endregion

	}
}

/*
 * Converts colors to and from web-color text through UIColor, lists the editable parts, and steps
 * single channels. GenerateParts always starts with a "#" literal and inserts an alpha part before
 * red, green and blue only when alpha is enabled. Each Increment method runs one channel through
 * Int32Helper.Increment over 0 to 255 and rebuilds the color with the other three channels
 * unchanged.
 */
namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {
	using QuaneniaSoftware.Windows.Media;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics.CodeAnalysis;
	using System;
	using System.Windows.Media;

	/// <summary>
	/// Provides utility methods for dealing with <see cref="Color"/> values.
	/// </summary>
	internal static class ColorHelper {
		public readonly static Color DefaultColor = Colors.Red;

		public static string ConvertToString(Color? value, bool isAlphaEnabled) {
			if (!value.HasValue)
				return null;
			return UIColor.FromColor(value.Value).ToWebColor(isAlphaEnabled);
		}

		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "QuaneniaSoftware.Windows.Controls.Editors.Primitives.LiteralPart.set_Text(System.String)")]
		public static IList<IPart> GenerateParts(bool isAlphaEnabled) {
			List<IPart> parts = new List<IPart> {
				new LiteralPart { Text = "#" }
			};
			if (isAlphaEnabled)
				parts.Add(new ColorAlphaPart());
			parts.Add(new ColorRedPart());
			parts.Add(new ColorGreenPart());
			parts.Add(new ColorBluePart());
			return new ReadOnlyCollection<IPart>(parts);
		}

		/// <summary>
		/// The byte channel widens to int for Int32Helper and the result narrows back to a byte. On
		/// OverflowException the channel is pinned to 255 for a positive delta and to 0 otherwise,
		/// as in the other three channel methods.
		/// </summary>
		public static Color IncrementAlpha(Color value, int delta, SpinWrapping spinWrapping) {
			const byte min = 0;
			const byte max = 255;

			try {
				value = Color.FromArgb((byte)Int32Helper.Increment(value.A, delta, (int)min, (int)max, spinWrapping), value.R, value.G, value.B);
			}
			catch (OverflowException) { value = Color.FromArgb(delta > 0 ? max : min, value.R, value.G, value.B); }
			return value;
		}

		public static Color IncrementBlue(Color value, int delta, SpinWrapping spinWrapping) {
			const byte min = 0;
			const byte max = 255;

			try {
				byte blue = (byte)Int32Helper.Increment(value.B, delta, (int)min, (int)max, spinWrapping);
				value = Color.FromArgb(value.A, value.R, value.G, blue);
			}
			catch (OverflowException) { value = Color.FromArgb(value.A, value.R, value.G, delta > 0 ? max : min); }
			return value;
		}

		public static Color IncrementGreen(Color value, int delta, SpinWrapping spinWrapping) {
			const byte min = 0;
			const byte max = 255;

			try {
				byte green = (byte)Int32Helper.Increment(value.G, delta, (int)min, (int)max, spinWrapping);
				value = Color.FromArgb(value.A, value.R, green, value.B);
			}
			catch (OverflowException) { value = Color.FromArgb(value.A, value.R, delta > 0 ? max : min, value.B); }
			return value;
		}

		public static Color IncrementRed(Color value, int delta, SpinWrapping spinWrapping) {
			const byte min = 0;
			const byte max = 255;

			try {
				byte red = (byte)Int32Helper.Increment(value.R, delta, (int)min, (int)max, spinWrapping);
				value = Color.FromArgb(value.A, red, value.G, value.B);
			}
			catch (OverflowException) { value = Color.FromArgb(value.A, delta > 0 ? max : min, value.G, value.B); }
			return value;
		}

		public static bool TryConvertFromString(string text, bool isAlphaEnabled, out Color? value) {
			value = null;

			// Null or empty text is accepted and means no color.
			if (string.IsNullOrEmpty(text))
				return true;

			try {
				UIColor color;
				if (!UIColor.TryFromWebColor(text, out color))
					return false;

				// Without alpha, any parsed translucency is dropped, so an alpha of 128 becomes
				// 255.
				if (!isAlphaEnabled && (color.A < 255))
					color.A = 255;

				value = color.ToColor();
			}
			catch (ArgumentException) { return false; }
			return true;
		}
	}
}

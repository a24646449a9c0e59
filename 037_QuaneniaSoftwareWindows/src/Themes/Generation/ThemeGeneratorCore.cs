using System;
using System.Windows;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Primitives;

namespace QuaneniaSoftware.Windows.Themes.Generation {
	/// <summary>
	/// Provides an ability to generate the core themes.
	/// </summary>
	internal partial class ThemeGenerator {
		#region Private Methods

		private static Color Grayscale(ThemeGeneratorData data, ColorBaseKind baseKind, ColorModifiers modifiers = ColorModifiers.None) => 
			GrayscaleCore(data, baseKind, ColorLocation.Background, modifiers).Color;

		private static IColorRampShade GrayscaleCore(ThemeGeneratorData data, ColorBaseKind baseKind, ColorLocation location, ColorModifiers modifiers = ColorModifiers.None) {
			ShadeName fromShade = GetShadeNameForColorBase(data, baseKind, location, true);
			var shadeNumberDelta = 0; // Valid shade numbers are from 0 to 1000 (100 per unit)

			var isDarkest = false; 
			if ((modifiers & ColorModifiers.ShadeMax) == ColorModifiers.ShadeMax) {
				// Ignore other modifiers
				isDarkest = true; 
				fromShade = ShadeName.Darkest; 
			}
			else if ((modifiers & ColorModifiers.ShadeStepMask) != 0)
				// Add the delta
				// 00001111 determines which value is added (0 - 15)
				// We also multiple the value by -100 to signify going darker (lower) on the shade ramp
				shadeNumberDelta += ((int)modifiers & 15) * -100; 

			if ((modifiers & ColorModifiers.ShadeHalfStep) == ColorModifiers.ShadeHalfStep)
				shadeNumberDelta -= 50;

			// Applied after the half step so a tint also lightens by the extra 50.
			if ((modifiers & ColorModifiers.Tint) == ColorModifiers.Tint)
				shadeNumberDelta *= -1; // Negate the delta, which will tint it lighter instead of darker

			// Light themes never invert unless Invert is set; on dark themes Invert cancels the
			// inversion.
			var noDarkInversion = (modifiers & ColorModifiers.NoDarkInversion) == ColorModifiers.NoDarkInversion || !data.Definition.IsDarkTheme;
			if ((modifiers & ColorModifiers.Invert) == ColorModifiers.Invert)
				noDarkInversion = !noDarkInversion;

			// The gray picked is the opposite of what'd normally be selected (hence the logic below)
			var ramp = noDarkInversion ?
				(isDarkest ? data.Palette.Gray : data.Palette.Silver) : // Non-dark
				(isDarkest ? data.Palette.Silver : data.Palette.Gray);  // Dark

			// Shade moves the opposite way in regards to dark themes
			var shadeNumber = noDarkInversion ? ((int)fromShade - shadeNumberDelta) : (1000 - (int)fromShade + shadeNumberDelta);

			if (noDarkInversion) {
				// Ensure we don't exceed the shade number, where we should invert to the other color
				if (shadeNumber > 900 && ramp == data.Palette.Silver) {
					ramp = data.Palette.Gray;
					shadeNumber -= 900;
				}
			}
			else {
				if (shadeNumber > 900 && ramp == data.Palette.Gray) {
					if (data.UseInvertedBorders) {
						// We force border lightness to only go down to Darker, which will be a tint we can work with
						var blackBrightness = data.Palette.Gray[ShadeName.Black].Brightness;
						var darkestBrightness = data.Palette.Gray[ShadeName.Darkest].Brightness;
						// Darkest-minus-Black brightness gap; when it is 0.01 or less the scaling
						// is skipped and the shade past 900 is left for CoerceShadeNumber.
						var cacheDeltaBrightness = darkestBrightness - blackBrightness;
						if (cacheDeltaBrightness > 0.01) { // Must be at least a little bit
							var normalizedShadeNumberDelta = (shadeNumber - 900) / 100d;
							// Scales how far past 900 the shade went by the Darker-to-Darkest
							// brightness gap relative to the Darkest-to-Black gap, e.g. 0.1 * 0.5
							// / 0.2 * 100 = 25, halved to 12, giving shade 912.
							var totalDelta = (int)(((data.Palette.Gray[ShadeName.Darker].Brightness - darkestBrightness) * normalizedShadeNumberDelta) / cacheDeltaBrightness * 100d);
							totalDelta /= 2;
							// Clamped so the result stays between 900 and 1000 regardless of the
							// brightness ratio.
							shadeNumber = 900 + Math.Max(0, Math.Min(100, totalDelta));
						}
					}
				}

				// Below 100 on the Gray ramp wraps onto Silver by adding 900, so 50 becomes 950.
				if (shadeNumber < 100 && ramp == data.Palette.Gray) {
					ramp = data.Palette.Silver;
					shadeNumber += 900;
				}
			}

			// Applied last so every earlier wrap or scaling still lands on a shade the ramp
			// accepts.
			shadeNumber = ColorRampShade.CoerceShadeNumber(shadeNumber);
			return ramp.GetShade(shadeNumber);
		}

		/// <summary>
		/// Replaces the alpha while keeping the RGB channels.
		/// </summary>
		private static Color Opacity(Color color, byte a) => Color.FromArgb(a, color.R, color.G, color.B);

		private static void AddBooleanResource(ThemeGeneratorData data, ResourceKey key, bool value) => AddResourceCore(data, key, value);

		private static void AddBrushResource(ThemeGeneratorData data, ResourceKey key, Color color) {
			// Reuse cached brushes if possible (useful when setting a local value, since it won't reevaluate local styles)
			if (!data.ColorToBrushCache.TryGetValue(color, out Brush brush)) {
				brush = new SolidColorBrush(color);
				data.ColorToBrushCache[color] = brush;
			}
			AddBrushResource(data, key, brush);
		}

		private static void AddBrushResource(ThemeGeneratorData data, ResourceKey key, GradientKind kind, GradientUsageKind usageKind, Color sourceColor) {
			var lowerGradientDelta = 0;
			var upperGradientDelta = 0;
			switch (kind) {
				case GradientKind.Low:
					lowerGradientDelta -= 25;
					upperGradientDelta += 25;
					break;
				case GradientKind.Mid:
					lowerGradientDelta -= 50;
					upperGradientDelta += 50;
					break;
				case GradientKind.High:
					lowerGradientDelta -= 100;
					upperGradientDelta += 100;
					break;
			}
			switch (usageKind) {
				case GradientUsageKind.Checked:
					var originalLowerGradientDelta = lowerGradientDelta;
					// Checked reverses the gradient direction at half strength, e.g. Mid gives
					// -50/+50 and becomes +25/-25.
					lowerGradientDelta = upperGradientDelta / 2;
					upperGradientDelta = originalLowerGradientDelta / 2;
					break;
				case GradientUsageKind.Disabled:
					// Integer division truncates, so Low's 25 becomes 8 for disabled.
					lowerGradientDelta /= 3;
					upperGradientDelta /= 3;
					break;
				case GradientUsageKind.Pressed:
					// Pressed keeps only a one-sided gradient, e.g. High gives +100 to 0.
					lowerGradientDelta = upperGradientDelta;
					upperGradientDelta = 0;
					break;
			}

			// Unknown gradient kinds leave both deltas at zero and fall through to a solid brush.
			if (lowerGradientDelta != 0 || upperGradientDelta != 0) {
				GetSurroundingColors(data, sourceColor, lowerGradientDelta, upperGradientDelta, out Color startColor, out Color endColor);
				// When both surrounding colors match, a gradient would look solid, so the cached
				// solid brush is used instead.
				if (startColor != endColor) {
					var brush = new LinearGradientBrush {
						StartPoint = new Point(0d, 0d),
						EndPoint = new Point(0d, 1d)
					};
					brush.GradientStops.Add(new GradientStop(startColor, 0d));
					brush.GradientStops.Add(new GradientStop(endColor, 1d));
					AddBrushResource(data, key, brush);
					return;
				}
			}

			AddBrushResource(data, key, sourceColor);
		}

		private static void AddBrushResource(ThemeGeneratorData data, ResourceKey key, Brush brush) {
			// Frozen brushes can be shared across threads and cannot be changed after being placed
			// in the shared dictionary.
			if (brush.CanFreeze)
				brush.Freeze();
			AddResourceCore(data, key, brush);
		}

		private static void AddBulletChromeRelativeSizeResource(ThemeGeneratorData data, ResourceKey key, BulletChromeRelativeSize relativeSize) => AddResourceCore(data, key, relativeSize);

		private static void AddCornerRadiusResource(ThemeGeneratorData data, ResourceKey key, CornerRadius cornerRadius) => AddResourceCore(data, key, cornerRadius);

		private static void AddDoubleResource(ThemeGeneratorData data, ResourceKey key, double value) => AddResourceCore(data, key, value);

		private static void AddFontFamilyResource(ThemeGeneratorData data, ResourceKey key, FontFamily fontFamily) => AddResourceCore(data, key, fontFamily);

		private static void AddFontWeightResource(ThemeGeneratorData data, ResourceKey key, FontWeight fontWeight) => AddResourceCore(data, key, fontWeight);

		private static void AddInt32Resource(ThemeGeneratorData data, ResourceKey key, int value) => AddResourceCore(data, key, value);

		/// <summary>
		/// ResourceDictionary.Add throws when the key already exists, so each key may be added only
		/// once per generation.
		/// </summary>
		private static void AddResourceCore(ThemeGeneratorData data, ResourceKey key, object value) => data.ResourceDictionary.Add(key, value);

		private static void AddStringResource(ThemeGeneratorData data, ResourceKey key, string value) => AddResourceCore(data, key, value);

		private static void AddThicknessResource(ThemeGeneratorData data, ResourceKey key, Thickness thickness) => AddResourceCore(data, key, thickness);

		#endregion
	}
}

/*
 * Builds a theme's eleven color ramps from a ThemeDefinition and supplies the color math for
 * deriving shades, tints and brand base colors. The constructor creates two grayscale ramps and
 * nine chromatic ramps, and every one of them receives the same dark-or-light flag. All yields the
 * ramps in a fixed order, and GetColorRamp searches that order by family name. Shade and Tint wrap
 * the per-channel helpers ShadeCore and TintCore with hue, saturation and brightness corrections.
 * GetBaseColorForBrandColor runs a brute-force search that calls Shade on each candidate to find
 * the color whose shade lands nearest a given brand color.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Themes.Generation
{
    /// <summary>
    /// Represents a collection of color families for a theme.
    /// </summary>
    public class ColorPalette
    {

        /// <summary>
        /// These are hue anchors in degrees on the HSB wheel. Red appears at both 0 and 360, so the
        /// distance to red can be measured from either end of the wheel.
        /// </summary>
        private const double HueRed = 0; // Red
        private const double HueYellow = 60; // Yellow
        private const double HueGreen = 120; // Green
        private const double HueCyan = 180; // Cyan
        private const double HueBlue = 240; // Blue
        private const double HueRed2 = 360; // Red

        public ColorPalette(ThemeDefinition definition)
        {
            if (definition == null)
            {
                throw new ArgumentNullException(nameof(definition));
            }

            var definitionValues = definition;

            // Every ramp below receives this single flag, so all eleven are built for the same
            // theme brightness.
            bool isDark = definitionValues.IsDarkTheme;

            // Create grayscale families
            this.Gray = new GrayscaleColorRamp(ColorFamilyName.Gray, isDark, definitionValues.GrayMin, definitionValues.SilverMax, definitionValues.GraySilverRatio, definitionValues.BaseGrayscaleHue, definitionValues.BaseGrayscaleSaturation / 100d);
            // Silver gets exactly the same bounds, ratio, hue and saturation as Gray, and only the
            // family name differs. The saturation is divided by 100, so 20 becomes 0.2.
            this.Silver = new GrayscaleColorRamp(ColorFamilyName.Silver, isDark, definitionValues.GrayMin, definitionValues.SilverMax, definitionValues.GraySilverRatio, definitionValues.BaseGrayscaleHue, definitionValues.BaseGrayscaleSaturation / 100d);

            // Create chromatic color families
            this.Red = new ColorFamilyColorRamp(ColorFamilyName.Red, isDark, definitionValues.BaseColorRed);
            // Each chromatic ramp takes only its family name, the dark flag and one base color
            // from the definition.
            this.Orange = new ColorFamilyColorRamp(ColorFamilyName.Orange, isDark, definitionValues.BaseColorOrange);
            this.Yellow = new ColorFamilyColorRamp(ColorFamilyName.Yellow, isDark, definitionValues.BaseColorYellow);
            this.Green = new ColorFamilyColorRamp(ColorFamilyName.Green, isDark, definitionValues.BaseColorGreen);
            this.Teal = new ColorFamilyColorRamp(ColorFamilyName.Teal, isDark, definitionValues.BaseColorTeal);
            this.Blue = new ColorFamilyColorRamp(ColorFamilyName.Blue, isDark, definitionValues.BaseColorBlue);
            this.Indigo = new ColorFamilyColorRamp(ColorFamilyName.Indigo, isDark, definitionValues.BaseColorIndigo);
            this.Purple = new ColorFamilyColorRamp(ColorFamilyName.Purple, isDark, definitionValues.BaseColorPurple);
            this.Pink = new ColorFamilyColorRamp(ColorFamilyName.Pink, isDark, definitionValues.BaseColorPink);
        }

        /// <summary>
        /// Example: R = 200 at 0.25 gives 150. A percentage of 1 or more gives black, and alpha
        /// passes through unchanged.
        /// </summary>
        private static System.Windows.Media.Color ShadeCore(System.Windows.Media.Color color, double percentage)
        {
            // Ensure percentage is in [0, 1]
            percentage = Math.Max(0, Math.Min(1, percentage));

            // Scale each RGB channel towards black
            byte resultR = (byte)Math.Round(color.R * (1.0 - percentage), MidpointRounding.AwayFromZero);
            byte resultG = (byte)Math.Round(color.G * (1.0 - percentage), MidpointRounding.AwayFromZero);
            byte resultB = (byte)Math.Round(color.B * (1.0 - percentage), MidpointRounding.AwayFromZero);

            return System.Windows.Media.Color.FromArgb(color.A, resultR, resultG, resultB);
        }

        /// <summary>
        /// Darkens in three stages. First it pulls the hue toward the nearest of red, green or blue
        /// by the fraction otherAdjustPercentage and raises saturation by that same fraction. Then
        /// it scales RGB with ShadeCore, and finally it corrects hues within 40 degrees of yellow.
        /// GetBaseColorForBrandColor calls it with 0.22 and 0.11 for dark themes and with 0.13 and
        /// 0.10 otherwise.
        /// </summary>
        internal static UIColor Shade(UIColor color, double percentage, double otherAdjustPercentage)
        {
            // Handle hue shift differently depending on the original hue
            var hue = color.HsbHue;

            // Calculate distance to each color
            var redDistance = Math.Min(Math.Abs(hue - HueRed), Math.Abs(hue - HueRed2));
            var greenDistance = Math.Abs(hue - HueGreen);
            var blueDistance = Math.Abs(hue - HueBlue);

            // Find the closest color
            if (blueDistance <= Math.Min(redDistance, greenDistance))
            {
                // Shift towards blue
                var distFromBlue = hue - HueBlue;
                color.HsbHue = hue - otherAdjustPercentage * distFromBlue;
            }
            else if (redDistance <= greenDistance)
            {
                // Shift towards red
                var distFromRed = hue > HueCyan ? hue - HueRed2 : hue - HueRed;
                color.HsbHue = hue - otherAdjustPercentage * distFromRed;
            }
            else
            {
                // Shift towards green
                var distFromGreen = hue - HueGreen;
                color.HsbHue = hue - otherAdjustPercentage * distFromGreen;
            }

            // Increase saturation
            color.HsbSaturation *= 1 + otherAdjustPercentage;

            color = UIColor.FromColor(ShadeCore(color.ToColor(), percentage));

            // Adjust colors near yellow
            hue = color.HsbHue;
            // The hue is read again from the darkened color because byte rounding in ShadeCore can
            // change it.
            var yellowDistance = Math.Abs(hue - HueYellow);

            double jumpDistance = 40;
            if (yellowDistance < jumpDistance)
            {
                // yellowness falls from 1 at hue 60 to 0 at 40 degrees away. Example: hue 50 with
                // percentage 0.22 gives yellowness 0.75 and a multiplier of 1 + 0.08 * 0.75 * 0.78
                // ≈ 1.047 for saturation and brightness. Because 0.22 > 0.2, the hue also drops by
                // 11.25, to 38.75.
                double yellowness = (jumpDistance - yellowDistance) / jumpDistance;
                double multiplier = 1 + 0.08 * yellowness * (1 - percentage);
                // The light-theme call from GetBaseColorForBrandColor uses 0.13, so only the
                // dark-theme call reaches this hue shift.
                if (percentage > 0.2)
                {
                    // Shift red when darkening
                    hue = hue - (yellowness * 15);
                }

                color = UIColor.FromHsb(hue, color.HsbSaturation * multiplier, color.HsbBrightness * multiplier);
            }

            return color;
        }

        /// <summary>
        /// Each channel moves the given fraction of its remaining distance to 255. Example: R = 100
        /// at 0.5 gives 177.5, which rounds away from zero to 178.
        /// </summary>
        private static System.Windows.Media.Color TintCore(System.Windows.Media.Color color, double percentage)
        {
            // Ensure percentage is in [0, 1]
            percentage = Math.Max(0, Math.Min(1, percentage));

            // Move each RGB channel towards white
            byte resultR = (byte)Math.Round(color.R + ((255 - color.R) * percentage), MidpointRounding.AwayFromZero);
            byte resultG = (byte)Math.Round(color.G + ((255 - color.G) * percentage), MidpointRounding.AwayFromZero);
            byte resultB = (byte)Math.Round(color.B + ((255 - color.B) * percentage), MidpointRounding.AwayFromZero);

            return System.Windows.Media.Color.FromArgb(color.A, resultR, resultG, resultB);
        }

        /// <summary>
        /// Lightens with TintCore, then lowers saturation for hues within 20 degrees of yellow.
        /// Only for a percentage strictly between 0.5 and 0.7 does it also boost saturation and
        /// brightness for hues within 70 degrees of blue.
        /// </summary>
        internal static UIColor Tint(UIColor color, double percentage)
        {
            var hue = color.HsbHue;
            color = UIColor.FromColor(TintCore(color.ToColor(), percentage));

            // Desaturate yellows
            hue = color.HsbHue;
            var yellowDistance = Math.Abs(hue - HueYellow);

            double jumpDistance = 20.0;
            if (yellowDistance < jumpDistance)
            {
                // Example: hue 55 gives yellowness (20 - 5) / 20 = 0.75 and a saturation
                // multiplier of 1 - 0.23 * 0.75 = 0.8275. Brightness is left unchanged.
                double yellowness = (jumpDistance - yellowDistance) / jumpDistance;
                double multiplier = 1 - 0.23 * yellowness;
                color = UIColor.FromHsb(hue, color.HsbSaturation * multiplier, color.HsbBrightness);
            }

            // The blue check uses the hue read after TintCore. Example: hue 220 gives blueness 50
            // / 70 ≈ 0.714, so saturation is multiplied by about 1.107 and brightness by about
            // 1.036.
            if (percentage > 0.5 && percentage < 0.7)
            {
                // Raise saturation, especially for blues
                var blueDistance = Math.Abs(hue - HueBlue);
                jumpDistance = 70.0;
                if (blueDistance < jumpDistance)
                {
                    double blueness = (jumpDistance - blueDistance) / jumpDistance;
                    double satMultiplier = 1 + (0.15 * blueness);
                    double brightnessMultiplier = 1 + (0.05 * blueness);

                    color = UIColor.FromHsb(hue, color.HsbSaturation * satMultiplier, color.HsbBrightness * brightnessMultiplier);
                }
            }

            return color;
        }

        /// <summary>
        /// Yields the ramps lazily in a fixed order, grayscale first, and GetColorRamp returns the
        /// first match in this order.
        /// </summary>
        public IEnumerable<IColorRamp> All
        {
            get
            {
                yield return this.Gray;
                yield return this.Silver;

                yield return this.Red;
                yield return this.Orange;
                yield return this.Yellow;
                yield return this.Green;
                yield return this.Teal;
                yield return this.Blue;
                yield return this.Indigo;
                yield return this.Purple;
                yield return this.Pink;
            }
        }

        public IColorRamp Blue { get; private set; }

        /// <summary>
        /// Gets the base color to use for the specified brand color.
        /// </summary>
        public static System.Windows.Media.Color GetBaseColorForBrandColor(ThemeIntent intent, System.Windows.Media.Color brandColor)
        {
            // Looks for a base color whose theme-dependent Shade comes closest to brandColor. Each
            // candidate channel runs from the brand's matching channel + 8 to + 64, capped at 255,
            // so no candidate channel is below the brand's. A candidate must also keep a hue
            // within 5 degrees of the brand's. The method returns Transparent when no candidate
            // passes the hue filter.
            var brand = UIColor.FromColor(brandColor);

            double hue = brand.HsbHue;

            // Limit search hue to +/-5 from original
            var minBaseHue = hue - 5;
            var maxBaseHue = hue + 5;

            // Optimize on this single property
            var baseColor = System.Windows.Media.Colors.Transparent;
            // Because currentDiff starts at MaxValue, the first candidate that passes the hue
            // filter always becomes the best so far.
            double currentDiff = double.MaxValue;

            var isDark = intent.IsDarkTheme();
            // Example: brand R = 250 gives gMin and gMax of 255, so that range has a single value,
            // while brand R = 100 gives 108 to 164.
            byte gMin = (byte)Math.Min(255, brand.R + 8);
            byte gMax = (byte)Math.Min(255, brand.R + 64);
            byte bMin = (byte)Math.Min(255, brand.G + 8);
            byte bMax = (byte)Math.Min(255, brand.G + 64);
            byte cMin = (byte)Math.Min(255, brand.B + 8);
            byte cMax = (byte)Math.Min(255, brand.B + 64);

            // Each loop must break explicitly at 255. A byte counter would wrap from 255 to 0, so
            // the <= test alone would never end the loop.
            for (byte g = gMin; g <= gMax; g++)
            {
                for (byte b = bMin; b <= bMax; b++)
                {
                    for (byte c = cMin; c <= cMax; c++)
                    {
                        var testColor = UIColor.FromRgb(g, b, c);
                        var testHue = testColor.HsbHue;
                        // Candidates outside the hue window skip Shade. The c == 255 check is
                        // repeated here because continue bypasses the one at the bottom of the
                        // loop.
                        if (testHue < minBaseHue || testHue > maxBaseHue)
                        {
                            if (c == 255)
                            {
                                break;
                            }

                            continue;
                        }

                        // The candidate is shaded the way the theme would shade it, and that
                        // result, not the candidate itself, is compared with the brand.
                        var tintOrShade = isDark ? Shade(testColor, 0.22, 0.11) : Shade(testColor, 0.13, 0.10);

                        // Optimize to euclidean distance in RGB space
                        var targetDiff = Math.Sqrt(
                                             Math.Pow(tintOrShade.R - brand.R, 2)
                                             + Math.Pow(tintOrShade.G - brand.G, 2)
                                             + Math.Pow(tintOrShade.B - brand.B, 2));

                        // Only a strictly smaller distance replaces the best, so among ties the
                        // first candidate in loop order wins.
                        if (targetDiff < currentDiff)
                        {
                            baseColor = testColor.ToColor();
                            currentDiff = targetDiff;
                        }
                        else if (targetDiff > 30)
                        {
                            // Colors are no longer close, so skip ahead
                            c = (byte)Math.Min(255, c + 8);
                        }

                        // After the skip, c may already be 255 and must stop here. Otherwise the
                        // loop's c++ makes the total step 9.
                        if (c == 255)
                        {
                            break;
                        }
                    }

                    if (b == 255)
                    {
                        break;
                    }
                }

                if (g == 255)
                {
                    break;
                }
            }

            return baseColor;
        }

        /// <summary>
        /// Gets the color ramp for the specified family name.
        /// </summary>
        /// <param name="familyName">The color family name.</param>
        /// <returns>The color ramp.</returns>
        public IColorRamp GetColorRamp(ColorFamilyName familyName)
        {
            // Returns null when no ramp has the given family name. With duplicate names, the first
            // in All's order wins.
            return this.All.FirstOrDefault(r => r.FamilyName == familyName);
        }

        public IColorRamp Gray { get; private set; }

        public IColorRamp Green { get; private set; }

        public IColorRamp Indigo { get; private set; }

        public IColorRamp Orange { get; private set; }

        public IColorRamp Pink { get; private set; }

        public IColorRamp Purple { get; private set; }

        public IColorRamp Red { get; private set; }

        public IColorRamp Silver { get; private set; }

        public IColorRamp Teal { get; private set; }

        public IColorRamp Yellow { get; private set; }

    }
}

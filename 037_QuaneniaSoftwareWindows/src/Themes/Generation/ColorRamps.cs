using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Themes.Generation
{
	/// <summary>
	/// One shade of a color ramp. Shades are numbered 0 (white) through 1000 (black); the base
	/// color of the ramp is 500.
	/// </summary>
	internal class ColorRampShade : IColorRampShade
	{
		/// <summary>The lightest shade number.</summary>
		public const int MinNumber = 0;

		/// <summary>The darkest shade number.</summary>
		public const int MaxNumber = 1000;

		private readonly bool isDarkTheme;

		public ColorRampShade(IColorRamp ramp, int number, Color color, bool isDarkTheme)
		{
			this.Ramp = ramp;
			this.Number = number;
			this.Color = color;
			this.isDarkTheme = isDarkTheme;
		}

		/// <inheritdoc/>
		public double Brightness => UIColor.FromColor(this.Color).HsbBrightness;

		/// <inheritdoc/>
		public Color Color { get; }

		/// <inheritdoc/>
		public string ContrastName => ((ShadeName)RoundToHundred(this.Number)).ToContrastName(this.isDarkTheme).ToString();

		/// <inheritdoc/>
		public Color ForegroundColor => this.GetForegroundColor(1.0);

		/// <inheritdoc/>
		public bool IsLight => UIColor.FromColor(this.Color).IsLight;

		/// <inheritdoc/>
		public string Name => this.Ramp.Name + this.Number.ToString(System.Globalization.CultureInfo.InvariantCulture);

		/// <inheritdoc/>
		public int Number { get; }

		/// <inheritdoc/>
		public IColorRamp Ramp { get; }

		/// <summary>Returns the shade number limited to <see cref="MinNumber"/> through <see cref="MaxNumber"/>.</summary>
		public static int CoerceShadeNumber(int number) => Math.Max(MinNumber, Math.Min(MaxNumber, number));

		/// <summary>
		/// Returns a text color for this shade: black on light shades, white on dark ones, mixed
		/// with the shade color so that 1 gives full contrast and 0 gives the shade color itself.
		/// </summary>
		public Color GetForegroundColor(double contrastPercentage)
		{
			var target = this.IsLight ? Colors.Black : Colors.White;
			var amount = Math.Max(0, Math.Min(1, contrastPercentage));
			return Color.FromRgb(
				(byte)Math.Round(this.Color.R + (target.R - this.Color.R) * amount),
				(byte)Math.Round(this.Color.G + (target.G - this.Color.G) * amount),
				(byte)Math.Round(this.Color.B + (target.B - this.Color.B) * amount));
		}

		private static int RoundToHundred(int number) => (int)Math.Round(number / 100.0, MidpointRounding.AwayFromZero) * 100;
	}

	/// <summary>
	/// A ramp of shades of one color family; shades are made on demand and kept.
	/// </summary>
	internal abstract class ColorRampBase : IColorRamp
	{
		private readonly Dictionary<int, IColorRampShade> shades = new Dictionary<int, IColorRampShade>();
		private readonly bool isDarkTheme;

		protected ColorRampBase(ColorFamilyName familyName, bool isDarkTheme)
		{
			this.FamilyName = familyName;
			this.isDarkTheme = isDarkTheme;
		}

		/// <inheritdoc/>
		public IColorRampShade Base => this.GetShade((int)ShadeName.Base);

		/// <inheritdoc/>
		public IColorRampShade Darkest => this.GetShade((int)ShadeName.Darkest);

		/// <inheritdoc/>
		public ColorFamilyName FamilyName { get; }

		/// <inheritdoc/>
		public string Name => this.FamilyName.ToString();

		/// <inheritdoc/>
		public IColorRampShade this[ShadeName shadeName] => this.GetShade((int)shadeName);

		/// <inheritdoc/>
		public IColorRampShade GetShade(int shadeNumber)
		{
			shadeNumber = ColorRampShade.CoerceShadeNumber(shadeNumber);
			if (!this.shades.TryGetValue(shadeNumber, out var shade))
			{
				var color = shadeNumber == ColorRampShade.MinNumber ? Colors.White
					: shadeNumber == ColorRampShade.MaxNumber ? Colors.Black
					: this.GetColor(shadeNumber);
				shade = new ColorRampShade(this, shadeNumber, color, this.isDarkTheme);
				this.shades.Add(shadeNumber, shade);
			}
			return shade;
		}

		/// <summary>Returns the named shades, lightest first.</summary>
		public IEnumerator<IColorRampShade> GetEnumerator()
		{
			for (int number = ColorRampShade.MinNumber; number <= ColorRampShade.MaxNumber; number += 100)
				yield return this.GetShade(number);
		}

		IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

		/// <summary>Returns the color of a shade strictly between white and black.</summary>
		protected abstract Color GetColor(int shadeNumber);
	}

	/// <summary>
	/// A chromatic ramp: its base color at 500, tinted toward white for lighter shades and shaded
	/// toward black for darker ones.
	/// </summary>
	internal class ColorFamilyColorRamp : ColorRampBase
	{
		private readonly UIColor baseColor;

		public ColorFamilyColorRamp(ColorFamilyName familyName, bool isDarkTheme, Color baseColor) : base(familyName, isDarkTheme)
		{
			this.baseColor = UIColor.FromColor(baseColor);
		}

		/// <inheritdoc/>
		protected override Color GetColor(int shadeNumber)
		{
			var baseNumber = (int)ShadeName.Base;
			if (shadeNumber == baseNumber)
				return this.baseColor.ToColor();
			if (shadeNumber < baseNumber)
				return ColorPalette.Tint(this.baseColor, (baseNumber - shadeNumber) / (double)baseNumber).ToColor();

			var percentage = (shadeNumber - baseNumber) / (double)(ColorRampShade.MaxNumber - baseNumber);
			return ColorPalette.Shade(this.baseColor, percentage, percentage / 10).ToColor();
		}
	}

	/// <summary>
	/// A grayscale ramp with a slight hue: its brightness runs evenly from the lightest value
	/// (<c>silverMax</c>) at shade 0 to the darkest (<c>grayMin</c>) at shade 1000; a silver ramp is
	/// moved part of the way toward white.
	/// </summary>
	internal class GrayscaleColorRamp : ColorRampBase
	{
		private readonly double darkestBrightness;
		private readonly double lightestBrightness;
		private readonly double whiteShift;
		private readonly double hue;
		private readonly double saturation;

		public GrayscaleColorRamp(ColorFamilyName familyName, bool isDarkTheme, double grayMin, double silverMax, double graySilverRatio, double hue, double saturation)
			: base(familyName, isDarkTheme)
		{
			this.darkestBrightness = Math.Max(0, Math.Min(255, grayMin)) / 255;
			this.lightestBrightness = Math.Max(0, Math.Min(255, silverMax)) / 255;
			this.whiteShift = (familyName == ColorFamilyName.Silver) ? Math.Max(0, Math.Min(1, graySilverRatio)) : 0;
			this.hue = hue;
			this.saturation = saturation;
		}

		/// <inheritdoc/>
		protected override Color GetColor(int shadeNumber)
		{
			var position = shadeNumber / (double)ColorRampShade.MaxNumber;
			var brightness = this.lightestBrightness + (this.darkestBrightness - this.lightestBrightness) * position;
			brightness += (this.lightestBrightness - brightness) * this.whiteShift;
			return UIColor.FromHsb(this.hue, this.saturation, brightness).ToColor();
		}
	}
}

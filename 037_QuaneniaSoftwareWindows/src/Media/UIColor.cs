using System;
using System.Globalization;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Media
{
	/// <summary>
	/// A color that can be read and changed in RGB, HSB (hue, saturation, brightness) and HLS
	/// (hue, lightness, saturation) terms, and made from OKLCH coordinates or web color text.
	/// Hues are in degrees (0 to 360); every other component is between 0 and 1.
	/// </summary>
	public struct UIColor
	{
		// Channels are kept as doubles so that a series of HSB or HLS changes does not drift
		// through rounding; bytes are produced only when the color is read as RGB.
		private double red;
		private double green;
		private double blue;

		private UIColor(byte alpha, double red, double green, double blue)
		{
			this.A = alpha;
			this.red = Clamp01(red);
			this.green = Clamp01(green);
			this.blue = Clamp01(blue);
		}

		/// <summary>Gets or sets the alpha channel.</summary>
		public byte A { get; set; }

		/// <summary>Gets the red channel.</summary>
		public byte R => ToByte(this.red);

		/// <summary>Gets the green channel.</summary>
		public byte G => ToByte(this.green);

		/// <summary>Gets the blue channel.</summary>
		public byte B => ToByte(this.blue);

		/// <summary>Gets the color as a <see cref="System.Windows.Media.Color"/>.</summary>
		public Color Color => this.ToColor();

		/// <summary>Gets whether the color is light, by its perceived luminance.</summary>
		public bool IsLight => (0.299 * this.red + 0.587 * this.green + 0.114 * this.blue) > 0.5;

		/// <summary>Gets or sets the HSB hue, in degrees.</summary>
		public double HsbHue
		{
			get => GetHue(this.red, this.green, this.blue);
			set => this = FromHsb(this.A, value, this.HsbSaturation, this.HsbBrightness);
		}

		/// <summary>Gets or sets the HSB saturation.</summary>
		public double HsbSaturation
		{
			get
			{
				var max = Math.Max(this.red, Math.Max(this.green, this.blue));
				var min = Math.Min(this.red, Math.Min(this.green, this.blue));
				return max == 0 ? 0 : (max - min) / max;
			}
			set => this = FromHsb(this.A, this.HsbHue, value, this.HsbBrightness);
		}

		/// <summary>Gets or sets the HSB brightness.</summary>
		public double W3CBrightness => (this.R * 299.0 + this.G * 587.0 + this.B * 114.0) / 1000.0;

		/// <summary>Gets or sets the HSB brightness.</summary>
		public double HsbBrightness
		{
			get => Math.Max(this.red, Math.Max(this.green, this.blue));
			set => this = FromHsb(this.A, this.HsbHue, this.HsbSaturation, value);
		}

		/// <summary>Gets or sets the HLS lightness.</summary>
		public double HlsLightness
		{
			get
			{
				var max = Math.Max(this.red, Math.Max(this.green, this.blue));
				var min = Math.Min(this.red, Math.Min(this.green, this.blue));
				return (max + min) / 2;
			}
			set
			{
				var max = Math.Max(this.red, Math.Max(this.green, this.blue));
				var min = Math.Min(this.red, Math.Min(this.green, this.blue));
				var lightness = (max + min) / 2;
				var saturation = (max == min) ? 0 : (max - min) / (1 - Math.Abs(2 * lightness - 1));
				this = FromHls(this.A, GetHue(this.red, this.green, this.blue), Clamp01(value), saturation);
			}
		}

		/// <summary>Makes a color from a <see cref="System.Windows.Media.Color"/>.</summary>
		public static UIColor FromColor(Color color) => new UIColor(color.A, color.R / 255.0, color.G / 255.0, color.B / 255.0);

		/// <summary>Makes an opaque color from RGB channels.</summary>
		public static UIColor FromRgb(byte red, byte green, byte blue) => new UIColor(255, red / 255.0, green / 255.0, blue / 255.0);

		/// <summary>Makes an opaque color from HSB components.</summary>
		public static UIColor FromHsb(double hue, double saturation, double brightness) => FromHsb(255, hue, saturation, brightness);

		private static UIColor FromHsb(byte alpha, double hue, double saturation, double brightness)
		{
			saturation = Clamp01(saturation);
			brightness = Clamp01(brightness);
			var chroma = brightness * saturation;
			var (r, g, b) = HueToRgb(hue, chroma);
			var m = brightness - chroma;
			return new UIColor(alpha, r + m, g + m, b + m);
		}

		private static UIColor FromHls(byte alpha, double hue, double lightness, double saturation)
		{
			var chroma = (1 - Math.Abs(2 * lightness - 1)) * Clamp01(saturation);
			var (r, g, b) = HueToRgb(hue, chroma);
			var m = lightness - chroma / 2;
			return new UIColor(alpha, r + m, g + m, b + m);
		}

		/// <summary>
		/// Makes an opaque color from OKLCH coordinates: perceptual lightness (0 to 1), chroma and
		/// hue in degrees. Colors outside the sRGB gamut are clipped.
		/// </summary>
		public static UIColor FromOklch(double lightness, double chroma, double hue)
		{
			var radians = hue * Math.PI / 180;
			var a = chroma * Math.Cos(radians);
			var b = chroma * Math.Sin(radians);

			// OKLab to linear sRGB
			var l = Math.Pow(lightness + 0.3963377774 * a + 0.2158037573 * b, 3);
			var m = Math.Pow(lightness - 0.1055613458 * a - 0.0638541728 * b, 3);
			var s = Math.Pow(lightness - 0.0894841775 * a - 1.2914855480 * b, 3);
			var linearRed = 4.0767416621 * l - 3.3077115913 * m + 0.2309699292 * s;
			var linearGreen = -1.2684380046 * l + 2.6097574011 * m - 0.3413193965 * s;
			var linearBlue = -0.0041960863 * l - 0.7034186147 * m + 1.7076147010 * s;

			return new UIColor(255, ToGamma(linearRed), ToGamma(linearGreen), ToGamma(linearBlue));
		}

		/// <summary>
		/// Returns a hue, in degrees, picked from the text: the same text always gives the same hue.
		/// </summary>
		public static double GetHueFromString(string text)
		{
			if (string.IsNullOrEmpty(text))
				return 0;

			// FNV-1a over the UTF-16 code units: unlike string.GetHashCode, stable across runs.
			uint hash = 2166136261;
			foreach (var ch in text)
			{
				hash ^= ch;
				hash *= 16777619;
			}

			return hash % 360;
		}

		/// <summary>Returns the color as a <see cref="System.Windows.Media.Color"/>.</summary>
		public Color ToColor() => Color.FromArgb(this.A, this.R, this.G, this.B);

		/// <summary>Returns the color as web text: <c>#RRGGBB</c>, or <c>#AARRGGBB</c> when alpha is included.</summary>
		public string ToWebColor(bool includeAlpha)
		{
			return includeAlpha
				? string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", this.A, this.R, this.G, this.B)
				: string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}", this.R, this.G, this.B);
		}

		/// <summary>
		/// Parses web color text: <c>#RGB</c>, <c>#ARGB</c>, <c>#RRGGBB</c> or <c>#AARRGGBB</c>, the
		/// leading <c>#</c> optional. Forms without alpha are opaque.
		/// </summary>
		public static bool TryFromWebColor(string text, out UIColor color)
		{
			color = default;
			if (text == null)
				return false;

			var digits = text.Trim();
			if (digits.StartsWith("#", StringComparison.Ordinal))
				digits = digits.Substring(1);

			if (!uint.TryParse(digits, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out var value))
				return false;

			byte alpha = 255, red, green, blue;
			switch (digits.Length)
			{
				case 3:
				case 4:
					// One digit a channel, doubled: #F80 is #FF8800.
					blue = (byte)((value & 0xF) * 17);
					green = (byte)(((value >> 4) & 0xF) * 17);
					red = (byte)(((value >> 8) & 0xF) * 17);
					if (digits.Length == 4)
						alpha = (byte)(((value >> 12) & 0xF) * 17);
					break;
				case 6:
				case 8:
					blue = (byte)(value & 0xFF);
					green = (byte)((value >> 8) & 0xFF);
					red = (byte)((value >> 16) & 0xFF);
					if (digits.Length == 8)
						alpha = (byte)((value >> 24) & 0xFF);
					break;
				default:
					return false;
			}

			color = new UIColor(alpha, red / 255.0, green / 255.0, blue / 255.0);
			return true;
		}

		/// <inheritdoc/>
		public override string ToString() => this.ToWebColor(true);

		private static double GetHue(double red, double green, double blue)
		{
			var max = Math.Max(red, Math.Max(green, blue));
			var min = Math.Min(red, Math.Min(green, blue));
			var delta = max - min;
			if (delta == 0)
				return 0;

			double hue;
			if (max == red)
				hue = 60 * (((green - blue) / delta) % 6);
			else if (max == green)
				hue = 60 * (((blue - red) / delta) + 2);
			else
				hue = 60 * (((red - green) / delta) + 4);

			return hue < 0 ? hue + 360 : hue;
		}

		private static (double, double, double) HueToRgb(double hue, double chroma)
		{
			hue %= 360;
			if (hue < 0)
				hue += 360;

			var sector = hue / 60;
			var x = chroma * (1 - Math.Abs(sector % 2 - 1));
			return ((int)sector) switch
			{
				0 => (chroma, x, 0),
				1 => (x, chroma, 0),
				2 => (0, chroma, x),
				3 => (0, x, chroma),
				4 => (x, 0, chroma),
				_ => (chroma, 0, x),
			};
		}

		private static double ToGamma(double linear)
		{
			linear = Clamp01(linear);
			return linear <= 0.0031308 ? 12.92 * linear : 1.055 * Math.Pow(linear, 1 / 2.4) - 0.055;
		}

		private static double Clamp01(double value) => double.IsNaN(value) ? 0 : Math.Max(0, Math.Min(1, value));

		private static byte ToByte(double channel) => (byte)Math.Round(channel * 255, MidpointRounding.AwayFromZero);
	}
}

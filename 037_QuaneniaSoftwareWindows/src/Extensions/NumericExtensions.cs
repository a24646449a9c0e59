using System;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Extensions
{
	/// <summary>Extension methods over numbers.</summary>
	public static class DoubleExtensions
	{
		/// <summary>Returns the value limited to 0 through 1; NaN gives 0.</summary>
		public static double ClampToPercentage(this double value) => double.IsNaN(value) ? 0 : Math.Max(0, Math.Min(1, value));

		/// <summary>Returns the value rounded to the nearest whole number, halves away from zero.</summary>
		public static double Round(this double value) => Math.Round(value, MidpointRounding.AwayFromZero);

		/// <summary>Returns the value rounded to a whole number as <paramref name="mode"/> says.</summary>
		public static double Round(this double value, RoundMode mode) => Data.MathHelper.Round(mode, value);
	}

	/// <summary>Extension methods over brushes.</summary>
	public static class BrushExtensions
	{
		/// <summary>
		/// Returns a copy of the brush with each of its colors multiplied by <paramref name="tintColor"/>,
		/// channel by channel; brushes without colors are returned as they are.
		/// </summary>
		public static Brush Tint(this Brush brush, Color tintColor)
		{
			switch (brush)
			{
				case SolidColorBrush solid:
					var result = new SolidColorBrush(Multiply(solid.Color, tintColor)) { Opacity = solid.Opacity };
					result.Freeze();
					return result;
				case GradientBrush gradient:
					var copy = gradient.Clone();
					foreach (var stop in copy.GradientStops)
						stop.Color = Multiply(stop.Color, tintColor);
					copy.Freeze();
					return copy;
				default:
					return brush;
			}
		}

		private static Color Multiply(Color color, Color tint)
			=> Color.FromArgb((byte)(color.A * tint.A / 255), (byte)(color.R * tint.R / 255), (byte)(color.G * tint.G / 255), (byte)(color.B * tint.B / 255));
	}
}

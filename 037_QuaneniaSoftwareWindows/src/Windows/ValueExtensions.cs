using System;
using System.Windows;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows
{
	/// <summary>Extension methods over numbers: rounding, clamping and comparing with a tolerance.</summary>
	public static class DoubleExtensions
	{
		// The tolerance of the comparisons: a few units in the last place of the larger value.
		private const double Epsilon = 2.2204460492503131e-016;

		/// <summary>Returns the value limited to 0 through 1; NaN gives 0.</summary>
		public static double ClampToPercentage(this double value) => double.IsNaN(value) ? 0 : Math.Max(0, Math.Min(1, value));

		/// <summary>Returns whether the two values are equal within a tolerance of rounding error.</summary>
		public static bool IsEffectivelyEqual(this double value, double other)
		{
			if (value == other)
				return true;
			var tolerance = (Math.Abs(value) + Math.Abs(other) + 10.0) * Epsilon;
			var delta = value - other;
			return -tolerance < delta && delta < tolerance;
		}

		/// <summary>Returns whether the value is zero within a tolerance of rounding error.</summary>
		public static bool IsEffectivelyZero(this double value) => IsEffectivelyEqual(value, 0.0);

		/// <summary>Returns whether the value is greater than the other, and not effectively equal to it.</summary>
		public static bool IsEffectivelyGreaterThan(this double value, double other) => value > other && !IsEffectivelyEqual(value, other);

		/// <summary>Returns whether the value is greater than or effectively equal to the other.</summary>
		public static bool IsEffectivelyGreaterThanOrEqual(this double value, double other) => value > other || IsEffectivelyEqual(value, other);

		/// <summary>Returns whether the value is less than the other, and not effectively equal to it.</summary>
		public static bool IsEffectivelyLessThan(this double value, double other) => value < other && !IsEffectivelyEqual(value, other);

		/// <summary>Returns whether the value is less than or effectively equal to the other.</summary>
		public static bool IsEffectivelyLessThanOrEqual(this double value, double other) => value < other || IsEffectivelyEqual(value, other);

		/// <summary>Returns the value limited to <paramref name="minimum"/> through <paramref name="maximum"/>.</summary>
		public static double Range(this double value, double minimum, double maximum) => Math.Max(minimum, Math.Min(maximum, value));

		/// <summary>Returns the value limited to <paramref name="minimum"/> through <paramref name="maximum"/>.</summary>
		public static int Range(this int value, int minimum, int maximum) => Math.Max(minimum, Math.Min(maximum, value));

		/// <summary>Returns the value rounded to the nearest whole number, halves away from zero.</summary>
		public static double Round(this double value) => Math.Round(value, MidpointRounding.AwayFromZero);

		/// <summary>Returns the value rounded to a whole number as <paramref name="mode"/> says.</summary>
		public static double Round(this double value, RoundMode mode) => Data.MathHelper.Round(mode, value);
	}

	/// <summary>Extension methods over points and sizes.</summary>
	public static class PointExtensions
	{
		/// <summary>Returns whether the two points are equal within a tolerance of rounding error.</summary>
		public static bool IsEffectivelyEqual(this Point point, Point other) => point.X.IsEffectivelyEqual(other.X) && point.Y.IsEffectivelyEqual(other.Y);

		/// <summary>Returns whether the two sizes are equal within a tolerance of rounding error.</summary>
		public static bool IsEffectivelyEqual(this Size size, Size other) => size.Width.IsEffectivelyEqual(other.Width) && size.Height.IsEffectivelyEqual(other.Height);

		/// <summary>Returns whether the other point lies within <paramref name="distance"/> of the point in each direction.</summary>
		public static bool IsWithin(this Point point, Point other, double distance) => Math.Abs(point.X - other.X) <= distance && Math.Abs(point.Y - other.Y) <= distance;

		/// <summary>Returns the point halfway to the other.</summary>
		public static Point Midpoint(this Point point, Point other) => new Point((point.X + other.X) / 2, (point.Y + other.Y) / 2);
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

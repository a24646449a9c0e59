using System;

namespace QuaneniaSoftware.Windows
{
	/// <summary>How <see cref="Data.MathHelper.Round"/> rounds a value to a whole number.</summary>
	public enum RoundMode
	{
		/// <summary>To the nearest whole number, halves away from zero.</summary>
		Round,
		/// <summary>Up to the next even whole number.</summary>
		CeilingToEven,
	}
}

namespace QuaneniaSoftware.Windows.Data
{
	/// <summary>Numeric helpers for layout.</summary>
	public static class MathHelper
	{
		/// <summary>Returns the greatest of the values.</summary>
		public static double Max(params double[] values) => System.Linq.Enumerable.Max(values);

		/// <summary>Returns the least of the values.</summary>
		public static double Min(params double[] values) => System.Linq.Enumerable.Min(values);

		/// <summary>Returns the value limited to <paramref name="minimum"/> through <paramref name="maximum"/>.</summary>
		public static int Range(int value, int minimum, int maximum) => Math.Max(minimum, Math.Min(maximum, value));

		/// <summary>Returns the value limited to <paramref name="minimum"/> through <paramref name="maximum"/>.</summary>
		public static double Range(double value, double minimum, double maximum) => Math.Max(minimum, Math.Min(maximum, value));

		/// <summary>Rounds <paramref name="value"/> to a whole number as <paramref name="mode"/> says.</summary>
		public static double Round(RoundMode mode, double value)
		{
			switch (mode)
			{
				case RoundMode.CeilingToEven:
					var ceiling = Math.Ceiling(value);
					return (ceiling % 2 == 0) ? ceiling : ceiling + 1;
				default:
					return Math.Round(value, MidpointRounding.AwayFromZero);
			}
		}
	}
}

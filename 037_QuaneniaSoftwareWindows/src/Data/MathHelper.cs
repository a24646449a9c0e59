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

namespace QuaneniaSoftware.Windows.Data
{
	/// <summary>Value checks for dependency property registrations.</summary>
	public static class ValidationHelper
	{
		/// <summary>Returns whether the value is a <see cref="double"/> from 0 through 1.</summary>
		public static bool ValidateDoubleIsPercentage(object value) => value is double number && number >= 0 && number <= 1;

		/// <summary>Returns whether the value is a <see cref="double"/> from <paramref name="minimum"/> through <paramref name="maximum"/>.</summary>
		public static bool ValidateDoubleIsBetweenInclusive(object value, double minimum, double maximum) => value is double number && number >= minimum && number <= maximum;

		/// <summary>Returns whether the value is a finite <see cref="double"/> or NaN (not an infinity).</summary>
		public static bool ValidateDoubleIsNumberOrNaN(object value) => value is double number && !double.IsInfinity(number);

		/// <summary>Returns whether the value is a <see cref="double"/> of 0 or more, infinity included.</summary>
		public static bool ValidateDoubleIsPositive(object value) => value is double number && number >= 0;

		/// <summary>Returns whether the value is a finite <see cref="double"/> of 0 or more, or NaN.</summary>
		public static bool ValidateDoubleIsPositiveOrNaN(object value) => value is double number && (double.IsNaN(number) || (number >= 0 && !double.IsInfinity(number)));

		/// <summary>Returns whether the value is a <see cref="System.Windows.Duration"/> with a time span of 0 or more.</summary>
		public static bool ValidateDurationIsPositiveTimeSpan(object value) => value is System.Windows.Duration duration && duration.HasTimeSpan && duration.TimeSpan >= System.TimeSpan.Zero;
	
		/// <summary>Returns whether the value is a number at least the minimum.</summary>
		public static bool ValidateInt32IsGreaterThanOrEqual(this object value, int minimum) => value is int number && number >= minimum;

		/// <summary>Returns whether the value is a double no less than the minimum.</summary>
		public static bool ValidateDoubleIsGreaterThanOrEqual(object value, double minimum) => value is double number && number >= minimum;
}
}

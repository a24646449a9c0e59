namespace QuaneniaSoftware.Windows
{
	/// <summary>Value checks for dependency property registrations.</summary>
	internal static class ValidationHelper
	{
		/// <summary>Returns whether the value is a <see cref="double"/> from 0 through 1.</summary>
		public static bool ValidateDoubleIsPercentage(object value) => value is double number && number >= 0 && number <= 1;
	}
}

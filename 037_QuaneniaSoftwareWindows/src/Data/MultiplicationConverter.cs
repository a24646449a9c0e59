/*
 * Scales a bound number by the parameter going to the target and undoes it by division coming
 * back, reading both numbers with the invariant culture.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace QuaneniaSoftware.Windows.Data
{
	/// <summary>Converts a number to its product with the converter parameter (a number or a numeric string).</summary>
	public class MultiplicationConverter : IValueConverter
	{
		/// <inheritdoc/>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
				return null;
			// A null parameter counts as factor 1; value 3 with parameter "2.5" gives 7.5.
			var result = System.Convert.ToDouble(value, CultureInfo.InvariantCulture) * ToFactor(parameter);
			// Returns a double unless the target is another specific type, which the result is
			// converted to.
			return (targetType != null && targetType != typeof(object) && targetType != typeof(double)) ? System.Convert.ChangeType(result, targetType, CultureInfo.InvariantCulture) : result;
		}

		/// <inheritdoc/>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
				return null;
			var factor = ToFactor(parameter);
			// A zero factor yields 0.0 instead of dividing by zero.
			return (factor == 0) ? 0.0 : System.Convert.ToDouble(value, CultureInfo.InvariantCulture) / factor;
		}

		private static double ToFactor(object parameter) => (parameter == null) ? 1.0 : System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture);
	}
}

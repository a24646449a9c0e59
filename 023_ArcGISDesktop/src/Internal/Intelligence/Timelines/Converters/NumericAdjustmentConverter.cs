/*
 * Adds the number in a string converter parameter to a double value and clamps the sum at zero.
 * For example, a value of 10 with the parameter "-15" returns 0. Any other input passes through
 * unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Converters
{
	[ValueConversion(typeof(double), typeof(double))]
	internal class NumericAdjustmentConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is double && parameter is string str && double.TryParse(str, out var result))
			{
				var doubleValue = (double)value;
				return Math.Max(0.0, doubleValue + result);
			}
			return value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}

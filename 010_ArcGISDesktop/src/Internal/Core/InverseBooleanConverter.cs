/*
 * WPF value converter that returns the negation of a bound boolean. Only the forward direction is
 * supported; converting back always throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;


namespace ArcGIS.Desktop.Internal.Core
{
	[ValueConversion(typeof(bool), typeof(bool))]
	public class InverseBooleanConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The target type must be bool, and the value is cast directly, so a non-bool source
			// throws.
			if (targetType != typeof(bool))
				throw new InvalidOperationException("The target must be a boolean");
			return !(bool)value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
		#endregion
	}
}

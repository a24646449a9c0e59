/*
 * Hands a multi-binding's values on as one object. Convert returns a copy of the values array, and
 * converting back is not supported.
 */
using System;
using System.Windows.Data;

namespace ArcGIS.Desktop.Maritime.Controls
{
	internal class AddSlaveMultivalueConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Array.Clone makes a shallow copy, so the receiver gets its own array that holds the
			// same element objects the bindings supplied.
			return values.Clone();
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}

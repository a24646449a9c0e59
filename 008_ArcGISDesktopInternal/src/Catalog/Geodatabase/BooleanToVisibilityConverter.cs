using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase
{
	/// <summary>
	/// Provides a converter for converting a boolean value to a visibility value.
	/// </summary>
	[ValueConversion(typeof(bool), typeof(Visibility))]
	internal class BooleanToVisibilityConverter : IValueConverter
	{
		private const string _invert = "Invert";

		/// <summary>
	/// Converts a boolean value to visibility. 
	/// </summary>
	/// <param name="value">Boolean value to convert.</param>
	/// <param name="targetType">Target type. Ignored field.</param>
	/// <param name="parameter">The parameter to use. 
	/// If parameter is Invert, a true value converts to Collapsed. Otherwise the operation is reversed and a true value shows as Visible.</param>
	/// <param name="culture">Culture information. Ignored field.</param>
	/// <returns>Returns the visibility value based on convert parameters.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The parameter must equal the string "Invert" exactly, so any other parameter gives
			// the plain mapping.
			if (Equals(parameter, _invert))
			{
				// With Invert, only false shows as Visible. Null and non-bool values show as
				// Collapsed.
				return (value != null && value.Equals(false)) ? Visibility.Visible : Visibility.Collapsed;
			}

			// Only a boxed true shows as Visible, and anything else shows as Collapsed.
			return (value != null && value.Equals(true)) ? Visibility.Visible : Visibility.Collapsed;
		}

		/// <summary>
		/// Converts back from a visibility value into a boolean value. 
		/// </summary>
		/// <param name="value">Visibility value to convert.</param>
		/// <param name="targetType">Target type. Ignored field.</param>
		/// <param name="parameter">The parameter to use. 
		/// If parameter is Invert, visible value converts to false. Otherwise the operation is reversed and a true value shows as Visible.</param>
		/// <param name="culture">Culture information. Ignored field.</param>
		/// <returns>Returns a boolean value based on convert parameters.</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (Equals(parameter, _invert))
			{
				// With Invert, Collapsed maps back to true. Hidden and null map to false.
				return (value != null && value.Equals(Visibility.Collapsed));
			}

			return (value != null && value.Equals(Visibility.Visible));
		}
	}
}

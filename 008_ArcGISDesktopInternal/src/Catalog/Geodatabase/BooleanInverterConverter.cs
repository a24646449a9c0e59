using System;
using System.Globalization;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase
{
	/// <summary>
	/// Inverts a boolean.
	/// </summary>
	[ValueConversion(typeof(bool), typeof(bool))]
	public class BooleanInverterConverter : IValueConverter
	{
		/// <summary>
		/// Convert to !bool.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Any target type other than bool throws. A null or non-bool value throws on the cast.
			if (targetType != typeof(bool))
				throw new InvalidOperationException("The target must be a boolean");
			return !(bool)value;
		}

		/// <summary>
		/// Convert back from !bool.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// This converter is one-way only.
			throw new NotSupportedException();
		}
	}
}

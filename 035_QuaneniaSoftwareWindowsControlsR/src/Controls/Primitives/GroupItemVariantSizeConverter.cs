using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives {

	/// <summary>
	/// Converts a given input to a variant size.
	/// </summary>
	[ValueConversion(typeof(VariantSize), typeof(VariantSize))]
	internal class GroupItemVariantSizeConverter : IValueConverter {

		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>A converted value.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			VariantSize size = (VariantSize)value;
			// NotSet items show Large by default; any other size passes through unchanged. A value
			// that is not a VariantSize throws on the cast.
			if (size == VariantSize.NotSet)
				size = VariantSize.Large;
			return size;
		}

		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			// One-way only: UnsetValue tells the binding to write nothing back.
			return DependencyProperty.UnsetValue;
		}

	}
}

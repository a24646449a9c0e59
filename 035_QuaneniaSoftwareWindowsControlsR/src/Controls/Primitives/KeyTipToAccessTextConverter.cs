using System;
using System.Windows.Data;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives {
	
	/// <summary>
	/// Provides a value converter to convert a KeyTip to access text.
	/// </summary>
	[ValueConversion(typeof(string), typeof(string))]
	public class KeyTipToAccessTextConverter : IValueConverter {
		
		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>A converted value.  If the method returns <see langword="null"/>, the valid null value is used.</returns>
		public object? Convert(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture) {
			
			// A value that is not a string, or an empty string, gives null.
			string? keyTipString = (value as string);
			// Only the first character of the KeyTip is used, and the leading underscore marks it
			// as the access key, so "FP" becomes "_F".
			if ((keyTipString != null) && (keyTipString.Length >= 1))
				return "_" + keyTipString[0];

			return null;
		}

		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>A converted value.  If the method returns <see langword="null"/>, the valid null value is used.</returns>
		public object? ConvertBack(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture) {
			// Converting back is not supported: UnsetValue tells the binding not to write a value
			// to the source.
			return System.Windows.DependencyProperty.UnsetValue;
		}
	}
}

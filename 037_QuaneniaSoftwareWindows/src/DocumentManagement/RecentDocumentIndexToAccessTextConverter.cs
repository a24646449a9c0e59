namespace QuaneniaSoftware.Windows.DocumentManagement
{
	/// <summary>
	/// Represents a converter that converts a recent item's zero-based index to text appropriate for describing access keys.
	/// </summary>
	[global::System.Windows.Data.ValueConversion(typeof(int), typeof(string))]
	public class RecentDocumentIndexToAccessTextConverter : global::System.Windows.Data.IValueConverter
	{
		//
		// Methods (Public)
		//

		/// <summary>
		/// Converts a source value to the value to pass to the target and uses culture as information in the conversion.
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A converted value.  If the method returns null, the valid null value is used.
		/// </returns>
		public object Convert(object value, global::System.Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
		{
			// Only a boxed Int32 below 10 produces text: index 3 gives "3", while index 10 or any
			// non-int value gives null. As a result, only the first ten recent items get a digit.
			if ((value is global::System.Int32) && ((int)value < 10)) return value.ToString();
			return null;
		}

		/// <summary>
		/// Converts a binding target value to the source binding values.
		/// </summary>
		/// <param name="value">The value that the binding target produces.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// An array of values that have been converted from the target value back to the source values.
		/// </returns>
		public object ConvertBack(object value, global::System.Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
		{
			// Conversion is one-way. UnsetValue tells the binding that no value is produced, so
			// the source stays unchanged.
			return global::System.Windows.DependencyProperty.UnsetValue;
		}
	}
}

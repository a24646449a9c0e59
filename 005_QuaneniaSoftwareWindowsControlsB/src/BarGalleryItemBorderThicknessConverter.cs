namespace QuaneniaSoftware.Windows.Controls.Bars;

using global::System;
using global::System.Globalization;
using global::System.Windows;
using global::System.Windows.Data;

/// <summary>
/// Converts a <see cref="BarGalleryItemLayoutBehavior"/> into a border thickness.
/// </summary>
[ValueConversion(
	typeof(BarGalleryItemLayoutBehavior), typeof(Thickness))]
public class BarGalleryItemBorderThicknessConverter : IValueConverter {

	/// <summary>
	/// Converts a value from the source to the target type.
	/// </summary>
	/// <param name="value">The value produced by the source binding.</param>
	/// <param name="targetType">The type of the binding target property.</param>
	/// <param name="parameter">The converter parameter to use.</param>
	/// <param name="culture">The culture to use in the converter.</param>
	/// <returns>A converted value.</returns>
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
		// Adjacent gallery items in a group share their borders, so only the group's first item
		// draws a top edge and only its last draws a bottom edge.
		int borderThickness=1;
		if (value is BarGalleryItemLayoutBehavior) {
			switch ((BarGalleryItemLayoutBehavior)value) {
				case BarGalleryItemLayoutBehavior.GroupStart:
					return new Thickness(borderThickness,borderThickness,borderThickness,0);
				case BarGalleryItemLayoutBehavior.GroupInner:
					return new Thickness(borderThickness,0,borderThickness,0);
				case BarGalleryItemLayoutBehavior.GroupEnd:
					return new Thickness(borderThickness,0,borderThickness,borderThickness);
				}
			}
			// Any other behavior, or a value that is not a BarGalleryItemLayoutBehavior (including
			// null), gets a full one-pixel border on all four sides.
			return new Thickness(borderThickness);
		}

		/// <summary>
		/// Converts a value from the target back to the source type.
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>A converted value.</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			// Conversion is one-way; a two-way binding that pushes back through this converter
			// throws.
			throw new NotSupportedException();
		}
	}

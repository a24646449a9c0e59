using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Media;

/// <summary>
/// Returns <c>true</c> if the value is <c>null</c> or transparent; else, <c>false</c>.
/// </summary>
/// <remarks>
/// This is designed to support permutations of the <see cref="Color"/>, <see cref="SolidColorBrush"/>, and <see cref="UIColor"/> types.
/// </remarks>
[ValueConversion(typeof(object), typeof(bool))]
public class IsNullOrTransparentBrushConverter : IValueConverter
{
	/// <summary>
	/// Converts a given value to the intended "isTransparent" <see cref="bool"/> form.
	/// </summary>
	/// <param name="value">The value to convert.</param>
	/// <param name="targetType">The type to convert the value to.</param>
	/// <param name="parameter">A converter parameter.</param>
	/// <param name="culture">The culture to use in the converter.</param>
	/// <returns>The result of the conversion.</returns>
	public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
	{
		// Unset is treated as transparent
		if (value is null)
			return true;

		// Convert to Color, if necessary
		var color = Colors.White;
		// Only types checked here are converted. Any other value, such as a gradient brush, keeps
		// the opaque white default and so reports false. Only the alpha channel decides the
		// result: #00FFFFFF and #00000000 both report true, while an alpha of 1 reports false.
		if (value is Color) color = (Color)value;
		else if (value is UIColor uiColor) color = uiColor.ToColor();
		else if (value is SolidColorBrush brush) color = brush.Color;

		// Return the result
		return color.A == 0;
	}

	/// <summary>
	/// Converts a given value from the intended "isTransparent" <see cref="bool"/> form to its own native form.
	/// </summary>
	/// <param name="value">The value to convert.</param>
	/// <param name="targetType">The type to convert the value to.</param>
	/// <param name="parameter">A converter parameter.</param>
	/// <param name="culture">The culture to use in the converter.</param>
	/// <returns>The result of the conversion.</returns>
	public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
		=> throw new NotImplementedException();
}

using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using QuaneniaSoftware.Windows.Extensions;

namespace QuaneniaSoftware.Windows.Controls;

/// <summary>
/// Provides a value converter that converts a <see cref="UserPromptStandardResult"/> to a user interface dialog button
/// text string.
/// </summary>
[ValueConversion(typeof(UserPromptStandardResult), typeof(string))]
public class UserPromptUIDialogButtonTextConverter : IValueConverter
{
	/// <summary>
	/// Converts a value of type <see cref="UserPromptStandardResult"/> to the user interface dialog button text string.
	/// </summary>
	/// <param name="value">The value produced by the binding source.</param>
	/// <param name="targetType">The type of the binding target property.</param>
	/// <param name="parameter">The converter input parameter (not required).</param>
	/// <param name="culture">The culture to use when performing the conversion.</param>
	/// <returns>A user interface dialog button text value.</returns>
	public object Convert(object value, Type targetType, object? parameter, CultureInfo culture)
	{
		var result = default(UserPromptStandardResult);

		// Checks run in order: enum value, then Button, then text parsed as an enum name.
		if (value is UserPromptStandardResult promptStandardResult)
			result = promptStandardResult;
		else
		{
			// Check for a button
			if (value is Button button)
				result = UserPromptControl.GetButtonResult(button);
			else
			{
				// Try to convert to an enumeration value
				var stringValue = value?.ToString();
				// Enum.TryParse is case-sensitive here. Text that is not an enum name passes
				// through unchanged as the caption. A null value yields null.
				if (!Enum.TryParse(stringValue, out result))
					return stringValue!;
			}
		}

		// Every recognised value becomes its button caption through the same extension, so the
		// captions match across buttons.
		return result.ToUIButtonText();
	}

	/// <summary>
	/// Converts the user interface dialog button text string to a value of type <see cref="UserPromptStandardResult"/>.
	/// </summary>
	/// <param name="value">The user interface dialog button text string to convert.</param>
	/// <param name="targetType">The type of the binding target property.</param>
	/// <param name="parameter">The converter input parameter (not required).</param>
	/// <param name="culture">The culture to use when performing the conversion.</param>
	/// <returns>An <see cref="UserPromptStandardResult"/> value.</returns>
	public object ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture)
		=> throw new NotSupportedException();
}

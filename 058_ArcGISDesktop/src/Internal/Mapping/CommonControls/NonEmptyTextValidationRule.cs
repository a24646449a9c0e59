/*
 * A WPF validation rule that fails null or empty strings with the settable Message and passes any
 * other string.
 */
using System;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
	public class NonEmptyTextValidationRule : ValidationRule
	{
		public string Message { get; set; }

		public NonEmptyTextValidationRule()
		{
		}

		public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
		{
			try
			{
				// A non-string value makes this cast throw, so the catch reports the exception's
				// message instead of Message.
				if (string.IsNullOrEmpty((string)value))
					return new ValidationResult(false, Message);
			}
			catch (Exception ex)
			{
				return new ValidationResult(false, ex.Message);
			}
			return new ValidationResult(true, null);
		}
	}
}

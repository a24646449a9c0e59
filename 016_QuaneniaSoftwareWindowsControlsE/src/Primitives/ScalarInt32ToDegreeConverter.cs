using System;
using System.Windows.Data;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
	/// <summary>
	/// Represents a value converter that converts from Int32s to 0-359.999999999 degree range (inclusive).
	/// </summary>
	internal class ScalarInt32ToDegreeConverter : IValueConverter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ScalarInt32ToDegreeConverter"/> class.
		/// </summary>
		/// <param name="stepValue">The step value.</param>
		public ScalarInt32ToDegreeConverter(double stepValue)
		{
			// A zero step is replaced by 1, so ConvertBack never divides by zero.
			this.StepValue = ((stepValue != 0.0) ? stepValue : 1.0);
		}

		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A converted value.If the method returns null, the valid null value is used.
		/// </returns>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Values that are not ints are parsed from their ToString text. Null or unparsable
			// input becomes 0.
			int intValue = 0;
			if (value is int)
				intValue = (int)value;
			else if (value != null)
			{
				if (!(int.TryParse(value.ToString(), out intValue)))
					intValue = 0;
			}
			// For example, 3 steps of 22.5 gives 67.5.
			return (intValue * this.StepValue);
		}

		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A converted value.If the method returns null, the valid null value is used.
		/// </returns>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// The angle snaps to the nearest whole step. For example, 68 / 22.5 ≈ 3.02 gives 3,
			// and exact halves round away from zero (1.5 gives 2). The value must be a boxed
			// double.
			return (int)Math.Round(((double)value / this.StepValue), MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// Gets or sets the step value.
		/// </summary>
		/// <value>The step value.</value>
		public double StepValue { get; private set; }
	}
}

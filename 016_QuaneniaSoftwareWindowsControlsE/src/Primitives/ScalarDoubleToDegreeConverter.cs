using System;
using System.Windows.Data;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
	/// <summary>
	/// Represents a value converter that converts from doubles to 0-359.999999999 degree range (inclusive).
	/// </summary>
	internal class ScalarDoubleToDegreeConverter : IValueConverter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ScalarDoubleToDegreeConverter"/> class.
		/// </summary>
		/// <param name="stepValue">The step value.</param>
		/// <param name="scalarDelta">A delta to incorporate into the bound value within the convertor for allowing different ranges of values to coexist.</param>
		/// <param name="requiresUpperLimit"><b>true</b> if an upper limit of 359.999999999 must be enforced.</param>
		public ScalarDoubleToDegreeConverter(double stepValue, double scalarDelta, bool requiresUpperLimit)
		{
			// A zero step is replaced by 1, so ConvertBack never divides by zero.
			this.StepValue = ((stepValue != 0.0) ? stepValue : 1.0);
			this.ScalarDelta = scalarDelta;
			this.RequiresUpperLimit = requiresUpperLimit;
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
			// Values that are not doubles are parsed from their ToString text. Null or unparsable
			// input becomes 0.
			double intValue = 0;
			if (value is double)
				intValue = (double)value;
			else if (value != null)
			{
				// double.TryParse without a culture argument uses the current culture.
				if (!(double.TryParse(value.ToString(), out intValue)))
					intValue = 0.0;
			}

			// For example, a value of 10 with ScalarDelta 5 and StepValue 2 gives (10 + 5) * 2 =
			// 30.
			double valueReturn = (intValue + this.ScalarDelta) * this.StepValue;

			// Only the upper end is capped. Negative results are returned unchanged.
			if (this.RequiresUpperLimit)
				valueReturn = Math.Min(359.999999999, valueReturn);

			return valueReturn;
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
			// This is the inverse of Convert: 30 / 2 = 15, then 15 - 5 = 10. Rounding to 8 places
			// absorbs floating-point error from the multiply. The value must be a boxed double, or
			// the cast throws.
			return Math.Round(((double)value / this.StepValue), 8, MidpointRounding.AwayFromZero) - this.ScalarDelta;
		}

		/// <summary>
		/// Gets a value indicating whether an upper limit of 359.999999999 must be enforced.
		/// </summary>
		/// <value>
		/// <b>true</b> if an upper limit of 359.999999999 must be enforced; otherwise, <b>false</b>.
		/// </value>
		public bool RequiresUpperLimit { get; private set; }

		/// <summary>
		/// Gets a delta to incorporate into the bound value within the convertor for allowing different ranges of values to coexist.
		/// </summary>
		/// <value>
		/// The delta to incorporate into the bound value within the convertor for allowing different ranges of values to coexist.
		/// </value>
		public double ScalarDelta { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating by what amount the value must be stepped in the degree range.
		/// </summary>
		/// <value>A value by what amount the value must be stepped in the degree range.</value>
		public double StepValue { get; private set; }
	}
}

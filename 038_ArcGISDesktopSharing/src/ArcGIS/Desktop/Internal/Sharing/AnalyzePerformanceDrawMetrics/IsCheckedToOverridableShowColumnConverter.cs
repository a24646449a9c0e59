/*
 * Links one check box's bool to two bound values: Convert passes through the first value if it is
 * a bool, and ConvertBack copies one bool into both targets.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Sharing.AnalyzePerformanceDrawMetrics
{
	/// <summary>
	/// A converter that converts the check box's isChecked value to a IOverridable value
	/// </summary>
	public class IsCheckedToOverridableShowColumnConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			bool isChecked;
			// At least two values are required, but only the first is read; any other input shows
			// as unchecked (false).
			if (values != null && values.Length >= 2 && values[0] is bool)
			{
				isChecked = (bool)values[0];
			}
			else
			{
				return false;
			}

			return isChecked;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			bool showColumn;
			if (value is bool)
			{
				showColumn = (bool)value;
			}
			else
			{
				return new object[] { false, false };
			}
			return new object[2] { showColumn, showColumn };
		}
	}
}

using System;
using System.Globalization;
using System.Windows.Data;

namespace ArcGIS.Desktop.Workflow.Client.Dialogs
{
	/// <summary>
	/// True when the bound enum value is the one the parameter names (compared by name, without
	/// case); back, true gives that enum value and false nothing. The visibility converters use it
	/// to show an element for one value only.
	/// </summary>
	internal class EnumMatchToBooleanConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null || parameter == null)
				return false;

			return string.Equals(value.ToString(), parameter.ToString(), StringComparison.OrdinalIgnoreCase);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null || parameter == null)
				return null;

			return (bool)value ? Enum.Parse(targetType, parameter.ToString(), true) : null;
		}
	}
}

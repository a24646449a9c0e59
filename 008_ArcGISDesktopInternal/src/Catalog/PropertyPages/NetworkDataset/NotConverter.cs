/*
 * WPF binding converter that returns the logical negation of a bound value, treating an absent or
 * unconvertible value as false.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public sealed class NotConverter : IValueConverter
	{
		public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
		{
			// A value rejected by ConverterHelper.HasValue yields true, the same result as
			// negating false.
			if (!ConverterHelper.HasValue(value))
			{
				return true;
			}

			CultureInfo cultureInfoCurrentCulture = CultureInfo.CurrentCulture;
			var boolBoolean = false;
			if (value is bool)
			{
				var boolContent = (bool)value;
				boolBoolean = (bool)boolContent;
			}
			else
			{
				try
				{
					// Non-bool values such as the number 0 or the string "True" are converted
					// first, so 0 gives true and "True" gives false.
					boolBoolean = System.Convert.ToBoolean(value, cultureInfoCurrentCulture);
				}
				catch
				{
					// Any conversion failure counts as false, so the converter returns true.
					boolBoolean = false;
				}
			}

			return !(boolBoolean);
		}

		public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
		{
			// Negation is its own inverse, so converting back runs the same logic.
			return Convert(value, targetType, parameter, cultureInfo);
		}
	}
}

/*
 * Builds a display string from two bound values: the first value's text, then the second value
 * read as a table name, cut at its last underscore and put in parentheses.
 */
using System;
using System.Windows.Data;

namespace ArcGIS.Desktop.Maritime.Controls
{
	internal class LNAMSubtypeConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Any other count of values gives null instead of a string.
			if(values.Length != 2)
				return null;

			string tableName = values[1] as string ?? "";
			// For example, "X" with "ABC_P" gives "X (ABC)". A name without "_" is kept whole, and
			// a null or non-string name gives "X ()".
			int separatorIndex = tableName.LastIndexOf('_');
			if(separatorIndex >= 0)
				tableName = tableName.Substring(0, separatorIndex);

			return values[0]?.ToString() + " (" + tableName + ")";
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}

/*
 * Maps a string to its length, or to a true/false comparison of that length against the converter
 * parameter, with the Compare property choosing which.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.DataReviewer.Converters
{
	//Compares the text length with the converter parameter using Compare. For ex: use NE with 0 to check if text is not empty.
	internal class StringLengthConverter : System.Windows.Data.IValueConverter
	{
		public StringLengthCompare Compare { get; set; }

		public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value is string str)
			{
				// Convert.ToInt32 turns a null parameter into 0 and throws on text that is not a
				// number. For example, "abc" with GT and "2" gives 3 > 2, which is true.
				int compareValue = System.Convert.ToInt32(parameter);
				switch (this.Compare) 
				{
					case StringLengthCompare.NONE: return str.Length;
					case StringLengthCompare.EQ: return str.Length == compareValue;
					case StringLengthCompare.NE: return !(str.Length == compareValue);
					case StringLengthCompare.GT: return str.Length > compareValue;
					case StringLengthCompare.GE: return str.Length >= compareValue;
					case StringLengthCompare.LT: return str.Length < compareValue;
					case StringLengthCompare.LE: return str.Length <= compareValue;
				}
			}

			// Non-string values, including null, and Compare values not listed above yield the
			// boxed int 0 rather than false.
			return 0;
		}

		public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new System.NotSupportedException();
		}
	}
}

/*
 * Adds 26 to a long value on the way to the view and subtracts 26 on the way back, so the two
 * directions round-trip. Values that are not long pass through unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Converters
{
	internal class TimelineThumbAddHeightConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is long lValue)
			{
				return lValue + 26L;
			}
			return value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is long lValue)
			{
				return lValue - 26L;
			}
			return value;
		}
	}
}

/*
 * Places a label relative to its anchor. values[0] is the label width and values[1] the available
 * width, and targetType decides whether a HorizontalAlignment or a Thickness margin comes back.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.RangeSlider
{
	internal class ExtentLabelPositionConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			double labelWidth = 0d;
			if (values[0] is double width)
				labelWidth = width;

			double maxWidth = 0d;
			if (values[1] is double available)
				maxWidth = available - 10d;

			bool wantsAlignment = targetType == typeof(HorizontalAlignment);
			// For example, an available width of 100 gives a limit of 90, so a 40-wide label is
			// centered with a margin of -20 on each side and a 95-wide label is right-aligned.
			if (labelWidth > maxWidth)
			{
				if (wantsAlignment)
					return HorizontalAlignment.Right;
				return new Thickness(-200d, 0d, 5d, 0d);
			}

			if (wantsAlignment)
				return HorizontalAlignment.Center;
			return new Thickness(labelWidth * -0.5, 0d, labelWidth * -0.5, 0d);
		}

		public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}

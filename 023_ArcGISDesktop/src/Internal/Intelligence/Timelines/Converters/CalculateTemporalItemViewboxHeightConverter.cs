/*
 * Multi-value converter that scales a viewbox height by the ratio of canvas width to viewbox
 * width, so the height keeps the viewbox's proportions at the canvas width. Fewer than three
 * values or any unset value returns 0. A failed cast is logged and also returns 0.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Desktop.Intelligence.Models;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Converters
{
	internal class CalculateTemporalItemViewboxHeightConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values == null || values.Length < 3)
			{
				return 0;
			}

			if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue ||
			    values[2] == DependencyProperty.UnsetValue)
			{
				return 0;
			}

			try
			{
				var canvasWidthInPx = (int)values[0];
				var viewboxWidthInPx = (int)values[1];
				var viewboxHeightInPx = (int)values[2];
				// Casting one side to double avoids integer division: a canvas of 300, a viewbox
				// width of 200 and a height of 100 give a ratio of 1.5 and a result of 150.
				var widthRatio = canvasWidthInPx / (double)viewboxWidthInPx;
				return viewboxHeightInPx * widthRatio;
			}
			catch (Exception e)
			{
				ProDiagnosticsEventLogger.Instance?.EventLogException(e);
			}

			return 0;
		}

		public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}

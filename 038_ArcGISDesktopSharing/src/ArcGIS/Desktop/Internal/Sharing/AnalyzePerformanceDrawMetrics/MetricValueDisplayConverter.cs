/*
 * Formats a draw-metric value as display text for both single and multi bindings, and both paths
 * go through ConvertCore. In a multi binding, the second value is the row's data context, and its
 * NoMetricsAvailable flag replaces any value with the not-available text. Neither ConvertBack
 * writes anything back.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Sharing.Views;
using ArcGIS.Desktop.Sharing;

namespace ArcGIS.Desktop.Internal.Sharing.AnalyzePerformanceDrawMetrics
{
	/// <summary>
	/// A converter that will do the following conversions
	/// 1. value = undefined -> "Not Available"
	/// 2. value is ulong -> return value.ToString("N0")
	/// 3. value is double -> return value.ToString("F2")
	/// </summary>
	public class MetricValueDisplayConverter : IValueConverter, IMultiValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return ConvertCore(value, null, culture);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Binding.DoNothing;
		}

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values == null || values.Length != 2)
			{
				return SharingPaneViewRes.NotAvailable;
			}
			object value = values[0];
			object dataContext = values[1];
			return ConvertCore(value, dataContext, culture);
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			return Array.Empty<object>();
		}

		private static object ConvertCore(object value, object dataContext, CultureInfo culture)
		{
			var metricContext = dataContext as LayerMetricsBaseViewModel;
			if (metricContext != null && metricContext.NoMetricsAvailable)
			{
				return SharingPaneViewRes.NotAvailable;
			}

			if (value == null)
			{
				return SharingPaneViewRes.NotAvailable;
			}

			if (value is ulong)
			{
				var metricValue = (ulong)value;
				// N0 groups thousands and shows no decimals; for example, 1234567 shows as
				// 1,234,567 in an English culture.
				return metricValue.ToString("N0", culture);
			}
			else if (value is double)
			{
				var metricValue = (double)value;
				// Zero, negative, NaN and infinite doubles all show as 0.00; for example, -3.5
				// gives 0.00, while 2.5 gives 2.50.
				if (metricValue <= 0 || double.IsNaN(metricValue) || double.IsInfinity(metricValue))
				{
					metricValue = 0;
					return metricValue.ToString("F2", culture);
				}
				return metricValue.ToString("F2", culture);
			}

			// Values of any other type pass through unchanged.
			return value;
		}
	}
}

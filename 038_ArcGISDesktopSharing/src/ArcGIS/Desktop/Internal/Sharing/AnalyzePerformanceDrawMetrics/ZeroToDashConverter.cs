using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Sharing.Views;
using ArcGIS.Desktop.Sharing;

namespace ArcGIS.Desktop.Internal.Sharing.AnalyzePerformanceDrawMetrics
{
	/// <summary>
	/// A converter that will do the following conversions
	/// 1. dataContext.NoMetricsAvailable or value is null -> "Not Available"
	/// 2. dataContext is a total row -> "-"
	/// 3. numeric value -> value / 100 shown as a percentage, with negative or invalid doubles shown as 0
	/// </summary>
	public class ZeroToDashConverter : IValueConverter, IMultiValueConverter
	{
		/// <summary>
		/// converts the value to a percentage with two decimals
		/// </summary>
		/// <param name="value">value to be converted</param>
		/// <param name="targetType">not used</param>
		/// <param name="parameter">not used</param>
		/// <param name="culture">culture used for formatting</param>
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
				// The multi-binding must supply exactly the value and the row's data context.
				return "-";
			}

			object value = values[0];
			object dataContext = values[1];
			return ConvertCore(value, dataContext, culture);
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			return Array.Empty<object>();
		}

		/// <summary>
		/// Core conversion for single value and multi value
		/// </summary>
		private static object ConvertCore(object value, object dataContext, CultureInfo culture)
		{
			var metricContext = dataContext as LayerMetricsBaseViewModel;
			if (metricContext != null && metricContext.NoMetricsAvailable)
			{
				return SharingPaneViewRes.NotAvailable;
			}

			var calculatedField = dataContext as ThreeDMetricViewModel;
			// Total rows show a dash whatever their value.
			if (calculatedField != null && calculatedField.IsTotalRow)
				return "-";

			if (value == null)
			{
				return SharingPaneViewRes.NotAvailable;
			}

			if (value is ulong)
			{
				var externalMemory = (ulong)value;
				// A ulong is never negative, so it is not clamped. For example, 2550 becomes 25.5,
				// which P2 shows as 2,550.00 %.
				return (externalMemory / 100.0).ToString("P2", culture);
			}
			
			if (value is double)
			{
				var externalMemory = (double)value;
				// Zero, negative, NaN and infinity all display as 0.00 %.
				if (externalMemory <= 0  || double.IsNaN(externalMemory) || double.IsInfinity(externalMemory))
				{
					externalMemory = 0;
					return externalMemory.ToString("P2", culture);
				}
				// P2 multiplies by 100, so the division cancels it and the shown number equals the
				// input. For example, 12.5 shows as 12.50 %.
				externalMemory /= 100;
				return externalMemory.ToString("P2", culture);
			}

			return value;
		}
	}
}

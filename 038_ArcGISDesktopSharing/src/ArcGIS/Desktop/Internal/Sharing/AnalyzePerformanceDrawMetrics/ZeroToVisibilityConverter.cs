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
	/// value > 0 -> Visible
	/// value = 0 or null -> Hidden
	/// </summary>
	public class ZeroToVisibilityConverter : IValueConverter
	{
		/// <summary>
		/// converts the value to a visibility
		/// </summary>
		/// <param name="value">value to be converted</param>
		/// <param name="targetType">not used</param>
		/// <param name="parameter">not used</param>
		/// <param name="culture">not used</param>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
			{
				// Hidden, not Collapsed, keeps the layout space.
				return Visibility.Hidden;
			}

			if (value is ulong)
			{
				var externalMemory = (ulong)value;

				return externalMemory == 0 ? Visibility.Hidden : Visibility.Visible;
			}

			if (value is double)
			{
				var externalMemory = (double)value;
				return externalMemory <= 0 ? Visibility.Hidden : Visibility.Visible;
			}

			// Values of other types are returned unchanged and not as a Visibility.
			return value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Binding.DoNothing;
		}
	}
}

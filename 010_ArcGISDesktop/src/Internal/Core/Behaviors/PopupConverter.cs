/*
 * A one-way WPF converter that ignores what its input holds: any FrameworkElement yields a new
 * ProjectItemPopupView, anything else yields null, and converting back returns the value
 * unchanged.
 */
using System;
using System.Globalization;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Core.Behaviors
{
	class PopupConverter : System.Windows.Data.IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			FrameworkElement fwelement = value as FrameworkElement;
			if (fwelement == null)
				return null;

			return new ProjectItemPopupView();
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value;
		}
	}
}

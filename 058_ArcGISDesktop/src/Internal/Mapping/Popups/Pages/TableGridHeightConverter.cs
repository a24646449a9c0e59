/*
 * Picks a grid row height: Auto while the grid fits in the popup, Star otherwise. Index 2 of the
 * values is the grid, index 3 is the popup, and each element from index 4 on has its height plus
 * vertical margins taken off the popup's height; indices 0 and 1 are not read. bAutoSize is kept
 * between calls: when it is false, the next call returns null and resets it to true.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
	internal class TableGridHeightConverter : IMultiValueConverter
	{
		public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
		{
			if (!bAutoSize)
			{
				bAutoSize = true;
				return null;
			}

			if (value[2] != null)
			{
				var iGridHeight = 0.0;
				if (value[2] is FrameworkElement)
				{
					iGridHeight = ElementHeight(value[2]);
				}

				if (value[3] != null)
				{
					var iPopupHeight = ElementHeight(value[3]);
					for (int i = 4; i < value.Count(); ++i)
						iPopupHeight -= ElementHeight(value[i]);

					// For example, a grid of 300 and a popup of 500 minus 150 (350) gives Auto; a
					// grid of 400 gives Star.
					bAutoSize = iGridHeight < iPopupHeight;
				}
			}

			GridLength gl;
			if (bAutoSize)
				gl = new GridLength(0.0, GridUnitType.Auto);
			else
				gl = new GridLength(1.0, GridUnitType.Star);

			return gl;
		}

		private bool bAutoSize = true;

		private double ElementHeight(object element)
		{
			var iHeight = 0.0;

			var frameElement = element as FrameworkElement;
			if (frameElement == null)
				return iHeight;

			iHeight += frameElement.ActualHeight;
			iHeight += frameElement.Margin.Top;
			iHeight += frameElement.Margin.Bottom;

			return iHeight;
		}

		public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}

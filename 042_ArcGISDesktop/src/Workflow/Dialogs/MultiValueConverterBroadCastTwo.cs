/*
 * Multi-binding converter, shared as one lazily created markup-extension instance, that shows only
 * the first bound value and copies an edited value back to two sources. An empty values array
 * makes First throw.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace ArcGIS.Desktop.Workflow.Dialogs
{
	internal class MultiValueConverterBroadCastTwo : MarkupExtension, IMultiValueConverter
	{

		private static MultiValueConverterBroadCastTwo _instance;

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			if (_instance == null)
			{
				_instance = new MultiValueConverterBroadCastTwo();
			}

			return _instance;
		}

		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return values.First();
		}

		public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return new[] { value, value };
		}
	}
}

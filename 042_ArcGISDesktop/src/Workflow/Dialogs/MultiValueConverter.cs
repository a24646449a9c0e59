/*
 * Multi-binding converter, shared as one lazily created markup-extension instance, that hands the
 * target a shallow copy of the array of all bound values. ConvertBack returns the
 * ConverterParameter, cast to an object array, as the source values.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Workflow.Dialogs
{
	internal class MultiValueConverter : MarkupExtension, IMultiValueConverter
	{

		private static MultiValueConverter _instance;

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			if (_instance == null)
			{
				_instance = new MultiValueConverter();
			}

			return _instance;
		}

		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return values.Clone();
		}

		public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return (object[])parameter;
		}
	}
}

/*
 * WPF value converter, usable straight from XAML as a markup extension, that turns a bool into
 * italic (true) or normal (false) font style. ProvideValue gives every XAML use the same lazily
 * created static instance, and binding back is ignored.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace ArcGIS.Desktop.Workflow.Dialogs
{
	internal class BoolToFontStyleConverter : MarkupExtension, IValueConverter
	{

		private static BoolToFontStyleConverter _instance;

		public BoolToFontStyleConverter()
		{
		}

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			if (_instance == null)
			{
				_instance = new BoolToFontStyleConverter();
			}

			return _instance;
		}

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// The value must be a boxed bool, because a null or non-bool value throws on this
			// unboxing cast.
			return (bool) value ? FontStyles.Italic : FontStyles.Normal;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return Binding.DoNothing;
		}
	}
}

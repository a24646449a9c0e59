/*
 * Passes the first value of a multi-binding through unchanged, but only when the values array is
 * non-empty and every value passes ConverterHelper.HasValue; otherwise it returns
 * DependencyProperty.UnsetValue. As a markup extension it hands XAML one lazily created static
 * instance, and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public sealed class DummyMultiValueConverter : MarkupExtension, IMultiValueConverter
    {
        static DummyMultiValueConverter _converter;

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // The instance is created on the first call and returned by every later ProvideValue
            // call.
            return _converter ?? (_converter = new DummyMultiValueConverter());
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if ((values == null) || (values.Length == 0))
            {
                return DependencyProperty.UnsetValue;
            }

            var hasUnsetValues = values.Any(value => !(ConverterHelper.HasValue(value)));
            if (hasUnsetValues)
            {
                return DependencyProperty.UnsetValue;
            }

            // Return the value of the first associated item.
            return values[0];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }
    }
}

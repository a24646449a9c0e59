/*
 * Passes a single binding value through unchanged when ConverterHelper.HasValue accepts it, and
 * returns DependencyProperty.UnsetValue otherwise. As a markup extension it supplies one static
 * instance created on first use, and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public sealed class DummyValueConverter : MarkupExtension, IValueConverter
    {
        static DummyValueConverter _converter;

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Every ProvideValue call after the first returns the same instance.
            return _converter ?? (_converter = new DummyValueConverter());
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (ConverterHelper.HasValue(value))
            {
                return value;
            }

            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }
    }
}

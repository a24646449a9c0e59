using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Wpf.Converters
{
  /// <summary>
  /// A value converter that markup can use in place, without a resource entry.
  /// </summary>
  internal abstract class MarkupConverter : MarkupExtension, IValueConverter
  {
    public override object ProvideValue(IServiceProvider serviceProvider) => this;

    protected abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

    protected abstract object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);

    object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
      Convert(value, targetType, parameter, culture);

    object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
      ConvertBack(value, targetType, parameter, culture);
  }
}

using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  /// <summary>The text of an item, as a converter its markup names in place.</summary>
  internal class StringToFontStyleResourceConverter : MarkupExtension, IValueConverter
  {
    public override object ProvideValue(IServiceProvider serviceProvider) => this;

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value?.ToString();

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
  }
}

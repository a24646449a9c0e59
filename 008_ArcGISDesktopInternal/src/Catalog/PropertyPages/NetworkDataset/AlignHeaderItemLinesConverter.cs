/*
 * Lets a WPF binding pass any bound value, as its ToString text, through
 * StringUtility.AlignHeaderItemLines and show the result.
 */
using System;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  [ValueConversion(typeof(string), typeof(string))]
  public sealed class AlignHeaderItemLinesConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, 
      object parameter, System.Globalization.CultureInfo cultureInfo)
    {
      // A null bound value reaches the helper as null instead of being turned into text.
      return StringUtility.AlignHeaderItemLines(value != null ? value.ToString() : null);
    }

    public object ConvertBack(object value, Type targetType, 
      object parameter, System.Globalization.CultureInfo cultureInfo)
    {
      return ConverterHelper.ThrowConvertBackNotSupported(this);
    }
  }
}

/*
 * Declares an IValueConverter whose Convert and ConvertBack each throw NotImplementedException, so
 * a binding that calls either one gets that exception.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Validation
{
  public class Converter : IValueConverter
  {

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}

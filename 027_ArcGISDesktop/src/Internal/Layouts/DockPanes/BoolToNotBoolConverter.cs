/*
 * Negates a boolean in both binding directions, so a view can bind to the opposite of a boolean
 * property.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
  internal sealed class BoolToNotBoolConverter : IValueConverter
  {
    public BoolToNotBoolConverter()
    {
    }

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // A null or non-boolean value makes the cast throw instead of returning a default.
      return !(bool)value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        return !(bool)value;
    }
  }
}

/*
 * Turns a boxed bool into display text: true gives ProjectRes.Nullable and false gives
 * ProjectRes.NotNullable. Other value types fail the cast, and converting back is unsupported.
 */
using System;
using System.Globalization;
using ArcGIS.Desktop.Internal.Indoors;
using System.Windows.Data;

namespace ArcGIS.Desktop.Indoors
{
  class NullableFieldConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if ((bool)value)
        return ProjectRes.Nullable;
      else
        return ProjectRes.NotNullable;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}

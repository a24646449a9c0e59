/*
 * Converts a bool binding value to a WPF horizontal alignment, where true gives Left and false
 * gives Center.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public class BoolToLeftHorizontalAlignmentConverter : IValueConverter
  {
    public object Convert(
      object value,
      Type targetType,
      object parameter,
      System.Globalization.CultureInfo culture)
    {
      // Null or any other non-bool value falls back to Center.
      if (!(value is bool visible))
        return HorizontalAlignment.Center;
      return visible ? HorizontalAlignment.Left : HorizontalAlignment.Center; 
    }

    public object ConvertBack(
      object value,
      Type targetType,
      object parameter,
      System.Globalization.CultureInfo culture)
    {
      // DoNothing makes the binding leave its source untouched in the reverse direction.
      return Binding.DoNothing;
    }
  }
}

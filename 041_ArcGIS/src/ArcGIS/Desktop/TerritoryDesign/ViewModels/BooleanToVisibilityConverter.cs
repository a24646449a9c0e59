/*
 * Maps one bool to Visible or, when false, to Collapsed or Hidden as Collapse chooses, and maps
 * Visibility back to bool.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.TerritoryDesign.ViewModels
{
  [ValueConversion(typeof(bool), typeof(Visibility))]
  internal sealed class BooleanToVisibilityConverter : IValueConverter
  {
    public bool Collapse { get; set; } = true;

    public bool Inverse { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (targetType != typeof(Visibility))
      {
        throw new InvalidOperationException("The target must be of type System.Windows.Visibility");
      }

      // A non-bool value stays false and skips the Inverse flip, so it always yields a hidden
      // state.
      var b = false;
      if (value is bool)
      {
        b = System.Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        b = (Inverse ? !b : b);
      }

      return b ? Visibility.Visible
        : Collapse ? Visibility.Collapsed : Visibility.Hidden;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Hidden and Collapsed both give false before Inverse is applied.
      var v = (Visibility)value == Visibility.Visible;
      return Inverse ? !v : v;
    }
  }
}

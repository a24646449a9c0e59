/*
 * Maps a bool to one of two Visibility values (Visible and Collapsed unless set otherwise) and
 * maps those values back to a bool.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Intelligence.Converters
{
  [ValueConversion(typeof(bool), typeof(Visibility))]
  public sealed class BoolToVisibilityConverter : IValueConverter
  {
    public Visibility TrueValue { get; set; }
    public Visibility FalseValue { get; set; }

    public BoolToVisibilityConverter()
    {
      // set defaults
      TrueValue = Visibility.Visible;
      FalseValue = Visibility.Collapsed;
    }

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (!(value is bool))
        return null;
      return (bool)value ? TrueValue : FalseValue;
    }

    /// <summary>
    /// A value matching neither setting, such as Hidden under the defaults, gives null; if
    /// TrueValue equals FalseValue, true wins because it is checked first.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (Object.Equals(value, TrueValue))
        return true;
      if (Object.Equals(value, FalseValue))
        return false;
      return null;
    }
  }
}

using ArcGIS.Desktop.Intelligence.Configuration.Models;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Intelligence.Configuration.Converters
{
  /// <summary>
  /// A null value counts as Input, so the parameter stays visible. A non-null value of another type
  /// throws InvalidCastException.
  /// </summary>
  [ValueConversion(typeof(EnumDirection), typeof(Visibility))]
  internal class ParameterDirectionToVisibilityConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Any script tool with a parameter direction not set will be a script tool with parameters set in the old XML files.
      // In this case the default parameter direction is "input" because previously all configurable script tools stored both input and output values in the config.
      if (value is null)
        return Visibility.Visible;

      // Only hide in the Script Tool Parameters UI if the ParameterDirection is Output.
      if ((EnumDirection)value == EnumDirection.Input)
        return Visibility.Visible;

      // Every direction other than Input is hidden, not only Output.
      return Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}

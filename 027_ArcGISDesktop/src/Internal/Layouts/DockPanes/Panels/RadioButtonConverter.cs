using ArcGIS.Desktop.Internal.Mapping;
using System;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>
  /// Checks a radio button when the bound value equals its parameter, and writes that parameter
  /// back when the button becomes checked.
  /// </summary>
  sealed class RadioButtonConverter : IValueConverter
  {
    #region IValueConverter Members

    public RadioButtonConverter()
    {
    }

    /// <summary>
    /// Equals is called on the value, so a null bound value throws here.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // if the value is equal to the parameter, then we return true,
      // meaning the radio button corresponding to this parameter will be checked.

      return value.Equals(parameter);
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Unchecking one button of a group must not overwrite the value just set by the button that
      // became checked.
      if(value.Equals(true))
      {
        // if the value is true (radio button is checked)
        // we return the parameter value that corresponds to
        // the radio button that is now checked.

        return parameter;
      }
      else
      {
        // return Binding.DoNothing if value is false,
        // that is, there is no need to update the target property.

        return Binding.DoNothing;
      }
    }
    #endregion
  }
}

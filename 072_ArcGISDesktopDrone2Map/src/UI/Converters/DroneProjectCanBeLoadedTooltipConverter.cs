/*
 * Turns a bool that says whether a drone project can be loaded into the matching tooltip message
 * for a WPF binding.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.UI.Converters
{
  internal sealed class DroneProjectCanBeLoadedTooltipConverter :
    IValueConverter
  {
    #region IValueConverter Members

    public object Convert(
                          object value,
                          Type targetType,
                          object parameter,
                          CultureInfo culture)
    {
      if (value is bool isValid)
      {
        if (!isValid)
          return Messages.ProjectCannotBeLoaded;

        return Messages.ProjectCanBeLoaded;
      }

      // Null or any value that is not a bool shows the generic error string instead of either
      // message.
      return Strings.Error;
    }

    /// <summary>
    /// Passes the value back unchanged, or Binding.DoNothing for null, so the source is never
    /// rewritten.
    /// </summary>
    public object ConvertBack(
                              object value,
                              Type targetType,
                              object parameter,
                              CultureInfo culture)
    {
      return value ?? Binding.DoNothing;
    }

    #endregion
  }
}

/*
 * Shows an element only when its bound value names a file that exists on disk, and collapses it
 * otherwise.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Drone2Map.UI.Converters
{
  internal sealed class FileExistsToVisibilityConverter :
                                                        IValueConverter
  {
    #region IValueConverter Members

    public object Convert(
                          object value,
                          Type targetType,
                          object parameter,
                          CultureInfo culture)
    {
      // Binding this converter to any property that is not of type Visibility throws, so it can
      // drive only Visibility.
      if (targetType != typeof(Visibility))
        throw new InvalidOperationException("The target must be of type Visibility");

      // A non-null value is cast to string as a path. File.Exists gives false for a missing file,
      // an empty or invalid path, or a directory, and each of these collapses the element, which
      // also frees its layout space.
      if ((value != null) && File.Exists((string) value))
        return Visibility.Visible;

      return Visibility.Collapsed;
    }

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

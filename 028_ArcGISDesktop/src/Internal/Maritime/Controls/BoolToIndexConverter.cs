/*
 * Maps a bool to a list index and back: true becomes 0 and false becomes 1, and only index 0
 * converts back to true; a non-bool value makes the cast throw.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
  class BoolToIndexConverter : IValueConverter
  {
    #region IValueConverter Members

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return ((bool)value == true) ? 0 : 1;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return ((int)value == 0);
    }
    #endregion
  }
}

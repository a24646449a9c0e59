/*
 * Shifts a double by a double offset given as the converter parameter, adding it toward the
 * binding target and subtracting it back, so the two directions undo each other.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.MotionImagery.Controls.Converters
{
  internal sealed class AdditiveValueConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      double a;
      // Only a boxed double passes; null, an int or a string throws.
      if (value is double)
      {
        a = (double)value;
      }
      else
      {
        throw new InvalidDataException("value is invalid");
      }

      double b;
      if (parameter is double)
      {
        b = (double)parameter;
      }
      else
      {
        throw new InvalidDataException("parameter is invalid");
      }

      // Example: value 10, parameter 2.5 gives 12.5; ConvertBack turns 12.5 back into 10.
      return a + b;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      double a;
      if (value is double)
      {
        a = (double)value;
      }
      else
      {
        throw new InvalidDataException("value is invalid");
      }

      double b;
      if (parameter is double)
      {
        b = (double)parameter;
      }
      else
      {
        throw new InvalidDataException("parameter is invalid");
      }

      return a - b;
    }
  }
}

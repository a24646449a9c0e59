/*
 * Decides whether an arc from a start angle to an end angle, both in radians, sweeps more than
 * half a turn. Null input, a count other than two, or a non-double value yields true. ConvertBack
 * returns null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// Convert 2 radian values to the appropriate IsLargeArc boolean value for an Arc
  /// </summary>
  public class AnglesToIsLargeArcConverter : IMultiValueConverter
  {
    public AnglesToIsLargeArcConverter() { }

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      if (values == null)
        return true;

      if (values.Count() != 2)
        return true;

      if (!(values[0] is double) || !(values[1] is double))
        return true;

      double startAngle = (double)values[0];
      double endAngle = ((double)values[1]) - (startAngle);

      // One wrap keeps the sweep positive. Example: start 5, end 1 gives -4, which wraps to about
      // 2.28, so the result is false.
      if (endAngle < 0)
        endAngle += 2 * Math.PI;

      return endAngle > Math.PI;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      return null;
    }
  }
}

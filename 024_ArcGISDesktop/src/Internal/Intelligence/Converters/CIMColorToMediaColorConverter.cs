using System;
using System.Globalization;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Intelligence.Converters
{
  /// <summary>
  /// Turns a CIM colour into a media colour: the colour is taken to RGB and its alpha (0–100) is scaled to 0–255.
  /// </summary>
  internal static class CIMColorToMediaColorConverter
  {
    public static object ConvertBack(object value, Type targetType, CultureInfo culture)
    {
      var rgb = ColorFactory.Instance.ConvertToRGB((CIMColor)value);
      return Color.FromArgb((byte)(rgb.Alpha * 255 / 100), (byte)rgb.R, (byte)rgb.G, (byte)rgb.B);
    }
  }
}

using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using ArcGIS.Desktop.DataSourcesRaster.ImageClassification;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterEditing
{
  /// <summary>
  /// Turns a class colour held as an integer (0xRRGGBB, as the class info JSON gives it) into an
  /// opaque solid brush. A negative value (the unset -9999) or a value that is no integer gives null.
  /// </summary>
  internal sealed class IntToBrushConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value is not int color || color < 0)
        return null;
      return new SolidColorBrush(ImageClassificationUtils.GetColorFromValue(color));
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}

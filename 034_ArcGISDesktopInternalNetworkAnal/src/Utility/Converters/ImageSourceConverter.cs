using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters
{
  /// <summary>
  /// Converts an absolute uri string into a bitmap image.
  /// </summary>
  internal sealed class ImageSourceConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      string uri = value as string;
      if (!String.IsNullOrEmpty(uri))
      {
        try
        {
          BitmapImage image = new BitmapImage();
          image.BeginInit();
          // OnLoad reads the image fully at EndInit, so failures surface inside this try.
          image.CacheOption = BitmapCacheOption.OnLoad;
          image.UriSource = new Uri(uri, UriKind.Absolute);
          image.EndInit();
          return image;
        }
        catch { /* ignore exception from UriSource or BitmapImage created with the supposed uri */ }
      }
      // Null, empty, relative or unloadable uris give an empty image instead of null.
      return new BitmapImage();
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}

using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// An image of the resource assembly by name and size (Images/{name}{size}.png), loaded the first
  /// time it is asked for and then kept.
  /// </summary>
  internal sealed class SmartImageSource
  {
    private readonly Lazy<ImageSource> _image;

    public SmartImageSource(string name, int size)
    {
      _image = new Lazy<ImageSource>(() =>
        new BitmapImage(new Uri($"pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/{name}{size}.png", UriKind.Absolute)));
    }

    public ImageSource Image => _image.Value;
  }
}

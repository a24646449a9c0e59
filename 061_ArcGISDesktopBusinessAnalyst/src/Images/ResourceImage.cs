/*
 * Names a resource image whose 32- and 16-pixel versions are looked up by appending 32 or 16 to
 * the name, e.g. a name X gives X32. The 32-pixel image is fetched once and cached, while each
 * 16-pixel request queries the provider again.
 */
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.BusinessAnalyst.Images
{
    /// <summary>
    /// Provides resource based images in 16 and 32 pixel sizes.
    /// </summary>
  internal class ResourceImage
  {
    private readonly string _imageName;
    private ImageSource _image;

    private string Size32 => _imageName + "32";
    private string Size16 => _imageName + "16";

    internal ResourceImage(string imageName)
    {
      _imageName = imageName;
    }

    public ImageSource CreateImageSource32()
    {
      return Image32;
    }

    public ImageSource CreateImageSource16()
    {
      return ResourceImageProvider.GetImageSource(Size16);
    }

    public ImageSource Image32
    {
      get
      {
        if (_image == null)
        {     
          // Get the image path and create Image  
          _image = ResourceImageProvider.GetImageSource(Size32);
        }
        return _image;
      }
    }

    public string ImageName32 => Size32;
  }
}

using System;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public partial class RendererGalleryItem
  {
    /// <summary>An item whose picture is given by its path (a pack URI); none without one.</summary>
    public RendererGalleryItem(string description, string imagePath, string group, string heading)
      : this(description, string.IsNullOrEmpty(imagePath) ? null : new BitmapImage(new Uri(imagePath, UriKind.RelativeOrAbsolute)), group, heading)
    {
    }
  }
}

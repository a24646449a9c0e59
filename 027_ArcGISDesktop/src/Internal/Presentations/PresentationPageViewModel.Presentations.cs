using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Presentations
{
  internal partial class PresentationPageViewModel
  {
    /// <summary>The page's own thumbnail; null while none has been drawn (Thumbnail shows a default then).</summary>
    public ImageSource ThumbnailImageSource => Page?.Thumbnail;
  }
}

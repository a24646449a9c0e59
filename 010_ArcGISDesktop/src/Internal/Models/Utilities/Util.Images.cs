using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Models.Utilities
{
  public static partial class Util
  {
    /// <summary>A frozen (read-only) copy of the image, which any thread may read; none for none.</summary>
    public static ImageSource GetConcurrentReadOnlyImage(ImageSource image)
    {
      if (image == null || image.IsFrozen)
        return image;
      var copy = image.CloneCurrentValue();
      if (copy.CanFreeze)
        copy.Freeze();
      return copy;
    }
  }
}

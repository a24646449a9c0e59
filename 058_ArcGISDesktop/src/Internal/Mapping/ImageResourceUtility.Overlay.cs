using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  /// <summary>Images drawn with a smaller badge laid over one corner.</summary>
  internal static partial class ImageResourceUtility
  {
    /// <summary>The base image's square: 32 by 32 when large, else 16 by 16.</summary>
    internal static Rect QueryBaseRect(bool isLarge)
    {
      double side = isLarge ? 32.0 : 16.0;
      return new Rect(0.0, 0.0, side, side);
    }

    /// <summary>Where an overlay of the given size sits in the base square, by its alignments and inside the margin.</summary>
    internal static Rect QueryOverlayImageRect(Rect baseRect, Size overlaySize, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment, Thickness margin)
    {
      double left = baseRect.Left + margin.Left;
      double right = baseRect.Right - margin.Right - overlaySize.Width;
      double top = baseRect.Top + margin.Top;
      double bottom = baseRect.Bottom - margin.Bottom - overlaySize.Height;

      double x = horizontalAlignment switch
      {
        HorizontalAlignment.Right => right,
        HorizontalAlignment.Center => (left + right) / 2.0,
        _ => left
      };
      double y = verticalAlignment switch
      {
        VerticalAlignment.Bottom => bottom,
        VerticalAlignment.Center => (top + bottom) / 2.0,
        _ => top
      };
      return new Rect(x, y, overlaySize.Width, overlaySize.Height);
    }

    /// <summary>The base image filling the base square with the overlay (when given) drawn over it in its rectangle.</summary>
    internal static DrawingImage DrawingImageFactory(bool isLarge, ImageSource baseImage, ImageSource overlayImage, Rect overlayImageRect = default)
    {
      var group = new DrawingGroup();
      if (baseImage != null)
        group.Children.Add(new ImageDrawing(baseImage, QueryBaseRect(isLarge)));
      if (overlayImage != null)
        group.Children.Add(new ImageDrawing(overlayImage, overlayImageRect));

      var result = new DrawingImage(group);
      if (result.CanFreeze)
        result.Freeze();
      return result;
    }
  }
}

using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
  /// <summary>
  /// A ribbon image of one size with an overlay (an adornment image found by its resource key) drawn
  /// on it for each state added; a state without an overlay shows the base image.
  /// </summary>
  internal sealed class OverlayStateSizedImageManager<TState>
  {
    private readonly Dictionary<TState, (string OverlayImageKey, Rect OverlayImageRect)> _overlays = [];

    internal OverlayStateSizedImageManager(ImageSource baseImage, bool isLargeSizedImage)
    {
      BaseImage = baseImage;
      IsLargeSizedImage = isLargeSizedImage;
    }

    internal ImageSource BaseImage { get; }

    internal bool IsLargeSizedImage { get; }

    /// <summary>Where an overlay of the given size stands on the base image.</summary>
    internal Rect QueryOverlayImageRect(int size, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment)
    {
      return ImageResourceUtility.QueryOverlayImageRect(ImageResourceUtility.QueryBaseRect(IsLargeSizedImage), new Size(size, size), horizontalAlignment, verticalAlignment, default(Thickness));
    }

    internal void AddState(TState state, string overlayImageKey, Rect overlayImageRect)
    {
      _overlays[state] = (overlayImageKey, overlayImageRect);
    }

    /// <summary>The base image with the state's overlay drawn on it.</summary>
    internal ImageSource QueryImage(TState state)
    {
      if (state == null || !_overlays.TryGetValue(state, out var overlay))
        return BaseImage;
      var overlayImage = NAImageResourceHelper.FindResourceImage(overlay.OverlayImageKey);
      if (overlayImage == null)
        return BaseImage;
      return ImageResourceUtility.DrawingImageFactory(IsLargeSizedImage, BaseImage, overlayImage, overlay.OverlayImageRect);
    }
  }
}

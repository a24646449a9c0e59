using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
  /// <summary>
  /// Shows a ribbon plug-in's state on its image: the large or small image (as the sized manager is)
  /// becomes the base image with that state's overlay.
  /// </summary>
  internal sealed class OverlayStatePlugInImageManager<TState>
  {
    private readonly PlugIn _plugIn;
    private readonly OverlayStateSizedImageManager<TState> _sizedImageManager;

    internal OverlayStatePlugInImageManager(PlugIn plugIn, OverlayStateSizedImageManager<TState> sizedImageManager)
    {
      _plugIn = plugIn;
      _sizedImageManager = sizedImageManager;
    }

    internal void UpdateState(TState state)
    {
      var image = _sizedImageManager.QueryImage(state);
      if (_sizedImageManager.IsLargeSizedImage)
        _plugIn.LargeImage = image;
      else
        _plugIn.SmallImage = image;
    }
  }
}

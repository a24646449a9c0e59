using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Common
{
  /// <summary>
  /// The data context of an image viewer's map: the controller that its map control is handed to.
  /// </summary>
  internal class ImageViewerMapViewModel : ViewModelBase
  {
    private ImageViewerController _controller = new ImageViewerController();

    internal ImageViewerController Controller
    {
      get => _controller;
      set => SetProperty(ref _controller, value, () => Controller);
    }
  }
}

using System.Windows.Controls;
using ArcGIS.Desktop.Mapping.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Common
{
  /// <summary>
  /// An image viewer's map: a map control that is handed to the controller of its data context
  /// (an <see cref="ImageViewerMapViewModel"/>) whenever the data context is set.
  /// </summary>
  internal class ImageViewerMap : UserControl
  {
    private readonly MapControl _mapControl = new MapControl();

    public ImageViewerMap()
    {
      Content = _mapControl;
      DataContextChanged += (s, e) => _ = (e.NewValue as ImageViewerMapViewModel)?.Controller?.SetMapControlAsync(_mapControl);
    }
  }
}

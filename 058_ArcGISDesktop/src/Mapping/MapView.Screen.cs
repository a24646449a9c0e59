using System.Windows;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class MapView
  {
    /// <summary>
    /// The screen point (pixels) at a map point: the client point of the view moved by where the active pane's
    /// content stands on the screen (the client point while that content is not shown).
    /// </summary>
    public Point TaldaFenScreen(MapPoint mapPoint)
    {
      var client = TaldaFenClient(mapPoint);
      var element = FrameworkApplication.Panes?.ActivePane?.Content as UIElement;
      return element != null && PresentationSource.FromVisual(element) != null ? element.PointToScreen(client) : client;
    }
  }
}

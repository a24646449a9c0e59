using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class MapView
  {
    /// <summary>The client point of the view (pixels) at a map point: the counterpart of ClientToMap.</summary>
    public System.Windows.Point TaldaFenClient(MapPoint mapPoint)
    {
      var view = MapViewInternal;
      double x = 0, y = 0;
      if (view == null || mapPoint == null)
        return default;
      if (view.Is2D)
        view.WorldToClient(mapPoint.X, mapPoint.Y, ref x, ref y);
      else
        view.WorldToClient3D(mapPoint.X, mapPoint.Y, mapPoint.Z, ref x, ref y);
      return new System.Windows.Point(x, y);
    }
  }
}

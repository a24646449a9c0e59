using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class MapView
  {
    /// <summary>
    /// The map point under a client point of the view (pixels): on the map in 2D, on what the view
    /// shows in 3D (null when nothing is there). Runs on the worker thread.
    /// </summary>
    public MapPoint ClientToMap(System.Windows.Point clientPoint)
    {
      var view = MapViewInternal;
      if (view == null)
        return null;
      double x = 0, y = 0, z = 0;
      if (view.Is2D)
      {
        view.ClientToWorld(clientPoint.X, clientPoint.Y, ref x, ref y);
        return MapPointBuilderEx.CreateMapPoint(x, y, view.SpatialReference);
      }
      x = double.NaN;
      view.ClientToWorld3D(clientPoint.X, clientPoint.Y, true, false, ref x, ref y, ref z);
      return double.IsNaN(x) ? null : MapPointBuilderEx.CreateMapPoint(x, y, z, view.SpatialReference);
    }
  }
}

using System;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Defense.ClearingGrids.ViewModels
{
  /// <summary>The clearing grids pane's model: here only its UTM zone lookup for an area.</summary>
  internal class DrawGridsViewModel
  {
    /// <summary>The WGS84 UTM zone's wkid (326zz north, 327zz south) and zone number of the polygon's centroid.</summary>
    internal static Tuple<int, int> GetUTMWkidandZoneNumberFromPolygon(Polygon polygon)
    {
      var center = (MapPoint)GeometryEngine.Instance.Project(GeometryEngine.Instance.Centroid(polygon), SpatialReferences.WGS84);
      int zone = Math.Min(60, (int)Math.Floor((center.X + 180) / 6) + 1);
      return Tuple.Create((center.Y < 0 ? 32700 : 32600) + zone, zone);
    }
  }
}

using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.LocationReferencing.Models;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The centerline that the split tool chose and where to split it: the centerline row (layer and
  /// object id), the route whose measure places the split and that measure.
  /// </summary>
  internal class CenterlineSplitModel
  {
    internal int CenterlineLayerId { get; set; }
    internal long CenterlineOid { get; set; }
    internal Route Route { get; set; }
    internal Polyline RouteShape { get; set; }
    internal double Measure { get; set; }
  }
}

using System;
using ArcGIS.Desktop.Internal.LocationReferencing;

namespace ArcGIS.Desktop.LocationReferencing.Models
{
  /// <summary>
  /// A route of a network as the tools find it: its id and name, the dates it is in effect, the
  /// measure it starts at and, on a line network, the line it belongs to.
  /// </summary>
  internal class Route
  {
    /// <summary>The route row's object id (the tools may keep their own index here).</summary>
    internal long ObjectId { get; set; }
    internal string RouteId { get; set; }
    internal string RouteName { get; set; }
    internal Network Network { get; set; }
    internal int NetworkLayerId { get; set; }
    internal LrsLayerInfo NetworkLayerInfo { get; set; }
    internal DateTime? FromDate { get; set; }
    internal DateTime? ToDate { get; set; }
    internal double StartMeasure { get; set; }
    internal string LineId { get; set; }
    internal string LineName { get; set; }
    internal int? LineOrder { get; set; }
  }
}

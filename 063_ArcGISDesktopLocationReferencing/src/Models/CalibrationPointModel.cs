using System;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.LocationReferencing;

namespace ArcGIS.Desktop.LocationReferencing.Models
{
  /// <summary>
  /// The calibration point that the calibration point tools hand to their views: the point's row
  /// (layer and object id), its measure and dates, the route it calibrates and where it lies on
  /// the map.
  /// </summary>
  internal class CalibrationPointModel
  {
    internal Network Network { get; set; }
    internal int NetworkLayerId { get; set; }
    /// <summary>The calibration point layer.</summary>
    internal int LayerId { get; set; }
    internal long ObjectId { get; set; }
    internal string LineId { get; set; }
    internal string RouteId { get; set; }
    internal string RouteName { get; set; }
    internal DateTime? FromDate { get; set; }
    internal DateTime? ToDate { get; set; }
    internal double Measure { get; set; }
    internal string MeasureStr { get; set; }
    internal MapPoint PointProjectedInMapSR { get; set; }
    internal Route RelatedRoute { get; set; }

    /// <summary>True when the point's route was found (the tool set RelatedRoute).</summary>
    internal bool RouteFound => RelatedRoute != null;
  }
}

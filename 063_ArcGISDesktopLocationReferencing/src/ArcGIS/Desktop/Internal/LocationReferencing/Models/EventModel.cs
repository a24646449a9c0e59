using System;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.LocationReferencing;

namespace ArcGIS.Desktop.Internal.LocationReferencing.Models
{
  /// <summary>
  /// What an event edit view holds of the event being placed: the route and measures (or the
  /// coordinates, or the location and offset, by the method chosen for each end), the dates, and the
  /// shapes found for its ends. A unit of -1 is the network's own unit.
  /// </summary>
  internal class EventModel
  {
    internal AddEventType AddEventType { get; set; }
    internal int NetworkLayerId { get; set; } = -1;
    internal string RouteId { get; set; }
    internal string RouteName { get; set; }

    /// <summary>The input method of each end (route and measure, coordinates, location and offset).</summary>
    internal string SelectedFromMethod { get; set; }
    internal string SelectedToMethod { get; set; }

    internal DateTime? FromDate { get; set; }
    internal bool UseRouteStartDate { get; set; }
    internal bool UseRouteEndDate { get; set; }

    internal double? FromMeasure { get; set; }
    internal double? ToMeasure { get; set; }
    internal int MeasureUnit { get; set; } = -1;
    internal int ToMeasureUnit { get; set; } = -1;
    internal bool UseRouteStartMeasure { get; set; }
    internal bool UseRouteEndMeasure { get; set; }

    /// <summary>The points found on the route for each end.</summary>
    internal Geometry EventShape { get; set; }
    internal Geometry ToEventShape { get; set; }
    /// <summary>Whether the view draws the ends on the map.</summary>
    internal bool DisplayGraphics { get; set; }

    /// <summary>The coordinates typed for each end, the points they make and the spatial reference they are in.</summary>
    internal string XCoordinate { get; set; }
    internal string YCoordinate { get; set; }
    internal string ZCoordinate { get; set; }
    internal string ToXCoordinate { get; set; }
    internal string ToYCoordinate { get; set; }
    internal string ToZCoordinate { get; set; }
    internal Geometry CoordinateShape { get; set; }
    internal Geometry ToCoordinateShape { get; set; }
    internal string SelectedSpatialReference { get; set; }
    /// <summary>The grid-to-ground factor applied to the coordinates; null for none.</summary>
    internal double? GCFactor { get; set; }

    /// <summary>The location each end is offset from, and the offset.</summary>
    internal LrsLayerInfo LocationLayerInfo { get; set; }
    internal string LocationName { get; set; }
    internal string LocationOffsetDirection { get; set; }
    internal string LocationOffsetStr { get; set; }
    internal int LocationOffsetUnit { get; set; } = -1;
    internal bool IsNegativeLocationOffset { get; set; }
    internal LrsLayerInfo ToLocationLayerInfo { get; set; }
    internal string ToLocationName { get; set; }
    internal string ToLocationOffsetDirection { get; set; }
    internal string ToLocationOffsetStr { get; set; }
    internal int ToLocationOffsetUnit { get; set; } = -1;
    internal bool IsNegativeToLocationOffset { get; set; }
  }
}

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// The direction in which an elliptic arc runs from its start point to its end point, in the
  /// values of <see cref="ArcOrientation"/>.
  /// </summary>
  public enum esriArcOrientation
  {
    /// <summary>The arc runs clockwise.</summary>
    esriArcClockwise = 0,

    /// <summary>The arc runs counterclockwise.</summary>
    esriArcCounterClockwise = 1
  }
}

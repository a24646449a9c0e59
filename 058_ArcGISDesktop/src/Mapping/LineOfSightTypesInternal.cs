using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The inputs of a line of sight that a surface or raster layer computes for the program.</summary>
  public class LineOfSightParamsInternal : LineOfSightParams
  {
  }

  /// <summary>
  /// A line of sight as the engine computes it: the public result and the object ID of the feature
  /// the line was read from (-1 when there is none).
  /// </summary>
  public class LineOfSightResultInternal : LineOfSightResult
  {
    internal LineOfSightResultInternal(bool isVisible, Polyline visibleLine, Polyline invisibleLine, MapPoint obstructionPoint,
      bool targetIsVisibleFromVisibleLine, bool targetIsVisibleFromInvisibleLine, long sourceOID)
      : base(isVisible, visibleLine, invisibleLine, obstructionPoint, targetIsVisibleFromVisibleLine, targetIsVisibleFromInvisibleLine)
    {
      SourceOID = sourceOID;
    }

    public long SourceOID { get; }
  }
}

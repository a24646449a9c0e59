namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Returned by ProximityOperatorEx.QueryNearest() and ProximityOperatorEx.QueryNearestVertex.
  /// </summary>
  public sealed class ProximityResult
  {
    /// <summary>
    /// Fields are internal so the query code can fill them; callers only see read-only properties.
    /// </summary>
    internal double _distance = 0;
    internal int _partIndex = 0;
    internal MapPoint _point = null;
    /// <summary>
    /// Null point or segment indexes mean the query did not produce that index.
    /// </summary>
    internal int? _pointIndex = null;
    internal int? _segmentIndex = null;
    internal bool _rightSide = false;

    internal ProximityResult()
    {
    }

    /// <summary>
    /// Gets the distance between the two geometries.
    /// </summary>
    public double Distance
    {
      get
      {
        return _distance;
      }
    }

    /// <summary>
    /// Gets the 0-based index of the part of the target that is nearest to the input geometry.
    /// </summary>
    public int PartIndex
    {
      get
      {
        return _partIndex;
      }
    }

    /// <summary>
    /// Gets the map point on the target that is nearest to the input geometry.
    /// </summary>
    public MapPoint Point
    {
      get
      {
        return _point;
      }
    }

    /// <summary>
    /// Gets the 0-based index of the point of the target that is nearest to the input geometry.
    /// </summary>
    /// <remarks>
    /// <para>only valid if the target is a multipoint geometry.</para>
    /// </remarks>
    public int? PointIndex
    {
      get
      {
        return _pointIndex;
      }
    }

    /// <summary>
    /// Gets the 0-based index of the segment of the target that is nearest to the input geometry.
    /// </summary>
    public int? SegmentIndex
    {
      get
      {
        return _segmentIndex;
      }
    }

    /// <summary>
    /// Gets the sidedness of the target geometry relative to the input geometry. For queries where the input geometry is a point and the target geometry is a polyline only true indicates a left side, for all other dimensionalities false indicates left side and true indicates right side.
    /// </summary>
    public bool IsRightSide
    {
      get
      {
        return _rightSide;
      }
    }
  }
}

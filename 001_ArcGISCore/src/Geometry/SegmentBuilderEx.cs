/*
 * Provides the shared base for segment builders: a factory that picks a line, cubic Bezier or
 * elliptic arc builder by testing the segment's kind, plus start and end points, an emptiness
 * check and a spatial reference. Derived builders produce the result through ToSegment and report
 * their kind through SegmentBuilderType. The constructors that take a segment, points or
 * coordinates reject null or empty input, while the one taking only a spatial reference creates
 * its own points.
 */
using System;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Base type for all SegmentBuilderEx.
  /// </summary>
  public abstract class SegmentBuilderEx
  {
    #region SegmentBuilder Construction

    /// <summary>
    /// Creates a SegmentBuilderEx based on the Segment type.
    /// </summary>
    public static SegmentBuilderEx ConstructSegmentBuilder(Segment segment)
    {
      if (segment == null)
        throw new ArgumentNullException();
      // The tests run in this order and the first match wins; a segment of any other kind falls
      // through to the ArgumentException.
      if (Utilities.IsLineSegment(segment))
        return new LineBuilderEx((LineSegment)segment);
      if (Utilities.IsCubicBezier(segment))
        return new CubicBezierBuilderEx((CubicBezierSegment)segment);
      if (Utilities.IsEllipticArc(segment))
        return new EllipticArcBuilderEx((EllipticArcSegment)segment);
     
      throw new ArgumentException(GeometryResources.UnsupportedGeometryType);
    }

    #endregion SegmentBuilder Construction

    public SpatialReference SpatialReference { get; set; }

    public abstract Segment ToSegment();

    public virtual MapPoint StartPoint
    {
      get { return _startPoint; }
      set
      {
        // This base setter only rejects null.
        if (value == null)
          throw new ArgumentNullException();

        _startPoint = value;
      }
    }
    public virtual MapPoint EndPoint
    {
      get { return _endPoint; }
      set
      {
        if (value == null)
          throw new ArgumentNullException();

        _endPoint = value;
      }
    }
    
    /// <summary>
    /// Returns true if this builder is currently empty, that is, it has no points.
    /// </summary>
    public bool IsEmpty
    {
      get
      {
        // Either point being empty makes the builder empty; a null point does not count as empty,
        // so a builder with both points null reports false.
        return ((_startPoint != null && _startPoint.IsEmpty) ||
                (_endPoint != null && _endPoint.IsEmpty));
      }
    }

    /// <summary>
    /// Empty the contents of a SegmentBuilderEx.
    /// </summary>
    public void SetEmpty()
    {
      // Assigns new point objects instead of changing the current ones, so points already read
      // from StartPoint or EndPoint are not affected.
      _startPoint = MapPointBuilderEx.CreateMapPoint();
      _endPoint = MapPointBuilderEx.CreateMapPoint();
    }

    #region private and protected
    private protected SegmentBuilderEx(SpatialReference spatialReference = null)
    {
      _startPoint = new MapPoint(false);
      _endPoint = new MapPoint(false);

      this.SpatialReference = spatialReference;
    }

    private protected SegmentBuilderEx(Segment segment, SpatialReference spatialReference)
    {
      if (segment == null)
        throw new ArgumentNullException();

      Utilities.CheckForNullOrEmptyGeometry(segment.StartPoint);
      Utilities.CheckForNullOrEmptyGeometry(segment.EndPoint);

      // The segment's own points are stored, but the spatial reference comes from the parameter,
      // not from the segment.
      _startPoint = segment.StartPoint;
      _endPoint = segment.EndPoint;
      this.SpatialReference = spatialReference;
    }

    private protected SegmentBuilderEx(MapPoint startPoint, MapPoint endPoint, SpatialReference spatialReference)
    {
      Utilities.CheckForNullOrEmptyGeometry(startPoint);
      Utilities.CheckForNullOrEmptyGeometry(endPoint);
     
      _startPoint = startPoint;
      _endPoint = endPoint;
      this.SpatialReference = spatialReference;
    }

    private protected SegmentBuilderEx(Coordinate3D startCoord, Coordinate3D endCoord, SpatialReference spatialReference)
    {
      // Only X and Y are tested for emptiness; the points are built with no spatial reference,
      // while the builder keeps the one passed in.
      if (startCoord.IsXYEmpty || endCoord.IsXYEmpty)
        throw new ArgumentException(GeometryResources.EmptyCoordinate);

      _startPoint = startCoord.ToMapPoint(null);
      _endPoint = endCoord.ToMapPoint(null);
      this.SpatialReference = spatialReference;
    }

    private protected static bool IsPoint(MapPoint startPoint, MapPoint endPoint)
    {
      bool isPoint = false;
      // Uses exact floating-point equality, so (1, 2) and (1, 2.0000001) are not the same point; Z
      // is compared only when either point has Z.
      if (startPoint.X == endPoint.X && startPoint.Y == endPoint.Y)
      {
        if (startPoint.HasZ || endPoint.HasZ)
        {
          if (startPoint.Z == endPoint.Z)
            isPoint = true;
        }
        else
        {
          isPoint = true;
        }
      }
      return isPoint;
    }
    #endregion
 
    private protected MapPoint _startPoint;
    private protected MapPoint _endPoint;

    internal abstract SegmentBuilderType SegmentBuilderType { get; }
  }
}

using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Abstract base class for the various segment geometric (<c>LineSegment</c>, <c>CircularArc</c>, <c>EllipticArcSegment</c> and <c>BezierCurveSegment</c>) classes.
  /// </summary>
  /// <remarks>
  /// <para>A segment is the line or curve between adjacent points that comprise a portion of an ArcGIS.Core.Geometry.Multipart. For example, Polygon and Polyline consist of Segments organized in collections called Parts. </para>
  /// <para>There are four different types of Segment that determine the type of curving possible between adjacent vertices organized in a <c>Multipart</c> (Polygon and Polyline)</para>
  /// <para>The shapes of segments can vary in the <c>Multipart</c> geometry. An offset or smooth transition is represented using LineSegment, CircularArc, EllipticArcSegment, and BezierCurveSegment. The interior angle defines the direction of the pend. If the angle is negative, the direction will be left, and if positive, the direction will be right.</para>
  /// </remarks>
  public abstract class Segment
  {
    protected internal MapPoint _startPoint;
    protected internal MapPoint _endPoint;
    /// <summary>
    /// When no reference is passed, it is taken from the endpoints via
    /// CheckForEqualSpatialReferences.
    /// </summary>
    protected internal SpatialReference _sr; // spatial reference always lives on the segment 
    /// <summary>
    /// -1 marks the length as not yet computed.
    /// </summary>
    protected internal double _length = -1.0;

    internal Segment(MapPoint start, MapPoint end, SpatialReference sr, bool isPoint = false)
    {
      _startPoint = start;
      _endPoint = end;
      IsPoint = isPoint;
      if (sr == null)
      {
        _sr = Utilities.CheckForEqualSpatialReferences(start, end);
      }
      else
      {
        _sr = sr;
      }
    }

    internal bool IsPoint { get; set; }

    #region Abstract Impl members

    /// <summary>
    /// Gets the type of the segment.
    /// </summary>
    /// <value>The type of the segment.</value>
    public abstract SegmentType SegmentType { get; }

    /// <summary>
    /// Gets a value indicating whether the segment is a curve.
    /// </summary>
    /// <value><c>true</c> if curve; otherwise, <c>false</c>.</value>
    public abstract bool IsCurve { get; }

    /// <summary>
    /// Gets the length of the segment in linear units.
    /// </summary>
    public abstract double Length { get; }

    internal abstract byte[] ShapeBuffer { get; }

    protected abstract bool IsEqualImpl(Segment other);

    internal abstract void SplitAtDistance(double distance, out Segment segment1, out Segment segment2);

    #endregion

    /// <summary>
    /// Gets the spatial reference.
    /// </summary>
    /// <value>The spatial reference.</value>
    public SpatialReference SpatialReference
    {
      // A reference with no property values is treated as unknown and reported as null.
      get
      {
        // Test for the "Unknown" spatial reference 
        if (_sr != null && !_sr.SpatialReferenceProps.HasValue)
        {
          return null;
        }
        return _sr;
      }
    }

    /// <summary>
    /// Gets the start point.
    /// </summary>
    /// <value>The start point.</value>
    /// <remarks>
    /// <para>It is more efficient to access a segment's start point by enumerating the points on the <c>Multipart</c> geometry that defines the <c>Segment</c>. As each segment in the geometry defines the end point of the previous segment, use the <c>Multipart.Parts</c> property to visit one point for each Segment in the <c>Multipart</c> geometry.</para>
    /// </remarks>
    public MapPoint StartPoint
    {
      get
      {
        // the segment's spatial reference could have been set to null.
        if (_startPoint.SpatialReference == null && _sr != null)
        {
          _startPoint._sr = _sr;
        }
        return _startPoint;
      }
    }

    /// <summary>
    /// Gets the end point.
    /// </summary>
    /// <value>The end point.</value>
    /// <remarks>
    /// <para>This segment-based point may have different <c>Z</c> and <c>M</c> coordinate values than from Multipart geometry start point via <c>Multipart.Points</c> property at index zero.</para>
    /// <para>To compute the present segment's end-point, use the next segment in the <c>Multipart.Parts</c> colection (if it exist). Then for that next segment, use StartPoint - because a segment's start point is the previous segment's end point.</para>
    /// </remarks>
    public MapPoint EndPoint
    {
      get
      {
        // the segment's spatial reference could have been set to null.
        if (_endPoint.SpatialReference == null && _sr != null)
        {
          _endPoint._sr = _sr;
        }
        return _endPoint;
      }
    }

    /// <summary>
    /// Gets the start coordinate.
    /// </summary>
    public Coordinate2D StartCoordinate => _startPoint.Coordinate2D;

    /// <summary>
    /// Gets the end coordinate.
    /// </summary>
    public Coordinate2D EndCoordinate => _endPoint.Coordinate2D;

    #region Equality

    /// <summary>
    /// Compares the geometric, graphical, and non-topological, non-geometric stored field equality between two segments.
    /// </summary>
    /// <param name="other">The segment to compare.</param>
    /// <returns><c>true</c> when the two segments are equal; otherwise, <c>false</c>.</returns>
    /// <remarks><para>Comparing geometries for equivalence does not consider spatial reference match. </para></remarks>
    public bool IsEqual(Segment other)
    {
      // PropertiesAreEqual returns 0, 1 or -1; only -1 goes on to the costlier shape comparison.
      var testresult = PropertiesAreEqual(other);       // null or same instance or common properties
      if (testresult == 0) return false;
      if (testresult == 1) return true;
      // now actually compare shape buffers
      return IsEqualImpl(other);
    }

    /// <summary>
    /// Do check for null, reference equality, and common property equivalence.
    /// <para>returns -1 when more testing is required to determine equivalence</para>
    /// <para>returns 0 when not equal</para>
    /// <para>returns 1 when equal</para></summary>
    /// <param name="other"></param>
    /// <returns></returns>
    private int PropertiesAreEqual(Segment other)
    {
      if (other == null)
      {
        return 0;
      }
      if (ReferenceEquals(this, other))
      {
        return 1;
      }

      // check the properties that we can cheaply compare
      if (SegmentType != other.SegmentType)
      {
        return 0;
      }
      if (!StartPoint.IsEqual(other.StartPoint))
      {
        return 0;
      }
      if (!EndPoint.IsEqual(other.EndPoint))
      {
        return 0;
      }

      // The spatial reference test runs last because it costs the most of the cheap checks; two
      // null references count as a match.
      if (!SpatialReference.AreEqual(SpatialReference, other.SpatialReference, false, true))
      {
        // both can't be null - otherwise AreEqual would have caught it.
        if ((SpatialReference != null) || (other.SpatialReference != null))
        {
          return 0;
        }
      }

      return -1;
    }

    #endregion
  }
}

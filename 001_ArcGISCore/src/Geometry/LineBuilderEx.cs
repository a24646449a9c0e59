namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// The LineBuilderEx class is used to construct a <see cref="LineSegment" /> object.
  /// </summary>
  public sealed class LineBuilderEx : SegmentBuilderEx
  {
    /// <summary>
    ///Initializes a new instance of the LineBuilderEx class.
    /// </summary>
    /// <param name="segment">Segment to use to initialize the segment builder.</param>
    /// <param name="spatialReference">The spatial reference. (optional)</param>
    /// <remarks>
    /// <para>The LineBuilderEx constructor copies the Start and Stop coordinates from the input LineSegment to the new segment builder.
    /// If the input segment is set to NaN Empty, NaNs are copied and null is returned when building a segment.<br />
    /// For z/m-aware geometries with 1 vertex the z/m values are simply copied to the new geometry.
    /// <br />
    /// If the LineSegment is null, an exception is thrown.
    /// </para>
    /// </remarks>
    public LineBuilderEx(LineSegment segment, SpatialReference spatialReference = null)
      : base(segment, spatialReference)
    {
    }

    /// <summary>
    ///Initializes a new instance of the LineBuilderEx class.
    /// </summary>
    /// <param name="startPoint">The start point.</param>
    /// <param name="endPoint">The end point.</param>
    /// <param name="spatialReference">The spatial reference. (optional)</param>
    /// <remarks>
    /// <para>The LineBuilderEx constructor copies the Start and Stop coordinates from the input start and end points to the new segment builder.
    /// For z/m-aware geometries with 1 vertex the z/m values are simply copied to the new geometry.
    /// <br />
    /// If the start or end point are null, an exception is thrown.
    /// </para>
    /// </remarks>
    public LineBuilderEx(MapPoint startPoint, MapPoint endPoint, SpatialReference spatialReference = null)
      : base(startPoint, endPoint, spatialReference)
    {
    }

    /// <summary>
    ///Initializes a new instance of the LineBuilderEx class.
    /// </summary>
    /// <param name="startPoint">The start point.</param>
    /// <param name="endPoint">The end point.</param>
    /// <param name="spatialReference">The spatial reference. (optional)</param>
    /// <remarks>
    /// <para>The LineBuilderEx constructor copies the Start and Stop coordinates from the input 2D coordinates to the new segment builder.
    /// If the input point(s) are 2D Empty, NaNs are copied and null is returned when building a segment.<br />
    /// </para>
    /// </remarks>
    public LineBuilderEx(Coordinate2D startPoint, Coordinate2D endPoint, SpatialReference spatialReference = null)
      : base(startPoint.ToMapPoint(), endPoint.ToMapPoint(), spatialReference)
    {
    }

    /// <summary>
    ///Initializes a new instance of the LineBuilderEx class.
    /// </summary>
    /// <param name="startPoint">The start point.</param>
    /// <param name="endPoint">The end point.</param>
    /// <param name="spatialReference">The spatial reference. (optional)</param>
    /// <remarks>
    /// <para>The LineBuilderEx constructor copies the Start and Stop coordinates from the input 3D coordinates to the new segment builder.
    /// If the input point(s) are 3D Empty, NaNs are copied and null is returned when building a segment.<br />
    /// </para>
    /// </remarks>
    public LineBuilderEx(Coordinate3D startPoint, Coordinate3D endPoint, SpatialReference spatialReference = null)
      : base(startPoint, endPoint, spatialReference)
    {
    }

    #region Static Functions

    /// <summary>
    ///Creates a line segment with the specified spatial reference.
    ///Note that if the segment's z/m values are NaN's when they're not supposed to be, NaNs will be used as the z/m values
    ///when creating the segment.
    /// </summary>
    /// <param name="segment">Segment.</param>
    /// <param name="spatialReference">The spatial reference.(optional)</param>
    /// <returns /><exception cref="System.ArgumentNullException">When the input segment is null.</exception>
    /// <returns /><exception cref="System.InvalidOperationException">If the start and end points are NaN empty, the builder cannot be converted to a valid segment.</exception>
    public static LineSegment CreateLineSegment(LineSegment segment, SpatialReference spatialReference = null)
    {
      // The exception is thrown without a parameter name.
      if (segment == null)
      {
        // exception
        throw new System.ArgumentNullException();
      }
      // An explicit spatial reference overrides the segment's own. Passing null keeps the input
      // segment's reference.
      var sr = spatialReference ?? segment.SpatialReference;
      // The point flag is taken over from the input segment rather than recomputed from its ends.
      return new LineSegment(segment.StartPoint, segment.EndPoint, sr, segment.IsPoint);
    }

    /// <summary>
    ///Creates a line segment with the specified spatial reference.
    ///Note that if the end points z/m values are NaN's when they're not supposed to be, NaNs will be used as the z/m values
    ///when creating the segment.
    /// </summary>
    /// <param name="startPoint">The start point.</param>
    /// <param name="endPoint">The end point.</param>
    /// <param name="spatialReference">The spatial reference.(optional)</param>
    /// <returns /><exception cref="System.ArgumentNullException">If either the startPoint or endPoint are null.</exception>
    /// <returns /><exception cref="System.InvalidOperationException">If creating the segment fails.</exception>
    /// <returns /><exception cref="System.InvalidOperationException">If the start and end points are NaN empty, the builder cannot be converted to a valid segment.</exception>
    public static LineSegment CreateLineSegment(MapPoint startPoint, MapPoint endPoint, SpatialReference spatialReference = null)
    {
      // Null or empty points are rejected here, before any HasZ, HasM or HasID access below.
      ArcGIS.Core.Internal.Utilities.CheckForNullOrEmptyGeometry(startPoint);
      ArcGIS.Core.Internal.Utilities.CheckForNullOrEmptyGeometry(endPoint);
      // Only when the two points disagree on Z, M or ID awareness are both rebuilt with the union
      // of the flags. For example, a Z-aware start and a non-Z-aware end both come out Z-aware, so
      // the segment gets one attribute set for both ends. The Z, M and ID values are copied as the
      // points report them.
      if (
        (startPoint.HasZ != endPoint.HasZ) ||
        (startPoint.HasM != endPoint.HasM) ||
        (startPoint.HasID != endPoint.HasID)
        )
      {
        // we need to go through the extra effort of creating new points with a common attribute set.
        var coord1 = new ArcGIS.Core.Internal.Geometry.Coordinate(
          startPoint.X, startPoint.Y, startPoint.Z, startPoint.M, startPoint.ID,
          startPoint.HasZ || endPoint.HasZ, startPoint.HasM || endPoint.HasM, startPoint.HasID || endPoint.HasID);
        // Reassigning startPoint before coord2 is built does not change coord2's flags. The new
        // start already carries the union, so OR-ing its flags with endPoint's gives the same
        // result.
        startPoint = coord1.ToMapPoint();

        var coord2 = new ArcGIS.Core.Internal.Geometry.Coordinate(
          endPoint.X, endPoint.Y, endPoint.Z, endPoint.M, endPoint.ID,
          startPoint.HasZ || endPoint.HasZ, startPoint.HasM || endPoint.HasM, startPoint.HasID || endPoint.HasID);
        endPoint = coord2.ToMapPoint();
      }
      // This is computed after alignment, so the check sees the points that actually go into the
      // segment.
      bool ispoint = IsPoint(startPoint, endPoint);
      // The spatial reference is passed as given. When it is null, nothing here falls back to one
      // taken from the points.
      return new LineSegment(startPoint, endPoint, spatialReference, ispoint);
    }

    /// <summary>
    ///Creates a line segment with the specified spatial reference.
    /// </summary>
    /// <param name="startPoint">The start point.</param>
    /// <param name="endPoint">The end point.</param>
    /// <param name="spatialReference">The spatial reference.(optional)</param>
    /// <returns /><exception cref="System.ArgumentNullException">If either the startPoint or endPoint are 2D empty.</exception>
    /// <returns /><exception cref="System.InvalidOperationException">If creating the segment fails.</exception>
    /// <returns /><exception cref="System.InvalidOperationException">If the start and end points are NaN empty, the builder cannot be converted to a valid segment.</exception>
    public static LineSegment CreateLineSegment(Coordinate2D startPoint, Coordinate2D endPoint, SpatialReference spatialReference = null)
    {
      // Coordinate2D is a value type, so "missing" input means empty here, and it is reported as
      // ArgumentNullException.
      if (startPoint.IsEmpty || endPoint.IsEmpty)
      {
        // exception
        throw new System.ArgumentNullException();
      }
      // This compares X and Y exactly, with no tolerance. (1,2) and (1,2) give true, while (1,2)
      // and (1,2.0000001) give false. Empty coordinates never get this far because of the check
      // above.
      bool ispoint = (startPoint.X == endPoint.X) && (startPoint.Y == endPoint.Y);
      return new LineSegment(startPoint.ToMapPoint(), endPoint.ToMapPoint(), spatialReference, ispoint);
    }

    /// <summary>
    ///Creates a line segment with the specified spatial reference.
    /// </summary>
    /// <param name="startPoint">The start point.</param>
    /// <param name="endPoint">The end point.</param>
    /// <param name="spatialReference">The spatial reference.(optional)</param>
    /// <returns /><exception cref="System.ArgumentException">If either the startPoint or endPoint are 3D empty.</exception>
    /// <returns /><exception cref="System.InvalidOperationException">If creating the segment fails.</exception>
    public static LineSegment CreateLineSegment(Coordinate3D startPoint, Coordinate3D endPoint, SpatialReference spatialReference = null)
    {
      // Only X and Y emptiness is checked, so a coordinate with an empty Z still gets through.
      // This overload throws ArgumentException, unlike the 2D overload.
      if (startPoint.IsXYEmpty || endPoint.IsXYEmpty)
      {
        // exception
        throw new System.ArgumentException();
      }
      // Z takes part in the comparison, and it uses exact equality with no tolerance. Two NaN Z
      // values are treated as equal. So (1,2,NaN) and (1,2,NaN) are flagged as a point, as are
      // (1,2,3) and (1,2,3).
      bool ispoint = (startPoint.X == endPoint.X) && (startPoint.Y == endPoint.Y) &&
        ((startPoint.Z == endPoint.Z) || (double.IsNaN(startPoint.Z) && double.IsNaN(endPoint.Z)));
      return new LineSegment(startPoint.ToMapPoint(), endPoint.ToMapPoint(), spatialReference, ispoint);
    }

    #endregion

    #region Methods

    /// <summary>
    ///Returns the start and end <see cref="MapPoint">map points</see> from the builder.
    /// </summary>
    /// <param name="startPoint">The start map point of the segment if the method call is successful.</param>
    /// <param name="endPoint">The end map point of the segment if the method call is successful.</param>
    /// <remarks><para>
    /// If the start/end points are 2D empty the map points will be NaN Empty.
    /// </para></remarks>
    public void QueryCoords(out MapPoint startPoint, out MapPoint endPoint)
    {
      // This hands back the builder's current ends. If no valid points were set, these follow
      // whatever StartPoint and EndPoint currently hold.
      startPoint = StartPoint;
      endPoint = EndPoint;
    }

    /// <summary>
    ///Sets the start and end points of the segment.
    /// </summary>
    /// <param name="startPoint">The start point of the segment.</param>
    /// <param name="endPoint">The end point of the segment.</param>
    /// <remarks>
    /// <para>
    /// If both the start/end points are 2d empty NaNs will be copied and a null segment will be returned.
    /// Note that the non z or m aware points will be ignored and a valid segment will be created if it is possible.
    /// </para>
    /// </remarks><exception cref="System.ArgumentNullException">If either the startPoint or endPoint are null.</exception>
    public void SetCoords(MapPoint startPoint, MapPoint endPoint)
    {
      // Both arguments are checked before either is assigned. If one is null, the builder keeps
      // both of its old ends.
      if (startPoint == null || endPoint == null)
      {
        // exception
        throw new System.ArgumentNullException();
      }
      // The points are stored as given. Any alignment of their Z, M or ID awareness is left to
      // whatever consumes StartPoint and EndPoint.
      StartPoint = startPoint;
      EndPoint = endPoint;
    }

    /// <summary>
    ///Converts the builder to a segment.
    /// </summary>
    /// <returns>The segment.</returns>
    /// <remarks>
    /// <para>When you call ToSegment the builder converts itself into the new <see cref="LineSegment">LineSegment</see>.
    /// If the two points are the same, the segment is flagged as a point.
    /// The builder's z/m aware settings are also used to flag the segment.
    /// For example if the segment is defined as z aware. The resulting segment will be also be z aware.
    /// </para>
    /// <para>Any existing geometry returned from the builder is irrelevant since everything is up to date with the objects in the segment builder.
    /// </para>
    /// </remarks>
    /// <exception cref="System.InvalidOperationException">If the start and end points are NaN empty, the builder cannot be converted to a valid segment.</exception>
    public override LineSegment ToSegment()
    {
      // The flag is recomputed on every call, so it reflects the most recent SetCoords or property
      // change rather than the state at construction.
      bool ispoint = IsPoint(StartPoint, EndPoint);
      return new LineSegment(StartPoint, EndPoint, this.SpatialReference, ispoint);
    }

    #endregion

    #region Properties

    /// <summary>
    ///Get the segment builder type.
    /// </summary>
    /// <value>The segment builder type.</value>
    internal override SegmentBuilderType SegmentBuilderType => SegmentBuilderType.Line;

    #endregion
  }
}

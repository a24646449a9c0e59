using ArcGIS.Core.Internal.Geometry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Provides specific editing operations for a Cubic Bezier <see cref="CubicBezierSegment"/>.
  /// </summary>
  /// <remarks>
  /// <para>
  /// These APIs are used to create a new Cubic Bezier <see cref="CubicBezierSegment"/>. Once a Bezier Segment has been built using these APIs it can be
  /// used to create a new segment using <see cref="ToSegment()">ToSegment</see> .
  /// It can also be used to modify an exisitng segment in a Polyline or Polygon using <see cref="Part"/> methods.
  /// </para>
  /// <para>Runs on the MCT.</para>
  /// </remarks>
  public sealed class CubicBezierBuilder : SegmentBuilder
  {
    /// <summary>
    /// Gets the class id of the builder.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Parse("c8970bdc-b15b-11d1-a2d3-0000f8775fbf");
    }

    /// <returns>
    /// A new CubicBezierBuilder instance.
    /// </returns>
    /// <remarks>
    /// <para>
    /// This is the same as calling the CubicBezierBuilder constructor with the CubicBezierSegment parameters.
    /// </para>
    /// </remarks>
    /// <param name="cubicBezier"><see cref="CubicBezierSegment"/>.</param>
    /// <exception cref="System.ArgumentNullException">
    /// The specified <see cref="CubicBezierSegment"/> is null.
    /// </exception>
    public CubicBezierBuilder(CubicBezierSegment cubicBezier) : this(cubicBezier, true)
    {
    }

    /// <summary>
    /// Initializes a new instance of the CubicBezierBuilder class which defines a cubic bezier segment.
    /// </summary>
    /// <param name="startPt">A <see cref="MapPoint"/> that defines the starting point of the cubic bezier.</param>
    /// <param name="controlPt1">A <see cref="MapPoint"/> that defines the first control point in the cubic bezier.</param>
    /// <param name="controlPt2">A <see cref="MapPoint"/> that defines the second control point in the cubic bezier.</param>
    /// <param name="endPt">A <see cref="MapPoint"/> that defines the ending point of the cubic bezier.</param>
    /// <returns>A new CubicBezierBuilder instance.</returns>
    /// <exception cref="System.ArgumentNullException">
    /// <paramref name="startPt" />, <paramref name="controlPt1" />, <paramref name="controlPt2" />, or <paramref name="endPt" /> is null.
    /// </exception>
    public CubicBezierBuilder(MapPoint startPt, MapPoint controlPt1, MapPoint controlPt2, MapPoint endPt)
    {
      // All four points are checked before Construct is called, so a null argument throws before
      // the builder is set up.
      if (startPt == null || controlPt1 == null || controlPt2 == null || endPt == null)
        throw new ArgumentNullException();

      Construct();

      // All four points take part in setting the builder's spatial reference, which is not taken
      // from a parameter in this overload.
      this.SetSpatialReference(null, new[] { startPt, controlPt1, controlPt2, endPt });

      try
      {
        ICubicBezierIOP cubicBezierInterop = Interop.CubicBezier;

        IntPtr builderHandle = _handle;
        // SetCubicBezierCoords takes its arguments by ref, and a ref argument must be a variable.
        // Each point is therefore converted into a local first.
        Coordinate coordinate1 = (Coordinate)startPt;
        Coordinate coordinate2 = (Coordinate)controlPt1;
        Coordinate coordinate3 = (Coordinate)controlPt2;
        Coordinate coordinate4 = (Coordinate)endPt;

        cubicBezierInterop.SetCubicBezierCoords(builderHandle, ref coordinate1, ref coordinate2, ref coordinate3, ref coordinate4);
      }
      catch (COMException comExc)
      {
        // Only COMException is translated into a geometry exception. Any other exception passes
        // through unchanged.
        throw GeometryExceptionTranslator.TranslateException(comExc);
      }
    }

    /// <summary>
    /// Initializes a new instance of the CubicBezierBuilder class which defines a cubic bezier segment.
    /// </summary>
    /// <param name="startPt">A <see cref="MapPoint"/> that defines the starting point of the cubic bezier.</param>
    /// <param name="controlPt1">A <see cref="Coordinate2D"/> that defines the first control point in the cubic bezier.</param>
    /// <param name="controlPt2">A <see cref="Coordinate2D"/> that defines the second control point in the cubic bezier.</param>
    /// <param name="endPt">A <see cref="MapPoint"/> that defines the ending point of the cubic bezier.</param>
    /// <returns>A new CubicBezierBuilder instance.</returns>
    /// <exception cref="System.ArgumentNullException">
    /// <paramref name="startPt" /> or <paramref name="endPt" /> is null.
    /// </exception>
    public CubicBezierBuilder(MapPoint startPt, Coordinate2D controlPt1, Coordinate2D controlPt2, MapPoint endPt)
    {
      // Only the end points can be null here. The control points are Coordinate2D and are not
      // checked.
      if (startPt == null || endPt == null)
        throw new ArgumentNullException();

      Construct();

      // Only the start and end points carry a spatial reference here. The control points are
      // Coordinate2D and take no part.
      this.SetSpatialReference(null, new[] { startPt, endPt });

      try
      {
        ICubicBezierIOP cubicBezierInterop = Interop.CubicBezier;

        IntPtr builderHandle = _handle;
        Coordinate coordinate1 = (Coordinate)startPt;
        Coordinate coordinate2 = (Coordinate)controlPt1;
        Coordinate coordinate3 = (Coordinate)controlPt2;
        Coordinate coordinate4 = (Coordinate)endPt;

        cubicBezierInterop.SetCubicBezierCoords(builderHandle, ref coordinate1, ref coordinate2, ref coordinate3, ref coordinate4);
      }
      catch (COMException comExc)
      {
        throw GeometryExceptionTranslator.TranslateException(comExc);
      }
    }

    /// <summary>
    /// Initializes a new instance of the CubicBezierBuilder class which defines a cubic bezier segment.
    /// </summary>
    /// <param name="startPt">A <see cref="Coordinate2D"/> that defines the starting point of the cubic bezier.</param>
    /// <param name="controlPt1">A <see cref="Coordinate2D"/> that defines the first control point in the cubic bezier.</param>
    /// <param name="controlPt2">A <see cref="Coordinate2D"/> that defines the second control point in the cubic bezier.</param>
    /// <param name="endPt">A <see cref="Coordinate2D"/> that defines the ending point of the cubic bezier.</param>
    /// <param name="spatialReference">A <see cref="SpatialReference"/> that defines the spatial reference of the cubic bezier.</param>
    /// <returns>A new CubicBezierBuilder instance.</returns>
    public CubicBezierBuilder(Coordinate2D startPt, Coordinate2D controlPt1, Coordinate2D controlPt2, Coordinate2D endPt, SpatialReference spatialReference = null)
    {
      Construct();
      // The reference is taken as given, null included. No point can disagree with it, since none
      // of the inputs carries one.
      this.SpatialReference = spatialReference;

      try
      {
        ICubicBezierIOP cubicBezierInterop = Interop.CubicBezier;

        IntPtr builderHandle = _handle;
        Coordinate coordinate1 = (Coordinate)startPt;
        Coordinate coordinate2 = (Coordinate)controlPt1;
        Coordinate coordinate3 = (Coordinate)controlPt2;
        Coordinate coordinate4 = (Coordinate)endPt;

        cubicBezierInterop.SetCubicBezierCoords(builderHandle, ref coordinate1, ref coordinate2, ref coordinate3, ref coordinate4);
      }
      catch (COMException comExc)
      {
        throw GeometryExceptionTranslator.TranslateException(comExc);
      }
    }

    /// <summary>
    /// Initializes a new instance of the CubicBezierBuilder class which defines a cubic bezier segment.
    /// </summary>
    /// <param name="points">An <see cref="System.Collections.Generic.IEnumerable{T}"/> of 4 <see cref="MapPoint"/>(s) that define the points of a cubic bezier.</param>
    /// <returns>A new CubicBezierBuilder instance.</returns>
    /// <exception cref="System.ArgumentNullException">
    /// <paramref name="points" /> is null.
    /// </exception>
    /// <exception cref="System.ArgumentException">
    /// <paramref name="points" /> does not contain 4(four) MapPoint(s).
    /// </exception>
    public CubicBezierBuilder(IEnumerable<MapPoint> points)
    {
      if (points == null)
        throw new ArgumentNullException();

      // Count() and each later ElementAt call walk the sequence separately, up to five passes in
      // all. The sequence must therefore yield the same four points, in the same order, every time
      // it is enumerated.
      if (points.Count() != 4)
        throw new ArgumentException(GeometryResources.CubicBezierWrongNumberOfPoints);

      Construct();

      this.SetSpatialReference(null, points);

      try
      {
        ICubicBezierIOP cubicBezierInterop = Interop.CubicBezier;

        IntPtr builderHandle = _handle;
        Coordinate coordinate1 = (Coordinate)points.ElementAt(0);
        Coordinate coordinate2 = (Coordinate)points.ElementAt(1);
        Coordinate coordinate3 = (Coordinate)points.ElementAt(2);
        Coordinate coordinate4 = (Coordinate)points.ElementAt(3);

        cubicBezierInterop.SetCubicBezierCoords(builderHandle, ref coordinate1, ref coordinate2, ref coordinate3, ref coordinate4);
      }
      catch (COMException comExc)
      {
        throw GeometryExceptionTranslator.TranslateException(comExc);
      }
    }

    /// <summary>
    /// Initializes a new instance of the CubicBezierBuilder class which defines a cubic bezier segment.
    /// </summary>
    /// <param name="coordinates">An <see cref="System.Collections.Generic.IEnumerable{T}"/> of 4 <see cref="Coordinate2D"/>(s) that define the points of a cubic bezier.</param>
    /// <param name="spatialReference">A <see cref="SpatialReference"/> that defines the spatial reference of the cubic bezier.</param>
    /// <returns>A new CubicBezierBuilder instance.</returns>
    /// <exception cref="System.ArgumentNullException">
    /// <paramref name="coordinates" /> is null.
    /// </exception>
    /// <exception cref="System.ArgumentException">
    /// <paramref name="coordinates" /> does not contain 4(four) Coordinate2D(s).
    /// </exception>
    public CubicBezierBuilder(IEnumerable<Coordinate2D> coordinates, SpatialReference spatialReference = null)
    {
      if (coordinates == null)
        throw new ArgumentNullException();

      // Count() and the four ElementAt calls each enumerate the coordinates again. The sequence
      // must give the same four items on every pass.
      if (coordinates.Count() != 4)
        throw new ArgumentException(GeometryResources.CubicBezierWrongNumberOfPoints);

      Construct();

      this.SpatialReference = spatialReference;

      try
      {
        ICubicBezierIOP cubicBezierInterop = Interop.CubicBezier;

        IntPtr builderHandle = _handle;
        Coordinate coordinate1 = (Coordinate)coordinates.ElementAt(0);
        Coordinate coordinate2 = (Coordinate)coordinates.ElementAt(1);
        Coordinate coordinate3 = (Coordinate)coordinates.ElementAt(2);
        Coordinate coordinate4 = (Coordinate)coordinates.ElementAt(3);

        cubicBezierInterop.SetCubicBezierCoords(builderHandle, ref coordinate1, ref coordinate2, ref coordinate3, ref coordinate4);
      }
      catch (COMException comExc)
      {
        throw GeometryExceptionTranslator.TranslateException(comExc);
      }
    }

    #region Static methods

    /// <summary>
    /// Provides an immutable representation (a segment) of CubicBezierBuilder.
    /// </summary>
    /// <remarks>This is the same as using ToSegment</remarks>
    /// <param name="cubicBezier">A <see cref="CubicBezierSegment"/>.</param>
    /// <param name="spatialReference">An <see cref="SpatialReference"/>. If null, <paramref name="cubicBezier" />'s SpatialReference is used.</param>
    /// <returns>A <see cref="CubicBezierSegment"/>.</returns>
    /// <exception cref="System.ArgumentNullException">
    /// <paramref name="cubicBezier" /> is null.
    /// </exception>
    /// <exception cref="System.ArgumentException">
    /// <paramref name="spatialReference" /> is null and <paramref name="cubicBezier" /> is empty.
    /// </exception>
    public static CubicBezierSegment CreateCubicBezierSegment(CubicBezierSegment cubicBezier, SpatialReference spatialReference = null)
    {
      if (cubicBezier == null)
        throw new ArgumentNullException();

      // The explicit argument wins. For example, passing a reference re-tags the copied
      // coordinates, while passing null keeps cubicBezier's own reference.
      SpatialReference spatialRef = spatialReference ?? cubicBezier.SpatialReference;

      return new CubicBezierSegment(cubicBezier.StartPoint, cubicBezier.ControlPoint1, cubicBezier.ControlPoint2, cubicBezier.EndPoint, spatialRef);
    }

    /// <summary>
    /// Creates a new cubic bezier segment
    /// </summary>
    /// <param name="startPt">A <see cref="MapPoint"/> that defines the starting point of the cubic bezier.</param>
    /// <param name="controlPt1">A <see cref="Coordinate2D"/> that defines the first control point in the cubic bezier.</param>
    /// <param name="controlPt2">A <see cref="Coordinate2D"/> that defines the second control point in the cubic bezier.</param>
    /// <param name="endPt">A <see cref="MapPoint"/> that defines the ending point of the cubic bezier.</param>
    /// <param name="spatialReference">A <see cref="SpatialReference"/> that defines the spatial reference of the cubic bezier. Defaults to the spatial
    /// reference of <paramref name="startPt"/> or of <paramref name="endPt"/>.</param>
    /// <returns>
    /// The create segment, a type of cubic bezier curve segment.
    /// </returns>
    /// <exception cref="ArgumentNullException">
    /// startPt or endPt is null
    /// </exception>
    public static CubicBezierSegment CreateCubicBezierSegment(MapPoint startPt, Coordinate2D controlPt1, Coordinate2D controlPt2, MapPoint endPt, SpatialReference spatialReference = null)
    {
      if (startPt == null || endPt == null)
        throw new ArgumentNullException();

      // An explicit spatialReference wins, and the points are then not compared. Otherwise the
      // start and end references go through CheckForEqualSpatialReferences, and its result becomes
      // the segment's reference.
      SpatialReference spatialRef = spatialReference ?? Utilities.CheckForEqualSpatialReferences(startPt.SpatialReference, endPt.SpatialReference);
      return new CubicBezierSegment(startPt, controlPt1, controlPt2, endPt, spatialRef);
    }

    /// <summary>
    /// Creates a new cubic bezier segment
    /// </summary>
    /// <param name="startPt">A <see cref="MapPoint"/> that defines the starting point of the cubic bezier.</param>
    /// <param name="controlPt1">A <see cref="MapPoint"/> that defines the first control point in the cubic bezier.</param>
    /// <param name="controlPt2">A <see cref="MapPoint"/> that defines the second control point in the cubic bezier.</param>
    /// <param name="endPt">A <see cref="MapPoint"/> that defines the ending point of the cubic bezier.</param>
    /// <param name="spatialReference">A <see cref="SpatialReference"/> that defines the spatial reference of the cubic bezier. Defaults to the spatial
    /// reference of <paramref name="startPt"/> or of <paramref name="endPt"/>.</param>
    /// <returns>The create segment, a type of cubic bezier curve segment.</returns>
    /// <exception cref="ArgumentNullException">
    /// startPt or endPt is null
    /// </exception>
    public static CubicBezierSegment CreateCubicBezierSegment(MapPoint startPt, MapPoint controlPt1, MapPoint controlPt2, MapPoint endPt, SpatialReference spatialReference = null)
    {
      if (startPt == null || controlPt1 == null || controlPt2 == null || endPt == null)
        throw new ArgumentNullException();
      // Only the start and end references reach the comparison. The control points pass on as
      // Coordinate2D, so their spatial references play no part.
      return CreateCubicBezierSegment(startPt, (Coordinate2D)controlPt1, (Coordinate2D)controlPt2, endPt, spatialReference);
    }

    /// <summary>
    /// Creates a new cubic bezier segment
    /// </summary>
    /// <param name="startPt">A <see cref="Coordinate2D"/> that defines the starting point of the cubic bezier.</param>
    /// <param name="controlPt1">A <see cref="Coordinate2D"/> that defines the first control point in the cubic bezier.</param>
    /// <param name="controlPt2">A <see cref="Coordinate2D"/> that defines the second control point in the cubic bezier.</param>
    /// <param name="endPt">A <see cref="Coordinate2D"/> that defines the ending point of the cubic bezier.</param>
    /// <param name="spatialReference">A <see cref="SpatialReference"/> that defines the spatial reference of the cubic bezier.</param>
    /// <returns>
    /// The create segment, a type of cubic bezier curve segment.
    /// </returns>
    public static CubicBezierSegment CreateCubicBezierSegment(Coordinate2D startPt, Coordinate2D controlPt1, Coordinate2D controlPt2, Coordinate2D endPt, SpatialReference spatialReference = null)
    {
      // The start and end become MapPoints so the MapPoint overload can choose the reference. The
      // control points stay Coordinate2D.
      return CreateCubicBezierSegment(startPt.ToMapPoint(), controlPt1, controlPt2, endPt.ToMapPoint(), spatialReference);

    }

    /// <summary>
    /// Creates a new cubic bezier segment
    /// </summary>
    /// <param name="points">An <see cref="System.Collections.Generic.IEnumerable{T}"/> of 4 <see cref="MapPoint"/>(s) that define the points of a cubic bezier.</param>
    /// <param name="spatialReference">A <see cref="SpatialReference"/> that defines the spatial reference of the cubic bezier. Defaults to the spatial
    /// reference of <paramref name="points"/> first and last point.</param>
    /// <returns>
    /// The create segment, a type of cubic bezier curve segment.
    /// </returns>
    /// <exception cref="ArgumentNullException">
    /// points is null
    /// </exception>
    public static CubicBezierSegment CreateCubicBezierSegment(IEnumerable<MapPoint> points, SpatialReference spatialReference = null)
    {
      if (points == null)
        throw new ArgumentNullException();

      // The length is checked before any element is read, so a short sequence throws
      // ArgumentException and not an out-of-range error.
      if (points.Count() != 4)
        throw new ArgumentException(GeometryResources.CubicBezierWrongNumberOfPoints);

      // Only the first and last points supply spatial references. Elements 1 and 2 are read as
      // plain coordinates, so their references are ignored.
      var startPt = points.ElementAt(0);
      var endPt = points.ElementAt(3);

      SpatialReference spatialRef = spatialReference ?? Utilities.CheckForEqualSpatialReferences(startPt.SpatialReference, endPt.SpatialReference);

      return new CubicBezierSegment(startPt, (Coordinate2D)points.ElementAt(1), (Coordinate2D)points.ElementAt(2), endPt, spatialRef);
    }

    /// <summary>
    /// Creates a new cubic bezier segment
    /// </summary>
    /// <param name="coordinates">An <see cref="System.Collections.Generic.IEnumerable{T}"/> of 4 <see cref="Coordinate2D"/>(s) that define the points of a cubic bezier.</param>
    /// <param name="spatialReference">A <see cref="SpatialReference"/> that defines the spatial reference of the cubic bezier.</param>
    /// <returns>
    /// The create segment, a type of cubic bezier curve segment.
    /// </returns>
    /// <exception cref="ArgumentNullException">
    /// coordinates is null
    /// </exception>
    public static CubicBezierSegment CreateCubicBezierSegment(IEnumerable<Coordinate2D> coordinates, SpatialReference spatialReference = null)
    {
      if (coordinates == null)
        throw new ArgumentNullException();

      // Exactly four coordinates are required. Elements 0 and 3 become the end points, and 1 and 2
      // the control points.
      if (coordinates.Count() != 4)
        throw new ArgumentException(GeometryResources.CubicBezierWrongNumberOfPoints);

      var startPt = coordinates.ElementAt(0).ToMapPoint();
      var controlPt1 = coordinates.ElementAt(1);
      var controlPt2 = coordinates.ElementAt(2);
      var endPt = coordinates.ElementAt(3).ToMapPoint();

      return CreateCubicBezierSegment(startPt, controlPt1, controlPt2, endPt, spatialReference);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets and sets the start point of the cubic bezier.
    /// </summary>
    public MapPoint StartPoint
    {
      get
      {
        Coordinate coordinate = GetCoordinate(0);
        // The returned point is tagged with the builder's current spatial reference, not with the
        // reference of whichever point was last set.
        return coordinate.ToMapPoint(this.SpatialReference);
      }
      set
      {
        if (value == null)
          throw new ArgumentNullException();

        // The reference is compared before the stored coordinate changes. A point from another
        // spatial reference is therefore checked before it can replace the start.
        CheckForEqualSpatialReference(value.SpatialReference);

        // Indexes follow the order given to SetCubicBezierCoords: 0 start, 1 first control, 2
        // second control, 3 end.
        SetCoordinate(value, 0);
      }
    }

    /// <summary>
    /// Gets and sets the first control point of the cubic bezier.
    /// </summary>
    public Coordinate2D ControlPoint1
    {
      get
      {
        return (Coordinate2D)GetCoordinate(1);
      }
      set
      {
        // Control points carry no spatial reference, so no comparison applies before the write.
        SetCoordinate(value, 1);
      }
    }

    /// <summary>
    /// Gets and sets the second control point of the cubic bezier.
    /// </summary>
    public Coordinate2D ControlPoint2
    {
      get
      {
        return (Coordinate2D)GetCoordinate(2);
      }
      set
      {
        SetCoordinate(value, 2);
      }
    }

    /// <summary>
    /// Gets and sets the end point of the cubic bezier.
    /// </summary>
    public MapPoint EndPoint
    {
      get
      {
        Coordinate coordinate = GetCoordinate(3);
        // Like StartPoint, the result carries the builder's reference, not the one the assigned
        // point had.
        return coordinate.ToMapPoint(this.SpatialReference);
      }
      set
      {
        if (value == null)
          throw new ArgumentNullException();

        // The reference is checked before index 3 is written, so a rejected end point is caught
        // before the stored end changes.
        CheckForEqualSpatialReference(value.SpatialReference);

        SetCoordinate(value, 3);
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Queries the cubic bezier coords of the geometry.
    /// </summary>
    /// <param name="startPt">A <see cref="MapPoint"/> that defines the starting point of the cubic bezier.</param>
    /// <param name="controlPt1">A <see cref="Coordinate2D"/> that defines the first control point in the cubic bezier.</param>
    /// <param name="controlPt2">A <see cref="Coordinate2D"/> that defines the second control point in the cubic bezier.</param>
    /// <param name="endPt">A <see cref="MapPoint"/> that defines the ending point of the cubic bezier.</param>
    public void QueryCoords(out MapPoint startPt, out Coordinate2D controlPt1, out Coordinate2D controlPt2, out MapPoint endPt)
    {
      ValidateGeometryCall();

      // The array only receives the four out values of the native query, in start, control,
      // control, end order.
      var coords = new Coordinate[4];
      var queriedSR = new SpatialReferenceProperties();
      try
      {
        // The four out targets are array elements. The spatial reference is returned in the same
        // native call, so it matches the coordinates read.
        Interop.CubicBezier.QueryCubicBezierCoordsAndSRFromHandle(_handle, out coords[0], out coords[1], out coords[2], out coords[3], out queriedSR);
      }
      catch (COMException comExc)
      {
        throw GeometryExceptionTranslator.TranslateException(comExc);
      }

      // The spatial reference comes from the native query, not from this.SpatialReference. Both
      // end points share it, and the control points stay without one.
      var sr = ArcGIS.Core.Geometry.SpatialReference.CreateSpatialReferenceWrapper(queriedSR);
      startPt = new MapPoint(coords[0], sr);
      controlPt1 = (Coordinate2D)coords[1];
      controlPt2 = (Coordinate2D)coords[2];
      endPt = new MapPoint(coords[3], sr);
    }

    /// <summary>
    /// Given an existing CubicBezierBuilder, sets the coordinate points of the CubicBezierBuilder.
    /// </summary>
    /// <param name="startPt">A <see cref="MapPoint"/> that defines the starting point of the cubic bezier.</param>
    /// <param name="controlPt1">A <see cref="Coordinate2D"/> that defines the first control point in the cubic bezier.</param>
    /// <param name="controlPt2">A <see cref="Coordinate2D"/> that defines the second control point in the cubic bezier.</param>
    /// <param name="endPt">A <see cref="MapPoint"/> that defines the ending point of the cubic bezier.</param>
    /// <exception cref="ArgumentNullException">
    /// startPt or endPt is null
    /// </exception>
    public void SetCoords(MapPoint startPt, Coordinate2D controlPt1, Coordinate2D controlPt2, MapPoint endPt)
    {
      if (startPt == null || endPt == null)
        throw new ArgumentNullException();

      ValidateGeometryCall();
      // Start and end are compared before the native call. A check that fails therefore stops the
      // method before any of the four coordinates is written.
      CheckForEqualSpatialReferences(startPt, endPt);

      try
      {
        ICubicBezierIOP cubicBezierInterop = Interop.CubicBezier;

        IntPtr builderHandle = _handle;
        Coordinate coordinate1 = (Coordinate)startPt;
        Coordinate coordinate2 = (Coordinate)controlPt1;
        Coordinate coordinate3 = (Coordinate)controlPt2;
        Coordinate coordinate4 = (Coordinate)endPt;

        cubicBezierInterop.SetCubicBezierCoords(builderHandle, ref coordinate1, ref coordinate2, ref coordinate3, ref coordinate4);
      }
      catch (COMException comExc)
      {
        throw GeometryExceptionTranslator.TranslateException(comExc);
      }
    }

    /// <summary>
    /// Convert a CubicBezierBuilder into a CubicBezierSegment.
    /// </summary>
    /// <returns>A CubicBezierSegment generated from this CubicBezierBuilder.</returns>
    public CubicBezierSegment ToSegment()
    {
      // The builder's own spatial reference is given to the segment. The internal overload lets
      // callers supply another one.
      return ToSegment(this.SpatialReference);
    }

    #endregion

    #region Internal members

    internal CubicBezierBuilder()
    {
    }

    /// <summary>
    /// The public constructor taking a segment passes true. The flag is handed straight to
    /// InitializeHandle in place of Construct.
    /// </summary>
    internal CubicBezierBuilder(CubicBezierSegment cubicBezier, bool validateThread)
    {
      if (cubicBezier == null)
        throw new ArgumentNullException();

      InitializeHandle(validateThread);

      // The reference comes from the segment's start and end points only, as the control points
      // are Coordinate2D.
      this.SetSpatialReference(null, new[] { cubicBezier.StartPoint, cubicBezier.EndPoint });

      try
      {
        ICubicBezierIOP cubicBezierInterop = Interop.CubicBezier;

        IntPtr builderHandle = _handle;
        Coordinate coordinate1 = (Coordinate)cubicBezier.StartPoint;
        Coordinate coordinate2 = (Coordinate)cubicBezier.ControlPoint1;
        Coordinate coordinate3 = (Coordinate)cubicBezier.ControlPoint2;
        Coordinate coordinate4 = (Coordinate)cubicBezier.EndPoint;

        cubicBezierInterop.SetCubicBezierCoords(builderHandle, ref coordinate1, ref coordinate2, ref coordinate3, ref coordinate4);
      }
      catch (COMException comExc)
      {
        throw GeometryExceptionTranslator.TranslateException(comExc);
      }
    }

    internal override SegmentBuilderType SegmentBuilderType
    {
      // This identifies the builder's kind to code that works on SegmentBuilder.
      get { return SegmentBuilderType.CubicBezier; }
    }

    internal CubicBezierSegment ToSegment(SpatialReference sr)
    {
      ValidateGeometryCall();

      var coords = new Coordinate[4];
      try
      {
        // Only the coordinates are read here. The spatial reference of the result is always the sr
        // argument, whatever the builder holds.
        Interop.CubicBezier.QueryCubicBezierCoordsFromHandle(_handle, out coords[0], out coords[1], out coords[2], out coords[3]);
      }
      catch (COMException comExc)
      {
        throw GeometryExceptionTranslator.TranslateException(comExc);
      }

      // The end points are made without a reference, and the segment constructor applies sr to the
      // whole curve.
      return new CubicBezierSegment(coords[0].ToMapPoint(), (Coordinate2D)coords[1], (Coordinate2D)coords[2], coords[3].ToMapPoint(), sr);
    }

    #endregion

    #region Private members

    /// <summary>
    /// The index uses the same 0 to 3 layout as the setters. ValidateGeometryCall runs before the
    /// native read.
    /// </summary>
    private Coordinate GetCoordinate(int index)
    {
      ValidateGeometryCall();

      try
      {
        return Interop.CubicBezier.QueryCubicBezierCoordFromHandle(_handle, index);
      }
      catch (COMException comExc)
      {
        throw GeometryExceptionTranslator.TranslateException(comExc);
      }
    }

    /// <summary>
    /// Unlike the MapPoint overload, this one performs no spatial reference comparison before
    /// writing.
    /// </summary>
    private void SetCoordinate(Coordinate2D coord2D, int index)
    {
      try
      {
        Coordinate coord = (Coordinate)coord2D;
        Interop.CubicBezier.SetCubicBezierCoord(_handle, ref coord, index);
      }
      catch (COMException comExc)
      {
        throw GeometryExceptionTranslator.TranslateException(comExc);
      }
    }

    /// <summary>
    /// The reference is compared again here, so every MapPoint written by index goes through the
    /// same check.
    /// </summary>
    private void SetCoordinate(MapPoint point, int index)
    {
      ValidateGeometryCall();

      CheckForEqualSpatialReference(point.SpatialReference);

      try
      {
        Coordinate coord = (Coordinate)point;
        Interop.CubicBezier.SetCubicBezierCoord(_handle, ref coord, index);
      }
      catch (COMException comExc)
      {
        throw GeometryExceptionTranslator.TranslateException(comExc);
      }
    }

    #endregion

  }
}

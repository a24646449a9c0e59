using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Internal.Geometry
{
  /// <summary>
  /// Ensures the creation of a valid <see cref="LineSegment"/> object. 
  /// </summary>
  public sealed class LineBuilder : SegmentBuilder
  {
    /// <summary>
    /// Hidden from editor completion. The base class asks for this fixed class id, which must not
    /// be changed.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Parse("6f4e63e0-5ab4-11d0-a8f6-00608c85ede5");
    }

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the LineBuilder class with the specified line
    /// segment.
    /// </summary>
    /// <param name="lineSegment">A pointer to a LineSegment object.</param>
    public LineBuilder(LineSegment lineSegment)
        : this(lineSegment, true)
    {
    }

    /// <summary>
    /// Initializes a new instance of the LineBuilder class with a specified start
    /// point and end point. The SpatialReference of the line builders is assigned to that of the input MapPoints.
    /// </summary>
    /// <param name="startPt">A pointer that represents the start point.</param>
    /// <param name="endPt">A pointer that represents the end point.</param>
    public LineBuilder(MapPoint startPt, MapPoint endPt)
    {
      // Both points are checked before Construct runs, so a null argument throws before any
      // builder state exists.
      if ((startPt == null) || (endPt == null))
        throw new ArgumentNullException();

      Construct();
      // No explicit spatial reference is passed, so the builder takes its reference from the two
      // input points, as the summary states.
      SetSpatialReference((SpatialReference)null, new[] { startPt, endPt });
      InitSegment((Coordinate)startPt, (Coordinate)endPt);
    }

    /// <summary>
    /// Constructs a new instance of LineBuilder using points in 2D coordinate system. A spatial reference is optional. 
    /// If not specified, the LineBuilder instance will be a geometry without a spatial reference.
    /// </summary>
    /// <param name="startCoord">A 2D coordinate.</param>
    /// <param name="endCoord">A 2D coordinate.</param>
    /// <param name="spatialReference">Optional spatial reference.</param>
    public LineBuilder(Coordinate2D startCoord, Coordinate2D endCoord, SpatialReference spatialReference = null)
    {
      Construct();

      // The reference is assigned only when one is given. A null argument leaves the builder
      // without a spatial reference.
      if (spatialReference != null)
        SpatialReference = spatialReference;

      InitSegment((Coordinate)startCoord, (Coordinate)endCoord);
    }

    /// <summary>
    /// Constructs a new instance of LineBuilder using points in 3D coordinate system. A spatial reference is optional. 
    /// If not specified, the LineBuilder instance will be a geometry without a spatial reference.
    /// </summary>
    /// <param name="startCoord">A 3D coordinate.</param>
    /// <param name="endCoord">A 3D coordinate.</param>
    /// <param name="spatialReference">Optional spatial reference.</param>
    public LineBuilder(Coordinate3D startCoord, Coordinate3D endCoord, SpatialReference spatialReference = null)
    {
      Construct();

      if (spatialReference != null)
        SpatialReference = spatialReference;

      InitSegment((Coordinate)startCoord, (Coordinate)endCoord);
    }

    #endregion

    #region Public Static Methods

    /// <summary>
    /// Creates a valid line segment.
    /// </summary>
    /// <remarks>The name of the method contains <c>LineSegment</c> due to an issue with shadowing static methods.</remarks>
    /// <param name="lineSegment"><see cref="LineSegment"/> object to copy.</param>
    /// <param name="spatialReference">The <see cref="SpatialReference"/> object.</param>
    /// <returns>
    /// Returns a valid line segment.
    /// </returns>
    public static LineSegment CreateLineSegment(LineSegment lineSegment, SpatialReference spatialReference = null)
    {
      // The copy reads both end points and the reference from the source, so a null source is
      // rejected first.
      if (lineSegment == null)
        throw new ArgumentNullException();

      // An explicit reference wins. Otherwise the copy keeps the source segment's reference.
      SpatialReference spatialReferenceSafe = spatialReference ?? lineSegment.SpatialReference;

      return new LineSegment(lineSegment.StartPoint, lineSegment.EndPoint, spatialReferenceSafe, false);
    }

    /// <summary>
    /// Creates a valid line segment from a start point and end point.
    /// </summary>
    /// <remarks>The name of the method contains <c>LineSegment</c> due to an issue with shadowing static methods.</remarks>
    /// <param name="startPt">A valid <see cref="MapPoint"/> object.</param>
    /// <param name="endPt">A valid <see cref="MapPoint"/> object.</param>
    /// <param name="spatialReference">The <see cref="SpatialReference"/> object.</param>
    /// <returns>Returns a valid line segment.
    /// </returns>
    public static LineSegment CreateLineSegment(MapPoint startPt, MapPoint endPt, SpatialReference spatialReference = null)
    {
      if ((startPt == null) || (endPt == null))
        throw new ArgumentNullException();

      // An explicit reference wins. Otherwise the two points' references are reconciled by
      // CheckForEqualSpatialReferences.
      SpatialReference spatialReferenceSafe = spatialReference ?? Utilities.CheckForEqualSpatialReferences(startPt.SpatialReference, endPt.SpatialReference);

      // When the points disagree on Z, M or ID awareness, both are rebuilt with the union of the
      // flags, so the segment's two ends carry the same attributes. For example, a Z-aware start
      // and a plain end both become Z-aware, and the end keeps whatever Z value endPt reports.
      if (startPt.HasZ != endPt.HasZ || startPt.HasM != endPt.HasM || startPt.HasID != endPt.HasID)
      {
        Coordinate startCoord = new Coordinate(
                              startPt.X,
                              startPt.Y,
                              startPt.Z,
                              startPt.M,
                              startPt.ID,
                              startPt.HasZ || endPt.HasZ,
                              startPt.HasM || endPt.HasM,
                              startPt.HasID || endPt.HasID);

        // startPt is replaced before endCoord is built. The flags at 139 still equal the union,
        // because the rebuilt start already carries it. The rebuilt points have no reference;
        // spatialReferenceSafe is applied at 151.
        startPt = startCoord.ToMapPoint(null);

        Coordinate endCoord = new Coordinate(
                              endPt.X,
                              endPt.Y,
                              endPt.Z,
                              endPt.M,
                              endPt.ID,
                              startPt.HasZ || endPt.HasZ,
                              startPt.HasM || endPt.HasM,
                              startPt.HasID || endPt.HasID);
        endPt = endCoord.ToMapPoint(null);
      }

      return new LineSegment(startPt, endPt, spatialReferenceSafe, false);
    }

    /// <summary>
    /// Creates a new instance of LineSegment using points in 2D coordinate system. A spatial reference is optional.
    /// </summary>
    /// <param name="startCoord">A 2D coordinate.</param>
    /// <param name="endCoord">A 2D coordinate.</param>
    /// <param name="spatialReference">Optional spatial reference.</param>
    /// <returns>A valid line segment.</returns>
    public static LineSegment CreateLineSegment(Coordinate2D startCoord, Coordinate2D endCoord, SpatialReference spatialReference = null)
    {
      // Both points are made without a reference. The segment gets the argument, which may be
      // null.
      return new LineSegment(startCoord.ToMapPoint(null), endCoord.ToMapPoint(null), spatialReference, false);
    }

    /// <summary>
    /// Creates a new instance of <see cref="LineSegment"/> using points in 3D coordinate system. A spatial reference is optional.
    /// </summary>
    /// <param name="startCoord">A 3D coordinate.</param>
    /// <param name="endCoord">A 3D coordinate.</param>
    /// <param name="spatialReference">Optional spatial reference.</param>
    /// <returns>A valid line segment.</returns>
    public static LineSegment CreateLineSegment(Coordinate3D startCoord, Coordinate3D endCoord, SpatialReference spatialReference = null)
    {
      return new LineSegment(startCoord.ToMapPoint(null), endCoord.ToMapPoint(null), spatialReference, false);
    }

    #endregion

    #region Public Members

    /// <summary>
    /// Gets or sets the start point of this instance of <see cref="LineBuilder"/>.
    /// </summary>
    public MapPoint StartPoint
    {
      get
      {
        ValidateGeometryCall();
        Coordinate startPt;
        try
        {
          Coordinate endPt;
          // The native call always returns both ends. Only the start is kept here.
          Interop.Line.QueryLineCoords(_handle, out startPt, out endPt);
        }
        catch (COMException exc)
        {
          // Native COM failures are turned into geometry exceptions for callers of the builder.
          throw GeometryExceptionTranslator.TranslateException(exc);
        }

        // Each read builds a new MapPoint in the builder's current reference. Changing the
        // returned point does not alter the line.
        return new MapPoint(startPt, SpatialReference);
      }
      set
      {
        ValidateGeometryCall();
        if (value == null)
          throw new ArgumentNullException();

        // The new point's reference is compared with the builder's before the native line is
        // written.
        CheckForEqualSpatialReference(value.SpatialReference);

        try
        {
          // The native setter takes the coordinate by ref, so the conversion goes into a local
          // first.
          Coordinate coord = (Coordinate)value;
          Interop.Line.SetLineStartPoint(_handle, ref coord);
        }
        catch (COMException exc)
        {
          throw GeometryExceptionTranslator.TranslateException(exc);
        }
      }
    }

    /// <summary>
    /// Gets or sets the end point for this instance of <see cref="LineBuilder"/>.
    /// </summary>
    public MapPoint EndPoint
    {
      get
      {
        ValidateGeometryCall();
        Coordinate startPt, endPt;
        try
        {
          Interop.Line.QueryLineCoords(_handle, out startPt, out endPt);
        }
        catch (COMException exc)
        {
          throw GeometryExceptionTranslator.TranslateException(exc);
        }

        // Only the end coordinate is kept. The point is built in the builder's current reference.
        return new MapPoint(endPt, SpatialReference);
      }
      set
      {
        ValidateGeometryCall();
        if (value == null)
          throw new ArgumentNullException();

        // The same reference check as the StartPoint setter, done before the native write.
        CheckForEqualSpatialReference(value.SpatialReference);
        try
        {
          Coordinate coord = (Coordinate)value;
          Interop.Line.SetLineEndPoint(_handle, ref coord);
        }
        catch (COMException exc)
        {
          throw GeometryExceptionTranslator.TranslateException(exc);
        }
      }
    }

    /// <summary>
    /// Returns the coordinates of the end and start points.
    /// </summary>
    /// <param name="startPt">A pointer to a <see cref="MapPoint"/> object.</param>
    /// <param name="endPt">A pointer to a <see cref="MapPoint"/> object.</param>
    public void QueryCoords(out MapPoint startPt, out MapPoint endPt)
    {
      // Both points come from one native read, so they describe the same state of the line.
      ValidateGeometryCall();
      Coordinate startCoord, endCoord;
      try
      {
        Interop.Line.QueryLineCoords(_handle, out startCoord, out endCoord);
      }
      catch (COMException exc)
      {
        throw GeometryExceptionTranslator.TranslateException(exc);
      }

      startPt = new MapPoint(startCoord, SpatialReference);
      endPt = new MapPoint(endCoord, SpatialReference);
    }

    /// <summary>
    /// Sets the end and start points for this instance of  <see cref="LineBuilder"/>.
    /// </summary>
    /// <param name="startPt">An input <see cref="MapPoint"/> and will establish the start point of the line.</param>
    /// <param name="endPt">An input <see cref="MapPoint"/> and will establish the end point of the line.</param>
    /// <exception cref="ArgumentNullException">If either of parameters is null.</exception>
    public void SetCoords(MapPoint startPt, MapPoint endPt)
    {
      // The null check runs before ValidateGeometryCall, so null arguments always surface as
      // ArgumentNullException.
      if (startPt == null || endPt == null)
        throw new ArgumentNullException();

      ValidateGeometryCall();

      // Both points are checked against each other before the line is written.
      CheckForEqualSpatialReferences(startPt, endPt);

      try
      {
        // Both ends are written in one native call.
        Interop.Line.SetLineCoords(_handle, (Coordinate)startPt, (Coordinate)endPt);
      }
      catch (COMException exc)
      {
        throw GeometryExceptionTranslator.TranslateException(exc);
      }
    }

    /// <summary>
    /// Converts the <see cref="LineBuilder"/> to an <see cref="LineSegment"/>.
    /// </summary>
    /// <returns>Returns a valid <see cref="LineSegment"/>.</returns>
    public LineSegment ToSegment()
    {
      // The segment takes whatever spatial reference the builder holds at this moment.
      return ToSegment(SpatialReference);
    }

    #endregion

    #region Internal members

    /// <summary>
    /// Gets the segment builder type.
    /// </summary>
    internal override SegmentBuilderType SegmentBuilderType
    {
      get { return SegmentBuilderType.Line; }
    }

    /// <summary>
    /// Initializes a new instance of the LineBuilder class.
    /// </summary>
    internal LineBuilder()
    {
    }

    /// <summary>
    /// Initializes a new instance of the LineBuilder class with the specified segment.
    /// </summary>
    /// <param name="lineSegment">A LineSegment object.</param>
    /// <param name="validateThread"> flag indicating whether or not the current thread should be validated before the
    /// constructor returns. Optionality implemented to improve performance in engine.</param>
    internal LineBuilder(LineSegment lineSegment, bool validateThread)
    {
      if (lineSegment == null)
        throw new ArgumentNullException();

      // InitializeHandle stands in for Construct here, so the thread check can be skipped when
      // validateThread is false.
      InitializeHandle(validateThread);

      // As in the public MapPoint constructor, the reference comes from the segment's two end
      // points.
      SetSpatialReference((SpatialReference)null, new[] { lineSegment.StartPoint, lineSegment.EndPoint });
      InitSegment((Coordinate)lineSegment.StartPoint, (Coordinate)lineSegment.EndPoint);
    }

    /// <summary>
    /// Method which converts the <see cref="LineBuilder"/> to an <see cref="LineSegment"/>.
    /// </summary>
    /// <param name="sr">Spatial Reference to be assigned to the line segment.</param>
    /// <returns>Returns a valid <see cref="LineSegment"/>.</returns>
    internal LineSegment ToSegment(SpatialReference sr)
    {
      ValidateGeometryCall();
      Coordinate start;
      Coordinate end;
      try
      {
        Interop.Line.QueryLineCoords(_handle, out start, out end);
      }
      catch (COMException exc)
      {
        throw GeometryExceptionTranslator.TranslateException(exc);
      }

      // The points are made without a reference. The sr argument alone sets the segment's
      // reference.
      var result = new LineSegment(start.ToMapPoint(null), end.ToMapPoint(null), sr, false);

      return result;
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Shared by the constructors. The handle must already exist through Construct or
    /// InitializeHandle before this runs.
    /// </summary>
    private void InitSegment(Coordinate startCoord, Coordinate endCoord)
    {
      try
      {
        Interop.Line.SetLineCoords(_handle, startCoord, endCoord);
      }
      catch (COMException exc)
      {
        throw GeometryExceptionTranslator.TranslateException(exc);
      }
    }

    #endregion
  }
}

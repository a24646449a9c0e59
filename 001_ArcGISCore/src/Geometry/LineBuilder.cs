using ArcGIS.Core.Internal.Geometry;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Builder for a straight segment between two points. Its spatial reference is checked against
  /// points assigned through the properties and SetCoords.
  /// </summary>
  public sealed class LineBuilder : SegmentBuilder
  {
    #region Private/Internal Members

    #region Implementation of ICoreObjects

    /// <summary>
    /// Returns the CLSID for the base implementation for this CoreObject builder class. 
    /// </summary>
    /// <remarks>If you do not need to override the builder class at all, you may want to inherit from this class (as this class is sealed)</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Parse("6f4e63e0-5ab4-11d0-a8f6-00608c85ede5");
    }

    #endregion

    /// <summary>
    /// Creates a LineBuilder from the specified line segment, optionally validating the thread.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal LineBuilder(LineSegment lineSegment, bool validateThread)
    {
      // Only the segment is null-checked. Its end points are read as they are.
      if (lineSegment == null)
        throw new ArgumentNullException();

      InitializeHandle(validateThread);
      // The spatial reference is settled from the two end points before the coordinates are
      // written.
      SetSpatialReference(null, new MapPoint[] { lineSegment.StartPoint, lineSegment.EndPoint });
      InitSegment((Coordinate)lineSegment.StartPoint, (Coordinate)lineSegment.EndPoint);
    }

    /// <summary>
    /// Converts the builder into a segment without invalidating the builder.
    /// </summary>
    /// <param name="sr">The spatial ref to use for the segment</param>
    /// <returns>The converted segment.</returns>
    internal LineSegment ToSegment(SpatialReference sr)
    {
      ValidateGeometryCall();

      Coordinate startCoord, endCoord;
      try
      {
        Interop.Line.QueryLineCoords(Handle, out startCoord, out endCoord);
      }
      catch (COMException comEx)
      {
        throw GeometryExceptionTranslator.TranslateException(comEx);
      }

      // The builder's handle is only read, so the builder stays usable after the segment is made.
      // The end points carry no spatial reference of their own; sr is passed separately.
      return new LineSegment(startCoord.ToMapPoint(), endCoord.ToMapPoint(), sr, false);
    }

    private void InitSegment(Coordinate startCoord, Coordinate endCoord)
    {
      try
      {
        Interop.Line.SetLineCoords(Handle, startCoord, endCoord);
      }
      catch (COMException comEx)
      {
        throw GeometryExceptionTranslator.TranslateException(comEx);
      }
    }

    #endregion

    #region Private/Internal Constructors

    /// <summary>
    /// This constructor neither calls Construct nor InitializeHandle, so the caller must set up the
    /// handle before any other member is used.
    /// </summary>
    internal LineBuilder() { }

    #endregion

    #region Public Constructors

    /// <summary>
    /// Create a new LineBuilder from the specified line segment.
    /// </summary>
    /// <param name="lineSegment">Line segment from which point coordinates must be sourced.</param>
    /// <exception cref="System.ArgumentNullException">LineSegment instance must be non-null.</exception>
    public LineBuilder(LineSegment lineSegment) : this(lineSegment, true)
    {
    }

    /// <summary>
    /// Create a new LineBuilder from the specified points.
    /// </summary>
    /// <param name="startPt">Start point of the line.</param>
    /// <param name="endPt">End point of the line.</param>
    /// <exception cref="System.ArgumentNullException">Point instances must be non-null.</exception>
    public LineBuilder(MapPoint startPt, MapPoint endPt)
    {
      // Both points are checked before Construct, so a null point creates no native object.
      if (startPt == null || endPt == null)
        throw new ArgumentNullException();

      Construct();
      SetSpatialReference(null, new MapPoint[] { startPt, endPt });
      InitSegment((Coordinate)startPt, (Coordinate)endPt);
    }

    /// <summary>
    /// Create a new LineBuilder from the specified coordinates.
    /// </summary>
    /// <param name="startCoord">Start coordinate of the line.</param>
    /// <param name="endCoord">End coordinate of the line.</param>
    /// <param name="spatialReference">The optional spatial reference of the builder.</param>
    public LineBuilder(Coordinate2D startCoord, Coordinate2D endCoord, SpatialReference spatialReference = null)
    {
      Construct();

      // A null argument leaves whatever spatial reference Construct set, rather than assigning
      // null.
      if (spatialReference != null)
        SpatialReference = spatialReference;

      InitSegment((Coordinate)startCoord, (Coordinate)endCoord);
    }

    /// <summary>
    /// Create a new LineBuilder from the specified coordinates.
    /// </summary>
    /// <param name="startCoord">Start coordinate of the line.</param>
    /// <param name="endCoord">End coordinate of the line.</param>
    /// <param name="spatialReference">The optional spatial reference of the builder.</param>
    public LineBuilder(Coordinate3D startCoord, Coordinate3D endCoord, SpatialReference spatialReference = null)
    {
      Construct();

      if (spatialReference != null)
        SpatialReference = spatialReference;

      InitSegment((Coordinate)startCoord, (Coordinate)endCoord);
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Create a new instance from the specified lineSegment instance. LineSegment must be non-null.
    /// </summary>
    /// <param name="lineSegment">Line segment from which point coordinates must be sourced.</param>
    /// <param name="spatialReference">Will override the line segment's spatial reference.</param>
    /// <returns>A new lineSegment instance.</returns>
    /// <exception cref="System.ArgumentNullException">LineSegment instance must be non-null.</exception>
    public static LineSegment CreateLineSegment(LineSegment lineSegment, SpatialReference spatialReference = null)
    {
      if (lineSegment == null)
        throw new ArgumentNullException();

      // An explicit spatial reference replaces the source segment's. The points are reused without
      // conversion.
      SpatialReference sr = spatialReference ?? lineSegment.SpatialReference;

      return new LineSegment(lineSegment.StartPoint, lineSegment.EndPoint, sr, false);
    }

    /// <summary>
    /// Create a new instance from the provided map point. Points must be non-null.
    /// </summary>
    /// <param name="startPt">Start point for the newly created line segment.</param>
    /// <param name="endPt">End point for the newly created line segment.</param>
    /// <returns>A new line segment instance.</returns>
    /// <exception cref="System.ArgumentNullException">Point instances must be non-null.</exception>
    /// <exception cref="System.ArgumentException">Points instances not have consistent spatial references.</exception>
    public static LineSegment CreateLineSegment(MapPoint startPt, MapPoint endPt, SpatialReference spatialReference = null)
    {
      if (startPt == null || endPt == null)
        throw new ArgumentNullException();

      // An explicit spatial reference short-circuits the comparison, so the two points' own
      // references are not checked against each other in that case.
      SpatialReference sr = spatialReference ??
                  Utilities.CheckForEqualSpatialReferences(startPt.SpatialReference, endPt.SpatialReference);

      // internal construction requires everything be the same
      if (startPt.HasZ != endPt.HasZ || startPt.HasM != endPt.HasM || startPt.HasID != endPt.HasID)
      {
        // Both points are rebuilt with the union of the flags. For example, a start with Z only
        // and an end with M only both come out with Z and M set. Each keeps its own X, Y, Z, M and
        // ID values.
        Coordinate sC = new Coordinate(startPt.X, startPt.Y, startPt.Z, startPt.M, startPt.ID,
                                          (startPt.HasZ || endPt.HasZ),
                                          (startPt.HasM || endPt.HasM),
                                          (startPt.HasID || endPt.HasID));

        // sr was resolved above, before this replacement, so rebuilding the points does not change
        // which spatial reference the segment gets.
        startPt = sC.ToMapPoint();

        // startPt already carries the union flags at this point, so ORing with it still gives the
        // same union.
        Coordinate eC = new Coordinate(endPt.X, endPt.Y, endPt.Z, endPt.M, endPt.ID,
                                          (startPt.HasZ || endPt.HasZ),
                                          (startPt.HasM || endPt.HasM),
                                          (startPt.HasID || endPt.HasID));

        endPt = eC.ToMapPoint();
      }
      return new LineSegment(startPt, endPt, sr, false);
    }

    /// <summary>
    /// Create a new instance from the provided coordinates.
    /// </summary>
    /// <param name="startCoord">Start coordinate for the newly created line segment.</param>
    /// <param name="endCoord">End coordinate for the newly created line segment.</param>
    /// <returns>A new line segment instance.</returns>
    public static LineSegment CreateLineSegment(Coordinate2D startCoord, Coordinate2D endCoord, SpatialReference spatialReference = null)
    {
      // No checks run here. A null spatial reference is passed through unchanged.
      return new LineSegment(startCoord.ToMapPoint(), endCoord.ToMapPoint(), spatialReference, false);
    }

    /// <summary>
    /// Create a new instance from the provided coordinates.
    /// </summary>
    /// <param name="startCoord">Start coordinate for the newly created line segment.</param>
    /// <param name="endCoord">End coordinate for the newly created line segment.</param>
    /// <returns>A new line segment instance.</returns>
    public static LineSegment CreateLineSegment(Coordinate3D startCoord, Coordinate3D endCoord, SpatialReference spatialReference = null)
    {
      return new LineSegment(startCoord.ToMapPoint(), endCoord.ToMapPoint(), spatialReference, false);
    }

    /// <summary>
    /// Coordinates of start map point for line instance.
    /// </summary>
    /// <returns>MapPoint associated with start of line.</returns>
    /// <exception cref="System.ArgumentNullException">The point assigned to the line must be non-null.</exception>
    /// <exception cref="System.ArgumentException">The spatial reference must be identical to the line segment's current spatial reference.</exception>
    public MapPoint StartPoint
    {
      get
      {
        ValidateGeometryCall();

        Coordinate startCoord;
        try
        {
          // Only the start coordinate is used; the end is discarded.
          Interop.Line.QueryLineCoords(Handle, out startCoord, out _);
        }
        catch (COMException comEx)
        {
          throw GeometryExceptionTranslator.TranslateException(comEx);
        }

        // The returned point gets the builder's spatial reference, not one stored with the
        // coordinate.
        return new MapPoint(startCoord, SpatialReference);
      }

      set
      {
        ValidateGeometryCall();

        // The null check must come before value.SpatialReference is read.
        if (value == null)
          throw new ArgumentNullException();

        // A point in a different spatial reference is refused rather than projected, so the
        // builder keeps a single reference.
        CheckForEqualSpatialReference(value.SpatialReference);

        // set the start coordinate
        try
        {
          Coordinate startCoord = (Coordinate)value;
          // Only the start moves; the end coordinate stays as it was.
          Interop.Line.SetLineStartPoint(Handle, ref startCoord);
        }
        catch (COMException comEx)
        {
          throw GeometryExceptionTranslator.TranslateException(comEx);
        }
      }
    }

    /// <summary>
    /// Coordinates of end map point for line instance.
    /// </summary>
    /// <returns>MapPoint associated with end of line.</returns>
    /// <exception cref="System.ArgumentNullException">The point assigned to the line must be non-null.</exception>
    /// <exception cref="System.ArgumentException">The spatial reference must be identical to the line segment's current spatial reference.</exception>
    public MapPoint EndPoint
    {
      get
      {
        ValidateGeometryCall();

        Coordinate endCoord;
        try
        {
          Interop.Line.QueryLineCoords(Handle, out _, out endCoord);
        }
        catch (COMException comEx)
        {
          throw GeometryExceptionTranslator.TranslateException(comEx);
        }

        return new MapPoint(endCoord, SpatialReference);
      }

      set
      {
        ValidateGeometryCall();

        if (value == null)
          throw new ArgumentNullException();

        // Same rule as StartPoint: the point's spatial reference must match the builder's.
        CheckForEqualSpatialReference(value.SpatialReference);

        // set the end coordinate
        try
        {
          Coordinate endCoord = (Coordinate)value;
          // Only the end moves; the start coordinate stays as it was.
          Interop.Line.SetLineEndPoint(Handle, ref endCoord);
        }
        catch (COMException comEx)
        {
          throw GeometryExceptionTranslator.TranslateException(comEx);
        }
      }
    }

    /// <summary>
    /// Query coordinates of both points for line instance.
    /// </summary>
    /// <param name="startPt">Outparam, start point for the line.</param>
    /// <param name="endPt">Outparam, end point for the line.</param>
    public void QueryCoords(out MapPoint startPt, out MapPoint endPt)
    {
      ValidateGeometryCall();

      Coordinate startCoord, endCoord;
      try
      {
        Interop.Line.QueryLineCoords(Handle, out startCoord, out endCoord);
      }
      catch (COMException comEx)
      {
        throw GeometryExceptionTranslator.TranslateException(comEx);
      }

      // Both points take the builder's spatial reference.
      startPt = new MapPoint(startCoord, SpatialReference);
      endPt = new MapPoint(endCoord, SpatialReference);
    }

    /// <summary>
    /// Set coordinates of both points for the line.
    /// </summary>
    /// <param name="startPt">Start point.</param>
    /// <param name="endPt">End point.</param>
    /// <exception cref="System.ArgumentNullException">The start and end points must be non-null.</exception>
    /// <exception cref="System.ArgumentException">The spatial references of both points must be identical.</exception>
    public void SetCoords(MapPoint startPt, MapPoint endPt)
    {
      // Unlike the property setters, the null check runs before the thread check.
      if (startPt == null || endPt == null)
        throw new ArgumentNullException();

      ValidateGeometryCall();
      // The two points are compared with each other. Both coordinates are then written in one
      // call.
      CheckForEqualSpatialReferences(startPt, endPt);

      try
      {
        Interop.Line.SetLineCoords(Handle, (Coordinate)startPt, (Coordinate)endPt);
      }
      catch (COMException comEx)
      {
        throw GeometryExceptionTranslator.TranslateException(comEx);
      }
    }

    /// <summary>
    /// Creates a 'static' LineSegment instance from the builder, with its own handle.
    /// This builder and the created instance are unrelated.
    /// </summary>
    /// <returns>A LineSegment instance with its own unique handle.</returns>
    public LineSegment ToSegment()
    {
      // Uses the builder's current spatial reference, which may be null.
      return ToSegment(SpatialReference);
    }

    internal override SegmentBuilderType SegmentBuilderType
    {
      get
      {
        return SegmentBuilderType.Line;
      }
    }

    #endregion
  }
}

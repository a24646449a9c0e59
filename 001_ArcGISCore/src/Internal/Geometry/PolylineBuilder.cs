using System;
using System.Collections.Generic;
using ArcGIS.Core.Geometry;
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal.Geometry;
using System.ComponentModel;

namespace ArcGIS.Core.Internal.Geometry
{
  /// <summary>
  /// The mutable counterpart of <see cref="ArcGIS.Core.Geometry.Polyline"/>.
  /// Used to modify a <see cref="ArcGIS.Core.Geometry.Polyline"/> without allocating a new geometry for each change.
  /// </summary>
  /// <remarks>
  /// <para>This type is not garbage collected. That is, its resources are not freed automatically by the runtime. You must call <see cref="ArcGIS.Core.Geometry.Geometry.Dispose()"/> to free its resources.</para>
  /// <para>When constructed from or converted to a <see cref="ArcGIS.Core.Geometry.Polyline"/>, this type owns a copy of the original geometry's data. Hence, the original geometry need not be kept alive after constructing a <see cref="PolylineBuilder"/> from it.</para>
  /// <para>For optimal performance the PolylineBuilder uses a fixed buffer of nodes. </para>
  /// <para>As nodes are added to the buffer, the buffer expands dynamically as needed.</para>
  /// <para>For lines with small number of nodes, optimal performance is achieved when the exact buffer size is anticipated in the constructor.</para>
  /// <para>See the <see cref="ArcGIS.Core.Geometry"/> namespace for an overview of the relationships between this type, <see cref="ArcGIS.Core.Geometry.Polyline"/>, and their immutable counterparts.</para>
  /// </remarks>
  /// <example>This example builds a line with three parts and prints out its length and area. The polyline will be simple, but the parts will intersect one another.
  /// <code language="cs">
  /// <![CDATA[
  /// using (PolylineBuilder polylineBuilder = new PolylineBuilder())
  /// {
  ///   // 1st Part: M shape
  ///   MapPoint p00 = MapPointBuilder.CreateMapPoint(new Coordinate2D(0, 0), SpatialReferences.WebMercator);
  ///   MapPoint p01 = MapPointBuilder.CreateMapPoint(new Coordinate2D(0, 100), SpatialReferences.WebMercator);
  ///   MapPoint p02 = MapPointBuilder.CreateMapPoint(new Coordinate2D(50, 50), SpatialReferences.WebMercator);
  ///   MapPoint p03 = MapPointBuilder.CreateMapPoint(new Coordinate2D(100, 100), SpatialReferences.WebMercator);
  ///   MapPoint p04 = MapPointBuilder.CreateMapPoint(new Coordinate2D(100, 0), SpatialReferences.WebMercator);
  ///   polylineBuilder.AddSegment(LineBuilder.CreateLineSegment(p00, p01));
  ///   polylineBuilder.AddSegment(LineBuilder.CreateLineSegment(p01, p02));
  ///   polylineBuilder.AddSegment(LineBuilder.CreateLineSegment(p02, p03));
  ///   polylineBuilder.AddSegment(LineBuilder.CreateLineSegment(p03, p04));
  /// 
  ///   // 2nd Part: Triangle
  ///   MapPoint p10 = MapPointBuilder.CreateMapPoint(new Coordinate2D(100, 100), SpatialReferences.WebMercator);
  ///   MapPoint p11 = MapPointBuilder.CreateMapPoint(new Coordinate2D(200, 25), SpatialReferences.WebMercator);
  ///   MapPoint p12 = MapPointBuilder.CreateMapPoint(new Coordinate2D(0, 25), SpatialReferences.WebMercator);
  ///   polylineBuilder.AddSegment(LineBuilder.CreateLineSegment(p10, p11));
  ///   polylineBuilder.AddSegment(LineBuilder.CreateLineSegment(p11, p12));
  ///   polylineBuilder.AddSegment(LineBuilder.CreateLineSegment(p12, p10));
  /// 
  ///   // 3rd Part: Perpendicular crossing line
  ///   MapPoint p20 = MapPointBuilder.CreateMapPoint(new Coordinate2D(50, 75), SpatialReferences.WebMercator);
  ///   MapPoint p21 = MapPointBuilder.CreateMapPoint(new Coordinate2D(150, 75), SpatialReferences.WebMercator);
  ///   polylineBuilder.AddSegment(LineBuilder.CreateLineSegment(p20, p21));
  /// 
  ///   // Print length = 810.05, area = 0 (due to non-simplicity)
  ///   Console.WriteLine("Length = " + polylineBuilder.Length.ToString("F"));
  ///   Console.WriteLine("Area = " + polylineBuilder.Area.ToString("F"));
  /// }
  /// ]]>
  /// </code> 
  /// </example>
  public sealed class PolylineBuilder : MultipartBuilder<Polyline>
  {
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override System.Guid GetCLSID()
    {
      // Class identifier passed to Interop.CreateObject when the native object behind this builder
      // is created (see SegmentBuilder.InitializeHandle for that path). Changing it changes which
      // native object backs every builder made this way.
      return new System.Guid("30707210-52D5-11d0-A8F2-00608C85EDE5");
    }

    #region Public Constructors
    /// <summary>
    /// Constructs a new, empty polyline. The polyline is created with the specified <paramref name="spatialReference"/>.
    /// </summary>
    /// <param name="spatialReference">The spatial reference of the geometry</param>
    public PolylineBuilder(SpatialReference spatialReference = null)
    {
      ConstructMultipartBuilder(spatialReference);
    }

    /// <summary>
    /// Constructs a polyline that is a copy of the specified polyline
    /// </summary>
    /// <param name="polyline">The polyline to copy</param>
    public PolylineBuilder(Polyline polyline) : this(polyline, true)
    {
    }

    /// <summary>
    /// Constructs a polyline from the specified polygon.
    /// </summary>
    /// <param name="polygon">The polygon being used to construct this polyline</param>
    public PolylineBuilder(Polygon polygon)
    {
      ConstructMultipartBuilder(polygon, GeometryType.Polyline, true, true);
    }

    /// <summary>
    /// Constructs a polyline from the specified multipoint
    /// </summary>
    /// <param name="multipoint">The multipoint being used to construct the polyline.</param>
    public PolylineBuilder(Multipoint multipoint)
    {
      ConstructMultipartBuilder(multipoint, GeometryType.Polyline, true);
    }

    /// <summary>
    /// Constructs a polyline from the specified Segment
    /// </summary>
    /// <param name="segment">The segment being used to construct the polyline.</param>
    public PolylineBuilder(Segment segment)
    {
      if (segment == null)
        throw new System.ArgumentNullException();
      ConstructMultipartBuilder(new List<Segment>() { segment }, true, true);
    }

    /// <summary>
    /// Constructs a polyline from the specified coordinates (x and y)
    /// </summary>
    /// <param name="coordinates">A generic list of x and y positions</param>
    /// <param name="spatialReference">The spatial reference of the geometry</param>
    public PolylineBuilder(IEnumerable<Coordinate2D> coordinates, SpatialReference spatialReference = null)
    {
      if (coordinates == null)
        throw new System.ArgumentNullException();
      ConstructMultipartBuilder(coordinates, spatialReference);
    }

    /// <summary>
    /// Constructs a polyline from the specified coordinates (x, y and z)
    /// </summary>
    /// <param name="coordinates">A generic list of x, y and z positions</param>
    /// <param name="spatialReference">The spatial reference of the geometry</param>
    public PolylineBuilder(IEnumerable<Coordinate3D> coordinates, SpatialReference spatialReference = null)
    {
      if (coordinates == null)
        throw new System.ArgumentNullException();
      ConstructMultipartBuilder(coordinates, spatialReference);
    }

    /// <summary>
    /// Constructs a polyline from the specified map points
    /// </summary>
    /// <param name="points">The map points used to construct the polyline</param>
    public PolylineBuilder(IEnumerable<MapPoint> points)
    {
      if (points == null)
        throw new System.ArgumentNullException();
      ConstructMultipartBuilder(points);
    }

    /// <summary>
    /// Constructs a polyline from the specified segments
    /// </summary>
    /// <param name="segments">The segments used to construct the polyline</param>
    public PolylineBuilder(IEnumerable<Segment> segments)
    {
      if (segments == null)
        throw new System.ArgumentNullException();
      ConstructMultipartBuilder(segments, true, true);
    }

    /// <summary>
    /// Constructs a polyline from the specified parts
    /// </summary>
    /// <param name="parts">The generic list of parts used to construct the polyline</param>
    public PolylineBuilder(IEnumerable<IEnumerable<Segment>> parts)
    {
      if (parts == null)
        throw new System.ArgumentNullException();
      ConstructMultipartBuilder(parts, true, true);
    }

    /// <summary>
    /// Constructs a polyline from the specified polylines
    /// </summary>
    /// <param name="polylines">The generic list of polylines used to construct the polyline</param>
    public PolylineBuilder(IEnumerable<Polyline> polylines)
    {
      if (polylines == null)
        throw new System.ArgumentNullException();
      ConstructParts<Polyline>(polylines, GeometryType.Polyline, true, true);
    }

    /// <summary>
    /// Constructs a polyline whose geometry is a clothoid spiral.
    /// </summary>
    /// <param name="startPoint">The start point of the clothoid</param>
    /// <param name="startTangentDirection">The initial tangent direction the clothoid in standard mathematical sense of direction. Angle is measured with positive x-axis, counterclockwise.</param>
    /// <param name="startRadius">The radius of curvature at the start of the clothoid. Pass in positive infinity for a straight line.</param>
    /// <param name="endRadius">The final radius at the end of the clothoid. Pass in positive infinity for a straight line.</param>
    /// <param name="orientation">The direction that the radius of curvature follows: left or right.</param>
    /// <param name="createMethod">The method used to interpret the provided clothoid length or angle value.</param>
    /// <param name="lengthOrAngle">The total arclength or angle change of the clothoid. Specify if length is to be interpreted as an arclength (in spatial reference units) or an angle (in radians).</param>
    /// <param name="densifyMethod">The method used to densify the clothoid curve.</param>
    /// <param name="curveDensity">The densification parameter used to densify the clothoid. Specify the maximum deviation of the curve from the tangent line or the maximum angle (in radians).</param>
    /// <param name="spatialReference">The spatial reference of the geometry. If none specified, defaults to the MapPoint's SpatialReference.</param>
    public PolylineBuilder(MapPoint startPoint, double startTangentDirection, double startRadius, double endRadius, ArcOrientation orientation, ClothoidCreateMethod createMethod, double lengthOrAngle, CurveDensifyMethod densifyMethod, double curveDensity, SpatialReference spatialReference = null)
    {
      if (startPoint == null)
        throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);
      if (startRadius <= 0 || endRadius <= 0)
        throw new ArgumentException("Radius must be greater than zero.");

      // This constructor attaches a natively built handle instead of calling
      // ConstructMultipartBuilder. It therefore performs its own start-up: check the calling
      // thread, record it in _parentThreadID, then sweep the release list.
      // SegmentBuilder.InitializeHandle runs the same steps.
      CoreObjectsBase.ValidateThread();
      _parentThreadID = Interop.GetCurrentThreadId();
      Interop.SweepReleaseList();

      string wkt;
      string verticalWkt;
      // The start point's spatial reference and the optional one are reconciled into a single
      // reference. Its tiny form and its horizontal and vertical WKT strings are what the native
      // clothoid call receives.
      SpatialReferenceTiny srTiny = Utilities.GetSRTinyAndWkt(Utilities.CheckForEqualSpatialReferences(startPoint.SpatialReference, spatialReference), out wkt, out verticalWkt);

      // The native call takes curvature, not radius. An infinite radius (a straight line) maps to
      // curvature 0, and any other radius maps to its reciprocal; for example, a radius of 200
      // gives 0.005. Zero and negative radii never reach this line because of the check above.
      double startCurvature = double.IsInfinity(startRadius) ? 0.0 : 1.0 / startRadius;
      double endCurvature = double.IsInfinity(endRadius) ? 0.0 : 1.0 / endRadius;

      try
      {
        // Orientation goes over as a flag that is true only for ArcClockwise. The create method is
        // a flag that is true only for ByLength, so any other method makes lengthOrAngle be read
        // as an angle in radians.
        IntPtr clothoidHandle = Interop.Geometry.ConstructClothoidHandle((Coordinate)startPoint, startTangentDirection, startCurvature, endCurvature, (orientation == ArcOrientation.ArcClockwise), (createMethod == ClothoidCreateMethod.ByLength), lengthOrAngle, (int)densifyMethod, curveDensity, srTiny, wkt, verticalWkt);
        // The builder takes over the native clothoid object, so it must be disposed like any other
        // builder.
        Attach(clothoidHandle);
      }
      catch (COMException ex)
      {
        // Only COMException is translated into a geometry exception; any other exception
        // propagates unchanged.
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }
    #endregion
    #region CreatePolyline Methods
    #region CreatePolyline Methods
    /// <summary>
    /// Constructs a new, empty polyline
    /// </summary>
    /// <param name="spatialReference">The spatial reference of the geometry</param>
    /// <returns>An polyline</returns>
    public static Polyline CreatePolyline(SpatialReference spatialReference = null)
    {
      // A new empty buffer is not marked as known simple.
      return new Polyline(ShapeBufferHelper.CreateEmptyMultipartBuffer(false), spatialReference, false);
    }

    /// <summary>
    /// Constructs a new polyline from another polyline
    /// </summary>
    /// <param name="polyline">The polyline to copy</param>
    /// <param name="spatialReference">The spatial reference of the geometry</param>
    /// <returns>An polyline</returns>
    public static Polyline CreatePolyline(Polyline polyline, SpatialReference spatialReference = null)
    {
      if (polyline == null)
        throw new System.ArgumentNullException();
      // An explicit spatialReference replaces the source polyline's reference. The bytes are
      // copied unchanged, so coordinates are not transformed.
      SpatialReference sr = spatialReference ?? polyline.SpatialReference;
      int length = polyline.Buffer.Length;
      byte[] newBuf = new byte[length];
      // The bytes are copied so the new polyline never shares its buffer array with the source.
      // The simplicity flag carries over because the content is identical.
      System.Buffer.BlockCopy(polyline.Buffer, 0, newBuf, 0, length);
      return new Polyline(newBuf, sr, polyline.IsKnownSimple);
    }

    /// <summary>
    /// Constructs a polyline from the specified polygon
    /// </summary>
    /// <param name="polygon">The polygon that will be used to create the polyline from</param>
    /// <param name="spatialReference">The spatial reference of the geometry</param>
    /// <returns>An polyline</returns>
    public static Polyline CreatePolyline(Polygon polygon, SpatialReference spatialReference = null)
    {
      if (polygon == null)
        throw new System.ArgumentNullException();
      SpatialReference sr = spatialReference ?? polygon.SpatialReference;
      // The buffer converted from a polygon is not marked as known simple.
      return new Polyline(ShapeBufferHelper.CreatePolylineBufferFromPolygon(polygon), sr, false);
    }

    /// <summary>
    /// Constructs a polyline from the specified multipoint
    /// </summary>
    /// <param name="multipoint">The multipoint that will be used to construct the polyline</param>
    /// <param name="spatialReference">The spatial reference of the geometry</param>
    /// <returns>An polyline</returns>
    public static Polyline CreatePolyline(Multipoint multipoint, SpatialReference spatialReference = null)
    {
      if (multipoint == null)
        throw new System.ArgumentNullException();
      SpatialReference sr = spatialReference ?? multipoint.SpatialReference;
      return new Polyline(ShapeBufferHelper.CreateMultipartBufferFromMultipoint(multipoint, false), sr, false);
    }

    /// <summary>
    /// Constructs a polyline from the specified Segment
    /// </summary>
    /// <param name="segment">The segment being used to construct the polyline.</param>
    /// <param name="spatialReference">The spatial reference of the geometry</param>
    /// <returns></returns>
    public static Polyline CreatePolyline(Segment segment, SpatialReference spatialReference = null)
    {
      if (segment == null)
        throw new System.ArgumentNullException();
      SpatialReference sr = spatialReference ?? segment.SpatialReference;
      // Fast path: a single line segment is written straight into a buffer and marked as known
      // simple. Other segment kinds go through a temporary builder.
      if (Utilities.IsLineSegment(segment))
        return new Polyline(ShapeBufferHelper.CreatePolylineBufferFromLineSegment((LineSegment)segment), sr, true);
      var segmentList = new List<Segment>() { segment };
      // The thread is not validated and no spatial reference is set on the temporary builder. The
      // reference is applied only through ToGeometry(sr), and the builder is disposed when the
      // method returns.
      using (PolylineBuilder builder = new PolylineBuilder(segmentList, false, false))
      {
        builder.CheckSetZM(segmentList);
        return builder.ToGeometry(sr);
      }
    }

    /// <summary>
    /// Constructs a polyline from the specified coordinates (x and y)
    /// </summary>
    /// <param name="coordinates">A generic list of x and y positions</param>
    /// <param name="spatialReference">The spatial reference of the geometry</param>
    /// <returns></returns>
    public static Polyline CreatePolyline(IEnumerable<Coordinate2D> coordinates, SpatialReference spatialReference = null)
    {
      if (coordinates == null)
        throw new System.ArgumentNullException();
      // Coordinates carry no spatial reference, so the polyline gets exactly the one passed in,
      // which may be null.
      return new Polyline(ShapeBufferHelper.CreateMultipartBufferFromPoints(coordinates, false), spatialReference, false);
    }

    /// <summary>
    /// Constructs a polyline from the specified coordinates (x, y and z)
    /// </summary>
    /// <param name="coordinates">A generic list of x, y and z positions</param>
    /// <param name="spatialReference">The spatial reference of the geometry</param>
    /// <returns></returns>
    public static Polyline CreatePolyline(IEnumerable<Coordinate3D> coordinates, SpatialReference spatialReference = null)
    {
      if (coordinates == null)
        throw new System.ArgumentNullException();
      return new Polyline(ShapeBufferHelper.CreateMultipartBufferFromPoints(coordinates, false), spatialReference, false);
    }

    /// <summary>
    /// Constructs a polyline from the specified map points
    /// </summary>
    /// <param name="points">A generic list of map points</param>
    /// <param name="spatialReference">The spatial reference of the geometry</param>
    /// <returns></returns>
    public static Polyline CreatePolyline(IEnumerable<MapPoint> points, SpatialReference spatialReference = null)
    {
      if (points == null)
        throw new System.ArgumentNullException();
      // Without an explicit reference, the reference is taken from the points through
      // CheckForEqualSpatialReferences.
      SpatialReference sr = spatialReference ?? Utilities.CheckForEqualSpatialReferences(points);
      return new Polyline(ShapeBufferHelper.CreateMultipartBufferFromPoints(points, false), sr, false);
    }

    /// <summary>
    /// Constructs a polyline from the specified segments
    /// </summary>
    /// <param name="segments">A generic list of segments</param>
    /// <param name="spatialReference">The spatial reference of the geometry</param>
    /// <returns></returns>
    public static Polyline CreatePolyline(IEnumerable<Segment> segments, SpatialReference spatialReference = null)
    {
      // A null segments argument throws ArgumentNullException from the internal constructor before
      // any reference is computed.
      using (PolylineBuilder builder = new PolylineBuilder(segments, false, false))
      {
        SpatialReference sr = spatialReference ?? Utilities.CheckForEqualSpatialReferences(segments);
        builder.CheckSetZM(segments);
        return builder.ToGeometry(sr);
      }
    }

    /// <summary>
    /// Constructs a polyline from the specified parts
    /// </summary>
    /// <param name="parts">A generic list of parts</param>
    /// <param name="spatialReference">The spatial reference of the geometry</param>
    /// <returns></returns>
    public static Polyline CreatePolyline(IEnumerable<IEnumerable<Segment>> parts, SpatialReference spatialReference = null)
    {
      using (PolylineBuilder builder = new PolylineBuilder(parts, false, false))
      {
        SpatialReference sr = spatialReference ?? Utilities.CheckForEqualSpatialReferences(parts);
        builder.CheckSetZM(parts);
        return builder.ToGeometry(sr);
      }
    }

    /// <summary>
    /// Constructs a polyline from the specified polylines
    /// </summary>
    /// <param name="polylines">A generic list of polylines</param>
    /// <param name="spatialReference">The spatial reference of the geometry</param>
    /// <returns></returns>
    public static Polyline CreatePolyline(IEnumerable<Polyline> polylines, SpatialReference spatialReference = null)
    {
      // Same pattern as the segment overload: a temporary builder with no thread check and no
      // reference, which is applied only at ToGeometry.
      using (PolylineBuilder builder = new PolylineBuilder(polylines, false, false))
      {
        SpatialReference sr = spatialReference ?? Utilities.CheckForEqualSpatialReferences(polylines);
        builder.CheckSetZM(polylines);
        return builder.ToGeometry(sr);
      }
    }

    /// <summary>
    /// Constructs a polyline that is a clothoid spiral.
    /// </summary>
    /// <param name="startPoint">The start point of the clothoid</param>
    /// <param name="startTangentDirection">The initial tangent direction the clothoid in standard mathematical sense of direction. Angle is measured with positive x-axis, counterclockwise.</param>
    /// <param name="startRadius">The radius of curvature at the start of the clothoid. Pass in positive infinity for a straight line.</param>
    /// <param name="endRadius">The final radius at the end of the clothoid. Pass in positive infinity for a straight line.</param>
    /// <param name="orientation">The direction that the radius of curvature follows: left or right.</param>
    /// <param name="createMethod">The method used to interpret the provided clothoid length or angle value.</param>
    /// <param name="lengthOrAngle">The total arclength or angle change of the clothoid. Specify if length is to be interpreted as an arclength (in spatial reference units) or an angle (in radians).</param>
    /// <param name="densifyMethod">The method used to densify the clothoid curve.</param>
    /// <param name="curveDensity">The densification parameter used to densify the clothoid. Specify the maximum deviation of the curve from the tangent line or the maximum angle (in radians).</param>
    /// <param name="spatialReference">The spatial reference of the geometry. If none specified, defaults to the MapPoint's SpatialReference.</param>
    /// <returns>A polyline</returns>
    public static Polyline CreatePolyline(MapPoint startPoint, double startTangentDirection, double startRadius, double endRadius, ArcOrientation orientation, ClothoidCreateMethod createMethod, double lengthOrAngle, CurveDensifyMethod densifyMethod, double curveDensity, SpatialReference spatialReference = null)
    {
      if (startPoint == null)
        throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);
      // Same radius rule as the clothoid constructor: zero or negative radii are rejected, and
      // positive infinity is allowed for a straight line.
      if (startRadius <= 0 || endRadius <= 0)
        throw new ArgumentException("Radius must be greater than zero.");
      // The start point's reference and the optional one are reconciled here. Unlike the
      // constructor, no reference goes to the native call; it is attached only to the finished
      // polyline.
      SpatialReference sr = Utilities.CheckForEqualSpatialReferences(startPoint.SpatialReference, spatialReference);

      // Radius to curvature, as in the constructor: infinity gives 0, and otherwise the value is 1
      // / radius.
      double startCurvature = double.IsInfinity(startRadius) ? 0.0 : 1.0 / startRadius;
      double endCurvature = double.IsInfinity(endRadius) ? 0.0 : 1.0 / endRadius;

      byte[] buffer = null;
      try
      {
        buffer = Interop.Geometry.ConstructClothoidBuffer((Coordinate)startPoint, startTangentDirection, startCurvature, endCurvature, (orientation == ArcOrientation.ArcClockwise), (createMethod == ClothoidCreateMethod.ByLength), lengthOrAngle, (int)densifyMethod, curveDensity);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
      // The densified clothoid is not marked as known simple.
      return new Polyline(buffer, sr, false);
    }
    #endregion
    #region FromJson
    /// <summary>
    /// Constructs a polyline from the specified JSON String
    /// </summary>
    /// <param name="jsonString">A JSON String</param>
    /// <returns></returns>
    /// <exception cref="System.ArgumentException">Thrown if the jsonString is not valid JSON.</exception>
    public static Polyline FromJson(string jsonString)
    {
      // The as cast yields null both when parsing produces nothing and when it produces a geometry
      // other than a polyline. Both cases end in the exception below.
      Polyline polyline = GeometryBuilder<Polyline>.FromJson(jsonString) as Polyline;
      if (polyline != null)
        return polyline;
      throw new ArcGIS.Core.Geometry.Exceptions.GeometryObjectException(-2147188982, null);
    }
    #endregion
    #region FromXML
    /// <summary>
    /// Constructs a polyline from the specified Xml string
    /// </summary>
    /// <param name="xmlString">A XML String</param>
    /// <returns></returns>
    public static Polyline FromXML(string xmlString)
    {
      Polyline polyline = GeometryBuilder<Polyline>.FromXML(xmlString) as Polyline;
      if (polyline != null)
        return polyline;
      throw new ArcGIS.Core.Geometry.Exceptions.GeometryObjectException(-2147188982, null);
    }
    #endregion
    #region FromEsriShape
    /// <summary>
    /// Constructs a polyline from the specified esri buffer blob
    /// </summary>
    /// <param name="esriShapeBuffer">An Esri blob</param>
    /// <param name="spatialReference">The spatial reference of the geometry</param>
    /// <returns></returns>
    public static Polyline FromEsriShape(byte[] esriShapeBuffer, SpatialReference spatialReference = null)
    {
      Polyline polyline = GeometryBuilder<Polyline>.FromEsriShape(esriShapeBuffer, spatialReference) as Polyline;
      if (polyline != null)
        return polyline;
      throw new ArcGIS.Core.Geometry.Exceptions.GeometryObjectException(-2147188982, null);
    }
    #endregion
    #endregion

    /// <summary>
    /// Gets the type of this geometry object: <see cref="ArcGIS.Core.Geometry.GeometryType.Polyline"/>.
    /// </summary>
    public override GeometryType GeometryType { get { return GeometryType.Polyline; } }

    /// <summary>
    /// Returns an immutable polyline over the backing memory of this builder.
    /// </summary>
    public override Polyline ToGeometry()
    {
      // Uses the builder's own current spatial reference.
      return ToGeometry(SpatialReference);
    }
    
    /// <summary>
    /// Clones are typically used to save an unmodified state of a builder. These builder instances are owned
    /// by the system and are valid only until the next user call is made. The clones of builders are user owned and 
    /// offer  indefinite lifetime. For example, one could use this method to 
    /// save a valid instance of the builder in a member variable. This would not be possible in
    /// VB due to garbage collection issues. In VB, one should use the constructors w/ source to create 
    /// an explicit copy of the builder, or call ToGeometry to make an immutable geometry.
    /// </summary>
    public PolylineBuilder Clone()
    {
      ValidateGeometryCall(true);

      try
      {
        // The native object is cloned and wrapped in a new builder. The clone has its own lifetime
        // and must be disposed separately from this one.
        return new PolylineBuilder(Interop.Unknown.Clone(_handle));
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }
    
    /// <summary>
    /// Queries clothoid parameters to check if the provided query point is located on the clothoid's geometry.
    /// </summary>
    /// <param name="queryPoint">The point to query for associated clothoid values. If point is valid and is located on clothoid, clothoid parameters will be returned.</param>
    /// <param name="startPoint">The start point of the clothoid</param>
    /// <param name="startTangentDirection">The initial tangent direction the clothoid in standard mathematical sense of direction. Angle is measured with positive x-axis, counterclockwise.</param>
    /// <param name="startRadius">The radius of curvature at the start of the clothoid. Pass in positive infinity for a straight line.</param>
    /// <param name="endRadius">The final radius at the end of the clothoid. Pass in positive infinity for a straight line.</param>
    /// <param name="orientation">The direction that the radius of curvature follows: left or right.</param>
    /// <param name="createMethod">The method used to interpret the provided clothoid length or angle value.</param>
    /// <param name="lengthOrAngle">The total arclength or angle change of the clothoid. Specify if length is to be interpreted as an arclength (in spatial reference units) or an angle (in radians).</param>
    /// <param name="pointOnPath">If queryPoint is on clothoid, this returns the queryPoint.</param>
    /// <param name="radiusOut">If queryPoint is on clothoid, this returns radius of clothoid curvature at queryPoint.</param>
    /// <param name="tangentDirectionOut">If queryPoint is on clothoid, TangentDirection returns tangent of clothoid at queryPoint. Measured in standard mathemtical sense of direction with angle measured with positive x-axis, counterclockwise.</param>
    /// <param name="lengthOut">If queryPoint is on clothoid, this returns length of clothoid from its start until queryPoint.</param>
    /// <param name="angleOut">If queryPoint is on clothoid, this returns total angle change of clothoid from its start until queryPoint.</param>
    /// <param name="spatialReference">If queryPoint is on clothoid, this returns the spatial reference of the clothoid. If none specified, defaults to the startPoint's SpatialReference.</param>
    public static void QueryClothoidParameters(MapPoint queryPoint, MapPoint startPoint, double startTangentDirection, double startRadius, double endRadius, ArcOrientation orientation, ClothoidCreateMethod createMethod, double lengthOrAngle,
      out MapPoint pointOnPath, out double radiusOut, out double tangentDirectionOut, out double lengthOut, out double angleOut, SpatialReference spatialReference = null)
    {
      // The out variables are written first, so the caller's variables hold null and NaN rather
      // than earlier values if a check or the native query below throws.
      pointOnPath = null;
      radiusOut = tangentDirectionOut = lengthOut = angleOut = double.NaN;

      if (startPoint == null || queryPoint == null)
        throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);
      if (startRadius <= 0 || endRadius <= 0)
        throw new ArgumentException("Radius must be greater than zero.");
      CoreObjectsBase.ValidateThread();

      SpatialReference sr = Utilities.CheckForEqualSpatialReferences(startPoint.SpatialReference, spatialReference);
      // The query point's reference is reconciled too. The single result is used both for the
      // native query and for the returned point.
      sr = Utilities.CheckForEqualSpatialReferences(queryPoint.SpatialReference, sr);

      string wkt;
      string verticalWkt;
      SpatialReferenceTiny srTiny = Utilities.GetSRTinyAndWkt(sr, out wkt, out verticalWkt);

      // Radius to curvature, as in the constructors: infinity gives 0, and otherwise the value is
      // 1 / radius.
      double startCurvature = double.IsInfinity(startRadius) ? 0.0 : 1.0 / startRadius;
      double endCurvature = double.IsInfinity(endRadius) ? 0.0 : 1.0 / endRadius;

      Coordinate pointCoordinate;
      double curvature;
      try
      {
        Interop.Geometry.QueryClothoidByPoint((Coordinate)queryPoint, (Coordinate)startPoint, startTangentDirection, startCurvature, endCurvature, (orientation == ArcOrientation.ArcClockwise), (createMethod == ClothoidCreateMethod.ByLength),
          lengthOrAngle, srTiny, wkt, verticalWkt, out pointCoordinate, out curvature, out tangentDirectionOut, out lengthOut, out angleOut);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }

      pointOnPath = pointCoordinate.ToMapPoint(sr);
      // This converts back from curvature to radius. Infinite curvature gives 0, and any other
      // value gives its reciprocal. Under IEEE division, a zero curvature (a straight stretch)
      // yields a positive-infinite radius; a curvature of 0.005 yields 200.
      radiusOut = double.IsInfinity(curvature) ? 0.0 : 1.0 / curvature;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PolylineBuilder"/> class using buffer handle.
    /// </summary>
    /// <param name="handle">Buffer handle.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal PolylineBuilder(System.IntPtr handle)
    {
      // Used by Clone to wrap a freshly cloned native handle.
      Attach(handle);
    }

    /// <summary>
    /// Constructs a new polyline from a list of segments.
    /// </summary>
    /// <param name="segments">A generic list of segments</param>
    /// <param name="validateThread">True to validate the calling thread</param>
    /// <param name="setSpatialReference">True to set the spatial reference</param>
    internal PolylineBuilder(IEnumerable<Segment> segments, bool validateThread, bool setSpatialReference)
    {
      if (segments == null)
        throw new System.ArgumentNullException();
      ConstructMultipartBuilder(segments, validateThread, setSpatialReference);
    }

    /// <summary>
    /// Construct a Polyline that consists of segments defined by multiple parts.
    /// </summary>
    /// <param name="parts">A generic list of parts</param>
    /// <param name="validateThread">True to validate the calling thread</param>
    /// <param name="setSpatialReference">True to set the spatial reference</param>
    internal PolylineBuilder(IEnumerable<IEnumerable<Segment>> parts, bool validateThread, bool setSpatialReference)
    {
      if (parts == null)
        throw new System.ArgumentNullException();
      ConstructMultipartBuilder(parts, validateThread, setSpatialReference);
    }

    /// <summary>
    /// Construct a Polyline that consists of multiple Polylines.
    /// </summary>
    /// <param name="polylines">A generic list of Polylines.</param>
    /// <param name="validateThread">True to validate the calling thread</param>
    /// <param name="setSpatialReference">True to set the spatial reference</param>
    internal PolylineBuilder(IEnumerable<Polyline> polylines, bool validateThread, bool setSpatialReference)
    {
      if (polylines == null)
        throw new System.ArgumentNullException();
      ConstructParts<Polyline>(polylines, GeometryType.Polyline,validateThread,setSpatialReference);
    }

    /// <summary>
    /// Constructs a polyline from the specified polyline.
    /// </summary>
    /// <param name="polyline">The polyline being used to construct this polyline.</param>
    /// <param name="validateThread">True to validate the calling thread.</param>
    internal PolylineBuilder(Polyline polyline, bool validateThread)
    {
      // The public copy constructor forwards here with validateThread set to true.
      ConstructMultipartBuilder(polyline, GeometryType.Polyline, validateThread, true);
    }

    /// <summary>
    /// Returns an immutable polyline over the backing memory of this fluent builder
    /// </summary>
    /// <param name="sr">spatial reference to use will override builders spatial reference</param>
    /// <returns>An immutable polyline</returns>
    internal override Polyline ToGeometry(SpatialReference sr)
    {
      bool isKnownSimple;
      // sr is passed by reference, so the reference attached to the result is whatever
      // GetBufferFromHandle leaves in it.
      return new Polyline(GetBufferFromHandle(ref sr, out isKnownSimple), sr, isKnownSimple);
    }
    #region Internal Methods
    internal static Polyline FromCIMGeometry(ArcGIS.Core.Internal.CIM.Geometry CIMGeom)
    {
      Polyline polyline = GeometryBuilder<Polyline>.FromCIMGeometry(CIMGeom) as Polyline;
      if (polyline != null)
        return polyline;
      // Same rule as the parse methods: a null or non-polyline result throws.
      throw new ArcGIS.Core.Geometry.Exceptions.GeometryObjectException(-2147188982, null);
    }
    #endregion
  }
}

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Constructs a polyline.
  /// </summary>
  public sealed class PolylineBuilderEx : MultipartBuilderEx
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="PolylineBuilderEx" /> class.
    /// </summary>
    public PolylineBuilderEx(SpatialReference spatialReference = null)
        : base(spatialReference)
    {
    }

    /// <summary>
    /// Initializes a new <see cref="PolylineBuilderEx" /> using another Polyline.
    /// </summary>
    public PolylineBuilderEx(Polyline polyline)
    {
      // This constructor skips the base copy constructor and loads parts and attributes from the
      // polyline itself.
      SetPropertiesFromMultipart(polyline);
    }

    /// <summary>
    /// Initializes a new <see cref="PolylineBuilderEx" /> using a Polygon.
    /// </summary>
    public PolylineBuilderEx(Polygon polygon)
        : base(polygon)
    {
    }

    /// <summary>
    /// Initializes a new <see cref="PolylineBuilderEx" /> using a Multipoint.
    /// </summary>
    public PolylineBuilderEx(Multipoint multipoint)
        : base(multipoint)
    {
    }
    /// <summary>
    /// Initializes a new <see cref="PolylineBuilderEx" /> using an Envelope.
    /// </summary>
    public PolylineBuilderEx(Envelope envelope)
        : base(envelope)
    {
    }

    /// <summary>
    /// Initializes a new <see cref="PolylineBuilderEx" /> using a list of Coordinate2D.
    /// </summary>
    public PolylineBuilderEx(IEnumerable<Coordinate2D> coordinates, SpatialReference spatialReference = null)
        : base(coordinates, spatialReference)
    {
    }

    /// <summary>
    /// Initializes a new <see cref="PolylineBuilderEx" /> using a list of Coordinate3D.
    /// </summary>
    public PolylineBuilderEx(IEnumerable<Coordinate3D> coordinates, SpatialReference spatialReference = null)
      : base(coordinates, spatialReference)
    {
    }

    /// <summary>
    /// Initializes a new <see cref="PolylineBuilderEx" /> using a list of MapPoint.
    /// </summary>
    public PolylineBuilderEx(IEnumerable<MapPoint> points, AttributeFlags attributes, SpatialReference spatialReference = null)
      : base(points, attributes, spatialReference)
    {
    }

    /// <summary>
    /// Initializes a new <see cref="PolylineBuilderEx" /> using a list of segments.
    /// </summary>
    public PolylineBuilderEx(IEnumerable<Segment> segments, AttributeFlags attributes, SpatialReference spatialReference = null)
      : base(segments, attributes, spatialReference)
    {
    }

    /// <summary>
    /// Initializes a new <see cref="PolylineBuilderEx" /> using ordered list of ordered lists of segments.
    /// </summary>
    public PolylineBuilderEx(IEnumerable<IEnumerable<Segment>> parts, AttributeFlags attributes, SpatialReference spatialReference = null)
      : base(parts, attributes, spatialReference)
    {
    }

    /// <summary>
    /// Initializes a new <see cref="PolylineBuilderEx" /> using a Segment.
    /// </summary>
    public PolylineBuilderEx(Segment segment, AttributeFlags attributes, SpatialReference spatialReference = null)
    {
      // Unlike the segment-list constructors, this overload puts a single segment into its own
      // part.
      if (segment == null)
        throw new ArgumentNullException();

      // Attributes come only from the flags argument, not from the segment, so a Z-aware segment
      // with no HasZ flag yields a builder without Z.
      HasZ = ((attributes & AttributeFlags.HasZ) != 0);
      HasM = ((attributes & AttributeFlags.HasM) != 0);
      HasID = ((attributes & AttributeFlags.HasID) != 0);

      // Update parts_
      parts_.Add(new List<Segment> { segment });

      SpatialReference = spatialReference;
    }

    /// <summary>
    /// Initializes a new <see cref="PolylineBuilderEx" /> using a list of Polyline.
    /// </summary>
    /// <param name="polylines">Collection of <see cref="Polyline" />.</param>
    /// <param name="attributes">The geometry attributes - HasZ, HasM and/or HasID.</param>
    /// <param name="spatialReference">
    /// The <see cref="ArcGIS.Core.Geometry.SpatialReference" />of the result polyline builder.
    /// </param>
    public PolylineBuilderEx(
      IEnumerable<Polyline> polylines, AttributeFlags attributes, SpatialReference spatialReference = null)
    {
      // Null polylines in the sequence are skipped; only a null sequence throws.
      if (polylines == null)
        throw new ArgumentNullException();

      HasZ = ((attributes & AttributeFlags.HasZ) != 0);
      HasM = ((attributes & AttributeFlags.HasM) != 0);
      HasID = ((attributes & AttributeFlags.HasID) != 0);

      // Parts are appended one by one so every input path stays a separate part of the builder.
      foreach (var polyline in polylines)
      {
        if (polyline != null)
          AddParts(polyline.Parts); // Note "AddParts" (not the whole multipart!)
      }

      // The spatial reference is never derived from the inputs here; null leaves the builder
      // without one.
      SpatialReference = spatialReference;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PolylineBuilderEx"/> class.
    /// </summary>
    public PolylineBuilderEx(MapPoint startPoint, double startTangentDirection, double startRadius, double endRadius,
      ArcOrientation orientation, ClothoidCreateMethod createMethod, double lengthOrAngle, CurveDensifyMethod densifyMethod,
      double curveDensity, SpatialReference spatialReference = null)
    {
      // The clothoid path is computed by the classic builder first, then its parts and attributes
      // are loaded into this builder.
      Polyline polyline = PolylineBuilder.CreatePolyline(startPoint, startTangentDirection, startRadius,
        endRadius, (esriArcOrientation)orientation, (esriClothoidCreateMethod)createMethod, lengthOrAngle, (esriCurveDensifyMethod)densifyMethod, curveDensity, spatialReference);
      SetPropertiesFromMultipart(polyline);
    }

    /// <summary>
    /// Initializes a new <see cref="PolylineBuilderEx" /> using another PolylineBuilder.
    /// </summary>
    public PolylineBuilderEx(PolylineBuilderEx polylineBuilderEx)
        : base(polylineBuilderEx)
    {
    }

    /// <summary>
    /// Creates a new, empty <see cref="ArcGIS.Core.Geometry.Polyline" />.
    /// </summary>
    /// <param name="spatialReference">The <see cref="ArcGIS.Core.Geometry.SpatialReference" /> of the result polyline.</param>
    /// <returns>The result polyline.</returns>
    public static Polyline CreatePolyline(SpatialReference spatialReference = null)
    {
      // create empty multipart buffer
      var multipartBuffer = ShapeBufferHelper.CreateEmptyMultipartBuffer(false);
      // An empty polyline has no paths, so it is trivially marked known simple.
      return new Polyline(multipartBuffer, spatialReference, true);
    }

    /// <summary>
    /// Creates a <see cref="ArcGIS.Core.Geometry.Polyline" /> using another Polyline.
    /// </summary>
    public static Polyline CreatePolyline(Polyline polyline, SpatialReference spatialReference = null)
    {
      if (polyline == null)
        throw new ArgumentNullException();

      SpatialReference sr = spatialReference ?? polyline.SpatialReference;

      //Copy the polyline buffer...this is a distinct and fast shallow copy
      var len = polyline.Buffer.Length;
      // A separate array keeps the new polyline from sharing bytes with the source.
      var multipartBuffer = new byte[len];//Byte[]
      Buffer.BlockCopy(polyline.Buffer, 0, multipartBuffer, 0, len);

      // Byte-identical content lets the source's known-simple state be reused.
      return new Polyline(multipartBuffer, sr, polyline.IsKnownSimple);
    }

    /// <summary>
    /// Creates a <see cref="ArcGIS.Core.Geometry.Polyline" /> using a Polygon.
    /// </summary>
    public static Polyline CreatePolyline(Polygon polygon, SpatialReference spatialReference = null)
    {
      if (polygon == null)
        throw new ArgumentNullException();

      SpatialReference sr = spatialReference ?? polygon.SpatialReference;
      // A dedicated conversion turns polygon rings into paths; the result is not assumed simple.
      var polylineBuffer = ShapeBufferHelper.CreatePolylineBufferFromPolygon(polygon);
      return new Polyline(polylineBuffer, sr, false);
    }
    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polyline" /> using a Multipoint.
    /// </summary>
    public static Polyline CreatePolyline(Multipoint multipoint, SpatialReference spatialReference = null)
    {
      if (multipoint == null)
        throw new ArgumentNullException();

      SpatialReference sr = spatialReference ?? multipoint.SpatialReference;
      // Passing false selects a polyline buffer built from the multipoint's points in order.
      var multipart = ShapeBufferHelper.CreateMultipartBufferFromMultipoint(multipoint, false);
      return new Polyline(multipart, sr, false);
    }
    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polyline" /> using an Envelope.
    /// </summary>
    public static Polyline CreatePolyline(Envelope envelope, SpatialReference spatialReference = null)
    {
      if (envelope == null)
        throw new ArgumentNullException();

      SpatialReference sr = spatialReference ?? envelope.SpatialReference;
      var envBuffer = ShapeBufferHelper.CreateMultipartBufferFromEnvelope(envelope, false);
      // The outline of an envelope is a single non-self-intersecting path, so it is marked known
      // simple.
      return new Polyline(envBuffer, sr, true);
    }

    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polyline" /> using a list of <see cref="ArcGIS.Core.Geometry.Coordinate2D" />.
    /// </summary>
    public static Polyline CreatePolyline(IEnumerable<Coordinate2D> coordinates, SpatialReference spatialReference = null)
    {
      if (coordinates == null)
        throw new ArgumentNullException();

      // Coordinates carry no spatial reference, so only the argument is used.
      var shapeBuffer = ShapeBufferHelper.CreateMultipartBufferFromPoints(coordinates, false);
      return new Polyline(shapeBuffer, spatialReference, false);
    }
    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polyline" /> using a list of <see cref="ArcGIS.Core.Geometry.Coordinate3D" />.
    /// </summary>
    public static Polyline CreatePolyline(IEnumerable<Coordinate3D> coordinates, SpatialReference spatialReference = null)
    {
      if (coordinates == null)
        throw new ArgumentNullException();

      var shapeBuffer = ShapeBufferHelper.CreateMultipartBufferFromPoints(coordinates, false);
      return new Polyline(shapeBuffer, spatialReference, false);
    }
    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polyline" /> using a list of <see cref="ArcGIS.Core.Geometry.MapPoint" />.
    /// </summary>
    public static Polyline CreatePolyline(IEnumerable<MapPoint> points, SpatialReference spatialReference = null)
    {
      if (points == null)
        throw new ArgumentNullException();

      // Without an explicit spatial reference, one is derived from the points.
      SpatialReference sr = spatialReference ?? Utilities.CheckForEqualSpatialReferences(points);

      var shapeBuffer = ShapeBufferHelper.CreateMultipartBufferFromPoints(points, false);
      return new Polyline(shapeBuffer, sr, false);
    }
    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polyline" /> using a list of <see cref="ArcGIS.Core.Geometry.MapPoint" />.
    /// </summary>
    public static Polyline CreatePolyline(IEnumerable<MapPoint> points, AttributeFlags attributes, SpatialReference spatialReference = null)
    {
      if (points == null)
        throw new ArgumentNullException();

      var shapeBuffer = ShapeBufferHelper.CreateMultipartBufferFromPoints(points, attributes, false);
      return new Polyline(shapeBuffer, spatialReference, false);
    }

    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polyline" /> using a list of <see cref="ArcGIS.Core.Geometry.Segment" />.
    /// </summary>
    public static Polyline CreatePolyline(IEnumerable<Segment> segments, SpatialReference spatialReference = null)
    {
      if (segments == null)
        throw new ArgumentNullException();

      // Both spatial reference and attributes come from the segments when none are given; all
      // segments form one part.
      SpatialReference sr = spatialReference ?? Utilities.CheckForEqualSpatialReferences(segments);

      var attributes = Utilities.GetAttributeFlags(segments);

      return CreatePolyline(new List<List<Segment>>() { segments.ToList() }, attributes, sr);
    }

    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polyline" /> using a list of <see cref="ArcGIS.Core.Geometry.Segment" />.
    /// </summary>
    public static Polyline CreatePolyline(IEnumerable<Segment> segments, AttributeFlags attributes, SpatialReference spatialReference = null)
    {
      if (segments == null)
        throw new ArgumentNullException();

      return CreatePolyline(new List<List<Segment>>() { segments.ToList() }, attributes, spatialReference);
    }

    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polyline" /> using ordered list of ordered lists of <see cref="ArcGIS.Core.Geometry.Segment" />.
    /// </summary>
    public static Polyline CreatePolyline(IEnumerable<IEnumerable<Segment>> parts, SpatialReference spatialReference = null)
    {
      if (parts == null)
        throw new ArgumentNullException();

      // The spatial reference is derived from the parts only when the caller passed none.
      var attributes = Utilities.GetAttributeFlagsAndSR(parts, spatialReference == null, out var sr);
      sr = spatialReference ?? sr;

      var shapeBuffer = ShapeBufferHelper.CreateMultipartBufferFromParts(parts, attributes, false); 
      return new Polyline(shapeBuffer, sr, false);
    }

    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polyline" /> using ordered list of ordered lists of <see cref="ArcGIS.Core.Geometry.Segment" />.
    /// </summary>
    public static Polyline CreatePolyline(IEnumerable<IEnumerable<Segment>> parts, AttributeFlags attributes, SpatialReference spatialReference = null)
    {
      if (parts == null)
        throw new ArgumentNullException();

      var shapeBuffer = ShapeBufferHelper.CreateMultipartBufferFromParts(parts, attributes, false);
      return new Polyline(shapeBuffer, spatialReference, false);
    }

    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polyline" /> using a list of <see cref="Polyline" />.
    /// </summary>
    public static Polyline CreatePolyline(
      IEnumerable<Polyline> polylines, SpatialReference spatialReference = null)
    {
      if (polylines == null)
        throw new ArgumentNullException();

      // Polylines are merged into one buffer; their spatial reference is gathered only if none was
      // supplied.
      var multipartBuffer = ShapeBufferHelper.CreateMultipartBufferFromMultiparts(
        polylines, false, spatialReference == null, out SpatialReference sr);

      sr = spatialReference ?? sr;

      return new Polyline(multipartBuffer, sr, false);
    }

    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polyline" /> using a list of <see cref="Polyline" />.
    /// </summary>
    public static Polyline CreatePolyline(
      IEnumerable<Polyline> polylines,
      AttributeFlags attributes, SpatialReference spatialReference = null)
    {
      if (polylines == null)
        throw new ArgumentNullException();

      var multipartBuffer = ShapeBufferHelper.CreateMultipartBufferFromMultiparts(polylines, attributes, false);

      return new Polyline(multipartBuffer, spatialReference, false);
    }

    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polyline" /> using a Segment.
    /// </summary>
    public static Polyline CreatePolyline(Segment segment, SpatialReference spatialReference = null)
    {
      // This check runs before any member of the segment is read.
      Utilities.CheckForNullSegment(segment);

      SpatialReference sr = spatialReference ?? segment.SpatialReference;

      // Attributes come from the segment itself in this overload, unlike the overload taking
      // flags.
      AttributeFlags attributes = Utilities.GetAttributeFlags(segment);

      var shapeBuffer = ShapeBufferHelper.CreateMultipartBufferFromParts(
        new List<List<Segment>> { new List<Segment> { segment } }, attributes, false);

      return new Polyline(shapeBuffer, sr, false);
    }

    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polyline" /> using a Segment.
    /// </summary>
    public static Polyline CreatePolyline(Segment segment, AttributeFlags attributes,
      SpatialReference spatialReference = null)
    {
      Utilities.CheckForNullSegment(segment);

      SpatialReference sr = spatialReference ?? segment.SpatialReference;

      var shapeBuffer =
        ShapeBufferHelper.CreateMultipartBufferFromParts(
          new List<List<Segment>> { new List<Segment> { segment } }, attributes, false);
      return new Polyline(shapeBuffer, sr, false);
    }

    /// <summary>
    /// Creates a <see cref="ArcGIS.Core.Geometry.Polyline" /> using another PolylineBuilder.
    /// </summary>
    public static Polyline CreatePolyline(PolylineBuilderEx polylineBuilderEx, SpatialReference spatialReference = null)
    {
      if (polylineBuilderEx == null)
        throw new ArgumentNullException();

      SpatialReference sr = spatialReference ?? polylineBuilderEx.SpatialReference;

      return polylineBuilderEx.ToGeometry(sr);
    }
    /// <summary>
    /// Create a new Polyline from the input parameters.
    /// </summary>    
    public static Polyline CreatePolyline(MapPoint startPoint, double startTangentDirection, double startRadius, double endRadius, 
      ArcOrientation orientation, ClothoidCreateMethod createMethod, double lengthOrAngle, CurveDensifyMethod densifyMethod, 
      double curveDensity, SpatialReference spatialReference = null)
    {
      // The arguments are passed through unchanged to the classic builder.
      MapPoint start = startPoint;
      double direction = startTangentDirection;
      double radius = startRadius;
      double endRad = endRadius;
      ArcOrientation arcOrientation = orientation;
      ClothoidCreateMethod method = createMethod;
      double value = lengthOrAngle;
      CurveDensifyMethod densify = densifyMethod;
      double density = curveDensity;

      return PolylineBuilder.CreatePolyline(start, direction, radius, endRad, (esriArcOrientation)arcOrientation, (esriClothoidCreateMethod)method, value, (esriCurveDensifyMethod)densify, 
        density, spatialReference);
    }

    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polyline" /> using an esriShape encoded byte array.
    /// </summary>
    public static Polyline FromEsriShape(byte[] esriShapeBuffer, SpatialReference spatialReference = null)
    {
      return PolylineBuilder.FromEsriShape(esriShapeBuffer, spatialReference);
    }

    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polyline" /> using a JSON encoded string.
    /// </summary>
    public static Polyline FromJson(string jsonString)
    {
      return PolylineBuilder.FromJson(jsonString);
    }
    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polyline" /> using an XML encoded string.
    /// </summary>
    public static Polyline FromXml(string xmlString)
    {
      return PolylineBuilder.FromXML(xmlString);
    }

    /// <summary>
    /// Returns a <see cref="ArcGIS.Core.Geometry.GeometryType" /> enum value that indicates the actual
    /// type of geometry that inherits from <see cref="ArcGIS.Core.Geometry.Geometry" />.
    /// </summary>
    public override GeometryType GeometryType
    {
      get { return GeometryType.Polyline; }
    }

    /// <summary>
    /// Checks whether or not this Geometry is equal to another geometry.
    /// </summary>
    public bool IsEqual(PolylineBuilderEx other)
    {
      return base.IsEqual(other);
    }

    /// <summary>
    /// Creates a new, immutable <see cref="ArcGIS.Core.Geometry.Polyline" />.
    /// </summary>
    public override Polyline ToGeometry()
    {
      return ToGeometry(this.SpatialReference);
    }

    /// <summary>
    /// Query the input parameters for a new Polyline.
    /// </summary>   
    public static void QueryClothoidParameters(MapPoint queryPoint, MapPoint startPoint, double startTangentDirection, double startRadius, 
      double endRadius, ArcOrientation orientation, ClothoidCreateMethod createMethod, double lengthOrAngle, 
      out MapPoint pointOnPath, out double radiusOut, out double tangentDirectionOut, out double lengthOut, out double angleOut, 
      SpatialReference spatialReference = null)
    {
      // All outputs are filled by the classic builder's clothoid query.
      PolylineBuilder.QueryClothoidParameters(queryPoint, startPoint, startTangentDirection, startRadius, endRadius, (esriArcOrientation)orientation, 
        (esriClothoidCreateMethod)createMethod, lengthOrAngle, out pointOnPath, out radiusOut, out tangentDirectionOut, out lengthOut, out angleOut, 
        spatialReference);
    }

    private Polyline ToGeometry(SpatialReference spatialReference)
    {
      // Attributes are read from the builder's current flags at conversion time.
      var attributes = Utilities.GetAttributeFlags(this);

      // A new buffer is built on each call, so the polyline does not share state with the builder.
      var multipart = ShapeBufferHelper.CreateMultipartBufferFromParts(
        parts_, attributes, false);

      return new Polyline(multipart, spatialReference, false);
    }

    private PolylineBuilder CreatePolylineBuilder()
    {
      return new PolylineBuilder(ToGeometry());
    }
  }
}

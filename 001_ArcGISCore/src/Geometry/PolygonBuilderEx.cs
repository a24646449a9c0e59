using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Constructs a polygon.
  /// </summary>
  public sealed class PolygonBuilderEx : MultipartBuilderEx
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="PolygonBuilderEx" /> class.
    /// </summary>
    public PolygonBuilderEx(SpatialReference spatialReference = null)
        : base(spatialReference)
    {
    }
    /// <summary>
    /// Initializes a new <see cref="PolygonBuilderEx" /> using another Polyline.
    /// </summary>
    public PolygonBuilderEx(Polyline polyline)
        : base(polyline)
    {
    }
    /// <summary>
    /// Initializes a new <see cref="PolygonBuilderEx" /> using another Polygon.
    /// </summary>
    public PolygonBuilderEx(Polygon polygon)
        : base(polygon)
    {
        // The base constructor does not carry over the Z, M and ID flags, so they are copied from
        // the source polygon here.
        this.HasZ = polygon.HasZ;
        this.HasM = polygon.HasM;
        this.HasID = polygon.HasID; 
    }
    /// <summary>
    /// Initializes a new <see cref="PolygonBuilderEx" /> using a Multipoint.
    /// </summary>
    public PolygonBuilderEx(Multipoint multipoint)
        : base(multipoint)
    {
    }

    /// <summary>
    /// Initializes a new <see cref="PolygonBuilderEx" /> using an Envelope.
    /// </summary>
    public PolygonBuilderEx(Envelope envelope)
        : base(envelope)
    {
    }

    /// <summary>
    /// Initializes a new <see cref="PolygonBuilderEx" /> using a list of Coordinate2D.
    /// </summary>
    public PolygonBuilderEx(IEnumerable<Coordinate2D> coordinate2Ds, SpatialReference spatialReference = null)
        : base(coordinate2Ds, spatialReference)
    {
    }
    /// <summary>
    /// Initializes a new <see cref="PolygonBuilderEx" /> using a list of Coordinate3D.
    /// </summary>
    public PolygonBuilderEx(IEnumerable<Coordinate3D> coordinate3Ds, SpatialReference spatialReference = null)
      : base(coordinate3Ds, spatialReference)
    {
    }
    /// <summary>
    /// Initializes a new <see cref="PolygonBuilderEx" /> using a list of MapPoint.
    /// </summary>
    public PolygonBuilderEx(IEnumerable<MapPoint> points, AttributeFlags attributes, SpatialReference spatialReference = null)
      : base(points, attributes, spatialReference)
    {
    }
    /// <summary>
    /// Initializes a new <see cref="PolygonBuilderEx" /> using a list of segments.
    /// </summary>
    public PolygonBuilderEx(IEnumerable<Segment> segments, AttributeFlags attributes, SpatialReference spatialReference = null)
      : base(segments, attributes, spatialReference)
    {
    }
    /// <summary>
    /// Initializes a new <see cref="PolygonBuilderEx" /> using ordered list of ordered lists of segments.
    /// </summary>
    public PolygonBuilderEx(IEnumerable<IEnumerable<Segment>> parts, AttributeFlags attributes, SpatialReference spatialReference = null)
      : base(parts, attributes, spatialReference)
    {
    }

    /// <summary>
    /// Initializes a new <see cref="PolygonBuilderEx" /> using a list of Polygon.
    /// </summary>
    /// <param name="polygons">Collection of <see cref="Polygon" />.</param>
    /// <param name="attributes">The geometry attributes - HasZ, HasM and/or HasID.</param>
    /// <param name="spatialReference">The <see cref="ArcGIS.Core.Geometry.SpatialReference" />of the result polygon builder.</param>
    public PolygonBuilderEx(IEnumerable<Polygon> polygons, AttributeFlags attributes, SpatialReference spatialReference = null)
    {
      // Null elements inside the sequence are skipped below; only a null sequence itself is
      // rejected.
      if (polygons == null)
        throw new ArgumentNullException();

      // Attribute flags are set before parts are added, so they come from the caller's flags
      // rather than from the input polygons.
      HasZ = ((attributes & AttributeFlags.HasZ) != 0);
      HasM = ((attributes & AttributeFlags.HasM) != 0);
      HasID = ((attributes & AttributeFlags.HasID) != 0);

      // Each polygon contributes its parts individually, so rings from all inputs end up side by
      // side in one builder; an empty sequence gives an empty builder.
      foreach (var polygon in polygons)
      {
        if (polygon != null)
          AddParts(polygon.Parts); //Note - adding parts, not the multipart...
      }

      // The spatial reference is set last and is never taken from the inputs; a null argument
      // leaves the builder without one.
      SpatialReference = spatialReference;
    }

    /// <summary>
    /// Initializes a new <see cref="PolygonBuilderEx" /> using another <see cref="PolygonBuilderEx" />.
    /// </summary>
    public PolygonBuilderEx(PolygonBuilderEx polygonBuilderEx)
        : base(polygonBuilderEx)
    {
    }
    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polygon" /> with no parts or points.
    /// </summary>
    public static Polygon CreatePolygon(SpatialReference spatialReference = null)
    {
      // create empty multipart buffer
      var multipartBuffer = ShapeBufferHelper.CreateEmptyMultipartBuffer(true);
      // An empty polygon has no rings to break simplicity rules, so it is flagged as known simple.
      return new Polygon(multipartBuffer, spatialReference, true);
    }

    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polygon" /> using a <see cref="ArcGIS.Core.Geometry.Polyline" />.
    /// </summary>
    public static Polygon CreatePolygon(Polyline polyline, SpatialReference spatialReference = null)
    {
      if (polyline == null)
        throw new ArgumentNullException();

      // An explicit spatial reference wins; otherwise the polyline's own one is kept.
      SpatialReference sr = spatialReference ?? polyline.SpatialReference;

      var attributes = Utilities.GetAttributeFlags(polyline);
      // The true flag builds a polygon buffer from the polyline's parts; the result is not assumed
      // simple because the paths may not form valid rings.
      var multipart = ShapeBufferHelper.CreateMultipartBufferFromParts(polyline.Parts, attributes, true);
      return new Polygon(multipart, sr, false);
    }

    /// <summary>
    /// Creates a <see cref="ArcGIS.Core.Geometry.Polygon" /> using another Polygon.
    /// </summary>
    public static Polygon CreatePolygon(Polygon polygon, SpatialReference spatialReference = null)
    {
      if (polygon == null)
        throw new ArgumentNullException();

      SpatialReference sr = spatialReference ?? polygon.SpatialReference;

      //Copy the polygon buffer...this is a distinct and fast shallow copy
      var len = polygon.Buffer.Length;
      // A fresh array is made so the new polygon never shares its byte buffer with the source
      // geometry.
      var multipartBuffer = new byte[len];//Byte[]
      Buffer.BlockCopy(polygon.Buffer, 0, multipartBuffer, 0, len);

      // The copy has identical content, so the source's known-simple state carries over unchanged.
      return new Polygon(multipartBuffer, sr, polygon.IsKnownSimple);
    }
    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polygon" /> using a Multipoint.
    /// </summary>
    public static Polygon CreatePolygon(Multipoint multipoint, SpatialReference spatialReference = null)
    {
      if (multipoint == null)
        throw new ArgumentNullException();

      SpatialReference sr = spatialReference ?? multipoint.SpatialReference;

      // Passing true selects a polygon buffer; the points are not known to form a simple ring, so
      // the simple flag stays false.
      var multipart = ShapeBufferHelper.CreateMultipartBufferFromMultipoint(multipoint, true);
      return new Polygon(multipart, sr, false);
    }
    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polygon" /> using an Envelope.
    /// </summary>
    public static Polygon CreatePolygon(Envelope envelope, SpatialReference spatialReference = null)
    {
      if (envelope == null)
        throw new ArgumentNullException();

      SpatialReference sr = spatialReference ?? envelope.SpatialReference;
      var envBuffer = ShapeBufferHelper.CreateMultipartBufferFromEnvelope(envelope, true);
      // A rectangle built from an envelope is always a single non-self-intersecting ring, so it is
      // marked known simple.
      return new Polygon(envBuffer, sr, true);
    }

    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polygon" /> using a list of <see cref="ArcGIS.Core.Geometry.Coordinate2D" />.
    /// </summary>
    public static Polygon CreatePolygon(IEnumerable<Coordinate2D> coordinate2Ds, SpatialReference spatialReference = null)
    {
      if (coordinate2Ds == null)
        throw new ArgumentNullException();

      // Coordinates carry no spatial reference, so only the argument is used and null stays null.
      var shapeBuffer = ShapeBufferHelper.CreateMultipartBufferFromPoints(coordinate2Ds, true);

      return new Polygon(shapeBuffer, spatialReference, false);
    }
    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polygon" /> using a list of <see cref="ArcGIS.Core.Geometry.Coordinate3D" />.
    /// </summary>
    public static Polygon CreatePolygon(IEnumerable<Coordinate3D> coordinate3Ds, SpatialReference spatialReference = null)
    {
      if (coordinate3Ds == null)
        throw new ArgumentNullException();

      var shapeBuffer = ShapeBufferHelper.CreateMultipartBufferFromPoints(coordinate3Ds, true);

      return new Polygon(shapeBuffer, spatialReference, false);
    }
    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polygon" /> using a list of <see cref="ArcGIS.Core.Geometry.MapPoint" />.
    /// </summary>
    public static Polygon CreatePolygon(IEnumerable<MapPoint> points, SpatialReference spatialReference = null)
    {
      if (points == null)
        throw new ArgumentNullException();

      // Without an explicit spatial reference, one is derived from the points themselves through
      // the equality check.
      SpatialReference sr = spatialReference ?? Utilities.CheckForEqualSpatialReferences(points);

      var shapeBuffer = ShapeBufferHelper.CreateMultipartBufferFromPoints(points, true);

      return new Polygon(shapeBuffer, sr, false);
    }

    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polygon" /> using a list of <see cref="ArcGIS.Core.Geometry.MapPoint" />.
    /// </summary>
    public static Polygon CreatePolygon(IEnumerable<MapPoint> points, AttributeFlags attributes, SpatialReference spatialReference = null)
    {
      if (points == null)
        throw new ArgumentNullException();

      // The caller's flags decide which attributes are written, regardless of what the points
      // carry.
      var shapeBuffer = ShapeBufferHelper.CreateMultipartBufferFromPoints(points, attributes, true);

      return new Polygon(shapeBuffer, spatialReference, false);
    }

    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polygon" /> using a list of <see cref="ArcGIS.Core.Geometry.Segment" />.
    /// </summary>
    public static Polygon CreatePolygon(IEnumerable<Segment> segments, SpatialReference spatialReference = null)
    {
      if (segments == null)
        throw new ArgumentNullException();

      // Spatial reference and attributes are both derived from the segments when not given, then
      // the single sequence becomes one part.
      SpatialReference sr = spatialReference ?? Utilities.CheckForEqualSpatialReferences(segments);

      var attributes = Utilities.GetAttributeFlags(segments);

      // The segments are materialised into one list, so a lazily evaluated sequence is enumerated
      // only here.
      return CreatePolygon(new List<List<Segment>>() { segments.ToList() }, attributes, sr);
    }

    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polygon" /> using a list of <see cref="ArcGIS.Core.Geometry.Segment" />.
    /// </summary>
    public static Polygon CreatePolygon(IEnumerable<Segment> segments, AttributeFlags attributes, SpatialReference spatialReference = null)
    {
      if (segments == null)
        throw new ArgumentNullException();

      return CreatePolygon(new List<List<Segment>>() { segments.ToList() }, attributes, spatialReference);
    }

    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polygon" /> using ordered list of ordered lists of <see cref="ArcGIS.Core.Geometry.Segment" />.
    /// </summary>
    public static Polygon CreatePolygon(IEnumerable<IEnumerable<Segment>> parts, SpatialReference spatialReference = null)
    {
      if (parts == null)
        throw new ArgumentNullException();

      // The spatial reference is only derived from the parts when none was supplied; the flag lets
      // the helper skip that work otherwise.
      var attributes = Utilities.GetAttributeFlagsAndSR(parts, spatialReference == null, out var sr);
      // A supplied spatial reference overrides anything derived from the parts.
      sr = spatialReference ?? sr;

      var shapeBuffer = ShapeBufferHelper.CreateMultipartBufferFromParts(parts, attributes, true);

      return new Polygon(shapeBuffer, sr, false);
    }

    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polygon" /> using ordered list of ordered lists of <see cref="ArcGIS.Core.Geometry.Segment" />.
    /// </summary>
    public static Polygon CreatePolygon(IEnumerable<IEnumerable<Segment>> parts, AttributeFlags attributes, SpatialReference spatialReference = null)
    {
      if (parts == null)
        throw new ArgumentNullException();

      var shapeBuffer = ShapeBufferHelper.CreateMultipartBufferFromParts(parts, attributes, true);

      return new Polygon(shapeBuffer, spatialReference, false);
    }

    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polygon" /> using a list of <see cref="Polygon" />.
    /// </summary>
    public static Polygon CreatePolygon(
      IEnumerable<Polygon> polygons, SpatialReference spatialReference = null)
    {
      if (polygons == null)
        throw new ArgumentNullException();

      // Polygons are merged into one buffer; the spatial reference is gathered from them only when
      // the caller passes none.
      var multipartBuffer = ShapeBufferHelper.CreateMultipartBufferFromMultiparts(
        polygons, true, spatialReference == null, out SpatialReference sr);

      sr = spatialReference ?? sr;

      return new Polygon(multipartBuffer, sr, false);
    }

    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polygon" /> using a list of <see cref="Polygon" />.
    /// </summary>
    public static Polygon CreatePolygon(
      IEnumerable<Polygon> polygons,
      AttributeFlags attributes, SpatialReference spatialReference = null)
    {
      if (polygons == null)
        throw new ArgumentNullException();

      // With explicit flags nothing is derived, so the spatial reference is used exactly as
      // passed, even if null.
      var multipartBuffer = ShapeBufferHelper.CreateMultipartBufferFromMultiparts(polygons, attributes, true);

      return new Polygon(multipartBuffer, spatialReference, false);
    }

    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polygon" /> using another <see cref="ArcGIS.Core.Geometry.PolygonBuilderEx" />.
    /// </summary>
    public static Polygon CreatePolygon(PolygonBuilderEx polygonBuilderEx, SpatialReference spatialReference = null)
    {
      if (polygonBuilderEx == null)
        throw new ArgumentNullException();

      // An explicit spatial reference is applied to the result without changing the builder's own
      // setting.
      SpatialReference sr = spatialReference ?? polygonBuilderEx.SpatialReference;

      return polygonBuilderEx.ToGeometry(sr);
    }

    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polygon" /> using an esriShape encoded byte array.
    /// </summary>
    public static Polygon FromEsriShape(byte[] esriShapeBuffer, SpatialReference spatialReference = null)
    {
      // Decoding is delegated to the classic builder, so parsing and validation follow its rules.
      return PolygonBuilder.FromEsriShape(esriShapeBuffer, spatialReference);
    }
    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polygon" /> using a JSON encoded string.
    /// </summary>
    public static Polygon FromJson(string jsonString)
    {
      return PolygonBuilder.FromJson(jsonString);
    }
    /// <summary>
    /// Creates a new <see cref="ArcGIS.Core.Geometry.Polygon" /> using an XML encoded string.
    /// </summary>
    public static Polygon FromXml(string xmlString)
    {
      return PolygonBuilder.FromXML(xmlString);
    }

    /// <summary>
    /// Returns a <see cref="ArcGIS.Core.Geometry.GeometryType" /> enum value that indicates the actual
    /// type of geometry that inherits from <see cref="ArcGIS.Core.Geometry.Geometry" />.
    /// </summary>
    public override GeometryType GeometryType
    {
      get { return GeometryType.Polygon; }
    }

    /// <summary>
    /// Checks whether or not this Geometry is equal to another geometry.
    /// </summary>
    public bool IsEqual(PolygonBuilderEx other)
    {
      return base.IsEqual(other);
    }
    /// <summary>
    ///  Creates a new, immutable <see cref="ArcGIS.Core.Geometry.Geometry" /> using a <see cref="ArcGIS.Core.Geometry.PolygonBuilderEx" />.
    /// </summary>
    public override Polygon ToGeometry()
    {
      return ToGeometry(this.SpatialReference);
    }

    private Polygon ToGeometry(SpatialReference spatialReference)
    {
      // Attributes are read from the builder's current flags at the moment of conversion, so later
      // changes to the builder do not affect an existing result.
      var attributes = Utilities.GetAttributeFlags(this);

      // Each call builds a new buffer from parts_, so the returned polygon is independent of the
      // builder.
      var multipart = ShapeBufferHelper.CreateMultipartBufferFromParts(parts_, attributes, true);

      return new Polygon(multipart, spatialReference, false);
    }

    /// <summary>
    /// Creates a PolygonBuilder internally.
    /// </summary>
    private PolygonBuilder CreatePolygonBuilder()
    {
      return new PolygonBuilder(ToGeometry());
    }
  }
}

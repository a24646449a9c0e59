using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Geometry.Exceptions;

namespace ArcGIS.Core.Internal.Geometry
{
  /// <summary>
  /// The PolygonBuilder class creates a polygon geometry using the segment method or from a collection of 
  /// points (similar to a polyline). 
  /// </summary>
  /// <remarks>
  /// Query an instance of the PolygonBuilder class and review the geometry of the constructed polygon by 
  /// comparing the result to the expected shape and verify the correct spatial reference is applied.
  /// <para>
  /// When information such as an XML, JSON, or ESRI Shape text string is passed, build the polygon using 
  /// the polygon builder class and confirm that the expected output is representative of the input. The 
  /// XML specification must derived from the ArcObjects XML specification and each text string must 
  /// contain all the required elements for proper geometry recognition.
  /// </para>
  /// </remarks>
  /// <seealso cref="PolylineBuilder"/>
  public sealed class PolygonBuilder : MultipartBuilder<ArcGIS.Core.Geometry.Polygon>
  {
    /// <summary>
    /// The single error code thrown whenever a parsed or converted geometry is not a Polygon.
    /// </summary>
    private const int BadGeometryTypeError = -2147188982;

    /// <summary>
    /// Hidden from editor completion while staying callable.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID() => new Guid(@"00A5CB42-52DA-11d0-A8F2-00608C85EDE5");

    /// <summary>
    /// Creates a new and empty polygon builder class.
    /// </summary>
    /// <param name="spatialReference">Optional. Initial SpatialReference for the new instance.</param>
    /// <returns>New Polygon Builder object with no initial path</returns>
    public PolygonBuilder(SpatialReference spatialReference = null)
    {
      this.ConstructMultipartBuilder(spatialReference);
    }

    /// <summary>
    /// Creates a new polygon builder class from a polyline.
    /// </summary>
    /// <param name="polyline">Polyline to be transferred into new polygon builder class.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="polyline"/> is null 
    /// </exception>
    public PolygonBuilder(Polyline polyline)
    {
      // Both flags are true: the thread check runs and the polyline's spatial reference is taken.
      // The static factories pass false instead and supply the reference themselves.
      this.ConstructMultipartBuilder(polyline, GeometryType.Polygon, true, true);
    }

    /// <summary>
    /// Creates a new polygon builder class from a polygon.
    /// </summary>
    /// <param name="polygon">Polygon to be transferred into new polygon builder class.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="polygon"/> is null 
    /// </exception>
    public PolygonBuilder(ArcGIS.Core.Geometry.Polygon polygon) :
      this(polygon, true)
    {
    }

    /// <summary>
    /// Creates a new polygon builder class from an envelope.
    /// </summary>
    /// <param name="envelope"> Envelope to be transferred into new polygon builder class.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="envelope"/> is null 
    /// </exception>
    public PolygonBuilder(Envelope envelope)
    {
      // Checked before any envelope member is read, so a null envelope fails here and not on ZMin.
      if (envelope == null)
      {
        throw new ArgumentNullException();
      }

      // Z for the ring comes from the envelope's Z range. If both ends are NaN the ring has no Z.
      // If one end is NaN the other end is used. Otherwise the midpoint is used, so ZMin 10 and
      // ZMax 30 give 20.
      double z;
      if (double.IsNaN(envelope.ZMin) && double.IsNaN(envelope.ZMax))
      {
        z = Double.NaN;
      }
      else if (double.IsNaN(envelope.ZMin))
      {
        z = envelope.ZMax;
      }
      else if (double.IsNaN(envelope.ZMax))
      {
        z = envelope.ZMin;
      }
      else
      {
        z = (envelope.ZMin + envelope.ZMax) / 2.0;
      }

      // Create clockwise polygon.
      Coordinate p3 = new Coordinate(envelope.MinCoordinate.X, envelope.MaxCoordinate.Y, z);
      // The two corners built here take the derived z. The two corners copied straight from the
      // envelope keep whatever Z their own coordinates carry.
      Coordinate p5 = new Coordinate(envelope.MaxCoordinate.X, envelope.MinCoordinate.Y, z);
      // Five coordinates for four corners: the last repeats the first so the ring is closed.
      Coordinate[] path = new Coordinate[5];
      // Ring order is (minX,minY), (minX,maxY), (maxX,maxY), (maxX,minY), then back to start,
      // which runs clockwise. Reordering these entries reverses the ring's direction.
      path[0] = envelope.MinCoordinate;
      path[1] = p3;
      path[2] = envelope.MaxCoordinate;
      path[3] = p5;
      path[4] = envelope.MinCoordinate;

      // The cast picks the coordinate-collection overload rather than another
      // ConstructMultipartBuilder overload that the array could also bind to.
      this.ConstructMultipartBuilder((IEnumerable<Coordinate>)path, envelope.SpatialReference);
    }

    /// <summary>
    /// Creates a new polygon builder class from a multipoint.
    /// </summary>
    /// <param name="multipoint">Multipoint to be transferred into new polygon builder class.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="multipoint"/> is null 
    /// </exception>
    public PolygonBuilder(Multipoint multipoint)
    {
      this.ConstructMultipartBuilder(multipoint, GeometryType.Polygon, true);
    }

    /// <summary>
    /// Creates a new polygon builder class from a collection of 2D points.
    /// </summary>
    /// <param name="coordinates">Coordinates to be transferred into new polygon builder class.</param>
    /// <param name="spatialReference">Optional. SpatialReference associated with new polygon.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="coordinates"/> is null 
    /// </exception>
    public PolygonBuilder(IEnumerable<Coordinate2D> coordinates, SpatialReference spatialReference = null)
    {
      // Null is rejected before construction begins.
      if (coordinates == null)
      {
        throw new ArgumentNullException();
      }

      this.ConstructMultipartBuilder(coordinates, spatialReference);
    }

    /// <summary>
    /// Creates a new polygon builder class from a collection of 3D points.
    /// </summary>
    /// <param name="coordinates">Coordinates to be transferred into new polygon builder class.</param>
    /// <param name="spatialReference">Optional. SpatialReference associated with new polygon.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="coordinates"/> is null 
    /// </exception>
    public PolygonBuilder(IEnumerable<Coordinate3D> coordinates, SpatialReference spatialReference = null)
    {
      if (coordinates == null)
      {
        throw new ArgumentNullException();
      }

      this.ConstructMultipartBuilder(coordinates, spatialReference);
    }

    /// <summary>
    /// Creates a new polygon builder class from a collection of points.
    /// </summary>
    /// <param name="points">MapPoints to be transferred into new polygon builder class.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="points"/> is null 
    /// </exception>
    public PolygonBuilder(IEnumerable<MapPoint> points)
    {
      if (points == null)
      {
        throw new ArgumentNullException();
      }

      this.ConstructMultipartBuilder(points);
    }

    /// <summary>
    /// Creates a new polygon builder class from a collection of Segments.
    /// </summary>
    /// <param name="segments">Segments to be transferred into new polygon builder class.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="segments"/> is null 
    /// </exception>
    public PolygonBuilder(IEnumerable<Segment> segments)
    {
      if (segments == null)
      {
        throw new ArgumentNullException();
      }

      // Same two flags as the polyline constructor: thread check on, spatial reference taken from
      // the input.
      ConstructMultipartBuilder(segments, true, true);
    }

    /// <summary>
    /// Creates a new polygon from a collection of IEnumerables of <see cref="ArcGIS.Core.Geometry.Segment"/>.
    /// </summary>
    /// <param name="parts"><see cref="ArcGIS.Core.Geometry.Segment"/> Parts to be transferred into 
    /// new polygon builder class.
    /// </param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="parts"/> is null 
    /// </exception>
    public PolygonBuilder(IEnumerable<IEnumerable<Segment>> parts)
    {
      if (parts == null)
      {
        throw new ArgumentNullException();
      }

      this.ConstructMultipartBuilder(parts, true, true);
    }

    /// <summary>
    /// Creates a new polygon builder class from a collection of polygons.
    /// </summary>
    /// <param name="polygons">Polygons to be transferred into new polygon builder class.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="polygons"/> is null 
    /// </exception>
    public PolygonBuilder(IEnumerable<ArcGIS.Core.Geometry.Polygon> polygons) :
      this(polygons, true, true)
    {
    }

    /// <summary>
    /// Initializes a new <see cref="Polygon"/> instance.
    /// </summary>
    /// <param name="spatialReference"><see cref="Polygon"/> object's <see cref="SpatialReference"/>.</param>
    /// <returns>New Polygon object with no initial point</returns>
    public static Polygon CreatePolygon(SpatialReference spatialReference = null)
    {
      // A polygon with no parts; the reference may be null.
      byte[] blankBuffer = ShapeBufferHelper.CreateEmptyMultipartBuffer(true);
      return new Polygon(blankBuffer, spatialReference, false);
    }

    /// <summary>
    /// Instantiate a polygon from a polyline.
    /// </summary>
    /// <param name="polyline">Polyline to create polygon from.</param>
    /// <param name="spatialReference">Explicitly define spatial reference of new polygon. 
    /// This overrides the polyline's spatial reference.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="polyline"/> is null 
    /// </exception>
    public static Polygon CreatePolygon(Polyline polyline, SpatialReference spatialReference = null)
    {
      // The builder is made without the thread check and without taking the polyline's spatial
      // reference. The reference is chosen below and handed to ToGeometry, so an explicit argument
      // wins over the source's. The using block releases the builder once the polygon has been
      // produced.
      using (PolygonBuilder polygonit = new PolygonBuilder(polyline, false, false))
      {
        // Runs before ToGeometry so its effect is already in the buffer that ToGeometry reads.
        polygonit.CheckSetZM(polyline);
        SpatialReference sRef = spatialReference ?? polyline.SpatialReference;
        return polygonit.ToGeometry(sRef);
      }
    }

    /// <summary>
    /// Instantiate a polygon from a polygon.
    /// </summary>
    /// <param name="polygon">Polygon to create new polygon from.</param>
    /// <param name="spatialReference">Explicitly define spatial reference of new polygon. 
    /// This overrides the polygon's spatial reference.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="polygon"/> is null 
    /// </exception>
    public static Polygon CreatePolygon(Polygon polygon, 
      SpatialReference spatialReference = null)
    {
      if (polygon == null)
      {
        throw new ArgumentNullException();
      }

      // The buffer is copied byte for byte, so the new polygon never shares its array with the
      // source polygon. The source's IsKnownSimple flag is carried over unchanged.
      SpatialReference sRef = spatialReference ?? polygon.SpatialReference;
      int bufLength = polygon.Buffer.Length;
      byte[] buffer = new byte[bufLength];
      Buffer.BlockCopy(polygon.Buffer, 0, buffer, 0, bufLength);
      return new Polygon(buffer, sRef, polygon.IsKnownSimple);
    }

    /// <summary>
    /// Instantiate a polygon from an existing envelope.
    /// </summary>
    /// <param name="envelope">Envelope to create new polygon from.</param>
    /// <param name="spatialReference">Explicitly define spatial reference of new polygon. 
    /// This overrides the envelop's spatial reference.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="envelope"/> is null 
    /// </exception>
    public static Polygon CreatePolygon(Envelope envelope, 
      SpatialReference spatialReference = null)
    {
      if (envelope == null)
      {
        throw new ArgumentNullException();
      }

      SpatialReference sRef = spatialReference ?? envelope.SpatialReference;
      // A ring built from an envelope is passed true for the flag that the polygon copy fills from
      // IsKnownSimple. The multipoint and point paths always pass false.
      return new Polygon(ShapeBufferHelper.CreateMultipartBufferFromEnvelope(envelope, true), sRef, true);
    }

    /// <summary>
    /// Instantiate a polygon from a multipoint.
    /// </summary>
    /// <param name="multipoint">Multipoint to create new polygon from.</param>
    /// <param name="spatialReference">Explicitly define spatial reference of new polygon. 
    /// This overrides the multipoint's spatial reference.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="multipoint"/> is null 
    /// </exception>
    public static Polygon CreatePolygon(Multipoint multipoint, 
      SpatialReference spatialReference = null)
    {
      if (multipoint == null)
      {
        throw new ArgumentNullException();
      }

      SpatialReference sRef = spatialReference ?? multipoint.SpatialReference;
      return new Polygon(ShapeBufferHelper.CreateMultipartBufferFromMultipoint(multipoint, true), sRef, false);
    }

    /// <summary>
    /// Instantiate a polygon from 2D points.
    /// </summary>
    /// <param name="coordinates">2D Points to create polygon from.</param>
    /// <param name="spatialReference">SpatialReference to be applied to new polygon construct.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="coordinates"/> is null 
    /// </exception>
    public static Polygon CreatePolygon(IEnumerable<Coordinate2D> coordinates, 
      SpatialReference spatialReference = null)
    {
      if (coordinates == null)
      {
        throw new ArgumentNullException();
      }

      // Plain coordinates carry no spatial reference, so the argument is used as given, and null
      // stays null.
      return new Polygon(ShapeBufferHelper.CreateMultipartBufferFromPoints(coordinates, true), spatialReference, false);
    }

    /// <summary>
    /// Instantiate a polygon from 3D coordinates.
    /// </summary>
    /// <param name="coordinates">3D Points to create polygon from.</param>
    /// <param name="spatialReference">SpatialReference to be applied to new polygon construct.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="coordinates"/> is null 
    /// </exception>
    public static Polygon CreatePolygon(IEnumerable<Coordinate3D> coordinates, 
      SpatialReference spatialReference = null)
    {
      if (coordinates == null)
      {
        throw new ArgumentNullException();
      }

      return new Polygon(ShapeBufferHelper.CreateMultipartBufferFromPoints(coordinates, true), spatialReference, false);
    }

    /// <summary>
    /// Instantiate a polygon from a collection of MapPoints.
    /// </summary>
    /// <param name="points" >Existing MapPoints to create a polygon from.</param>
    /// <param name="spatialReference">Explicitly define spatial reference of new polygon. 
    /// This overrides the points' spatial reference. If null, the spatial reference shared 
    /// by the points is applied to the new polygon.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="points"/> is null 
    /// </exception>
    /// <exception cref="ArgumentException">
    /// <paramref name="points"/> contains MapPoints have different spatial references
    /// </exception>    
    public static Polygon CreatePolygon(IEnumerable<MapPoint> points, 
      SpatialReference spatialReference = null)
    {
      if (points == null)
      {
        throw new ArgumentNullException();
      }

      // With no explicit reference, the points must agree on one; per the documented contract,
      // mixed references raise ArgumentException. An explicit reference skips that check entirely.
      SpatialReference sRef = spatialReference ?? Utilities.CheckForEqualSpatialReferences(points);
      return new Polygon(ShapeBufferHelper.CreateMultipartBufferFromPoints(points, true), sRef, false);
    }

    /// <summary>
    /// Instantiate a polygon from a collection of segments.
    /// </summary>
    /// <param name="segments">Segments to create polygon from.</param>
    /// <param name="spatialReference">Explicitly define spatial reference of new polygon. 
    /// This overrides the segments' spatial reference.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="segments"/> is null 
    /// </exception>
    public static Polygon CreatePolygon(IEnumerable<Segment> segments, 
      SpatialReference spatialReference = null)
    {
      // Passes true so that a null reference falls back to the one the segments share.
      return CreatePolygonFromSegments(segments, true, spatialReference);
    }

    /// <summary>
    /// Instantiate a polygon from Segments enumerables.
    /// </summary>
    /// <param name="parts">New parts to be placed in the polygon's path.</param>
    /// <param name="spatialReference">Explicitly define spatial reference of new polygon. 
    /// This overrides the segments' spatial reference.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="parts"/> is null 
    /// </exception>
    public static Polygon CreatePolygon(IEnumerable<IEnumerable<Segment>> parts, 
      SpatialReference spatialReference = null)
    {
      using (PolygonBuilder polygonit = new PolygonBuilder(parts, false, false))
      {
        polygonit.CheckSetZM(parts);
        // The parts' references are compared only when no explicit reference is given.
        SpatialReference sRef = spatialReference ?? Utilities.CheckForEqualSpatialReferences(parts);
        return polygonit.ToGeometry(sRef);
      }
    }

    /// <summary>
    /// Instantiate a polygon from a collection of polygons.
    /// </summary>
    /// <param name="polygons">Polygons to create polygon from.</param>
    /// <param name="spatialReference">Explicitly define spatial reference of new polygon. 
    /// This overrides the polygons' spatial reference.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="polygons"/> is null 
    /// </exception>
    public static Polygon CreatePolygon(IEnumerable<ArcGIS.Core.Geometry.Polygon> polygons, 
      SpatialReference spatialReference = null)
    {
      using (PolygonBuilder polygonit = new PolygonBuilder(polygons, false, false))
      {
        // Here the reference is resolved before CheckSetZM; both must finish before ToGeometry.
        SpatialReference sRef = spatialReference ?? Utilities.CheckForEqualSpatialReferences(polygons);
        polygonit.CheckSetZM(polygons);
        return polygonit.ToGeometry(sRef);
      }
    }

    /// <summary>
    /// Instantiate an immutable polygon from JSON.
    /// </summary>
    /// <param name="jsonString">JSON string.</param>
    /// <returns>ArcGIS.Core.Geometry.Polygon</returns>
    /// <exception cref="ArcGIS.Core.Geometry.Exceptions.GeometryObjectException">
    /// Geometry Object exception error types handled:
    /// BadJSON 
    /// BadJSONGeometryType 
    /// </exception>
    public static Polygon FromJson(string jsonString)
    {
      // The as-cast turns a null or non-polygon result into the error below, so this method never
      // returns null.
      Polygon polygon = GeometryBuilder<ArcGIS.Core.Geometry.Polygon>.FromJson(jsonString) as Polygon;
      if (polygon != null)
      {
        return polygon;
      }
      throw new GeometryObjectException(BadGeometryTypeError, null);
    }

    /// <summary>
    /// Instantiate an immutable polygon from XML.
    /// </summary>
    /// <remarks>
    /// The XML input used to instantiate the PolygonBuilder must derive from 
    /// ArcObject's Polygon's XML specification.
    /// </remarks>
    /// <param name="xmlString">XML representation of a polygon.</param>
    /// <returns>ArcGIS.Core.Geometry.Polygon</returns>
    /// <exception cref="ArcGIS.Core.Geometry.Exceptions.GeometryObjectException">
    /// Geometry Object exception error types handled:
    /// BadXML 
    /// BadXMLGeometryType 
    /// </exception>
    public static Polygon FromXML(string xmlString)
    {
      // Same rule as FromJson: anything that is not a Polygon becomes the bad-geometry-type error.
      Polygon polygon = GeometryBuilder<ArcGIS.Core.Geometry.Polygon>.FromXML(xmlString) as Polygon;
      if (polygon != null)
      {
        return polygon;
      }
      throw new GeometryObjectException(BadGeometryTypeError, null);
    }

    /// <summary>
    /// Instantiate an immutable polygon from a byte array.
    /// </summary>
    /// <param name="esriShapeBuffer">Serialized version of an Esri shape.</param>
    /// <param name="spatialReference">Spatial Reference to describe the x,y (and optionally z and m) of 
    /// the geometry.</param>
    /// <returns>ArcGIS.Core.Geometry.Polygon</returns>
    /// <exception cref="ArcGIS.Core.Geometry.Exceptions.GeometryObjectException">
    /// Geometry Object exception error types handled:
    /// BadEsriShape
    /// BadBufferContainer 
    /// BadShapeTag 
    /// BadNoMemory 
    /// BadEmptyBuffer 
    /// BadShapeBuffer 
    /// </exception>
    public static Polygon FromEsriShape(byte[] esriShapeBuffer, SpatialReference spatialReference = null)
    {
      // A shape buffer holding another geometry type is rejected here, after parsing, not before.
      ArcGIS.Core.Geometry.Polygon polygon = GeometryBuilder<ArcGIS.Core.Geometry.Polygon>.FromEsriShape(esriShapeBuffer, spatialReference) 
        as ArcGIS.Core.Geometry.Polygon;
      if (polygon != null)
      {
        return polygon;
      }
      throw new GeometryObjectException(BadGeometryTypeError, null);
    }

    // Virtual method overrides
    public override GeometryType GeometryType => GeometryType.Polygon;

    // Virtual method implementations
    /// <summary>
    /// Returns the polygon created by the polygon builder.
    /// </summary>
    public override ArcGIS.Core.Geometry.Polygon ToGeometry()
    {
      // Uses the builder's current spatial reference at the moment of the call.
      return this.ToGeometry(this.SpatialReference);
    }

    /// <summary>
    /// Returns a deep clone of the polygon builder.
    /// </summary>
    public PolygonBuilder Clone()
    {
      // Validation runs before the native handle is touched. COM failures from the clone are
      // rethrown as translated geometry exceptions.
      ValidateGeometryCall(true);
      try
      {
        // The cloned handle is wrapped by the handle constructor, so the clone and this builder do
        // not share a handle.
        return new PolygonBuilder(Interop.Unknown.Clone(_handle));
      }
      catch (System.Runtime.InteropServices.COMException comEx)
      {
        throw GeometryExceptionTranslator.TranslateException(comEx);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal PolygonBuilder(IntPtr handle)
    {
      // The builder takes over the given handle; no other construction step runs.
      this.Attach(handle);
    }

    internal static Polygon FromCIMGeometry(ArcGIS.Core.Internal.CIM.Geometry CIMGeom)
    {
      // Same non-polygon rule as the public parsers.
      ArcGIS.Core.Geometry.Polygon polygon = GeometryBuilder<ArcGIS.Core.Geometry.Polygon>.FromCIMGeometry(CIMGeom) as ArcGIS.Core.Geometry.Polygon;
      if (polygon != null)
      {
        return polygon;
      }
      throw new GeometryObjectException(BadGeometryTypeError, null);
    }

    /// <summary>
    /// The flags let static factories skip the thread check and the reference copy.
    /// </summary>
    internal PolygonBuilder(ArcGIS.Core.Geometry.Polyline polyline, bool validateThread, bool setSpatialReference)
    {
      this.ConstructMultipartBuilder(polyline, GeometryType.Polygon, validateThread, setSpatialReference);
    }

    internal PolygonBuilder(IEnumerable<ArcGIS.Core.Geometry.Segment> segments, bool validateThread, bool setSpatialReference)
    {
      if (segments == null)
      {
        throw new ArgumentNullException();
      }

      ConstructMultipartBuilder(segments, validateThread, setSpatialReference);
    }

    internal PolygonBuilder(IEnumerable<IEnumerable<Segment>> parts, bool validateThread, bool setSpatialReference)
    {
      if (parts == null)
      {
        throw new ArgumentNullException();
      }

      this.ConstructMultipartBuilder(parts, validateThread, setSpatialReference);
    }

    internal PolygonBuilder(IEnumerable<ArcGIS.Core.Geometry.Polygon> polygons, bool validateThread, bool setSpatialReference)
    {
      if (polygons == null)
      {
        throw new ArgumentNullException();
      }

      // Polygons go through ConstructParts, not ConstructMultipartBuilder like the segment and
      // part collections.
      this.ConstructParts(polygons, GeometryType.Polygon, validateThread, setSpatialReference);
    }

    internal PolygonBuilder(ArcGIS.Core.Geometry.Polygon polygon, bool validateThread)
    {
      this.ConstructMultipartBuilder(polygon, GeometryType.Polygon, validateThread, true);
    }

    // Internal methods
    internal static Polygon CreatePolygonFromSegments(IEnumerable<Segment> segments, bool setSRIfNull, SpatialReference spatialReference = null)
    {
      // Thread validation and reference assignment are both off; the reference is applied only
      // through ToGeometry below.
      using (PolygonBuilder polygonit = new PolygonBuilder(segments, false, false))
      {
        polygonit.CheckSetZM(segments);
        SpatialReference sRef = spatialReference;
        // With setSRIfNull false, a null reference stays null and the segments' references are
        // never compared.
        if (sRef == null && setSRIfNull)
          sRef = Utilities.CheckForEqualSpatialReferences(segments);
        return polygonit.ToGeometry(sRef);
      }
    }

    /// <summary>
    /// sr is passed by ref, so GetBufferFromHandle may replace it. The new polygon is stamped with
    /// the value after the call, not the one passed in.
    /// </summary>
    internal override Polygon ToGeometry(SpatialReference sr)
    {
      bool hasM;
      byte[] buffer = GetBufferFromHandle(ref sr, out hasM);
      return new Polygon(buffer, sr, hasM);
    }
  }
}

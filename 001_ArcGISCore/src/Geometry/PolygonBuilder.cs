using ArcGIS.Core.Geometry.Exceptions;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.Geometry
{
	/// <summary>
	/// Mutable polygon
	/// </summary>
	/// <remarks>
	/// This constructs immutable Polygon.
	/// </remarks>
	public sealed class PolygonBuilder : MultipartBuilder<Polygon>
	{
		#region GeometryBuilder overrides

		///<summary>Overrides GeometryBuilder base class.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override Guid GetCLSID()
		{
			// Each builder type returns its own fixed GUID. This value differs from the one
			// PolylineBuilder returns, and the two must not be swapped.
			return new Guid("00A5CB42-52DA-11d0-A8F2-00608C85EDE5");
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Creates an instance of empty polygon (null point list).
		/// </summary>
		/// <remarks>
		/// This constructs immutable Polygon.
		/// </remarks>
		public PolygonBuilder(SpatialReference spatialReference = null)
		{
			// No points are added, so the builder starts empty. A null spatial reference is passed
			// on as is and is not replaced here.
			ConstructMultipartBuilder(spatialReference);
		}

		/// <summary>
		/// Constructs a polygon from a polyline
		/// </summary>
		/// <param name="polyline">The polyline from which to construct the polygon.</param>
		/// <remarks>
		/// This constructs immutable Polygon.
		/// </remarks>
		public PolygonBuilder(Polyline polyline)
		{
			// The last two flags are validateThread and setSpatialReference, the names the
			// internal Polyline overload uses. The public path turns both on.
			ConstructMultipartBuilder(polyline, GeometryType.Polygon, true, true);
		}

		/// <summary>
		/// Constructs a polygon from another polygon
		/// </summary>
		/// <remarks>
		/// This constructs immutable Polygon.
		/// </remarks>
		public PolygonBuilder(Polygon polygon)
			: this(polygon, true)
		{
		}

		/// <summary>
		/// Constructs a polygon from an envelope
		/// </summary>
		/// <param name="envelope">Envelope defining the extents of the polygon.</param>
		/// <remarks>
		/// This constructs immutable Polygon.
		/// </remarks>
		public PolygonBuilder(Envelope envelope)
		{
			// The exception carries no parameter name. Callers only learn that some argument was
			// null.
			if (envelope == null)
				throw new ArgumentNullException();

			//Handle 4 different possibilites - z and m are both NaN - only z is NaN - only m is NaN - both z and m contain values.
			double zOfUR = double.NaN;
			// Picks one Z for the two corners built below. Both NaN gives NaN. If only one is NaN,
			// the other is used. If both are set, the midpoint is used: ZMin 10 and ZMax 30 give
			// 20.
			if (double.IsNaN(envelope.ZMin) == true && double.IsNaN(envelope.ZMax) == true)
				zOfUR = double.NaN;
			else if (double.IsNaN(envelope.ZMin) == true)
				zOfUR = envelope.ZMax;
			else if (double.IsNaN(envelope.ZMax) == true)
				zOfUR = envelope.ZMin;
			else
				zOfUR = (envelope.ZMin + envelope.ZMax) / 2.0;

			// This corner is (XMin, YMax) and takes the Z chosen above.
			Internal.Geometry.Coordinate upperLeft = new Internal.Geometry.Coordinate(envelope.MinCoordinate.X, envelope.MaxCoordinate.Y, zOfUR);
			// This corner is (XMax, YMin), whatever its name says, and takes the same Z.
			Internal.Geometry.Coordinate upperRight = new Internal.Geometry.Coordinate(envelope.MaxCoordinate.X, envelope.MinCoordinate.Y, zOfUR);

			// The ring visits the min corner, (XMin, YMax), the max corner and (XMax, YMin). It
			// repeats the min corner as a fifth point to close. With Y growing upward it runs
			// clockwise. The min and max corners keep whatever Z the envelope's own coordinates
			// carry; only the two built corners use zOfUR.
			Internal.Geometry.Coordinate[] points = new Internal.Geometry.Coordinate[] { envelope.MinCoordinate, upperLeft, envelope.MaxCoordinate, upperRight, envelope.MinCoordinate };

			// The spatial reference always comes from the envelope. This constructor has no
			// argument to override it.
			ConstructMultipartBuilder(points, envelope.SpatialReference);
		}

		/// <summary>
		/// Constructs a polygon from a multipoint
		/// </summary>
		/// <param name="multipoint">The multipoint from which to construct the polygon.</param>
		/// <remarks>
		/// This constructs immutable Polygon.
		/// </remarks>
		public PolygonBuilder(Multipoint multipoint)
		{
			ConstructMultipartBuilder(multipoint, GeometryType.Polygon, true);
		}

		/// <summary>
		/// Constructs a polygon from 2D points
		/// </summary>
		/// <param name="coordinates">A collection of 2-dimensional positions.</param>
		/// <param name="spatialReference">The spatial reference of the points.</param>
		/// <remarks>
		/// This constructs immutable Polygon.
		/// </remarks>
		public PolygonBuilder(IEnumerable<Coordinate2D> coordinates, SpatialReference spatialReference = null)
		{
			// Only null is rejected here. An empty collection gets through to the base.
			if (coordinates == null)
				throw new ArgumentNullException();

			ConstructMultipartBuilder(coordinates, spatialReference);
		}

		/// <summary>
		/// Constructs a polygon from 3D points
		/// </summary>
		/// <param name="coordinates">A collection of 3-dimensional positions.</param>
		/// <param name="spatialReference">The spatial reference of the points.</param>
		/// <remarks>
		/// This constructs immutable Polygon.
		/// </remarks>
		public PolygonBuilder(IEnumerable<Coordinate3D> coordinates, SpatialReference spatialReference = null)
		{
			if (coordinates == null)
				throw new ArgumentNullException();

			ConstructMultipartBuilder(coordinates, spatialReference);
		}

		/// <summary>
		/// Constructs a polygon from a list of points
		/// </summary>
		/// <param name="points">A collection of points.</param>
		/// <remarks>
		/// This constructs immutable Polygon.
		/// The output spatial reference is the spatial reference of the first point.
		/// </remarks>
		public PolygonBuilder(IEnumerable<MapPoint> points)
		{
			if (points == null)
				throw new ArgumentNullException();

			// No spatial reference is passed. The remarks say the first point's reference becomes
			// the output reference.
			ConstructMultipartBuilder(points);
		}

		/// <summary>
		/// Constructs a polygon from a list of segments
		/// </summary>
		/// <param name="segments">A collection of segments.</param>
		/// <remarks>
		/// This constructs immutable Polygon.
		/// </remarks>
		public PolygonBuilder(IEnumerable<Segment> segments)
		{
			if (segments == null)
				throw new ArgumentNullException();

			ConstructMultipartBuilder(segments, true, true);
		}

		/// <summary>
		/// Constructs a polygons from a list of part lists.
		/// </summary>
		/// <param name="parts">A collection of parts. Each part is an array of Segments.</param>
		/// <remarks>
		/// This constructs immutable Polygon.
		/// </remarks>
		public PolygonBuilder(IEnumerable<IEnumerable<Segment>> parts)
		{
			if (parts == null)
				throw new ArgumentNullException();

			ConstructMultipartBuilder(parts, true, true);
		}

		/// <summary>
		/// Constructs a polygon from a list of polygons.
		/// </summary>
		/// <param name="polygons">A collection of polygons.</param>
		/// <remarks>
		/// This constructs immutable Polygon.
		/// </remarks>
		public PolygonBuilder(IEnumerable<Polygon> polygons)
		{
			if (polygons == null)
				throw new ArgumentNullException();

			// Whole polygons are merged as parts through ConstructParts, not flattened into
			// segment lists.
			ConstructParts<Polygon>(polygons, GeometryType.Polygon, true, true);
		}

		#endregion

		#region Static Constructors

		/// <summary>
		/// Creates an instance of empty polygon (null point list).
		/// </summary>
		/// <remarks>
		/// This constructs immutable Polygon.
		/// </remarks>
		public static Polygon CreatePolygon(SpatialReference spatialReference = null)
		{
			// The true argument asks for the polygon form of the empty buffer; PolylineBuilder
			// passes false. An empty result is not marked known simple.
			return new Polygon(Internal.Geometry.ShapeBufferHelper.CreateEmptyMultipartBuffer(true), spatialReference, false);
		}

		/// <summary>
		/// Constructs a polygon from a polyline
		/// </summary>
		/// <param name="polyline">The polyline from which to construct the polygon.</param>
		/// <param name="spatialReference">The spatial refeerence of the output geometry.</param>
		/// <remarks>
		/// This constructs immutable Polygon.
		/// </remarks>
		public static Polygon CreatePolygon(Polyline polyline, SpatialReference spatialReference = null)
		{
			// Thread checking and copying the spatial reference are both off. Z/M are set by
			// CheckSetZM and the reference is chosen explicitly below. ToGeometry runs inside the
			// using, so the buffer is read before the builder is disposed.
			using (PolygonBuilder pb = new PolygonBuilder(polyline, false, false))
			{
				pb.CheckSetZM(polyline);
				// An explicit argument wins over the polyline's own reference.
				SpatialReference sr = spatialReference ?? polyline.SpatialReference;
				return pb.ToGeometry(sr);
			}
		}

		/// <summary>
		/// Constructs a polygon from another polygon
		/// </summary>
		/// <param name="polygon">The polygon to clone.</param>
		/// <param name="spatialReference">The spatial refeerence of the output geometry.</param>
		/// <remarks>
		/// This constructs immutable Polygon.
		/// </remarks>
		public static Polygon CreatePolygon(Polygon polygon, SpatialReference spatialReference = null)
		{
			if (polygon == null)
				throw new ArgumentNullException();

			SpatialReference sr = spatialReference ?? polygon.SpatialReference;

			// The bytes are copied so the new polygon never shares its array with the source. The
			// source's IsKnownSimple flag is kept because the shape is unchanged.
			int len = polygon.Buffer.Length;
			byte[] newBuf = new byte[len];
			Buffer.BlockCopy(polygon.Buffer, 0, newBuf, 0, len);

			return new Polygon(newBuf, sr, polygon.IsKnownSimple);
		}

		/// <summary>
		/// Constructs a polygon from an envelope
		/// </summary>
		/// <param name="envelope">Envelope defining the extents of the polygon.</param>
		/// <param name="spatialReference">The spatial refeerence of the output geometry.</param>
		/// <remarks>
		/// This constructs immutable Polygon.
		/// </remarks>
		public static Polygon CreatePolygon(Envelope envelope, SpatialReference spatialReference = null)
		{
			if (envelope == null)
				throw new ArgumentNullException();

			SpatialReference sr = spatialReference ?? envelope.SpatialReference;

			// An envelope ring is marked known simple outright. The empty, multipoint and
			// coordinate overloads pass false instead.
			return new Polygon(Internal.Geometry.ShapeBufferHelper.CreateMultipartBufferFromEnvelope(envelope, true), sr, true);
		}

		/// <summary>
		/// Constructs a polygon from a multipoint
		/// </summary>
		/// <param name="multipoint">The multipoint from which to construct the polygon.</param>
		/// <param name="spatialReference">The spatial refeerence of the output geometry.</param>
		/// <remarks>
		/// This constructs immutable Polygon.
		/// </remarks>
		public static Polygon CreatePolygon(Multipoint multipoint, SpatialReference spatialReference = null)
		{
			if (multipoint == null)
				throw new ArgumentNullException();

			SpatialReference sr = spatialReference ?? multipoint.SpatialReference;
			return new Polygon(Internal.Geometry.ShapeBufferHelper.CreateMultipartBufferFromMultipoint(multipoint, true), sr, false);
		}

		/// <summary>
		/// Constructs a polygon from 2D points
		/// </summary>
		/// <param name="coordinates">A collection of 2-dimensional positions.</param>
		/// <param name="spatialReference">The spatial reference of the points and the output geometry.</param>
		/// <remarks>
		/// This constructs immutable Polygon.
		/// </remarks>
		public static Polygon CreatePolygon(IEnumerable<Coordinate2D> coordinates, SpatialReference spatialReference = null)
		{
			if (coordinates == null)
				throw new ArgumentNullException();

			// The argument is not compared with anything. A null reference stays null on the
			// result.
			return new Polygon(Internal.Geometry.ShapeBufferHelper.CreateMultipartBufferFromPoints(coordinates, true), spatialReference, false);
		}

		/// <summary>
		/// Constructs a polygon from 3D points
		/// </summary>
		/// <param name="coordinates">A collection of 3-dimensional positions.</param>
		/// <param name="spatialReference">The spatial reference of the points and the output geometry.</param>
		/// <remarks>
		/// This constructs immutable Polygon.
		/// </remarks>
		public static Polygon CreatePolygon(IEnumerable<Coordinate3D> coordinates, SpatialReference spatialReference = null)
		{
			if (coordinates == null)
				throw new ArgumentNullException();

			return new Polygon(Internal.Geometry.ShapeBufferHelper.CreateMultipartBufferFromPoints(coordinates, true), spatialReference, false);
		}

		/// <summary>
		/// Constructs a polygon from a list of points
		/// </summary>
		/// <param name="points">A collection of points.</param>
		/// <param name="spatialReference">The spatial reference of the output geometry.</param>
		/// <remarks>
		/// This constructs immutable Polygon.
		/// The output spatial reference is the spatial reference of the first point.
		/// </remarks>
		public static Polygon CreatePolygon(IEnumerable<MapPoint> points, SpatialReference spatialReference = null)
		{
			if (points == null)
				throw new ArgumentNullException();

			// An explicit argument wins. Otherwise the reference comes from
			// CheckForEqualSpatialReferences over the points.
			SpatialReference sr = spatialReference ?? Internal.Utilities.CheckForEqualSpatialReferences(points);

			return new Polygon(Internal.Geometry.ShapeBufferHelper.CreateMultipartBufferFromPoints(points, true), sr, false);
		}

		/// <summary>
		/// Constructs a polygon from a list of segments
		/// </summary>
		/// <param name="segments">A collection of segments.</param>
		/// <param name="spatialReference">The spatial reference of the output geometry.</param>
		/// <remarks>
		/// This constructs immutable Polygon.
		/// </remarks>
		public static Polygon CreatePolygon(IEnumerable<Segment> segments, SpatialReference spatialReference = null)
		{
			// setSRIfNull is true, so a null argument is replaced by a reference taken from the
			// segments.
			return CreatePolygonFromSegments(segments, true, spatialReference);
		}

		/// <summary>
		/// Constructs a polygons from a list of part lists.
		/// </summary>
		/// <param name="parts">A collection of parts. Each part is an array of Segments.</param>
		/// <param name="spatialReference">The spatial reference of the polylines and the output geometry.</param>
		/// <remarks>
		/// This constructs immutable Polygon.
		/// </remarks>
		public static Polygon CreatePolygon(IEnumerable<IEnumerable<Segment>> parts, SpatialReference spatialReference = null)
		{
			using (var polygonBuilder = new PolygonBuilder(parts, false, false))
			{
				// Z/M are reconciled before the reference is chosen. The overload taking polygons
				// does these two steps the other way round.
				polygonBuilder.CheckSetZM(parts);
				SpatialReference sr = spatialReference ?? Internal.Utilities.CheckForEqualSpatialReferences(parts);
				return polygonBuilder.ToGeometry(sr);
			}
		}

		/// <summary>
		/// Constructs a polygon from a list of polygons.
		/// </summary>
		/// <param name="polygons">A collection of polygons.</param>
		/// <param name="spatialReference">The spatial reference of the output geometry.</param>
		public static Polygon CreatePolygon(IEnumerable<Polygon> polygons, SpatialReference spatialReference = null)
		{
			using (PolygonBuilder pb = new PolygonBuilder(polygons, false, false))
			{
				SpatialReference sr = spatialReference ?? Internal.Utilities.CheckForEqualSpatialReferences(polygons);
				pb.CheckSetZM(polygons);
				return pb.ToGeometry(sr);
			}
		}

		/// <summary>
		/// Construct a Polygon from the JSON string.
		/// <para>Please refer to ArcGIS for Server REST API about how to write a JSON representation of a Polygon,
		/// such as {"rings" : [ [ [100.0, 3.0], [100.0, 0.0], [0.0, 0.0], [0.0, 3.0], [100.0, 3.0] ] ]}</para>
		/// </summary>
		/// <param name="JSONString">The JSON string.</param>
		/// <returns>Polygon</returns>
		/// <exception cref="ArgumentNullException"><paramref name="JSONString"/> is null or empty.</exception>
		/// <exception cref="GeometryObjectException"> Error encountered constructing the object. Invalid JSON string.</exception>
		/// <remarks>
		/// This constructs immutable Polygon.
		/// </remarks>
		public new static Polygon FromJson(string JSONString)
		{
			// A null result also fails the is test, so it throws the same exception as a wrong
			// type.
			Geometry geom = GeometryBuilder<Polygon>.FromJson(JSONString);
			if (geom is Polygon)
				return (geom as Polygon);
			else
				throw new GeometryObjectException(-2147220982, null);
		}

		/// <summary>
		/// Construct a Polygon from the XMLfromat string.
		/// <para>Please refer to ArcGIS for Server REST API about how to write a XML representation of a Polygon.</para>
		/// </summary>
		/// <param name="XMLString">XML string</param>
		/// <returns>Polygon</returns>
		/// <exception cref="ArgumentNullException"><paramref name="XMLString"/> is null or empty.</exception>
		/// <exception cref="GeometryObjectException"> Error encountered constructing the object. Invalid XML string.</exception>
		/// <remarks>
		/// This constructs immutable Polygon.
		/// </remarks>
		public new static Polygon FromXML(string XMLString)
		{
			// A null result or any type other than Polygon throws.
			Geometry geom = GeometryBuilder<Polygon>.FromXML(XMLString);
			if (geom is Polygon)
				return (geom as Polygon);
			else
				throw new GeometryObjectException(-2147220982, null);
		}

		/// <summary>
		/// Construct a new Polygon from an Esri shape buffer.
		/// </summary>
		/// <param name="esriShapeBuffer">Esri shape buffer.</param>
		/// <param name="spatialReference">The output geometry's <see cref=" ArcGIS.Core.Geometry.SpatialReference"/></param>
		/// <returns>Polygon from buffer.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="esriShapeBuffer"/> is null or empty.</exception>
		/// <exception cref="ArgumentException"><paramref name="esriShapeBuffer"/> is not polygon, or operation is invalid.</exception>
		/// <remarks>
		/// This constructs immutable Polygon.
		/// </remarks>
		public new static Polygon FromEsriShape(byte[] esriShapeBuffer, SpatialReference spatialReference = null)
		{
			Geometry geom = GeometryBuilder<Polygon>.FromEsriShape(esriShapeBuffer, spatialReference);
			if (geom is Polygon)
				return (geom as Polygon);
			else
				throw new GeometryObjectException(-2147220982, null);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Returns the GeometryType associated with the Type object.
		/// </summary>
		public override GeometryType GeometryType
		{
			get
			{
				return GeometryType.Polygon;
			}
		}

		#endregion

		#region ToGeometry Methods

		//Polygon
		/// <summary>
		/// Constructs immutable Polygon from a PolygonBuilder.
		/// </summary>
		/// <remarks>
		/// The output geometry inherits its SpatialReference from the PolygonBuilder.
		/// </remarks>
		public override Polygon ToGeometry()
		{
			return ToGeometry(this.SpatialReference);
		}

		#endregion

		#region Public Methods

		//Clone()
		/// <summary>
		/// Returns a deep copy of this PolygonBuilder.
		/// </summary>
		public PolygonBuilder Clone()
		{
			// The builder is checked before its handle is handed to the native clone.
			ValidateGeometryCall(true);
			PolygonBuilder pb = null;
			try
			{
				//IClone::Clone
				pb = new PolygonBuilder(Internal.Interop.Unknown.Clone(_handle));
			}
			catch (System.Runtime.InteropServices.COMException comExc)
			{
				// COM failures reach callers as translated geometry exceptions, never as a raw
				// COMException.
				throw GeometryExceptionTranslator.TranslateException(comExc);
			}
			return pb;
		}

		#endregion

		#region Internal constructors

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal PolygonBuilder(IntPtr handle)
		{
			// Clone passes the handle returned by the native clone call; the new builder wraps it
			// directly.
			Attach(handle);
		}

		#endregion

		#region Static Constructors

		internal static Polygon FromCIMGeometry(ArcGIS.Core.Internal.CIM.Geometry CIMGeom)
		{
			// Same rule as FromJson: a null result or a non-Polygon throws.
			Geometry geom = GeometryBuilder<Polygon>.FromCIMGeometry(CIMGeom);
			if (geom is Polygon)
				return (geom as Polygon);
			else
				throw new GeometryObjectException(-2147220982, null);
		}

		#endregion

		#region Internal constructors

		/// <summary>
		/// Constructs a polygon from a polyline
		/// </summary>
		/// <param name="polyline">The polyline from which to construct the polygon.</param>
		/// <param name="validateThread"></param>
		/// <param name="setSpatialReference"></param>
		internal PolygonBuilder(Polyline polyline, bool validateThread, bool setSpatialReference)
		{
			ConstructMultipartBuilder(polyline, GeometryType.Polygon, validateThread, setSpatialReference);
		}

		/// <summary>
		/// Constructs a polygon from a list of segments
		/// </summary>
		/// <param name="segments">A collection of segments.</param>
		/// <param name="validateThread"></param>
		/// <param name="setSpatialReference"></param>
		internal PolygonBuilder(IEnumerable<Segment> segments, bool validateThread, bool setSpatialReference)
		{
			if (segments == null)
				throw new ArgumentNullException();

			ConstructMultipartBuilder(segments, validateThread, setSpatialReference);
		}

		/// <summary>
		/// Constructs a polygons from a list of part lists.
		/// </summary>
		/// <param name="parts">A collection of parts. Each part is an array of Segments.</param>
		/// <param name="validateThread"></param>
		/// <param name="setSpatialReference"></param>
		internal PolygonBuilder(IEnumerable<IEnumerable<Segment>> parts, bool validateThread, bool setSpatialReference)
		{
			if (parts == null)
				throw new ArgumentNullException();

			ConstructMultipartBuilder(parts, validateThread, setSpatialReference);
		}

		/// <summary>
		/// Constructs a polygon from a list of polygons.
		/// </summary>
		/// <param name="polygons">A collection of polygons.</param>
		/// <param name="validateThread"></param>
		/// <param name="setSpatialReference"></param>
		internal PolygonBuilder(IEnumerable<Polygon> polygons, bool validateThread, bool setSpatialReference)
		{
			if (polygons == null)
				throw new ArgumentNullException();

			ConstructParts<Polygon>(polygons, GeometryType.Polygon, validateThread, setSpatialReference);
		}

		/// <summary>
		/// Constructs a polygon from another polygon
		/// </summary>
		/// <param name="polygon">The polygon to clone.</param>
		/// <param name="validateThread"></param>
		internal PolygonBuilder(Polygon polygon, bool validateThread)
		{
			ConstructMultipartBuilder(polygon, GeometryType.Polygon, validateThread, true);
		}

		#endregion

		#region private helpers (static)

		/// <summary>
		/// With setSRIfNull false and a null argument, no reference is taken from the segments.
		/// ToGeometry then falls back to the builder's own reference.
		/// </summary>
		internal static Polygon CreatePolygonFromSegments(IEnumerable<Segment> segments, bool setSRIfNull, SpatialReference spatialReference = null)
		{
			using (var polygonBuilder = new PolygonBuilder(segments, false, false))
			{
				polygonBuilder.CheckSetZM(segments);
				SpatialReference sr = spatialReference;
				if (sr == null && setSRIfNull)
					sr = Internal.Utilities.CheckForEqualSpatialReferences(segments);
				return polygonBuilder.ToGeometry(sr);
			}
		}

		/// <summary>
		/// Order of precedence for the reference: the argument, then the builder's reference, then
		/// the one read out with the buffer.
		/// </summary>
		internal override Polygon ToGeometry(SpatialReference sr)
		{
			ValidateGeometryCall(true);

			if (sr == null)
				sr = this.SpatialReference;

			bool isKnownSimple;
			// C# evaluates arguments left to right. So when sr is still null, the overload with
			// the extra out fills it before it is passed as the second constructor argument.
			// isKnownSimple always comes from the handle.
			return new Polygon((sr == null)
				? Internal.Utilities.BufferFromHandle(_handle, out sr, out isKnownSimple)
				: Internal.Utilities.BufferFromHandle(_handle, out isKnownSimple), sr, isKnownSimple);
		}

		#endregion
	}
}

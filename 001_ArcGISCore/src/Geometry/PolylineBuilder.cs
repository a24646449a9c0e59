using ArcGIS.Core.Geometry.Exceptions;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Core.Geometry
{
	/// <summary>
	/// Mutable polyline
	/// </summary>
	/// <remarks>
	/// This constructs immutable Polyline.
	/// </remarks>
	public sealed class PolylineBuilder : MultipartBuilder<Polyline>
	{
		#region GeometryBuilder overrides

		///<summary>Overrides GeometryBuilder base class.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override Guid GetCLSID()
		{
			// This GUID differs from PolygonBuilder's. Each builder keeps its own fixed value.
			return new Guid("30707210-52D5-11d0-A8F2-00608C85EDE5");
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Creates an instance of empty polyline (null point list).
		/// </summary>
		/// <remarks>
		/// This constructs immutable Polyline.
		/// </remarks>
		public PolylineBuilder(SpatialReference spatialReference = null)
		{
			// No points are added, so the builder starts empty. A null spatial reference is passed
			// on unchanged.
			ConstructMultipartBuilder(spatialReference);
		}

		/// <summary>
		/// Constructs a polyline from another polyline
		/// </summary>
		/// <param name="polyline">The polyline to clone.</param>
		/// <remarks>
		/// This constructs immutable Polyline.
		/// </remarks>
		public PolylineBuilder(Polyline polyline)
			: this(polyline, true)
		{
		}

		/// <summary>
		/// Constructs a polyline from a polygon
		/// </summary>
		/// <param name="polygon">The polygon from which to construct the polyline.</param>
		/// <remarks>
		/// This constructs immutable Polyline.
		/// </remarks>
		public PolylineBuilder(Polygon polygon)
		{
			// Target type Polyline. The last two flags are validateThread and setSpatialReference,
			// both on for the public path.
			ConstructMultipartBuilder(polygon, GeometryType.Polyline, true, true);
		}

		/// <summary>
		/// Constructs a polyline from a multipoint.
		/// </summary>
		/// <param name="multipoint">The multipoint from which to construct the polyline.</param>
		/// <remarks>
		/// This constructs immutable Polyline.
		/// </remarks>
		public PolylineBuilder(Multipoint multipoint)
		{
			ConstructMultipartBuilder(multipoint, GeometryType.Polyline, true);
		}

		/// <summary>
		/// Constructs a polyline with a segment
		/// </summary>
		/// <param name="segment">The segment.</param>
		/// <remarks>
		/// This constructs immutable Polyline.
		/// </remarks>
		public PolylineBuilder(Segment segment)
		{
			// A single segment must not be null. It is wrapped in a one-item list so it goes
			// through the same segment path as a collection.
			if (segment == null)
				throw new ArgumentNullException();

			ConstructMultipartBuilder(new List<Segment>() { segment }, true, true);
		}

		/// <summary>
		/// Constructs a polyline from 2D points
		/// </summary>
		/// <param name="coordinates">A collection of 2-dimensional positions.</param>
		/// <param name="spatialReference">The spatial reference of the points and the return geometry.</param>
		/// <remarks>
		/// This constructs immutable Polyline.
		/// </remarks>
		public PolylineBuilder(IEnumerable<Coordinate2D> coordinates, SpatialReference spatialReference = null)
		{
			// Only null is rejected here. An empty collection gets through to the base.
			if (coordinates == null)
				throw new ArgumentNullException();

			ConstructMultipartBuilder(coordinates, spatialReference);
		}

		/// <summary>
		/// Constructs a polyline from 3D points
		/// </summary>
		/// <param name="coordinates">A collection of 3-dimensional positions.</param>
		/// <param name="spatialReference">The spatial refeerence of the the points and the return geometry.</param>
		/// <remarks>
		/// This constructs immutable Polyline.
		/// </remarks>
		public PolylineBuilder(IEnumerable<Coordinate3D> coordinates, SpatialReference spatialReference = null)
		{
			if (coordinates == null)
				throw new ArgumentNullException();

			ConstructMultipartBuilder(coordinates, spatialReference);
		}

		/// <summary>
		/// Constructs a polyline from a list of points
		/// </summary>
		/// <param name="points">A collection of points.</param>
		/// <remarks>
		/// This constructs immutable Polyline.
		/// The output spatial reference is the spatial reference of the first point.
		/// </remarks>
		public PolylineBuilder(IEnumerable<MapPoint> points)
		{
			if (points == null)
				throw new ArgumentNullException();

			// No spatial reference is passed. The remarks say the first point's reference is used.
			ConstructMultipartBuilder(points);
		}

		/// <summary>
		/// Constructs a polyline from a list of segments.
		/// </summary>
		/// <param name="segments">A collection of segments.</param>
		/// <remarks>
		/// This constructs immutable Polyline.
		/// </remarks>
		public PolylineBuilder(IEnumerable<Segment> segments)
		{
			if (segments == null)
				throw new ArgumentNullException();

			ConstructMultipartBuilder(segments, true, true);
		}

		/// <summary>
		/// Constructs a polyline from one or more part (each part is an array of Segments).  	
		/// </summary>
		/// <param name="parts">A collection of parts. Each part is an array of Segments.</param>
		/// <remarks>
		/// This constructs immutable Polyline.
		/// </remarks>
		public PolylineBuilder(IEnumerable<IEnumerable<Segment>> parts)
		{
			if (parts == null)
				throw new ArgumentNullException();

			ConstructMultipartBuilder(parts, true, true);
		}

		/// <summary>
		/// Creates a polyline from a list of polylines.
		/// </summary>
		/// <param name="polylines">A collection of polylines.</param>
		/// <remarks>
		/// This constructs immutable Polyline.
		/// The output geometry will have a M added if the input geometries contain M.  If no input geometries contain M, there will
		/// be no M.
		/// The output geometry will have a Z added if the input geometries contain Z.
		/// These rules also apply to the M and Z arrays.
		/// </remarks>
		public PolylineBuilder(IEnumerable<Polyline> polylines)
		{
			if (polylines == null)
				throw new ArgumentNullException();

			// Polylines are merged as parts through ConstructParts. The remarks give the Z and M
			// rules for mixed inputs.
			ConstructParts<Polyline>(polylines, GeometryType.Polyline, true, true);
		}

		/// <summary>
		/// Creates a clothoid (a spiral) from a start point and start tangent direction (polar angle). 
		/// <para>When you create a clothoid curve by radius/length, you can set the radii properties to double.NaN. 
		/// This creates a curve which female curvature and is useful for transition elements from a straight into a clothoid curve.</para>
		/// </summary>
		/// <param name="startPoint">Start point.</param>
		/// <param name="startTangentDirection">Start tangent direction (in radians as polar angle).</param>
		/// <param name="startRadius">Start radius. Must be greater than 0.0.</param>
		/// <param name="endRadius">End end radius. Must be greater than 0.0.</param>
		/// <param name="orientation">Clockwise or CounterClockwise curvature orientation.</param>
		/// <param name="createMethod">Create by length or angle. Corresponds to lengthOrAngle parameter.</param>
		/// <param name="lengthOrAngle">The total length or angle (in radians as polar angle).</param>
		/// <param name="densifyMethod">Method used for creating the point list.</param>
		/// <param name="curveDensity">Density value. Corresponds to densifyMethod method.</param>
		/// <param name="spatialReference">The spatial reference of the startPoint and the output geometry.</param>
		/// <exception cref="ArgumentNullException">startPoint is null.</exception>
		/// <exception cref="ArgumentException">Radius must be greater than 0.0.</exception>
		/// <exception cref="COMException">cannot create an object with an empty point list or the geometry is empty 
		/// or <see cref="ArcGIS.Core.Geometry.Geometry.IsEmpty"/> is true.</exception>
		/// <remarks>
		/// <para>This constructs immutable Polyline.</para>
		/// </remarks>
		public PolylineBuilder(MapPoint startPoint, double startTangentDirection, double startRadius, double endRadius, esriArcOrientation orientation,
			esriClothoidCreateMethod createMethod, double lengthOrAngle, esriCurveDensifyMethod densifyMethod, double curveDensity,
			SpatialReference spatialReference = null)
		{
			// Both arguments are checked before the thread check and before any native work
			// starts.
			if (startPoint == null)
				throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);

			// NaN fails both comparisons, so a NaN radius passes, as the summary allows. Infinity
			// also passes. Only zero and negative radii are rejected.
			if (startRadius <= 0.0 || endRadius <= 0.0)
				throw new ArgumentException("Radius must be greater than zero.");

			// The thread is validated before it is recorded as the builder's parent thread.
			CoreObjectsBase.ValidateThread();

			// The creating thread is recorded before a handle exists. Attach happens only after
			// the native call succeeds.
			_parentThreadID = Internal.Interop.GetCurrentThreadId();
			Internal.Interop.SweepReleaseList();

			string outWkt1;
			string outWkt2;
			// One reference is taken from the start point's and the argument through
			// CheckForEqualSpatialReferences. It is handed to the native call in a tiny form plus
			// two WKT strings.
			Internal.SpatialReferenceTiny srTiny = Internal.Utilities.GetSRTinyAndWkt(Internal.Utilities.CheckForEqualSpatialReferences(startPoint.SpatialReference, spatialReference),
				out outWkt1, out outWkt2);

			// Curvature is the reciprocal of radius: radius 250 gives 0.004. An infinite radius
			// gives 0, a straight end. A NaN radius gives NaN curvature, not 0.
			double startCurvature = double.IsInfinity(startRadius) ? 0.0 : 1.0 / startRadius;
			double endCurvature = double.IsInfinity(endRadius) ? 0.0 : 1.0 / endRadius;

			try
			{
				// Any orientation other than esriArcClockwise counts as counterclockwise. Any
				// create method other than ByLength makes the native code read lengthOrAngle as an
				// angle.
				IntPtr handle = Internal.Interop.Geometry.ConstructClothoidHandle(startPoint, startTangentDirection, startCurvature,
					endCurvature, orientation == esriArcOrientation.esriArcClockwise, createMethod == esriClothoidCreateMethod.ByLength, lengthOrAngle,
					(int)densifyMethod, curveDensity, srTiny, outWkt1, outWkt2);

				// A handle is attached only after the native call returns. If the call throws, the
				// builder has no handle and the error is translated.
				Attach(handle);
			}
			catch (System.Runtime.InteropServices.COMException comExc)
			{
				throw GeometryExceptionTranslator.TranslateException(comExc);
			}
		}

		#endregion

		#region Static Constructors

		/// <summary>
		/// Creates an instance of empty polyline (null point list).
		/// </summary>
		/// <remarks>
		/// This constructs immutable Polyline.
		/// </remarks>
		public static Polyline CreatePolyline(SpatialReference spatialReference = null)
		{
			// The false argument asks for the polyline form of the empty buffer; PolygonBuilder
			// passes true.
			return new Polyline(Internal.Geometry.ShapeBufferHelper.CreateEmptyMultipartBuffer(false), spatialReference, false);
		}

		/// <summary>
		/// Constructs a polyline from another polyline
		/// </summary>
		/// <param name="polyline">The polyline to clone.</param>
		/// <param name="spatialReference">The spatial reference of the output geometry.</param>
		/// <remarks>
		/// This constructs immutable Polyline.
		/// </remarks>
		public static Polyline CreatePolyline(Polyline polyline, SpatialReference spatialReference = null)
		{
			if (polyline == null)
				throw new ArgumentNullException();

			SpatialReference sr = spatialReference ?? polyline.SpatialReference;

			// The bytes are copied so the new polyline never shares its array with the source. The
			// source's IsKnownSimple flag is kept because the shape is unchanged.
			int len = polyline.Buffer.Length;
			byte[] newBuf = new byte[len];
			Buffer.BlockCopy(polyline.Buffer, 0, newBuf, 0, len);

			return new Polyline(newBuf, sr, polyline.IsKnownSimple);
		}
		/// <summary>
		/// Constructs a polyline from a polygon
		/// </summary>
		/// <param name="polygon">The polygon from which to construct the polyline.</param>
		/// <param name="spatialReference">The spatial reference of the output geometry.</param>
		/// <remarks>
		/// This constructs immutable Polyline.
		/// </remarks>
		public static Polyline CreatePolyline(Polygon polygon, SpatialReference spatialReference = null)
		{
			if (polygon == null)
				throw new ArgumentNullException();

			SpatialReference sr = spatialReference ?? polygon.SpatialReference;
			// Rings become paths through the shape buffer helper. The result is not marked known
			// simple.
			return new Polyline(Internal.Geometry.ShapeBufferHelper.CreatePolylineBufferFromPolygon(polygon), sr, false);
		}

		/// <summary>
		/// Constructs a polyline from a multipoint.
		/// </summary>
		/// <param name="multipoint">The multipoint from which to construct the polyline.</param>
		/// <param name="spatialReference">The spatial reference of the output geometry.</param>
		/// <remarks>
		/// This constructs immutable Polyline.
		/// </remarks>
		public static Polyline CreatePolyline(Multipoint multipoint, SpatialReference spatialReference = null)
		{
			if (multipoint == null)
				throw new ArgumentNullException();

			SpatialReference sr = spatialReference ?? multipoint.SpatialReference;
			// The false argument asks for the polyline form; the polygon path passes true.
			return new Polyline(Internal.Geometry.ShapeBufferHelper.CreateMultipartBufferFromMultipoint(multipoint, false), sr, false);
		}

		/// <summary>
		/// Constructs a polyline with a segment
		/// </summary>
		/// <param name="segment">The segment.</param>
		/// <param name="spatialReference">The spatial reference of the output geometry.</param>
		/// <remarks>
		/// This constructs immutable Polyline.
		/// </remarks>
		public static Polyline CreatePolyline(Segment segment, SpatialReference spatialReference = null)
		{
			if (segment == null)
				throw new ArgumentNullException();

			// An explicit argument wins over the segment's own reference.
			SpatialReference sr = spatialReference ?? segment.SpatialReference;

			//This seems silly, but for line segments, it's more efficient to not
			//use the PolylineBuilder, because some simpler checks are possible that
			//take out unnecessary checking, such as m and z agreement between segments,
			//and WktRange checking.
			if (Internal.Utilities.IsLineSegment(segment))
				return new Polyline(Internal.Geometry.ShapeBufferHelper.CreatePolylineBufferFromLineSegment((LineSegment)segment), sr, true);
			else
			{
				// A segment that is not a line segment goes through a temporary builder, so
				// CheckSetZM reconciles Z and M. The builder is disposed after ToGeometry reads
				// its buffer.
				List<Segment> segmentList = new List<Segment>() { segment };
				using (PolylineBuilder pb = new PolylineBuilder(segmentList, false, false))
				{
					pb.CheckSetZM(segmentList);
					return pb.ToGeometry(sr);
				}
			}
		}

		/// <summary>
		/// Constructs a polyline from 2D points
		/// </summary>
		/// <param name="coordinates">A collection of 2-dimensional positions.</param>
		/// <param name="spatialReference">The spatial reference of the points and the output geometry.</param>
		/// <remarks>
		/// This constructs immutable Polyline.
		/// </remarks>
		public static Polyline CreatePolyline(IEnumerable<Coordinate2D> coordinates, SpatialReference spatialReference = null)
		{
			if (coordinates == null)
				throw new ArgumentNullException();

			// The argument is not compared with anything. A null reference stays null on the
			// result.
			return new Polyline(Internal.Geometry.ShapeBufferHelper.CreateMultipartBufferFromPoints(coordinates, false), spatialReference, false);
		}

		/// <summary>
		/// Constructs a polyline from 3D points
		/// </summary>
		/// <param name="coordinates">A collection of 3-dimensional positions.</param>
		/// <param name="spatialReference">The spatial reference of the points and the output geometry.</param>
		/// <remarks>
		/// This constructs immutable Polyline.
		/// </remarks>
		public static Polyline CreatePolyline(IEnumerable<Coordinate3D> coordinates, SpatialReference spatialReference = null)
		{
			if (coordinates == null)
				throw new ArgumentNullException();

			return new Polyline(Internal.Geometry.ShapeBufferHelper.CreateMultipartBufferFromPoints(coordinates, false), spatialReference, false);
		}

		/// <summary>
		/// Constructs a polyline from a list of points
		/// </summary>
		/// <param name="points">A collection of points.</param>
		/// <param name="spatialReference">The spatial reference of the output geometry.</param>
		/// <remarks>
		/// This constructs immutable Polyline.
		/// The output spatial reference is taken from first input geometry.
		/// </remarks>
		public static Polyline CreatePolyline(IEnumerable<MapPoint> points, SpatialReference spatialReference = null)
		{
			if (points == null)
				throw new ArgumentNullException();

			// An explicit argument wins. Otherwise the reference comes from
			// CheckForEqualSpatialReferences over the points.
			SpatialReference sr = spatialReference ?? Internal.Utilities.CheckForEqualSpatialReferences(points);

			return new Polyline(Internal.Geometry.ShapeBufferHelper.CreateMultipartBufferFromPoints(points, false), sr, false);
		}

		/// <summary>
		/// Constructs a polyline from a list of segments.
		/// </summary>
		/// <param name="segments">A collection of segments.</param>
		/// <param name="spatialReference">The spatial reference of the output geometry.</param>
		/// <remarks>
		/// This constructs immutable Polyline.
		/// </remarks>
		public static Polyline CreatePolyline(IEnumerable<Segment> segments, SpatialReference spatialReference = null)
		{
			using (PolylineBuilder pb = new PolylineBuilder(segments, false, false))
			{
				// The reference is chosen before Z/M are reconciled. An explicit argument wins
				// over one taken from the segments.
				SpatialReference sr = spatialReference ?? Internal.Utilities.CheckForEqualSpatialReferences(segments);
				pb.CheckSetZM(segments);
				return pb.ToGeometry(sr);
			}
		}

		/// <summary>
		/// Constructs a polyline from one or more part (each part is an array of Segments).  	
		/// </summary>
		/// <param name="parts">A collection of parts. Each part is an array of Segments.</param>
		/// <param name="spatialReference">The spatial reference of the polylines and the output geometry.</param>
		/// <remarks>
		/// This constructs immutable Polyline.
		/// </remarks>
		public static Polyline CreatePolyline(IEnumerable<IEnumerable<Segment>> parts, SpatialReference spatialReference = null)
		{
			using (PolylineBuilder pb = new PolylineBuilder(parts, false, false))
			{
				// An explicit argument wins over one taken from the parts. CheckSetZM then runs on
				// all parts.
				SpatialReference sr = spatialReference ?? Internal.Utilities.CheckForEqualSpatialReferences(parts);
				pb.CheckSetZM(parts);
				return pb.ToGeometry(sr);
			}
		}

		/// <summary>
		/// Creates a polyline from a list of polylines.
		/// </summary>
		/// <param name="polylines">A collection of polylines.</param>
		/// <param name="spatialReference">The spatial reference of the output geometry.</param>
		/// <remarks>
		/// This constructs immutable Polyline.
		/// The output geometry will have a M added if the input geometries contain M.  If no input geometries contain M, there will
		/// be no M.
		/// The output geometry will have a Z added if the input geometries contain Z.
		/// These rules also apply to the M and Z arrays.
		/// </remarks>
		public static Polyline CreatePolyline(IEnumerable<Polyline> polylines, SpatialReference spatialReference = null)
		{
			using (PolylineBuilder pb = new PolylineBuilder(polylines, false, false))
			{
				// An explicit argument wins over one taken from the polylines. CheckSetZM then
				// applies the Z and M rules given in the remarks.
				SpatialReference sr = spatialReference ?? Internal.Utilities.CheckForEqualSpatialReferences(polylines);
				pb.CheckSetZM(polylines);
				return pb.ToGeometry(sr);
			}
		}

		/// <summary>
		/// Set this polyline as a clothoid (a spiral) from a start point and start tangent direction (polar angle). 
		/// <para>When you create a clothoid curve by radius/length, you can set the radii properties to double.NaN. 
		/// This creates a curve which female curvature and is useful for transition elements from a straight into a clothoid curve.</para>
		/// </summary>
		/// <param name="startPoint">Start point.</param>
		/// <param name="startTangentDirection">Start tangent direction (in radians as polar angle).</param>
		/// <param name="startRadius">Start radius. Must be greater than 0.0.</param>
		/// <param name="endRadius">End end radius. Must be greater than 0.0.</param>
		/// <param name="orientation">Clockwise or CounterClockwise curvature orientation.</param>
		/// <param name="createMethod">Create by length or angle. Corresponds to lengthOrAngle parameter.</param>
		/// <param name="lengthOrAngle">The total length or angle (in radians as polar angle).</param>
		/// <param name="densifyMethod">Method used for creating the point list.</param>
		/// <param name="curveDensity">Density value. Corresponds to densifyMethod method.</param>
		/// <param name="spatialReference">The spatial reference of the startPoint and the output geometry.</param>
		/// <remarks>
		/// <para>This constructs immutable Polyline.</para>
		/// </remarks>
		/// <exception cref="ArgumentNullException">startPoint is null.</exception>
		/// <exception cref="ArgumentException">Radius must be greater than 0.0.</exception>
		/// <exception cref="COMException">cannot create an object with an empty point list or the geometry is empty 
		/// or <see cref="Geometry.IsEmpty"/> is true.</exception>
		public static Polyline CreatePolyline(MapPoint startPoint, double startTangentDirection, double startRadius, double endRadius,
			esriArcOrientation orientation, esriClothoidCreateMethod createMethod, double lengthOrAngle, esriCurveDensifyMethod densifyMethod,
			double curveDensity, SpatialReference spatialReference = null)
		{
			// Argument checks match the constructor: null start point first, then the radius
			// check.
			if (startPoint == null)
				throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);

			// NaN and infinite radii pass this check. Zero and negative radii throw.
			if (startRadius <= 0.0 || endRadius <= 0.0)
				throw new ArgumentException("Radius must be greater than zero.");

			// The reference is resolved once. Here it is only attached to the returned Polyline;
			// the native buffer call below is not given it.
			SpatialReference sr = Internal.Utilities.CheckForEqualSpatialReferences(startPoint.SpatialReference, spatialReference);

			// Same mapping as the constructor: radius 250 gives curvature 0.004, an infinite
			// radius gives 0, and NaN stays NaN.
			double startCurvature = double.IsInfinity(startRadius) ? 0.0 : 1.0 / startRadius;
			double endCurvature = double.IsInfinity(endRadius) ? 0.0 : 1.0 / endRadius;
			byte[] newBuffer = null;
			try
			{
				// A byte buffer is built directly, so no builder handle is created or attached.
				// The orientation and create method flags follow the same rules as the
				// constructor.
				newBuffer = Internal.Interop.Geometry.ConstructClothoidBuffer(startPoint, startTangentDirection, startCurvature,
					endCurvature, orientation == esriArcOrientation.esriArcClockwise, createMethod == esriClothoidCreateMethod.ByLength, lengthOrAngle,
					(int)densifyMethod, curveDensity);
			}
			catch (System.Runtime.InteropServices.COMException comExc)
			{
				throw GeometryExceptionTranslator.TranslateException(comExc);
			}

			// A clothoid result is not marked known simple.
			return new Polyline(newBuffer, sr, false);
		}

		/// <summary>
		/// Construct a Polyline from the JSON string.
		/// <para>Please refer to ArcGIS for Server REST API about how to write a JSON representation of a Polyline,
		/// such as {"paths":[[[960.42,  -270.72],[960.41,  -286.94],[960.34,  -352.45],[960.31,  -438.97]]]}</para>
		/// </summary>
		/// <param name="JSONString">The JSON string.</param>
		/// <returns>Polyline</returns>
		/// <exception cref="ArgumentNullException"><paramref name="JSONString"/> is null or empty.</exception>
		/// <exception cref="GeometryObjectException"> Error encountered constructing the object. Invalid JSON string.</exception>
		/// <remarks>
		/// This constructs immutable Polyline.
		/// </remarks>
		public new static Polyline FromJson(string JSONString)
		{
			// A null result also fails the is test, so it throws the same exception as a wrong
			// type.
			Geometry geom = GeometryBuilder<Polyline>.FromJson(JSONString);
			if (geom is Polyline)
				return (geom as Polyline);
			else
				throw new GeometryObjectException(-2147220982, null);
		}

		/// <summary>
		/// Construct a Polyline from the XMLfromat string.
		/// <para>Please refer to ArcGIS for Server REST API about how to write a XML representation of a Polyline.</para>
		/// </summary>
		/// <param name="XMLString">XML string</param>
		/// <returns>Polyline</returns>
		/// <exception cref="ArgumentNullException"><paramref name="XMLString"/> is null or empty.</exception>
		/// <exception cref="GeometryObjectException"> Error encountered constructing the object. Invalid XML string.</exception>
		/// <remarks>
		/// This constructs immutable Polyline.
		/// </remarks>
		public new static Polyline FromXML(string XMLString)
		{
			// A null result or any type other than Polyline throws.
			Geometry geom = GeometryBuilder<Polyline>.FromXML(XMLString);
			if (geom is Polyline)
				return (geom as Polyline);
			else
				throw new GeometryObjectException(-2147220982, null);
		}

		/// <summary>
		/// Construct a new Polyline from an Esri shape buffer.
		/// </summary>
		/// <param name="esriShapeBuffer">Esri shape buffer.</param>
		/// <param name="spatialReference">The output geometry's <see cref=" ArcGIS.Core.Geometry.SpatialReference"/></param>
		/// <returns>Polyline from buffer.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="esriShapeBuffer"/> is null or empty.</exception>
		/// <exception cref="ArgumentException"><paramref name="esriShapeBuffer"/> is not polyline, or operation is invalid.</exception>
		/// <remarks>
		/// This constructs immutable Polyline.
		/// </remarks>
		public new static Polyline FromEsriShape(byte[] esriShapeBuffer, SpatialReference spatialReference = null)
		{
			// A null result or any type other than Polyline throws.
			Geometry geom = GeometryBuilder<Polyline>.FromEsriShape(esriShapeBuffer, spatialReference);
			if (geom is Polyline)
				return (geom as Polyline);
			else
				throw new GeometryObjectException(-2147220982, null);
		}

		#endregion

		#region Public Properties

		//GeometryType
		/// <summary>
		/// Returns GeometryType.Polyline.
		/// </summary>
		public override GeometryType GeometryType
		{
			get
			{
				return GeometryType.Polyline;
			}
		}

		#endregion

		#region ToGeometry Methods

		//Polyline
		/// <summary>
		/// Constructs immutable Polyline from a PolylineBuilder.
		/// </summary>
		/// <remarks>
		/// The output geometry inherits its SpatialReference from the PolylineBuilder.
		/// </remarks>
		public override Polyline ToGeometry()
		{
			return ToGeometry(this.SpatialReference);
		}

		#endregion

		#region Public Methods

		//Clone()
		/// <summary>
		/// Returns a deep copy of this PolylineBuilder.
		/// </summary>
		public PolylineBuilder Clone()
		{
			// The builder is checked before its handle is handed to the native clone.
			ValidateGeometryCall(true);
			PolylineBuilder pb = null;
			try
			{

				//IClone::Clone
				pb = new PolylineBuilder(Internal.Interop.Unknown.Clone(_handle));

			}
			catch (System.Runtime.InteropServices.COMException comExc)
			{
				// COM failures reach callers as translated geometry exceptions, never as a raw
				// COMException.
				throw GeometryExceptionTranslator.TranslateException(comExc);
			}
			return pb;
		}

		/// <summary>
		/// Ouput the parameters for the clothoid given a query point at the location on its path.
		/// </summary>
		/// <param name="queryPoint"></param>
		/// <param name="startPoint">Start point.</param>
		/// <param name="startTangentDirection">Start tangent direction (in radians as polar angle).</param>
		/// <param name="startRadius">Start radius.</param>
		/// <param name="endRadius">End end radius.</param>
		/// <param name="orientation">Clockwise or CounterClockwise curvature orientation.</param>
		/// <param name="createMethod">Create by length or angle. Corresponds to lengthOrAngle parameter.</param>
		/// <param name="lengthOrAngle">The total length or angle (in radians as polar angle).</param>
		/// <param name="pointOnPath"></param>
		/// <param name="radiusOut"></param>
		/// <param name="tangentDirectionOut"></param>
		/// <param name="lengthOut"></param>
		/// <param name="angleOut"></param>
		/// <param name="spatialReference">The spatial reference of the query point, start points, and output points.</param>
		/// <remarks>
		/// <para>Construction can also be done via static functions.</para>
		/// </remarks>
		public static void QueryClothoidParameters(MapPoint queryPoint, MapPoint startPoint, double startTangentDirection, double startRadius, double endRadius,
			esriArcOrientation orientation, esriClothoidCreateMethod createMethod, double lengthOrAngle, out MapPoint pointOnPath, out double radiusOut,
			out double tangentDirectionOut, out double lengthOut, out double angleOut,
			SpatialReference spatialReference = null)
		{
			// Every out parameter gets a defined value before any argument check can throw.
			pointOnPath = null;
			radiusOut = tangentDirectionOut = lengthOut = angleOut = Double.NaN;

			// Both points are required. Either one being null throws the same exception.
			if (startPoint == null || queryPoint == null)
				throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);

			// NaN and infinite radii pass. Zero and negative radii throw.
			if (startRadius <= 0.0 || endRadius <= 0.0)
				throw new ArgumentException("Radius must be greater than zero.");

			// Unlike the static clothoid CreatePolyline, this query validates the calling thread.
			CoreObjectsBase.ValidateThread();

			// The reference is resolved in two steps: the start point's against the argument, then
			// the query point's against that result.
			SpatialReference sr = Internal.Utilities.CheckForEqualSpatialReferences(startPoint.SpatialReference, spatialReference);
			sr = Internal.Utilities.CheckForEqualSpatialReferences(queryPoint.SpatialReference, sr);

			string outWkt1;
			string outWkt2;
			Internal.SpatialReferenceTiny srTiny = Internal.Utilities.GetSRTinyAndWkt(sr, out outWkt1, out outWkt2);

			// Curvature is the reciprocal of radius: radius 250 gives 0.004, and an infinite
			// radius gives 0. A NaN radius gives NaN.
			double startCurvature = double.IsInfinity(startRadius) ? 0.0 : 1.0 / startRadius;
			double endCurvature = double.IsInfinity(endRadius) ? 0.0 : 1.0 / endRadius;
			Internal.Geometry.Coordinate outPoint;
			double outEndCurvature;

			try
			{
				// The tangent direction, length and angle outputs are filled directly by the
				// native call. Radius and point are converted below.
				Internal.Interop.Geometry.QueryClothoidByPoint(queryPoint, startPoint, startTangentDirection, startCurvature,
					endCurvature, orientation == esriArcOrientation.esriArcClockwise, createMethod == esriClothoidCreateMethod.ByLength, lengthOrAngle, srTiny,
					outWkt1, outWkt2, out outPoint, out outEndCurvature, out tangentDirectionOut, out lengthOut, out angleOut);
			}
			catch (System.Runtime.InteropServices.COMException comExc)
			{
				throw GeometryExceptionTranslator.TranslateException(comExc);
			}

			// The point on the path is given the reference resolved above, not the reference of
			// either input point.
			pointOnPath = outPoint.ToMapPoint(sr);
			// Radius is the reciprocal of curvature: 0.004 gives 250. An infinite curvature gives
			// 0. Zero curvature gives positive infinity by double division, and NaN stays NaN.
			radiusOut = double.IsInfinity(outEndCurvature) ? 0.0 : 1.0 / outEndCurvature;
		}

		#endregion

		#region Internal constructors

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal PolylineBuilder(IntPtr handle)
		{
			// Clone passes the handle returned by the native clone call; the new builder wraps it
			// directly.
			Attach(handle);
		}

		/// <summary>
		/// Constructs a polyline from a list of segments.
		/// </summary>
		/// <param name="segments">A collection of segments.</param>
		/// <param name="validateThread"></param>
		/// <param name="setSpatialReference"></param>
		internal PolylineBuilder(IEnumerable<Segment> segments, bool validateThread, bool setSpatialReference)
		{
			if (segments == null)
				throw new ArgumentNullException();

			ConstructMultipartBuilder(segments, validateThread, setSpatialReference);
		}

		/// <summary>
		/// Constructs a polyline from one or more part (each part is an array of Segments).  	
		/// </summary>
		/// <param name="parts">A collection of parts. Each part is an array of Segments.</param>
		/// <param name="validateThread"></param>
		/// <param name="setSpatialReference"></param>
		internal PolylineBuilder(IEnumerable<IEnumerable<Segment>> parts, bool validateThread, bool setSpatialReference)
		{
			if (parts == null)
				throw new ArgumentNullException();

			ConstructMultipartBuilder(parts, validateThread, setSpatialReference);
		}

		/// <summary>
		/// Creates a polyline from a list of polylines.
		/// </summary>
		/// <param name="polylines">A collection of polylines.</param>
		/// <param name="validateThread"></param>
		/// <param name="setSpatialReference"></param>
		internal PolylineBuilder(IEnumerable<Polyline> polylines, bool validateThread, bool setSpatialReference)
		{
			if (polylines == null)
				throw new ArgumentNullException();

			ConstructParts<Polyline>(polylines, GeometryType.Polyline, validateThread, setSpatialReference);
		}

		/// <summary>
		/// Constructs a polyline from another polyline
		/// </summary>
		/// <param name="polyline">The polyline to clone.</param>
		/// <param name="validateThread"></param>
		internal PolylineBuilder(Polyline polyline, bool validateThread)
		{
			ConstructMultipartBuilder(polyline, GeometryType.Polyline, validateThread, true);
		}

		#endregion

		#region private helpers (static)

		/// <summary>
		/// Order of precedence for the reference: the argument, then the builder's reference, then
		/// the one read out with the buffer.
		/// </summary>
		internal override Polyline ToGeometry(SpatialReference sr)
		{
			ValidateGeometryCall(true);

			if (sr == null)
				sr = this.SpatialReference;

			bool isKnownSimple;
			// C# evaluates arguments left to right. So when sr is still null, the overload with
			// the extra out fills it before it is passed as the second constructor argument.
			return new Polyline((sr == null)
				? Internal.Utilities.BufferFromHandle(_handle, out sr, out isKnownSimple)
				: Internal.Utilities.BufferFromHandle(_handle, out isKnownSimple), sr, isKnownSimple);
		}

		#endregion

		#region Static Constructors

		internal static Polyline FromCIMGeometry(ArcGIS.Core.Internal.CIM.Geometry CIMGeom)
		{
			// A null result or any type other than Polyline throws the same exception as the other
			// parsers.
			Geometry geom = GeometryBuilder<Polyline>.FromCIMGeometry(CIMGeom);
			if (geom is Polyline)
				return (geom as Polyline);
			else
				throw new GeometryObjectException(-2147220982, null);
		}


		#endregion
	}
}

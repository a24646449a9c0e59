using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Core.Geometry
{
	/// <summary>
	/// Provides basic functionality to construct and modify cubic bezier segments.
	/// </summary>
	/// <seealso cref="ArcGIS.Core.Geometry.SegmentBuilderEx"/>
	/// <seealso cref="CubicBezierSegment"/>
	/// <remarks>
	/// <para>
	/// For information on how to create or modify a Geometry object using a CubicBezierBuilderEx object, please reference the 
	/// Geometry topic(interactive help or Developers Site), the sample \CS\ElraVoSDKArchive\ManageEditingEmbeddable Tools folder, or the 
	/// snippets in the SegmentBuilderEx, CircularArcBuilderEx, CubicBezierBuilderEx, 
	/// EllipticArcBuilderEx, GeodesicSegmentBuilderEx, LineBuilderEx, 
	/// MultipartBuilderEx, Multipoint, MultipointBuilderEx, PolygonBuilderEx, 
	/// and PolylineBuilderEx topics (interactive help or Developers Site).
	/// <para>All of the 'snippets' are found in the 'Orientation/cs/Geometry/xxxBuilder' files. 'xxx' 
	/// corresponds to the respective topic name listed above.</para>
	/// </para>
	/// </remarks>
	/// <since>1.1</since>
	public sealed class CubicBezierBuilderEx : SegmentBuilderEx
	{
		#region Private members
		private Coordinate2D _controlPoint1;
		private Coordinate2D _controlPoint2;

		#endregion

		/// <summary>
		/// Creates a new instance of the <see cref="CubicBezierBuilderEx"/> class.
		/// </summary>
		/// <param name="cubicBezier">cubic bezier that specifies the initial values to be used for the cubic bezier builder.</param>
		/// <param name="spatialReference">The desired spatial reference.</param>
		/// <exception cref="ArgumentNullException"> thrown if the cubicBezier is null</exception>
		public CubicBezierBuilderEx(CubicBezierSegment cubicBezier, SpatialReference spatialReference = null)
			: base((Segment)cubicBezier, spatialReference)
		{
			// The base constructor has already been called with the segment, so a null cubicBezier
			// fails there before these lines run. Both setters reject empty coordinates.
			ControlPoint1 = cubicBezier.ControlPoint1;
			ControlPoint2 = cubicBezier.ControlPoint2;
		}

		/// <summary>
		/// Creates a new instance of the <see cref="CubicBezierBuilderEx"/> class.
		/// </summary>
		/// <param name="startPoint">A <see cref="MapPoint"/> that specifies the start point of the cubic bezier to be constructed.</param>
		/// <param name="controlPoint1">A <see cref="Coordinate2D"/> that specifies the first control point of the cubic bezier to be constructed.</param>
		/// <param name="controlPoint2">A <see cref="Coordinate2D"/> that specifies the second control point of the cubic bezier to be constructed.</param>
		/// <param name="endPoint">A <see cref="MapPoint"/> that specifies the end point of the cubic bezier to be constructed.</param>
		/// <param name="spatialReference">The desired spatial reference.</param>
		/// <remarks>
		/// If controlPoint1 or controlPoint2 are not defined the cubic bezier will assume a constant curvature from the start point to 
		/// the end point.		
		/// </remarks>
		/// <exception cref="ArgumentException"> thrown if the points of the spatial reference are not identical</exception>
		/// <since>1.1.0</since>
		public CubicBezierBuilderEx(MapPoint startPoint, Coordinate2D controlPoint1, Coordinate2D controlPoint2, MapPoint endPoint, SpatialReference spatialReference = null)
			: base(startPoint, endPoint, spatialReference)
		{
			// Empty control points are rejected here with ArgumentNullException even though
			// Coordinate2D is a value type and cannot be null; callers catch this exception type
			// for "missing" input.
			if (controlPoint1.IsEmpty || controlPoint2.IsEmpty)
			{
				throw new ArgumentNullException();
			}
			this.ControlPoint1 = controlPoint1;
			this.ControlPoint2 = controlPoint2;
		}

		/// <summary>
		/// Creates a new instance of the <see cref="CubicBezierBuilderEx"/> class.
		/// </summary>
		/// <param name="startPoint">The first point of type <see cref="MapPoint"/> that specifies the start point of the cubic bezier curve to be represented.</param>
		/// <param name="controlPoint1">The point of type <see cref="MapPoint"/> that specifies the first control point of the cubic bezier curve to be represented.</param>
		/// <param name="controlPoint2">The point of type <see cref="MapPoint"/> that specifies the second control point of the cubic bezier curve to be represented.</param>
		/// <param name="endPoint">The point of type <see cref="MapPoint"/> that specifies the end point of the cubic bezier curve to be represented.</param>
		/// <param name="spatialReference">The Spatial reference.</param>
		/// <remarks>
		/// If controlPoint1 or controlPoint2 are not defined the cubic bezier will assume a constant curvature from the start point to 
		/// the end point.		
		/// </remarks>
		/// <exception cref="ArgumentNullException"> thrown if startPoint, controlPoint1, contolPoint2, or endPoint is null or empty</exception>
		public CubicBezierBuilderEx(MapPoint startPoint, MapPoint controlPoint1, MapPoint controlPoint2, MapPoint endPoint, SpatialReference spatialReference = null)
			: base(startPoint, endPoint, spatialReference)
		{
			// Each control point is checked before the explicit conversion to Coordinate2D, so a
			// null or empty MapPoint never reaches the cast.
			ArcGIS.Core.Internal.Utilities.CheckForNullOrEmptyGeometry(controlPoint1);
			ArcGIS.Core.Internal.Utilities.CheckForNullOrEmptyGeometry(controlPoint2);
			// Only X and Y are kept by the conversion; any Z or M on the control points is
			// dropped.
			this.ControlPoint1 = (Coordinate2D)controlPoint1;
			this.ControlPoint2 = (Coordinate2D)controlPoint2;
		}
		/// <summary>
		/// Creates a new instance of the <see cref="CubicBezierBuilderEx"/> class.
		/// </summary>
		/// <param name="startPoint">The 2D Coordinate that specifies the start point of the cubic bezier to be constructed.</param>
		/// <param name="controlPoint1">The 2D Coordinate that specifies the first control point of the cubic bezier to be constructed.</param>
		/// <param name="controlPoint2">The 2D Coordinate that specifies the second control point of the cubic bezier to be constructed.</param>
		/// <param name="endPoint">The 2D Coordinate that specifies the end point of the cubic bezier to be constructed.</param>
		/// <param name="spatialReference">The spatial reference.</param>
		/// <remarks>
		/// If controlPoint1 or controlPoint2 are not defined the cubic bezier will assume a constant curvature from the start point to 
		/// the end point.
		/// </remarks>
		/// <exception cref="ArgumentNullException"> thrown if any of the points are null or empty</exception>
		/// <since>1.1.0</since>
		public CubicBezierBuilderEx(Coordinate2D startPoint, Coordinate2D controlPoint1, Coordinate2D controlPoint2, Coordinate2D endPoint, SpatialReference spatialReference = null)
			: base(startPoint.ToMapPoint(), endPoint.ToMapPoint(), spatialReference)
		{
			// The start and end coordinates were already converted by the base call, and only the
			// control points are checked here.
			if (controlPoint1.IsEmpty || controlPoint2.IsEmpty)
			{
				throw new ArgumentNullException();
			}
			this.ControlPoint1 = controlPoint1;
			this.ControlPoint2 = controlPoint2;
		}
		/// <summary>
		/// Creates a new instance of the <see cref="CubicBezierBuilderEx"/> class.
		/// </summary>
		/// <param name="points">The four points that define the cubic bezier to be constructed. Start point of type <see cref="MapPoint"/> 
		/// is the first in list, controlpoint1 is the second, controlpoint2 is the third, and the end point is the fourth.</param>
		/// <param name="spatialReference">The spatial reference.</param>
		/// <remarks>
		/// If controlPoint1 or controlPoint2 are not defined the cubic bezier will assume a constant curvature from the start point to 
		/// the end point.
		/// </remarks>
		/// <exception cref="ArgumentNullException"> thrown if points is null or any of the 'points' are null or empty</exception>
		/// <exception cref="ArgumentException"> thrown if the number of 'points' is not '4'</exception>
		public CubicBezierBuilderEx(IEnumerable<MapPoint> points, SpatialReference spatialReference = null)
			: base((SpatialReference)null)
		{
			// This overload calls the base with a null spatial reference and assigns the real one
			// last, after all four points have been validated.
			if (points == null)
				throw new ArgumentNullException();
			// Count() may enumerate the sequence, and the loop and ElementAt calls enumerate it
			// again, so a sequence that yields different items on each pass can pass validation
			// yet produce other points.
			if (points.Count() != 4)
				throw new ArgumentException(GeometryResources.CubicBezierWrongNumberOfPoints);

			foreach (MapPoint point in points)
			{
				// Every point, including the start and end, must be non-null and non-empty; the
				// first failure stops construction before any property is set.
				if ((point == null) || (point.IsEmpty))
				{
					throw new ArgumentNullException();
				}
			}
			// Order is fixed: index 0 is the start, 1 and 2 are the control points, and 3 is the
			// end.
			this.StartPoint = points.ElementAt(0);
			this.ControlPoint1 = (Coordinate2D)points.ElementAt(1);
			this.ControlPoint2 = (Coordinate2D)points.ElementAt(2);
			this.EndPoint = points.ElementAt(3);
			// The spatial reference is set after the points, so the argument given here is the one
			// the builder keeps.
			this.SpatialReference = spatialReference;
		}
		/// <summary>
		/// Creates a new instance of the <see cref="CubicBezierBuilderEx"/> class.
		/// </summary>
		/// <param name="coordinates">The four 2D coordinates that define the cubic bezier to be constructed. The start point is the first in list, 
		/// cp1 is the second, cp2 is the third, and the end point is the fourth.</param>
		/// <param name="spatialReference">The spatial reference.</param>
		/// <remarks>
		/// If controlPoint1 or controlPoint2 are not defined the cubic bezier will assume a constant curvature from the start point to 
		/// the end point.
		/// </remarks>
		/// <exception cref="ArgumentNullException"> thrown if points is null or any of the 'points' are null or empty</exception>
		/// <exception cref="ArgumentException"> thrown if the number of 'points' is not '4'</exception>
		public CubicBezierBuilderEx(IEnumerable<Coordinate2D> coordinates, SpatialReference spatialReference = null)
			: base((SpatialReference)null)
		{
			if (coordinates == null)
				throw new ArgumentNullException();
			// Exactly four coordinates are required; for example, three or five coordinates throw
			// ArgumentException with the resource message.
			if (coordinates.Count() != 4)
				throw new ArgumentException(GeometryResources.CubicBezierWrongNumberOfPoints);

			foreach (var coordinate in coordinates)
			{
				if (coordinate.IsEmpty)
				{
					throw new ArgumentNullException();
				}
			}
			// Only the start and end become MapPoints; the control points stay as Coordinate2D
			// values.
			this.StartPoint = coordinates.ElementAt(0).ToMapPoint();
			this.ControlPoint1 = coordinates.ElementAt(1);
			this.ControlPoint2 = coordinates.ElementAt(2);
			this.EndPoint = coordinates.ElementAt(3).ToMapPoint();
			this.SpatialReference = spatialReference;
		}
		/// <summary>
		/// Creates a new instance of the <see cref="CubicBezierSegment"/> class.
		/// </summary>
		/// <param name="cubicBezier"><see cref="CubicBezierSegment"/> that specifies an existing instance of a cubic bezier to be used to create a new cubic bezier instance</param>
		/// <param name="spatialReference">The desired spatial reference.</param>
		public static CubicBezierSegment CreateCubicBezierSegment(CubicBezierSegment cubicBezier, SpatialReference spatialReference = null)
		{
			if (cubicBezier == null)
			{
				throw new System.ArgumentNullException();
			}

			// A null spatialReference keeps the source segment's reference; a non-null one
			// replaces it in the copy.
			SpatialReference sr = spatialReference ?? cubicBezier.SpatialReference;
			return new CubicBezierSegment(cubicBezier.StartPoint, cubicBezier.ControlPoint1, cubicBezier.ControlPoint2, cubicBezier.EndPoint, sr);
		}

		/// <summary>
		/// Creates a new instance of the <see cref="CubicBezierSegment"/> class.
		/// </summary>
		/// <param name="startPoint">The <see cref="MapPoint"/> that specifies the start point of the cubic bezier to be constructed.</param>
		/// <param name="controlPoint1">The <see cref="Coordinate2D"/> that specifies the first control point of the cubic bezier to be constructed.</param>
		/// <param name="controlPoint2">The <see cref="Coordinate2D"/> that specifies the second control point of the cubic bezier to be constructed.</param>
		/// <param name="endPoint">The <see cref="MapPoint"/> that specifies the end point of the cubic bezier to be constructed.</param>
		/// <param name="spatialReference">The desired spatial reference.</param>
		/// <remarks>
		/// If controlPoint1 or controlPoint2 are not defined the cubic bezier will assume a constant curvature from the start point 
		/// (moving along a line heading in the direction towards the end point) to the end point.
		/// </remarks>
		/// <exception cref="ArgumentNullException"> thrown if startPoint, controlPoint1, contolPoint2, or endPoint is null or empty</exception>
		/// <since>1.1.0</since>
		public static CubicBezierSegment CreateCubicBezierSegment(MapPoint startPoint, Coordinate2D controlPoint1, Coordinate2D controlPoint2, MapPoint endPoint, SpatialReference spatialReference = null)
		{
			// Start and end are geometries and use the shared null-or-empty check, while the
			// Coordinate2D control points are tested through IsEmpty.
			ArcGIS.Core.Internal.Utilities.CheckForNullOrEmptyGeometry(startPoint);
			ArcGIS.Core.Internal.Utilities.CheckForNullOrEmptyGeometry(endPoint);

			if (controlPoint1.IsEmpty || controlPoint2.IsEmpty)
			{
				throw new ArgumentNullException();
			}
			return new CubicBezierSegment(startPoint, controlPoint1, controlPoint2, endPoint, spatialReference);
		}
		/// <summary>
		/// Creates a new instance of the <see cref="CubicBezierSegment"/> class.
		/// </summary>
		/// <param name="startPoint">The first point of type <see cref="MapPoint"/> that specifies the start point of the cubic bezier curve to be represented.</param>
		/// <param name="controlPoint1">The point of type <see cref="MapPoint"/> that specifies the first control point of the cubic bezier curve to be represented.</param>
		/// <param name="controlPoint2">The point of type <see cref="MapPoint"/> that specifies the second control point of the cubic bezier curve to be represented.</param>
		/// <param name="endPoint">The point of type <see cref="MapPoint"/> that specifies the end point of the cubic bezier curve to be represented.</param>
		/// <param name="spatialReference">The desired spatial reference.</param>
		/// <remarks>
		/// If controlPoint1 or controlPoint2 are not defined the cubic bezier will assume a constant curvature from the start point to 
		/// the end point.
		/// </remarks>
		/// <exception cref="ArgumentNullException"> thrown if startPoint, controlPoint1, contolPoint2, or endPoint is null or empty</exception>
		/// <since>1.1.0</since>
		public static CubicBezierSegment CreateCubicBezierSegment(MapPoint startPoint, MapPoint controlPoint1, MapPoint controlPoint2, MapPoint endPoint, SpatialReference spatialReference = null)
		{
			// All four points are checked before any conversion, so the first null or empty one
			// throws and nothing is built.
			ArcGIS.Core.Internal.Utilities.CheckForNullOrEmptyGeometry(startPoint);
			ArcGIS.Core.Internal.Utilities.CheckForNullOrEmptyGeometry(controlPoint1);
			ArcGIS.Core.Internal.Utilities.CheckForNullOrEmptyGeometry(controlPoint2);
			ArcGIS.Core.Internal.Utilities.CheckForNullOrEmptyGeometry(endPoint);

			return new CubicBezierSegment(startPoint, (Coordinate2D)controlPoint1, (Coordinate2D)controlPoint2, endPoint, spatialReference);
		}
		/// <summary>
		/// Creates a new instance of the <see cref="CubicBezierSegment"/> class.
		/// </summary>
		/// <param name="startPoint">The 2D Coordinate that specifies the start point of the cubic bezier to be constructed.</param>
		/// <param name="controlPoint1">The 2D Coordinate that specifies the first control point of the cubic bezier to be constructed.</param>
		/// <param name="controlPoint2">The 2D Coordinate that specifies the second control point of the cubic bezier to be constructed.</param>
		/// <param name="endPoint">The 2D Coordinate that specifies the end point of the cubic bezier to be constructed.</param>
		/// <param name="spatialReference">The desired spatial reference.</param>
		/// <remarks>
		/// If controlPoint1 or controlPoint2 are not defined the cubic bezier will assume a constant curvature from the start point to 
		/// the end point.
		/// </remarks>
		/// <exception cref="ArgumentNullException"> thrown if any of the points are null or empty</exception>
		/// <since>1.1.0</since>
    public static CubicBezierSegment CreateCubicBezierSegment(Coordinate2D startPoint, Coordinate2D controlPoint1, Coordinate2D controlPoint2, Coordinate2D endPoint, SpatialReference spatialReference = null)
		{
			// One combined test covers all four coordinates, so the exception does not say which
			// one was empty.
			if (startPoint.IsEmpty || controlPoint1.IsEmpty || controlPoint2.IsEmpty || endPoint.IsEmpty)
			{
				throw new ArgumentNullException();
			}

			return new CubicBezierSegment(startPoint.ToMapPoint(), controlPoint1, controlPoint2, endPoint.ToMapPoint(), spatialReference);
		}
		/// <summary>
		/// Creates a new instance of the <see cref="CubicBezierSegment"/> by a collection of points.
		/// </summary>
		/// <param name="points">The collection of four points that define the cubic bezier to be constructed. Start point of type <see cref="MapPoint"/> 
		/// is the first in list, controlpoint1 is the second, controlpoint2 is the third, and the end point is the fourth.</param>
		/// <param name="spatialReference">The desired spatial reference.</param>
		/// <remarks>
		/// If controlPoint1 or controlPoint2 are not defined the cubic bezier will assume a constant curvature from the start point to 
		/// the end point.
		/// </remarks>
		/// <exception cref="ArgumentNullException"> thrown if points is null</exception>
		/// <exception cref="ArgumentException"> thrown if the number of total 'points' is not '4' or any of the 'points' are null or empty</exception>
		public static CubicBezierSegment CreateCubicBezierSegment(IEnumerable<MapPoint> points, SpatialReference spatialReference = null)
		{
			// This overload reports a null or empty element with ArgumentException, unlike the
			// builder constructor and the coordinate overload, which use ArgumentNullException.
			if (points == null)
				throw new ArgumentNullException();
			if (points.Count() != 4)
				throw new ArgumentException(GeometryResources.CubicBezierWrongNumberOfPoints);

			foreach (MapPoint point in points)
			{
				if ((point == null) || (point.IsEmpty))
					throw new ArgumentException(GeometryResources.RequiredGeometryIsNullOrEmpty);
			}

			// The sequence is enumerated once per ElementAt call; the same ordering rule applies
			// as in the constructors.
			return new CubicBezierSegment(points.ElementAt(0),
								(Coordinate2D)points.ElementAt(1),
								(Coordinate2D)points.ElementAt(2),
								 points.ElementAt(3),
								spatialReference);
		}

		/// <summary>
		/// Creates a new instance of the <see cref="CubicBezierSegment"/> by a collection of 2D coordinates.
		/// </summary>
		/// <param name="coordinates">The four 2D points that define the cubic bezier to be constructed. The start point is the first in list, controlpoint1 is the second, 
		/// controlpoint2 is the third, and the end point is the fourth.</param>
		/// <param name="spatialReference">The desired spatial reference.</param>
		/// <remarks>
		/// If controlPoint1 or controlPoint2 are not defined the cubic bezier will assume a constant curvature from the start point to 
		/// the end point.
		/// </remarks>
		/// <exception cref="ArgumentNullException"> thrown if points is null or any of the 'points' are null or empty</exception>
		/// <exception cref="ArgumentException"> thrown if the number of 'points' is not '4'</exception>
		public static CubicBezierSegment CreateCubicBezierSegment(IEnumerable<Coordinate2D> coordinates, SpatialReference spatialReference = null)
		{
			if (coordinates == null)
				throw new ArgumentNullException();
			if (coordinates.Count() != 4)
				throw new ArgumentException(GeometryResources.CubicBezierWrongNumberOfPoints);

			foreach (var coordinate in coordinates)
			{
				if (coordinate.IsEmpty)
				{
					throw new ArgumentNullException();
				}
			}
			return new CubicBezierSegment(coordinates.ElementAt(0).ToMapPoint(), coordinates.ElementAt(1), coordinates.ElementAt(2), coordinates.ElementAt(3).ToMapPoint(), spatialReference);

		}

		/// <summary>
		/// Returns the geometric definition of the current instance of this builder.
		/// </summary>
		/// <returns>the cubic bezier in the form of a cubic bezier segment</returns>
		/// <since>1.1.0</since>
		public override CubicBezierSegment ToSegment()
		{
			// A new segment is created on each call, so later edits to the builder do not change
			// segments already returned.
			return new CubicBezierSegment(StartPoint, ControlPoint1, ControlPoint2, EndPoint, this.SpatialReference);
		}
		#region Public Methods
		/// <summary>
		/// Queries the control point coordinates of the cubic bezier that are used by this cubic bezier builder.
		/// </summary>
		/// <param name="startPoint">The start point of the cubic bezier represented by this cubic bezier builder</param>
		/// <param name="controlPoint1">The first control point of the cubic bezier represented by this cubic bezier builder</param>
		/// <param name="controlPoint2">The second control point of the cubic bezier represented by this cubic bezier builder</param>
		/// <param name="endPoint">The end point of the cubic bezier represented by this cubic bezier builder</param>
		public void QueryCoords(out MapPoint startPoint, out Coordinate2D controlPoint1, out Coordinate2D controlPoint2, out MapPoint endPoint)
		{
			startPoint = StartPoint;
			controlPoint1 = this.ControlPoint1;
			controlPoint2 = this.ControlPoint2;
			endPoint = EndPoint;
		}

		/// <summary>
		/// Sets the start point, control points and endpoint of the cubic bezier represented by this builder.
		/// </summary>
		/// <param name="startPoint">The start point of the cubic bezier represented by this cubic bezier builder</param>
		/// <param name="controlPoint1">The first control point of the cubic bezier represented by this cubic bezier builder</param>
		/// <param name="controlPoint2">The second control points of the cubic bezier represented by this cubic bezier builder</param>
		/// <param name="endPoint">The end point of the cubic bezier represented by this cubic bezier builder</param>
		/// <exception cref="ArgumentNullException"> thrown when either of the control points is empty</exception>
		public void SetCoords(MapPoint startPoint, Coordinate2D controlPoint1, Coordinate2D controlPoint2, MapPoint endPoint)
		{
			// Only the control points are checked here; the start and end points are handed to the
			// inherited setters unchanged.
			if (controlPoint1.IsEmpty || controlPoint2.IsEmpty)
			{
				throw new ArgumentNullException();
			}
			// The control points are tested before any assignment, so an empty one leaves the
			// builder unchanged. Once the start point is assigned, though, a failure in a later
			// setter leaves the builder partly updated.
			this.StartPoint = startPoint;
			this.ControlPoint1 = controlPoint1;
			this.ControlPoint2 = controlPoint2;
			this.EndPoint = endPoint;
		}
		#endregion
		/// <summary>
		/// Gets or sets the first control point of the curve.
		/// </summary>
		/// <value>A <see cref="Coordinate2D"/> that defines the first control point of the curve.</value>
		/// <since>1.1</since>
		public Coordinate2D ControlPoint1
		{
			get { return this._controlPoint1; }
			set
			{
				// This setter enforces that the stored control point is never empty for every
				// constructor and for SetCoords.
				if (value.IsEmpty)
				{
					throw new ArgumentNullException();
				}
				_controlPoint1 = value;
			}
		}
		/// <summary>
		/// Gets or sets the second control point of the curve.
		/// </summary>
		/// <value>A <see cref="Coordinate2D"/> that defines the second control point of the curve.</value>
		/// <since>1.1</since>
		public Coordinate2D ControlPoint2
		{
			get { return this._controlPoint2; }
			set
			{
				// Same rule as ControlPoint1: an empty value throws and the previous value is
				// kept.
				if (value.IsEmpty)
				{
					throw new ArgumentNullException();
				}
				_controlPoint2 = value;
			}
		}
		/// <summary>
		/// The segment builder type
		/// </summary>
		internal override SegmentBuilderType SegmentBuilderType
		{
			// Always CubicBezier for this sealed builder.
			get { return SegmentBuilderType.CubicBezier; }
		}


	}
}

using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Geometry
{
	/// <summary>
	/// Create Circular Arcs and Elliptic Arcs.
	/// 
	///
	/// <para>Elliptic Arcs by definition are x=a*cos(t) and y=b*sin(t).  t is the parametric angle, 
	/// which for practical purposes is an angle ccw from the +x axis.
	/// </para>
	/// 
	/// <para>The EllipticArcBuilder is used to define an elliptical arc whose properties are defined as follows. The center point is the 
	/// defining center of the arc.  The start angle and central angle are the define the arc extent in terms of ccw angle 
	/// from the +x axis of the ellipse after rotation (+x axis as defined by the given center point); these angles go from the 
	/// center point out to the StartPoint and EndPoint of the arc. The semi-minor and semi-major axes are the properties for size 
	/// and shape of the ellipse; the semi-major axis can be bigger than the semi-minor axis or visa versa.  These axes are 
	/// measured from the center point. The rotation angle is the angle that rotates +x axis of the ellipse (as defined by the 
	/// given center point) ccw from the real +x axis of the map.  For instance the ellipse x=a*cos(t) and y=b*sin(t) would 
	/// actually be defined in the XY-plane by x=a*cos(t+rot)+h and y=b*sin(t+rot)+k where h,k are the x and y coordinates of 
	/// the center point, and rot is the rotation angle.
	/// </para>
	/// 
	/// <para>
	/// Note that the end point is not defined. Use of <c>EllipticArcBuilder.QueryCoords</c> can provide access to the defining 
	/// properties of an existing elliptic arc.  Then use of <c>EllipticArcBuilder.SetCoords</c> can set the properties of an 
	/// elliptical arc.
	/// </para>
	/// 
	/// <para>The minor major ratio can be 1 (or close enough) for a circle, but the class sets the circular bool and sets other of the appropriate properties.  The minor semi-axis can be 0 (actually not very close to 0 to get a line), but the class sets a given endpoint, and sets up the minor semi-axis as 0.  The minor major ratio currently must be between 0 and 1.</para>
	/// </summary>
	public sealed class EllipticArcBuilderEx : SegmentBuilderEx
	{
		#region Fields

		/// <summary>
		/// Center point of arc.
		/// </summary>
		private Coordinate2D _center = Coordinate2D.ConstructEmpty();

		/// <summary>
		/// Tells if the arc represents a circle.
		/// </summary>
		private bool _isCircular;

		/// <summary>
		/// Tells if the arc is the minor arc of a circle.
		/// </summary>
		private bool _isMinor;

		/// <summary>
		/// Angle of the starting point.
		/// </summary>
		private double _startAngle = double.NaN;

		/// <summary>
		/// Angle of the ending point.
		/// </summary>
		private double _endAngle = double.NaN;

		/// <summary>
		/// The angle of the entire arc (   _endAngle - _startAngle   mod   the direction implied by the orientation).
		/// </summary>
		private double _centralAngle = double.NaN;

		/// <summary>
		/// The angle of the ellipse; measures ccw from the real x-axis.
		/// </summary>
		private double _rotationAngle = double.NaN;

		/// <summary>
		/// The semi-major axis of the arc.
		/// </summary>
		private double _semiMajorAxis = double.NaN;

		/// <summary>
		/// The ratio of the semi-minor axis to the semi-major axis of the arc.
		/// </summary>
		private double _minorMajorRatio = double.NaN;

		/// <summary>
		/// Tells if the arc is actually a single point.
		/// </summary>
		private bool _isPoint;

		/// <summary>
		/// Tells if the arc is actually a line segment.
		/// </summary>
		private bool _isLine;

		private bool _isCCW;
		const double c_Fudge = 0.000000000001;
		const double c_RatioEpsilon = 0.000001;
		const double c_ucsTolerance = 3.814697265625001E-06;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a copy of an elliptic arc segment.
		/// 
		/// Parameters:
		/// <param name="SpatialReference">Only used if not null.
		/// The SpatialReference is used to see if the new segment will be the same 
		/// as the source segment (equals but not same reference).  If the spatial reference
		/// is same then the new segment will be given the same spatial reference object from
		/// the source.  However the new segment will be set to the new spatial reference
		/// which in this case will have a different reference, but will have the same proj4
		/// strings.  If the spatial references are not the same then the new segment will
		/// also have a different spatial reference reference.
		/// This behavior keeps the object spatial reference nearly the same (in proj4 terms)
		/// while allowing the new segment si be serialized with the correct spatial
		/// reference.</param>
		/// </summary>
		public EllipticArcBuilderEx(EllipticArcSegment ellipticArc, SpatialReference spatialReference = null) : base((SpatialReference)null)
		{
			SetPropertiesFromEllipticArc(ellipticArc, spatialReference);
		}

		/// <summary>
		/// Given start, end, and interior point, construct a circular or elliptic arc segment with defaults for the undefined properties.  
		/// The interior point is, of course, a third point interior to the arc.
		/// 
		/// Parameters:
		/// <param name="startPt">
		/// The start point.  Cannot be null or empty.
		/// </param>
		/// <param name="endPt">
		/// The end point.  Cannot be null or empty.
		/// </param>
		/// <param name="interiorPt">
		/// Any 2d point interior to the arc.
		/// </param>
		/// <param name="spatialReference">Only used if not null.
		/// The SpatialReference is used to see if the new segment will be the same
		/// as the source segment (equals but not same reference).  If the spatial reference
		/// is same then the new segment will be given the same spatial reference object from
		/// the source.  However the new segment will be set to the new spatial reference
		/// which in this case will have a different reference, but will have the same proj4
		/// strings.  If the spatial references are not the same then the new segment will
		/// also have a different spatial reference reference.
		/// This behavior keeps the object spatial reference nearly the same (in proj4 terms)
		/// while allowing the new segment si be serialized with the correct spatial
		/// reference.</param>
		/// </summary>
		public EllipticArcBuilderEx(MapPoint startPt, MapPoint endPt, Coordinate2D interiorPt, SpatialReference spatialReference = null)
			 : base(startPt, endPt, spatialReference)
		{
			if (interiorPt.IsEmpty)
			{
				throw new ArgumentException(GeometryResources.EmptyCoordinate);
			}

			// Three-point arcs are always circular, so the rotation is fixed at 0 before the
			// center is solved.
			_isCircular = true;
			_rotationAngle = 0;
			
			// A true result means start and end coincide and a full circle was already built.
			// Angles and orientation are then complete, so nothing more is set here.
			if (!SetCenterRadiusFromInteriorPoint(interiorPt))
			{
				// Collinear points became a line arc with fixed zero angles. Re-deriving angles
				// from a center on the chord would overwrite them.
				if (_isLine)
				{
					return;
				}

				// The orientation is taken from the side the interior point falls on relative to
				// start and end. This is a sign test of the cross product, not an angle.
				_isCCW = PointIsOnRightSide((Coordinate2D)_startPoint, interiorPt, (Coordinate2D)_endPoint);
				SetCircularArcAngles();
			}
		}

		/// <summary>
		/// Given start, end, and center point and the orientation (counterclockwise or clockwise),
		/// and radius, construct a circular or elliptic arc segment with defaults for the undefined properties.  
		/// 
		/// Parameters:
		/// <param name="startPt">
		/// The start point.  Cannot be null or empty.
		/// </param>
		/// <param name="endPt">
		/// The end point.  Cannot be null or empty.
		/// </param>
		/// <param name="centerPt">
		/// Any 2d coordinate for the center.
		/// </param>
		/// <param name="orientation">
		/// The orientation.  See <c cref="ArcOrientation">ArcOrientation</c> values.
		/// </param>
		/// <param name="spatialReference">Only used if not null.
		/// The SpatialReference is used to see if the new segment will be the same 
		/// as the source segment (equals but not same reference).  If the spatial reference
		/// is same then the new segment will be given the same spatial reference object from
		/// the source.  However the new segment will be set to the new spatial reference
		/// which in this case will have a different reference, but will have the same proj4
		/// strings.  If the spatial references are not the same then the new segment will
		/// also have a different spatial reference reference.
		/// This behavior keeps the object spatial reference nearly the same (in proj4 terms)
		/// while allowing the new segment si be serialized with the correct spatial
		/// reference.</param>
		/// </summary>
		public EllipticArcBuilderEx(MapPoint startPt, MapPoint endPt, Coordinate2D centerPt, ArcOrientation orientation, SpatialReference spatialReference = null)
			 : base(startPt, endPt, spatialReference)
		{
			if (centerPt.IsEmpty)
			{
				throw new ArgumentException(GeometryResources.EmptyCoordinate);
			}

			_isCircular = true;
			_rotationAngle = 0;
			_isCCW = orientation == ArcOrientation.ArcCounterClockwise;
			_center = centerPt;
			this.SpatialReference = spatialReference;
			Coordinate2D start = startPt.Coordinate2D;
			Coordinate2D end = endPt.Coordinate2D;
			// The center coinciding with an end point gives no radius direction, so the arc
			// degenerates to a point or a line.
			if ((start == centerPt) || (end == centerPt))
			{
				if (start == end)
				{
					// when the start and end and center are all the same.
					ConstructOnePointCircle(centerPt, _isCCW);
					return;
				}

				// when the start or end are the same as the center and the other is not the same, 
				// then make a line arc - a degenerate arc.
				ConstructLineArc();
				return;
			}

			if (start != end)
			{
				// A center collinear with the start and the end is moved to the midpoint of the chord.
				if (EllipticArcBuilderEx.PointsAreCollinear(start, end, centerPt))
				{
					_center = Coordinate2D.Midpoint(start, end);
				}
			}

			// UpdateAngles runs first because the radius is computed from the final center, and
			// the angle normalization may reset the orientation.
			UpdateAngles();
			UpdateRadius();
		}

		/// <summary>
		/// Given start, chord distance, bearing, and radius and the orientation (counterclockwise or clockwise),
		/// and whether to give back the minor arc or the major arc, then construct an circular or elliptic arc segment with defaults for the undefined properties.  
		/// 
		/// Parameters:
		/// <param name="startPt">
		/// The start point.  Cannot be null or empty.
		/// </param>
		/// <param name="chordLength">
		/// The straight distance from start to endpoint.
		/// </param>
		/// <param name="chordBearing">
		/// The bearing angle of the straight line distance from start to endpoint.  In radians, ccw from +x axis.
		/// </param>
		/// <param name="radius">
		/// Any integer greater than 0.  Radius of the circle containing the arc.
		/// </param>
		/// <param name="orientation">
		/// The orientation.  See <c cref="ArcOrientation">ArcOrientation</c> values.
		/// </param>
		/// <param name="minorOrMajor">
		/// Gives the non-spatial side of the drawn arc to be computed.  See <c cref="MinorOrMajor">MinorOrMajor</c> values.
		/// </param>
		/// <param name="spatialReference">Only used if not null.
		/// The SpatialReference is used to see if the new segment will be the same
		/// as the source segment (equals but not same reference).  If the spatial reference
		/// is same then the new segment will be given the same spatial reference object from
		/// the source.  However the new segment will be set to the new spatial reference
		/// which in this case will have a different reference, but will have the same proj4
		/// strings.  If the spatial references are not the same then the new segment will
		/// also have a different spatial reference reference.
		/// This behavior keeps the object spatial reference nearly the same (in proj4 terms)
		/// while allowing the new segment si be serialized with the correct spatial
		/// reference.</param>
		/// </summary>
		public EllipticArcBuilderEx(MapPoint startPt, double chordLength, double chordBearing, double radius, ArcOrientation orientation, MinorOrMajor minorOrMajor, SpatialReference spatialReference = null)
			: base((SpatialReference)null)
		{
			Internal.Utilities.CheckForNullOrEmptyGeometry(startPt);

			if (Double.IsNaN(chordLength) || Double.IsNaN(chordBearing) || Double.IsNaN(radius))
			{
				throw new ArgumentException(GeometryResources.DoubleArgumentIsNaN);
			}

			chordLength = Math.Abs(chordLength);
			radius = Math.Abs(radius);
			// A chord longer than the diameter has no circle through both ends. A zero chord gives
			// no bearing for the end point.
			if ((chordLength == 0) || (chordLength > (2 * radius)))
			{
				// Chord length cannot be zero and endpoints cannot be more than diameter apart.
				throw new ArgumentException(GeometryResources.InvalidChordLength);
			}

			// set up a few default properties
			_isCircular = true;
			_rotationAngle = 0;
			_isCCW = orientation == ArcOrientation.ArcCounterClockwise;
			this.SpatialReference = spatialReference;

			// Determine and set the end point 
			_startPoint = startPt;
			double x, y;
			double remainder = Math.Abs(chordBearing);
			// Bearings that are exact multiples of pi are placed without cos/sin, so the end point
			// lies exactly on the start's y. Because the absolute value is taken, -pi also lands
			// on the -x side.
			if (remainder % Math.PI == 0)   // when chord bearing is 0, pi, then...
			{
				y = startPt.Y;
				if (remainder % (2 * Math.PI) == 0)   // when chord bearing is 0, 2pi
				{
					x = startPt.X + chordLength;
				}
				else // when chord bearing is pi
				{
					x = startPt.X - chordLength;
				}
			}
			else // normal conditions of cosine and sine
			{
				x = (chordLength * Math.Cos(chordBearing)) + startPt.X;
				y = (chordLength * Math.Sin(chordBearing)) + startPt.Y;
			}

			_endPoint = new MapPoint(new Internal.Geometry.Coordinate(x, y), null);

			// That radius is a max/min for the arc - so gives it a size and shape really.
			_semiMajorAxis = radius;
			_minorMajorRatio = 1; // circles

			// the center now has to be in a perpendicular through to the chord from the non-existent midpoint of the chord
			Coordinate2D[] ptsAtRadOnPerpBis = GetPointsAtRadiusOnPerpBisector();   // these pts will be equidistant from start and end - 1 or 2 of them return.
			// Both candidate centers lie on the perpendicular bisector at the radius from the end
			// points. The first is tried, and the second is kept only if the first gives the wrong
			// orientation or the wrong minor/major.
			if (ptsAtRadOnPerpBis.Length > 0)
			{
				_center = ptsAtRadOnPerpBis[0];  // we get the first one, fix up the angles, then check to see if is the right one.

				// UpdateAngles may change _isCCW through normalization. That is why the check
				// below compares against the requested orientation rather than the field as set
				// above.
				UpdateAngles();
				if ((_isCCW != (orientation == ArcOrientation.ArcCounterClockwise)) || (_isMinor != (minorOrMajor == MinorOrMajor.Minor)))
				{
					if (ptsAtRadOnPerpBis.Length > 1)
					{
						// otherwise take the other point.
						_center = ptsAtRadOnPerpBis[1];
						UpdateAngles();
					}
				}
			}
		}

		/// <summary>
		/// Given start, chord distance, bearing, and arc length and the orientation (counterclockwise or clockwise),
		/// then construct an circular or elliptic arc segment with defaults for the undefined properties.  
		/// 
		/// Parameters:
		/// <param name="startPt">
		/// The start point.  Cannot be null or empty.
		/// </param>
		/// <param name="chordLength">
		/// The straight distance from start to endpoint.
		/// </param>
		/// <param name="chordBearing">
		/// The bearing angle of the straight line distance from start to endpoint.  In radians, ccw from +x axis.
		/// </param>
		/// <param name="arcLength">
		/// The arc length of the circular arc.
		/// </param>
		/// <param name="orientation">
		/// The orientation.  See <c cref="ArcOrientation">ArcOrientation</c> values.
		/// </param>
		/// <param name="spatialReference">Only used if not null.
		/// The SpatialReference is used to see if the new segment will be the same
		/// as the source segment (equals but not same reference).  If the spatial reference
		/// is same then the new segment will be given the same spatial reference object from
		/// the source.  However the new segment will be set to the new spatial reference
		/// which in this case will have a different reference, but will have the same proj4
		/// strings.  If the spatial references are not the same then the new segment will
		/// also have a different spatial reference reference.
		/// This behavior keeps the object spatial reference nearly the same (in proj4 terms)
		/// while allowing the new segment si be serialized with the correct spatial
		/// reference.</param>
		/// </summary>
		public EllipticArcBuilderEx(MapPoint startPt, double chordLength, double chordBearing, double arcLength, ArcOrientation orientation, SpatialReference spatialReference = null)
			: base((SpatialReference)null)
		{
			Internal.Utilities.CheckForNullOrEmptyGeometry(startPt);

			if (Double.IsNaN(chordLength) || Double.IsNaN(chordBearing) || Double.IsNaN(arcLength))
			{
				throw new ArgumentException(GeometryResources.DoubleArgumentIsNaN);
			}

			arcLength = Math.Abs(arcLength);
			if (arcLength == 0)
			{
				throw new ArgumentException(GeometryResources.ArcLengthEqualsZero);
			}

			chordLength = Math.Abs(chordLength);
			// The chord cannot exceed the arc it spans, and a zero chord gives no bearing.
			// ConstructBearingChordArc also rejects chord == arc, because that would be a straight
			// line.
			if ((chordLength > arcLength) || (chordLength == 0))
			{
				// Chord length cannot be zero and endpoints cannot be more than arclength apart.
				throw new ArgumentException(GeometryResources.InvalidChordLength);
			}

			// set up a few default properties
			_isCircular = true;
			_rotationAngle = 0;
			_minorMajorRatio = 1;
			this.SpatialReference = spatialReference;

			// Set up circular arc
			ConstructBearingChordArc(startPt, chordLength, chordBearing, arcLength, orientation == ArcOrientation.ArcCounterClockwise);

			UpdateAngles();
		}

		/// <summary>
		/// Creates an Elliptic Arc by definition as a circle from a center, radius and angle.
		/// 
		/// Parameters:
		/// <param name="startAngle">
		/// The angle from the center to the start of the arc.  The angle is given in radians counter 
		/// clockwise from the +x axis.
		/// </param>
		/// <param name="centralAngle">
		/// The central angle is swept out from the start angle, going from the start to the end in the given orientation.  Restricted to 2pi 
		/// (positive or negative, and coincidentally zero).
		/// </param>
		/// <param name="centerPt">
		/// The center point.  Cannot be null or empty.
		/// </param>
		/// <param name="radius">
		/// Any double greater than or equal to 0.  
		/// </param>
		/// <param name="spatialReference">Only used if not null.
		/// The SpatialReference is used to see if the new segment will be the same
		/// as the source segment (equals but not same reference).  If the spatial reference
		/// is same then the new segment will be given the same spatial reference object from
		/// the source.  However the new segment will be set to the new spatial reference
		/// which in this case will have a different reference, but will have the same proj4
		/// strings.  If the spatial references are not the same then the new segment will
		/// also have a different spatial reference reference.
		/// This behavior keeps the object spatial reference nearly the same (in proj4 terms)
		/// while allowing the new segment si be serialized with the correct spatial
		/// reference.</param>
		/// </summary>
		public EllipticArcBuilderEx(double startAngle, double centralAngle, Coordinate2D centerPt, double radius, SpatialReference spatialReference = null)
			  : base((SpatialReference)null)
		{
			if (double.IsNaN(startAngle) || double.IsNaN(centralAngle))
			{
				throw new ArgumentException(GeometryResources.DoubleArgumentIsNaN);
			}
			if (centerPt.IsEmpty)
			{
				throw new ArgumentException(GeometryResources.EmptyCoordinate);
			}

			this.SpatialReference = spatialReference;
			PutCircularArcCoordsByAngle(centerPt, startAngle, centralAngle, radius, true);
		}

		/// <summary>
		/// Creates a Circular Arc by definition to be the arc between 2 points using a radius.  There will be 2 
		/// possible arcs and a third point determines which one.
		/// 
		/// Parameters:
		/// <param name="segment1">
		/// A line segment or circular arc segment.
		/// </param>
		/// <param name="segment2">
		/// A line segment or circular arc segment.
		/// </param>
		/// <param name="radius">
		/// Any double greater than 0.  Used as the radius of the fillet.
		/// </param>
		/// <param name="hintPoint">
		/// A point interior to the side of the chosen arc.
		/// </param>
		/// <param name="spatialReference">Only used if not null.
		/// The SpatialReference is used to see if the new segment will be the same 
		/// as the source segment (equals but not same reference).  If the spatial reference
		/// is same then the new segment will be given the same spatial reference object from
		/// the source.  However the new segment will be set to the new spatial reference
		/// which in this case will have a different reference, but will have the same proj4
		/// strings.  If the spatial references are not the same then the new segment will
		/// also have a different spatial reference reference.
		/// This behavior keeps the object spatial reference nearly the same (in proj4 terms)
		/// while allowing the new segment si be serialized with the correct spatial
		/// reference.</param>
		/// </summary>
		public EllipticArcBuilderEx(Segment segment1, Segment segment2, double radius, Coordinate2D hintPoint, SpatialReference spatialReference = null)
			: base((SpatialReference)null)
		{
			EllipticArcSegment circularArc = ConstructFilletCircularArc(segment1, segment2, radius, hintPoint);
			SetPropertiesFromEllipticArc(circularArc, spatialReference);
		}

		/// <summary>
		/// Creates a Circle as a Circular Arc by definition.
		/// 
		/// Parameters:
		/// <param name="centerPt">
		/// Any center 2d coordinate; cannot be empty.
		/// </param>
		/// <param name="radius">
		/// This can be 0, but not smaller.
		/// </param>
		/// <param name="orientation">
		/// The orientation ccw or cw.
		/// </param>
		/// <param name="spatialReference">Only used if not null.
		/// The SpatialReference is used to see if the new segment will be the same
		/// as the source segment (equals but not same reference).  If the spatial reference
		/// is same then the new segment will be given the same spatial reference object from
		/// the source.  However the new segment will be set to the new spatial reference
		/// which in this case will have a different reference, but will have the same proj4
		/// strings.  If the spatial references are not the same then the new segment will
		/// also have a different spatial reference reference.
		/// This behavior keeps the object spatial reference nearly the same (in proj4 terms)
		/// while allowing the new segment si be serialized with the correct spatial
		/// reference.</param>
		/// </summary>
		public EllipticArcBuilderEx(Coordinate2D centerPt, double radius, ArcOrientation orientation, SpatialReference spatialReference = null)
			: base((SpatialReference)null)
		{
			const double startAngle = Math.PI / 2;
			this.ConstructCircle(centerPt, radius, startAngle, orientation, true);
			this.SpatialReference = spatialReference;
		}

		/// <summary>
		/// Creates an Ellipse as an Elliptic Arc by definition.
		/// 
		/// Parameters:
		/// <param name="centerPt">
		/// Any center 2d coordinate; cannot be empty.
		/// </param>
		/// <param name="rotationAngle">
		/// The rotation angle.  If the ratio is 1, then this is ignored and set to 0.
		/// </param>
		/// <param name="semiMajorAxis">
		/// Any double greater than or equal to 0.  
		/// </param>
		/// <param name="minorMajorRatio">
		/// 0 gives a line, 1 gives a circle, any number in between gives an ellipse.
		/// </param>
		/// <param name="orientation">
		/// The orientation ccw or cw.
		/// </param>
		/// <param name="spatialReference">Only used if not null.
		/// The SpatialReference is used to see if the new segment will be the same 
		/// as the source segment (equals but not same reference).  If the spatial reference
		/// is same then the new segment will be given the same spatial reference object from
		/// the source.  However the new segment will be set to the new spatial reference
		/// which in this case will have a different reference, but will have the same proj4
		/// strings.  If the spatial references are not the same then the new segment will
		/// also have a different spatial reference reference.
		/// This behavior keeps the object spatial reference nearly the same (in proj4 terms)
		/// while allowing the new segment si be serialized with the correct spatial
		/// reference.</param>
		/// </summary>
		public EllipticArcBuilderEx(Coordinate2D centerPt, double rotationAngle, double semiMajorAxis, double minorMajorRatio, ArcOrientation orientation, SpatialReference spatialReference = null)
			  : base((SpatialReference)null)
		{
			if (double.IsNaN(rotationAngle) || double.IsNaN(semiMajorAxis) || double.IsNaN(minorMajorRatio))
			{
				throw new ArgumentException(GeometryResources.DoubleArgumentIsNaN);
			}
			if (centerPt.IsEmpty)
			{
				throw new ArgumentException(GeometryResources.EmptyCoordinate);
			}
			if (Math.Abs(minorMajorRatio) > 1)
			{
				throw new ArgumentException(GeometryResources.InvalidAxes);
			}

			_isCCW = orientation == ArcOrientation.ArcCounterClockwise;
			_isCircular = false;
			this.SpatialReference = spatialReference;
			PutEllipticArcCoordsByAngle(centerPt, System.Math.PI / 2, _isCCW ? (2 * Math.PI) : -(2 * Math.PI), rotationAngle, semiMajorAxis, minorMajorRatio);
		}

		/// <summary>
		/// Creates an Elliptic Arc by definition as an Ellipse with angular extent.
		/// 
		/// Parameters:
		/// <param name="centerPt">
		/// The center point.  Cannot be empty.
		/// </param>
		/// <param name="startAngle">
		/// The starting angle of the arc.  This is defined as the angle from the +x axis of the ellipse.
		/// i.e. being the angle along the x-axis of the ellipse, rotating ccw from the +x axis of the ellipse (defined by the rotation angle).
		/// </param>
		/// <param name="centralAngle">
		/// The angular extent of the ellipse from the starting angle going in a given orientation.  Restricted to 2pi 
		/// (positive or negative, and coincidentally zero).
		/// </param>
		/// <param name="rotationAngle">
		/// The rotation angle of the ellipse.
		/// </param>
		/// <param name="semiMajorAxis">
		/// The semi-major axis of the ellipse.
		/// </param>
		/// <param name="minorMajorRatio">
		/// The minor major ratio of the ellipse.  0 gives a line, 1 gives a circle, any number in between gives an ellipse.
		/// </param>
		/// <param name="spatialReference">Only used if not null.
		/// The SpatialReference is used to see if the new segment will be the same 
		/// as the source segment (equals but not same reference).  If the spatial reference
		/// is same then the new segment will be given the same spatial reference object from
		/// the source.  However the new segment will be set to the new spatial reference
		/// which in this case will have a different reference, but will have the same proj4
		/// strings.  If the spatial references are not the same then the new segment will
		/// also have a different spatial reference reference.
		/// This behavior keeps the object spatial reference nearly the same (in proj4 terms)
		/// while allowing the new segment si be serialized with the correct spatial
		/// reference.</param>
		/// </summary>
		public EllipticArcBuilderEx(Coordinate2D centerPt, double startAngle, double centralAngle, double rotationAngle, double semiMajorAxis, double minorMajorRatio, SpatialReference spatialReference = null)
			: base((SpatialReference)null)
		{
			if (double.IsNaN(startAngle) || double.IsNaN(centralAngle) || double.IsNaN(rotationAngle) || double.IsNaN(semiMajorAxis) || double.IsNaN(minorMajorRatio))
			{
				throw new ArgumentException(GeometryResources.DoubleArgumentIsNaN);
			}
			if (centerPt.IsEmpty)
			{
				throw new ArgumentException(GeometryResources.EmptyCoordinate);
			}
			if (Math.Abs(minorMajorRatio) > 1)
			{
				throw new ArgumentException(GeometryResources.InvalidAxes);
			}
			_isCircular = false;
			this.SpatialReference = spatialReference;
			PutEllipticArcCoordsByAngle(centerPt, startAngle, centralAngle, rotationAngle, semiMajorAxis, minorMajorRatio);

		}

		/// <summary>
		/// Creates a Circular Arc by definition from a given arc length and radius exactly tangent to a given LineSegment.
		/// 
		/// Parameters:
		/// <param name="tangentSegment">
		/// A line segment.
		/// </param>
		/// <param name="atStart">
		/// Whether or not the starting point is at the tangent point.
		/// If this is true, then we include the start point as an endpoint of the arc.
		/// If this is false, then we include the end point as an endpoint of the arc.
		/// </param>
		/// <param name="orientation">
		/// The orientation.  See <c cref="ArcOrientation">ArcOrientation</c> values.
		/// </param>
		/// <param name="radius">
		/// Any number greater than 0 (and not NaN).  Used to give a circular turn from tangent to a given radius and extent.
		/// </param>
		/// <param name="arcLength">
		/// Any number greater than 0 (and not NaN).  Used to give a circular turn from tangent to a given radius and extent.
		/// </param>
		/// <param name="spatialReference">Only used if not null.
		/// The SpatialReference is used to see if the new segment will be the same 
		/// as the source segment (equals but not same reference).  If the spatial reference
		/// is same then the new segment will be given the same spatial reference object from
		/// the source.  However the new segment will be set to the new spatial reference
		/// which in this case will have a different reference, but will have the same proj4
		/// strings.  If the spatial references are not the same then the new segment will
		/// also have a different spatial reference reference.
		/// This behavior keeps the object spatial reference nearly the same (in proj4 terms)
		/// while allowing the new segment si be serialized with the correct spatial
		/// reference.</param>
		/// </summary>
		public EllipticArcBuilderEx(Segment tangentSegment, bool atStart, ArcOrientation orientation, double radius, double arcLength, SpatialReference spatialReference = null)
			: base((SpatialReference)null)
		{
			if (tangentSegment == null)
			{
				throw new ArgumentNullException(GeometryResources.RequiredSegmentIsNull);
			}
			if (double.IsNaN(radius) || double.IsNaN(arcLength))
			{
				throw new ArgumentException(GeometryResources.DoubleArgumentIsNaN);
			}
			// Zero is rejected before the absolute values are taken, so a negative radius or arc
			// length is accepted and used as its magnitude.
			if ((radius == 0) || (arcLength == 0))
			{
				throw new ArgumentException(GeometryResources.InvalidDistance);
			}
			radius = Math.Abs(radius);
			arcLength = Math.Abs(arcLength);
			_isCCW = orientation == ArcOrientation.ArcCounterClockwise;
			_isCircular = true;
			_rotationAngle = 0;
			this.SpatialReference = spatialReference;

			// get a properly moved perpendicular from a tangent point
			LineSegment moved;
			// Each tangent helper returns a short line from the tangent point, either along the
			// tangent or off to one side. The signed length selects the side of the curve that
			// will hold the center.
			if (ArcGIS.Core.Internal.Utilities.IsLineSegment(tangentSegment))
			{
				moved = GetTangentToLineSegment((LineSegment)tangentSegment, atStart, _isCCW ? -radius : radius);
			}
			else if (ArcGIS.Core.Internal.Utilities.IsCubicBezier(tangentSegment))
			{
				moved = GetTangentToCubicBezierSegment((CubicBezierSegment)tangentSegment, atStart, orientation, radius);
			}
			else
			{
				EllipticArcSegment arc = tangentSegment as EllipticArcSegment;
				if (arc.IsCircular)
				{
					moved = GetTangentToCircularArcSegment(arc, atStart, _isCCW ? -radius : radius);
				}
				else
				{
					moved = GetTangentToEllipticArcSegment(arc, atStart, _isCCW ? -radius : radius);
				}
			}

			_startPoint = moved.StartCoordinate.ToMapPoint();
			_center = moved.EndCoordinate;
			// The vector from the tangent point is turned a quarter turn about that point, so the
			// center lands at the radius, perpendicular to the tangent.
			_center.Move(-_startPoint.X, -_startPoint.Y);
			_center = _center.GetPerpendicular(true);
			_center.Move(_startPoint.X, _startPoint.Y);
			// The central angle is arc/radius. For example, arc 15.708 on radius 10 gives pi/2.
			_centralAngle = arcLength / radius;
			// The arc is first built going away from the tangent point. When the tangent point is
			// the segment's start, the direction is inverted here, and ReverseOrientation below
			// swaps the ends back so the arc meets the segment there.
			_isCCW = !(_isCCW == atStart);
			if (!_isCCW)
			{
				_centralAngle = -_centralAngle;
			}
			_startAngle = Math.Atan2(_startPoint.Y - _center.Y, _startPoint.X - _center.X);
			_isMinor = GetIsMinor();
			_semiMajorAxis = radius;
			_minorMajorRatio = 1;
			_endAngle = _startAngle + _centralAngle;
			double ex = _center.X + (radius * Math.Cos(_endAngle));
			double ey = _center.Y + (radius * Math.Sin(_endAngle));
			_endPoint = MapPointBuilderEx.CreateMapPoint(ex, ey);

			if (atStart)
			{
				ReverseOrientation();
			}
			else
			{
				NormalizeAngles();
			}
		}

		/// <summary>
		/// Creates a Circular Arc Tangent ArcLengthRadius by definition from a given arc length and chord length exactly tangent to a given LineSegment.
		///
		/// Parameters:
		/// <param name="tangentSegment">
		/// A line segment.
		/// </param>
		/// <param name="atStart">
		/// Whether or not the starting point is at the tangent point.
		/// If this is true, then we include the start point as an endpoint of the arc.
		/// If this is false, then we include the end point as an endpoint of the arc.
		/// </param>
		/// <param name="orientation">
		/// The orientation.  See <c cref="ArcOrientation">ArcOrientation</c> values.
		/// </param>
		/// <param name="chordLength">
		/// The straight distance from start to endpoint.
		/// </param>
		/// <param name="arcLength">
		/// Any number greater than 0 (and not NaN).  Used to give a circular turn from tangent along the arc.
		/// </param>
		/// <param name="spatialReference">Only used if not null.
		/// The SpatialReference is used to see if the new segment will be the same 
		/// as the source segment (equals but not same reference).  If the spatial reference
		/// is same then the new segment will be given the same spatial reference object from
		/// the source.  However the new segment will be set to the new spatial reference
		/// which in this case will have a different reference, but will have the same proj4
		/// strings.  If the spatial references are not the same then the new segment will
		/// also have a different spatial reference reference.
		/// This behavior keeps the object spatial reference nearly the same (in proj4 terms)
		/// while allowing the new segment si be serialized with the correct spatial
		/// reference.</param>
		/// </summary>
		public EllipticArcBuilderEx(Segment tangentSegment, ArcOrientation orientation, bool atStart, double chordLength, double arcLength, SpatialReference spatialReference = null)
			: this(tangentSegment, atStart, orientation, GetRadiusFromArcAndChord(arcLength, chordLength), arcLength, spatialReference)
		{ }

		/// <summary>
		/// Creates an elliptic arc by definition based on a start and end point, the semi-major and semi-minor axes, the rotation, the minorness, and the orientation.
		/// Any combination of these is valid together.
		/// 
		/// Parameters:
		/// <param name="startPt">
		/// The start point for the arc. Cannot be null or empty.
		/// </param>
		/// <param name="endPt">
		/// The end point for the arc.  Cannot be null or empty.  This cannot be the antipodal point for the start point if the arc being constructed is an ellipse.
		/// </param>
		/// <param name="semiMajorAxis">
		/// The semi-major axis of the elliptic arc.
		/// </param>
		/// <param name="minorMajorRatio">
		/// The ratio of the semi-minor axis to the semi-major axis.
		/// </param>
		/// <param name="rotationAngle">
		/// The angle of the ellipse.  This angle measures ccw from real +x axis.
		/// </param>
		/// <param name="minorOrMajor">
		/// Tells if the arc is minor (less than pi) or major (greater than pi).  0 crossing does not matter.
		/// </param>
		/// <param name="orientation">
		/// The orientation ccw or cw.
		/// </param>
		/// <param name="spatialReference">Only used if not null.
		/// The SpatialReference is used to see if the new segment will be the same 
		/// as the source segment (equals but not same reference).  If the spatial reference
		/// is same then the new segment will be given the same spatial reference object from
		/// the source.  However the new segment will be set to the new spatial reference
		/// which in this case will have a different reference, but will have the same proj4
		/// strings.  If the spatial references are not the same then the new segment will
		/// also have a different spatial reference reference.
		/// This behavior keeps the object spatial reference nearly the same (in proj4 terms)
		/// while allowing the new segment si be serialized with the correct spatial
		/// reference.</param>
		/// </summary>
		public EllipticArcBuilderEx(MapPoint startPt, MapPoint endPt, double semiMajorAxis, double minorMajorRatio, double rotationAngle, MinorOrMajor minorOrMajor, ArcOrientation orientation, SpatialReference spatialReference = null)
			: base(startPt, endPt, spatialReference)
		{
			if (Double.IsNaN(semiMajorAxis) || Double.IsNaN(minorMajorRatio) || Double.IsNaN(rotationAngle))
			{
				throw new ArgumentException(GeometryResources.DoubleArgumentIsNaN);
			}
			minorMajorRatio = Math.Abs(minorMajorRatio);
			if (minorMajorRatio > 1)
			{
				throw new ArgumentException(GeometryResources.InvalidAxes);
			}

			_semiMajorAxis = Math.Abs(semiMajorAxis);
			_minorMajorRatio = minorMajorRatio;
			_isCircular = (minorMajorRatio == 1);
			_rotationAngle = (_isCircular ? 0 : rotationAngle);
			NormalizeRotationAngle();
			_isMinor = minorOrMajor == MinorOrMajor.Minor;
			_isCCW = orientation == ArcOrientation.ArcCounterClockwise;
			this.SpatialReference = spatialReference;
			_center = GetEllipticArcCenterFromEndPoints(_startPoint.Coordinate2D, _endPoint.Coordinate2D);
			UpdateAngles();
		}
		#endregion

		#region Public Static Methods

		/// <summary>
		/// Returns a new segment that is a copy of an elliptic arc segment.
		/// Useful for converting a <c cref="Core.Geometry.Segment.SegmentType.CircularArc">Circular Arc</c> to an <c cref="Core.Geometry.Segment.SegmentType.EllipticArc">ElipticArc</c>.
		/// 
		/// Parameters:
		/// <param name="ellipticArc">
		/// The elliptic arc to copy from.
		/// </param>
		/// <param name="SpatialReference">Only used if not null.
		/// The SpatialReference is used to see if the new segment will be the same 
		/// as the source segment (equals but not same reference).  If the spatial reference
		/// is same then the new segment will be given the same spatial reference object from
		/// the source.  However the new segment will be set to the new spatial reference
		/// which in this case will have a different reference, but will have the same proj4
		/// strings.  If the spatial references are not the same then the new segment will
		/// also have a different spatial reference reference.
		/// This behavior keeps the object spatial reference nearly the same (in proj4 terms)
		/// while allowing the new segment si be serialized with the correct spatial
		/// reference.</param>
		/// </summary>
		public static EllipticArcSegment CreateEllipticArcSegment(EllipticArcSegment ellipticArc, SpatialReference spatialReference = null)
		{
			if (ellipticArc == null)
			{
				throw new ArgumentNullException();
			}

			// A null spatial reference falls back to the source arc's spatial reference.
			var sr = spatialReference ?? ellipticArc.SpatialReference;
			int len = ellipticArc.ShapeBuffer.Length;
			// The shape buffer is copied so that the new segment owns its bytes and does not share
			// an array with the source.
			byte[] buffer = new byte[len];
			Buffer.BlockCopy(ellipticArc.ShapeBuffer, 0, buffer, 0, len);
			return new EllipticArcSegment(ellipticArc.StartPoint, ellipticArc.EndPoint, sr, buffer, ellipticArc.IsCircular);
		}

		/// <summary>
		/// Given start, end, and interior point, construct a circular arc segment with defaults for the undefined properties.  
		/// The interior point is, of course, a third point interior to the arc.
		/// 
		/// Parameters:
		/// <param name="startPt">
		/// The start point.  Cannot be null or empty.
		/// </param>
		/// <param name="endPt">
		/// The end point.  Cannot be null or empty.
		/// </param>
		/// <param name="interiorPt">
		/// Any 2d point interior to the arc.
		/// </param>
		/// <param name="spatialReference">Only used if not null.
		/// The SpatialReference is used to see if the new segment will be the same
		/// as the source segment (equals but not same reference).  If the spatial reference
		/// is same then the new segment will be given the same spatial reference object from
		/// the source.  However the new segment will be set to the new spatial reference
		/// which in this case will have a different reference, but will have the same proj4
		/// strings.  If the spatial references are not the same then the new segment will
		/// also have a different spatial reference reference.
		/// This behavior keeps the object spatial reference nearly the same (in proj4 terms)
		/// while allowing the new segment si be serialized with the correct spatial
		/// reference.</param>
		/// </summary>
		public static EllipticArcSegment CreateCircularArc(MapPoint startPt, MapPoint endPt, Coordinate2D interiorPt, SpatialReference spatialReference = null)
		{
			return new EllipticArcBuilderEx(startPt, endPt, interiorPt, spatialReference).ToSegment();
		}

		/// <summary>
		/// Given start, end, and center point and the orientation (counterclockwise or clockwise),
		/// then construct an circular arc segment with defaults for the undefined properties.  
		/// 
		/// Parameters:
		/// <param name="startPt">
		/// The start point.  Cannot be null or empty.
		/// </param>
		/// <param name="endPt">
		/// The end point.  Cannot be null or empty.
		/// </param>
		/// <param name="centerPt">
		/// Any 2d coordinate for the center.
		/// </param>
		/// <param name="orientation">
		/// The orientation.  See <c cref="ArcOrientation">ArcOrientation</c> values.
		/// </param>
		/// <param name="spatialReference">Only used if not null.
		/// The SpatialReference is used to see if the new segment will be the same
		/// as the source segment (equals but not same reference).  If the spatial reference
		/// is same then the new segment will be given the same spatial reference object from
		/// the source.  However the new segment will be set to the new spatial reference
		/// which in this case will have a different reference, but will have the same proj4
		/// strings.  If the spatial references are not the same then the new segment will
		/// also have a different spatial reference reference.
		/// This behavior keeps the object spatial reference nearly the same (in proj4 terms)
		/// while allowing the new segment si be serialized with the correct spatial
		/// reference.</param>
		/// </summary>
		public static EllipticArcSegment CreateCircularArc(MapPoint startPt, MapPoint endPt, Coordinate2D centerPt, ArcOrientation orientation, SpatialReference spatialReference = null)
		{
			return new EllipticArcBuilderEx(startPt, endPt, centerPt, orientation, spatialReference).ToSegment();
		}

		/// <summary>
		/// Given start, chord distance, bearing, and radius and the orientation (counterclockwise or clockwise),
		/// and whether it is the minor arc or the major arc, then construct an circular arc segment with defaults for the undefined properties.  
		/// 
		/// <param name="startPt">
		/// The start point.  Cannot be null or empty.
		/// </param>
		/// <param name="chordLength">
		/// The straight distance from start to endpoint.
		/// </param>
		/// <param name="chordBearing">
		/// The bearing angle of the straight line distance from start to endpoint.  In radians, ccw from +x axis.
		/// </param>
		/// <param name="radius">
		/// Any integer greater than 0.  Radius of the circle containing the arc.
		/// </param>
		/// <param name="orientation">
		/// The orientation.  See <c cref="ArcOrientation">ArcOrientation</c> values.
		/// </param>
		/// <param name="minorOrMajor">
		/// Gives the non-spatial side of the drawn arc to be computed.  See <c cref="MinorOrMajor">MinorOrMajor</c> values.
		/// </param>
		/// <param name="spatialReference">Only used if not null.
		/// The SpatialReference is used to see if the new segment will be the same  
		/// as the source segment (equals but not same reference).  If the spatial reference
		/// is same then the new segment will be given the same spatial reference object from
		/// the source.  However the new segment will be set to the new spatial reference
		/// which in this case will have a different reference, but will have the same proj4
		/// strings.  If the spatial references are not the same then the new segment will
		/// also have a different spatial reference reference.
		/// This behavior keeps the object spatial reference nearly the same (in proj4 terms)
		/// while allowing the new segment si be serialized with the correct spatial
		/// reference.</param>
		/// </summary>
		public static EllipticArcSegment CreateCircularArc(MapPoint startPt, double chordLength, double chordBearing, double radius, ArcOrientation orientation, MinorOrMajor minorOrMajor, SpatialReference spatialReference = null)
		{
			return new EllipticArcBuilderEx(startPt, chordLength, chordBearing, radius, orientation, minorOrMajor, spatialReference).ToSegment();
		}

		/// <summary>
		/// Given start, chord distance, bearing, and arc length and the orientation (counterclockwise or clockwise),
		/// then construct an circular arc segment with defaults for the undefined properties.  
		/// 
		/// <param name="startPt">
		/// The start point.  Cannot be null or empty.
		/// </param>
		/// <param name="chordLength">
		/// The straight distance from start to endpoint.
		/// </param>
		/// <param name="chordBearing">
		/// The bearing angle of the straight line distance from start to endpoint.  In radians, ccw from +x axis.
		/// </param>
		/// <param name="arcLength">
		/// The arc length of the circular arc.
		/// </param>
		/// <param name="orientation">
		/// The orientation.  See <c cref="ArcOrientation">ArcOrientation</c> values.
		/// </param>
		/// <param name="spatialReference">Only used if not null.
		/// The SpatialReference is used to see if the new segment will be the same 
		/// as the source segment (equals but not same reference).  If the spatial reference
		/// is same then the new segment will be given the same spatial reference object from
		/// the source.  However the new segment will be set to the new spatial reference
		/// which in this case will have a different reference, but will have the same proj4
		/// strings.  If the spatial references are not the same then the new segment will
		/// also have a different spatial reference reference.
		/// This behavior keeps the object spatial reference nearly the same (in proj4 terms)
		/// while allowing the new segment si be serialized with the correct spatial
		/// reference.</param>
		/// </summary>
		public static EllipticArcSegment CreateCircularArc(MapPoint startPt, double chordLength, double chordBearing, double arcLength, ArcOrientation orientation, SpatialReference spatialReference = null)
		{
			return new EllipticArcBuilderEx(startPt, chordLength, chordBearing, arcLength, orientation, spatialReference).ToSegment();
		}

		/// <summary>
		/// Creates an Elliptic Arc by definition as a circle from a center, radius and angle.
		/// 
		/// Parameters:
		/// <param name="startAngle">
		/// The angle from the center to the start of the arc.  The angle is given in radians counter 
		/// clockwise from the +x axis.
		/// </param>
		/// <param name="centralAngle">
		/// The central angle is swept out from the start angle, going from the start to the end in the given orientation.  Restricted to 2pi 
		/// (positive or negative, and coincidentally zero).
		/// </param>
		/// <param name="centerPt">
		/// The center point.  Cannot be null or empty.
		/// </param>
		/// <param name="radius">
		/// Any double greater than or equal to 0.  
		/// </param>
		/// <param name="spatialReference">Only used if not null.
		/// The SpatialReference is used to see if the new segment will be the same
		/// as the source segment (equals but not same reference).  If the spatial reference
		/// is same then the new segment will be given the same spatial reference object from
		/// the source.  However the new segment will be set to the new spatial reference
		/// which in this case will have a different reference, but will have the same proj4
		/// strings.  If the spatial references are not the same then the new segment will
		/// also have a different spatial reference reference.
		/// This behavior keeps the object spatial reference nearly the same (in proj4 terms)
		/// while allowing the new segment si be serialized with the correct spatial
		/// reference.</param>
		/// </summary>
		public static EllipticArcSegment CreateCircularArc(double startAngle, double centralAngle, Coordinate2D centerPt, double radius, SpatialReference spatialReference = null)
		{
			return new EllipticArcBuilderEx(startAngle, centralAngle, centerPt, radius, spatialReference).ToSegment();
		}

		/// <summary>
		/// Creates a Circular Arc by definition to be the arc between 2 points using a radius.  There will be 2 
		/// possible arcs and a third point determines which one.
		/// 
		/// Parameters:
		/// <param name="segment1">
		/// A line segment or circular arc segment.
		/// </param>
		/// <param name="segment2">
		/// A line segment or circular arc segment.
		/// </param>
		/// <param name="radius">
		/// Any double greater than 0.  Used as the radius of the fillet.
		/// </param>
		/// <param name="hintPoint">
		/// A point interior to the side of the chosen arc.
		/// </param>
		/// 
		/// <param name="spatialReference">Only used if not null.
		/// The SpatialReference is used to see if the new segment will be the same 
		/// as the source segment (equals but not same reference).  If the spatial reference
		/// is same then the new segment will be given the same spatial reference object from
		/// the source.  However the new segment will be set to the new spatial reference
		/// which in this case will have a different reference, but will have the same proj4
		/// strings.  If the spatial references are not the same then the new segment will
		/// also have a different spatial reference reference.
		/// This behavior keeps the object spatial reference nearly the same (in proj4 terms)
		/// while allowing the new segment si be serialized with the correct spatial
		/// reference.</param>
		/// </summary>
		public static EllipticArcSegment CreateCircularArc(Segment segment1, Segment segment2, double radius, Coordinate2D hintPoint, SpatialReference spatialReference = null)
		{
			return new EllipticArcBuilderEx(segment1, segment2, radius, hintPoint, spatialReference).ToSegment();
		}

		/// <summary>
		/// Creates a Circle as a Circular Arc by definition.
		/// 
		/// Parameters:
		/// <param name="centerPt">
		/// Any center 2d coordinate; cannot be empty.
		/// </param>
		/// <param name="radius">
		/// This can be 0, but not smaller.
		/// </param>
		/// <param name="spatialReference">Only used if not null.
		/// The SpatialReference is used to see if the new segment will be the same
		/// as the source segment (equals but not same reference).  If the spatial reference
		/// is same then the new segment will be given the same spatial reference object from
		/// the source.  However the new segment will be set to the new spatial reference
		/// which in this case will have a different reference, but will have the same proj4
		/// strings.  If the spatial references are not the same then the new segment will
		/// also have a different spatial reference reference.
		/// This behavior keeps the object spatial reference nearly the same (in proj4 terms)
		/// while allowing the new segment si be serialized with the correct spatial
		/// reference.</param>
		/// </summary>
		public static EllipticArcSegment CreateCircle(Coordinate2D centerPt, double radius, ArcOrientation orientation, SpatialReference spatialReference = null)
		{
			return new EllipticArcBuilderEx(centerPt, radius, orientation, spatialReference).ToSegment();
		}

		/// <summary>
		/// Creates an Ellipse as an Elliptic Arc by definition.
		/// 
		/// Parameters:
		/// <param name="centerPt">
		/// Any center 2d coordinate; cannot be empty.
		/// </param>
		/// <param name="rotationAngle">
		/// The rotation angle.  If the ratio is 1, then this is ignored and set to 0.
		/// </param>
		/// <param name="semiMajorAxis">
		/// Any double greater than or equal to 0.  
		/// </param>
		/// <param name="minorMajorRatio">
		/// 0 gives a line, 1 gives a circle, any number in between gives an ellipse.
		/// </param>
		/// <param name="spatialReference">Only used if not null.
		/// The SpatialReference is used to see if the new segment will be the same 
		/// as the source segment (equals but not same reference).  If the spatial reference
		/// is same then the new segment will be given the same spatial reference object from
		/// the source.  However the new segment will be set to the new spatial reference
		/// which in this case will have a different reference, but will have the same proj4
		/// strings.  If the spatial references are not the same then the new segment will
		/// also have a different spatial reference reference.
		/// This behavior keeps the object spatial reference nearly the same (in proj4 terms)
		/// while allowing the new segment si be serialized with the correct spatial
		/// reference.</param>
		/// </summary>
		public static EllipticArcSegment CreateEllipse(Coordinate2D centerPt, double rotationAngle, double semiMajorAxis, double minorMajorRatio, ArcOrientation orientation, SpatialReference spatialReference = null)
		{
			return new EllipticArcBuilderEx(centerPt, rotationAngle, semiMajorAxis, minorMajorRatio, orientation, spatialReference).ToSegment();
		}

		/// <summary>
		/// Creates an Elliptic Arc by definition as an Ellipse with angular extent.
		/// 
		/// Parameters:
		/// <param name="centerPt">
		/// The center point.  Cannot be empty.
		/// </param>
		/// <param name="startAngle">
		/// The starting angle of the arc.  This is defined as the angle from the +x axis of the ellipse.
		/// i.e. being the angle along the x-axis of the ellipse, rotating ccw from the +x axis of the ellipse (defined by the rotation angle).
		/// </param>
		/// <param name="centralAngle">
		/// The angular extent of the ellipse from the starting angle going in a given orientation.  Restricted to 2pi 
		/// (positive or negative, and coincidentally zero).
		/// </param>
		/// <param name="rotationAngle">
		/// The rotation angle of the ellipse.
		/// </param>
		/// <param name="semiMajorAxis">
		/// The semi-major axis of the ellipse.
		/// </param>
		/// <param name="minorMajorRatio">
		/// The minor major ratio of the ellipse.  0 gives a line, 1 gives a circle, any number in between gives an ellipse.
		/// </param>
		/// <param name="spatialReference">Only used if not null.
		/// The SpatialReference is used to see if the new segment will be the same 
		/// as the source segment (equals but not same reference).  If the spatial reference
		/// is same then the new segment will be given the same spatial reference object from
		/// the source.  However the new segment will be set to the new spatial reference
		/// which in this case will have a different reference, but will have the same proj4
		/// strings.  If the spatial references are not the same then the new segment will
		/// also have a different spatial reference reference.
		/// This behavior keeps the object spatial reference nearly the same (in proj4 terms)
		/// while allowing the new segment si be serialized with the correct spatial
		/// reference.</param>
		/// </summary>
		public static EllipticArcSegment CreateEllipticArcSegment(Coordinate2D centerPt, double startAngle, double centralAngle, double rotationAngle, double semiMajorAxis, double minorMajorRatio, SpatialReference spatialReference = null)
		{
			return new EllipticArcBuilderEx(centerPt, startAngle, centralAngle, rotationAngle, semiMajorAxis, minorMajorRatio, spatialReference).ToSegment();
		}

		/// <summary>
		/// Creates a Circular Arc by definition from a given arc length and radius exactly tangent to a given LineSegment.
		/// 
		/// Parameters:
		/// <param name="tangentSegment">
		/// A line segment.
		/// </param>
		/// <param name="atStart">
		/// Whether or not the starting point is at the tangent point.
		/// If this is true, then we include the start point as an endpoint of the arc.
		/// If this is false, then we include the end point as an endpoint of the arc.
		/// </param>
		/// <param name="orientation">
		/// The orientation.  See <c cref="ArcOrientation">ArcOrientation</c> values.
		/// </param>
		/// <param name="radius">
		/// Any number greater than 0 (and not NaN).  Used to give a circular turn from tangent to a given radius and extent.
		/// </param>
		/// <param name="arcLength">
		/// Any number greater than 0 (and not NaN).  Used to give a circular turn from tangent to a given radius and extent.
		/// </param>
		/// <param name="spatialReference">Only used if not null.
		/// The SpatialReference is used to see if the new segment will be the same 
		/// as the source segment (equals but not same reference).  If the spatial reference
		/// is same then the new segment will be given the same spatial reference object from
		/// the source.  However the new segment will be set to the new spatial reference
		/// which in this case will have a different reference, but will have the same proj4
		/// strings.  If the spatial references are not the same then the new segment will
		/// also have a different spatial reference reference.
		/// This behavior keeps the object spatial reference nearly the same (in proj4 terms)
		/// while allowing the new segment si be serialized with the correct spatial
		/// reference.</param>
		/// </summary>
		public static EllipticArcSegment CreateCircularArc(Segment tangentSegment, bool atStart, ArcOrientation orientation, double radius, double arcLength, SpatialReference spatialReference = null)
		{
			return new EllipticArcBuilderEx(tangentSegment, atStart, orientation, radius, arcLength, spatialReference).ToSegment();
		}

		/// <summary>
		/// Creates a Circular Arc Tangent ArcLengthRadius by definition from a given arc length and chord length exactly tangent to a given LineSegment.
		///
		/// Parameters:
		/// <param name="tangentSegment">
		/// A line segment.
		/// </param>
		/// <param name="atStart">
		/// Whether or not the starting point is at the tangent point.
		/// If this is true, then we include the start point as an endpoint of the arc.
		/// If this is false, then we include the end point as an endpoint of the arc.
		/// </param>
		/// <param name="orientation">
		/// The orientation.  See <c cref="ArcOrientation">ArcOrientation</c> values.
		/// </param>
		/// <param name="chordLength">
		/// The straight distance from start to endpoint.
		/// </param>
		/// <param name="arcLength">
		/// Any number greater than 0 (and not NaN).  Used to give a circular turn from tangent along the arc.
		/// </param>
		/// <param name="spatialReference">Only used if not null.
		/// The SpatialReference is used to see if the new segment will be the same 
		/// as the source segment (equals but not same reference).  If the spatial reference
		/// is same then the new segment will be given the same spatial reference object from
		/// the source.  However the new segment will be set to the new spatial reference
		/// which in this case will have a different reference, but will have the same proj4
		/// strings.  If the spatial references are not the same then the new segment will
		/// also have a different spatial reference reference.
		/// This behavior keeps the object spatial reference nearly the same (in proj4 terms)
		/// while allowing the new segment si be serialized with the correct spatial
		/// reference.</param>
		/// </summary>
		public static EllipticArcSegment CreateCircularArc(Segment tangentSegment, ArcOrientation orientation, bool atStart, double chordLength, double arcLength, SpatialReference spatialReference = null)
		{
			return new EllipticArcBuilderEx(tangentSegment, orientation, atStart, chordLength, arcLength, spatialReference).ToSegment();
		}

		/// <summary>
		/// Creates an elliptic arc by definition based on a start and end point, the semi-major and semi-minor axes, the rotation, the minorness, and the orientation.
		/// Any combination of these is valid together.
		/// 
		/// Parameters:
		/// <param name="startPt">
		/// The start point for the arc. Cannot be null or empty.
		/// </param>
		/// <param name="endPt">
		/// The end point for the arc.  Cannot be null or empty.  This cannot be the antipodal point for the start point if the arc being constructed is an ellipse.
		/// </param>
		/// <param name="semiMajorAxis">
		/// The semi-major axis of the elliptic arc.
		/// </param>
		/// <param name="minorMajorRatio">
		/// The ratio of the semi-minor axis to the semi-major axis.
		/// </param>
		/// <param name="rotationAngle">
		/// The angle of the ellipse.  This angle measures ccw from real +x axis.
		/// </param>
		/// <param name="minorOrMajor">
		/// Tells if the arc is minor (less than pi) or major (greater than pi).  0 crossing does not matter.
		/// </param>
		/// <param name="orientation">
		/// The orientation ccw or cw.
		/// </param>
		/// <param name="spatialReference">Only used if not null.
		/// The SpatialReference is used to see if the new segment will be the same 
		/// as the source segment (equals but not same reference).  If the spatial reference
		/// is same then the new segment will be given the same spatial reference object from
		/// the source.  However the new segment will be set to the new spatial reference
		/// which in this case will have a different reference, but will have the same proj4
		/// strings.  If the spatial references are not the same then the new segment will
		/// also have a different spatial reference reference.
		/// This behavior keeps the object spatial reference nearly the same (in proj4 terms)
		/// while allowing the new segment si be serialized with the correct spatial
		/// reference.</param>
		/// </summary>
		public static EllipticArcSegment CreateEllipticArcSegment(MapPoint startPt, MapPoint endPt, double semiMajorAxis, double minorMajorRatio, double rotationAngle, MinorOrMajor minorOrMajor, ArcOrientation orientation, SpatialReference spatialReference = null)
		{
			return new EllipticArcBuilderEx(startPt, endPt, semiMajorAxis, minorMajorRatio, rotationAngle, minorOrMajor, orientation, spatialReference).ToSegment();
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Set and get the start point of the arc.
		/// 
		/// <para>If this point is changed to a valid new start point, then the arc does not 
		/// change, but rather the end point moves to keep the arc from changing while the 
		/// new start point is on the arc.  Setting the start point will throw if the point is empty or null, or not on the arc as it currently stands.</para>
		/// </summary>
		public override MapPoint StartPoint
		{
			get
			{
				return _startPoint;
			}

			set
			{
				if (value == null || value.IsEmpty)
				{
					throw new ArgumentException(GeometryResources.RequiredGeometryIsNullOrEmpty);
				}

				// Setting the same point is a no-op. A different point must lie on the current
				// arc. Only the angles are recomputed, so the curve itself is unchanged.
				if (!value.IsEqual(_startPoint))
				{
					if (!PointIsOnArc(value))
					{
						throw new ArgumentException(GeometryResources.PointNotOnArc);
					}

					_startPoint = value;
					UpdateAngles();
				}
			}
		}

		/// <summary>
		/// Set and get the end point of the arc.
		/// 
		/// <para>If this point is changed to a valid new end point, then the arc does not 
		/// change, but rather the start point moves to keep the arc from changing while the 
		/// new end point is on the arc.  Setting the end point will throw if the point is empty or null, or not on the arc as it currently stands.</para>
		/// </summary>
		public override MapPoint EndPoint
		{
			get
			{
				return _endPoint;
			}

			set
			{
				if (value == null || value.IsEmpty)
				{
					throw new ArgumentException(GeometryResources.RequiredGeometryIsNullOrEmpty);
				}

				if (!value.IsEqual(_endPoint))
				{
					if (!PointIsOnArc(value))
					{
						throw new ArgumentException(GeometryResources.PointNotOnArc);
					}

					_endPoint = value;
					UpdateAngles();
				}
			}
		}

		/// <summary>
		/// Set and get the center point of the arc.
		/// 
		/// <para>If the center point is changed in any way, then its sets up the start and 
		/// end points accordingly using the unchanged angles.  All the other defining properties stay the same. This 
		/// could result in segments that do not connect to other segments.</para>
		/// </summary>
		public Coordinate2D CenterPoint
		{
			get
			{
				return _center;
			}

			set
			{
				if (value.IsEmpty)
				{
					throw new ArgumentException(GeometryResources.EmptyCoordinate);
				}

				// Moving the center moves both end points and keeps every angle and axis. Adjacent
				// segments can end up disconnected.
				if (value != _center)
				{
					_center = value;
					PutCoordsByAngle();
				}
			}
		}

		/// <summary>
		/// Set and get the start angle of the arc.
		///<para>
		///	The angle from the start point to center point, measuring ccw from real +x axis.
		///</para>
		/// 
		/// <para>If the start angle is changed in any way, then its sets up the start 
		/// point accordingly using the unchanged center point and property values.  All the other defining properties stay the 
		/// same. This could result in segments that do not connect to other segments.</para>
		/// </summary>
		public double StartAngle
		{
			get
			{
				return _startAngle;
			}

			set
			{
				if (Double.IsNaN(value))
				{
					throw new ArgumentException(GeometryResources.DoubleArgumentIsNaN);
				}

				if (value != _startAngle)
				{
					_startAngle = value;
					// Only the start point moves. The central angle is kept and the end angle is
					// rebuilt by normalization.
					UpdateEndPointByAngle(true);    // true updates the start point.
				}
			}
		}

		/// <summary>
		/// Set and get the end angle of the arc.
		///<para>
		///	The angle from the end point to center point, measuring ccw from real +x axis.
		///</para>
		/// 
		/// <para>If the end angle is changed in any way, then its sets up the end 
		/// point accordingly using the unchanged center point and property values.  All the other defining properties stay the 
		/// same. This could result in segments that do not connect to other segments.</para>
		/// </summary>
		public double EndAngle
		{
			get
			{
				return _endAngle;
			}

			set
			{
				if (double.IsNaN(value))
				{
					throw new ArgumentException(GeometryResources.DoubleArgumentIsNaN);
				}

				if (value != _endAngle)
				{
					_endAngle = value;
					UpdateEndPointByAngle(false);   // false updates the end point.
				}
			}
		}

		/// <summary>
		/// Set and get the central angle of the arc.
		///<para>
		///	The angle from the start angle to the end angle, in the proper orientation direction, since there is only one angle of course.
		///	The angular magnitude of the central angle is restricted to less than or equal to 2 pi.
		///</para>
		/// 
		/// <para>If the end angle is changed in any way, then it sets up the end 
		/// point accordingly using the unchanged center and start point and property values.  All the other defining properties stay the 
		/// same. This could result in silver.  Start angle and central angle are the defining angles and as such only end angle gets updated.</para>
		/// </summary>
		public double CentralAngle
		{
			get
			{
				return _centralAngle;
			}

			set
			{
				if (double.IsNaN(value))
				{
					throw new ArgumentException(GeometryResources.DoubleArgumentIsNaN);
				}

				if (value != _centralAngle)
				{
					_centralAngle = value;
					PutCoordsByAngle();
				}
			}
		}

		/// <summary>
		/// Set and get the rotation angle of the elliptic arc.
		///<para>
		///	The angle of the ellipse begin rotated.  Also then the angle to the +x-axis of the ellipse (as measured from the center point). 
		///	This angle measures ccw from real +x axis.
		///</para>
		/// 
		/// <para>If the rotation angle is changed in any way on a non-circle, then it sets up the start 
		/// and end points accordingly using the unchanged center and property values, except the start and end angles are changed 
		/// to compensate for the change in the rotation angle.  The resultant arc has the same angular extent and the same axis lengths as the original arc, but is actually rotated around its center.  The rotation angle is really only useful for ellipses.  If this is a circle, then the new rotation angle is just ignored.  The class converts all rotation angles to pi mod 2 (0 to 2pi).</para>
		/// </summary>
		public double RotationAngle
		{
			get
			{
				return _rotationAngle;
			}

			set
			{
				if (Double.IsNaN(value))
				{
					throw new ArgumentException(GeometryResources.DoubleArgumentIsNaN);
				}

				// Circles ignore rotation. For ellipses the new rotation is normalized before the
				// points are re-placed.
				if (!_isCircular && (value != _rotationAngle))
				{
					_rotationAngle = value;
					NormalizeRotationAngle();
					PutCoordsByAngle();
				}
			}
		}

		/// <summary>
		/// Set and get the axes lengths of the arc.
		///<para>
		///	The angle from the center to begin rotated attached to the axes to get the elliptic arc in the proper orientation.
		///	Measured in map units.
		///</para>
		/// 
		/// <para>
		/// The minor axis will have the same ratio to the major axis after calling this property.
		/// </para>
		/// </summary>
		public double SemiMajorAxis
		{
			get
			{
				return _semiMajorAxis;
			}

			set
			{
				if (Double.IsNaN(value))
				{
					throw new ArgumentException(GeometryResources.DoubleArgumentIsNaN);
				}

				var val = Math.Abs(value);
				if (value != _semiMajorAxis)
				{
					_semiMajorAxis = val;
					PutCoordsByAngle();
				}
			}
		}

		/// <summary>
		/// Set and get the minor/major ratio of the elliptic arc.
		///<para>
		///	The ratio of the semi-minor axis to the semi-major axis.  Gives the shape of the ellipse.
		///</para>
		/// 
		/// <para>minorMajorRatio will be between 1 and 0.  Setting a value greater than 1 will interchange the axes to keep the proper ratio.  
		/// Setting and negative value will convert it to the absolute value of the minorMajorRatio.</para>
		/// </summary>
		public double MinorMajorRatio
		{
			get
			{
				return _minorMajorRatio;
			}

			set
			{
				if (double.IsNaN(value))
				{
					throw new ArgumentException(GeometryResources.DoubleArgumentIsNaN);
				}

				var val = Math.Abs(value);
				if (val > 1)
				{
					throw new ArgumentException(GeometryResources.InvalidAxes);
				}

				if (val != _minorMajorRatio)
				{
					// The semi-major axis is kept and the semi-minor axis is rescaled. A zero
					// ratio is passed as exactly 0 so that it is not the product of a possibly
					// infinite axis.
					SetAxes(_semiMajorAxis, (val == 0 ? 0 : (_semiMajorAxis * val)));
				}
			}
		}

		/// <summary>
		/// Returns/sets the ArcOrientation.
		/// 
		/// <para>Setting this only determines the orientation of the starting point to the end point.  The shape is not altered at all.</para>
		/// </summary>
		public ArcOrientation Orientation
		{
			get
			{
				return _isCCW ? ArcOrientation.ArcCounterClockwise : ArcOrientation.ArcClockwise;
			}
			set
			{
				var isCCW = value == ArcOrientation.ArcCounterClockwise;
				if (_isCCW != isCCW)
				{
					_isCCW = isCCW;
					// The start and end are swapped so that the same curve is traced in the other
					// direction. The new start is a copy, so it does not share the end point's
					// instance.
					var temp = _startPoint;
					_startPoint = MapPointBuilderEx.CreateMapPoint(_endPoint);
					_endPoint = temp;
					UpdateAngles();
				}
			}
		}

		/// <summary>
		/// Tells if the geometry is a circle.
		/// </summary>
		public bool IsCircular
		{
			get
			{
				return _isCircular;
			}
		}

		/// <summary>
		/// Tells if the geometry is a minor (less than pi in central angle) arc.
		/// </summary>
		public bool IsMinor
		{
			get
			{
				return _isMinor;
			}
		}

		/// <summary>
		/// Gets the axes lengths of the arc.
		/// 
		/// <para>
		///	The angle from the center to begin rotated attached to the axes to get the elliptic arc in the proper orientation.
		/// </para>
		/// 
		/// <para>
		///	Measured in map units.
		/// </para>
		/// </summary>
		public void GetAxes(out double semiMajorAxis, out double semiMinorAxis)
		{
			semiMajorAxis = _semiMajorAxis;
			semiMinorAxis = _semiMajorAxis * _minorMajorRatio;
		}

		/// <summary>
		/// Sets the axes lengths of the arc.
		/// 
		/// <para>
		///	The angle from the center to begin rotated attached to the axes to get the elliptic arc in the proper orientation.
		/// </para>
		/// 
		/// <para>
		///	Measured in map units.
		/// </para>
		/// 
		/// <para>
		/// The semiMinorAxis will be set to be no greater than the semiMajorAxis.  The class also handles	the rotation angle issue.
		/// </para>
		/// </summary>
		public void SetAxes(double semiMajorAxis, double semiMinorAxis)
		{
			if ((double.IsNaN(semiMajorAxis)) || (double.IsNaN(semiMinorAxis)))
			{
				throw new ArgumentException(GeometryResources.DoubleArgumentIsNaN);
			}
			semiMajorAxis = Math.Abs(semiMajorAxis);
			semiMinorAxis = Math.Abs(semiMinorAxis);
			double newRatio = (semiMajorAxis == 0) ? 0 : (semiMinorAxis / semiMajorAxis);

			if ((semiMajorAxis != _semiMajorAxis) || (newRatio != _minorMajorRatio))
			{
				// When an ellipse becomes a circle, the rotation is folded into the start angle
				// before it is zeroed, so the start point stays where it was.
				if (!_isCircular && (newRatio == 1))    // if ellipse is now circle.
				{
					if (!Double.IsNaN(_rotationAngle))
					{
						_startAngle += _rotationAngle;
					}
					_rotationAngle = 0;
				}

				_semiMajorAxis = semiMajorAxis;
				_minorMajorRatio = newRatio;
				_isCircular = (_minorMajorRatio == 1);
				PutCoordsByAngle();
			}
		}

		/// <summary>
		/// Sets the radius of the circular arc, only if it is circular.  In the class all circules are circular arcs.
		/// 
		/// <para>
		/// Have to set the minor major ratio regardless of whether or not it is changed.  This is ok, since non-ellipses should have the minor major ratio set to 1 anyways.
		/// </para>
		/// </summary>
		public void SetRadius(double radius)
		{
			if (Double.IsNaN(radius))
			{
				throw new ArgumentException(GeometryResources.DoubleArgumentIsNaN);
			}
			radius = Math.Abs(radius);
			// The ratio is forced to 1 even when only the radius changes, so a call on an ellipse
			// always turns it into a circle.
			if ((radius != _semiMajorAxis) || (_minorMajorRatio != 1))
			{
				_semiMajorAxis = radius;
				_minorMajorRatio = 1;
				_isCircular = true;
				PutCoordsByAngle();
			}
		}

		/// <summary>
		/// Gets the elliptic arc properties, which are probably the defining characteristics of the arc.  The class defines a circular or elliptic arc by all six properties therin defined.  These define the extent and size of the ellipse, and
		/// the extent of the arc itself.
		/// </summary>
		public void QueryCoords(out Coordinate2D centerPt, out double startAngle, out double centralAngle, out double rotationAngle, out double semiMajorAxis, out double semiMinorAxis)
		{
			centerPt = _center;
			startAngle = _startAngle;
			centralAngle = _centralAngle;
			rotationAngle = _rotationAngle;
			semiMajorAxis = _semiMajorAxis;
			semiMinorAxis = _semiMajorAxis * _minorMajorRatio;
		}

		/// <summary>
		/// Sets the elliptic arc properties, which are the defining characteristics of the arc.  The class defines a circular or elliptic arc by all six properties therin defined.
		/// The resulting endpoints are set from these values for the user.  This is used for setting the shape of the arc.  Use the endpoint setting methods for them to change the arc.
		/// </summary>
		public void SetCoords(Coordinate2D centerPt, double startAngle, double centralAngle, double rotationAngle, double semiMajorAxis, double semiMinorAxis)
		{
			if (centerPt.IsEmpty)
			{
				throw new ArgumentException(GeometryResources.EmptyCoordinate);
			}
			if (double.IsNaN(startAngle) || double.IsNaN(centralAngle) || double.IsNaN(rotationAngle) || double.IsNaN(semiMajorAxis) || double.IsNaN(semiMinorAxis))
			{
				throw new ArgumentException(GeometryResources.DoubleArgumentIsNaN);
			}

			PutEllipticArcCoordsByAngle(centerPt, startAngle, centralAngle, rotationAngle, semiMajorAxis, (semiMajorAxis == 0) ? 0 : (semiMinorAxis / semiMajorAxis));
		}

		/// <summary>
		/// Sets the circular arc properties, which are the defining characteristics of the circle.
		/// The resulting endpoints are set from these values for the user.  This is used for setting the shape of the arc.  Use the endpoint setting methods for them to change the arc.
		/// </summary>
		public void SetCoords(Coordinate2D centerPt, double startAngle, double centralAngle, double radius)
		{
			if (centerPt.IsEmpty)
			{
				throw new ArgumentException(GeometryResources.EmptyCoordinate);
			}
			if (Double.IsNaN(startAngle) || Double.IsNaN(centralAngle) || Double.IsNaN(radius))
			{
				throw new ArgumentException(GeometryResources.DoubleArgumentIsNaN);
			}

			PutCircularArcCoordsByAngle(centerPt, startAngle, centralAngle, radius, true);
		}
		#endregion

		/// <summary>
		/// Given 2 segments forming a vertex either as a pair of line segments or as a line segment and the arc of a circular path, calculate the interval of arc radii that could be placed at the vertex.
		///
		/// <para>
		/// If you wish to ignore a segment, use the non fillet constructor to create a line segment with straight-line geodesic.
		/// </para>
		/// 
		/// Parameters:
		/// <param name="segment1">
		/// A line segment or circular arc segment.
		/// </param>
		/// <param name="segment2">
		/// A line segment or circular arc segment.
		/// </param>
		/// <param name="hintPoint">
		/// A point interior to the side of the chosen arc.
		/// </param>
		/// </summary>
		public static Tuple<double, double> QueryFilletRadiusRange(Segment segment1, Segment segment2, Coordinate2D hintPoint)
		{
			SegmentType type1Segment = segment1.SegmentType;
			SegmentType type2Segment = segment2.SegmentType;

			// The first switch only validates that both segments are lines or elliptic arcs. The
			// second picks the pair. A line and an arc are always passed line-first.
			switch (type1Segment)
			{
				case SegmentType.Line:
				case SegmentType.EllipticArc:
					switch (type2Segment)
					{
						case SegmentType.Line:
						case SegmentType.EllipticArc:
							break;
						default:
							throw new ArgumentException(GeometryResources.SegmentWrongType);
					}
					break;
				default:
					throw new ArgumentException(GeometryResources.SegmentWrongType);
			}
			switch (type1Segment)
			{
				case SegmentType.Line:
					switch (type2Segment)
					{
						case SegmentType.Line:
							return QueryFilletRadiusRangeLineLine((LineSegment)segment1, (LineSegment)segment2, hintPoint);

						case SegmentType.EllipticArc:
							return QueryFilletRadiusRangeLineArc((LineSegment)segment1, (EllipticArcSegment)segment2, hintPoint);
					}
					break;
				case SegmentType.EllipticArc:
					switch (type2Segment)
					{
						case SegmentType.Line:
							return QueryFilletRadiusRangeLineArc((LineSegment)segment2, (EllipticArcSegment)segment1, hintPoint);
						case SegmentType.EllipticArc:
							return QueryFilletRadiusRangeArcArc((EllipticArcSegment)segment1, (EllipticArcSegment)segment2, hintPoint);
					}
					break;
			}

			// (-1, -1) is the "no fillet" result used throughout the range queries.
			return new Tuple<double, double>(-1, -1);
		}

		/// <summary>
		/// Converts the builder to a Circular Arc or Elliptic Arc <c cref="ArcGIS.Core.Geometry.Segment">Segment</c>.
		/// </summary>
		/// <returns>The elliptic arc as of the time of the call.</returns>
		public override EllipticArcSegment ToSegment()
		{
			// The segment is built from the builder's current state. Later edits to the builder do
			// not reach it.
			byte[] buffer = ArcGIS.Core.Internal.Geometry.ShapeBufferHelper.CreateEllipticArcBuffer(this);
			return new EllipticArcSegment(_startPoint, _endPoint, this.SpatialReference, buffer, IsCircular);
		}

		#region SegmentBuilder Overrides

		/// <summary>
		/// Defines what SegmentBuilderType the builder is.
		/// 
		/// <para>Circular and Elliptic arcs are one and the same here.</para>
		/// </summary>
		internal override SegmentBuilderType SegmentBuilderType
		{
			get { return SegmentBuilderType.EllipticArc; }
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Creates a new circular arc based on a start point, and end point, a chord length, a bearing angle, and an arc length.
		/// </summary>
		/// <param name="chordDistance">The straight distance from start to endpoint.</param>
		/// <param name="angle">The ccw angle from the +x axis to the chord.</param>
		/// <param name="arcDistance">The arc length of the arc.</param>
		/// <param name="bIsCCW">If true, the arc will be ccw; if false, cw.</param>
		private void ConstructBearingChordArc(MapPoint start, double chordDistance, double angle, double arcDistance, bool bIsCCW, SpatialReference spatialReference = null)
		{
			chordDistance = Math.Abs(chordDistance);
			arcDistance = Math.Abs(arcDistance);
			if ((chordDistance == 0) || (arcDistance <= chordDistance))
			{
				throw new ArgumentException();
			}

			// The radius comes from the arc/chord ratio. The central angle then follows as
			// arc/radius in ConstructBearingRadiusArc.
			double radius = GetRadiusFromArcAndChord(arcDistance, chordDistance);

			ConstructBearingRadiusArc(start, angle, bIsCCW, radius, arcDistance);
		}

		/// <summary>
		/// Creates a new circular arc based on a start point, and end point, a chord length, a bearing angle, and an arc length.
		/// </summary>
		/// <param name="angle">The ccw angle from the +x axis to the chord.</param>
		/// <param name="bIsCCW">If true, the arc will be ccw; if false, cw.</param>
		/// <param name="radius">The radius of the circle containing the arc.</param>
		private void ConstructBearingRadiusArc(MapPoint start, double angle, bool bIsCCW, double radius, double arcDistance)
		{
			radius = Math.Abs(radius);
			arcDistance = Math.Abs(arcDistance);

			//  Determine the double angle (in radians) for the pie slice that
			//  the arc covers.
			_centralAngle = radius == 0 ? 0 : arcDistance / radius;
			ConstructBearingRadiusAngle(start, angle, bIsCCW, radius);
		}

		/// <summary>
		/// Creates a new circular arc based on a start, angle, direction, radius, and arc length.
		/// <para>
		/// <paramref name="bIsCCW"/> tells how to deflect the heading from the center to the start of the arc.  
		/// If <paramref name="bIsCCW"/> is true, then the deflection is to the left (90 deg. ccw), otherwise it 
		/// is to the right (90 deg. cw).  This is also necessary in combination with the angle, so that we can determine the center
		/// of the arc.</para>
		/// 
		/// Parameters:
		/// <param name="start">
		/// The start point.
		/// </param>
		/// <param name="angle">
		/// The heading angle.
		/// </param>
		/// <param name="bIsCCW">
		/// true if the arc is counter-clockwise; false if the arc is clockwise.
		/// </param>
		/// <param name="radius">
		/// The radius.
		/// </param>
		/// </summary>
		private void ConstructBearingRadiusAngle(MapPoint start, double angle, bool bIsCCW, double radius)
		{
			double absCentralAngle = Math.Abs(_centralAngle);
			radius = Math.Abs(radius);
			// check for 360 degrees
			if (Math.Abs(absCentralAngle - 2 * Math.PI) < c_Fudge) // 360 degrees
			{
				// Make a center to make a full circle.
				if (bIsCCW)
				{
					angle -= Math.PI / 2;
				}
				else
				{
					angle += Math.PI / 2;
				}


				// Get the center point from angle.  The arc distance is the radius.
				_center = GetPointFromAngleDistance(start, angle, radius).Coordinate2D;

				// Get the rest from this center point and angle.
				_centralAngle = bIsCCW ? 2 * Math.PI : -(2 * Math.PI);
				PutCircularArcCoordsByAngle(_center, angle + Math.PI, _centralAngle, radius, true);
			}

			// The chord subtending angle c on radius r is 2r*sin(c/2). For example, r = 10 and c =
			// pi/3 gives a chord of 10. The end point lies along the bearing at that distance.
			double chordLength = 2 * radius * Math.Sin(absCentralAngle * 0.5);
			MapPoint end = GetPointFromAngleDistance(start, angle, chordLength);
			bool isMinor = absCentralAngle < Math.PI;
			SetCircularArcPoints(start, end, bIsCCW, radius, isMinor);
		}

		/// <summary>
		/// Creates a new EllipticArcSegment circular arc given center, radius, starting angle,
		/// and whether it is ccw or clockwise.
		/// </summary>
		/// <param name="center">Center point</param>
		/// <param name="radius">Radius of the arc.</param>
		/// <param name="startAngle">Angle of +x axis up to start point in radians.</param>
		/// <param name="orientation">Specifies counter-clockwise or clockwise.</param>
		/// <param name="setStartEndPoints"> tells whether or not to set the start and end points</param>
		private void ConstructCircle(Coordinate2D centerPt, double radius,
												double startAngle, ArcOrientation orientation,
												bool setStartEndPoints)
		{
			if (Double.IsNaN(radius))
			{
				throw new ArgumentException(GeometryResources.DoubleArgumentIsNaN);
			}
			if (centerPt.IsEmpty)
			{
				throw new ArgumentException(GeometryResources.EmptyCoordinate);
			}

			double inCentralAngle = orientation == ArcOrientation.ArcCounterClockwise ? 2 * Math.PI : -2 * Math.PI;

			_isCCW = orientation == ArcOrientation.ArcCounterClockwise;

			// set the other properties of the object.
			PutCircularArcCoordsByAngle(centerPt, startAngle, inCentralAngle, Math.Abs(radius), setStartEndPoints);
		}

		/// <summary>
		/// Sets up the circular arc with a given radius that connects the start and end points.
		/// </summary>
		/// <param name="start">Start point of the arc.</param>
		/// <param name="end">End point of the arc.</param>
		/// <param name="isCCW">If true, the arc goes counter-clockwise between start and end.</param>
		/// <param name="radius">Determines the geometry of the arc</param>
		/// <param name="isMinor">If true, the arc is the minor arc; otherwise the major arc.</param>
		private void SetCircularArcPoints(MapPoint start, MapPoint end, bool isCCW, double radius, bool isMinor)
		{
			_semiMajorAxis = Math.Abs(radius);

			double dx = start.X - end.X;
			double dy = start.Y - end.Y;
			double Dist_12 = Math.Sqrt(dx * dx + dy * dy);
			// No circle of this radius passes through both points when they are more than a
			// diameter apart, so the builder is emptied.
			if (Dist_12 > (radius * 2))
			{
				SetEmpty();
				return;
			}

			// Coincident end points only make sense for a zero radius, which gives a one-point
			// circle. Any other radius empties the builder.
			if (Dist_12 == 0)
			{
				if (radius == 0)
				{
					ConstructOnePointCircle(start.Coordinate2D, isCCW);
					return;
				}
				SetEmpty();
				return;
			}

			_startPoint = start;
			_endPoint = end;
			_isCCW = isCCW;
			_isMinor = isMinor;

			_center = GetCircularArcCenterFromEndpoints(_startPoint.Coordinate2D, _endPoint.Coordinate2D, _semiMajorAxis);
		}

		/// <summary>
		/// Returns a circular arc going from center to center.
		/// </summary>
		/// <param name="center">Center of the one point circle.</param>
		/// <param name="bIsCCW">If true, the arc would be counter-clockwise.</param>
		private void ConstructOnePointCircle(Coordinate2D center, bool bIsCCW)
		{
			_isPoint = true;
			_semiMajorAxis = 0;
			_minorMajorRatio = 1;
			_startPoint = center.ToMapPoint();
			_endPoint = center.ToMapPoint();
			_center = center;
			_startAngle = 0;
			_centralAngle = 0;
			_endAngle = 0;
			_rotationAngle = 0;
			_isCircular = true;
			_isCCW = bIsCCW;
		}

		/// <summary>
		/// Returns a circular arc going from start to end points.
		/// </summary>
		private void ConstructLineArc()
		{
			Coordinate2D start = _startPoint.Coordinate2D;
			Coordinate2D end = _endPoint.Coordinate2D;

			_isLine = true;
			_startAngle = 0;
			_centralAngle = 0;
			_endAngle = 0;
			_isMinor = true;
			// A line arc is stored as a zero-ratio ellipse whose semi-major axis is half the chord
			// and whose center is the chord midpoint.
			_semiMajorAxis = (end - start).Magnitude / 2;
			_center = (start + end) / 2;
			_minorMajorRatio = 0;
		}

		/// <summary>
		/// Returns a circular arc going from a given center to the same center.
		/// </summary>
		private static EllipticArcSegment ConstructOnePointCircularArc(SpatialReference sr = null)
		{
			Coordinate2D center = new Coordinate2D(0, 0);
			MapPoint start = center.ToMapPoint();
			MapPoint end = center.ToMapPoint();

			return CreateCircularArc(start, end, center, ArcOrientation.ArcCounterClockwise, sr);
		}

		/// <summary>
		/// The start point (p) and distance determines the end point.
		/// </summary>
		/// <param name="p">The start point.</param>
		/// <param name="angle">The ccw angle.</param>
		/// <param name="distance">Distance to end point.</param>
		private MapPoint GetPointFromAngleDistance(MapPoint p, double angle, double distance)
		{
			double x = p.X + distance * Math.Cos(angle);
			double y = p.Y + distance * Math.Sin(angle);
			return MapPointBuilderEx.CreateMapPoint(x, y);
		}
		/// <summary>
		/// Simply sets the semiMajorAxis to the distance from the center to the endpoints average.
		/// Also refers to it as a circular arc.  The ratios go hand in hand with the angles and axes.
		/// </summary>
		private void SetRadius()
		{
			this.CheckForNullOrEmptyPoints();
			double sqDist_ca = Math.Sqrt((_center.X - _startPoint.X) * (_center.X - _startPoint.X) + (_center.Y - _startPoint.Y) * (_center.Y - _startPoint.Y));
			double sqDist_cb = Math.Sqrt((_center.X - _endPoint.X) * (_center.X - _endPoint.X) + (_center.Y - _endPoint.Y) * (_center.Y - _endPoint.Y));
			// The two distances are averaged because rounding rarely leaves the center exactly
			// equidistant from both end points.
			_semiMajorAxis = (sqDist_ca + sqDist_cb) * 0.5;
			_minorMajorRatio = 1;
		}


		/// <summary>
		/// Sets the center and radius from an interior point.  Returns true if the start and end
		/// coincide and a full circle has been built.
		/// </summary>
		/// <param name="interior">The point interior to the circle.</param>
		private bool SetCenterRadiusFromInteriorPoint(Coordinate2D interior)
		{
			Coordinate2D start = _startPoint.Coordinate2D;
			Coordinate2D end = _endPoint.Coordinate2D;
			// Three collinear points admit no circle, so the result is a line arc from start to
			// end.
			if (PointsAreCollinear(start, interior, end))
			{
				ConstructLineArc();
				return false;
			}

			ArcGIS.Core.Internal.Geometry.InternalGeometryLine l1 = ArcGIS.Core.Internal.Geometry.InternalGeometryLine.GetPerpBisector(start, interior);
			ArcGIS.Core.Internal.Geometry.InternalGeometryLine l2;
			// Start and end within 1e-12 of each other mean a full circle through start and the
			// interior point. Those two points are then diametrically opposite, so the center is
			// their midpoint and the radius is half their distance.
			if (Coordinate2D.Distance(start, end) < c_Fudge)
			{
				l2 = new ArcGIS.Core.Internal.Geometry.InternalGeometryLine(start, interior);
				Coordinate2D p0 = l1.LineIntersection(l2);
				double agl = Math.Atan2(start.Y - p0.Y, start.X - p0.X);
				ConstructCircle(p0, Coordinate2D.Distance(start, interior) * 0.5, agl, ArcOrientation.ArcCounterClockwise, false);
				return true;
			}

			l2 = ArcGIS.Core.Internal.Geometry.InternalGeometryLine.GetPerpBisector(interior, end);
			// The center is where the perpendicular bisectors of start-interior and interior-end
			// meet. That point is equidistant from all three points.
			_center = l1.LineIntersection(l2);
			SetRadius();
			return false;
		}

		private void UpdateAxes()
		{
			if (_isCircular)
			{
				UpdateRadius();
				return;
			}
			UpdateEllipticArcAxes();
		}

		/// <summary>
		/// Recomputes the semi-major axis from the end points and the minor/major ratio.
		///
		/// <para>If the result is within tolerance of 0, the arc becomes a line, with a
		/// minor/major ratio of 0.</para>
		/// </summary>
		private void UpdateEllipticArcAxes()
		{
			double ratioSqr = _minorMajorRatio * _minorMajorRatio;
			double endXFactorSqr = (ratioSqr * (_startPoint.X * _startPoint.X));
			double endYSqr = _startPoint.Y * _startPoint.Y;

			double rhsSqr = Math.Sqrt(endXFactorSqr + endYSqr);  // the right most term in the equation

			double startXFactorSqr = (ratioSqr * (_endPoint.X * _endPoint.X));
			double startYSqr = _endPoint.Y * _endPoint.Y;

			double rhsSqrSq = Math.Sqrt(startXFactorSqr + startYSqr);

			double tmpAvg = 0.5 * (rhsSqr + rhsSqrSq);

			_semiMajorAxis = tmpAvg / _minorMajorRatio;

			var tol = GetToleranceForUpdate();
			// An averaged minor-scaled distance within tolerance of zero means the arc has
			// collapsed to a line.
			if (tmpAvg < tol)
			{
				// tmpAvg is 0, or next to 0...we need to make this a line.
				_isLine = true;
				_minorMajorRatio = 0;
			}
		}

		private void UpdateRadius()
		{
			if (!_isLine)
			{
				double aSq = (_center - _startPoint.Coordinate2D).Magnitude;
				double bSq = (_center - _endPoint.Coordinate2D).Magnitude;
				_semiMajorAxis = (aSq + bSq) * 0.5;
				_minorMajorRatio = 1;
			}
		}

		/// <summary>
		/// Sets the start and end angles given center and start and end points.
		/// </summary>
		private void SetCircularArcAngles()
		{
			CheckForNullOrEmptyPoints();
			_startAngle = Math.Atan2(_startPoint.Y - _center.Y, _startPoint.X - _center.X);
			_endAngle = Math.Atan2(_endPoint.Y - _center.Y, _endPoint.X - _center.X);

			if ((_isCCW == false) && (_endAngle > _startAngle))
			{
				_endAngle -= 2 * Math.PI;
			}

			if ((_isCCW == true) && (_endAngle < _startAngle))
			{
				_endAngle += 2 * Math.PI;
			}

			_centralAngle = _endAngle - _startAngle;

			if (_endAngle > Math.PI) _endAngle = _endAngle - 2 * Math.PI;

			if (_endAngle <= -Math.PI) _endAngle = _endAngle + 2 * Math.PI;

			_isMinor = GetIsMinor();
		}

		/// <summary>
		/// Sets the angles based on the distance and direction from the center
		/// to the starting point, and then to the ending point.  This function
		/// assumes that the points are on the arc.
		///
		/// <para>We cannot necessarily just assume that the central angle is the difference between the
		/// two angles, also the orientation and winding will determine how to compute the central
		/// angle from the difference in angles.  Also we adjust the angles to put the direction in
		/// terms of go between pi and -pi radians.  We also remove the rotation angle from both angles.
		/// </para>
		/// </summary>
		private void UpdateAngles()
		{
			// Throws GeometryException if the start point, the end point or the center is missing.
			// Every caller must set _center before calling this.
			CheckForNullOrEmptyPoints();

			Coordinate2D diff = _startPoint.Coordinate2D;
			diff -= _center;
			_startAngle = Math.Atan2(diff.Y, diff.X);

			// The rotation is removed so that the stored start and end angles are measured from
			// the ellipse's own +x axis. For circles the rotation is 0, so nothing changes.
			if (!double.IsNaN(_rotationAngle))
			{
				_startAngle -= _rotationAngle;
			}

			diff = _endPoint.Coordinate2D;
			diff -= _center;

			_endAngle = Math.Atan2(diff.Y, diff.X);

			if (!double.IsNaN(_rotationAngle))
			{
				_endAngle -= _rotationAngle;
			}

			NormalizeAngles();
		}

		private void NormalizeAngles()
		{
			// Angles are first brought into (-pi, pi]. The c_Fudge margin pushes values within
			// 1e-12 of pi over to the -pi side, so that pi and -pi are never treated as different
			// angles.
			while (_startAngle > Math.PI - c_Fudge)
				_startAngle -= 2 * Math.PI;

			while (_startAngle <= -Math.PI + c_Fudge)
				_startAngle += 2 * Math.PI;

			while (_endAngle > Math.PI - c_Fudge)
				_endAngle = _endAngle - 2 * Math.PI;

			while (_endAngle <= -Math.PI + c_Fudge)
				_endAngle += 2 * Math.PI;

			// Take into account resulting central angle and orientation
			if ((_isCCW == false) && (_endAngle > _startAngle))
			{
				_endAngle -= 2 * Math.PI; // Get the new end angle to be in 0-2 pi as well regarding the orientation.
			}

			if ((_isCCW == true) && (_endAngle < _startAngle))
			{
				_endAngle += 2 * Math.PI;
			}

			_centralAngle = _endAngle - _startAngle;

			// fudge it to get a clear cut answer - we are probably pretty close to 0 and 2 pi.
			if (!_isMinor && Math.Abs(_centralAngle) < c_Fudge)
			{
				_centralAngle = !_isCCW ? -2 * Math.PI : 2 * Math.PI;
			}

			// Dont allow minor arcs that are as large as 2 pi.
			if (_isMinor && Math.Abs(_centralAngle) > 2 * Math.PI - c_Fudge)
			{
				_centralAngle = 0;
			}

			// fudge it to get a clear cut answer - we are probably pretty close to pi - so it must be pi.
			if (!_isMinor && Math.Abs(_centralAngle) < Math.PI && Math.PI - Math.Abs(_centralAngle) < c_Fudge)
			{
				_centralAngle = Math.Sign(_centralAngle) * Math.PI;
			}

			// Set start point to end point if the angle makes a complete circle.
			// we would rather them be the same point than outside of tolerance of being the same point.
			if (Math.Abs(_centralAngle) > 2 * Math.PI - c_Fudge)
			{
				_centralAngle = _centralAngle >= 0 ? 2 * Math.PI : -2 * Math.PI;
				_startPoint = MapPointBuilderEx.CreateMapPoint(_endPoint);
			}

			if (Math.Abs(_centralAngle) < c_Fudge)
			{
				_centralAngle = 0;
				_startPoint = MapPointBuilderEx.CreateMapPoint(_endPoint);
			}

			// Minor/major and orientation are re-derived from the final central angle. Any value a
			// caller set before this is overwritten, except that a zero angle keeps the previous
			// orientation.
			_isMinor = GetIsMinor(double.NaN);
			if (_centralAngle != 0)
			{
				_isCCW = _centralAngle > 0;// determine orientation
			}

			// The end angle is rebuilt from start + central, so the three angles always agree. It
			// is then wrapped back into (-pi, pi].
			_endAngle = _startAngle + _centralAngle;
			if (_endAngle > Math.PI)
			{
				_endAngle = _endAngle - 2 * Math.PI;
			}
			else if (_endAngle <= -Math.PI)
			{
				_endAngle = _endAngle + 2 * Math.PI;
			}
		}

		/// <summary>
		/// Normalize rotation angle to between -2 pi and 2 pi.
		/// </summary>
		private void NormalizeRotationAngle()
		{
			// Brings the rotation into the open range (-2pi, 2pi). Angles of either sign are kept,
			// not folded to positive.
			while (_rotationAngle >= 2 * Math.PI)
				_rotationAngle = _rotationAngle - 2 * Math.PI;

			while (_rotationAngle <= -2 * Math.PI)
				_rotationAngle = _rotationAngle + 2 * Math.PI;
		}

		private Coordinate2D GetCircularArcCenterFromEndpoints(Coordinate2D coord1, Coordinate2D coord2, double radius)
		{
			// Points and line arcs already carry their center, which is the given point or the
			// chord midpoint, so no circle construction is attempted.
			if (_isPoint || _isLine)
				return _center;

			Coordinate2D diff = coord2 - coord1;
			double distance = diff.Magnitude;
			Coordinate2D mid = coord1 + coord2;
			mid.Scale(0.5);

			// Below a diameter (with a tiny margin) the center sits off the chord midpoint. At or
			// beyond a diameter the midpoint itself is returned, which gives a half circle.
			if (distance < radius * 1.999999999999)
			{
				double distanceFromLine = distance * 0.5;
				if (distanceFromLine == 0)
				{
					throw new ArgumentException(GeometryResources.StartEndPointEqual);
				}
				else if (distanceFromLine > radius)   // elliptic arc
				{
					throw new ArgumentException(GeometryResources.InvalidAxes);
				}

				// This is the distance from the chord midpoint to the center. Worked example:
				// start (0,0), end (2,0), radius sqrt(2) gives distanceFromLine 1 and a result of
				// sqrt((1.414+1)(1.414-1)) = 1, so the center is (1,1) or (1,-1).
				double halfChord = Math.Sqrt((radius + distanceFromLine) * (radius - distanceFromLine));
				diff.Scale(0.5);
				Coordinate2D perpendicular;

				// Which side of the chord the center lies on depends on both orientation and
				// minor/major. A ccw minor arc and a cw major arc share the same side.
				if (_isCCW != _isMinor)
				{
					perpendicular = diff.GetPerpendicular(true);
				}
				else
				{
					perpendicular = diff.GetPerpendicular(false);
				}

				// diff was halved to distanceFromLine in length, so scaling by
				// halfChord/distanceFromLine gives the perpendicular exactly halfChord long.
				perpendicular.Scale(halfChord / distanceFromLine);
				mid = mid + perpendicular;
			}

			return mid;
		}

		private Coordinate2D GetEllipticArcCenterFromEndPoints(Coordinate2D startCoord, Coordinate2D endCoord)
		{
			// A zero ratio means the arc is a line, so the center is the chord midpoint. The
			// semi-major axis is not used.
			if (_minorMajorRatio == 0)  // the zero axis arc is a line
			{
				return (startCoord + endCoord) / 2;
			}

			if (_semiMajorAxis == 0)    // the zero axis arc is the point.
			{
				return startCoord;
			}

			// Move the coords to ellipse coord axes (x along major axis, y along minor).
			startCoord.Rotate(-_rotationAngle);
			endCoord.Rotate(-_rotationAngle);

			// The ellipse frame is scaled by 1/a on x and 1/b on y, which turns the ellipse into a
			// unit circle. The circular center solver is reused there with radius 1 and the result
			// is scaled and rotated back. This needs b > 0 and a > 0, which the two checks above
			// guarantee.
			double mAxis = _semiMajorAxis * _minorMajorRatio;

			// Make the springboard like ellipse a circle by dividing the y by the ratio;
			startCoord.X = (startCoord.X / _semiMajorAxis);
			startCoord.Y = (startCoord.Y / mAxis);
			endCoord.X = (endCoord.X / _semiMajorAxis);
			endCoord.Y = (endCoord.Y / mAxis);

			Coordinate2D newPoint = GetCircularArcCenterFromEndpoints(startCoord, endCoord, 1);

			// Put the point back on the ellipse, the mid point is no longer the mid point of that circle.
			newPoint.X = _semiMajorAxis * newPoint.X;
			newPoint.Y = mAxis * newPoint.Y;

			// Move the new center back to the origin orientation.
			newPoint.Rotate(_rotationAngle);

			return newPoint;
		}

		/// <summary>
		/// Handles updating things given all the arguments except the one thats changed in the setter.
		/// </summary>
		private void PutCoordsByAngle()
		{
			if (_isCircular)
			{
				PutCircularArcCoordsByAngle(_center, _startAngle, _centralAngle, _semiMajorAxis);
			}
			else
			{
				PutEllipticArcCoordsByAngle(_center, _startAngle, _centralAngle, _rotationAngle, _semiMajorAxis, _minorMajorRatio);
			}
		}

		/// <summary>
		/// Handles updating things given all the arguments except the one thats changed in the setter, but the orientation is based on the given arguments, not the previous arc orientation.
		/// </summary>
		private void PutCircularArcCoordsByAngle(Coordinate2D center, double SA, double CA, double inR, bool setStartEndPoints = true)
		{
			_isCircular = true;
			_rotationAngle = 0;
			_center = center;
			// The orientation to fall back on when the central angle is exactly 0: the current
			// orientation, or ccw when the builder is still empty.
			bool render = IsEmpty || _isCCW;
			// The central angle is wrapped into [-2pi, 2pi]. A value of exactly +-2pi stays a full
			// circle.
			while (CA > 2 * Math.PI)
				CA -= 2 * Math.PI;
			while (CA < -2 * Math.PI)
				CA += 2 * Math.PI;
			_semiMajorAxis = Math.Abs(inR);
			_minorMajorRatio = 1;
			_startAngle = SA;
			// A zero radius makes the arc a single point, and both end points are placed on the
			// center.
			_isPoint = (_semiMajorAxis == 0);    // when it is circular, and zero radius, then it is a point - treat like non-empty line (which does not exist).
			if (CA == 0)
			{
				_isCCW = render;
			}
			else
			{
				_isCCW = CA > 0;
			}
			_centralAngle = CA;
			_isMinor = GetIsMinor(CA);
			if (setStartEndPoints)
				PutStartEndCoordsByAngle(); // puts the start and end coordinates on the ellipse.

			// Angles are re-derived from the placed points, which also normalizes them. A point
			// arc keeps its angles as given because its points carry no direction.
			if (!_isPoint)
				UpdateAngles();
		}

		/// <summary>
		/// Puts the start and end coordinates on the ellipse given the values in the private fields.
		/// </summary>
		private void PutStartEndCoordsByAngle()
		{
			if (_isPoint)
			{
				_startPoint = _center.ToMapPoint();
				_endPoint = _center.ToMapPoint();
				return;
			}

			// this point just goes on the ellipse.  The end point will do the same thing.
			double x = _center.X + (_semiMajorAxis * Math.Cos(_startAngle));    // No rotation issues here.  This assumes that the semiMajorAxis has no ratio to it.
			double y = _center.Y + (_semiMajorAxis * Math.Sin(_startAngle));
			_startPoint = MapPointBuilderEx.CreateMapPoint(x, y);
			// instead of start and end angles being the same, we have to check if central angle is 2 pi.
			if (Math.Abs(Math.Abs(_centralAngle) - 2 * Math.PI) <= c_Fudge)  // this is when it is a circle, then just place the end point on top of the start point.
			{
				_endPoint = MapPointBuilderEx.CreateMapPoint(x, y);

			}
			else
			{
				x = _center.X + (_semiMajorAxis * Math.Cos(_startAngle + _centralAngle));    // No rotation issues here.  This assumes that the semiMajorAxis has no ratio to it.
				y = _center.Y + (_semiMajorAxis * Math.Sin(_startAngle + _centralAngle));
				_endPoint = MapPointBuilderEx.CreateMapPoint(x, y);
			}
		}

		private void PutEllipticArcCoordsByAngle(Coordinate2D center, double fromAngle, double centralAngle, double rotation, double semiMajor, double minorMajorRatio)
		{
			if (center.IsEmpty)
			{
				throw new ArgumentException();
			}

			// tells if the makes the arc contain only a point
			double tolerance = SpatialReference != null ? SpatialReference.XYTolerance : 1e-3;
			if (semiMajor <= tolerance)
			{
				_isPoint = true;
				_semiMajorAxis = 0;
			}

			_center = center;
			_semiMajorAxis = Math.Abs(semiMajor);
			_minorMajorRatio = Math.Abs(minorMajorRatio);

			_startAngle = fromAngle;
			// Make sure start angle is between pi and -pi.
			while (_startAngle > Math.PI)
				_startAngle -= 2 * Math.PI;
			while (_startAngle <= -Math.PI)
				_startAngle += 2 * Math.PI;

			_centralAngle = centralAngle;
			// make sure central angle is between -2pi and 2pi
			while (_centralAngle > 2 * Math.PI)
				_centralAngle -= 2 * Math.PI;
			while (_centralAngle < -2 * Math.PI)
				_centralAngle += 2 * Math.PI;

			_endAngle = _startAngle + _centralAngle;

			// Make sure end angle is between pi and -pi.
			while (_endAngle > Math.PI)
				_endAngle -= 2 * Math.PI;
			while (_endAngle <= -Math.PI)
				_endAngle += 2 * Math.PI;

			// axes coordinates .
			bool isLine = _isPoint ? _minorMajorRatio <= c_RatioEpsilon : _minorMajorRatio * semiMajor <= tolerance;
			if (isLine)
			{
				_minorMajorRatio = 0;
			}
			// Update circular and ratio values.
			_isCircular = _isPoint ? ((1 - _minorMajorRatio) <= c_RatioEpsilon) : (_semiMajorAxis * (1 - _minorMajorRatio)) <= tolerance;
			if (_isCircular && !_isPoint && !isLine)   // don't allow an ellipse arc to be set in the circle or point threshold.
			{
				_minorMajorRatio = 1;
			}
			_rotationAngle = _isCircular ? 0 : rotation;
			// Make sure the rotation angle is between -2 pi and 2 pi.
			NormalizeRotationAngle();

			// determine orientation
			if (centralAngle != 0)
			{
				_isCCW = centralAngle > 0;
			}

			_isMinor = GetIsMinor(double.NaN);

			if (_isPoint)
			{
				double x = _center.X;
				double y = _center.Y;
				_startPoint = MapPointBuilderEx.CreateMapPoint(x, y);
				_endPoint = MapPointBuilderEx.CreateMapPoint(x, y);
			}
			else
			{
				_startPoint = GetPointOnEllipticArcFromAngle(_startAngle).ToMapPoint();
				_endPoint = GetPointOnEllipticArcFromAngle(_endAngle).ToMapPoint();
			}
		}

		/// <summary>
		/// Updates the start or end points based on the update boolean.
		/// </summary>
		/// <param name="updateStart">Updates the start if true, the end if false.</param>
		private void UpdateEndPointByAngle(bool updateStart)
		{
			// Circles place points with cos/sin at the radius. Ellipses go through the polar-angle
			// solver.
			if (_isCircular)
				UpdateCircularArcEndPointByAngle(updateStart);
			else
				UpdateEllipticArcEndPointByAngle(updateStart);
		}

		/// <summary>
		/// Updates the start or end points based on the update boolean.
		/// </summary>
		/// <param name="updateStart">Updates the start if true, the end if false.</param>
		private void UpdateCircularArcEndPointByAngle(bool updateStart)
		{
			// Normalizing first keeps start, central and end angle consistent before one end point
			// is placed.
			NormalizeAngles();
			MapPointBuilderEx builder = (updateStart ? new MapPointBuilderEx(_startPoint) : new MapPointBuilderEx(_endPoint));
			Coordinate2D coord;
			if (_isPoint)
			{
				coord = _center;
			}
			else
			{
				// this point just goes on the ellipse.  The end point will do the same thing.
				double x = _center.X + (_semiMajorAxis * Math.Cos(_startAngle));    // No rotation issues here.  This assumes that the semiMajorAxis has no ratio to it.
				double y = _center.Y + (_semiMajorAxis * Math.Sin(_startAngle));

				if (updateStart)
				{
					coord = new Coordinate2D(x, y);
				}
				else
				{
					// the end point part:
					// instead of start and end angles being the same, we have to check if central angle is 2 pi.
					if (Math.Abs(Math.Abs(_centralAngle) - 2 * Math.PI) <= c_Fudge)  // this is when it is a circle, then just place the end point on top of the start point.
					{
						coord = new Coordinate2D(x, y);
					}
					else  // this is used to give the end point
					{
						x = _center.X + (_semiMajorAxis * Math.Cos(_startAngle + _centralAngle));    // No rotation issues here.  This assumes that the semiMajorAxis has no ratio to it.
						y = _center.Y + (_semiMajorAxis * Math.Sin(_startAngle + _centralAngle));
						coord = new Coordinate2D(x, y);
					}
				}
			}
			builder.SetValues(coord.X, coord.Y);
			if (updateStart)
			{
				_startPoint = builder.ToGeometry();
			}
			else
			{
				_endPoint = builder.ToGeometry();
			}
		}

		/// <summary>
		/// Updates the start or end points based on the update boolean.
		/// </summary>
		/// <param name="updateStart">Updates the start if true, the end if false.</param>
		private void UpdateEllipticArcEndPointByAngle(bool updateStart)
		{
			NormalizeAngles();
			MapPointBuilderEx builder = updateStart ? new MapPointBuilderEx(_startPoint) : new MapPointBuilderEx(_endPoint);
			if (_isPoint)
			{
				builder.SetValues(_center.X, _center.Y);
				if (updateStart)
				{
					_startPoint = builder.ToGeometry();
				}
				else
				{
					_endPoint = builder.ToGeometry();
				}
				return;
			}

			Coordinate2D coord;
			if (updateStart)
			{
				coord = GetPointOnEllipticArcFromAngle(_startAngle);
				builder.SetValues(coord.X, coord.Y);
				_startPoint = builder.ToGeometry();
			}
			else
			{
				coord = GetPointOnEllipticArcFromAngle(_endAngle);
				builder.SetValues(coord.X, coord.Y);
				_endPoint = builder.ToGeometry();
			}
		}

		/// <summary>
		/// Returns the point on the ellipse end with the given angle, also handling rotation.
		/// </summary>
		/// <param name="angle">Angle on the ellipse.</param>
		private Coordinate2D GetPointOnEllipticArcFromAngle(double angle)
		{
			// The angle here is the polar angle from the center in the ellipse's own frame, not
			// the parametric t of x=a*cos(t). The point is where the ray at that angle meets the
			// ellipse.
			double mAxis = _semiMajorAxis * _minorMajorRatio;
			double a2 = _semiMajorAxis * _semiMajorAxis;
			double ma2 = mAxis * mAxis;

			// even ellipses are easy to compute, we don't need to rotate first.
			while (angle > Math.PI)
				angle -= 2 * Math.PI;
			while (angle <= -Math.PI)
				angle += 2 * Math.PI;

			double x, y;
			Coordinate2D ptOnEl;
			// Exactly +-pi/2 is handled separately because tan there is huge or infinite. The
			// point is straight up or down the minor axis, with y = +-b.
			if ((angle == Math.PI / 2) || (angle == -Math.PI / 2))
			{
				x = 0;
				y = Math.Sign(angle) * mAxis;   // includes the axis orientation.
			}
			else
			{
				double tanTheta = Math.Tan(angle);

				if (tanTheta == 0)
				{
					x = angle == 0 ? _semiMajorAxis : -_semiMajorAxis;
					y = 0;
				}
				else
				{
					// tan loses the quadrant, so the sign of x is restored from whether the angle
					// lies in (-pi/2, pi/2), and the sign of y from whether it lies in [0, pi].
					bool outside = -Math.PI / 2 < angle && angle < Math.PI / 2;

					// x = a*b / sqrt(b^2 + a^2*tan^2). For a=2, b=1 and angle pi/4 this gives x =
					// 2/sqrt(5) = 0.894, and y = sqrt(1 - 0.8/4) = 0.894, so the point lies on the
					// line y=x as expected.
					x = (_semiMajorAxis * mAxis) / Math.Sqrt(ma2 + (a2 * tanTheta * tanTheta));

					if (!outside)
					{
						x = -x;
					}

					bool upside = 0 <= angle && angle <= Math.PI;

					y = mAxis * Math.Sqrt(1 - ((x * x) / a2));


					if (!upside)
					{
						y = -y;
					}
				}
			}

			ptOnEl = new Coordinate2D(x, y);

			// The point is rotated from the ellipse frame into map axes and then moved to the
			// center. A NaN rotation leaves the point unrotated.
			if (!double.IsNaN(_rotationAngle))
			{
				ptOnEl.Rotate(_rotationAngle);
			}

			ptOnEl += _center;
			return ptOnEl;
		}

		/// <returns>The radius of the circle whose arc of the given length has the given chord; 0 if both are 0, infinity if they are equal, NaN if the chord is longer.</returns>
		private static double GetRadiusFromArcAndChord(double arcDistance, double chordDistance)
		{
			// True when arc and chord have the same sign, both positive or both negative. The
			// returned radius keeps that sign and is negated otherwise, so callers that pass
			// absolute values always get a positive radius.
			bool bSameAngularOrientation = (((arcDistance > 0) && (chordDistance > 0)) !=
													   ((arcDistance < 0) && (chordDistance < 0)));
			arcDistance = Math.Abs(arcDistance);
			chordDistance = Math.Abs(chordDistance);

			if (arcDistance == 0 && chordDistance == 0)
			{
				return 0;
			}
			// Equal arc and chord means a straight line, which is a circle of infinite radius. A
			// chord longer than its arc cannot exist, so that case gives NaN.
			if (arcDistance == chordDistance)
			{
				return double.PositiveInfinity; // HUGE_VAL;
			}
			else if (arcDistance < chordDistance)
			{
				return double.NaN;
			}

			if (chordDistance > 0)
			{
				double dD = chordDistance / arcDistance;
				double x1 = 0, x2 = 0, x0 = 0;
				double func1, func0;

				// solve D = 1 - (sin(theta) / theta)
				// i.e. sin(theta) / theta = 1 - D ....(*)

				// sin function is steeper then  theta at near origin
				// and it has the same value as theta at 0. it follows
				// that theta will be greater than sin(theta) for positive
				// values near the the origin. As theta gets bigger sin(theta)
				// goes down to zero and then negative whereas theta keeps
				// increasing. so the sin and theta graphs will never meet again
				// after hitting zero.
				//
				// From the above facts, it follows that there is only one zero
				// of the function f(x)= sin(theta) - (1-D) * theta between 0 and 3.14
				// As theta is known to be between 0 and pie, the latter function must
				// be (-pie) at theta= 0 and 1-D as theta reches 0. Therefore  there
				// must be a solution for the function between 0 and pie and the
				// signs of the function values calculated for two adjacent
				// points in the range must indicate the solution point.
				// In the following block a function bisection workout is used
				// to find the value for theta which will satisfy the equation (*)
				//
				for (x1 = 0, x2 = Math.PI; x2 - x1 > 1E-9;)
				{
					x0 = (x1 + x2) * 0.5;

					func1 = Math.Sin(x0); //+-D * theta
					if (func1 > (dD * x0))
						x1 = x0;
					else
						x2 = x0;
				}

				double d = ((arcDistance * 0.5) / x0);
				return (bSameAngularOrientation == true) ? d : -d;
			}
			// Zero chord with a nonzero arc means the arc closes on itself as a full circle, so
			// radius = arc / 2pi. For example, an arc of 31.416 gives a radius of 5.
			return (arcDistance) / (2 * Math.PI);
		}

		/// <summary>
		/// Returns the points on the perp bisector of the segment between the start and end points that are at radius distance from either the start or end points.
		/// These points are the two possible points that are used for the center of the defining circle that goes through the start and end points.
		/// </summary>
		private Coordinate2D[] GetPointsAtRadiusOnPerpBisector()
		{
			CheckForNullOrEmptyEndPoints();

			Coordinate2D start = (Coordinate2D)_startPoint;
			Coordinate2D end = (Coordinate2D)_endPoint;

			// This is the perpendicular bisector of the start - end chord.
			ArcGIS.Core.Internal.Geometry.InternalGeometryLine perpBis = ArcGIS.Core.Internal.Geometry.InternalGeometryLine.GetPerpBisector(start, end);
			Coordinate2D coord2_1, coord2_2;    // the 2 points we may be returning.
			double xPoint, yPoint;

			double h = _semiMajorAxis;

			// The bisector is vertical when the chord is horizontal. The centers then sit directly
			// above and below the bisector's x at height sqrt(r^2 - (half chord)^2).
			if (perpBis.IsVertical)
			{
				xPoint = start.X;
				yPoint = start.Y;
				double x = perpBis.x;
				double dist = Math.Abs(x - xPoint);
				double udist = Math.Sqrt((h * h) - (dist * dist));
				coord2_1 = new Coordinate2D(x, yPoint + udist);
				coord2_2 = new Coordinate2D(x, yPoint - udist);
				return new Coordinate2D[2] { coord2_1, coord2_2 };
			}

			// midpoint
			Coordinate2D Pmid = Coordinate2D.Midpoint(start, end);
			xPoint = Pmid.X;
			yPoint = Pmid.Y;
			// length of the base of the triangle
			double pmbSquared = Coordinate2D.Distance(start, Pmid); // half of the start to end chord.

			// This is the offset from the chord midpoint along the bisector. The caller has
			// already rejected a chord longer than 2r, so the square root is of a non-negative
			// number.
			double dy = Math.Sqrt(h * h - pmbSquared * pmbSquared);   // calc height

			double slope = perpBis.m;
			double slopeSquare = slope * slope;
			double yIntercept = perpBis.b;

			// Moving dy along a line of slope m changes x by dy/sqrt(1+m^2). The two signs give
			// the two candidate centers, and y is read back from the bisector's equation.
			double xVal = dy / Math.Sqrt(1 + slopeSquare) + xPoint;
			double yVal = slope * xVal + yIntercept;
			coord2_1 = new Coordinate2D(xVal, yVal);

			xVal = (-dy) / Math.Sqrt(1 + slopeSquare) + xPoint;
			yVal = slope * xVal + yIntercept;
			coord2_2 = new Coordinate2D(xVal, yVal);

			return new Coordinate2D[2] { coord2_1, coord2_2 };
		}

		/// <summary>
		/// Gives a line segment of a given length starting at either the start or end points
		/// of the given line segment.  This will be in the direction of the line segment.
		/// </summary>
		private static LineSegment GetTangentToLineSegment(LineSegment line, bool atStart, double length)
		{
			Coordinate2D start = line.StartCoordinate;
			Coordinate2D tangent = line.EndCoordinate - start;
			double tanMag = tangent.Magnitude;
			// A zero-length segment has no direction, so an empty line is returned.
			if (tanMag == 0)
			{
				Coordinate2D empty1 = Coordinate2D.ConstructEmpty();
				Coordinate2D empty2 = Coordinate2D.ConstructEmpty();
				return LineBuilderEx.CreateLineSegment(empty1, empty2);
			}
			// The length is turned into a fraction of the segment so the returned line can be laid
			// along the segment vector. A negative length points back along the line.
			length = length / tanMag;
			double tang = atStart ? 0 : 1;
			Coordinate2D coord = start + (tang * tangent);
			Coordinate2D end = start + ((tang + length) * tangent);
			return LineBuilderEx.CreateLineSegment(coord, end);
		}

		/// <summary>
		/// This gives a line that is perpendicular to the arc and starts at the tangent to by the length.
		/// </summary>
		private LineSegment GetTangentToCircularArcSegment(EllipticArcSegment circularArc, bool atStart, double length)
		{
			Coordinate2D end;
			double t = atStart ? 0 : 1;
			double angle = circularArc.StartAngle + (t * circularArc.CentralAngle);
			Coordinate2D tangent = new Coordinate2D(Math.Cos(angle), Math.Sin(angle));
			Coordinate2D start = atStart ? circularArc.StartCoordinate : circularArc.EndCoordinate;
			// On a circle the tangent is perpendicular to the radius direction, and which
			// perpendicular is chosen depends on the arc's orientation.
			end = start - (length * tangent.GetPerpendicular(circularArc.IsCounterClockwise));
			return LineBuilderEx.CreateLineSegment(start, end);
		}

		/// <summary>
		/// This converts the ellipticarc to setup the tangent point correctly and to get the orientation correct.
		/// </summary>
		private LineSegment GetTangentToEllipticArcSegment(EllipticArcSegment ellipticArc, bool atStart, double length)
		{
			Coordinate2D coord = atStart ? ellipticArc.StartCoordinate : ellipticArc.EndCoordinate;
			Coordinate2D end;
			double aSq = ellipticArc.SemiMajorAxis * ellipticArc.SemiMajorAxis;
			double bSq = ellipticArc.SemiMinorAxis * ellipticArc.SemiMinorAxis;
			Coordinate2D diff = coord - ellipticArc.CenterPoint;
			diff.Rotate(-ellipticArc.RotationAngle);
			// In the ellipse's own frame the tangent at (x,y) points along (-a^2*y, b^2*x), the
			// perpendicular to the gradient (x/a^2, y/b^2). It is flipped for cw arcs, made unit
			// length and rotated back to map axes.
			Coordinate2D unTangent = new Coordinate2D(-aSq * diff.Y, bSq * diff.X);
			if (!ellipticArc.IsCounterClockwise)
				unTangent = -1 * unTangent;
			unTangent = (1 / unTangent.Magnitude) * unTangent;
			unTangent.Rotate(ellipticArc.RotationAngle);
			end = coord + (length * unTangent);
			return LineBuilderEx.CreateLineSegment(coord, end);
		}

		/// <summary>
		/// Gives a line of the given length along the tangent of the cubic bezier at its start or end.
		/// </summary>
		private LineSegment GetTangentToCubicBezierSegment(CubicBezierSegment cubicBezier, bool atStart, ArcOrientation orientation, double length)
		{
			Coordinate2D tangent;
			if (atStart)
			{
				// The tangent of a cubic Bezier at an end runs along the nearest control point. It
				// is reversed for ccw so the offset lands on the correct side.
				tangent = cubicBezier.ControlPoint1 - cubicBezier.StartCoordinate;
			}
			else
			{
				tangent = cubicBezier.EndCoordinate - cubicBezier.ControlPoint2;
			}
			tangent.Magnitude = length;
			if (orientation == ArcOrientation.ArcCounterClockwise)
			{
				tangent = -1 * tangent;
			}
			Coordinate2D start = atStart ? cubicBezier.StartCoordinate : cubicBezier.EndCoordinate;
			Coordinate2D end = start + tangent;
			return LineBuilderEx.CreateLineSegment(start, end);
		}

		/// <summary>
		/// Basically just switches the orientation of the start and end points, and the direction properties to match.
		/// </summary>
		private void ReverseOrientation()
		{
			MapPoint temp = _startPoint;
			_startPoint = _endPoint;
			_endPoint = temp;
			_isCCW = !_isCCW;
			UpdateAngles();
		}

		/// <summary>
		/// Returns the xy tolerance of the spatial reference, or, if the spatial reference
		/// is null, an estimate from the size of the arc.
		/// </summary>
		private double GetToleranceForUpdate()
		{
			if (SpatialReference != null)
			{
				return SpatialReference.XYTolerance;
			}

			// else estimate an xytolerance
			double extent;
			if (this._isLine)
			{
				Coordinate2D tmp = EndPoint.Coordinate2D - StartPoint.Coordinate2D;
				extent = tmp.Magnitude;
			}
			else
			{
				extent = _semiMajorAxis;
			}
			// Without a spatial reference the tolerance is the arc's extent divided by
			// Int64.MaxValue, about extent * 1.1e-19. Only a practically exact zero then counts as
			// degenerate.
			return extent/Int64.MaxValue;
		}

		private bool GetIsMinor(double centralAngle = double.NaN)
		{
			// Strictly less than pi, so an exact half circle counts as major.
			return (Math.Abs(double.IsNaN(centralAngle) ? _centralAngle : centralAngle) < Math.PI);
		}

		#endregion

		#region Public Access to Private Methods

		/// <summary>
		/// Tells whether or not a given point is on the arc - you should only call this with this public method.
		/// </summary>
		/// <param name="point">A point to check if on the arc.</param>
		internal bool PointIsOnArc(MapPoint point)
		{
			if (_isCircular)
				return PointIsOnCircle(point);
			return PointIsOnEllipse(point);
		}

		/// <summary>
		/// Tells if a point is on a circle, using given center and radius.
		/// </summary>
		/// <param name="point">The point to check if it is on the circle.</param>
		internal bool PointIsOnCircle(MapPoint point)
		{
			double x = point.X;
			double y = point.Y;
			double c_x = _center.X;
			double c_y = _center.Y;
			double x_pos = (x - c_x) * (x - c_x);
			double y_pos = (y - c_y) * (y - c_y);

			// Squared distances are compared with an absolute 1e-12, so the allowed slack is in
			// squared map units and does not grow with the radius.
			return (Math.Abs(x_pos + y_pos - (_semiMajorAxis * _semiMajorAxis)) < c_Fudge);
		}

		/// <summary>
		/// Tells if a point is on the ellipse, using the values on the arc for center, radius, and rotation angle.
		/// </summary>
		/// <param name="point">The point to check if it is on the circle.</param>
		internal bool PointIsOnEllipse(MapPoint point)
		{
			// The point is rotated into the ellipse frame and tested against x^2/a^2 + y^2/b^2 = 1
			// with an absolute margin of 1e-12.
			double x_pos_point_rot = ((point.X - _center.X) * Math.Cos(_rotationAngle)) + ((point.Y - _center.Y) * Math.Sin(_rotationAngle));
			double x_pos = x_pos_point_rot * x_pos_point_rot;
			double y_pos_point_rot = ((point.X - _center.X) * Math.Sin(_rotationAngle)) - ((point.Y - _center.Y) * Math.Cos(_rotationAngle));
			double y_pos = y_pos_point_rot * y_pos_point_rot;
			double mAxis = _semiMajorAxis * _minorMajorRatio;
			double aSq = x_pos / (_semiMajorAxis * _semiMajorAxis);
			double mSq = y_pos / (mAxis * mAxis);
			return (Math.Abs(aSq + mSq - 1.0) < c_Fudge);
		}
		#endregion

		#region Private Static Methods

		private static bool PointIsOnRightSide(Coordinate2D origin, Coordinate2D p1, Coordinate2D p2)
		{
			double cross = Coordinate2D.CrossProduct(origin, p1, p2);
			// True when the cross product of origin->p1 and origin->p2 is strictly positive.
			// Collinear points give false.
			return (cross > 0);
		}

		private static bool PointsAreCollinear(Coordinate2D p1, Coordinate2D p2, Coordinate2D p3)
		{
			ArcGIS.Core.Internal.Geometry.InternalGeometryLine l1 = new ArcGIS.Core.Internal.Geometry.InternalGeometryLine(p1, p2);
			ArcGIS.Core.Internal.Geometry.InternalGeometryLine l2 = new ArcGIS.Core.Internal.Geometry.InternalGeometryLine(p2, p3);
			ArcGIS.Core.Internal.Geometry.InternalGeometryLine l3 = new ArcGIS.Core.Internal.Geometry.InternalGeometryLine(p1, p3);

			if (l1.IsVertical)
			{
				return l2.IsVertical && l1.x == l2.x && l3.IsVertical && l1.x == l3.x;
			}

			// Collinearity is decided by exact slope and intercept equality. Points that are
			// nearly but not exactly collinear count as non-collinear.
			return l1.m == l2.m && l1.b == l2.b && l1.m == l3.m && l1.b == l3.b;
		}
		#endregion

		#region Exception Methods

		/// <summary>
		/// Throws an exception if either of the end points are null or empty.
		/// </summary>
		private void CheckForNullOrEmptyEndPoints()
		{
			if (_startPoint == null || _endPoint == null || _startPoint.IsEmpty || _endPoint.IsEmpty)
			{
				const int hr = /*E_INVALIDARG*/-2147188935;
				throw new Core.Geometry.Exceptions.GeometryException(hr, null);
			}
		}

		/// <summary>
		/// Throws an exception if any of the 3 points are null or empty.
		/// </summary>
		private void CheckForNullOrEmptyPoints()
		{
			if (_startPoint == null || _endPoint == null || _startPoint.IsEmpty || _endPoint.IsEmpty || _center.IsEmpty)
			{
				const int hr = /*E_INVALIDARG*/-2147188935;
				throw new Core.Geometry.Exceptions.GeometryException(hr, null);
			}
		}

		#endregion

		#region Private Static Methods For Fillets

		/// <summary>
		/// Copies every defining field directly from the segment, with no re-derivation. The
		/// spatial reference is the one passed in, or the segment's when it is null.
		/// </summary>
		private void SetPropertiesFromEllipticArc(EllipticArcSegment ellipticArc, SpatialReference spatialReference)
		{
			Internal.Utilities.CheckForNullSegment(ellipticArc);
			_center = ellipticArc.CenterPoint;
			_centralAngle = ellipticArc.CentralAngle;
			_endAngle = ellipticArc.EndAngle;
			_endPoint = ellipticArc.EndPoint;
			_isCircular = ellipticArc.IsCircular;
			_isMinor = ellipticArc.IsMinor;
			_isCCW = ellipticArc.IsCounterClockwise;
			_rotationAngle = ellipticArc.RotationAngle;
			_startAngle = ellipticArc.StartAngle;
			_startPoint = ellipticArc.StartPoint;
			_semiMajorAxis = ellipticArc.SemiMajorAxis;
			_minorMajorRatio = ellipticArc.MinorMajorRatio;
			this.SpatialReference = spatialReference ?? ellipticArc.SpatialReference;
		}

		private static Tuple<double, double> QueryFilletRadiusRangeLineLine(LineSegment segment1, LineSegment segment2, Coordinate2D hintPoint)
		{
			Coordinate2D line1point, through, line2point;

			// through is the intersection of the two lines. line1Point and line2Point are one unit
			// from it along each line, on the hint's side, so the ReturnT results below are
			// distances from the corner.
			GetFilletHintPointLineLine(segment1, segment2, hintPoint, out line1point, out through, out line2point);

			/* Compute ratio of line1 */

			double max1, min1;

			double ret = ReturnT(segment1.StartCoordinate, through, line1point);

			double v = ret > 0 ? ret : 0;
			min1 = v;
			max1 = v;

			ret = ReturnT(segment1.EndCoordinate, through, line1point);
			if (ret < 0)
			{
				ret = 0;
			}
			if (min1 < ret)
				min1 = ret;
			else if (max1 > ret)
				max1 = ret;

			/* Compute ratio of line2 */

			double max2, min2;

			ret = ReturnT(segment2.StartCoordinate, through, line2point);

			v = ret > 0 ? ret : 0;
			max2 = v;
			min2 = v;

			ret = ReturnT(segment2.EndCoordinate, through, line2point);

			if (ret < 0)
			{
				ret = 0;
			}

			if (max2 < ret)
				max2 = ret;
			else if (min2 > ret)
				min2 = ret;

			if (min1 > max2)
				min1 = max2;
			if (max1 < min2)
				max1 = min2;


			/* If the maximum size is 0 or less than the minimum, then there is no fillet */
			if (min1 == 0 || min1 < max1)
			{
				return new Tuple<double, double>(-1, -1);
			}

			/* Compute the angle bewtween the points - remember, 0 to 2 Pi */
			double theta = Math.Abs(Coordinate2D.Angle(through, line1point, line2point));
			if (theta > Math.PI)
			{
				theta = 2 * Math.PI - theta;
			}
			double fudge = 0.000000001;
			// Nearly straight or nearly reversed lines leave no usable corner angle.
			if ((theta < fudge) || (theta > (Math.PI - fudge)))
			{
				return new Tuple<double, double>(-1, -1);
			}

			/* Convert the angle to half angle */
			theta = theta * 0.5;

			/* Compute the returned ranges of radiues */
			double tanTheta = Math.Tan(theta);

			// A fillet of radius r touches both lines at distance d from the corner, where r =
			// d*tan(half the corner angle). For a right angle, a tangent distance of 3 gives
			// radius 3.
			return new Tuple<double, double>(max1 * tanTheta, min1 * tanTheta);
		}

		private static Tuple<double, double> QueryFilletRadiusRangeLineArc(LineSegment lineSegment, EllipticArcSegment arc, Coordinate2D hintPoint)
		{
			if (!arc.IsCircular)
			{
				throw new ArgumentException(GeometryResources.EllipticArcNotCircular);
			}

			Coordinate2D segStart = lineSegment.StartCoordinate;
			Coordinate2D segEnd = lineSegment.EndCoordinate;
			Coordinate2D center = arc.CenterPoint;
			bool isOnRightSide = PointIsOnRightSide(segStart, hintPoint, segEnd);
			// Outside or inside the arc's circle decides whether fillets grow the circle or shrink
			// it.
			bool isOutside = (hintPoint - center).Magnitude > arc.SemiMajorAxis;
			Coordinate2D endpt2, point1, pointOnArc;
			double max = double.MaxValue, min = -1;
			ArcGIS.Core.Internal.Geometry.InternalGeometryLine line1 = new ArcGIS.Core.Internal.Geometry.InternalGeometryLine(lineSegment);
			if (isOutside)
			{
				if (!line1.CircleIntersects(arc))
				{
					/* Test the parallel straight case if possible */
					if (isOnRightSide != PointIsOnRightSide(segStart, center, segEnd))
					{
						return new Tuple<double, double>(-1, -1);
					}
					endpt2 = center + (segEnd - segStart).GetPerpendicular(!isOnRightSide);
					Coordinate2D int1p, int2p;
					int iint = ArcGIS.Core.Internal.Geometry.InternalGeometryLine.LineCircularArcIntersection(center, endpt2, arc, out int1p, out int2p);
					point1 = int1p;
					if (iint > 0)
					{
						if (int1p.DistanceAlongSegment(LineBuilderEx.CreateLineSegment(center, endpt2), true) < 0)
						{
							point1 = int2p;
						}
					}
					pointOnArc = line1.LineIntersection(center, endpt2);

					if (!point1.IsEmpty && !pointOnArc.IsEmpty)
					{
						// With the line clear of the circle, the widest fillet spans half the gap
						// along the normal from the center.
						max = 0.5 * (point1 - pointOnArc).Magnitude;
					}
				}
			}
			else
			{
				endpt2 = center + (segEnd - segStart).GetPerpendicular(isOnRightSide);
				Coordinate2D int1p, int2p;
				int iint = ArcGIS.Core.Internal.Geometry.InternalGeometryLine.LineCircularArcIntersection(center, endpt2, arc, out int1p, out int2p);
				point1 = int1p;
				if (iint > 0)
				{
					if (int1p.DistanceAlongSegment(LineBuilderEx.CreateLineSegment(center, endpt2), true) < 0)
					{
						point1 = int2p;
					}
				}

				pointOnArc = line1.LineIntersection(center, endpt2);

				if (!point1.IsEmpty && !pointOnArc.IsEmpty)
				{
					min = 0.5 * (point1 - pointOnArc).Magnitude;
				}
			}

			/* If the line and arc intersect, compute fillet using point at intersection */
			Coordinate2D pi1, pi2;
			int inter = line1.CircleIntersection(arc, out pi1, out pi2);
			if (inter > 0)
			{
				Coordinate2D nearPt;
				if (inter == 2)
				{
					nearPt = (pi1 - hintPoint).MagnitudeSquared <= (pi2 - hintPoint).MagnitudeSquared ? pi1 : pi2;
				}
				else
				{
					nearPt = pi1;
				}
				if (nearPt.IsOnCircularArc(arc) && nearPt.IsOnLineSegment(lineSegment))
				{
					// A real crossing of the line and the arc near the hint allows radii down to
					// 0.
					max = 0;
				}
			}

			/* Compute fillet using the start and end points of the segment */
			EllipticArcSegment fillet1Segment = ConstructFilletPointLineArc(lineSegment, arc, hintPoint, lineSegment.StartCoordinate);
			if (fillet1Segment != null)
			{
				double c1 = Math.Atan2(fillet1Segment.EndCoordinate.Y - center.Y, fillet1Segment.EndCoordinate.X - center.X);
				double t1 = ReturnT(c1, arc);
				if (((0 <= t1) && (t1 <= 1)))
				{
					double r = fillet1Segment.SemiMajorAxis;
					if (max > r)
						max = r;
					if (min < r)
						min = r;
				}
			}

			fillet1Segment = ConstructFilletPointLineArc(lineSegment, arc, hintPoint, lineSegment.EndCoordinate);
			if (fillet1Segment != null)
			{
				double c2 = Math.Atan2(fillet1Segment.EndCoordinate.Y - center.Y, fillet1Segment.EndCoordinate.X - center.X);
				double t2 = ReturnT(c2, arc);
				if (((0 <= t2) && (t2 <= 1)))
				{
					double r = fillet1Segment.SemiMajorAxis;
					if (max > r)
						max = r;
					if (min < r)
						min = r;
				}
			}

			/* Compute fillet using the start and end points of the arc */
			fillet1Segment = ConstructFilletPointLineArc(lineSegment, arc, hintPoint, arc.StartCoordinate);
			if (fillet1Segment != null)
			{
				double c3 = ReturnT(fillet1Segment.EndCoordinate, segStart, segEnd);
				if (((0 <= c3) && (c3 <= 1)))
				{
					double r = fillet1Segment.SemiMajorAxis;
					if (max > r)
						max = r;
					if (min < r)
						min = r;
				}
			}

			fillet1Segment = ConstructFilletPointLineArc(lineSegment, arc, hintPoint, arc.EndCoordinate);

			if (fillet1Segment != null)
			{
				double t4 = ReturnT(fillet1Segment.EndCoordinate, arc.StartCoordinate, arc.EndCoordinate);
				if (((0 <= t4) && (t4 <= 1)))
				{
					double r = fillet1Segment.SemiMajorAxis;
					if (max > r)
						max = r;
					if (min < r)
						min = r;
				}
			}

			if (max == double.MaxValue)
			{
				return new Tuple<double, double>(-1, -1);
			}

			return new Tuple<double, double>(max, min);
		}

		private static Tuple<double, double> QueryFilletRadiusRangeArcArc(EllipticArcSegment arc1, EllipticArcSegment arc2, Coordinate2D hintPoint)
		{
			if (!arc1.IsCircular || !arc2.IsCircular)
			{
				throw new ArgumentException(GeometryResources.EllipticArcNotCircular);
			}

			double max = double.MaxValue;
			double min = -1;

			Coordinate2D center1 = arc1.CenterPoint, center2 = arc2.CenterPoint;
			double radius1 = arc1.SemiMajorAxis, radius2 = arc2.SemiMajorAxis;
			// These flags mean "hint outside circle 1" and "hint outside circle 2", whatever the
			// names suggest.
			bool isOnRightSide1 = (hintPoint - center1).Magnitude > radius1, isOnRightSide2 = (hintPoint - center2).Magnitude > radius2;
			Coordinate2D unitCenters = (center2 - center1).GetUnitVector();

			Coordinate2D point1 = center1 + (radius1 * unitCenters),
							 point2 = center2 - (radius2 * unitCenters);

			double centerDistance = (center2 - center1).Magnitude;

			double t1 = ReturnT(point1, arc1);
			double t2 = ReturnT(point2, arc2);

			Coordinate2D int1p, int2p;
			int iint = CircleCircleIntersection(radius1, center1, radius2, center2, out int1p, out int2p);
			if (iint < 2)
			{
				// Circles apart or touching externally only take a fillet when the hint lies
				// outside both of them.
				if (centerDistance >= radius1 + radius2 - c_Fudge)
				{
					// circles are external - they don't intersect - can have non-parallel tangent - minimum fillet is created by connecting both sides tangent to the circles directed at eachother
					if (!(isOnRightSide1 && isOnRightSide2))
					{
						return new Tuple<double, double>(-1, -1);
					}
					if ((t1 <= 1) && (t2 <= 1))
						max = 0.5 * (centerDistance - radius1 - radius2);
				}
				else
				{
					// circles are internal
					if ((radius1 <= radius2 && !isOnRightSide1 && isOnRightSide2) || (radius2 <= radius1 && !isOnRightSide2 && isOnRightSide1))
					{
						return new Tuple<double, double>(-1, -1);
					}
					if (centerDistance <= c_Fudge)    // concentric circles
					{
						double c_danchor1 = ReturnT(arc2.StartCoordinate, arc1); // tangent could be an arc also - or a common line start or end
						double c_danchor2 = ReturnT(arc2.EndCoordinate, arc1);   // tangent could be an arc also - or a common line start or end
						if ((0 <= c_danchor1 && c_danchor1 <= 1) || (0 <= c_danchor2 && c_danchor2 <= 1))
						{
							// With concentric circles the fillet fits the ring, half of |r1 - r2|.
							max = 0.5 * Math.Abs(radius1 - radius2);
						}
					}
					else
					{
						// compute the "widest" fillet for each direction
						Coordinate2D tangentTransition1 = radius1 * (center1 - unitCenters),
										 tangentTransition2 = radius2 * (center2 - unitCenters);

						double td1 = ReturnT(tangentTransition1, arc1),
								 td2 = ReturnT(tangentTransition2, arc2); // tangent could be an arc also - or a common line start or end

						double fillet1 = 0.5 * (Math.Abs(radius2 - radius1) - centerDistance); // inner tangent fillet
						double fillet2 = 0.5 * (Math.Abs(radius2 - radius1) + centerDistance); // outer tangent fillet

						bool matchAll = (tangentTransition1 - point2).MagnitudeSquared < (tangentTransition2 - point1).MagnitudeSquared;

						if (td1 <= 1 && t2 <= 1)
						{
							if (matchAll)
							{
								max = fillet1 < fillet2 ? fillet1 : fillet2;
							}
							else
							{
								max = fillet1 < fillet2 ? fillet2 : fillet1;
							}

							if (td2 <= 1 && t1 <= 1)  // tangent could be an arc also - or a common line start or end
							{
								if (matchAll)
								{
									max = fillet1 < fillet2 ? fillet2 : fillet1;
								}
								else
								{
									max = fillet1 < fillet2 ? fillet1 : fillet2;
								}
							}
						}  // end both tangent points on fillets
					} // end circles are internal and neither point is on the other arc
				} // end internal and external circles
			}  // end circles do not intersect
			else if (!(isOnRightSide1 || isOnRightSide2))
			{
				// circles intersect and the hint is inside both of them
				if ((t1 <= 1) && (t2 <= 1))
				{
					min = 0.5 * (radius1 + radius2 - centerDistance);
				}
			}
			else if (isOnRightSide1 && !isOnRightSide2)
			{
				point2 = radius2 * (center2 + unitCenters);
				t2 = ReturnT(point2, arc2);
				if ((t1 <= 1) && (t2 <= 1))
				{
					min = 0.5 * (radius2 + centerDistance - radius1);
				}
			}
			else if (!isOnRightSide1 && isOnRightSide2)
			{
				point1 = radius1 * (center1 - unitCenters);
				t1 = ReturnT(point1, arc1);
				if ((t1 < 1) && (t2 <= 1))
				{
					min = 0.5 * (radius1 + centerDistance - radius2);
				}
			}

			if (iint > 0)
			{
				int ix = 0;
				if (iint == 2)
				{
					if ((int1p - hintPoint).MagnitudeSquared > (int2p - hintPoint).MagnitudeSquared)
					{
						ix = 1;
					}
				}
				Coordinate2D nearPt = ix == 0 ? int1p : int2p;
				if (nearPt.IsOnCircularArc(arc1) && nearPt.IsOnCircularArc(arc2))
				{
					max = 0;
				}
			}
			else if (!(isOnRightSide1 || isOnRightSide2)) // no intersection and the hint is inside both circles - no fillet
			{
				return new Tuple<double, double>(-1, -1);
			}

			double thisMin = -1;
			EllipticArcSegment fillet;
			fillet = ConstructFilletPointArcArc(arc1, arc2, hintPoint, arc1.StartCoordinate);
			if (fillet != null)
			{
				double tEnd = ReturnT(fillet.EndCoordinate, arc2);
				if (((0 <= tEnd) && (tEnd <= 1)))
				{
					thisMin = fillet.SemiMajorAxis;
					if (max > thisMin)
					{
						max = thisMin;
					}
					if (min < thisMin)
					{
						min = thisMin;
					}
				}
			}

			fillet = ConstructFilletPointArcArc(arc1, arc2, hintPoint, arc1.EndCoordinate);
			if (fillet != null)
			{
				double c2 = ReturnT(fillet.EndCoordinate, arc2);
				if (((0 <= c2) && (c2 <= 1)))
				{
					thisMin = fillet.SemiMajorAxis;
					if (max > thisMin)
					{
						max = thisMin;
					}
					if (min < thisMin)
					{
						min = thisMin;
					}
				}
			}

			fillet = ConstructFilletPointArcArc(arc1, arc2, hintPoint, arc2.StartCoordinate);
			if (fillet != null)
			{
				double c3 = ReturnT(fillet.EndCoordinate, arc1);
				if (((0 <= c3) && (c3 <= 1)))
				{
					thisMin = fillet.SemiMajorAxis;
					if (max > thisMin)
					{
						max = thisMin;
					}
					if (min < thisMin)
					{
						min = thisMin;
					}
				}
			}

			fillet = ConstructFilletPointArcArc(arc1, arc2, hintPoint, arc2.EndCoordinate);
			if (fillet != null)
			{
				double c4 = ReturnT(fillet.EndCoordinate, arc1);
				if (((0 <= c4) && (c4 <= 1)))
				{
					thisMin = fillet.SemiMajorAxis;
					if (max > thisMin)
					{
						max = thisMin;
					}
					if (min < thisMin)
					{
						min = thisMin;
					}
				}
			}

			// A max still at MaxValue means nothing constrained it, so there is no fillet.
			if (max == double.MaxValue)
			{
				return new Tuple<double, double>(-1, -1);
			}
			return new Tuple<double, double>(max, min);
		}

		private static bool GetFilletHintPointLineLine(LineSegment segment1, LineSegment segment2, Coordinate2D hintPoint,
															 out Coordinate2D line1Point, out Coordinate2D through, out Coordinate2D line2Point)
		{
			ArcGIS.Core.Internal.Geometry.InternalGeometryLine line1 = new ArcGIS.Core.Internal.Geometry.InternalGeometryLine(segment1);
			ArcGIS.Core.Internal.Geometry.InternalGeometryLine line2 = new ArcGIS.Core.Internal.Geometry.InternalGeometryLine(segment2);

			through = line1.LineIntersection(line2);

			// A line through the hint, parallel to segment2, meets line1 on the hint's side of the
			// corner. Normalizing keeps only the direction, at unit length.
			ArcGIS.Core.Internal.Geometry.InternalGeometryLine line1to2 = new ArcGIS.Core.Internal.Geometry.InternalGeometryLine(hintPoint, hintPoint + (segment2.StartCoordinate - segment2.EndCoordinate));
			line1Point = line1to2.LineIntersection(line1);
			line1Point = line1Point - through;
			line1Point.Normalize();
			line1Point = line1Point + through;

			ArcGIS.Core.Internal.Geometry.InternalGeometryLine line2to1 = new ArcGIS.Core.Internal.Geometry.InternalGeometryLine(hintPoint, hintPoint + (segment1.StartCoordinate - segment1.EndCoordinate));
			line2Point = line2to1.LineIntersection(line2);
			line2Point = line2Point - through;
			line2Point.Normalize();
			line2Point = line2Point + through;

			return true;
		}

		private static EllipticArcSegment ConstructFilletPointLineArc(LineSegment lineSegment, EllipticArcSegment arc, Coordinate2D hintPoint, Coordinate2D startPoint)
		{
			Coordinate2D segmentStart = lineSegment.StartCoordinate;
			Coordinate2D segmentEnd = lineSegment.EndCoordinate;
			Coordinate2D center = arc.CenterPoint;
			bool isRight = PointIsOnRightSide(segmentStart, hintPoint, segmentEnd);
			bool isOutside = (hintPoint - center).Magnitude > arc.SemiMajorAxis;

			/* Compute normal to segment*/
			Coordinate2D unitLine = (segmentEnd - segmentStart).GetPerpendicular(true);
			/* Compute segment intersection with given point */
			Coordinate2D pointOnLine = center + unitLine;   // a point off the center along the normal, used only to make a line through the center.
			ArcGIS.Core.Internal.Geometry.InternalGeometryLine lineA = new ArcGIS.Core.Internal.Geometry.InternalGeometryLine(pointOnLine, center);
			// A hint on the normal through the center gives no side to choose, so there is no
			// fillet.
			if (lineA.PointIsOnLine(hintPoint))
			{
				return null;
			}

			bool isOnNormal = PointIsOnRightSide(center, hintPoint, pointOnLine);
			/* Intersection first with closest point on segment */
			Coordinate2D coord1, coord2, coord3;
			coord3 = Coordinate2D.ConstructEmpty();
			ArcGIS.Core.Internal.Geometry.InternalGeometryLine line = new ArcGIS.Core.Internal.Geometry.InternalGeometryLine(lineSegment);
			// Starting from the segment or from the arc depends on which one the input point is
			// nearer to.
			if (startPoint.Distance(lineSegment) < GetNearestPointAndDistance(arc, startPoint, out Coordinate2D lPoint))
			{
				Coordinate2D pointOnSeg;
				line.GetNearestPointAndDistance(startPoint, out pointOnSeg);
				if ((hintPoint - center).Magnitude > arc.SemiMajorAxis != (pointOnSeg - center).Magnitude > arc.SemiMajorAxis)
				{
					return null;
				}
				bool isOnNormalSeg = PointIsOnRightSide(center, pointOnSeg, pointOnLine);
				if (isOnNormal != isOnNormalSeg)
				{
					return null;
				}
				if (!EqualDistance(pointOnSeg - (segmentEnd - segmentStart).GetPerpendicular(isRight), pointOnSeg, true, arc, isOutside, out coord3))
				{
					return null;
				}
				Coordinate2D ptOnArc = coord3 - center;
				ptOnArc.Magnitude = arc.SemiMajorAxis;
				ptOnArc += center;
				coord1 = pointOnSeg;
				coord2 = ptOnArc;
			}
			else
			{
				Coordinate2D ptOnArc;
				GetNearestPointAndDistance(arc, startPoint, out ptOnArc);
				bool isOnNormalArc = PointIsOnRightSide(center, ptOnArc, pointOnLine);
				if (isRight != isOnNormalArc)
				{
					return null;
				}
				if (!EqualDistance(center, ptOnArc, isOutside, lineSegment, isRight, out coord3))
				{
					return null;
				}
				line.GetNearestPointAndDistance(coord3, out coord2);
				coord1 = ptOnArc;
			}

			ArcOrientation orientation = Coordinate2D.CrossProduct(center, coord1, coord2) > 0 ? ArcOrientation.ArcCounterClockwise : ArcOrientation.ArcClockwise;
			return CreateCircularArc(coord1.ToMapPoint(), coord2.ToMapPoint(), coord3, orientation, arc.SpatialReference);
		}

		private static EllipticArcSegment ConstructFilletPointArcArc(EllipticArcSegment arc1, EllipticArcSegment arc2, Coordinate2D hintPoint, Coordinate2D inputPoint)
		{
			// Make sure we start from the arc with the closer nearest input point
			EllipticArcSegment arcA = arc1;
			EllipticArcSegment arcB = arc2;
			Coordinate2D pointOnA, pointOnB;
			// The search starts from whichever arc lies nearer the input point.
			if (GetNearestPointAndDistance(arc1, inputPoint, out pointOnA) > GetNearestPointAndDistance(arc2, inputPoint, out pointOnB))
			{
				arcA = arc2;
				arcB = arc1;
			}

			Coordinate2D centerA = arcA.CenterPoint, centerB = arcB.CenterPoint;
			double aRadius = arcA.SemiMajorAxis, bRadius = arcB.SemiMajorAxis;
			bool aOnRight = (hintPoint - centerA).Magnitude > aRadius, bOnRight = (hintPoint - centerB).Magnitude > bRadius;
			Coordinate2D ptOnA;
			GetNearestPointAndDistance(arcA, inputPoint, out ptOnA);
			LineSegment line1 = LineBuilderEx.CreateLineSegment(centerA, centerB);
			// A hint on the line between the centers cannot pick a side.
			if (hintPoint.IsOnLineSegment(line1))
			{
				return null;
			}
			bool onRightPt1 = PointIsOnRightSide(centerA, hintPoint, centerB);
			bool onRightPt2A = PointIsOnRightSide(centerA, ptOnA, centerB);
			if (onRightPt1 != onRightPt2A)
			{
				return null;
			}
			if ((ptOnA - centerB).Magnitude > bRadius != bOnRight)
			{
				return null;
			}
			Coordinate2D center;
			if (!EqualDistance(centerA, ptOnA, aOnRight, arcB, bOnRight, out center))
			{
				return null;
			}
			Coordinate2D ptOnBArc2 = center - centerB;
			ptOnBArc2.Magnitude = bRadius;
			ptOnBArc2 += centerB;

			ArcOrientation orientation = Coordinate2D.CrossProduct(center, ptOnA, ptOnBArc2) > 0 ? ArcOrientation.ArcCounterClockwise : ArcOrientation.ArcClockwise;
			return CreateCircularArc(ptOnA.ToMapPoint(), ptOnBArc2.ToMapPoint(), center, orientation, arc1.SpatialReference);
		}
		#endregion

		#region Fillet Creation

		/// <summary>
		/// Given start, end, tangent, and a third point to determine circular or elliptic arc segment with defaults for the undefined properties.
		///
		/// <para>The returned elliptic arc will be a circular arc.
		/// The central angle can be 0-2pi or -2pi-0 depending on how the tangent and interior points were set.</para>
		/// 
		/// Parameters:
		/// <param name="segment1">
		/// The line or circular arc segment.
		/// </param>
		/// <param name="segment2">
		/// The line or circular arc segment.
		/// </param>
		/// <param name="radius">
		/// Any double greater than 0.  Used as the radius of the fillet.
		/// </param>
		/// <param name="hintPoint">
		/// Any 2d point interior to the arc.
		/// </param>
		/// </summary>
		private EllipticArcSegment ConstructFilletCircularArc(Segment segment1, Segment segment2, double radius, Coordinate2D hintPoint)
		{
			if (radius <= 0)
			{
				throw new ArgumentException(GeometryResources.InvalidRadius);
			}

			if (segment1 == null || segment2 == null)
			{
				throw new ArgumentException(GeometryResources.RequiredSegmentIsNull);
			}

			SegmentType type1Segment = segment1.SegmentType;
			SegmentType type2Segment = segment2.SegmentType;

			switch (type1Segment)
			{
				case SegmentType.Line:
					switch (type2Segment)
					{
						case SegmentType.Line:
							return ConstructFilletArcLineLine((LineSegment)segment1, (LineSegment)segment2, radius, hintPoint);
						case SegmentType.EllipticArc:
							return ConstructFilletArcLineArc((LineSegment)segment1, (EllipticArcSegment)segment2, radius, hintPoint);
						default:
							throw new ArgumentException(GeometryResources.GeometryWrongType);
					}
				case SegmentType.EllipticArc:
					switch (type2Segment)
					{
						case SegmentType.Line:
							return ConstructFilletArcLineArc((LineSegment)segment2, (EllipticArcSegment)segment1, radius, hintPoint);
						case SegmentType.EllipticArc:
							return ConstructFilletArcFromArcs((EllipticArcSegment)segment1, (EllipticArcSegment)segment2, radius, hintPoint);
						default:
							throw new ArgumentException(GeometryResources.GeometryWrongType);
					}
				default:
					throw new ArgumentException(GeometryResources.GeometryWrongType);
			}
		}

		/// <summary>
		/// Creates a circular arc segment that is a fillet between 2 linesegments.
		/// 
		/// Parameters:
		/// <param name="segment1">
		/// The line segment.
		/// </param>
		/// <param name="segment2">
		/// The line segment.
		/// </param>
		/// <param name="radius">
		/// The radius of the fillet.
		/// </param>
		/// <param name="hintPoint">
		/// The rough point to define where the desired fillet will be.  This point must not be on the lines.
		/// </param>
		/// </summary>
		private EllipticArcSegment ConstructFilletArcLineLine(LineSegment segment1, LineSegment segment2, double radius, Coordinate2D hintPoint)
		{
			Coordinate2D coord1, coord2, coord3;

			GetFilletHintPointLineLine(segment1, segment2, hintPoint, out coord1, out coord2, out coord3);

			// The tangent distance is r / tan(half angle). At a right angle, r = 2 gives 2.
			double lineDist = radius / Math.Tan(Math.Abs(Coordinate2D.Angle(coord1, coord2, coord3)) * 0.5);

			Coordinate2D start = coord2 + (lineDist * (coord1 - coord2));
			Coordinate2D end = coord2 + (lineDist * (coord3 - coord2));
			// The center lies along the bisector at sqrt(d^2 + r^2) from the corner. The sum of
			// the two unit direction vectors points along the bisector. For the right angle above
			// this is 2.83.
			lineDist = Math.Sqrt(lineDist * lineDist + radius * radius);

			Coordinate2D lineVec = start - coord2 + (end - coord2);
			lineVec.Magnitude = lineDist;
			lineVec += coord2;

			ArcOrientation orientation = Coordinate2D.CrossProduct(lineVec, start, end) > 0 ? ArcOrientation.ArcCounterClockwise : ArcOrientation.ArcClockwise;

			return CreateCircularArc(start.ToMapPoint(), end.ToMapPoint(), lineVec, orientation);
		}

		/// <summary>
		/// Creates a circular arc segment that is a fillet between a linesegment and an arc.
		/// 
		/// Parameters:
		/// <param name="lineSegment">
		/// The line segment.
		/// </param>
		/// <param name="arc">
		/// The circular arc segment.
		/// </param>
		/// <param name="radius">
		/// The radius of the fillet.
		/// </param>
		/// <param name="hintPoint">
		/// The rough point to define where the desired fillet will be.  This point must not be on a line or arc.
		/// </param>
		/// </summary>
		private EllipticArcSegment ConstructFilletArcLineArc(LineSegment lineSegment, EllipticArcSegment arc, double radius, Coordinate2D hintPoint)
		{
			if (!arc.IsCircular)
			{
				throw new ArgumentException(GeometryResources.ArcMustBeCircular);
			}

			Coordinate2D segStart = lineSegment.StartCoordinate;
			Coordinate2D segEnd = lineSegment.EndCoordinate;
			Coordinate2D center = arc.CenterPoint;
			bool isOnRightSide = PointIsOnRightSide(segStart, hintPoint, segEnd);
			bool isOutside = (hintPoint - center).Magnitude > arc.SemiMajorAxis;
			// The fillet center lies at r from the arc's circle: outside it (arc radius + r) or
			// inside it (arc radius - r), depending on where the hint is. For example, an arc of
			// radius 10 with a fillet of 3 on the outside gives 13.
			double newRadius = isOutside ? arc.SemiMajorAxis + radius : arc.SemiMajorAxis - radius;
			// A fillet larger than the arc cannot fit inside the arc's circle, so a one-point arc
			// at the origin is returned instead.
			if (newRadius <= 0)
			{
				return ConstructOnePointCircularArc();
			}
			// The line is offset by r toward the hint's side. The fillet center is where the
			// offset line meets the offset circle.
			Coordinate2D coord3 = (segEnd - segStart).GetPerpendicular(isOnRightSide);
			coord3.Magnitude = radius;
			EllipticArcSegment circle1 = CreateCircle(center, newRadius, ArcOrientation.ArcCounterClockwise);

			Coordinate2D coord1, coord2;
			int inter = new ArcGIS.Core.Internal.Geometry.InternalGeometryLine(segStart + coord3, segEnd + coord3).CircleIntersection(circle1, out coord1, out coord2);
			if (inter == 0)
			{
				return ConstructOnePointCircularArc();
			}

			int ix = 0;
			if (inter == 2)
			{
				// When there are two candidate centers, the one nearer the hint is taken.
				if ((hintPoint - coord1).MagnitudeSquared > (hintPoint - coord2).MagnitudeSquared)
				{
					ix = 1;
				}
			}
			Coordinate2D correctPoint = ix == 0 ? coord1 : coord2;
			Coordinate2D ptOnArc = correctPoint - center;
			// The tangent point on the arc is the radial projection of the fillet center onto the
			// arc's circle. On the line it is the foot of the perpendicular.
			ptOnArc.Magnitude = arc.SemiMajorAxis;
			ptOnArc += center;
			Coordinate2D coord;
			new ArcGIS.Core.Internal.Geometry.InternalGeometryLine(segStart, segEnd).GetNearestPointAndDistance(correctPoint, out coord);

			ArcOrientation orientation;
			if (inter == 1)
			{
				// With a single tangency, the hint (or its reflection through the center when the
				// hint is inside) decides the orientation, because the center can lie on the
				// chord.
				orientation = Coordinate2D.CrossProduct((isOutside ? hintPoint : 2 * correctPoint - hintPoint), coord, ptOnArc) > 0 ? ArcOrientation.ArcCounterClockwise : ArcOrientation.ArcClockwise;
			}
			else
			{
				orientation = Coordinate2D.CrossProduct(correctPoint, coord, ptOnArc) > 0 ? ArcOrientation.ArcCounterClockwise : ArcOrientation.ArcClockwise;
			}

			return CreateCircularArc(coord.ToMapPoint(), ptOnArc.ToMapPoint(), correctPoint, orientation, arc.SpatialReference);
		}

		/// <summary>
		/// Creates a circular arc segment that is a fillet between 2 arcs.
		/// 
		/// Parameters:
		/// <param name="segment1">
		/// The circular arc segment.
		/// </param>
		/// <param name="segment2">
		/// The circular arc segment.
		/// </param>
		/// <param name="radius">
		/// The radius of the fillet.
		/// </param>
		/// <param name="hintPoint">
		/// The rough point to define where the desired fillet will be.  This point must not be on the arcs.
		/// </param>
		/// </summary>
		private EllipticArcSegment ConstructFilletArcFromArcs(EllipticArcSegment segment1, EllipticArcSegment segment2, double radius, Coordinate2D hintPoint)
		{
			Coordinate2D center1 = segment1.CenterPoint, center2 = segment2.CenterPoint;
			double radius1 = segment1.SemiMajorAxis, radius2 = segment2.SemiMajorAxis;
			bool isOnRightSide1 = (hintPoint - center1).Magnitude > radius1, isOnRightSide2 = (hintPoint - center2).Magnitude > radius2;
			// Each arc's circle is offset by the fillet radius, outward or inward depending on
			// whether the hint is outside or inside it. The fillet center is a common point of the
			// two offset circles.
			double newRadius1 = isOnRightSide1 ? radius1 + radius : radius1 - radius;

			double newRadius2 = isOnRightSide2 ? radius2 + radius : radius2 - radius;

			if (newRadius1 <= 0 || newRadius2 <= 0)
			{
				return ConstructOnePointCircularArc();
			}

			Coordinate2D coord1, coord2;
			int intersect = CircleCircleIntersection(newRadius1, center1, newRadius2, center2, out coord1, out coord2);
			if (intersect == 0)
			{
				return ConstructOnePointCircularArc();
			}
			Coordinate2D correctPoint;
			if (intersect == 1)
			{
				correctPoint = coord1;
			}
			else
			{
				correctPoint = (hintPoint - coord2).MagnitudeSquared < (hintPoint - coord1).MagnitudeSquared ? coord2 : coord1;
			}

			Coordinate2D ptOnArc1 = correctPoint - center1;
			ptOnArc1.Magnitude = radius1;
			ptOnArc1 += center1;

			Coordinate2D ptOnArc2 = correctPoint - center2;
			ptOnArc2.Magnitude = radius2;
			ptOnArc2 += center2;

			ArcOrientation orientation = Coordinate2D.CrossProduct(correctPoint, ptOnArc1, ptOnArc2) > 0 ? ArcOrientation.ArcCounterClockwise : ArcOrientation.ArcClockwise;

			return CreateCircularArc(ptOnArc1.ToMapPoint(), ptOnArc2.ToMapPoint(), correctPoint, orientation, segment1.SpatialReference);
		}

		/// <summary>
		/// Gets the points where two circles intersect.
		/// </summary>
		private static int CircleCircleIntersection(double radius1, Coordinate2D center1, double radius2, Coordinate2D center2, out Coordinate2D c1, out Coordinate2D c2)
		{
			double dx = center1.X - center2.X,
					 dy = center1.Y - center2.Y;
			double d = Math.Sqrt(dx * dx + dy * dy);
			// Circles more than r1 + r2 apart, or nested more deeply than |r1 - r2|, do not meet.
			// Both margins allow 1e-12.
			if (d > (radius1 + radius2 + c_Fudge) || d < Math.Abs(radius1 - radius2) - c_Fudge)
			{
				c1 = Coordinate2D.ConstructEmpty();
				c2 = Coordinate2D.ConstructEmpty();
				return 0;
			}

			// a is the distance from center1 to the foot of the common chord, and h is the half
			// chord. For r1 = r2 = 5 and d = 8 this gives a = 4 and h = 3.
			double a = (radius1 * radius1 - radius2 * radius2 + d * d) / (2 * d),
					 unitA = a / d;
			Coordinate2D p2 = (1 - unitA) * center1 + unitA * center2;
			// The absolute value keeps the square root real when tangency leaves a tiny negative
			// value.
			double h = Math.Sqrt(Math.Abs(radius1 * radius1 - a * a));
			dx = dx / d;
			dy = dy / d;

			c1 = new Coordinate2D(p2.X + h * dy, p2.Y - h * dx);
			c2 = new Coordinate2D(p2.X - h * dy, p2.Y + h * dx);

			if (c1.IsEmpty && c1.IsEmpty)
			{
				return 0;
			}
			// Near-external tangency is reported as one point, the midpoint of the two nearly
			// equal solutions.
			if (d >= (radius1 + radius2 - c_Fudge))
			{
				c1 = Coordinate2D.Midpoint(c1, c2);
				c2.SetEmpty();
				return 1;
			}
			return 2;
		}

		#region Nearest Point

		/// <summary>
		/// Gets the point on the arc that is closest to the given point p.
		/// </summary>
		private static double GetNearestPointAndDistance(EllipticArcSegment arc, Coordinate2D p, out Coordinate2D closestPt)
		{
			// Candidates are the point itself when it lies on the arc, the two ends, and where the
			// ray from the center through p meets the arc. The nearest candidate wins.
			double radius = arc.SemiMajorAxis;

			if (p.IsOnCircularArc(arc))
			{
				closestPt = p;
				return 0;
			}

			Coordinate2D center = arc.CenterPoint;

			bool isPointOnCircle = Math.Abs((p - center).Magnitude - radius) < c_Fudge;

			Coordinate2D start = arc.StartCoordinate,
							 end = arc.EndCoordinate;

			double distStart = Coordinate2D.Distance(p, start),
					 distEnd = Coordinate2D.Distance(p, end);

			Coordinate2D closestEnd;
			double closestDistance;
			if (distStart <= distEnd)
			{
				closestEnd = start;
				closestDistance = distStart;
			}
			else
			{
				closestEnd = end;
				closestDistance = distEnd;
			}

			double p1Tol = double.MaxValue, p2Tol = double.MaxValue;
			Coordinate2D p1, p2;
			if (ArcGIS.Core.Internal.Geometry.InternalGeometryLine.LineCircularArcIntersection(center, p, arc, out p1, out p2) > 0 && !isPointOnCircle)
			{
				if (!p1.IsEmpty)
				{
					p1Tol = Coordinate2D.Distance(p, p1);
				}

				if (!p2.IsEmpty)
				{
					p2Tol = Coordinate2D.Distance(p, p2);
				}

				if (p1Tol < p2Tol)
				{
					if (p1Tol < closestDistance)
					{
						closestPt = p1;
						return p1Tol;
					}
					else
					{
						closestPt = closestEnd;
						return closestDistance;
					}
				}
				else
				{
					if (p2Tol < closestDistance)
					{
						closestPt = p2;
						return p2Tol;
					}
					else
					{
						closestPt = closestEnd;
						return closestDistance;
					}
				}

			}
			else
			{
				closestPt = closestEnd;
				return closestDistance;
			}
		}
		#endregion

		private static double ReturnT(Coordinate2D p, Coordinate2D start, Coordinate2D end)
		{
			Coordinate2D dir = end - start;

			// The parameter is measured along the larger component of the direction to avoid
			// dividing by a near-zero component. It is only meaningful when p lies on the
			// start-end line. Identical start and end points divide by zero.
			if (Math.Abs(dir.X) > Math.Abs(dir.Y))
			{
				return (p.X - start.X) / dir.X;
			}
			else
			{
				return (p.Y - start.Y) / dir.Y;
			}
		}

		private static double ReturnT(double angle, EllipticArcSegment arc)
		{
			//  Force the values to the same 2pi range before continuing on.
			if (angle <= -Math.PI) { angle += (2 * Math.PI); }
			else if (angle > Math.PI) { angle -= (2 * Math.PI); }

			angle = AngleFromEnd(angle, arc);
			double angularExtent = arc.CentralAngle;
			// A zero-length arc only contains its start angle. Any other angle gives MaxValue,
			// which fails every 0..1 test.
			if (angularExtent == 0)
				return angle == 0 ? 0 : double.MaxValue;

			// The value is 0 at the arc start and 1 at its end. Results within about 4.3e-8 of 0
			// or 1 are snapped to those values, so end points test as on the arc.
			double value = angle / angularExtent;
			double tol = 0.00000004293042736802608;

			if (value < tol)
			{
				value = 0;
			}
			if (Math.Abs(value - 1) < tol)
			{
				value = 1;
			}
			return value;
		}

		private static double ReturnT(Coordinate2D p, EllipticArcSegment arc)
		{
			return ReturnT(Math.Atan2(p.Y - arc.CenterPoint.Y, p.X - arc.CenterPoint.X), arc);
		}


		/// <summary>
		/// Given an angle, returns the angle measured from the start of the arc, between 0 and the
		/// angular extent of the arc in the direction of the arc.
		/// </summary>
		private static double AngleFromEnd(double angle, EllipticArcSegment arc)
		{
			double angularExtent = arc.CentralAngle;

			// The angle is taken relative to the start and then wrapped in the arc's direction:
			// ccw arcs get [0, 2pi) and cw arcs get (-2pi, 0]. The result has the same sign as the
			// central angle.
			angle -= arc.StartAngle;

			if (Math.Abs(angle) < c_Fudge)
			{
				angle = 0;
			}
			if (arc.IsCounterClockwise)
			{
				if (angle < 0)
				{
					angle += (2 * Math.PI);
				}
			}
			else
			{
				if (angle > 0)
				{
					angle -= (2 * Math.PI);
				}
			}

			if (Math.Abs(angle - angularExtent) < c_Fudge)
			{
				angle = angularExtent;
			}

			return angle;
		}

		private static bool EqualDistance(Coordinate2D start, Coordinate2D end,
													 bool outsideSegment, EllipticArcSegment arc, bool outsideCircle, out Coordinate2D ePoint)
		{
			ePoint = Coordinate2D.ConstructEmpty();

			const double tolerance = c_ucsTolerance;

			Coordinate2D lineVector = end - start;
			double length = lineVector.Magnitude;
			// A segment shorter than the tolerance gives no usable direction to search along.
			if (length < tolerance)
				return false;

			double max = 1, min = 0;

			double tolRatio = tolerance / length;
			double t;

			Coordinate2D center = arc.CenterPoint;
			double radius = arc.SemiMajorAxis;

			int validIntersections = 0;

			if (outsideSegment)
			{
				if (outsideCircle)
				{
					// For an exterior target the search starts past 'end'. t doubles (2, 4, ...
					// 128) until the distance beyond 'end' exceeds the gap to the circle, which
					// takes at most seven steps before giving up.
					min = 1;
					while (min < 100)
					{
						min *= 2;

						ePoint = (1 - min) * start + min * end;
						double leg = (min - 1) * length;
						Coordinate2D diff = ePoint - center;
						if (leg > (diff.Magnitude - radius))
						{
							break;
						}
					}
					if (min >= 100)   // if you exceed 2 ^ 100
					{
						ePoint.SetEmpty();     // make it a clear answer.
						return false;
					}
				}
				else
				{
					ArcGIS.Core.Internal.Geometry.InternalGeometryLine line = new ArcGIS.Core.Internal.Geometry.InternalGeometryLine(start, end);
					Coordinate2D[] circleIntersect = new Coordinate2D[2];
					// An interior target is bracketed by where the line crosses the circle.
					// Crossings beyond the segment end mean there is no solution.
					validIntersections = line.CircleIntersection(arc, out circleIntersect[0], out circleIntersect[1]);
					if (validIntersections == 0)
					{
						return false;
					}

					LineSegment ls = LineBuilderEx.CreateLineSegment(start, end);
					max = circleIntersect[0].DistanceAlongSegment(ls, true);
					if (validIntersections == 1 && max > 1)
						return false;
					if (validIntersections == 2)
					{
						min = circleIntersect[1].DistanceAlongSegment(ls, true);
						if (min > 1)
							return false;
					}
				}
			}

			// Bisection finds the t at which the distance from 'end' equals the distance to the
			// circle. It stops once the bracket is narrower than the tolerance expressed as a
			// fraction of the segment length.
			while (Math.Abs(min - max) > tolRatio)
			{
				// bisect between min and max.
				t = (max + min) * 0.5;
				ePoint = (1 - t) * start + t * end;
				double leg = Math.Abs(t - 1) * length;
				Coordinate2D diff = ePoint - center;
				if (leg < Math.Abs(diff.Magnitude - radius))
				{
					max = t;
				}
				else
				{
					min = t;
				}
			}
			return true;
		}

		private static bool EqualDistance(Coordinate2D start, Coordinate2D end, bool outsideSegment, LineSegment lineSegment, bool rightSide, out Coordinate2D ePoint)
		{
			ePoint = Coordinate2D.ConstructEmpty();

			double tol = c_ucsTolerance;

			Coordinate2D lineVec = end - start;
			double length = lineVec.Magnitude;
			if (length < tol)
				return false;


			double t;

			double tolRatio = tol / length;

			ArcGIS.Core.Internal.Geometry.InternalGeometryLine line = new ArcGIS.Core.Internal.Geometry.InternalGeometryLine(lineSegment);
			double max, min, dist, diff;
			if (outsideSegment)
			{
				max = 1;
				min = 1;
				do
				{
					// The same doubling search as the arc version, against the distance to the
					// line.
					min *= 2;// to get closer to 100 faster.
					ePoint = (1 - min) * start + min * end;
					dist = line.Distance(ePoint);
					diff = (min - 1) * length;
				} while (min < 100 && (diff * diff) < (dist * dist));

				if (min >= 100)
				{
					return false;
				}
				// If the search line crosses the target line before the doubled bound, the bound
				// is pulled in to the crossing, because the equal-distance point cannot lie beyond
				// it.
				Coordinate2D lineIntersect = line.LineIntersection(start, end);
				double distance = lineIntersect.DistanceAlongSegment(lineSegment, true);
				if (1 < distance && distance < min)
				{
					min = distance;
				}
			}
			else
			{
				max = 1;
				min = 0;
			}

			while (Math.Abs(min - max) > tolRatio)
			{
				t = (max + min) * 0.5;
				ePoint = (1 - t) * start + t * end;
				dist = line.Distance(ePoint);
				diff = Math.Abs(t - 1) * length;
				if ((diff * diff) < (dist * dist))
				{
					max = t;
				}
				else
				{
					min = t;
				}
			}
			return true;
		}
		#endregion
	}
}

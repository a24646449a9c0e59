/*
 * Decodes a little-endian shape buffer for a circular or elliptic arc into center, axes, rotation,
 * sweep angles and orientation flags, then answers geometric queries from those decoded fields.
 * The constructor runs DecodeBuffer before anything else, and length, envelope and split read only
 * the fields it fills; of the queries here, only IsEqualImpl reads the raw bytes again. Length is
 * computed once and cached: circles use radius times sweep, ellipses the difference of two
 * incomplete elliptic integrals built from the Rf and Rd routines. Splitting turns a distance
 * along the arc into a point and rebuilds two arcs through EllipticArcBuilderEx. Envelopes grow
 * the endpoint box with axis-extreme points, which AngleIsInArc accepts only when they fall on the
 * swept part.
 */
using System;

namespace ArcGIS.Core.Geometry
{
    public sealed class EllipticArcSegment : Segment
    {
        /// <summary>
        /// Raw buffer kept as given and returned by ShapeBuffer. The circular layout is 24 bytes:
        /// type int at 0, two doubles at 4 and 12, and a flags int at 20. The elliptic layout is 48
        /// bytes: type int at 0, five doubles at 4, 12, 20, 28 and 36, and a flags int at 44.
        /// </summary>
        private byte[] _buffer;

        /// <summary>
        /// All angles are radians. Start and end angles are measured from the ellipse's major axis,
        /// because UpdateAngles subtracts _rotationAngle, and _endAngle is finally wrapped into
        /// (-pi, pi].
        /// </summary>
        private Coordinate2D _center = default;
        private double _startAngle;
        /// <summary>
        /// Signed sweep: positive for counterclockwise, negative for clockwise, and exactly plus or
        /// minus 2*pi when the endpoints coincide.
        /// </summary>
        private double _centralAngle;
        private double _endAngle;
        private double _rotationAngle;

        private bool _isCircular;
        private bool _isCCW;
        private bool _isMinor;
        private double _semiMajorAxis;
        /// <summary>
        /// Semi-minor axis is derived as _semiMajorAxis * _minorMajorRatio and never stored; for
        /// example 10 and 0.5 give a semi-minor axis of 5. Circles decode with a ratio of 1.
        /// </summary>
        private double _minorMajorRatio;

        /// <summary>
        /// Set for degenerate arcs that are treated as the straight chord: GetLength then returns
        /// the endpoint distance, and DecodeBuffer puts the center at the chord midpoint.
        /// </summary>
        private bool _isLine;

        /// <summary>
        /// Used by InverseEllipticE2 as a relative bound on the series error, and added to the
        /// Atan2 argument so that it is never exactly zero.
        /// </summary>
        private const double epsilon = 2.22045E-16;

        public override SegmentType SegmentType => SegmentType.EllipticArc;

        public override bool IsCurve => true;

        public bool IsCircular => _isCircular;

        public double CentralAngle => _centralAngle;

        public double StartAngle => _startAngle;

        public double EndAngle => _endAngle;

        public double RotationAngle => _rotationAngle;

        public bool IsMinor => _isMinor;

        public bool IsCounterClockwise => _isCCW;

        /// <summary>
        /// Computed on first access by GetLength and cached in _length, so later reads cost
        /// nothing.
        /// </summary>
        public override double Length => GetLength();

        public void GetAxes(out double semiMajorAxis, out double semiMinorAxis)
        {
            semiMajorAxis = _semiMajorAxis;
            semiMinorAxis = _semiMajorAxis * _minorMajorRatio;
        }

        public double SemiMajorAxis => _semiMajorAxis;

        public double SemiMinorAxis => _semiMajorAxis * _minorMajorRatio;

        public double MinorMajorRatio => _minorMajorRatio;

        public Coordinate2D CenterPoint => _center;

        /// <summary>
        /// The end angle is not returned; a caller can rebuild it as startAngle + centralAngle,
        /// wrapped into (-pi, pi].
        /// </summary>
        public void QueryCoords(out Coordinate2D centerCoordinate, out double startAngle, out double centralAngle, out double rotationAngle, out double semiMajorAxis, out double semiMinorAxis)
        {
            centerCoordinate = _center;
            startAngle = _startAngle;
            centralAngle = _centralAngle;
            rotationAngle = _rotationAngle;
            semiMajorAxis = _semiMajorAxis;
            semiMinorAxis = _semiMajorAxis * _minorMajorRatio;
        }

        public Envelope Get2DEnvelope()
        {
            return IsCircular ? Get2DCircularArcEnvelope() : Get2DEllipticArcEnvelope();
        }

        /// <summary>
        /// DecodeBuffer runs last because it reads StartCoordinate and EndCoordinate from the base
        /// and may replace _startPoint and _endPoint. A null buffer, a buffer that is too short or
        /// a wrong type tag throws ArgumentException here, so no half-built segment escapes.
        /// </summary>
        internal EllipticArcSegment(MapPoint start, MapPoint end, SpatialReference sr, byte[] buffer, bool circular)
          : base(start, end, sr, false)
        {
            this._buffer = buffer;
            this._isCircular = circular;
            this.DecodeBuffer();
        }

        internal override byte[] ShapeBuffer => this._buffer;

        /// <summary>
        /// Finds the circle through three points. When start equals end, the arc is a full circle
        /// and the interior point lies opposite the start, so the center is their midpoint: start
        /// (0,0) and interior (2,0) give center (1,0) and radius 1. Otherwise the perpendicular
        /// bisectors of the chords start–interior and interior–end meet at the center: (1,0), (0,1)
        /// and (-1,0) give center (0,0) and radius 1.
        /// </summary>
        internal static void GetCenterRadiusFromInteriorPoint(
          Coordinate2D startCoord,
          Coordinate2D interior,
          Coordinate2D endCoord,
          out Coordinate2D center,
          out double radius)
        {
            if (startCoord == endCoord)
            {
                center = Coordinate2D.Midpoint(startCoord, interior);
            }
            else
            {
                Internal.Geometry.InternalGeometryLine internalGeometryLine1 = Internal.Geometry.InternalGeometryLine.GetPerpBisector(startCoord, interior);
                Internal.Geometry.InternalGeometryLine internalGeometryLine2 = Internal.Geometry.InternalGeometryLine.GetPerpBisector(interior, endCoord);
                center = internalGeometryLine1.LineIntersection(internalGeometryLine2);
            }
            radius = GetRadius(startCoord, center, endCoord);
        }

        /// <summary>
        /// Averages the two center-to-endpoint distances, so a center that is not exactly
        /// equidistant still yields one radius: center (0,0) with start (3,0) and end (0,5) gives
        /// 4.
        /// </summary>
        internal static double GetRadius(
          Coordinate2D startCoord,
          Coordinate2D center,
          Coordinate2D endCoord)
        {
            double magnitude1 = (center - startCoord).Magnitude;
            double magnitude2 = (center - endCoord).Magnitude;
            return (magnitude1 + magnitude2) / 2.0;
        }

        /// <summary>
        /// The distance is measured along the arc from the start point; the circular and elliptic
        /// paths differ only in how they locate the split point and rebuild the halves.
        /// </summary>
        internal override void SplitAtDistance(double distance, out Segment segment1, out Segment segment2)
        {
            if (IsCircular)
                SplitCircularArcAtDistance(distance, out segment1, out segment2);
            else
                SplitEllipticArcAtDistance(distance, out segment1, out segment2);
        }

        private void DecodeBuffer()
        {
            if (_buffer == null)
                throw new ArgumentException();
            int startIndex = 0;
            // Endpoints closer than 1E-12 are both moved to their common midpoint. Later equality
            // checks such as IsClosed, and the point/line reconciliation below, then see an exact
            // match instead of a near miss. Each builder starts from the existing point, and only
            // X and Y are overwritten.
            Coordinate2D coordinate2D = this.EndCoordinate - this.StartCoordinate;
            if (coordinate2D.Magnitude < 1E-12)
            {
                Coordinate2D coordinate = (this.StartCoordinate + this.EndCoordinate) / 2.0;
                MapPointBuilderEx pointBuilderEx = new MapPointBuilderEx(this.StartPoint);
                pointBuilderEx.X = coordinate.X;
                pointBuilderEx.Y = coordinate.Y;
                _startPoint = pointBuilderEx.ToGeometry();
                pointBuilderEx = new MapPointBuilderEx(this.EndPoint);
                pointBuilderEx.X = coordinate.X;
                pointBuilderEx.Y = coordinate.Y;
                _endPoint = pointBuilderEx.ToGeometry();
            }
            // Read after the collapse above, so start and end already hold any merged coordinates.
            Coordinate2D start = this.StartCoordinate;
            Coordinate2D end = this.EndCoordinate;
            if (_isCircular)
            {
                if (_buffer.Length < 24)
                    throw new ArgumentException();
                // Type tag 1 marks a circular arc record; any other value is rejected with the
                // wrong-type message.
                if (Internal.ByteBuffer.ReadInt32(_buffer, startIndex, Internal.ByteBuffer.ByteOrder.LittleEndian) != 1)
                    throw new ArgumentException(GeometryResources.GeometryWrongType);
                // A circle has no rotation, so UpdateAngles measures its angles straight from the
                // x-axis.
                _minorMajorRatio = 1.0;
                _rotationAngle = 0.0;
                startIndex += 4;
                // The meaning of the two doubles depends on the flags. They are center X and Y by
                // default, interior-point X and Y when bit 128 is set, and start angle and central
                // angle for a point arc.
                double angleOrParam1 = Internal.Geometry.ShapeBufferHelper.TranslateFromAVNaN(Internal.ByteBuffer.ReadDouble(_buffer, startIndex, Internal.ByteBuffer.ByteOrder.LittleEndian));
                int param2Offset = startIndex + 8;
                double angleOrParam2 = Internal.Geometry.ShapeBufferHelper.TranslateFromAVNaN(Internal.ByteBuffer.ReadDouble(_buffer, param2Offset, Internal.ByteBuffer.ByteOrder.LittleEndian));
                int flagsOffset = param2Offset + 8;
                int arcFlags = Internal.ByteBuffer.ReadInt32(_buffer, flagsOffset, Internal.ByteBuffer.ByteOrder.LittleEndian);
                // Bit 1 marks the arc empty. Decoding stops there, so these zeroed fields are kept.
                if ((arcFlags & 1) != 0)
                {
                    _semiMajorAxis = 0.0;
                    _minorMajorRatio = 0.0;
                    _center.SetEmpty();
                    _centralAngle = 0.0;
                    _startAngle = 0.0;
                    _endAngle = 0.0;
                    _isMinor = true;
                    return;
                }
                // Circular flag bits: 8 counterclockwise, 16 minor, 32 line, 64 point, 128
                // interior point stored instead of center.
                _isCCW = ((uint)arcFlags & 8U) > 0U;
                _isMinor = ((uint)arcFlags & 16U) > 0U;
                _isLine = ((uint)arcFlags & 32U) > 0U;
                IsPoint = ((uint)arcFlags & 64U) > 0U;
                bool hasInteriorPoint = ((uint)arcFlags & 128U) > 0U;
                // The flags are reconciled with the actual endpoints: a point with distinct ends
                // becomes a line, and a line with equal ends becomes a point. After the first swap
                // the ends differ, so the second check cannot undo it.
                if (IsPoint && start != end)
                {
                    IsPoint = false;
                    _isLine = true;
                }
                if (_isLine && start == end)
                {
                    IsPoint = true;
                    _isLine = false;
                }
                // A point arc keeps its stored angles. The end angle is wrapped into (-pi, pi]:
                // start 3.0 with central 1.0 gives 4.0, and subtracting 2*pi gives about -2.283.
                // The minor flag is then recomputed from the sweep size.
                if (IsPoint)
                {
                    _startAngle = angleOrParam1;
                    _centralAngle = angleOrParam2;
                    _endAngle = _centralAngle + _startAngle;
                    while (_endAngle > 3.1415926535897931)
                    {
                        _endAngle -= 6.2831853071795862;
                    }
                    while (_endAngle <= -3.1415926535897931)
                    {
                        _endAngle += 6.2831853071795862;
                    }
                    _center = start;
                    _semiMajorAxis = 0.0;
                    _minorMajorRatio = 1.0;
                    _isMinor = Math.Abs(_centralAngle) <= 3.1415926535897931;
                    return;
                }
                if (hasInteriorPoint)
                {
                    // A line given with an interior point has no usable circle. It gets a unit
                    // semi-major axis with ratio 0, so the minor axis is 0, and the center goes at
                    // the chord midpoint.
                    if (_isLine)
                    {
                        _semiMajorAxis = 1.0;
                        _minorMajorRatio = 0.0;
                        _center = (start + end) / 2.0;
                        _startAngle = 0.0;
                        _centralAngle = 0.0;
                        _endAngle = 0.0;
                        _isMinor = true;
                        return;
                    }
                    // The buffer doubles are the interior point here; center and radius come from
                    // the three-point construction, and only then can UpdateAngles run, because it
                    // needs _center.
                    Coordinate2D interior = new Coordinate2D(angleOrParam1, angleOrParam2);
                    GetCenterRadiusFromInteriorPoint(start, interior, end, out _center, out _semiMajorAxis);
                    UpdateAngles();
                    return;
                }
                // Default case: the doubles are the center itself, and the radius averages the two
                // endpoint distances.
                _center = new Coordinate2D(angleOrParam1, angleOrParam2);
                _semiMajorAxis = GetRadius(start, _center, end);
                UpdateAngles();
            }
            else
            {
                // Elliptic records carry center X and Y at 4 and 12, rotation at 20, semi-major
                // axis at 28, minor/major ratio at 36 and flags at 44.
                if (_buffer.Length < 48)
                    throw new ArgumentException();
                // Type tag 5 marks an elliptic arc record.
                if (Internal.ByteBuffer.ReadInt32(_buffer, startIndex, Internal.ByteBuffer.ByteOrder.LittleEndian) != 5)
                    throw new ArgumentException(GeometryResources.GeometryWrongType);
                startIndex += 4;
                double angleOrParam1 = Internal.Geometry.ShapeBufferHelper.TranslateFromAVNaN(Internal.ByteBuffer.ReadDouble(_buffer, startIndex, Internal.ByteBuffer.ByteOrder.LittleEndian));
                int param2Offset = startIndex + 8;
                double angleOrParam2 = Internal.Geometry.ShapeBufferHelper.TranslateFromAVNaN(Internal.ByteBuffer.ReadDouble(_buffer, param2Offset, Internal.ByteBuffer.ByteOrder.LittleEndian));
                int rotationOffset = param2Offset + 8;
                _rotationAngle = Internal.Geometry.ShapeBufferHelper.TranslateFromAVNaN(Internal.ByteBuffer.ReadDouble(_buffer, rotationOffset, Internal.ByteBuffer.ByteOrder.LittleEndian));
                int semiMajorAxisOffset = rotationOffset + 8;
                _semiMajorAxis = Internal.Geometry.ShapeBufferHelper.TranslateFromAVNaN(Internal.ByteBuffer.ReadDouble(_buffer, semiMajorAxisOffset, Internal.ByteBuffer.ByteOrder.LittleEndian));
                int ratioOffset = semiMajorAxisOffset + 8;
                _minorMajorRatio = Internal.Geometry.ShapeBufferHelper.TranslateFromAVNaN(Internal.ByteBuffer.ReadDouble(_buffer, ratioOffset, Internal.ByteBuffer.ByteOrder.LittleEndian));
                int flagsOffset = ratioOffset + 8;
                int arcFlags = Internal.ByteBuffer.ReadInt32(_buffer, flagsOffset, Internal.ByteBuffer.ByteOrder.LittleEndian);
                // For an empty elliptic arc, rotation, semi-major axis and ratio keep the values
                // just read, while the center and all three angles stay at their defaults.
                if ((arcFlags & 1) != 0)
                    return;
                // Elliptic flag bits: 64 line, 128 point, 256 circular, 512 center at end, 1024
                // center at start, 2048 counterclockwise, 4096 minor.
                _isLine = ((uint)arcFlags & 64U) > 0U;
                IsPoint = ((uint)arcFlags & 128U) > 0U;
                // When this bit sets _isCircular, Length, Get2DEnvelope and SplitAtDistance follow
                // the circular formulas from then on. The rotation and ratio read from the buffer
                // are kept.
                if (!IsPoint)
                    _isCircular = ((uint)arcFlags & 256U) > 0U;
                bool centerAtEnd = ((uint)arcFlags & 512U) > 0U;
                bool centerAtStart = ((uint)arcFlags & 1024U) > 0U;
                _isCCW = ((uint)arcFlags & 2048U) > 0U;
                _isMinor = ((uint)arcFlags & 4096U) > 0U;
                // A center lying on an endpoint cannot define a proper arc, so the segment is
                // treated as a line unless it is already a point.
                if ((centerAtEnd || centerAtStart) && !IsPoint)
                    _isLine = true;
                // Same reconciliation as the circular branch; the else makes the two swaps
                // mutually exclusive.
                if (IsPoint && start != end)
                {
                    IsPoint = false;
                    _isLine = true;
                }
                else if (_isLine && start == end)
                {
                    IsPoint = true;
                    _isLine = false;
                }
                // A point arc clears every shape parameter, so length is 0 and both envelopes
                // reduce to the single location.
                if (IsPoint)
                {
                    _minorMajorRatio = 0.0;
                    _center = start;
                    _semiMajorAxis = 0.0;
                    _rotationAngle = 0.0;
                    _startAngle = 0.0;
                    _centralAngle = 0.0;
                    _endAngle = 0.0;
                    _isMinor = true;
                }
                else
                {
                    // A line takes the chord midpoint as center; otherwise the buffer center is
                    // used. The angles are derived only after _center is final.
                    _center = _isLine ? (start + end) / 2.0 : new Coordinate2D(angleOrParam1, angleOrParam2);
                    UpdateAngles();
                }
            }
        }

        /// <summary>
        /// Takes each endpoint's Atan2 angle about the center and subtracts the rotation, then
        /// pushes the end angle a full turn when needed so that moving from start to end follows
        /// the orientation. Clockwise from 0.5 to 1.0: end becomes 1.0 - 2*pi ≈ -5.283 and the
        /// central angle ≈ -5.783, the long way round. Only _endAngle is wrapped afterwards, back
        /// to 1.0. _startAngle stays in Atan2's range shifted by the rotation.
        /// </summary>
        private void UpdateAngles()
        {
            Coordinate2D coordinate2D = StartCoordinate - _center;
            _startAngle = Math.Atan2(coordinate2D.Y, coordinate2D.X);
            _startAngle -= _rotationAngle;
            coordinate2D = EndCoordinate - _center;
            _endAngle = Math.Atan2(coordinate2D.Y, coordinate2D.X);
            _endAngle -= _rotationAngle;
            if (!_isCCW && _endAngle > _startAngle)
            {
                _endAngle -= Math.PI * 2.0;
            }
            if (_isCCW && _endAngle < _startAngle)
            {
                _endAngle += Math.PI * 2.0;
            }
            // Coincident ends would give a zero difference, so a closed arc is assigned a full
            // signed turn from its orientation instead.
            if (StartCoordinate == EndCoordinate)
            {
                _centralAngle = _isCCW ? Math.PI * 2.0 : -(Math.PI * 2.0);
            }
            else
            {
                _centralAngle = _endAngle - _startAngle;
            }
            if (_endAngle > Math.PI)
            {
                _endAngle -= Math.PI * 2.0;
            }
            if (_endAngle <= -Math.PI)
            {
                _endAngle += Math.PI * 2.0;
            }
        }

        /// <summary>
        /// A negative _length is treated as not yet computed; the first call fills it, and later
        /// calls return the cached value.
        /// </summary>
        private double GetLength()
        {
            if (_length < 0.0)
            {
                if (IsPoint)
                    _length = 0.0;
                else if (_isLine)
                {
                    _length = Coordinate2D.Distance(StartCoordinate, EndCoordinate);
                }
                else
                {
                    if (_isCircular)
                    {
                        // Radius times the absolute sweep; for example, radius 2 with central
                        // angle -pi/2 gives pi.
                        _length = Math.Abs(_semiMajorAxis * _centralAngle);
                    }
                    else
                    {
                        // Arc length of x = a cos t, y = b sin t is the integral of a*sqrt(1 -
                        // e²cos²t). Shifting t by pi/2 turns cos² into sin², which matches
                        // EllipticE's integrand. The length is therefore a times the difference of
                        // EllipticE at the shifted start and end parametric angles. All of these
                        // calls reuse one precomputed complete integral.
                        double completeE = CompleteEllipticE();
                        double unitCircleStartAngle = GetUnitCircleStartAngle();
                        double circleCentralAngle = GetUnitCircleCentralAngle();
                        double unitCircleEndAngle = unitCircleStartAngle + circleCentralAngle;
                        double startEllipticE = EllipticE(unitCircleStartAngle + Math.PI / 2.0, completeE);
                        double endEllipticE = EllipticE(unitCircleEndAngle + Math.PI / 2.0, completeE);
                        _length = Math.Abs(_semiMajorAxis * (endEllipticE - startEllipticE));
                    }
                }
            }

            return _length;
        }

        /// <summary>
        /// Projects the start point into the ellipse's own unit-circle frame, where its angle from
        /// (1,0) is the parametric angle t rather than the geometric angle held in _startAngle.
        /// </summary>
        private double GetUnitCircleStartAngle()
        {
            Coordinate2D unitXAxis = new Coordinate2D(1.0, 0.0);
            Coordinate2D projectedStart = ProjectToUnitCircle(_startPoint.Coordinate2D);
            return Coordinate2D.AngleBetween(unitXAxis, projectedStart);
        }

        /// <summary>
        /// The parametric sweep is the angle between the projected endpoints, forced to carry the
        /// orientation's sign. For counterclockwise, a raw -pi/2 becomes 3*pi/2; for clockwise, a
        /// raw +pi/2 becomes -3*pi/2. A closed arc takes a full signed turn.
        /// </summary>
        private double GetUnitCircleCentralAngle()
        {
            double fullTurn = Math.PI * 2.0;
            double angle;
            if (IsClosed)
            {
                angle = _isCCW ? fullTurn : -fullTurn;
            }
            else
            {
                angle = Coordinate2D.AngleBetween(ProjectToUnitCircle(StartCoordinate), ProjectToUnitCircle(EndCoordinate));
                if (_isCCW)
                {
                    if (angle < 0.0)
                    {
                        angle = angle + fullTurn;
                    }
                }
                else if (angle > 0.0)
                {
                    angle = angle - fullTurn;
                }
            }

            return angle;
        }

        /// <summary>
        /// Rotates the start point about the center by distance / radius, negated for clockwise.
        /// Radius 2 and distance pi give pi/2. The new point's other attributes are interpolated
        /// between the endpoints at the ratio from GetSegmentRatio. Both halves keep the center and
        /// orientation.
        /// </summary>
        private void SplitCircularArcAtDistance(
          double distance,
          out Segment segment1,
          out Segment segment2)
        {
            double semiMajorAxis = SemiMajorAxis;
            double angle = distance / semiMajorAxis;
            ArcOrientation direction = IsCounterClockwise ? ArcOrientation.ArcCounterClockwise : ArcOrientation.ArcClockwise;
            if (direction == ArcOrientation.ArcClockwise)
            {
                angle = -angle;
            }
            Coordinate2D coordinate2D = StartCoordinate;
            coordinate2D.Rotate(angle, _center);
            MapPoint middlePoint = Internal.Utilities.CreatePointInterpolateAttributes(_startPoint, _endPoint, coordinate2D.X, coordinate2D.Y, Internal.Utilities.GetSegmentRatio(this, distance));
            segment1 = EllipticArcBuilderEx.CreateCircularArc(_startPoint, middlePoint, _center, direction, null);
            segment2 = EllipticArcBuilderEx.CreateCircularArc(middlePoint, _endPoint, _center, direction, null);
        }

        /// <summary>
        /// Finds the parametric angle at the given distance and evaluates (a cos t, b sin t) in the
        /// ellipse frame. That point is rotated and shifted into world coordinates, and attributes
        /// are interpolated as in the circular split.
        /// </summary>
        private void SplitEllipticArcAtDistance(
          double distance,
          out Segment segment1,
          out Segment segment2)
        {
            double angle = CalculateEllipticArcParametricAngleFromLength(distance);
            double x = _semiMajorAxis * Math.Cos(angle);
            double y = SemiMinorAxis * Math.Sin(angle);
            Coordinate2D coordinate2D = new Coordinate2D(x, y);
            coordinate2D.Rotate(_rotationAngle);
            Coordinate2D end = coordinate2D + _center;
            MapPoint middlePoint = Internal.Utilities.CreatePointInterpolateAttributes(_startPoint, _endPoint, end.X, end.Y, Internal.Utilities.GetSegmentRatio(this, distance));
            MinorOrMajor isMinor1;
            MinorOrMajor isMinor2;
            // Halves of a minor arc are both minor. For a major arc, the first half's sweep is
            // measured between the unrotated offsets, and the second half gets the remaining
            // |central| - |first|; each half is minor only when its sweep is under pi.
            if (_isMinor)
            {
                isMinor2 = isMinor1 = MinorOrMajor.Minor;
            }
            else
            {
                Coordinate2D startOffset = StartCoordinate - _center;
                startOffset.Rotate(-_rotationAngle);
                Coordinate2D splitOffset = end - _center;
                splitOffset.Rotate(-_rotationAngle);
                double firstHalfSweep = Coordinate2D.AngleBetween(startOffset, splitOffset);
                isMinor1 = Math.Abs(firstHalfSweep) < Math.PI ? MinorOrMajor.Minor : MinorOrMajor.Major;
                isMinor2 = Math.Abs(_centralAngle) - Math.Abs(firstHalfSweep) < Math.PI ? MinorOrMajor.Minor : MinorOrMajor.Major;
            }
            ArcOrientation direction = IsCounterClockwise ? ArcOrientation.ArcCounterClockwise : ArcOrientation.ArcClockwise;
            segment1 = EllipticArcBuilderEx.CreateEllipticArcSegment(_startPoint, middlePoint, _semiMajorAxis, _minorMajorRatio, _rotationAngle, isMinor1, direction, null);
            segment2 = EllipticArcBuilderEx.CreateEllipticArcSegment(middlePoint, _endPoint, _semiMajorAxis, _minorMajorRatio, _rotationAngle, isMinor2, direction, null);
        }

        /// <summary>
        /// Inverts the length formula: the target integral value is length / a plus E at the
        /// shifted start, and InverseEllipticE maps it back to a shifted angle. A clockwise sweep
        /// negates the length so the walk goes the right way. With e² = 0, a = 2, start 0 and
        /// length pi, the target is pi/2 + pi/2 = pi, which inverts to pi, giving t = pi/2.
        /// </summary>
        private double CalculateEllipticArcParametricAngleFromLength(double length)
        {
            if (length == 0.0)
                return 0.0;
            double unitCircleCentralAngle = GetUnitCircleCentralAngle();
            if (unitCircleCentralAngle == 0.0)
                return 0.5;
            double unitCircleStartAngle = GetUnitCircleStartAngle();
            double completeE = CompleteEllipticE();
            double startEllipticE = EllipticE(unitCircleStartAngle + Math.PI / 2.0, completeE);
            if (unitCircleCentralAngle < 0.0)
                length = -length;
            double targetEllipticE = length / SemiMajorAxis + startEllipticE;
            double targetAngle = InverseEllipticE(targetEllipticE, completeE);
            // Here sweepFraction is the fraction of the sweep covered. The return value expands back to the
            // same angle, targetAngle - pi/2.
            double sweepFraction = (targetAngle - Math.PI / 2.0 - unitCircleStartAngle) / unitCircleCentralAngle;
            return unitCircleStartAngle + sweepFraction * unitCircleCentralAngle;
        }

        /// <summary>
        /// Translates to the center, undoes the rotation, then divides by each semi-axis. A point
        /// on the ellipse lands on the unit circle, so angles between projections are parametric
        /// angles.
        /// </summary>
        private Coordinate2D ProjectToUnitCircle(Coordinate2D coord)
        {
            Coordinate2D coordinate2D = new Coordinate2D(coord.X, coord.Y);
            coordinate2D -= _center;
            coordinate2D.Rotate(-_rotationAngle);
            coordinate2D.X /= _semiMajorAxis;
            coordinate2D.Y /= SemiMinorAxis;
            return coordinate2D;
        }

        /// <summary>
        /// Squared eccentricity from the axis ratio: ratio 0.6 gives 1 - 0.36 = 0.64.
        /// </summary>
        private double GetE2()
        {
            return 1.0 - _minorMajorRatio * _minorMajorRatio;
        }

        /// <summary>
        /// Complete integral of the second kind, computed as Rf - e²·Rd/3 with arguments (0,
        /// ratio², 1). A flat ellipse, ratio 0, returns 1 directly. The result is clamped to [1,
        /// pi/2], the range between a flat ellipse and a circle; ratio 1 yields pi/2.
        /// </summary>
        private double CompleteEllipticE()
        {
            double eccentricitySquared = GetE2();
            double ratioSquared = _minorMajorRatio * _minorMajorRatio;
            if (ratioSquared == 0.0)
                return 1.0;
            return Internal.Utilities.Clamp(Rf(0.0, ratioSquared, 1.0) - eccentricitySquared * Rd(0.0, ratioSquared, 1.0) / 3.0, 1.0, Math.PI / 2.0);
        }

        /// <summary>
        /// Duplication iteration. Each pass computes lambda from the square roots of the three
        /// arguments and adds factor / (sqrt(z)·(z + lambda)) to a compensated sum. It then
        /// quarters the factor and moves each argument to (v + lambda) / 4. Once every relative
        /// deviation from the weighted mean (x + y + 3z) / 5 is within 0.0024, a fixed polynomial
        /// in those deviations finishes the value.
        /// </summary>
        private double Rd(double x, double y, double z)
        {
            double num1 = x;
            double num2 = y;
            double z1 = z;
            Internal.KahanSummator kahanSummator = new Internal.KahanSummator(0.0);
            double num3 = 1.0;
            while (true)
            {
                double num4 = (num1 + num2 + 3.0 * z1) * 0.2;
                double num5 = (num4 - num1) / num4;
                double num6 = (num4 - num2) / num4;
                double num7 = (num4 - z1) / num4;
                if (Math.Abs(num5) <= 0.0024 && Math.Abs(num6) <= 0.0024 && Math.Abs(num7) <= 0.0024)
                {
                    double num8 = num5 * num6;
                    double num9 = num7 * num7;
                    double num10 = num8 - num9;
                    double num11 = num8 - 6.0 * num9;
                    double num12 = num11 + num10 + num10;
                    double num13 = num11 * (-0.21428571428571427 + 0.10227272727272728 * num11 - 0.17307692307692307 * num7 * num12);
                    double num14 = num7 * (0.16666666666666666 * num12 + num7 * (-0.4090909090909091 * num10 + num7 * 0.11538461538461539 * num8));
                    return 3.0 * kahanSummator.GetResult() + num3 * (1.0 + num13 + num14) / (num4 * Math.Sqrt(num4));
                }
                double num16 = Math.Sqrt(num1);
                double num17 = Math.Sqrt(num2);
                double num18 = Math.Sqrt(z1);
                double num19 = num16 * (num17 + num18) + num17 * num18;
                kahanSummator.Add(num3 / (num18 * (z1 + num19)));
                num3 *= 0.25;
                num1 = (num1 + num19) * 0.25;
                num2 = (num2 + num19) * 0.25;
                z1 = (z1 + num19) * 0.25;
            }
        }

        /// <summary>
        /// The same duplication scheme with the plain mean (x + y + z) / 3. The do-loop always
        /// makes at least one pass, and it stops only when all three relative deviations are within
        /// 0.0024. The result is a short polynomial in the deviations divided by the square root of
        /// the mean.
        /// </summary>
        private double Rf(double x, double y, double z)
        {
            double num1 = x;
            double num2 = y;
            double num3 = z;
            double num4;
            double num5;
            double num6;
            double num7;
            double num8;
            double num9;
            do
            {
                double num11 = Math.Sqrt(num1 * num2);
                num4 = Math.Sqrt(num2 * num3);
                num5 = Math.Sqrt(num3 * num1);
                double num12 = num11 + num4 + num5;
                num1 = 0.25 * (num1 + num12);
                num2 = 0.25 * (num2 + num12);
                num3 = 0.25 * (num3 + num12);
                num6 = (num1 + num2 + num3) / 3.0;
                num7 = (num6 - num1) / num6;
                num8 = (num6 - num2) / num6;
                num9 = (num6 - num3) / num6;
            }
            while (!(Math.Abs(num7) <= 0.0024) || !(Math.Abs(num8) <= 0.0024) || !(Math.Abs(num9) <= 0.0024));
            double num13 = num7 * num8 - num9 * num9;
            double num14 = num7 * num8 * num9;
            double num15 = (1.0 + (-0.1 + 0.041666666666666664 * num13 - 0.06818181818181818 * num14) * num13 + 0.07142857142857142 * num14) / Math.Sqrt(num6);
            return num15;
        }

        /// <summary>
        /// Incomplete integral of the second kind at angle phi. With e² = 0 the integrand is 1, so
        /// the angle itself is returned. Negative angles use odd symmetry. Other angles are folded
        /// into [0, pi/2]: odd quarters are mirrored, so 2.0 lies in quarter 1, becomes pi - 2.0 ≈
        /// 1.1416, and is later restored as 2·E - E(1.1416). A NaN completeE is recomputed.
        /// </summary>
        private double EllipticE(double angle, double completeE)
        {
            double eccentricitySquared = GetE2();
            if (eccentricitySquared == 0.0)
            {
                return angle;
            }
            int sign = 1;
            double reducedAngle = angle;
            if (reducedAngle < 0.0)
            {
                reducedAngle = -reducedAngle;
                sign = -1;
            }

            double sinAngle;
            int quarterTurns;
            double fullE;
            double integral;
            if (eccentricitySquared == 1.0)
            {
                // With e² = 1 the integrand is |cos phi|, so each half turn adds 2 and the
                // remainder adds its sine. Angle 4 gives round(4/pi) = 1 half turn, remainder ≈
                // 0.858, result ≈ 2 + 0.757 = 2.757.
                double halfTurns = Math.Round(reducedAngle / 3.1415926535897931);
                double remainder = reducedAngle - halfTurns * 3.1415926535897931;
                double a = 2.0 * halfTurns + Math.Sin(remainder);
                return sign * a;
            }

            quarterTurns = (int)Math.Floor(reducedAngle / (Math.PI / 2.0));
            if ((quarterTurns & 1) != 0)
            {
                reducedAngle = (quarterTurns + 1) * (Math.PI / 2.0) - reducedAngle;
            }
            else
            {
                reducedAngle -= quarterTurns * (Math.PI / 2.0);
            }

            sinAngle = Math.Sin(reducedAngle);
            fullE = double.IsNaN(completeE) ? CompleteEllipticE() : completeE;
            // When the sine rounds to exactly 1, the cotangent form below would degenerate, so the
            // value is taken from the complete integral plus a linear correction toward pi/2.
            if (sinAngle == 1.0)
            {
                integral = fullE + Math.Sqrt(1.0 - eccentricitySquared) * (reducedAngle - Math.PI / 2.0);
            }
            else
            {
                double angleSquared = reducedAngle * reducedAngle;
                // Very small angles use the Taylor series in phi², because the bound 0.01424·phi⁸
                // falls within 4.4409E-16 and no duplication loop is needed.
                if (0.01424 * Math.Pow(angleSquared, 4.0) <= 4.4409E-16)
                {
                    integral = reducedAngle * (1.0 + angleSquared * eccentricitySquared * (-0.16666666666666666 + angleSquared * ((4.0 - 3.0 * eccentricitySquared) / 120.0 - (16.0 + (-60.0 + 45.0 * eccentricitySquared) * eccentricitySquared) / 5040.0 * angleSquared)));
                }
                else
                {
                    // General case: the integral expressed through Rf and Rd with arguments built
                    // from cot² phi and 1/sin² phi, plus a closing square-root term.
                    double sinSquared = sinAngle * sinAngle;
                    double cosAngle = Math.Cos(reducedAngle);
                    double inverseSinSquared = 1.0 / (sinAngle * sinAngle);
                    double cotSquared = cosAngle * cosAngle / sinSquared;
                    integral = (1.0 - eccentricitySquared) * Rf(cotSquared, inverseSinSquared - eccentricitySquared, inverseSinSquared) + eccentricitySquared * (1.0 - eccentricitySquared) * Rd(cotSquared, inverseSinSquared, inverseSinSquared - eccentricitySquared) / 3.0 + eccentricitySquared * Math.Sqrt(cotSquared / (inverseSinSquared * (inverseSinSquared - eccentricitySquared)));
                }
            }

            // Undoes the folding: a mirrored odd quarter becomes (q + 1)·E minus the folded value,
            // and an even quarter adds q·E.
            if ((quarterTurns & 1) != 0)
            {
                integral = fullE * (quarterTurns + 1) - integral;
            }
            else
            {
                integral += fullE * quarterTurns;
            }

            return sign * integral;
        }

        /// <summary>
        /// Solves E(phi) = value. Each quarter turn of phi adds the complete integral, so the value
        /// is folded into [0, completeE] the same way EllipticE folds angles. Endpoints map
        /// straight to 0 and pi/2, and the folded angle is unfolded afterwards. Value pi with
        /// completeE = pi/2 gives quarter 2, folded 0, angle 0 + 2·pi/2 = pi.
        /// </summary>
        private double InverseEllipticE(double elliptic, double completeE)
        {
            if (elliptic == 0.0)
            {
                return 0.0;
            }
            int sign = 1;
            double reducedValue = elliptic;
            if (elliptic < 0.0)
            {
                reducedValue = -reducedValue;
                sign = -1;
            }

            double fullE = double.IsNaN(completeE) ? CompleteEllipticE() : completeE;
            int quarterCount = (int)Math.Floor(reducedValue / fullE);
            if ((quarterCount & 1) != 0)
            {
                reducedValue = (quarterCount + 1) * fullE - reducedValue;
            }
            else
            {
                reducedValue -= quarterCount * fullE;
            }

            double reducedAngle = reducedValue <= 0.0 ? 0.0 : (reducedValue >= fullE ? Math.PI / 2.0 : InverseEllipticE2(reducedValue, fullE));
            if ((quarterCount & 1) != 0)
            {
                reducedAngle = (Math.PI / 2.0) * (quarterCount + 1) - reducedAngle;
            }
            else
            {
                reducedAngle += (Math.PI / 2.0) * quarterCount;
            }

            return sign * reducedAngle;
        }

        /// <summary>
        /// Starts from a series guess when the value is below 0.2 and returns it at once if its
        /// error bound is below epsilon relative to it. If the bound exceeds 10% of the guess, a
        /// closed-form guess replaces it. Newton steps follow, at most 10, using E's derivative
        /// sqrt(1 - e² sin² phi). The loop exits from the second pass on once the residual is
        /// within 8.8818E-16 relative; the angle has already taken that pass's step.
        /// </summary>
        private double InverseEllipticE2(double elliptic, double completeE)
        {
            double eccentricitySquared = GetE2();
            double angle = 0.0;
            bool useClosedFormGuess = true;
            if (elliptic < 0.2)
            {
                double ellipticSquared = elliptic * elliptic;
                double seriesAngle = elliptic * (1.0 + ellipticSquared * eccentricitySquared * (0.16666666666666666 + ellipticSquared * ((13.0 * eccentricitySquared - 4.0) / 120.0 + (16.0 - 284.0 * eccentricitySquared + 493.0 * eccentricitySquared * eccentricitySquared) / 5040.0 * ellipticSquared)));
                double seriesError = 0.20283 * Math.Pow(elliptic, 9.0);
                if (seriesError < seriesAngle * epsilon)
                {
                    return seriesAngle;
                }
                angle = seriesAngle;
                useClosedFormGuess = seriesError > seriesAngle * 0.1;
            }
            if (useClosedFormGuess)
            {
                double num6 = 1.0 - eccentricitySquared;
                double num7 = 1.0 - elliptic / completeE;
                double num8 = Math.Sqrt(num7 * num7 + num6 * num6);
                double num9 = Math.Atan2(num6, elliptic + epsilon);
                angle = Math.PI / 2.0 + Math.Sqrt(num8) * (num9 - Math.PI / 2.0);
            }
            double currentE = 0.0;
            for (int iteration = 0; iteration < 10; iteration++)
            {
                currentE = EllipticE(angle, completeE);
                double denom = Math.Sqrt(1.0 - eccentricitySquared * Math.Sin(angle) * Math.Sin(angle));
                angle -= (currentE - elliptic) / denom;
                if (iteration > 0 && Math.Abs(currentE - elliptic) <= 8.8818E-16 * elliptic)
                {
                    break;
                }
            }
            return angle;
        }

        /// <summary>
        /// Starts from the endpoint box and adds up to four axis-extreme points, each kept only if
        /// its angle lies on the arc. In the ellipse frame, extreme1 and its opposite are where the
        /// world tangent is vertical (x extremes). extreme2 and its opposite are where the world
        /// tangent is horizontal (y extremes).
        /// </summary>
        private Envelope Get2DEllipticArcEnvelope()
        {
            if (IsClosed)
                return Get2DEllipseEnvelope();
            EnvelopeBuilderEx envelopeBuilder = new EnvelopeBuilderEx(this.StartCoordinate, this.EndCoordinate, null);
            Coordinate2D extreme1 = new Coordinate2D(_semiMajorAxis, 0.0);
            Coordinate2D extreme2 = new Coordinate2D(0.0, this.SemiMinorAxis);
            double cosRotation = Math.Cos(_rotationAngle);
            double sinRotation = Math.Sin(_rotationAngle);
            double tolerance = 3.7252903036660845E-09;
            // A rotation near plus or minus pi/2 makes the major axis vertical, so the axis ends
            // simply swap roles. A rotation near 0 or pi leaves them as set. Only other rotations
            // need the tangent-slope formulas.
            if (Math.Abs(cosRotation * _semiMajorAxis) <= tolerance)
            {
                extreme1 = new Coordinate2D(0.0, this.SemiMinorAxis);
                extreme2 = new Coordinate2D(_semiMajorAxis, 0.0);
            }
            else if (Math.Abs(sinRotation * _semiMajorAxis) > tolerance)
            {
                // Points with local tangent slope -x1 = cot(rotation) have a vertical tangent once
                // rotated into world coordinates, and slope -x2 = tan(rotation) gives a horizontal
                // one. The x formula comes from solving the ellipse equation for that tangent
                // slope, with y taken on the upper half.
                double x1 = -cosRotation / sinRotation;
                double aSquared = _semiMajorAxis * _semiMajorAxis;
                double bSquared = SemiMinorAxis * SemiMinorAxis;
                extreme1.X = x1 * aSquared / Math.Sqrt(bSquared + x1 * x1 * aSquared);
                extreme1.Y = _minorMajorRatio * Math.Sqrt(aSquared - extreme1.X * extreme1.X);
                double x2 = -1.0 / x1;
                extreme2.X = x2 * aSquared / Math.Sqrt(bSquared + x2 * x2 * aSquared);
                extreme2.Y = _minorMajorRatio * Math.Sqrt(aSquared - extreme2.X * extreme2.X);
            }
            // Atan2 of a point in the ellipse frame is measured from the major axis, the same
            // reference as StartAngle and EndAngle, so the two can be compared directly.
            if (AngleIsInArc(Math.Atan2(extreme1.Y, extreme1.X)))
            {
                envelopeBuilder.AddPoint(this.TransformFromEllipseStd(extreme1));
            }

            Coordinate2D oppositeExtreme1 = -1.0 * extreme1;
            if (AngleIsInArc(Math.Atan2(oppositeExtreme1.Y, oppositeExtreme1.X)))
            {
                envelopeBuilder.AddPoint(this.TransformFromEllipseStd(oppositeExtreme1));
            }

            if (AngleIsInArc(Math.Atan2(extreme2.Y, extreme2.X)))
            {
                envelopeBuilder.AddPoint(this.TransformFromEllipseStd(extreme2));
            }

            Coordinate2D oppositeExtreme2 = -1.0 * extreme2;
            if (AngleIsInArc(Math.Atan2(oppositeExtreme2.Y, oppositeExtreme2.X)))
            {
                envelopeBuilder.AddPoint(this.TransformFromEllipseStd(oppositeExtreme2));
            }

            return envelopeBuilder.ToGeometry();
        }

        /// <summary>
        /// For a full rotated ellipse, the half-width is sqrt((a cos r)² + (b sin r)²) and the
        /// half-height is sqrt((a sin r)² + (b cos r)²). With a = 2, b = 1 and r = pi/2, these are
        /// 1 and 2.
        /// </summary>
        private Envelope Get2DEllipseEnvelope()
        {
            Coordinate2D coordinate2D = this.CenterPoint;
            double rotationAngle = this.RotationAngle;
            double semiMajorAxis = this.SemiMajorAxis;
            double semiMinorAxis = this.SemiMinorAxis;
            double a = semiMajorAxis * Math.Cos(rotationAngle);
            double num3 = semiMajorAxis * Math.Sin(rotationAngle);
            double b = semiMinorAxis * Math.Sin(rotationAngle);
            double num4 = semiMinorAxis * Math.Cos(rotationAngle);
            double halfWidth = Math.Sqrt(b * b + a * a);
            double halfHeight = Math.Sqrt(num4 * num4 + num3 * num3);
            double xmin = coordinate2D.X - halfWidth;
            double ymin = coordinate2D.Y - halfHeight;
            double xmax = coordinate2D.X + halfWidth;
            double ymax = coordinate2D.Y + halfHeight;
            return EnvelopeBuilderEx.CreateEnvelope(xmin, ymin, xmax, ymax, null);
        }

        /// <summary>
        /// A closed circle gives the square of side 2r around the center. An open arc starts from
        /// its endpoint box, and each side is pushed to center ± r when that axis direction lies
        /// inside the sweep. A counterclockwise quarter from (1,0) to (0,1) about the origin adds
        /// nothing, because the boundary angles are excluded, leaving (0,0)–(1,1).
        /// </summary>
        private Envelope Get2DCircularArcEnvelope()
        {
            double semiMajorAxis = this.SemiMajorAxis;
            Coordinate2D centerPoint = this.CenterPoint;
            if (IsClosed)
            {
                return EnvelopeBuilderEx.CreateEnvelope(centerPoint.X - semiMajorAxis, centerPoint.Y - semiMajorAxis, centerPoint.X + semiMajorAxis, centerPoint.Y + semiMajorAxis, null);
            }

            double xmin = Math.Min(StartCoordinate.X, EndCoordinate.X);
            double ymin = Math.Min(StartCoordinate.Y, EndCoordinate.Y);
            double xmax = Math.Max(StartCoordinate.X, EndCoordinate.X);
            double ymax = Math.Max(StartCoordinate.Y, EndCoordinate.Y);
            if (AngleIsInArc(0.0))
            {
                xmax = centerPoint.X + semiMajorAxis;
            }

            if (AngleIsInArc(Math.PI / 2.0))
            {
                ymax = centerPoint.Y + semiMajorAxis;
            }

            if (AngleIsInArc(Math.PI))
            {
                xmin = centerPoint.X - semiMajorAxis;
            }

            if (AngleIsInArc(Math.PI + Math.PI / 2.0))
            {
                ymin = centerPoint.Y - semiMajorAxis;
            }

            return EnvelopeBuilderEx.CreateEnvelope(xmin, ymin, xmax, ymax, null);
        }

        /// <summary>
        /// Inverse of ProjectToUnitCircle without the axis scaling: rotates a point given in the
        /// ellipse frame back by the rotation, then shifts it by the center.
        /// </summary>
        private Coordinate2D TransformFromEllipseStd(Coordinate2D point)
        {
            Coordinate2D coordinate2D = new Coordinate2D(point.X, point.Y);
            coordinate2D.Rotate(_rotationAngle);
            coordinate2D += _center;
            return coordinate2D;
        }

        /// <summary>
        /// Maps the start, end and tested angles into [0, 2*pi) and checks for containment in the
        /// direction of travel, allowing for arcs that wrap past 0. Counterclockwise tests are
        /// strict and clockwise tests inclusive. Clockwise from 0.5 to 1.0 covers angles at or
        /// above 1.0 or at or below 0.5, so pi is inside. A closed arc contains every angle.
        /// </summary>
        private bool AngleIsInArc(double angle)
        {
            if (IsClosed)
            {
                return true;
            }

            double startAngle = StartAngle;
            if (startAngle < 0.0)
            {
                startAngle += 2.0 * Math.PI;
            }

            double endAngle = EndAngle;
            if (endAngle < 0.0)
            {
                endAngle += 2.0 * Math.PI;
            }

            while (angle < 0.0)
            {
                angle += 2.0 * Math.PI;
            }

            if (IsCounterClockwise)
            {
                if (startAngle < endAngle)
                {
                    return startAngle < angle && angle < endAngle;
                }

                return startAngle < angle || angle < endAngle;
            }

            if (startAngle > endAngle)
            {
                return endAngle <= angle && angle <= startAngle;
            }

            return endAngle <= angle || angle <= startAngle;
        }

        /// <summary>
        /// Uses exact equality; the endpoint collapse in DecodeBuffer is what lets nearly closed
        /// arcs pass this test.
        /// </summary>
        private bool IsClosed
        {
            get
            {
                if (StartCoordinate.X == EndCoordinate.X)
                {
                    return StartCoordinate.Y == EndCoordinate.Y;
                }

                return false;
            }
        }

        /// <summary>
        /// Equal when the other segment is an elliptic arc of the same circularity with a
        /// byte-identical buffer. Otherwise the flag words are compared bit by bit.
        /// </summary>
        protected override bool IsEqualImpl(Segment other)
        {
            EllipticArcSegment ellipticArcSegment = other as EllipticArcSegment;
            if (ellipticArcSegment == null)
            {
                return false;
            }

            bool isCircular = IsCircular;
            if (ellipticArcSegment.IsCircular != isCircular)
            {
                return false;
            }

            byte[] shapeBuffer = ShapeBuffer;
            byte[] otherShapeBuffer = other.ShapeBuffer;
            if (shapeBuffer.Length != otherShapeBuffer.Length)
            {
                return false;
            }
            if (shapeBuffer.AsSpan().SequenceEqual(otherShapeBuffer))
            {
                return true;
            }
            // Flag words sit at offset 20 in circular buffers and 44 in elliptic ones, as decoded
            // by DecodeBuffer.
            int startIndex = isCircular ? 20 : 44;
            int flags = Internal.ByteBuffer.ReadInt32(shapeBuffer, startIndex, Internal.ByteBuffer.ByteOrder.LittleEndian);
            int otherFlags = Internal.ByteBuffer.ReadInt32(otherShapeBuffer, startIndex, Internal.ByteBuffer.ByteOrder.LittleEndian);
            if (flags == otherFlags)
            {
                return false;
            }
            if ((flags & 1) != (otherFlags & 1))
            {
                return false;
            }
            if (isCircular)
            {
                if ((flags & 8) != (otherFlags & 8))
                {
                    return false;
                }
                if ((flags & 0x10) != (otherFlags & 0x10))
                {
                    return false;
                }
                if ((flags & 0x20) != (otherFlags & 0x20))
                {
                    return false;
                }
                if ((flags & 0x40) != (otherFlags & 0x40))
                {
                    return false;
                }
                // A mismatch in the interior-point bit is allowed when the decoded centers agree.
                // An arc stored by interior point can then equal one stored by its center.
                if ((flags & 0x80) != (otherFlags & 0x80) && CenterPoint != ellipticArcSegment.CenterPoint)
                {
                    return false;
                }
            }
            else
            {
                if ((flags & 0x40) != (otherFlags & 0x40))
                {
                    return false;
                }
                if ((flags & 0x80) != (otherFlags & 0x80))
                {
                    return false;
                }
                if ((flags & 0x100) != (otherFlags & 0x100))
                {
                    return false;
                }
                if ((flags & 0x200) != (otherFlags & 0x200))
                {
                    return false;
                }
                if ((flags & 0x400) != (otherFlags & 0x400))
                {
                    return false;
                }
                if ((flags & 0x800) != (otherFlags & 0x800))
                {
                    return false;
                }
                if ((flags & 0x1000) != (otherFlags & 0x1000))
                {
                    return false;
                }
                if ((flags & 0x800) != (otherFlags & 0x800))
                {
                    return false;
                }
            }
            return true;
        }
    }
}

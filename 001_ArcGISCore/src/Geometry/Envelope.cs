using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Core.Geometry
{
	/// <summary>
	/// An Envelope is an immutable two-dimensional, axis-parallel geometry that defines an
	/// extent. It may have two or four coordinate dimensions (x, y, z and m)
	/// representing the bounding box of other geometries.
	/// </summary>
	/// <remarks><para>This class is immutable. As a result of this, all of its member methods which
	/// appear to modify its value, actually create a new Envelope instance containing 
	/// the modified values.</para></remarks>
	[SuppressMessage("Microsoft.Maintainability", "CA1506", Justification = "Review all license checks later."), Serializable]
	public sealed class Envelope : Geometry
	{
        /// <summary>
        /// The minimum coordinate of this envelope.
        /// </summary>
        private ArcGIS.Core.Internal.Geometry.Coordinate _minCoord;

        /// <summary>
        /// The maximum coordinate of this envelope.
        /// </summary>
        private ArcGIS.Core.Internal.Geometry.Coordinate _maxCoord;

        /// <summary>
        /// Cached 3D perimeter; a negative value means it has not been computed yet. Safe to cache
        /// because the envelope is immutable.
        /// </summary>
        private double _length3D = -1.0;

        #region Constructors
        /// <summary>
        /// Bare instance for the recycling path; coordinates stay unset until ResetForRecycling
        /// fills them from a shape buffer.
        /// </summary>
        internal Envelope(bool isRecycling = false)
            : base(sr: null, knownSimple: true)
        {
            _isRecycling = isRecycling;
        }

        /// <summary>
        /// Empty envelope in the given spatial reference: both corners are marked empty, so IsEmpty
        /// is true and Length and Area return 0.
        /// </summary>
        internal Envelope(SpatialReference sr)
            : base(sr, true)
        {
            _minCoord.SetEmpty();
            _maxCoord.SetEmpty();
        }

        internal Envelope(
            ArcGIS.Core.Internal.Geometry.Coordinate minCoordinate,
            ArcGIS.Core.Internal.Geometry.Coordinate maxCoordinate,
            SpatialReference sr,
            bool isZAware = false,
            bool isMAware = false,
            bool isIdAware = false)
            : base(sr, false)
        {
            // The awareness flags passed in overwrite whatever the caller's coordinates carried,
            // so the new envelope's Z, M and ID awareness follows the arguments, not the inputs.
            minCoordinate._hasz = maxCoordinate._hasz = isZAware;
            minCoordinate._hasm = maxCoordinate._hasm = isMAware;
            minCoordinate._hasId = maxCoordinate._hasId = isIdAware;
            SetEnvelopeProperties(minCoordinate, maxCoordinate);
        }

        /// <summary>
        /// Keeps the awareness already carried by the two coordinates; SetEnvelopeProperties
        /// derives the Z, M and ID flags from them.
        /// </summary>
        internal Envelope(
            ArcGIS.Core.Internal.Geometry.Coordinate minCoordinate,
            ArcGIS.Core.Internal.Geometry.Coordinate maxCoordinate,
            SpatialReference sr)
            : base(sr, false)
        {
            SetEnvelopeProperties(minCoordinate, maxCoordinate);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Envelope(IntPtr handle, SpatialReference sr = null)
            : base(sr, false)
        {
            // With no spatial reference supplied, it is read out of the handle into _sr; otherwise
            // the supplied one is kept and only the buffer is read.
            byte[] shapeBuffer = (sr == null)
                ? Utilities.BufferFromHandle(handle, out _sr)
                : Utilities.BufferFromHandle(handle);

            ShapeBufferHelper.GetEnvelopeCoordsFromMultipartBuffer(shapeBuffer, shapeBuffer.Length, out _minCoord, out _maxCoord);
            // The awareness flags must be rebuilt from the decoded corners, because the buffer
            // path bypasses SetEnvelopeProperties.
            this.SetAttributeAwareness();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Envelope(byte[] buffer, SpatialReference sr, bool isKnownSimple)
            : base(sr, isKnownSimple)
        {
            ShapeBufferHelper.GetEnvelopeCoordsFromMultipartBuffer(buffer, buffer.Length, out _minCoord, out _maxCoord);
            this.SetAttributeAwareness();
        }

        #endregion Constructors

        internal override CoreObjectsBase ToCoreObjectsBase()
        {
            return new ArcGIS.Core.Geometry.EnvelopeBuilder(this, true);
        }

        internal override CoreObjectsBase ToCoreObjectsBase(bool validateThread)
        {
            return new ArcGIS.Core.Geometry.EnvelopeBuilder(this, validateThread);
        }

        internal ArcGIS.Core.Internal.Geometry.Coordinate MinCoordinate
        {
            get { return _minCoord; }
        }

        internal ArcGIS.Core.Internal.Geometry.Coordinate MaxCoordinate
        {
            get { return _maxCoord; }
        }

        #region Public Properties

        /// <summary>
        /// Gets a value that specifies the type of geometry.
        /// </summary>
        /// <value>The type of the geometry.</value>
        public override GeometryType GeometryType
        {
            get { return GeometryType.Envelope; }
        }

        /// <summary>
        /// Gets the number of points in this Envelope.
        /// </summary>
        public override int PointCount
        {
            get { return 5; }
        }

        /// <summary>
        /// Gets the minimum x-coordinate value of this instance.
        /// </summary>
        public double XMin
        {
            get { return _minCoord.X; }
        }

        /// <summary>
        /// Gets the minimum y-coordinate value of this instance.
        /// </summary>
        public double YMin
        {
            get { return _minCoord.Y; }
        }

        /// <summary>
        /// Gets the maximum x-coordinate value of this instance.
        /// </summary>
        public double XMax
        {
            get { return _maxCoord.X; }
        }

        /// <summary>
        /// Gets the maximum y-coordinate value of this instance.
        /// </summary>
        public double YMax
        {
            get { return _maxCoord.Y; }
        }

        /// <summary>
        /// Gets the minimum z-coordinate value of this instance.
        /// </summary>
        public double ZMin
        {
            get { return _minCoord.Z; }
        }

        /// <summary>
        /// Gets the maximum z-coordinate value of this instance.
        /// </summary>
        public double ZMax
        {
            get { return _maxCoord.Z; }
        }

        /// <summary>
        /// Gets the minimum m-coordinate value of this instance.
        /// </summary>
        public double MMin
        {
            get { return _minCoord.M; }
        }

        /// <summary>
        /// Gets the maximum m-coordinate value of this instance.
        /// </summary>
        public double MMax
        {
            get { return _maxCoord.M; }
        }

        /// <summary>
        /// Gets the minimum ID value of this instance.
        /// </summary>
        public int IDMin
        {
            get { return _minCoord.ID; }
        }

        /// <summary>
        /// Gets the maximum ID value of this instance.
        /// </summary>
        public int IDMax
        {
            get { return _maxCoord.ID; }
        }

        /// <summary>
        /// Gets the center coordinate of this envelope.
        /// </summary>
        public Coordinate2D CenterCoordinate
        {
            get
            {
                // Midpoint of the x and y ranges, e.g. XMin 2 and XMax 10 give x 6. Z and M are
                // ignored here; use Center for those.
                double x = (this.XMin + this.XMax) / 2.0;
                double y = (this.YMin + this.YMax) / 2.0;

                return new Coordinate2D(x, y);
            }
        }

        /// <summary>
        /// Gets the center point of this envelope.
        /// </summary>
        public MapPoint Center
        {
            get
            {
                double x = (this.XMin + this.XMax) / 2.0;
                double y = (this.YMin + this.YMax) / 2.0;
                // Without Z the centre gets z 0; without M it gets m NaN, matching the defaults
                // SetEnvelopeProperties stores for unaware corners.
                double z = 0.0;
                double m = Double.NaN;

                if (this.HasZ)
                    z = (this.ZMin + this.ZMax) / 2.0;

                if (this.HasM)
                    m = (this.MMin + this.MMax) / 2.0;

                return new MapPoint(new ArcGIS.Core.Internal.Geometry.Coordinate(x, y, z, m, this.HasZ, this.HasM), _sr);
            }
        }

        /// <summary>
        /// Gets the height (in y-axis of the coordinate system) of this envelope.
        /// </summary>
        public double Height
        {
            get
            {
                return EnvelopeBuilderEx.GetHeight(_minCoord, _maxCoord);
            }
        }

        /// <summary>
        /// Gets the width (in x-axis of the coordinate system) of this envelope.
        /// </summary>
        public double Width
        {
            get
            {
                return EnvelopeBuilderEx.GetWidth(_minCoord, _maxCoord);
            }
        }

        /// <summary>
        /// Gets the depth (in z-axis of the coordinate system) of this envelope.
        /// </summary>
        /// <returns>Depth</returns>
		public double Depth
        {
            get
            {
                return EnvelopeBuilderEx.GetDepth(_minCoord, _maxCoord, HasZ);
            }
        }

        /// <summary>
        /// Gets the length of the perimeter of this envelope.
        /// </summary>
        public override double Length
        {
            get
            {
                // An empty envelope reports 0 rather than a value computed from empty corners.
                if (IsEmpty)
                    return 0;
                // Perimeter of the rectangle, e.g. width 4 and height 3 give 2*3 + 2*4 = 14.
                return (2.0 * this.Height) + (2.0 * this.Width);
            }
        }

        /// <summary>
        /// Gets the length of the perimeter of 3D Envelope.
        /// </summary>
        public double Length3D
        {
            get
            {
                // Only Z-aware envelopes have a 3D perimeter; others throw instead of returning 0.
                if (!this.HasZ)
                    throw new InvalidOperationException(GeometryResources.InvalidOperationGeometryNotZAware);

                double length;
                // The lock is not held around the engine call. Two threads may both compute the
                // length, but only the first result is stored and every caller returns that stored
                // value.
                lock (lockThis)
                {
                    if (_length3D >= 0.0)
                        return _length3D;
                }

                length = GeometryEngine.Instance.Length3D(this);

                lock (lockThis)
                {
                    if (_length3D < 0.0)
                        _length3D = length;
                    return _length3D;
                }
            }
        }

        /// <summary>
        /// Gets the area of this envelope.
        /// </summary>
        public double Area
        {
            get
            {
                // Empty envelopes report area 0, e.g. a 4 by 3 envelope reports 12.
                if (IsEmpty)
                    return 0;
                return this.Height * this.Width;
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Creates a new envelope that is the union of this envelope and the given
        /// envelope.
        /// </summary>
        /// <param name="envelope">The envelope to union with.</param>
        /// <returns>Result of the union operation.</returns>
        public Envelope Union(Envelope envelope)
        {
            ArcGIS.Core.Internal.Geometry.Coordinate minCoord = this._minCoord;
            ArcGIS.Core.Internal.Geometry.Coordinate maxCoord = this._maxCoord;
            // Working copies of the corners get this envelope's Z and M awareness before the
            // builder merges the other envelope into them; the result keeps this envelope's
            // awareness, not the argument's.
            minCoord._hasz = maxCoord._hasz = _isZAware;
            minCoord._hasm = maxCoord._hasm = _isMAware;
            EnvelopeBuilderEx.Union(envelope, ref minCoord, ref maxCoord);
            return new ArcGIS.Core.Geometry.Envelope(minCoord, maxCoord, _sr, _isZAware, _isMAware, _isIDAware);
        }

        /// <summary>
        /// Returns the intersection of this envelope and the input.
        /// </summary>
        /// <param name="envelope">The envelope to intersect with.</param>
        /// <returns>Result of the intersection operation.</returns>
        public Envelope Intersection(Envelope envelope)
        {
            ArcGIS.Core.Internal.Geometry.Coordinate minCoord = this._minCoord;
            ArcGIS.Core.Internal.Geometry.Coordinate maxCoord = this._maxCoord;
            // Same preparation as Union. The result is built with this envelope's awareness and
            // spatial reference.
            minCoord._hasz = maxCoord._hasz = _isZAware;
            minCoord._hasm = maxCoord._hasm = _isMAware;
            EnvelopeBuilderEx.Intersection(envelope, ref minCoord, ref maxCoord);
            return new Envelope(minCoord, maxCoord, _sr, _isZAware, _isMAware, _isIDAware);
        }

        /// <summary>
        /// Returns a new envelope with the given delta added to each side of this
        /// envelope. If a dx parameter is negative, the result is an envelope shrunk
        /// by that amount on each side in the x-direction.
        /// </summary>
        /// <param name="dx">The distance to expand in the x-direction.</param>
        /// <param name="dy">The distance to expand in the y-direction.</param>
        /// <param name="asRatio">True if the expansion to be made should be relative to the length of the envelope side in the respective directions.</param>
        /// <returns>An Envelope.</returns>
        public Envelope Expand(double dx, double dy, bool asRatio)
        {
            // The builder moves copies of the corners, so this instance stays unchanged. With
            // asRatio the deltas are taken relative to the side lengths.
            ArcGIS.Core.Internal.Geometry.Coordinate minCoord = this._minCoord;
            ArcGIS.Core.Internal.Geometry.Coordinate maxCoord = this._maxCoord;
            EnvelopeBuilderEx.Expand(dx, dy, asRatio, ref minCoord, ref maxCoord);
            return new Envelope(minCoord, maxCoord, _sr, _isZAware, _isMAware, _isIDAware);
        }

        /// <summary>
        /// Returns a new envelope with the given center point added to each side of this envelope.
        /// </summary>
        /// <param name="x">New x-coordinate of the center of the envelope.</param>
        /// <param name="y">New y-coordinate of the center of the envelope.</param>
        public Envelope CenterAt(double x, double y)
        {
            ArcGIS.Core.Internal.Geometry.Coordinate minCoord = this._minCoord;
            ArcGIS.Core.Internal.Geometry.Coordinate maxCoord = this._maxCoord;
            // The builder shifts copies of the corners to the new centre; width and height are
            // given to the builder unchanged.
            EnvelopeBuilderEx.CenterAt(new Coordinate2D(x, y), ref minCoord, ref maxCoord);
            return new Envelope(minCoord, maxCoord, _sr, _isZAware, _isMAware, _isIDAware);
        }

        /// <summary>
        /// Returns true if this envelope intersects the input envelope.
        /// </summary>
        /// <param name="envelope">The input envelope.</param>
        /// <returns>True if the envelopes intersect, false otherwise.</returns>
        public bool Intersects(Envelope envelope)
        {
            ArcGIS.Core.Internal.Geometry.Coordinate minCoord = this._minCoord;
            ArcGIS.Core.Internal.Geometry.Coordinate maxCoord = this._maxCoord;
            return EnvelopeBuilderEx.Intersects(envelope, minCoord, maxCoord);
        }

        #endregion Public Methods

        #region Overridden Geometry Methods

        /// <summary>
        /// Envelope is its own extent, so this method returns <c>this</c>.
        /// </summary>
        public override Envelope Extent
        {
            // Returns the same instance rather than a copy; this is only valid because Envelope is
            // immutable.
            get { return this; }
        }

        /// <summary>
        /// Whether this envelope is empty. Note that an "empty" geometry is not same as a "null"
        /// geometry. An empty envelope instance cannot be constructed directly but instances obtained
        /// from <see cref="EnvelopeBuilderEx.CreateEmptyEnvelope()"/> are empty.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                // One empty corner is enough to make the whole envelope empty.
                return (_minCoord.IsEmpty || _maxCoord.IsEmpty);
            }
        }

        /// <summary>
        /// Tests if this envelope is "equal to" the input envelope.
        /// </summary>
        /// <param name="envelope">An <see cref="Envelope"/>.</param>
        /// <returns>True if the envelopes are equal.</returns>
        /// <remarks><para>This method is implementation of Equals for Geometry class to compare
        /// with another given <see cref="Geometry"/>. We need Equals to use Array.SortedList
        /// to verify if two given arrays contain same <see cref="Geometry"/> else it compares
        /// two references.</para>
        /// <example>IsEqual with another Envelope e.g. 
        /// <code>
        /// <![CDATA[ if (envelope.IsEqual(anotherEnvelope)) { do something; } ]]>
        /// </code>
        /// </example></remarks>
        public bool IsEqual(Envelope envelope)
        {
            return base.IsEqual(envelope);
        }

        /// <summary>
        /// Returning the geometry buffer that can be used by ESRI Shape Files.
        /// </summary>
        /// <returns>Geometry in ESRI Shape format.</returns>
        public override byte[] ToEsriShape()
        {
            return ShapeBufferHelper.CreateMultipartBufferFromEnvelope(this, true);
        }

        /// <summary>
        /// Returning the geometry buffer that can be used by ESRI Shape Files.
        /// </summary>
        /// <param name="shapeBuffer">Buffer to be allocated and geometry will be copied in ESRI Shape format</param>
        /// <returns>The size of shape buffer</returns>
        public override long ToEsriShape(ref byte[] shapeBuffer)
        {
            // An envelope is written as one closed ring of five points: four corners plus the
            // repeated first point.
            const int numPts = 5;
            const int numParts = 1;
            var bufferSize = ShapeBufferHelper.GetMultipartNoCurvesBufferSize(numPts, numParts, HasZ, HasM, HasID);

            // When the caller's buffer is missing or too small, nothing is written and the size it
            // needs is returned, so the caller can allocate and call again.
            if (shapeBuffer == null || shapeBuffer.Length < bufferSize)
                return bufferSize;

            return Utilities.CloneBuffer(ShapeBufferHelper.CreateMultipartBufferFromEnvelope(this, true), ref shapeBuffer);
        }

        /// <summary>
        /// Esri shape lib geometry type
        /// </summary>
        internal override MitaDorType mitaDorType
        {
            get
            {
                return MitaDorType.esriEnvelope;
            }
        }

        #endregion Overridden Geometry Methods

        private bool CoordinateValuesAreEqual(ArcGIS.Core.Internal.Geometry.Coordinate c1, ArcGIS.Core.Internal.Geometry.Coordinate c2)
        {
            // NaN compares equal to NaN here, so two envelopes both lacking M values still test
            // equal.
            if (!Utilities.DoublesAreEqualOrNaN(c1.X, c2.X))
                return false;
            if (!Utilities.DoublesAreEqualOrNaN(c1.Y, c2.Y))
                return false;
            if (!Utilities.DoublesAreEqualOrNaN(c1.Z, c2.Z))
                return false;
            if (!Utilities.DoublesAreEqualOrNaN(c1.M, c2.M))
                return false;
            if (c1.ID != c2.ID)
                return false;
            return true;
        }

        private void SetMinMax(double minVal, double maxVal, WhichCoordinate whichCoord)
        {
            EnvelopeBuilderEx.SetMinMax(minVal, maxVal, whichCoord, ref _minCoord, ref _maxCoord);
        }

        private void SetIDMinMax(int idMin, int idMax)
        {
            EnvelopeBuilderEx.SetIDMinMax(idMin, idMax, ref _minCoord, ref _maxCoord);
        }

        private void SetEnvelopeProperties(ArcGIS.Core.Internal.Geometry.Coordinate minCoordinate, ArcGIS.Core.Internal.Geometry.Coordinate maxCoordinate)
        {
            // If either input corner is empty, both stored corners are emptied so IsEmpty holds
            // consistently. Z, M and ID are still processed below.
            if (minCoordinate.IsEmpty || maxCoordinate.IsEmpty)
            {
                this._minCoord.SetEmpty();
                this._maxCoord.SetEmpty();
            }
            else
            {
                SetMinMax(minCoordinate.X, maxCoordinate.X, WhichCoordinate.X);
                SetMinMax(minCoordinate.Y, maxCoordinate.Y, WhichCoordinate.Y);
            }
            // A dimension counts as present if either corner carries it. When absent, it is reset
            // to its default: Z 0, M NaN, ID 0.
            _isZAware = minCoordinate._hasz || maxCoordinate._hasz;
            if (_isZAware)
            {
                SetMinMax(minCoordinate.Z, maxCoordinate.Z, WhichCoordinate.Z);
            }
            else
            {
                _minCoord.Z = _maxCoord.Z = 0.0;
                _minCoord._hasz = _maxCoord._hasz = false;
            }

            _isMAware = minCoordinate._hasm || maxCoordinate._hasm;
            if (_isMAware)
            {
                SetMinMax(minCoordinate.M, maxCoordinate.M, WhichCoordinate.M);
            }
            else
            {
                _minCoord.M = _maxCoord.M = Double.NaN;
                _minCoord._hasm = _maxCoord._hasm = false;
            }
            _isIDAware = minCoordinate._hasId || maxCoordinate._hasId;
            if (_isIDAware)
            {
                SetIDMinMax(minCoordinate.ID, maxCoordinate.ID);
            }
            else
            {
                _minCoord.ID = _maxCoord.ID = 0;
                _minCoord._hasId = _maxCoord._hasId = false;
            }
        }

        private double IsSimpleTolerance
        {
            get
            {
                // Tolerance scales with the size of the coordinates: (sum of |x|,|y| corner values
                // + 1) times double machine epsilon. For example, corners (0,0) and (1,1) give 3 *
                // 2.22e-16.
                double check = Math.Abs(this.XMin) + Math.Abs(this.YMin) + Math.Abs(this.XMax) + Math.Abs(this.YMax) + 1.0;
                return check * 2.220446049250313e-16;
            }
        }

        internal bool IsSimple(out NonSimpleReason reason)
        {
            // A known-simple or empty envelope is simple without further checks.
            if (IsKnownSimple || IsEmpty)
            {
                reason = NonSimpleReason.IsSimple;
                _knownSimpleOgc = true;
                return true;
            }
            if (_knownNonSimple)
            {
                reason = _nonSimpleReason = NonSimpleReason.ShortSegments;
                return false;
            }

            double tolerance = IsSimpleTolerance;
            // A side no longer than the tolerance counts as a degenerate short segment.
            if ((Height <= tolerance) || (Width <= tolerance))
            {
                reason = NonSimpleReason.ShortSegments;
                return false;
            }

            // An Envelope is a closed area, thus cannot have duplicate points. OGC simple also applies to Z.
            _knownSimple = _knownSimpleOgc = true;
            reason = NonSimpleReason.IsSimple;
            return true;
        }

        internal bool IsSimple()
        {
            if (IsKnownSimple || IsKnownSimpleOgc)
                return true;
            if (_knownNonSimple)
                return false;

            // An Envelope is a closed area, thus cannot have duplicate points. OGC simple also applies to Z.
            double tolerance = IsSimpleTolerance;
            // The result is cached both ways, so later calls return without recomputing.
            _knownSimple = _knownSimpleOgc = IsEmpty || ((Width > tolerance) && (Height > tolerance));
            _knownNonSimple = !_knownSimple;
            return _knownSimple;
        }

        internal static Envelope Simplify(Envelope envelope)
        {
            if (envelope.IsSimple())
                return envelope;
            // A non-simple envelope simplifies to an empty envelope in the same spatial reference.
            return EnvelopeBuilderEx.CreateEnvelope(envelope.SpatialReference);
        }

        private void SetAttributeAwareness()
        {
            this._isZAware = _minCoord._hasz || _maxCoord._hasz;
            this._isMAware = _minCoord._hasm || _maxCoord._hasm;
            this._isIDAware = _minCoord._hasId || _maxCoord._hasId;
        }


        internal override long BufferSize
        {
            get
            {
                // An empty envelope is written with zero points and parts; otherwise it is written
                // as one ring of five points.
                return IsEmpty
                    ? ShapeBufferHelper.GetMultipartNoCurvesBufferSize(0, 0, HasZ, HasM, HasID)
                    : ShapeBufferHelper.GetMultipartNoCurvesBufferSize(5, 1, HasZ, HasM, HasID);
            }
        }

        internal override void ResetForRecycling(byte[] buffer, long bufferSize, SpatialReference sr)
        {
            // Base state is reset first; the corners are then decoded from the new buffer and the
            // awareness flags rebuilt, so no values survive from the previous geometry.
            ResetBaseForRecycling(buffer, bufferSize, sr);
            ShapeBufferHelper.GetEnvelopeCoordsFromMultipartBuffer(buffer, bufferSize, out _minCoord, out _maxCoord);
            this.SetAttributeAwareness();
        }

        internal override Geometry FullCloneInternal()
        {
            // Uses the constructor overload that keeps the awareness carried by the corners.
            return new Envelope(_minCoord, _maxCoord, _sr);
        }

        protected override bool IsEqualImpl(Geometry other)
        {
            // Only another Envelope can be equal; both corners are compared, including IDs.
            var env = other as Envelope;
            if (env == null)
                return false;

            if (!CoordinateValuesAreEqual(_minCoord, env._minCoord))
                return false;
            if (!CoordinateValuesAreEqual(_maxCoord, env._maxCoord))
                return false;
            return true;
        }
    }
}

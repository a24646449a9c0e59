using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Geometry.Exceptions;

namespace ArcGIS.Core.Internal.Geometry
{
    /// <summary>
    /// Builder that keeps the extent as two managed Coordinate values plus HasZ/HasM flags and a
    /// spatial reference. A native object exists only when _handle is non-zero, and several members
    /// switch between managed fields and the native object on that test.
    /// </summary>
    public sealed class EnvelopeBuilder : GeometryBuilder<ArcGIS.Core.Geometry.Envelope>
    {
        private bool _hasZ;
        private bool _hasM;
        private SpatialReference _sr;
        private Coordinate _minCoord = Coordinate.CreateDefault();
        private Coordinate _maxCoord = Coordinate.CreateDefault();

        #region Constructors
        /// <summary>
        /// Creates a new instance of a EnvelopeBuilder class.
        /// </summary>
        /// <param name="spatialReference">Can be null.</param>
        public EnvelopeBuilder(SpatialReference spatialReference = null)
        {
      // Builders must be created on the thread that CoreObjectsBase accepts; the check runs before
      // any state is touched.
      CoreObjectsBase.ValidateThread();

            _sr = spatialReference;
            InitCoords();
        }

        /// <summary>
        /// Creates a new instance of a EnvelopeBuilder class.
        /// </summary>
        /// <param name="xMin">Min X coordinate</param>
        /// <param name="yMin">Min Y coordinate</param>
        /// <param name="xMax">Max X coordinate</param>
        /// <param name="yMax">Max Y coordinate</param>
        /// <param name="spatialReference">Can be null.</param>
        /// <remarks>
        /// This construction method does not check if xMin &lt;= xMax and yMin &lt;= yMax.
        /// Instead, it sets the internal XMin member variable to the smaller value and XMax
        /// to the larger value. Same applies for Y coordinates.
        /// </remarks>
        public EnvelopeBuilder(double xMin, double yMin, double xMax, double yMax,
                                    SpatialReference spatialReference = null)
        {
      CoreObjectsBase.ValidateThread();

            _sr = spatialReference;
            InitCoords();
            // SetMinMax swaps the pair if needed, so (10, 2) is stored as min 2 and max 10.
            // InitCoords runs first so that axes not passed start from defaults.
            EnvelopeBuilderEx.SetMinMax(xMin, xMax, WhichCoordinate.X, ref _minCoord, ref _maxCoord);
            EnvelopeBuilderEx.SetMinMax(yMin, yMax, WhichCoordinate.Y, ref _minCoord, ref _maxCoord);
        }

        /// <summary>
        /// Creates a new instance of a EnvelopeBuilder class.
        /// </summary>
        /// <param name="minCoord">Coordinate2D containing min x,y coordinates</param>
        /// <param name="maxCoord">Coordinate2D containing max x,y coordinates</param>
        /// <param name="spatialReference">Can be null.</param>
        /// <remarks>
        /// This construction method does not check if minCoord.x &lt;= maxCoord.x and minCoord.y &lt;= maxCoord.y.
        /// Instead, it sets the internal XMin and YMin variables to the smaller values and XMax and YMax
        /// to the larger values.
        /// </remarks>
        public EnvelopeBuilder(Coordinate2D minCoord, Coordinate2D maxCoord, SpatialReference spatialReference = null)
        {
      CoreObjectsBase.ValidateThread();

            _sr = spatialReference;
            InitCoords();
            EnvelopeBuilderEx.SetMinMax(minCoord.X, maxCoord.X, WhichCoordinate.X, ref _minCoord, ref _maxCoord);
            EnvelopeBuilderEx.SetMinMax(minCoord.Y, maxCoord.Y, WhichCoordinate.Y, ref _minCoord, ref _maxCoord);
        }

        /// <summary>
        /// Creates a new instance of a EnvelopeBuilder class.
        /// </summary>
        /// <param name="minCoord">Coordinate3D containing min x,y,z coordinates</param>
        /// <param name="maxCoord">Coordinate3D containing max x,y,z coordinates</param>
        /// <param name="spatialReference">Can be null.</param>
        /// <remarks>
        /// This construction method does not check if minCoord.x &lt;= maxCoord.x and minCoord.y &lt;= maxCoord.y
        /// and minCoord.z &lt;= maxCoord.z.
        /// Instead, it sets the internal XMin, YMin, and ZMin variables to the smaller values and XMax, YMax,
        /// and ZMax to the larger values.
        /// </remarks>
        public EnvelopeBuilder(Coordinate3D minCoord, Coordinate3D maxCoord,
                                  SpatialReference spatialReference = null)
        {
      CoreObjectsBase.ValidateThread();

            _sr = spatialReference;
            InitCoords();
            EnvelopeBuilderEx.SetMinMax(minCoord.X, maxCoord.X, WhichCoordinate.X, ref _minCoord, ref _maxCoord);
            EnvelopeBuilderEx.SetMinMax(minCoord.Y, maxCoord.Y, WhichCoordinate.Y, ref _minCoord, ref _maxCoord);
            EnvelopeBuilderEx.SetMinMax(minCoord.Z, maxCoord.Z, WhichCoordinate.Z, ref _minCoord, ref _maxCoord);
        }

        /// <summary>
        /// Creates a new instance of a EnvelopeBuilder class.
        /// </summary>
        /// <param name="minPoint">Contains the min x,y,z and m values</param>
        /// <param name="maxPoint">Contains the max x,y,z and m values</param>
        /// <remarks>
        /// This construction method does not check if minPoint.actual_coordinate &lt;= maxPoint.actual_coordinate.
        /// Instead, it sets the internal minimum member variables to the smaller and the maximum member variables
        /// to the larger values. 
        /// This constructor sets the spatial reference from the passed in points.
        /// </remarks>
        public EnvelopeBuilder(MapPoint minPoint, MapPoint maxPoint)
        {
            // Null points are rejected before the thread check runs.
            if (minPoint == null || maxPoint == null)
                throw new System.ArgumentNullException();

            CoreObjectsBase.ValidateThread();

            // This constructor does not call InitCoords. The coordinates start from the field
            // initializers' defaults before SetMinMax fills each axis.
            base.SetSpatialReference(null, minPoint, maxPoint);

            EnvelopeBuilderEx.SetMinMax(minPoint.X, maxPoint.X, WhichCoordinate.X, ref _minCoord, ref _maxCoord);
            EnvelopeBuilderEx.SetMinMax(minPoint.Y, maxPoint.Y, WhichCoordinate.Y, ref _minCoord, ref _maxCoord);
            EnvelopeBuilderEx.SetMinMax(minPoint.Z, maxPoint.Z, WhichCoordinate.Z, ref _minCoord, ref _maxCoord);
            EnvelopeBuilderEx.SetMinMax(minPoint.M, maxPoint.M, WhichCoordinate.M, ref _minCoord, ref _maxCoord);
            _hasZ = minPoint.HasZ || maxPoint.HasZ;
            _hasM = minPoint.HasM || maxPoint.HasM;
        }

        /// <summary>
        /// Creates a new instance of a EnvelopeBuilder class.
        /// </summary>
        /// <param name="envelope">Fill in the instance with this Envelope</param>
        public EnvelopeBuilder(ArcGIS.Core.Geometry.Envelope envelope) : this(envelope, false) { }
        #endregion

        #region Class Methods
        /// <summary>
        /// Creates a new instance of an Envelope class.
        /// </summary>
        /// <param name="spatialReference">Can be null.</param>
        /// <returns>Newly created Envelope</returns>
        public static ArcGIS.Core.Geometry.Envelope CreateEnvelope(
            SpatialReference spatialReference = null)
        {
            return new ArcGIS.Core.Geometry.Envelope(spatialReference);
        }

        /// <summary>
        /// Creates a new instance of an Envelope class.
        /// </summary>
        /// <param name="xMin">Min X coordinate</param>
        /// <param name="yMin">Min Y coordinate</param>
        /// <param name="xMax">Max X coordinate</param>
        /// <param name="yMax">Max Y coordinate</param>
        /// <param name="spatialReference">Can be null.</param>
        /// <returns>Newly created Envelope</returns>
        /// <remarks>
        /// This construction method does not check if xMin &lt;= xMax and yMin &lt;= yMax.
        /// It will create an envelope with min values equal to the passed in values.
        /// </remarks>
        public static ArcGIS.Core.Geometry.Envelope CreateEnvelope(double xMin, double yMin, double xMax, double yMax,
                                               SpatialReference spatialReference = null)
        {
            // Unlike the builder constructors, the static factories store min and max exactly as
            // given, with no reordering.
            return new ArcGIS.Core.Geometry.Envelope(new Coordinate(xMin, yMin), new Coordinate(xMax, yMax),
                                         spatialReference);
        }

        /// <summary>
        /// Creates a new instance of an Envelope class.
        /// </summary>
        /// <param name="minCoord">Coordinate2D containing min x,y coordinates</param>
        /// <param name="maxCoord">Coordinate2D containing max x,y coordinates</param>
        /// <param name="spatialReference">Can be null.</param>
        /// <returns>Newly created Envelope</returns>
        /// <remarks>
        /// This construction method does not check if minCoord.x &lt;= maxCoord.x and minCoord.y &lt;= maxCoord.y.
        /// Instead, it sets the internal XMin and YMin values to that of minCoord.x and minCoord.y and XMax and 
        /// YMax to maxCoord.x and maxCoord.y
        /// </remarks>
        public static ArcGIS.Core.Geometry.Envelope CreateEnvelope(Coordinate2D minCoord, Coordinate2D maxCoord,
                                               SpatialReference spatialReference = null)
        {
            return new ArcGIS.Core.Geometry.Envelope((Coordinate)minCoord, (Coordinate)maxCoord, spatialReference);
        }

        /// <summary>
        /// Creates a new instance of an Envelope class.
        /// </summary>
        /// <param name="minCoord">Coordinate3D containing min x,y,z coordinates</param>
        /// <param name="maxCoord">Coordinate3D containing max x,y,z coordinates</param>
        /// <param name="spatialReference">Can be null.</param>
        /// <returns>Newly created Envelope</returns>
        /// <remarks>
        /// This construction method does not check if minCoord.x &lt;= maxCoord.x and minCoord.y &lt;= maxCoord.y
        /// and minCoord.z &lt;= maxCoord.z.
        /// Instead, it sets the internal XMin, YMin, and ZMin variable to that of minCoord.x, minCoord.y, and
        /// minCoord.z and the internal XMax, YMax, and ZMax to maxCoord.x, maxCoord.y, and maxCoord.z.
        /// </remarks>
        public static ArcGIS.Core.Geometry.Envelope CreateEnvelope(Coordinate3D minCoord, Coordinate3D maxCoord,
                                              SpatialReference spatialReference = null)
        {
            // A Coordinate3D input marks the result as Z-aware, with M and ID off.
            return new ArcGIS.Core.Geometry.Envelope((Coordinate)minCoord, (Coordinate)maxCoord, spatialReference, true, false, false);
        }

        /// <summary>
        /// Creates a new instance of an Envelope class.
        /// </summary>
        /// <param name="minPoint">Point containing min x,y,z and m values</param>
        /// <param name="maxPoint">Point containing max x,y,z and m values</param>
        /// <param name="spatialReference">Can be null.</param>
        /// <returns>Newly created Envelope</returns>
        /// <remarks>
        /// This constructor sets the spatial reference according to spatialReference. If spatialReference is null,
        /// it will check that the passed in points have the same spatial reference and use that.
        /// </remarks>
        public static ArcGIS.Core.Geometry.Envelope CreateEnvelope(MapPoint minPoint, MapPoint maxPoint, SpatialReference spatialReference = null)
        {
            if (minPoint == null || maxPoint == null)
                throw new ArgumentNullException();

            // An explicit spatial reference takes precedence; otherwise the two points' references
            // are reconciled by CheckForEqualSpatialReferences.
            SpatialReference newSR = spatialReference ?? Utilities.CheckForEqualSpatialReferences(minPoint.SpatialReference, maxPoint.SpatialReference);
   
            // Each attribute flag is on if either point carries it.
            bool hasZ = minPoint.HasZ || maxPoint.HasZ;
            bool hasM = minPoint.HasM || maxPoint.HasM;
            bool hasID = minPoint.HasID || maxPoint.HasID;
            return new ArcGIS.Core.Geometry.Envelope((Coordinate)minPoint, (Coordinate)maxPoint, newSR, hasZ, hasM, hasID);
        }

        /// <summary>
        /// Creates a new instance of a Envelope.
        /// </summary>
        /// <param name="envelope">Input envelope</param>
        /// <param name="spatialReference">Can be null.</param>
        /// <returns>Newly created geometry</returns>
        public static ArcGIS.Core.Geometry.Envelope CreateEnvelope(ArcGIS.Core.Geometry.Envelope envelope,
               SpatialReference spatialReference = null)
        {
            if (envelope == null)
                throw new System.ArgumentNullException();

            // The input's Z, M and ID flags are kept; only the spatial reference can be
            // overridden.
            SpatialReference newSR = spatialReference ?? envelope.SpatialReference;
            return new ArcGIS.Core.Geometry.Envelope(envelope.MinCoordinate, envelope.MaxCoordinate, newSR, envelope.HasZ,
                envelope.HasM, envelope.HasID);
        }

        /// <summary>
        /// Instantiates a envelope from a JSON string.
        /// </summary>
        /// <param name="jsonString">Input string</param>
        /// <returns>Envelope</returns>
        public static ArcGIS.Core.Geometry.Envelope FromJson(string jsonString)
        {
            // A string that parses to some other geometry type gives null from the cast and ends
            // in the exception below.
            ArcGIS.Core.Geometry.Envelope result = GeometryBuilder<ArcGIS.Core.Geometry.Envelope>.FromJson(jsonString) as ArcGIS.Core.Geometry.Envelope;
            if (result != null)
                return result;
            throw new GeometryObjectException(-2147188982, null);
        }

        /// <summary>
        /// Instantiates a envelope from an XML string.
        /// </summary>
        /// <param name="xmlString">Input XML string</param>
        /// <returns>Envelope</returns>
        public static ArcGIS.Core.Geometry.Envelope FromXML(string xmlString)
        {
            ArcGIS.Core.Geometry.Envelope result = GeometryBuilder<ArcGIS.Core.Geometry.Envelope>.FromXML(xmlString) as ArcGIS.Core.Geometry.Envelope;
            if (result != null)
                return result;
            throw new GeometryObjectException(-2147188982, null);
        }

        /// <summary>
        /// Instantiates an envelope from an ESRI shape.
        /// </summary>
        /// <param name="esriShapeBuffer">ESRI shape buffer</param>
        /// <param name="spatialReference">Spatial reference of coordinates to construct from.</param>
        /// <returns>Envelope</returns>
        public static ArcGIS.Core.Geometry.Envelope FromEsriShape(byte[] esriShapeBuffer, SpatialReference spatialReference = null)
        {
            // The shape buffer is read as a polygon and its extent is returned. A buffer that does
            // not yield a polygon ends in the exception below.
            ArcGIS.Core.Geometry.Polygon result = GeometryBuilder<ArcGIS.Core.Geometry.Polygon>.FromEsriShape(esriShapeBuffer, spatialReference) as
                             ArcGIS.Core.Geometry.Polygon;
            if (result != null)
                return result.Extent;
            throw new GeometryObjectException(-2147188982, null);
        }
        #endregion

        #region Overridden Properties
        /// <summary>
        /// Returns the type of this geometry instance.
        /// </summary>
        /// <value>GeometryType - the type of this geometry.</value>
        public override GeometryType GeometryType
        {
            get { return GeometryType.Envelope; }
        }

        /// <summary>
        /// Sets the geometry to an "empty" state.
        /// </summary>
        /// <remarks>
        /// The XY values of this instance of Envelope are set to NaN.
        /// All other attributes remain the same, and this geometry remains of the same type.
        /// </remarks>
        public override void SetEmpty()
        {
        CoreObjectsBase.ValidateThread();

            // Only X and Y are cleared; Z, M and the HasZ/HasM flags keep their values.
            _minCoord.X = _minCoord.Y =
            _maxCoord.X = _maxCoord.Y = double.NaN;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the minimum X value.
        /// </summary>
        /// <value>double - a double value containing the minimum x value of this envelope</value>
        public double XMin
        {
            get { CoreObjectsBase.ValidateThread(); return _minCoord.X; }
            set
            {
              CoreObjectsBase.ValidateThread();

                _minCoord.X = value;
                // This keeps XMin <= XMax by dragging the maximum along. With XMin 5 and XMax 10,
                // setting XMin to 12 leaves both at 12 (zero width). If XMax is NaN, the
                // comparison is false, so XMax stays NaN.
                if (value > _maxCoord.X)
                    _maxCoord.X = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum X value.
        /// </summary>
        /// <value>double - a double value containing the maximum x value of this envelope</value>
        public double XMax
        {
            get { CoreObjectsBase.ValidateThread(); return _maxCoord.X; }
            set
            {
              CoreObjectsBase.ValidateThread();

                _maxCoord.X = value;
                // This mirrors the XMin setter: a maximum below the current minimum pulls the
                // minimum down with it, so the pair never inverts.
                if (value < _minCoord.X)
                    _minCoord.X = value;
            }
        }

        /// <summary>
        /// Gets or sets the minimum Y value.
        /// </summary>
        /// <value>double - a double value containing the minimum Y value of this envelope</value>
        public double YMin
        {
            get { CoreObjectsBase.ValidateThread(); return _minCoord.Y; }
            set
            {
              CoreObjectsBase.ValidateThread();

                _minCoord.Y = value;
                if (value > _maxCoord.Y)
                    _maxCoord.Y = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum Y value.
        /// </summary>
        /// <value>double - a double value containing the maximum Y value of this envelope</value>
        public double YMax
        {
            get { CoreObjectsBase.ValidateThread(); return _maxCoord.Y; }
            set
            {
              CoreObjectsBase.ValidateThread();

                _maxCoord.Y = value;
                if (value < _minCoord.Y)
                    _minCoord.Y = value;
            }
        }

        /// <summary>
        /// Gets or sets the minimum Z value.
        /// </summary>
        /// <value>double - a double value containing the minimum Z value of this envelope</value>
        public double ZMin
        {
            get { CoreObjectsBase.ValidateThread(); return _minCoord.Z; }
            set
            {
              CoreObjectsBase.ValidateThread();

                _minCoord.Z = value;
                // Writing any Z bound turns the Z flag on, even if the builder was created as 2D.
                _hasZ = true;
                if (value > _maxCoord.Z)
                    _maxCoord.Z = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum Z value.
        /// </summary>
        /// <value>double - a double value containing the maximum Z value of this envelope</value>
        public double ZMax
        {
            get { CoreObjectsBase.ValidateThread(); return _maxCoord.Z; }
            set
            {
              CoreObjectsBase.ValidateThread();

                _maxCoord.Z = value;
                _hasZ = true;
                if (value < _minCoord.Z)
                    _minCoord.Z = value;
            }
        }

        /// <summary>
        /// Gets or sets the minimum m value.
        /// </summary>
        /// <value>double - double value of minimum m. If the envelope is not m-aware,
        /// the value is NaN.</value>
        /// <remarks>
        /// If this is called for an envelope that is not m-aware, this flag is turned on.
        /// </remarks>
        public double MMin
        {
            get { CoreObjectsBase.ValidateThread(); return _minCoord.M; }
            set
            {
              CoreObjectsBase.ValidateThread();

                _minCoord.M = value;
                // Writing any M bound turns the M flag on, as the remarks above describe.
                _hasM = true;
                if (value > _maxCoord.M)
                    _maxCoord.M = value;
            }

        }

        /// <summary>
        /// Gets or sets the max m value.
        /// </summary>
        /// <value>double - double value of maximum m. If the envelope is not m-aware,
        /// the value is NaN.</value>
        /// <remarks>
        /// If this is called for an envelope that is not m-aware, this flag is turned on.
        /// </remarks>
        public double MMax
        {
            get { CoreObjectsBase.ValidateThread(); return _maxCoord.M; }
            set
            {
              CoreObjectsBase.ValidateThread();

                _maxCoord.M = value;
                _hasM = true;
                if (value < _minCoord.M)
                    _minCoord.M = value;
            }
        }

        /// <summary>
        /// Sets the x,y coordinates of this envelope.
        /// </summary>
        /// <param name="coordinate1">Coordinate2D - contains x,y values</param>
        /// <param name="coordinate2">Coordinate2D - contains x,y values</param>
        public void SetXYCoords(Coordinate2D coordinate1, Coordinate2D coordinate2)
        {
        CoreObjectsBase.ValidateThread();

            // If either input is empty, both stored coordinates are emptied. That is broader than
            // SetEmpty, which NaNs only X and Y.
            if (coordinate1.IsEmpty || coordinate2.IsEmpty)
            {
                _minCoord.SetEmpty();
                _maxCoord.SetEmpty();
                return;
            }

            // SetMinMax orders each pair, so the two coordinates may be given as any opposite
            // corners.
            EnvelopeBuilderEx.SetMinMax(coordinate1.X, coordinate2.X, WhichCoordinate.X, ref _minCoord, ref _maxCoord);
            EnvelopeBuilderEx.SetMinMax(coordinate1.Y, coordinate2.Y, WhichCoordinate.Y, ref _minCoord, ref _maxCoord);
        }

        /// <summary>
        /// Sets the z coordinate of this envelope.
        /// </summary>
        /// <param name="z1">double - contains the z value</param>
        /// <param name="z2">double - contains the z value</param>
        public void SetZCoords(double z1, double z2)
        {
            EnvelopeBuilderEx.SetMinMax(z1, z2, WhichCoordinate.Z, ref _minCoord, ref _maxCoord);
            // The flag is set after the values are ordered into min and max.
            _hasZ = true;
        }

        /// <summary>
        /// Sets the m coordinate of this envelope.
        /// </summary>
        /// <param name="m1">double - contains the m value</param>
        /// <param name="m2">double - contains the m value</param>
        public void SetMCoords(double m1, double m2)
        {
            EnvelopeBuilderEx.SetMinMax(m1, m2, WhichCoordinate.M, ref _minCoord, ref _maxCoord);
            // As with SetZCoords, the M flag is switched on whenever M bounds are written.
            _hasM = true;
        }

        /// <summary>
        /// Turns on/off the HasZ flag.
        /// </summary>
        /// <value>bool - default is false</value>
        /// <remarks>
        /// If there are Z values in the envelope, these will be maintained if the HasZ flag is changed.
        /// By default the HasZ flag is false. If the envelope is 3D, the HasZ flag will be turned on.
        /// </remarks>
        public override bool HasZ
        {
            get { CoreObjectsBase.ValidateThread(); return _hasZ; }
            // This toggles only the flag; stored Z values are not cleared or altered.
            set { CoreObjectsBase.ValidateThread(); _hasZ = value; }
        }


        /// <summary>
        /// Turns on/off the HasM flag.
        /// </summary>
        /// <value>bool - default is false</value>
        /// <remarks>
        /// If there are M values in the envelope, these will be maintained if the HasM flag is changed.
        /// By default the HashM flag is false. If the envelope is M-aware, the HasM flag will be turned on.
        /// </remarks>
        public override bool HasM
        {
            get { CoreObjectsBase.ValidateThread(); return _hasM; }
            set { CoreObjectsBase.ValidateThread(); _hasM = value; }
        }

        /// <summary>
        /// Returns the vertical height of the envelope.
        /// </summary>
        /// <value>double - the height (y axis) of this Envelope</value>
        public double Height
        {
            get
            {
                return EnvelopeBuilderEx.GetHeight(_minCoord, _maxCoord);
            }
        }

        /// <summary>
        /// Returns the horizontal width of the envelope.
        /// </summary>
        /// <value>double - the width (x axis) of this Envelope</value>
        public double Width
        {
            get
            {
                return EnvelopeBuilderEx.GetWidth(_minCoord, _maxCoord);
            }
        }

        /// <summary>
        /// Returns the depth of the envelope.
        /// </summary>
        /// <value>double - the depth (z axis) of this Envelope</value>
        public double Depth
        {
            get
            {
                // Depth receives HasZ, so it depends on the flag as well as the stored Z values.
                return EnvelopeBuilderEx.GetDepth(_minCoord, _maxCoord, HasZ);
            }
        }

        /// <summary>
        /// Gets or sets the center of this envelope.
        /// </summary>
        /// <value>MapPoint - a point containing the x and y coordinates of the center of
        /// the this envelope</value>
        /// <exception> ArgumentNullexception: Thrown if the value assigned is <languageKeyword>null</languageKeyword> </exception>
        /// <exception> ArgumentException: Thrown if the value assigned is an empty geometry </exception>
        public MapPoint Center
        {
            // This returns the centre as a new point, using CenterCoordinate, which throws on an
            // empty envelope.
            get { CoreObjectsBase.ValidateThread(); return CenterCoordinate.ToMapPoint(null); }
            set
            {
                // Null and empty points are rejected before the thread check and before conversion
                // to Coordinate2D.
                Utilities.CheckForNullGeometry(value);
                Utilities.ThrowGeometryObjectExceptionIfEmpty(value);
              CoreObjectsBase.ValidateThread();

                CenterCoordinate = (Coordinate2D)value;
            }
        }

        /// <summary>
        /// Gets or sets the coordinates of the center of this envelope.
        /// </summary>
        /// <value>Coordinate2D - contains x,y values at the center of the envelope</value>
        public Coordinate2D CenterCoordinate
        {
            get
            {
        CoreObjectsBase.ValidateThread();

                // The getter throws on an empty envelope instead of returning a NaN centre.
                if (IsEmpty)
                    throw new GeometryObjectException(-2147188990, null);

                return new Coordinate2D((_minCoord.X + _maxCoord.X) / 2.0, (_minCoord.Y + _maxCoord.Y) / 2.0);
            }
            set
            {
        CoreObjectsBase.ValidateThread();
                // NaN is rejected here, before the empty check. Otherwise a NaN delta would turn
                // every corner into NaN.
                if (double.IsNaN(value.X) || double.IsNaN(value.Y))
                    throw new ArgumentException();

                // Setting the centre of an empty envelope is silently ignored, whereas reading it
                // throws.
                if (IsEmpty)
                    return;

                var newCenterX = value.X;
                var newCenterY = value.Y;
                var oldCenterX = (_minCoord.X + _maxCoord.X) / 2.0;
                var oldCenterY = (_minCoord.Y + _maxCoord.Y) / 2.0;
                var dx = newCenterX - oldCenterX;
                var dy = newCenterY - oldCenterY;
                // Both corners move by the same delta, so width and height are preserved. Example:
                // min (0,0), max (10,4) has centre (5,2). A new centre (8,2) gives dx = 3, so min
                // becomes (3,0) and max becomes (13,4).
                _minCoord.X += dx;
                _maxCoord.X += dx;
                _minCoord.Y += dy;
                _maxCoord.Y += dy;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Expands the envelope by the given planar distance(s). 
        /// </summary>
        /// <param name="dx">double containing the distance by which to change envelope every x-axis</param>
        /// <param name="dy">double containing the distance by which to change envelope every y-axis</param>
        /// <param name="asRatio">
        /// <para>bool containing whether or not dx and dy contain ratios.</para>
        /// <para>False=the distance the xy values will be expanded (in X,Y units)</para>
        /// <para>True=the ratio by which the xy values will be expanded. A ratio less than 1 will shrink the envelope.</para>
        /// </param>
        /// <exception cref="GeometryObjectException">If empty envelope</exception>
        public void Expand(double dx, double dy, bool asRatio)
        {
        CoreObjectsBase.ValidateThread();

            try
            {
                // A dz of 0 and a false Z flag keep this overload from touching Z, so it also
                // works on builders without Z.
                Interop.Envelope.Expand(dx, dy, 0.0, asRatio, false, ref _minCoord, ref _maxCoord);
            }
            catch (COMException e)
            {
                // Native COM failures are converted into the geometry exception types callers
                // expect.
                throw GeometryExceptionTranslator.TranslateException(e);
            }
        }

        /// <summary>
        /// Expands the envelope by the given planar distance(s). 
        /// </summary>
        /// <param name="dx">double containing the distance by which to change envelope every x-axis</param>
        /// <param name="dy">double containing the distance by which to change envelope every y-axis</param>
        /// <param name="dz">double containing the distance by which to change envelope every z-axis</param>
        /// <param name="asRatio">
        /// <para>bool containing whether or not dx, dy and dz contain ratios.</para>
        /// <para>False=the distance the xy values will be expanded (in X,Y units)</para>
        /// <para>True=the ratio by which the xy values will be expanded. A ratio less than 1 will shrink the envelope.</para>
        /// </param>
        /// <remarks>
        /// If the envelope does not have Z, then it will not be expanded in z.
        /// </remarks>
        /// <exception cref="System.InvalidOperationException">If empty envelope or not z aware</exception>
        public void Expand(double dx, double dy, double dz, bool asRatio)
        {
        CoreObjectsBase.ValidateThread();

            // The Z-awareness check runs before the interop call, so a 2D builder fails with
            // InvalidOperationException instead of a translated native error.
            if (!HasZ)
                throw new InvalidOperationException(GeometryResources.InvalidOperationGeometryNotZAware);

            try
            {
                Interop.Envelope.Expand(dx, dy, dz, asRatio, true, ref _minCoord, ref _maxCoord);
            }
            catch (COMException e)
            {
                throw GeometryExceptionTranslator.TranslateException(e);
            }
        }

        /// <summary>
        /// Modifies this Envelope to contain another.
        /// </summary>
        /// <param name="envelope">Other Envelope</param>
        /// <returns>The resulting Envelope</returns>
        /// <exception cref="System.InvalidOperationException">if 'envelope' is an empty, or if this Geometry is an empty</exception>
        /// <exception cref="GeometryObjectException">if union operation fails</exception>
        /// <attention>
        /// The Envelope must have a Spatial Reference.
        /// </attention>
        public ArcGIS.Core.Geometry.Envelope Union(ArcGIS.Core.Geometry.Envelope envelope)
        {
            // A temporary Envelope is built from the current fields, with HasID off. The builder
            // itself is not modified; only the returned envelope reflects the union.
            return GeometryEngine.Instance.Union(new ArcGIS.Core.Geometry.Envelope(_minCoord, _maxCoord, SpatialReference, HasZ, HasM, false), envelope) as ArcGIS.Core.Geometry.Envelope;
        }

        /// <summary>
        /// Returns the intersection between two envelopes.
        /// </summary>
        /// <param name="envelope">Envelope to intersect with this Geometry</param>
        /// <returns>The intersection envelope or null if the two don't intersect</returns>
        /// <exception cref="System.InvalidOperationException">if 'envelope' is an empty, or if this Geometry is an empty</exception>
        /// <exception cref="GeometryObjectException">if intersection fails</exception>
        /// <remarks>
        /// If the Envelope passed in has a different XY tolerance than the tolerance of this instance, the tighter tolerance is used.
        /// </remarks>
        /// <attention>
        /// The Envelope must have a Spatial Reference.
        /// </attention>
        public ArcGIS.Core.Geometry.Envelope Intersection(ArcGIS.Core.Geometry.Envelope envelope)
        {
            // The `as` cast yields null when the engine's result is not an Envelope. That is the
            // case the summary describes as "don't intersect".
            return GeometryEngine.Instance.Intersection(new ArcGIS.Core.Geometry.Envelope(_minCoord, _maxCoord, SpatialReference, HasZ, HasM, false), envelope) as ArcGIS.Core.Geometry.Envelope;
        }

        /// <summary>
        /// Determines whether this envelope and the specified Envelope instance 
        /// intersect or touch.
        /// </summary>
        /// <param name="envelope">Envelope to check</param>
        /// <returns>True if intersects, false otherwise</returns>
        /// <exception cref="System.Runtime.InteropServices.COMException">if intersection operation fails</exception>
        /// <attention>
        /// The Envelope must have a Spatial Reference.
        /// </attention>
        public bool Intersects(ArcGIS.Core.Geometry.Envelope envelope)
        {
            // This uses the same temporary snapshot as Union, so it reflects the builder's state
            // at the moment of the call.
            return GeometryEngine.Instance.Intersects(new ArcGIS.Core.Geometry.Envelope(_minCoord, _maxCoord, SpatialReference, HasZ, HasM, false), envelope);
        }

        /// <summary>
        /// Use ToGeometry() to convert this ArcGIS.Core.Internal.Geometry.EnvelopeBuilder to an ArcGIS.Core.Geometry.Envelope Geometry.
        /// </summary>
        /// <returns>ArcGIS.Core.Geometry.Envelope</returns>
        public override ArcGIS.Core.Geometry.Envelope ToGeometry()
        {
            // This uses the builder's stored spatial reference; ToGeometry(sr) falls back to it
            // anyway when given null.
            return ToGeometry(_sr);
        }

        /// <summary>
        /// Create a duplicate of this envelope.
        /// </summary>
        /// <returns>EnvelopeBuilder</returns>
        /// <remarks>
        /// Note that it throws an exception if this geometry is an empty.
        /// This is because an empty geometry cannot be duplicated.
        /// </remarks>
        public EnvelopeBuilder Clone()
        {
            // This runs the base geometry checks before cloning; per the remarks, an empty
            // envelope cannot be duplicated.
            ValidateGeometryCall(true);

            EnvelopeBuilder result = null;
            try
            {
                // This duplicates the native object behind _handle and wraps the copy in a new
                // builder through the handle constructor.
                result = new EnvelopeBuilder(Interop.Unknown.Clone(_handle));
            }
            catch (COMException e)
            {
                throw GeometryExceptionTranslator.TranslateException(e);
            }

            return result;
        }
        #endregion

        #region Overridden Methods

        #region Overriden Properties

        /// <summary>
        /// Returns true if the envelope is not properly initialized.
        /// </summary>
        /// <value>bool - if envelope is initialized or not</value>
        /// <remarks>Envelope is empty when <see cref="SetEmpty"/> is called.</remarks>
        protected override bool IsEmptyImpl
        {
            // The builder counts as empty when either corner is empty, not only when both are.
            get { CoreObjectsBase.ValidateThread(); return _minCoord.IsEmpty || _maxCoord.IsEmpty; }
        }

        /// <summary>
        /// Gets or sets the Spatial Reference.
        /// </summary>
        /// <value>Spatial Reference</value>
        protected override SpatialReference SpatialReferenceImpl
        {
            get { 
        CoreObjectsBase.ValidateThread();
                // Once a native object exists, its spatial reference is what gets reported; _sr is
                // used only while _handle is zero.
                if (_handle != IntPtr.Zero)
                    return base.SpatialReferenceImpl;
                return _sr;
            }
            set
            {
        CoreObjectsBase.ValidateThread();
                // _sr is always updated so the managed copy stays in step with the native value
                // when one exists.
                _sr = value;
                if (_handle != IntPtr.Zero)
                    base.SpatialReferenceImpl = value;
            }
        }
        #endregion

        #region Overriden Methods
        /// <summary>
        /// This resets both corners to their default state. Constructors call it before filling
        /// individual axes.
        /// </summary>
        private void InitCoords()
        {
            _minCoord.SetDefault();
            _maxCoord.SetDefault();
        }

        /// <summary>
        /// This is hidden from editor completion; it supplies the class identifier used for the
        /// native object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override Guid GetCLSID() { return Guid.Parse("30707212-52D5-11d0-A8F2-00608C85EDE5"); }

        #endregion

        #endregion

        #region Internal Methods
        internal EnvelopeBuilder(ArcGIS.Core.Geometry.Envelope envelope, bool getHandle)
        {
            if (envelope == null)
                throw new ArgumentNullException();

        CoreObjectsBase.ValidateThread();

            // The managed state is copied first, so the builder is usable whether or not a native
            // object is created below.
            _minCoord = envelope.MinCoordinate;
            _maxCoord = envelope.MaxCoordinate;
            _hasZ = envelope.HasZ;
            _hasM = envelope.HasM;
            _sr = envelope.SpatialReference;

            // When getHandle is false, the builder works purely on the managed fields copied above
            // and no native object is created.
            if (getHandle)
            {
                Construct();
                // This is assigned after Construct() because the SpatialReference setter forwards
                // to the native object only when _handle is non-zero.
                SpatialReference = envelope.SpatialReference;
                try
                {
                    // The native object receives the input envelope's coordinates and attributes
                    // directly, matching the managed copy above.
                    Interop.Envelope.PutCoordsAndAttributes(_handle, envelope.MinCoordinate, envelope.MaxCoordinate);
                }
                catch (COMException e)
                {
                    throw GeometryExceptionTranslator.TranslateException(e);
                }
            }
        }

        /// <summary>
        /// A CIM geometry that converts to something other than an Envelope is reported with the
        /// same exception as the JSON and XML readers.
        /// </summary>
        internal static ArcGIS.Core.Geometry.Envelope FromCIMGeometry(ArcGIS.Core.Internal.CIM.Geometry CIMGeom)
        {
            ArcGIS.Core.Geometry.Envelope result = GeometryBuilder<ArcGIS.Core.Geometry.Envelope>.FromCIMGeometry(CIMGeom) as ArcGIS.Core.Geometry.Envelope;
            if (result != null)
                return result;
            throw new GeometryObjectException(-2147188982, null);
        }

        #region Constructor
        internal EnvelopeBuilder(IntPtr handle) : base(handle)
        {
        }
        #endregion

        #region MISC
        internal override ArcGIS.Core.Geometry.Envelope ToGeometry(SpatialReference sr)
        {
        CoreObjectsBase.ValidateThread();

            // A null argument falls back to the builder's own spatial reference.
            if (sr == null)
                sr = _sr;

            // With no native object, the envelope is built from the managed fields with HasID off.
            // With a handle, it is built from the native buffer, and the Z-ness comes from that
            // buffer rather than from _hasZ.
            if (_handle == IntPtr.Zero)
                return new ArcGIS.Core.Geometry.Envelope(_minCoord, _maxCoord, sr, _hasZ, _hasM, false);

            bool is3D;
            var buffer = GetBufferFromHandle(ref sr, out is3D);
            return new ArcGIS.Core.Geometry.Envelope(buffer, sr, is3D);
        }
        #endregion
        #endregion

    }
}

using ArcGIS.Core.Geometry.Exceptions;
using ArcGIS.Core.Internal.Geometry;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace ArcGIS.Core.Geometry
{
	/// <summary>
	/// The EnvelopeBuilderEx class is used to create new instances of an Envelope.
	/// An envelope builder can be obtained from an existing geometry using ToBuilderEx
	/// or it can be instantiated directly.
	/// <para>
	/// The EnvelopeBuilderEx class is not thread safe. Create a new instance on the 
	/// worker thread if an extent is to be constructed on a background worker thread.
	/// </para>
	/// </summary>
	public sealed class EnvelopeBuilderEx : GeometryBuilderEx
	{
		/// <summary>
		/// The two corners hold every dimension, X, Y, Z, M and ID. The Z, M and ID awareness is
		/// stored in their flags, and HasZ, HasM and HasID report true if either corner has the
		/// flag set.
		/// </summary>
		private ArcGIS.Core.Internal.Geometry.Coordinate _minCoord;
		private ArcGIS.Core.Internal.Geometry.Coordinate _maxCoord;

		#region Public constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="EnvelopeBuilderEx"/> class.
		/// </summary>
		/// <param name="spatialReference">The spatial reference for the envelope.</param>
		public EnvelopeBuilderEx(SpatialReference spatialReference = null)
		{
			SpatialReference = spatialReference;
		   
			InitCoords();
		}

		/// <summary>
		///  Initializes a new instance of the <see cref="EnvelopeBuilderEx"/> class.
		/// </summary>
		/// <param name="xMin">The x minimum.</param>
		/// <param name="yMin">The y minimum.</param>
		/// <param name="xMax">The x maximum.</param>
		/// <param name="yMax">The y maximum.</param>
		/// <param name="spatialReference">The spatial reference for the envelope.</param>
		/// <remarks>xMin, yMin must be less than or equal to xMax, yMax respectively.</remarks>
		public EnvelopeBuilderEx(double xMin, double yMin, double xMax, double yMax, SpatialReference spatialReference = null)
		{
			SpatialReference = spatialReference;
			
			InitCoords();

			// handle NaN values
			EnvelopeBuilderEx.SetMinMax(xMin, xMax, WhichCoordinate.X, ref _minCoord, ref _maxCoord);
			EnvelopeBuilderEx.SetMinMax(yMin, yMax, WhichCoordinate.Y, ref _minCoord, ref _maxCoord);
		}

		/// <summary>
		///  Initializes a new instance of the <see cref="EnvelopeBuilderEx"/> class.
		/// </summary>
		/// <param name="minCoord">The min coordinate.</param>
		/// <param name="maxCoord">The max coordinate.</param>
		/// <param name="spatialReference">The spatial reference for the envelope.</param>
		/// <remarks> This constructor does not currently handle ID and MCoord values of Coordinate param.</remarks>
		public EnvelopeBuilderEx(Coordinate2D minCoord, Coordinate2D maxCoord, SpatialReference spatialReference = null)
		{
			SpatialReference = spatialReference;
			
			InitCoords();

			// handle NaN values
			EnvelopeBuilderEx.SetMinMax(minCoord.X, maxCoord.X, WhichCoordinate.X, ref _minCoord, ref _maxCoord);
			EnvelopeBuilderEx.SetMinMax(minCoord.Y, maxCoord.Y, WhichCoordinate.Y, ref _minCoord, ref _maxCoord);
		}

		/// <summary>
		///  Initializes a new instance of the <see cref="EnvelopeBuilderEx"/> class.
		/// </summary>
		/// <param name="minCoord">The min coordinate.</param>
		/// <param name="maxCoord">The max coordinate.</param>
		/// <param name="spatialReference">The spatial reference for the envelope.</param>
		/// <remarks> This constructor does not currently handle ID and MCoord values of Coordinate param.</remarks>
		public EnvelopeBuilderEx(Coordinate3D minCoord, Coordinate3D maxCoord, SpatialReference spatialReference = null)
		{
			SpatialReference = spatialReference;

			InitCoords();

			// handle NaN values
			EnvelopeBuilderEx.SetMinMax(minCoord.X, maxCoord.X, WhichCoordinate.X, ref _minCoord, ref _maxCoord);
			EnvelopeBuilderEx.SetMinMax(minCoord.Y, maxCoord.Y, WhichCoordinate.Y, ref _minCoord, ref _maxCoord);
			EnvelopeBuilderEx.SetMinMax(minCoord.Z, maxCoord.Z, WhichCoordinate.Z, ref _minCoord, ref _maxCoord);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EnvelopeBuilderEx"/> class.
		/// </summary>
		/// <param name="minPoint">The min point.</param>
		/// <param name="maxPoint">The max point.</param>
		/// <param name="spatialReference">The spatial reference for the envelope.</param>
		/// <remarks> Does not adhere to the spatial reference of Points. Requires exact same spatial terms.</remarks>
		public EnvelopeBuilderEx(MapPoint minPoint, MapPoint maxPoint, SpatialReference spatialReference = null)
		{
			if (minPoint == null || maxPoint == null)
				throw new ArgumentNullException();

			SpatialReference = spatialReference;
			
			InitCoords();

			if (!minPoint.IsEmpty && !maxPoint.IsEmpty)
			{
				//needed for NaN handling
				EnvelopeBuilderEx.SetMinMax(minPoint.X, maxPoint.X, WhichCoordinate.X, ref _minCoord, ref _maxCoord);
				EnvelopeBuilderEx.SetMinMax(minPoint.Y, maxPoint.Y, WhichCoordinate.Y, ref _minCoord, ref _maxCoord);
				if (minPoint.HasZ || maxPoint.HasZ)
					EnvelopeBuilderEx.SetMinMax(minPoint.Z, maxPoint.Z, WhichCoordinate.Z, ref _minCoord, ref _maxCoord);
				if (minPoint.HasM || maxPoint.HasM)
					EnvelopeBuilderEx.SetMinMax(minPoint.M, maxPoint.M, WhichCoordinate.M, ref _minCoord, ref _maxCoord);
				if (minPoint.HasID || maxPoint.HasID)
					EnvelopeBuilderEx.SetIDMinMax(minPoint.ID, maxPoint.ID, ref _minCoord, ref _maxCoord);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EnvelopeBuilderEx"/> class.
		/// </summary>
		/// <param name="envelope">The envelope.</param>
		/// <exception cref="ArgumentNullException">A null argument is passed.</exception>
		public EnvelopeBuilderEx(Envelope envelope)
		{
			// SetCoords runs first, so a null envelope throws ArgumentNullException before
			// envelope.SpatialReference would be read.
			SetCoords(envelope);
			SpatialReference = envelope.SpatialReference;
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="envelopeBuilderEx">The envelopeBuilderEx.</param>
		/// <exception cref="ArgumentNullException">A null argument is passed.</exception>
		public EnvelopeBuilderEx(EnvelopeBuilderEx envelopeBuilderEx)
		{
			if (envelopeBuilderEx == null)
				throw new ArgumentNullException();

			// Coordinate is copied by assignment, so later edits to the source builder do not
			// reach this one.
			MinCoordinate = envelopeBuilderEx.MinCoordinate;
			MaxCoordinate = envelopeBuilderEx.MaxCoordinate;
			SpatialReference = envelopeBuilderEx.SpatialReference;
			HasZ = envelopeBuilderEx.HasZ;
			HasM = envelopeBuilderEx.HasM;
			HasID = envelopeBuilderEx.HasID;
		}
		#endregion

		#region Public Static Methods

		/// <summary>
		/// Creates the envelope.
		/// </summary>
		/// <param name="spatialReference">The spatial reference.</param>
		/// <returns>A new instance of an Envelope.</returns>
		/// <remarks>
		/// An empty envelope is returned.
		/// When the envelopes spatial reference is not specified horizontal
		/// coordinate operations including Expand, Intersection, Union and Intersects, on two spatially
		/// unreferenced envelopes will be performed using the cartesian plane (i.e. no spatial reference conversions will occur).
		/// </remarks>
		public static Envelope CreateEnvelope(SpatialReference spatialReference = null)
		{
			return new Envelope(spatialReference);
		}

		/// <summary>
		/// Creates the envelope.
		/// </summary>
		/// <param name="xMin">The x minimum.</param>
		/// <param name="yMin">The y minimum.</param>
		/// <param name="xMax">The x maximum.</param>
		/// <param name="yMax">The y maximum.</param>
		/// <param name="spatialReference">The spatial reference.</param>
		/// <returns>A new instance of an Envelope.</returns>
		/// <remarks>xMin, yMin must be less than or equal to xMax, yMax respectively.
		/// When the envelopes spatial reference is not specified horizontal
		/// coordinate operations including Expand, Intersection, Union and Intersects, on two spatially
		/// unreferenced envelopes will be performed using the cartesian plane (i.e. no spatial reference conversions will occur).
		/// </remarks>
		public static Envelope CreateEnvelope(double xMin, double yMin, double xMax, double yMax, SpatialReference spatialReference = null)
		{
			return new Envelope(new ArcGIS.Core.Internal.Geometry.Coordinate(xMin, yMin), new ArcGIS.Core.Internal.Geometry.Coordinate(xMax, yMax), spatialReference);
		}

		/// <summary>
		/// Creates the envelope.
		/// </summary>
		/// <param name="minCoord">The min coord.</param>
		/// <param name="maxCoord">The max coord.</param>
		/// <param name="spatialReference">The spatial reference.</param>
		/// <returns>A new instance of an Envelope.</returns>
		/// <remarks> This class does not currently handle the MCoord and IDCoord values.
		/// When the envelopes spatial reference is not specified horizontal
		/// coordinate operations including Expand, Intersection, Union and Intersects, on two spatially
		/// unreferenced envelopes will be performed using the cartesian plane (i.e. no spatial reference conversions will occur).
		/// </remarks>
		public static Envelope CreateEnvelope(Coordinate2D minCoord, Coordinate2D maxCoord, SpatialReference spatialReference = null)
		{
			return new Envelope((ArcGIS.Core.Internal.Geometry.Coordinate)minCoord, (ArcGIS.Core.Internal.Geometry.Coordinate)maxCoord, spatialReference);
		}

		/// <summary>
		/// Creates the envelope.
		/// </summary>
		/// <param name="minCoord">The min coord.</param>
		/// <param name="maxCoord">The max coord.</param>
		/// <param name="spatialReference">The spatial reference.</param>
		/// <returns>A new instance of an Envelope.</returns>
		/// <remarks> This class does not currently handle the MCoord and IDCoord values.
		/// When the envelopes spatial reference is not specified horizontal
		/// coordinate operations including Expand, Intersection, Union and Intersects, on two spatially
		/// unreferenced envelopes will be performed using the cartesian plane (i.e. no spatial reference conversions will occur).
		/// </remarks>
		public static Envelope CreateEnvelope(Coordinate3D minCoord, Coordinate3D maxCoord, SpatialReference spatialReference = null)
		{
			return new Envelope((ArcGIS.Core.Internal.Geometry.Coordinate)minCoord, (ArcGIS.Core.Internal.Geometry.Coordinate)maxCoord, spatialReference, true, false, false);
		}

		/// <summary>
		/// Creates the envelope.
		/// </summary>
		/// <param name="minPoint">The min point.</param>
		/// <param name="maxPoint">The max point.</param>
		/// <param name="spatialReference">The spatial reference.</param>
		/// <returns>A new instance of an Envelope.</returns>
		/// <exception cref="ArgumentNullException">A null argument is passed.</exception>
		/// <remarks>Does not adhere to the spatial reference of Points. Requires exact same spatial terms.
		/// When the envelopes spatial reference is not specified horizontal
		/// coordinate operations including Expand, Intersection, Union and Intersects, on two spatially
		/// unreferenced envelopes will be performed using the cartesian plane (i.e. no spatial reference conversions will occur).
		/// </remarks>
		public static Envelope CreateEnvelope(MapPoint minPoint, MapPoint maxPoint, SpatialReference spatialReference = null)
		{
			if (minPoint == null || maxPoint == null)
				throw new ArgumentNullException();

			SpatialReference spatialRef = spatialReference;
			// A dimension is enabled when either point has it, so a point without Z still feeds
			// its Z value into the envelope.
			bool hasZ = minPoint.HasZ || maxPoint.HasZ;
			bool hasM = minPoint.HasM || maxPoint.HasM;
			bool hasID = minPoint.HasID || maxPoint.HasID;

			return new Envelope((ArcGIS.Core.Internal.Geometry.Coordinate)minPoint, (ArcGIS.Core.Internal.Geometry.Coordinate)maxPoint, spatialRef, hasZ, hasM, hasID);
		}

		/// <summary>
		/// Creates the envelope.
		/// </summary>
		/// <param name="envelope">The envelope.</param>
		/// <param name="spatialReference">Sets the spatial reference of the new instance to a value different to that of param.</param>
		/// <returns>A new instance of an Envelope.</returns>
		/// <exception cref="ArgumentNullException">A null argument is passed.</exception>
		/// <remarks>
		/// Use this static method to create a new instance of an envelope from an existing envelope.
		///	When the envelopes spatial reference is not specified horizontal
		/// coordinate operations including Expand, Intersection, Union and Intersects, on two spatially
		/// unreferenced envelopes will be performed using the cartesian plane (i.e. no spatial reference conversions will occur).
		/// </remarks>
		public static Envelope CreateEnvelope(Envelope envelope, SpatialReference spatialReference = null)
		{
			if (envelope == null)
				throw new ArgumentNullException();

			SpatialReference spatialRef = spatialReference ?? envelope.SpatialReference;

			return new Envelope(envelope.MinCoordinate, envelope.MaxCoordinate, spatialRef, envelope.HasZ, envelope.HasM, envelope.HasID);
		}

		/// <summary>
		/// Creates the envelope.
		/// </summary>
		/// <param name="envelopeBuilderEx">The envelopeBuilderEx.</param>
		/// <param name="spatialReference">Sets the spatial reference of the new instance to a value different to that of param.</param>
		/// <returns>A new instance of an Envelope.</returns>
		/// <exception cref="ArgumentNullException">A null argument is passed.</exception>
		/// <remarks>
		/// Use this static method to create a new instance of an Envelope from an existing EnvelopeBuilderEx.
		///	When the envelopes spatial reference is not specified horizontal
		/// coordinate operations including Expand, Intersection, Union and Intersects, on two spatially
		/// unreferenced envelopes will be performed using the cartesian plane (i.e. no spatial reference conversions will occur).
		/// </remarks>
		public static Envelope CreateEnvelope(EnvelopeBuilderEx envelopeBuilderEx, SpatialReference spatialReference = null)
		{
			if (envelopeBuilderEx == null)
				throw new ArgumentNullException();

			SpatialReference spatialRef = spatialReference ?? envelopeBuilderEx.SpatialReference;

			// The builder's own spatial reference is put back on both the success and the failure
			// path, so the override only applies to the returned envelope.
			var storedSR = envelopeBuilderEx.SpatialReference;
			envelopeBuilderEx.SpatialReference = spatialRef;
			Envelope retEnv;
			try
			{
				retEnv = envelopeBuilderEx.ToGeometry();
			}
			catch (Exception)
			{
				envelopeBuilderEx.SpatialReference = storedSR;
				throw;
			}

			envelopeBuilderEx.SpatialReference = storedSR;

			return retEnv;
		}

		/// <summary>
		/// Converts the Esri Shape Buffer to an envelope.
		/// </summary>
		/// <param name="esriShapeBuffer">The ESRI shape buffer.</param>
		/// <param name="spatialReference">The spatial reference.</param>
		/// <returns>A new instance of an Envelope or null in case of a failure to convert.</returns>
		public static Envelope FromEsriShape(byte[] esriShapeBuffer, SpatialReference spatialReference = null)
		{
			return ArcGIS.Core.Geometry.EnvelopeBuilder.FromEsriShape(esriShapeBuffer, spatialReference);
		}

		/// <summary>
		/// Converts the json to an envelope.
		/// <para>
		///	The JSON document must be properly formatted, contain an envelope 
		///	representation and is expected to follow the ArcGIS REST schema.
		///	When the envelopes spatial reference is not specified horizontal
		/// coordinate operations including Expand, Intersection, Union and Intersects, on two spatially
		/// unreferenced envelopes will be performed using the cartesian plane (i.e. no spatial reference conversions will occur).
		/// </para>
		/// </summary>
		/// <param name="jsonString">The json string.</param>
		/// <remarks>Example of an envelope JSON:
		///  {"xmin":-164.98939302547006,"ymin":37.016356465232826,"xmax":173.87628026622117,"ymax":70.08961720376908,"spatialReference":{"wkid":4326}}
		/// </remarks>
		/// <returns>A new instance of an Envelope or null in case of a failure to convert.</returns>
		public static Envelope FromJson(string jsonString)
		{
			return ArcGIS.Core.Geometry.EnvelopeBuilder.FromJson(jsonString);
		}

		/// <summary>
		/// Converts the xml to an envelope.
		/// <para>
		/// The XML document must be properly formatted, contain an envelope 
		/// representation and is expected to follow the ArcGIS REST schema.
		/// When the envelopes spatial reference is not specified horizontal
		/// coordinate operations including Expand, Intersection, Union and Intersects, on two spatially
		/// unreferenced envelopes will be performed using the cartesian plane (i.e. no spatial reference conversions will occur).
		/// </para>
		/// </summary>
		/// <param name="xmlString">The XML string.</param>
		/// <remarks>Example of an envelope XML:
		///  <Envelope xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xmlns:xs="http://www.w3.org/2001/XMLSchema">
		/// <XMin>-128.65958926382703</XMin>
		/// <YMin>24.206011785081134</YMin>
		/// <XMax>-128.65958926382703</XMax>
		/// <YMax>24.515450479036426</YMax>
		/// <ZMin>NaN</ZMin>
		/// <ZMax>NaN</ZMax>
		/// <SpatialReference xsi:type="ProjectedCoordinateSystem">
		/// <WKT>PROJCS["NAD_1983_HARN_UTM_Zone_16N",GEOGCS["GCS_North_American_1983_HARN",DATUM["D_North_American_1983_HARN",SPHEROID["GRS_1980",6378137.0,298.257222101]],PRIMEM["Greenwich",0.0],UNIT["Degree",0.0174532925199433]],PROJECTION["Transverse_Mercator"],PARAMETER["False_Easting",500000.0],PARAMETER["False_Northing",0.0],PARAMETER["Central_Meridian",-87.0],PARAMETER["Scale_Factor",0.9996],PARAMETER["Latitude_Of_Origin",0.0],UNIT["Meter",1.0],AUTHORITY["EPSG",26916]]</WKT>
		///  <WKID>26916</WKID>
		///  </SpatialReference>
		/// </Envelope>
		/// </remarks>
		/// <returns>A new instance of an Envelope or null in case of a failure to convert.</returns>
		public static Envelope FromXml(string xmlString)
		{
			return ArcGIS.Core.Geometry.EnvelopeBuilder.FromXML(xmlString);
		}
		#endregion

		#region Public properties

		/// <summary>
		/// The geometry type that this geometry builder constructs.
		/// </summary>
		public override GeometryType GeometryType
		{
			get
			{
				return GeometryType.Envelope;
			}
		}

		/// <summary>
		/// Resets the geometry to a null state. Min and max coordinates are NaN for the envelope.
		/// </summary>
		public override void SetEmpty()
		{
			// Only X and Y are cleared, which is enough for IsEmpty. Z, M, ID and their flags keep
			// their old values.
			_maxCoord.X = _maxCoord.Y = _minCoord.X = _minCoord.Y = double.NaN;
		}

		/// <summary>
		/// A boolean flag indicating whether the geometry is empty.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				return _minCoord.IsEmpty || _maxCoord.IsEmpty;
			}
		}

		/// <summary>
		/// Two dimensional, double precision value representing the X min coordinate
		/// value of the envelope.
		/// </summary>
		public double XMin
		{
			get
			{
				return _minCoord.X;
			}
			set
			{
				_minCoord.X = value;
				// Each min setter moves the max up when it is passed, and each max setter moves
				// the min down, so min <= max holds for real values. A NaN comparison is false, so
				// NaN is written without adjusting the other corner.
				if (value > _maxCoord.X)
					_maxCoord.X = value;
			}
		}

		/// <summary>
		/// Two dimensional, double precision value representing the X max coordinate
		/// value of the envelope.
		/// </summary>
		public double XMax
		{
			get
			{
				return _maxCoord.X;
			}
			set
			{
				_maxCoord.X = value;
				if (value < _minCoord.X)
					_minCoord.X = value;
			}
		}

		/// <summary>
		/// Two dimensional, double precision value representing the Y min coordinate
		/// value of the envelope.
		/// </summary>
		public double YMin
		{
			get
			{
				return _minCoord.Y;
			}
			set
			{
				_minCoord.Y = value;
				if (value > _maxCoord.Y)
					_maxCoord.Y = value;
			}
		}

		/// <summary>
		/// Two dimensional, double precision value representing the Y max coordinate
		/// value of the envelope.
		/// </summary>
		public double YMax
		{
			get
			{
				return _maxCoord.Y;
			}
			set
			{
				_maxCoord.Y = value;
				if (value < _minCoord.Y)
					_minCoord.Y = value;
			}
		}

		/// <summary>
		/// Z min value of the envelope.
		/// </summary>
		public double ZMin
		{
			get
			{
				return _minCoord.Z;
			}
			set
			{
				_minCoord.Z = value;
				// Setting any single Z, M or ID bound turns on awareness for that corner only.
				// HasZ, HasM and HasID report true if either corner has it.
				_minCoord._hasz = true;
				if (value > _maxCoord.Z)
					_maxCoord.Z = value;
			}
		}

		/// <summary>
		/// Z max value  of the envelope.
		/// </summary>
		public double ZMax
		{
			get
			{
				return _maxCoord.Z;
			}
			set
			{
				_maxCoord.Z = value;
				_maxCoord._hasz = true;
				if (value < _minCoord.Z)
					_minCoord.Z = value;
			}
		}

		/// <summary>
		/// The M-Value Minimum of this instance.
		/// </summary>
		public double MMin
		{
			get
			{
				return _minCoord.M;
			}
			set
			{
				_minCoord.M = value;
				_minCoord._hasm = true;
				if (value > _maxCoord.M)
					_maxCoord.M = value;
			}
		}

		/// <summary>
		/// The m-value maximum of this instance.
		/// </summary>
		public double MMax
		{
			get
			{
				return _maxCoord.M;
			}
			set
			{
				_maxCoord.M = value;
				_maxCoord._hasm = true;
				if (value < _minCoord.M)
					_minCoord.M = value;
			}
		}

		/// <summary>
		/// The ID Minimum of this instance.
		/// </summary>
		public int IDMin
		{
			get
			{
				return _minCoord.ID;
			}
			set
			{
				_minCoord.ID = value;
				_minCoord._hasId = true;
				if (value > _maxCoord.ID)
					_maxCoord.ID = value;
			}
		}

		/// <summary>
		/// The ID max of this instance.
		/// </summary>
		public int IDMax
		{
			get
			{
				return _maxCoord.ID;
			}
			set
			{
				_maxCoord.ID = value;
				_maxCoord._hasId = true;
				if (value < _minCoord.ID)
					_minCoord.ID = value;
			}
		}
		#endregion Public properties

		#region Public Methods

		/// <summary>
		/// Sets the min and max XY coordinates.
		/// </summary>
		/// <param name="coordinate1">The coordinate1.</param>
		/// <param name="coordinate2">The coordinate2.</param>
		/// <remarks>
		/// Order of coordinate values does not matter, i.e. coordinate1 can be larger than
		/// coordinate2 in either x or y value.
		/// </remarks>
		public void SetXYCoords(Coordinate2D coordinate1, Coordinate2D coordinate2)
		{
			// If either corner is empty, the whole extent is cleared, not just one axis.
			if (coordinate1.IsEmpty || coordinate2.IsEmpty)
			{
				_minCoord.SetEmpty();
				_maxCoord.SetEmpty();
				return;
			}
			EnvelopeBuilderEx.SetMinMax(coordinate1.X, coordinate2.X, WhichCoordinate.X, ref _minCoord, ref _maxCoord);
			EnvelopeBuilderEx.SetMinMax(coordinate1.Y, coordinate2.Y, WhichCoordinate.Y, ref _minCoord, ref _maxCoord);
		}

		/// <summary>
		/// Sets the min and max ZCoordinates.
		/// </summary>
		/// <param name="z1">The z1 value.</param>
		/// <param name="z2">The z2 value.</param>
		///  <remarks>
		/// Order of value parameters does not matter, i.e. z1 can be larger than
		/// z2.
		/// </remarks>
		public void SetZCoords(double z1, double z2)
		{
			EnvelopeBuilderEx.SetMinMax(z1, z2, WhichCoordinate.Z, ref _minCoord, ref _maxCoord);
			_minCoord._hasz = _maxCoord._hasz = true;
		}

		/// <summary>
		/// Sets the min and max MCoordinates.
		/// </summary>
		/// <param name="m1">The m1 value.</param>
		/// <param name="m2">The m2 value.</param>
		///  <remarks>
		/// Order of value parameters does not matter, i.e. m1 can be larger than
		/// m2.
		/// </remarks>
		public void SetMCoords(double m1, double m2)
		{
			EnvelopeBuilderEx.SetMinMax(m1, m2, WhichCoordinate.M, ref _minCoord, ref _maxCoord);
			_minCoord._hasm = _maxCoord._hasm = true;
		}

		/// <summary>
		/// Sets the min and max id values.
		/// </summary>
		/// <param name="id1">The id1 value.</param>
		/// <param name="id2">The id2 value.</param>
		///  <remarks>
		/// Order of value parameters does not matter, i.e. id1 can be larger than
		/// id2.
		/// </remarks>
		public void SetIDCoords(int id1, int id2)
		{
			EnvelopeBuilderEx.SetIDMinMax(id1, id2, ref _minCoord, ref _maxCoord);
			_minCoord._hasId = _maxCoord._hasId = true;
		}

		/// <summary>
		/// Initializes the envelope using the Min and Max Coordinates of other envelope.
		/// </summary>
		/// <param name="envelope">The envelope used to initialize this envelope.</param>
		public void SetCoords(Envelope envelope)
		{
			if (envelope == null)
				throw new ArgumentNullException();

			_minCoord = envelope.MinCoordinate;
			_maxCoord = envelope.MaxCoordinate;
		}

		/// <summary>
		/// The geometry has Z-values.
		/// </summary>
		public override bool HasZ
		{
			get
			{
				return _minCoord._hasz || _maxCoord._hasz;
			}
			set
			{
				if (!value)
				{
					// Turning Z or ID awareness off resets those values to 0, whereas turning M
					// off sets M to NaN.
					_minCoord.Z = _maxCoord.Z = 0;
				}

				_minCoord._hasz = _maxCoord._hasz = value;
			}
		}

		/// <summary>
		/// The geometry has M-values.
		/// </summary>
		public override bool HasM
		{
			get
			{
				return _minCoord._hasm || _maxCoord._hasm;
			}
			set
			{
				if (!value)
				{
					_minCoord.M = _maxCoord.M = double.NaN;
				}

				_minCoord._hasm = _maxCoord._hasm = value;
			}
		}

		/// <summary>
		/// The geometry has an Extended Id.
		/// </summary>
		public override bool HasID
		{
			get
			{
				return _minCoord._hasId || _maxCoord._hasId;
			}
			set
			{
				if (!value)
				{
					_minCoord.ID = _maxCoord.ID = 0;
				}

				_minCoord._hasId = _maxCoord._hasId = value;
			}
		}

		/// <summary>
		/// Gets the height of the envelope.
		/// </summary>
		/// <remarks>
		/// Returns Zero in case of an Empty Envelope.
		/// </remarks>
		public double Height
		{
			get
			{
				return EnvelopeBuilderEx.GetHeight(_minCoord, _maxCoord);
			}
		}

		/// <summary>
		/// Gets the width of the envelope.
		/// </summary>
		/// <remarks>
		/// Returns Zero in case of an Empty Envelope.
		/// </remarks>
		public double Width
		{
			get
			{
				return EnvelopeBuilderEx.GetWidth(_minCoord, _maxCoord);
			}
		}

		/// <summary>
		/// Gets the depth of the envelope.
		/// </summary>
		/// <remarks>
		/// Returns Zero in case of an Empty Envelope.
		/// </remarks>
		public double Depth
		{
			get
			{
				// Depth returns 0 when the extent is not Z-aware, even if Z values are stored.
				return EnvelopeBuilderEx.GetDepth(_minCoord, _maxCoord, _minCoord._hasz || _maxCoord._hasz);
			}
		}

		/// <summary>
		/// The center point of the envelope.
		/// Empty Envelope throws a GeometryObjectException.
		/// </summary>
		public MapPoint Center
		{
			get
			{
				return this.CenterCoordinate.ToMapPoint();
			}
			set
			{
				ArcGIS.Core.Internal.Utilities.CheckForNullGeometry(value);
				ArcGIS.Core.Internal.Utilities.ThrowGeometryObjectExceptionIfEmpty(value);
				this.CenterCoordinate = (Coordinate2D)value;
			}
		}

		/// <summary>
		/// The center coordinate of the envelope.
		/// Empty Envelope throws a GeometryObjectException.
		/// </summary>
		public Coordinate2D CenterCoordinate
		{
			get
			{
				if (this.IsEmpty)
					throw new GeometryObjectException(-2147188990);

				// The centre is the midpoint of the corners. Example: X from 2 to 8 gives a centre
				// X of 5.
				Coordinate2D retVal = new Coordinate2D((_minCoord.X + _maxCoord.X) / 2.0, (_minCoord.Y + _maxCoord.Y) / 2.0);
				return retVal;
			}
			set
			{
				EnvelopeBuilderEx.CenterAt(value, ref _minCoord, ref _maxCoord);
			}
		}
		#endregion Public Methods

		#region Public methods

		/// <summary>
		/// Determines if two instances of an EnvelopeBuilderEx are equal to one another.
		/// </summary>
		/// <param name="other">The other.</param>
		/// <returns>True if the geometries are considered equal, else False.</returns>
		/// <remarks>
		///Equality is defined as having equal type, equal extent and equal spatial reference.
		///To test spatial reference equality IsEqual should be explicitly checked as in this example:
		///if (envelope1.SpatialReference != null &amp;&amp; envelope1.SpatialReference.IsEqual(envelope2.SpatialReference)) ...
		/// <para>
		///Expect that an envelope is never equal to one of any other GeometryType.
		/// </para>
		/// </remarks>
		public bool IsEqual(EnvelopeBuilderEx other)
		{
			return base.IsEqual(other);
		}

		/// <summary>
		/// Expands the envelope defined by this EnvelopeBuilderEx instance by the specified X and Y values.
		/// </summary>
		/// <param name="dx">The dx.</param>
		/// <param name="dy">The dy.</param>
		/// <param name="asRatio">if set to <c>true</c> [as ratio].</param>
		/// <remarks>
		/// If asRatio is true, the values of dx and dy are interpreted
		/// as ratios of the current extent's height and width respectively.
		/// For example a value of 2.0 indicates that the extent
		/// grows by 200% on both sides in that direction.
		///
		/// dx = width/2 -> center becomes left/right border
		/// dy = height/2 -> center becomes top/bottom border.
		///
		/// The same holds for negative values.
		///
		/// If asRatio is false, 2*dx will be added to the total width
		/// of the extent and 2*dy will be added to the total height of the
		/// extent. The rectangle grows in such a way that the original
		/// center of the extent remains the same.Passing
		/// negative values will cause the extent to shrink. The height and
		/// width values of the extent will never drop below zero. If
		/// you specify a sufficiently negative value so that the height or
		/// width values will be less than zero, Expand will collapse the
		/// envelope down to its center point.
		///
		/// Expand ignores empty envelopes.
		///
		/// A negative [dx] will be capped to (-width/2), i.e. if center is (a1+a2)/2,
		/// the result after this method will be (a1+a2)/2, (a1+a2)/2.
		///
		/// A negative [dy] will be capped to (-height/2) , i.e. if center is (a1+a2)/2,
		/// the result after this method will be (a1+a2)/2, (a1+a2)/2.
		/// </remarks>
		public void Expand(double dx, double dy, bool asRatio)
		{
			EnvelopeBuilderEx.Expand(dx, dy, asRatio, ref _minCoord, ref _maxCoord);
		}

		/// <summary>
		/// Expands the envelope defined by this EnvelopeBuilderEx instance by the specified X, Y and Z values.
		/// </summary>
		/// <param name="dx">The dx.</param>
		/// <param name="dy">The dy.</param>
		/// <param name="dz">The dz.</param>
		/// <param name="asRatio">if set to <c>true</c> [as ratio].</param>
		/// <remarks>
		/// If asRatio is true, the values of dx, dy, and dz are interpreted
		/// as ratios of the current envelope's height, width, and depth respectively.
		/// For example a value of 2.0 indicates that the extent
		/// grows by 200% on both sides in that direction.
		///
		/// dx = width/2 -> center becomes left/right border
		/// dy = height/2 -> center becomes top/bottom border.
		/// dz = depth/2  -> center becomes zmin/zmax border
		///
		/// The same holds for negative values.
		///
		/// If asRatio is false, 2*dx will be added to the total width
		/// of the extent 2*dy will be added to the total height of the
		/// extent and 2*dz will be added to the total depth of the extent,.
		/// The rectangle grows in such a way that the original
		/// center of the extent remains the same.Passing
		/// negative values will cause the extent to shrink. The height,
		/// width, and depth values of the extent will never drop below zero.If
		/// you specify a sufficiently negative value so that the height or
		/// width values will be less than zero, Expand will collapse the
		/// envelope down to its center point.
		///
		/// Expand ignores empty envelopes.
		///
		/// A negative [dx] will be capped to (-width/2), i.e. if center is (a1+a2)/2,
		/// the result after this method will be (a1+a2)/2, (a1+a2)/2.
		///
		/// A negative [dy] will be capped to (-height/2) , i.e. if center is (a1+a2)/2,
		/// the result after this method will be (a1+a2)/2, (a1+a2)/2.
		///
		/// A negative [dz] will be capped to (-depth/2) , i.e. if z center is (z1+z2)/2,
		/// the result after this method will be (z1+z2)/2, (z1+z2)/2.
		/// </remarks>
		public void Expand(double dx, double dy, double dz, bool asRatio)
		{
			EnvelopeBuilderEx.Expand(dx, dy, dz, asRatio, ref _minCoord, ref _maxCoord);
		}

		/// <summary>
		/// Creates the extended envelope for this instance without first converting it into an envelope.
		/// </summary>
		/// <param name="envelope">The envelope to extend with.</param>
		/// <exception cref="ArgumentNullException">A null argument is passed.</exception>
		/// <remarks>
		/// Union ignores empty input envelopes.
		/// </remarks>
		public void Union(Envelope envelope)
		{
			EnvelopeBuilderEx.Union(envelope, ref _minCoord, ref _maxCoord);
		}

		/// <summary>
		/// Creates the intersection envelope of this instance and the input envelope
		/// without first converting the instance to an envelope.
		/// </summary>
		/// <param name="envelope">The Envelope with which to intersect.</param>
		/// <remarks>
		/// Envelope will be set empty if there is no intersection.
		/// Intersection can result in a reduced Z-awareness/M-awareness.
		/// Intersection with an empty envelope results in an empty envelope.
		/// </remarks>
		public void Intersection(Envelope envelope)
		{
			EnvelopeBuilderEx.Intersection(envelope, ref _minCoord, ref _maxCoord);
		}

		/// <summary>
		/// Determines if this instance of an EnvelopeBuilderEx intersects the input Envelope.
		/// </summary>
		/// <param name="envelope">The envelope to check intersection with.</param>
		/// <returns>True if the envelopes intersect and false if or otherwise.</returns>
		/// <exception cref="ArgumentNullException">A null argument is passed.</exception>
		/// <remarks>
		/// The Intersects method does not use the Spatial Reference of the input geometry
		/// or input Envelope.
		/// <para>
		///The empty rectangle whose XMax= XMin and YMax=YMin is assumed to intersect with
		///any non empty rectangle that contains its MBR.
		/// </para>
		/// </remarks>
		public bool Intersects(Envelope envelope)
		{
			return EnvelopeBuilderEx.Intersects(envelope, _minCoord, _maxCoord);
		}
		#endregion Public methods

		#region Public overrides

		/// <summary>
		/// Converts an instance of EnvelopeBuilderEx to an Envelope.
		/// </summary>
		/// <returns>The new instance of an Envelope.</returns>
		/// <remarks>
		/// When the envelopes spatial reference is not specified horizontal
		/// coordinate operations including Expand, Intersection, Union and Intersects, on two spatially
		/// unreferenced envelopes will be performed using the cartesian plane (i.e. no spatial reference conversions will occur).
		/// </remarks>
		public override Envelope ToGeometry()
		{
			return new Envelope(_minCoord, _maxCoord, SpatialReference, _minCoord._hasz || _maxCoord._hasz, _minCoord._hasm || _maxCoord._hasm, _minCoord._hasId || _maxCoord._hasId);
		} 
		#endregion

		#region Internal well-tested but undocumented functionality

		internal ArcGIS.Core.Internal.Geometry.Coordinate MinCoordinate
		{
			get
			{
				return _minCoord;
			}
			set
			{
				_minCoord = value;
			}
		}

		internal ArcGIS.Core.Internal.Geometry.Coordinate MaxCoordinate
		{
			get
			{
				return _maxCoord;
			}
			set
			{
				_maxCoord = value;
			}
		}

		#endregion

		#region Static helpers

		internal static void Expand(double dx, double dy, bool asRatio, ref ArcGIS.Core.Internal.Geometry.Coordinate minCoord, ref ArcGIS.Core.Internal.Geometry.Coordinate maxCoord)
		{
			// If empty, never expand it.
			if (minCoord.IsEmpty || maxCoord.IsEmpty)
				return;
		   
			// Expand X and Y values
			double xmin = minCoord.X;
			double ymin = minCoord.Y;
			double xmax = maxCoord.X;
			double ymax = maxCoord.Y;

			if (asRatio)
			{
				// With asRatio, dx is turned into a per-side offset so that the new width is dx
				// times the old width. Example: width 10 and dx 2 give (2-1)*0.5*10 = 5, so each
				// side moves out by 5 and the width becomes 20. A ratio of 1 leaves the extent
				// unchanged, and any ratio below 1 shrinks it.
				dx = (dx - 1) * 0.5 * (xmax - xmin);
				dy = (dy - 1) * 0.5 * (ymax - ymin);
			}

			// The extent collapses to its midpoint when a negative offset would take away at least
			// the whole width. Example: width 10 and dx -5 give 10 <= 10, so xmin and xmax both
			// become the centre. Without this check, xmin would pass xmax.
			if (dx < 0 && (xmax - xmin) <= 2 * Math.Abs(dx))
			{
				// collapse X, set xmin == xmax
				xmin = xmax = (xmin + xmax) * 0.5;
			}
			else
			{
				xmin = xmin - dx;
				xmax = xmax + dx;
			}

			// The same collapse rule applies to Y. A shrink that meets or passes the height leaves
			// a zero-height extent at the centre, never a negative height.
			if (dy < 0 && (ymax - ymin) <= 2 * Math.Abs(dy))
			{
				// collapse Y, set ymin == ymax
				ymin = ymax = (ymin + ymax) * 0.5;
			}
			else
			{
				ymin = ymin - dy;
				ymax = ymax + dy;
			}

			// The results are written back only after both axes are computed, so the collapse
			// tests for X and Y both read the original extent.
			minCoord.X = xmin;
			minCoord.Y = ymin;
			maxCoord.X = xmax;
			maxCoord.Y = ymax;
		}

		/// <summary>
		/// A Z-aware extent with real Z values is required. The XY part is delegated first, and Z
		/// is then grown about its own centre, independent of X and Y.
		/// </summary>
		internal static void Expand(double dx, double dy, double dz, bool asRatio, ref ArcGIS.Core.Internal.Geometry.Coordinate minCoord, ref ArcGIS.Core.Internal.Geometry.Coordinate maxCoord)
		{
			// Throw an error if the envelope is not Z aware.
			if (!minCoord._hasz && !maxCoord._hasz)
				throw new InvalidOperationException(GeometryResources.InvalidOperationGeometryNotZAware);

			// Throw an error if the min/max z values are NaN.
			if (Double.IsNaN(minCoord.Z) || Double.IsNaN(maxCoord.Z))
				throw new GeometryObjectException(-2147188924);

			// Expand X and Y values
			Expand(dx, dy, asRatio, ref minCoord, ref maxCoord);

			// Expand z value of the envelope
			double zCenter = (minCoord.Z + maxCoord.Z) / 2.0;
			double z_delta = maxCoord.Z - zCenter;
			double z_deltaAdj;

			// For Z, a ratio scales the half-depth directly, unlike the (ratio - 1) rule used for
			// X and Y. Example: Z from 0 to 10 gives a half-depth of 5, so dz 2 with asRatio gives
			// 10 and a new Z range of -5 to 15. Without asRatio, dz 2 gives 7 and a range of -2 to
			// 12.
			z_deltaAdj = asRatio ? (z_delta * dz) : (z_delta + dz);

			// A half-depth that is zero or negative collapses Z to its centre, so ZMin never ends
			// up above ZMax.
			if (z_deltaAdj <= 0)
			{
				minCoord.Z = zCenter;
				maxCoord.Z = zCenter;
			}
			else
			{
				minCoord.Z = zCenter - z_deltaAdj;
				maxCoord.Z = zCenter + z_deltaAdj;
			}
		}

		/// <summary>
		/// Union grows this extent to cover the input. An empty input changes nothing. An empty
		/// builder takes the input's coordinates, including its Z, M and ID flags.
		/// </summary>
		internal static void Union(Envelope envelope, ref ArcGIS.Core.Internal.Geometry.Coordinate minCoord, ref ArcGIS.Core.Internal.Geometry.Coordinate maxCoord)
		{
			if (envelope == null)
				throw new System.ArgumentNullException();

			// Nothing to do here if "envelope" is "EMPTY"
			if (envelope.IsEmpty)
				return;

			// If empty... just copy input
			if (minCoord.IsEmpty || maxCoord.IsEmpty)
			{
				minCoord = envelope.MinCoordinate;
				maxCoord = envelope.MaxCoordinate;
			}
			else
			{
				// Expand X and Y values
				minCoord.X = Math.Min(minCoord.X, envelope.XMin);
				minCoord.Y = Math.Min(minCoord.Y, envelope.YMin);
				maxCoord.X = Math.Max(maxCoord.X, envelope.XMax);
				maxCoord.Y = Math.Max(maxCoord.Y, envelope.YMax);

				// Z, M and ID are merged only when both this extent and the input carry them. A
				// dimension that only the input has is not picked up here.
				if (minCoord._hasz || maxCoord._hasz)
				{
					if (envelope.HasZ)
					{
						double minZ = minCoord.Z;
						double maxZ = maxCoord.Z;
						Merge(envelope.ZMin, ref minZ, ref maxZ);
						Merge(envelope.ZMax, ref minZ, ref maxZ);
						minCoord.Z = minZ;
						maxCoord.Z = maxZ;
						minCoord._hasz = maxCoord._hasz = true;
					}
				}
				if (minCoord._hasm || maxCoord._hasm)
				{
					if (envelope.HasM)
					{
						double minM = minCoord.M;
						double maxM = maxCoord.M;
						Merge(envelope.MMin, ref minM, ref maxM);
						Merge(envelope.MMax, ref minM, ref maxM);
						minCoord.M = minM;
						maxCoord.M = maxM;
						minCoord._hasm = maxCoord._hasm = true;
					}
				}
				if (minCoord._hasId || maxCoord._hasId)
				{
					if (envelope.HasID)
					{
						// IDs go through double so they can share Merge. They are ints on both
						// sides, so the cast back to int is exact.
						double minID = minCoord.ID;
						double maxID = maxCoord.ID;
						Merge(envelope.IDMin, ref minID, ref maxID);
						Merge(envelope.IDMax, ref minID, ref maxID);
						minCoord.ID = (int)minID;
						maxCoord.ID = (int)maxID;
						minCoord._hasId = maxCoord._hasId = true;
					}
				}
			}
		}

		internal static bool Intersects(Envelope envelope, ArcGIS.Core.Internal.Geometry.Coordinate minCoord, ArcGIS.Core.Internal.Geometry.Coordinate maxCoord)
		{
			if (envelope == null)
				throw new System.ArgumentNullException();

			// Empty on either side is never counted as intersecting, which also makes Intersection
			// return an empty result for an empty input.
			if (minCoord.IsEmpty || maxCoord.IsEmpty || envelope.IsEmpty)
				return false;

			// Edges that only touch count as intersecting, because all tests are strict. Example:
			// XMax 5 against an input XMin of 5 returns true.
			if (minCoord.X > envelope.XMax || minCoord.Y > envelope.YMax || 
				maxCoord.X < envelope.XMin || maxCoord.Y < envelope.YMin)
				return false;

			return true;
		}

		/// <summary>
		/// Only X and Y are clipped unconditionally. Z and M are clipped only under the conditions
		/// below, and an input with NaN Z or M bounds clears those values.
		/// </summary>
		internal static void Intersection(Envelope envelope, ref ArcGIS.Core.Internal.Geometry.Coordinate minCoord, ref ArcGIS.Core.Internal.Geometry.Coordinate maxCoord)
		{
			// Set empty when there is no intersection
			if (!Intersects(envelope, minCoord, maxCoord))
			{
				minCoord.SetEmpty();
				maxCoord.SetEmpty();
				return;
			}

			minCoord.X = Math.Max(minCoord.X, envelope.XMin);
			minCoord.Y = Math.Max(minCoord.Y, envelope.YMin);
			maxCoord.X = Math.Min(maxCoord.X, envelope.XMax);
			maxCoord.Y = Math.Min(maxCoord.Y, envelope.YMax);

			// Z and M are clipped only when this extent and the input both carry them.
			if ((minCoord._hasz || maxCoord._hasz) && envelope.HasZ)
			{
				double minZ = minCoord.Z;
				double maxZ = maxCoord.Z;
				Intersect(envelope.ZMin, envelope.ZMax, ref minZ, ref maxZ);
				minCoord.Z = minZ;
                maxCoord.Z = maxZ;
                minCoord._hasz = maxCoord._hasz = true;
			}
			if ((minCoord._hasm || maxCoord._hasm) && envelope.HasM)
			{
				double minM = minCoord.M;
				double maxM = maxCoord.M;
				Intersect(envelope.MMin, envelope.MMax, ref minM, ref maxM);
				minCoord.M = minM;
				maxCoord.M = maxM;
				minCoord._hasm = maxCoord._hasm = true;
			}
		}

		internal static void CenterAt(Coordinate2D center, ref ArcGIS.Core.Internal.Geometry.Coordinate minCoord, ref ArcGIS.Core.Internal.Geometry.Coordinate maxCoord)
		{
			// A NaN centre is rejected even on an empty builder, because this check comes before
			// the empty test.
			if (Double.IsNaN(center.X) || Double.IsNaN(center.Y))
				throw new ArgumentException();

			if (minCoord.IsEmpty || maxCoord.IsEmpty)
				return;

			double centerX = center.X;
			double centerY = center.Y;
			
			// Old center coordinates
			double oldCenterX = (minCoord.X + maxCoord.X) / 2.0;
			double oldCenterY = (minCoord.Y + maxCoord.Y) / 2.0;

			double dx = centerX - oldCenterX;
			double dy = centerY - oldCenterY;
			minCoord.X = minCoord.X + dx;
			maxCoord.X = maxCoord.X + dx;
			minCoord.Y = minCoord.Y + dy;
			maxCoord.Y = maxCoord.Y + dy;
		}

		//Converts "Unknown" values and sets to (min, max) combination.
		internal static void SetMinMax(double minVal, double maxVal, WhichCoordinate whichCoord, ref ArcGIS.Core.Internal.Geometry.Coordinate minCoord, ref ArcGIS.Core.Internal.Geometry.Coordinate maxCoord)
		{
			double theMin = minVal;
			double theMax = maxVal;
			// When both values are real, they are put in order, so callers may pass them either
			// way round.
			if (!Double.IsNaN(minVal) && !Double.IsNaN(maxVal))
			{
				theMin = Math.Min(minVal, maxVal);
				theMax = Math.Max(minVal, maxVal);
			}
			else if (whichCoord == WhichCoordinate.X || whichCoord == WhichCoordinate.Y)
			{
				theMin = theMax = Double.NaN;
			}
			else if (!(Double.IsNaN(minVal) && Double.IsNaN(maxVal)))
			{
				if (Double.IsNaN(minVal))
				{
					theMin = maxVal;
					theMax = maxVal;
				}
				else if (Double.IsNaN(maxVal))
				{
					theMin = minVal;
					theMax = minVal;
				}
			}

			switch (whichCoord)
			{
				case WhichCoordinate.X:
					{
						minCoord.X = theMin;
						maxCoord.X = theMax;
					}
					break;
				case WhichCoordinate.Y:
					{
						minCoord.Y = theMin;
						maxCoord.Y = theMax;
					}
					break;
				case WhichCoordinate.Z:
					{
						minCoord.Z = theMin;
						maxCoord.Z = theMax;
					}
					break;
				case WhichCoordinate.M:
					{
						minCoord.M = theMin;
						maxCoord.M = theMax;
					}
					break;
			}
		}

		/// <summary>
		/// ID values are simply put in order. Ints have no NaN, so no unknown value needs handling
		/// here.
		/// </summary>
		internal static void SetIDMinMax(int idMin, int idMax, ref ArcGIS.Core.Internal.Geometry.Coordinate minCoord, ref ArcGIS.Core.Internal.Geometry.Coordinate maxCoord)
		{
			minCoord.ID = Math.Min(idMin, idMax);
			maxCoord.ID = Math.Max(idMin, idMax);
		}

		internal static double GetHeight(ArcGIS.Core.Internal.Geometry.Coordinate minCoord, ArcGIS.Core.Internal.Geometry.Coordinate maxCoord)
		{
			if (minCoord.IsEmpty || maxCoord.IsEmpty)
				return 0;

			// There is no clamp, so the height can be negative if YMin was written above YMax
			// through MinCoordinate or MaxCoordinate.
			return maxCoord.Y - minCoord.Y;
		}

		internal static double GetWidth(ArcGIS.Core.Internal.Geometry.Coordinate minCoord, ArcGIS.Core.Internal.Geometry.Coordinate maxCoord)
		{
			if (minCoord.IsEmpty || maxCoord.IsEmpty)
				return 0;

			return maxCoord.X - minCoord.X;
		}

		internal static double GetDepth(ArcGIS.Core.Internal.Geometry.Coordinate minCoord, ArcGIS.Core.Internal.Geometry.Coordinate maxCoord, bool hasZ)
		{
			if (!hasZ || minCoord.IsEmpty || maxCoord.IsEmpty)
				return 0;

			return maxCoord.Z - minCoord.Z;
		}

		/// <summary>
		/// This grows the extent to include one point. On an empty builder it becomes a zero-size
		/// extent at that point.
		/// </summary>
		internal void AddPoint(Coordinate2D point)
		{
			double pointX = point.X;
			double pointY = point.Y;

			if (this.IsEmpty)
			{
				// XMin is assigned first, so the XMin setter's push of XMax cannot leave a stale
				// max behind. The XMax assignment then sets the same value.
				this.XMin = this.XMax = pointX;
				this.YMin = this.YMax = pointY;
			}
			else
			{
				// The else is safe because a point below XMin cannot also be above XMax while min
				// <= max holds.
				if (this.XMin > pointX)
					this.XMin = pointX;
				else if (this.XMax < pointX)
					this.XMax = pointX;

				// The early returns only skip the remaining Y checks. X has already been handled
				// above.
				if (this.YMin > pointY)
				{
					this.YMin = pointY;
					return;
				}

				if (this.YMax >= pointY)
					return;

				this.YMax = pointY;
			}
		}

		#endregion

		/// <summary>
		/// InitCoords resets both corners with SetDefault, which IsEmpty relies on before any
		/// values are set.
		/// </summary>
		private void InitCoords()
		{
			_minCoord.SetDefault();
			_maxCoord.SetDefault();
		}

		/// <summary>
		/// Merge treats NaN as unset, so the first real value sets both bounds of the range.
		/// </summary>
		private static void Merge(double val, ref double min, ref double max)
		{
			//NaN indicates unset values
			if (Double.IsNaN(min))
				min = val;
			if (Double.IsNaN(max))
				max = val;

			if (val < min)
				min = val;
			if (val > max)
				max = val;
		}

		/// <summary>
		/// Intersect treats NaN bounds on the input as unknown and clears this range. Example: for
		/// this range 0 to 10 and an input of 5 to 20, the result is 5 to 10. If the input ranges
		/// are disjoint, min can end up above max.
		/// </summary>
		private static void Intersect(double eMin, double eMax, ref double thisMin, ref double thisMax)
		{
			//NaN indicates unset values
			if (double.IsNaN(eMin) || double.IsNaN(eMax))
			{
				thisMin = double.NaN;
				thisMax = double.NaN;
				return;
			}
			if (eMin > thisMin)
				thisMin = eMin;
			if (eMax < thisMax)
				thisMax = eMax;
		}

		/// <summary>
		/// Equality compares only the two corner coordinates. The spatial reference is compared in
		/// base.IsEqual.
		/// </summary>
		private protected override bool IsEqualImpl(GeometryBuilderEx other)
		{
			EnvelopeBuilderEx envelopeBuilderEx = other as EnvelopeBuilderEx;
			if (envelopeBuilderEx == null)
				return false;
			if (!ArcGIS.Core.Internal.Geometry.Coordinate.AreEqual(_minCoord, envelopeBuilderEx._minCoord, false))
				return false;
			return ArcGIS.Core.Internal.Geometry.Coordinate.AreEqual(_maxCoord, envelopeBuilderEx._maxCoord, false);
		}
	}
}

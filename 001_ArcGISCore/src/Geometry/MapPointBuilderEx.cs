using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using System;
using System.Linq;

namespace ArcGIS.Core.Geometry
{
	/// <summary>
	/// Contains members for setting a mappoint's properties (X/Y/Z/M values and spatial reference) as well as methods for creating mappoint instances.
	/// </summary>
	/// <remarks>
	/// <para>Instances of this class are mutable. In-place mutation methods are provided here, but the MapPoint returned by ToGeometry() is immutable.</para>
	/// This type is not thread-safe.</remarks>
	/// <seealso cref="GeometryBagBuilderEx"/>
	public sealed class MapPointBuilderEx : GeometryBuilderEx
	{
		/// <summary>
		/// NaN X and Y mark the builder as empty until both are set.
		/// </summary>
		private double X_ = double.NaN;
		private double Y_ = double.NaN;

		/// <summary>
		/// Z defaults to 0 and M to NaN; the HasZ and HasM setters reset them to these values when
		/// awareness is turned off.
		/// </summary>
		private double Z_;
		private double M_ = double.NaN;
		private int ID_;
		private bool hasZ_;
		private bool hasM_;
		private bool hasID_;

		#region Constructors

		/// <summary>
		/// Creates an empty mappoint builder.
		/// </summary>
		public MapPointBuilderEx(SpatialReference spatialReference = null)
		{
			SpatialReference = spatialReference;
		}

		/// <summary>
		/// Creates a geometry builder from x and y-coordinates.
		/// </summary>
		public MapPointBuilderEx(double x, double y, SpatialReference spatialReference = null)
		{
			this.X = x;
			this.Y = y;
			this.SpatialReference = spatialReference;
		}

		/// <summary>
		/// Creates a geometry builder from x, y and z-coordinate values.
		/// </summary>
		public MapPointBuilderEx(double x, double y, double z, SpatialReference spatialReference = null)
		{
			this.X = x;
			this.Y = y;
			this.Z = z;
			this.SpatialReference = spatialReference;
		}

		/// <summary>
		/// Creates geometry builder from x, y, z and m-coordinate values.
		/// </summary>
		public MapPointBuilderEx(double x, double y, double z, double m, SpatialReference spatialReference = null)
		{
			this.X = x;
			this.Y = y;
			this.Z = z;
			this.M = m;
			this.SpatialReference = spatialReference;
		}

		/// <summary>
		/// Creates a geometry builder from x, y, z, m and id coordinate values.
		/// </summary>
		public MapPointBuilderEx(double x, double y, double z, double m, int id, SpatialReference spatialReference = null)
		{
			this.X = x;
			this.Y = y;
			this.Z = z;
			this.M = m;
			this.ID = id;
			this.SpatialReference = spatialReference;
		}

		/// <summary>
		/// Creates a geometry builder from x,y,z,m, id as well as hasZ, hasM and hasID.
		/// </summary>
		/// <remarks>
		/// Z, M and ID values are only set when the respective hasZ, hasM or hasID flag is true.
		/// </remarks>
		public MapPointBuilderEx(double x, double y, bool hasZ, double z, bool hasM, double m, bool hasId, int id, SpatialReference spatialReference = null)
		{
			this.X = x;
			this.Y = y;
			// Assigning Z, M or ID also turns its awareness on, so a false flag leaves that value
			// inactive rather than writing a default.
			if (hasZ)
				this.Z = z;
			if (hasM)
				this.M = m;
			if (hasId)
				this.ID = id;
			this.SpatialReference = spatialReference;
		}

		/// <summary>
		/// Creates a geometry builder from a Coordinate2D object.
		/// </summary>
		public MapPointBuilderEx(Coordinate2D coord2D, SpatialReference spatialReference = null)
		{
			this.X = coord2D.X;
			this.Y = coord2D.Y;
			this.SpatialReference = spatialReference;
		}

		/// <summary>
		/// Creates a geometry builder from a Coordinate3D object.
		/// </summary>
		public MapPointBuilderEx(Coordinate3D coordinate3D, SpatialReference spatialReference = null)
		{
			this.X = coordinate3D.X;
			this.Y = coordinate3D.Y;
			this.Z = coordinate3D.Z;
			this.SpatialReference = spatialReference;
		}

		/// <summary>
		/// Creates a geometry builder from an immutable Geometry.
		/// </summary>
		public MapPointBuilderEx(MapPoint point)
		{
			if (point == null)
				throw new ArgumentNullException();

			// The values are copied straight from the point with no emptiness check, so a point
			// with NaN coordinates gives an empty builder.
			X = point.X;
			Y = point.Y;

			// Only active values are copied, since the setters turn awareness on as a side effect.
			if (point.HasZ)
				Z = point.Z;
			if (point.HasM)
				M = point.M;
			if (point.HasID)
				ID = point.ID;

			this.SpatialReference = point.SpatialReference;
		}

		/// <summary>
		/// Creates a geometry builder from an existing mappoint builder.
		/// </summary>
		public MapPointBuilderEx(MapPointBuilderEx mapPointBuilderEx)
		{
			if (mapPointBuilderEx == null)
				throw new ArgumentNullException();

			// An empty source returns early after copying its spatial reference and awareness
			// flags, so the new builder keeps default values.
			if (mapPointBuilderEx.IsEmpty)
			{
				this.SpatialReference = mapPointBuilderEx.SpatialReference;
				HasZ = mapPointBuilderEx.HasZ;
				HasM = mapPointBuilderEx.HasM;
				HasID = mapPointBuilderEx.HasID;
				return;
			}

			X = mapPointBuilderEx.X;
			Y = mapPointBuilderEx.Y;
			if (mapPointBuilderEx.HasZ)
				Z = mapPointBuilderEx.Z;
			if (mapPointBuilderEx.HasM)
				M = mapPointBuilderEx.M;
			if (mapPointBuilderEx.HasID)
				ID = mapPointBuilderEx.ID;

			this.SpatialReference = mapPointBuilderEx.SpatialReference;
		}

		#endregion Constructors

		#region Static Creation methods

		/// <summary>
		/// Creates an empty MapPoint instance.
		/// </summary>
		public static MapPoint CreateMapPoint(SpatialReference spatialReference = null)
		{
			return new MapPoint(spatialReference);
		}

		/// <summary>
		/// Creates a MapPoint instance from x and y-coordinates.
		/// </summary>
		/// <remarks>
		/// <para>Coordinate Properties:</para>
		/// <para>x, y, 0 Z, NaN M, 0 ID, no Z-awareness, no M-awareness, no ID-awareness.</para>
		/// </remarks>
		public static MapPoint CreateMapPoint(double x, double y, SpatialReference spatialReference = null)
		{
			return new MapPoint(new Coordinate(x, y), spatialReference);
		}

		/// <summary>
		/// Creates a MapPoint instance from x, y, and z-coordinate values.
		/// </summary>
		/// <remarks>
		/// <para>Coordinate Properties:</para>
		/// <para>x, y, z, NaN M, 0 ID, Z-awareness, no M-awareness, no ID-awareness.</para>
		/// </remarks>
		public static MapPoint CreateMapPoint(double x, double y, double z, SpatialReference spatialReference = null)
		{
			return new MapPoint(new Coordinate(x, y, z), spatialReference);
		}

		/// <summary>
		/// Creates a MapPoint instance from x, y, z, and m-coordinate values.
		/// </summary>
		/// <remarks>
		/// <para>Coordinate Properties:</para>
		/// <para>x, y, z, m, 0 ID, Z-awareness, M-awareness, no ID-awareness.</para>
		/// </remarks>
		public static MapPoint CreateMapPoint(double x, double y, double z, double m, SpatialReference spatialReference = null)
		{
			return new MapPoint(new Coordinate(x, y, z, m), spatialReference);
		}

		/// <summary>
		/// Creates a MapPoint instance from x, y, z, m, and id-coordinate values.
		/// </summary>
		/// <remarks>
		/// <para>Coordinate Properties:</para>
		/// <para>x, y, z, m, id, Z-awareness, M-awareness, ID-awareness.</para>
		/// </remarks>
		public static MapPoint CreateMapPoint(double x, double y, double z, double m, int id, SpatialReference spatialReference = null)
		{
			return new MapPoint(new Coordinate(x, y, z, m, id), spatialReference);
		}

		/// <summary>
		/// Creates a MapPoint instance from x, y, z, m, id, hasZ, hasM, and hasId-coordinate values.
		/// </summary>
		/// <remarks>
		/// <para>Coordinate Properties:</para>
		/// <para>x, y, z, m, id, specified Z-awareness, specified M-awareness, specified ID-awareness.</para>
		/// <para>Values whose awareness flag is false are set to 0 for Z, NaN for M and 0 for ID.</para>
		/// </remarks>
		public static MapPoint CreateMapPoint(double x, double y, bool hasZ, double z, bool hasM, double m, bool hasId, int id, SpatialReference spatialReference = null)
		{
			// Discard unused information
			if (!hasZ)
				z = 0;
			if (!hasM)
				m = double.NaN;
			if (!hasId)
				id = 0;

			return new MapPoint(new Coordinate(x, y, z, m, id, hasZ, hasM, hasId), spatialReference);
		}

		/// <summary>
		/// Creates a MapPoint instance from a Coordinate2D object.
		/// </summary>
		public static MapPoint CreateMapPoint(Coordinate2D coordinate2D, SpatialReference spatialReference = null)
		{
			return new MapPoint((Coordinate)coordinate2D, spatialReference);
		}

		/// <summary>
		/// Creates a MapPoint instance from a Coordinate3D object.
		/// </summary>
		public static MapPoint CreateMapPoint(Coordinate3D coordinate3D, SpatialReference spatialReference = null)
		{
			return new MapPoint((Coordinate)coordinate3D, spatialReference);
		}

		/// <summary>
		/// Creates an immutable MapPoint instance given an existing mappoint.
		/// </summary>
		/// <remarks>
		/// <para>Optionally Replacing the spatial reference (no project) when making the copy.</para>
		/// </remarks>
		public static MapPoint CreateMapPoint(MapPoint point, SpatialReference spatialReference = null)
		{
			if (point == null)
				throw new ArgumentNullException();
			return new MapPoint(point, spatialReference); // Cloning constructor
		}

		/// <summary>
		/// Creates a MapPoint instance from a MapPointBuilderEx.
		/// </summary>
		/// <remarks>
		/// <para>Optionally specifying a spatial reference that overrides the builder's existing spatial reference for the creation of the point.</para>
		/// </remarks>
		public static MapPoint CreateMapPoint(MapPointBuilderEx mapPointBuilderEx, SpatialReference spatialReference = null)
		{
			if (mapPointBuilderEx == null)
				throw new ArgumentNullException();

			SpatialReference spatialReferenceFinal = spatialReference ?? mapPointBuilderEx.SpatialReference;

			SpatialReference spatialReferenceOriginal = mapPointBuilderEx.SpatialReference;
			// The builder is changed for a moment to build the point and then restored on both the
			// success and failure paths, so the caller sees it unchanged.
			mapPointBuilderEx.SpatialReference = spatialReferenceFinal;     // do not project
			MapPoint point;
			try
			{
				point = mapPointBuilderEx.ToGeometry();
			}
			catch (Exception)
			{
				mapPointBuilderEx.SpatialReference = spatialReferenceOriginal;
				throw;
			}

			mapPointBuilderEx.SpatialReference = spatialReferenceOriginal;
			return point;
		}

		#endregion Static Creation methods

		#region Serialization methods

		/// <summary>
		/// Deserializes a MapPoint from an EsriShape buffer.
		/// </summary>
		public static MapPoint FromEsriShape(byte[] esriShapeBuffer, SpatialReference spatialReference = null)
		{
			return MapPointBuilder.FromEsriShape(esriShapeBuffer, spatialReference);
		}

		/// <summary>
		/// Deserializes a MapPoint from a GeoCoordinate string. For a list of supported ArcGIS formats, see GeoCoordinateType.
		/// </summary>
		public static MapPoint FromGeoCoordinateString(string geoCoordString, SpatialReference spatialReference, GeoCoordinateType geoCoordType, FromGeoCoordinateMode geoCoordMode = FromGeoCoordinateMode.Default)
		{
			return MapPointBuilder.FromGeoCoordinateString(geoCoordString, spatialReference, geoCoordType, geoCoordMode);
		}

		/// <summary>
		/// Deserializes a MapPoint from a JSON string.
		/// </summary>
		public static MapPoint FromJson(string jsonString)
		{
			return MapPointBuilder.FromJson(jsonString);
		}

		/// <summary>
		/// Deserializes a MapPoint from an XML string.
		/// </summary>
		public static MapPoint FromXml(string xmlString)
		{
			return MapPointBuilder.FromXML(xmlString);
		}

		#endregion Serialization methods

		#region Properties

		/// <summary>
		/// Returns GeometryType.Point.
		/// </summary>
		public override GeometryType GeometryType
		{
			get
			{
				return GeometryType.Point;
			}
		}

		/// <summary>
		/// Whether geometry has Zs.
		/// </summary>
		public override bool HasZ
		{
			get
			{
				return hasZ_;
			}

			set
			{
				// Turning awareness off also resets the stored value, so turning it back on later
				// shows 0, not the old Z.
				hasZ_ = value;
				if (!hasZ_)
					Z_ = 0;
			}
		}

		/// <summary>
		/// Whether geometry has Ms.
		/// </summary>
		public override bool HasM
		{
			get
			{
				return hasM_;
			}

			set
			{
				hasM_ = value;
				if (!hasM_)
					M_ = double.NaN;
			}
		}

		/// <summary>
		/// Whether geometry contains IDs.
		/// </summary>
		public override bool HasID
		{
			get
			{
				return hasID_;
			}

			set
			{
				hasID_ = value;
				if (!hasID_)
					ID_ = 0;
			}
		}

		/// <summary>
		/// Returns true if X or Y are NaN.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				// One NaN coordinate is enough; a builder with only X set is still empty.
				return double.IsNaN(X_) || double.IsNaN(Y_);
			}
		}

		/// <summary>
		/// Sets X and Y to NaN, Z to 0, M to NaN, and ID to 0.
		/// </summary>
		public override void SetEmpty()
		{
			// The awareness flags are left as they are; only the values are reset.
			X_ = Y_ = double.NaN;

			Z_ = 0;
			M_ = double.NaN;
			ID_ = 0;
		}

		/// <summary>
		/// Gets/sets the x-coordinate of the point.
		/// </summary>
		public double X
		{
			get
			{
				return X_;
			}
			set
			{
				X_ = value;
			}
		}

		/// <summary>
		/// Gets/sets the y-coordinate of the point.
		/// </summary>
		public double Y
		{
			get
			{
				return Y_;
			}
			set
			{
				Y_ = value;
			}
		}

		/// <summary>
		/// Gets/sets the z-coordinate of the point.
		/// </summary>
		/// <remarks>
		/// Assigning a Z value when it's currently inactive will also set its status to active.
		/// </remarks>
		public double Z
		{
			get
			{
				return Z_;
			}
			set
			{
				// Setting any Z, even NaN, makes the builder Z-aware.
				Z_ = value;
				hasZ_ = true;
			}
		}

		/// <summary>
		/// Gets/sets the m-coordinate of the point.
		/// </summary>
		/// <remarks>
		/// Assigning an M value when it's currently inactive will also set its status to active.
		/// </remarks>
		public double M
		{
			get
			{
				return M_;
			}
			set
			{
				M_ = value;
				hasM_ = true;
			}
		}

		/// <summary>
		/// Gets/sets the ID of the point.
		/// </summary>
		/// <remarks>
		/// Assigning an ID value when it's currently inactive will also set its status to active.
		/// </remarks>
		public int ID
		{
			get
			{
				return ID_;
			}
			set
			{
				ID_ = value;
				hasID_ = true;
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Sets X and Y.
		/// </summary>
		public void SetValues(double x, double y)
		{
			this.X = x;
			this.Y = y;
		}

		/// <summary>
		/// Sets X, Y and Z.
		/// </summary>
		public void SetValues(double x, double y, double z)
		{
			this.X = x;
			this.Y = y;
			this.Z = z;
		}

		/// <summary>
		/// Sets X, Y, Z and M.
		/// </summary>
		public void SetValues(double x, double y, double z, double m)
		{
			this.X = x;
			this.Y = y;
			this.Z = z;
			this.M = m;
		}

		/// <summary>
		/// Sets X, Y, Z, M and ID.
		/// </summary>
		public void SetValues(double x, double y, double z, double m, int id)
		{
			this.X = x;
			this.Y = y;
			this.Z = z;
			this.M = m;
			this.ID = id;
		}

		/// <summary>
		/// Returns an in-memory immutable MapPoint geometry from a MapPoint Builder. Once called, further changes to the Builder will not impact already returned MapPoint.
		/// </summary>
		public override MapPoint ToGeometry()
		{
			// All values are passed together with their flags, so the point keeps the same
			// awareness as the builder.
			return new MapPoint(new Coordinate(X, Y, Z, M, ID, HasZ, HasM, HasID), this.SpatialReference);
		}

		/// <summary>
		/// Compares the specified object to 'this' object for the purpose of strict geometry comparison.
		/// </summary>
		/// <remarks>
		/// <para>Two geometries are considered equal if all of their properties are equal</para>
		/// <para>When comparing spatial references, WKID equality is considered sufficient.</para>
		/// </remarks>
		public bool IsEqual(MapPointBuilderEx other)
		{
			return base.IsEqual(other);
		}

		#endregion Methods

		private protected override bool IsEqualImpl(GeometryBuilderEx other)
		{
			MapPointBuilderEx otherMapPointBld = other as MapPointBuilderEx;
			if (otherMapPointBld == null)
				return false;

			// Plain comparison, so a NaN X or Y never equals itself; empty builders do not reach
			// this point because the base check returns first.
			if (X != otherMapPointBld.X)
				return false;
			if (Y != otherMapPointBld.Y)
				return false;

			// Z and M use a NaN-tolerant comparison because an unset M is NaN and must match
			// another unset M.
			if (!Internal.Utilities.DoublesAreEqualOrNaN(Z, otherMapPointBld.Z))
				return false;

			if (!Internal.Utilities.DoublesAreEqualOrNaN(M, otherMapPointBld.M))
				return false;

			if (ID != otherMapPointBld.ID)
				return false;

			return true;
		}
	}
}

using ArcGIS.Core.Geometry.Exceptions;
using ArcGIS.Core.Internal.Geometry;
using static ArcGIS.Core.Internal.Interop;
using System;
using System.Runtime.InteropServices;
using System.Threading;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// A point geometry is a zero dimensional geometry that specifies a location.
  /// </summary>
  public sealed class MapPoint : Geometry
  {
    private Coordinate _coord;

    /// <summary>
    /// Gets the point type (Point).
    /// </summary>
    public override GeometryType GeometryType
    {
      get { return GeometryType.Point; }
    }

    /// <summary>
    /// Constant 1 in the case of a point geometry.
    /// </summary>
    public override int PointCount
    {
      get { return 1; }
    }

    /// <summary>
    /// Gets the X coordinate.
    /// </summary>
    public double X
    {
      get { return _coord.X; }
    }

    /// <summary>
    /// Gets the Y coordinate.
    /// </summary>
    public double Y
    {
      get { return _coord.Y; }
    }

    /// <summary>
    /// Gets the Z coordinate.
    /// </summary>
    public double Z
    {
      get { return _coord.Z; }
    }

    /// <summary>
    /// Gets the M coordinate.
    /// </summary>
    public double M
    {
      get { return _coord.M; }
    }
    
    /// <summary>
    /// Gets the ID value.
    /// </summary>
    public int ID
    {
      get { return _coord.ID; }
    }

		/// <summary>
		/// Returns a Coordinate2D with this point's X- and Y-coordinates.
		/// </summary>
		public Coordinate2D Coordinate2D
		{
			get
			{
				return (Coordinate2D)_coord;
			}
		}

		/// <summary>
		/// Returns a Coordinate3D with this point's X-, Y- and Z-coordinates.
		/// </summary>
		public Coordinate3D Coordinate3D
		{
			get
			{
				return (Coordinate3D)_coord;
			}
		}

		#region Geometry overrides

		/// <summary>
		/// Gets the extent of the point.
		/// </summary>
		public override Envelope Extent
    {
      get
			{
				return new Envelope(_coord, _coord, _sr, this.HasZ, this.HasM, this.HasID);
      }
    }

    /// <summary>
    /// Tests whether the geometry instance is empty.
    /// </summary>
    /// <remarks>
    /// A point geometry is empty, when the X and Y values are NaN.
    /// </remarks>
    public override bool IsEmpty
    {
      get { return _coord.IsEmpty; }
    }

    /// <summary>
    /// Tests whether a given geometry instance is equal to a point instance.
    /// </summary>
    /// <param name="mapPoint">geometry instance to test for equality.</param>
    /// <returns>true if both geometry instances are equal, false if they are not.</returns>
    /// <remarks>
    /// Both geometry instances only can be equal, when the spatial references are equal as well.
    /// Two geometry instances are also only equal if they have the same Z, M and/or ID settings.
    /// <br />
    /// Spatial references are considered equal when their WKT is exactly the same.
    /// A certain amount of acceptable margin (X/Y tolerance) accounts for tiny rounding errors alwell as.
    /// Two points are also considered equal if both points are NaN. This is to be consistent with .NET
    /// standard behavior for type double. Empty geometry instances are equals as well.
    /// </remarks>
    public bool IsEqual(MapPoint mapPoint)
    {
      return base.IsEqual(mapPoint);
    }

    /// <summary>
    /// Converts the MapPoint geometry to a geo coordinate system representation that represents 
    /// the location in the type (GeoCoordinateType) and mode (ToGeoCoordinateMode) specified.
    /// </summary>
		/// <param name="toGeoCoordParam">An instance of the ToGeoCoordinateParameters containing the geo coordinate settings to be used in the conversion.</param>
		/// <exception cref="System.MemberAccessException">Thrown when the <see cref="Geometry.SpatialReference">SpatialReference</see> is null.</exception>
		/// <exception cref="Exceptions.GeometryException">Thrown when the coordinate transformation between this geometry's spatial reference and geographic is invalid.</exception>
		public string ToGeoCoordinateString(ToGeoCoordinateParameter toGeoCoordParam)
    {
      // The conversion needs the spatial reference's WKT, so it is checked before the parameter.
      if (this.SpatialReference == null)
			{
				throw new System.MemberAccessException(GeometryResources.SpatialReferenceIsNull);
			}

			if (toGeoCoordParam == null)
			{
				throw new ArgumentNullException();
			}

			// Stays 0 unless an MGRS or UTM mode flag is set, so other notations always pass no
			// format option.
			int formatOption = 0;
			int numDigits = toGeoCoordParam.NumDigits;
      switch (toGeoCoordParam.GeoCoordinateType)
      {
        case GeoCoordinateType.MGRS:
          // For MGRS, bit 16 marks the mode as MGRS-specific; XOR clears that bit and passes the
          // remaining value as the option, e.g. 16|2 gives 2.
          if ((16 & (int)toGeoCoordParam.GeoCoordinateMode) == 16)
          {
            formatOption = 16 ^ (int)toGeoCoordParam.GeoCoordinateMode;
          }
          if (numDigits <= 0)//to keep the same as UI in tools: Digits=Automatic
          {
            numDigits = 5;
          }
          break;
        case GeoCoordinateType.USNG:
          if (numDigits <= 0)//to keep the same as UI in tools: Digits=Automatic
          {
            numDigits = 8;
          }
          break;
        case GeoCoordinateType.UTM:
          // For UTM the marker bit is 32 and is cleared the same way.
          if ((32 & (int)toGeoCoordParam.GeoCoordinateMode) == 32)
          {
            formatOption = 32 ^ (int)toGeoCoordParam.GeoCoordinateMode;
          }
          // UTM keeps the caller's digit count, including 0 or negative values, because it has no
          // default here.
          break;
        case GeoCoordinateType.GeoRef:
          if (numDigits <= 0)//to keep the same as UI in tools: Digits=Automatic
          {
            numDigits = 5;
          }
          break;
        case GeoCoordinateType.DMS:
          if (numDigits <= 0)//to keep the same as UI in tools: Digits=Automatic
          {
            numDigits = 2;
          }
          break;
        case GeoCoordinateType.DDM:
          if (numDigits <= 0)//to keep the same as UI in tools: Digits=Automatic
          {
            numDigits = 4;
          }
          break;
        case GeoCoordinateType.DD:
          if (numDigits <= 0)//to keep the same as UI in tools: Digits=Automatic
          {
            numDigits = 6;
          }
          break;
        default:
          break;
      }

      try
      {
        // Only COM failures are translated; any other exception propagates unchanged.
        return Point.ToGeoCoordinateString(this.Coordinate, Internal.Utilities.SpatialReferenceTiny(this), this.SpatialReference.Wkt, this.SpatialReference.VcsWkt, (int)toGeoCoordParam.GeoCoordinateType,
            formatOption, numDigits, toGeoCoordParam.Round, toGeoCoordParam.AddSpaces);
      }
      catch (COMException e)
      {
        throw GeometryExceptionTranslator.TranslateException(e);
      }
    }

    #endregion

    #region Semi public methods called from Transformation

    /// <inheritdoc />
    public override byte[] ToEsriShape()
    {
      return ShapeBufferHelper.CreateMapPointBuffer(this, true, false);
    }

    /// <inheritdoc cref="Geometry.ToEsriShape(ref byte[])" />
    public override long ToEsriShape(ref byte[] shapeBuffer)
    {
      return ShapeBufferHelper.CreateMapPointBuffer(this, ref shapeBuffer, true);
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Creates a new instance of a point geometry type. 
    /// </summary>
    /// <param name="isRecycling">Specifies whether the instance is recycled.</param>
    /// <remarks>
    /// X, Y and M are initially double.NaN; Z and ID are 0.
    /// </remarks>
    internal MapPoint(bool isRecycling = false)
      : base((SpatialReference)null, true)
    {
      // NaN X and Y make the new point empty; Z and ID start at 0, not NaN.
      _coord.X = _coord.Y = _coord.M = double.NaN;
      _coord.Z = 0;
      _coord.ID = 0;
      // Only this constructor sets the recycling flag.
      _isRecycling = isRecycling;
    }

		/// <summary>
		/// Creates a new instance of a map point with given spatial reference.
		/// </summary>
		/// <param name="sr">The spatial reference.</param>
		internal MapPoint(SpatialReference sr) : base(sr, true)
    {
      _coord.X = _coord.Y = _coord.M = double.NaN;
      _coord.Z = 0;
      _coord.ID = 0;
    }

		/// <summary>
		/// Create a point geometry from a coordinate, taking the Z, M and ID awareness from the coordinate.
		/// </summary>
		/// <param name="coordinate">The coordinate.</param>
		/// <param name="sr">The spatial reference.</param>
		internal MapPoint(Coordinate coordinate, SpatialReference sr) : base(sr, true)
		{
			// Awareness flags are copied from the coordinate rather than derived from its values.
			_coord = coordinate;
			_isZAware = coordinate._hasz;
			_isMAware = coordinate._hasm;
			_isIDAware = coordinate._hasId;
		}

		/// <summary>
		/// Create a point geometry from a coordinate with the given Z, M and ID awareness.
		/// </summary>
		/// <param name="coordinate">The coordinate.</param>
		/// <param name="sr">The spatial reference.</param>
		/// <param name="isZAware">Whether the point has Z values.</param>
		/// <param name="isMAware">Whether the point has M values.</param>
		/// <param name="isIDAware">Whether the point has ID values.</param>
		internal MapPoint(Coordinate coordinate, SpatialReference sr, bool isZAware = false, bool isMAware = false, bool isIDAware = false) : base(sr, true)
		{
			_coord = coordinate;
			_isZAware = isZAware;
			_isMAware = isMAware;
			_isIDAware = isIDAware;
		}

		#endregion

		#region internal methods and properties


		/// <summary>
		/// Create a point geometry from a MapPoint in a different spatial refernece.
		/// </summary>
		/// <param name="pt">Input geometry to copy values from</param>
		/// <param name="sr">Override spatial reference; if null the spatial reference of the input is used.</param>
		internal MapPoint(MapPoint pt, SpatialReference sr)
			: base((SpatialReference)null, true)
		{
			// A null sr falls back to the source point's spatial reference, so the copy never
			// loses it unless the source had none.
			_coord = pt._coord;
			_sr = sr ?? pt._sr;
			this._isZAware = pt.HasZ;
			this._isMAware = pt.HasM;
			this._isIDAware = pt.HasID;
		}


		/// <summary>
		/// Create a point geometry with a spatial reference from a byte array buffer.
		/// </summary>
		/// <param name="buffer">Byte buffer.</param>
		/// <param name="sr">Spatial reference.</param>
		internal MapPoint(byte[] buffer, SpatialReference sr)
      : base(sr, true)
    {
      bool hasz, hasm, hasId;
      // Z, M and ID awareness come from the buffer itself, so the constructor's flags always match
      // the shape data.
      _coord = ShapeBufferHelper.GetCoordinateFromPointBuffer(buffer, buffer.Length, out hasz, out hasm, out hasId);
      _isZAware = hasz;
      _isMAware = hasm;
      _isIDAware = hasId;
    }

    /// <summary>
    /// Create a point geometry with a spatial reference from a byte array buffer.
    /// </summary>
    /// <param name="handle">COM pointer</param>
    /// <param name="sr">Optional spatial reference (for example, for coordinate system of MapPoint; if not available uses unknown coordinate system spatial reference).</param>
		internal MapPoint(IntPtr handle, SpatialReference sr = null)
      : base(sr, true)
    {
      // Without a given sr, the spatial reference is read out of the handle's buffer into _sr;
      // with one, the given sr is kept.
      var buffer = sr == null ? Internal.Utilities.BufferFromHandle(handle, out _sr) : Internal.Utilities.BufferFromHandle(handle);
      bool hasz, hasm, hasId;
      _coord = ShapeBufferHelper.GetCoordinateFromPointBuffer(buffer, buffer.Length, out hasz, out hasm, out hasId);
      _isZAware = hasz;
      _isMAware = hasm;
      _isIDAware = hasId;
    }

		#endregion

		#region Geometry childimplementation of new methods


		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <exception cref="GeometryException">When the geometry type is not a supported mitaDorType.</exception>
		internal override MitaDorType mitaDorType
		{
			get { return MitaDorType.esriPoint; }
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		internal override long BufferSize
		{
			// Example: a point with Z and M but no ID needs 4 + 16 + 8 + 8 = 36 bytes.
			get
			{
				// MitaDorType (4 bytes) + x,y (16 bytes) + optional data (z=8,m=8,id=4)
				var size = 4 + 16;
				if (HasZ)
				{
					size += 8;
				}
				if (HasM)
				{
					size += 8;
				}
				if (HasID)
				{
					size += 4;
				}
				return size;
			}
		}

		/// <summary>
		/// (Optional) Specifies if the geometry shape buffer can be reused.
		/// </summary>
		/// <remarks>
		/// This method will reinterpret a shape buffer of a geometry  with a the current instance, re-initialize all internal parameters 
		/// and derived geometry properties (e.g. Envelope) and return a reference to the current instance.
		/// </remarks>
		/// <param name="buffer">shape buffer</param>
		/// <param name="bufferSize">length of the shape buffer</param>
		/// <param name="sr">if not null sets the spatial reference</param>
		internal override void ResetForRecycling(byte[] buffer, long bufferSize, SpatialReference sr)
		{
			// The base is reset first; then the coordinate and all three awareness flags are
			// replaced from the new buffer so nothing from the old shape survives.
			ResetBaseForRecycling(buffer, bufferSize, sr);
			bool hasz, hasm, hasId;
			this._coord = ShapeBufferHelper.GetCoordinateFromPointBuffer(buffer, bufferSize, out hasz, out hasm, out hasId);
			_isZAware = hasz;
			_isMAware = hasm;
			_isIDAware = hasId;
		}

		/// <summary>
		/// SDK use only - Will create a new CoreObjects native geometry and provide access for the SDK to use internally.
		/// </summary>
		/// <returns>It is the callers responsibility to ensure the return is disposed.</returns>
		internal override CoreObjectsBase ToCoreObjectsBase()
		{
			return new MapPointBuilder(this);
		}

		/// <summary>
		/// SDK use only - Will create a new CoreObjects native geometry and provide access for the SDK to use internally.
		/// </summary>
		/// <param name="validateThread">Validates that the calling thread is not the Main (UI) Thread.</param>
		/// <returns>It is the callers responsibility to ensure the return is disposed.</returns>
		internal override CoreObjectsBase ToCoreObjectsBase(bool validateThread)
		{
			return new MapPointBuilder(this, validateThread);
		}


		/// <summary>
		/// These setters change the value only; awareness flags are left as they are.
		/// </summary>
		internal void setZ_(double v)
		{
			_coord.Z = v;
		}
		internal void setM_(double v)
		{
			_coord.M = v;
		}
		internal void setID_(int v)
		{
			_coord.ID = v;
		}

		internal Coordinate Coordinate { get { return _coord; } }

		/// <summary>
		/// Implementain specific geometry clone.
		/// </summary>
		/// <returns></returns>
		internal override Geometry FullCloneInternal()
		{
			// The coordinate is a struct here and is copied by value, so the clone shares no
			// coordinate state.
			return new MapPoint(this._coord, this._sr, this._isZAware, this._isMAware, this._isIDAware);
		}

		/// <summary>
		/// Compare another geometry.
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		protected override bool IsEqualImpl(Geometry other)
		{
			var p = other as MapPoint;
			if (p == null)
			{
				return false;
			}

			// X and Y use plain != so a NaN X or Y makes two points unequal in this comparison,
			// unlike Z and M.
			if (this.X != p.X || this.Y != p.Y) return false;

			// Z and M compare equal when both are NaN, so two points without M values still match.
			if (!Internal.Utilities.DoublesAreEqualOrNaN(this.Z, p.Z)) return false;
			if (!Internal.Utilities.DoublesAreEqualOrNaN(this.M, p.M)) return false;

			if (this.ID != p.ID) return false;

			return true;
		}

		#endregion
	}
}

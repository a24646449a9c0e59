using ArcGIS.Core.Geometry.Exceptions;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Geometry;
using static ArcGIS.Core.Internal.Interop;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// SpatialReference describes the coordinate system used to project geometries in their dominant dimension.
  /// </summary>
  /// <remarks>
  /// This is an immutable reference counted Singleton object. Each SpatialReference object has a unique wkid integer code 
  /// (where it is known). 
  /// 
  /// If the SpatialReference is unknown, the wkid property is 0.
  /// </remarks>
  /// <seealso cref="Geometry"/>
  public sealed class SpatialReference : IAcceleratorHashable
  {
    #region Public Properties

    /// <summary>
    /// The WKID (Well Known ID) as defined by the EPSG, ISO, IOGP and ArcGIS.
    /// </summary>
    /// <remarks>
    /// All Spatial References in ArcGIS have their own Well Known ID which can be
    /// used to uniquely identify them. For some spatial references, there are multiple 
    /// wkid's due to industry differences. This Wkid is the latest Wkid that ArcGIS supports for the
    /// passed in wkid.
    /// 
    /// A 0 value for wkid's indicates that there is no associated wkid for this particular Spatial Reference.
    /// </remarks>
    /// <seealso cref="LatestWkid"/>
    public int Wkid
    {
      // Zero means no well-known ID is associated with this spatial reference.
      get { return _srProperties._wkid; }
    }

    /// <summary>
    /// Latest ArcGIS Pro supported Well Known ID as defined by the EPSG, ISO, IOGP and ArcGIS.
    /// </summary>
    /// <remarks>
    /// This Wkid is the Latest Wkid supported by ArcGIS. 
    /// </remarks>
    /// <seealso cref="Wkid"/>
    public int LatestWkid
    {
      get { return _srProperties._latestWkid; }
    }

    /// <summary>
    /// The geographic coordinate system from which the current spatial reference was derived.
    /// </summary>
    /// <remarks>
    /// This property returns the geographic coordinate system defining the sphere (or spheroid) on which the geometric data are referenced. 
    /// As such, it returns a null spatial reference for unknown coordinate systems and for image spaces. If the current spatial reference is 
    /// geographic, it returns itself. It returns null if the current spatial reference has been modified by map panning. 
    /// You cannot use the coordinate transformation in geometry classes to project a geometry to an unknown 
    /// coordinate system. You must instead use the desired geographic coordinate system when defining the output 
    /// coordinate system, and then project it to the target coordinate system using the Project method in geometry classes.
    /// </remarks>
    public SpatialReference Gcs
    {
      // The parent GCS is built lazily and cached on first use. Unknown and image systems have no
      // GCS, and a geographic system is its own GCS.
      get
      {
          //  there's no point constructing this if we're unknown or image
          if (IsUnknown || IsImage)
              return null;

          //  even if we've already cached gcs in an image, there's no point 
          //  returning it
          if (IsGeographic)
              return this;

          //  check to see if we've already cached it
          lock (lockThis)
            if (_gcs != null)
                return _gcs;

          // construct a SpatialReference
          SpatialReference gcsLocal = null;
          // A positive GCS wkid is enough to rebuild the system. A custom GCS has no wkid, so its
          // WKT is used instead, with an empty vertical WKT.
          if (GcsWkid > 0)
              gcsLocal = SpatialReference.Create(GcsWkid, 0);
          else // custom GCS case
              gcsLocal = SpatialReference.Create(GcsWkt, "");

          //  cache it locally
          lock (lockThis)
              if (_gcs == null)
                  _gcs = gcsLocal;

          return _gcs;
        }
    }

    /// <summary>
    /// OGC well-known text for the spatial reference.
    /// </summary>
    /// <remarks>
    /// For a projected coordinate system, this returns the WKT for the PROJCS keyword. 
    /// For a geographic coordinate system, this returns the WKT for the GEOGCS keyword. 
    /// For vertical coordinate systems, this returns the WKT for VERT_CS keyword.
    /// </remarks>
    public string Wkt
    {
      get { return _srProperties._wkt; }
    }

    /// <summary>
    /// OGC well-known text.
    /// </summary>
    /// <param name="wktFormatMode">Wkt format</param>
    /// <returns>Wkt text</returns>
    public string GetWkt2(WktFormatMode wktFormatMode)
    {
      // Only one WKT2 string is cached, along with the format mode it was produced for. A request
      // in a different mode misses the cache.
      lock (lockThis)
        if (_wkt2 != null && _wktFormatMode == wktFormatMode)
          return _wkt2;

      string wkt2;
      string unusedvwkt;
      // GetSRTinyAndWkt fills the WKT and vertical WKT that are passed on to the native call.
      var srTiny = Utilities.GetSRTinyAndWkt(this, out wkt2, out unusedvwkt);
      string retVal;
      try
      {
        retVal = ArcGIS.Core.Internal.Interop.SpatialReferenceIOP.GetSpatialReferenceWkt2(srTiny, wkt2, unusedvwkt, (int)wktFormatMode);
      }
      catch (COMException e)
      {
        // Native COM failures are rethrown as this library's geometry exceptions, so callers never
        // see a COMException. Every native call in this class follows the same rule.
        throw GeometryExceptionTranslator.TranslateException(e);     
      }

      lock (lockThis)
      {
        // Another thread may have stored a string for the same mode in the meantime. In that case
        // its value is kept and returned, so concurrent callers get one shared string. A different
        // mode replaces the cached pair.
        if (_wkt2 == null || _wktFormatMode != wktFormatMode)
        {
          this._wkt2 = retVal;
          this._wktFormatMode = wktFormatMode;
        }
        return _wkt2;
      }
    }

    /// <summary>
    /// The Name of this spatial reference.
    /// </summary>
    /// <remarks>
    /// This is set automatically based upon the wkid used.
    /// </remarks>
    public string Name
    {
      get { return _srProperties._name; }
    }

    /// <summary>
    /// The WKID of the GCS. 
    /// </summary>
    public int GcsWkid
    {
      get { return _srProperties._gcsWkid; }
    }

    /// <summary>
    /// The WKT of the GCS. 
    /// </summary>
    public string GcsWkt
    {
      get { return _srProperties._gcsWkt; }
    }

    /// <summary>
    /// Well known ID for the vertical coordinate system.
    /// </summary>
    public int VcsWkid
    {
      get { return _srProperties._vWkid; }
    }

    /// <summary>
    /// Well known text for the vertical coordinate system.
    /// </summary>
    public string VcsWkt
    {
      get { return _srProperties._vWkt; }
    }

    /// <summary>
    /// true if this spatial reference has a vertical coordinate system defined.
    /// </summary>
    public bool HasVcs
    {
      // A vertical system counts as present if it has either a positive wkid or a non-empty WKT. A
      // null or empty WKT together with a wkid of 0 or less means there is none.
      get { return (_srProperties._vWkid > 0 || (_srProperties._vWkt != null && _srProperties._vWkt.Length > 0)); }
    }

    /// <summary>
    /// The direction of positive values of a vertical coordinate system.
    /// </summary>
    public PositiveDirection PositiveDirection
    {
      // The raw integer from the properties is cast directly to the enum, with no range check.
      get { return (PositiveDirection)_srProperties._vPositiveDirection; }
    }

    /// <summary>
    /// The vertical shift from ITRF to this SpatialReference.
    /// </summary>
    public double VerticalShift
    {
      get { return _srProperties._vShift; }
    }

    /// <summary>
    /// The tolerance used by this spatial reference for horizontal precision, sometimes referred to as x,y tolerance.
    /// </summary>
    public double XYTolerance
    {
      get { return _srProperties._xyTolerance; }
    }

    /// <summary>
    /// Resolution is the minimum space a feature can occupy in a given spatial reference.
    /// </summary>
    public double XYResolution
    {
      get
      {
        // Resolution is the reciprocal of the XY scale. For example, a scale of 10000 gives a
        // resolution of 0.0001. A scale of 0 returns NaN instead of dividing by zero.
        if (_srProperties._xyScale != 0)
          return 1.0 / _srProperties._xyScale;
        else
          return double.NaN;
      }
    }

    /// <summary>
    /// The tolerance used by this spatial reference for vertical precision.
    /// </summary>
    public double ZTolerance
    {
      get { return _srProperties._zTolerance; }
    }

    /// <summary>
    /// The tolerance used by this spatial reference for M precision.
    /// </summary>
    public double MTolerance
    {
      get { return _srProperties._mTolerance; }
    }

    /// <summary>
    /// The scaling factor applied to X,Y values in this spatial reference (equal to 1/X,YTolerance).
    /// </summary>
    /// <remarks>
    /// This property is provided to avoid the need of a division operation where accuracy is not the greatest requirement.
    /// Conversly, it can require a division operation after math operations are performed.
    /// </remarks>
    public double XYScale
    {
      get { return _srProperties._xyScale; }
    }

    /// <summary>
    /// The scaling factor applied to Z values in this spatial reference (equal to 1/ZTolerance).
    /// </summary>
    /// <remarks>
    /// This property is provided to avoid the need of a division operation where accuracy is not the greatest requirement.
    /// Conversly, it can require a division operation after math operations are performed.
    /// </remarks>
    public double ZScale
    {
      get { return _srProperties._zScale; }
    }

    /// <summary>
    /// The scaling factor applied to M values in this spatial reference (equal to 1/MTolerance).
    /// </summary>
    /// <remarks>
    /// This property is provided to avoid the need of a division operation where accuracy is not the greatest requirement.
    /// Conversly, it can require a division operation after math operations are performed.
    /// </remarks>
    public double MScale
    {
      get { return _srProperties._mScale; }
    }

    /// <summary>
    /// An offset applied to all X values in the coordinate system.
    /// </summary>
    public double FalseX
    {
      get { return _srProperties._falseX; }
    }

    /// <summary>
    /// An offset applied to all Y values in the coordinate system.
    /// </summary>
    public double FalseY
    {
      get { return _srProperties._falseY; }
    }

    /// <summary>
    /// An offset applied to all Z values in the coordinate system.
    /// </summary>
    public double FalseZ
    {
      get { return _srProperties._falseZ; }
    }

    /// <summary>
    /// An offset applied to all M values in the coordinate system.
    /// </summary>
    public double FalseM
    {
      get { return _srProperties._falseM; }
    }


    /// <summary>
    /// The leftmost longitude on the left edge of the domain
    /// </summary>
    /// <remarks>
    /// For geographic spatial references this is the left edge of the domain. 
    /// For projected spatial references, this property returns a value only if the transformation 
    /// of geometries on the right edge of the domain to the geographic domain results in 
    /// a discontinuity. This includes using the projection denoted by the spatial reference to 
    /// transform geometries. It is the leftmost value of the two rectangles that the domain is 
    /// split into due to antimeridian discontinuities and it is in terms of the geography (e.g., the minimum longitude is at 180 for WebMercator); 
    /// use a value of -180.0 in this case. 
    /// Otherwise, it equals RightLongitude. For example, for Web Mercator, 
    /// the value of this property is 180. UTM Zone 60 also returns 180 for this value, as it becomes 
    /// discontinuous at the 180 longitude. 
    /// </remarks>
    public double LeftLongitude
    {
      get { return _srProperties._leftLongitude; }
    }

    /// <summary>
    /// The rightmost longitude along the right edge of the domain.
    /// </summary>
    /// <remarks>For geographic spatial references this is the rights edge of the domain. 
    /// For projected spatial references this is the rights edge of the domain unless transforming the 
    /// right edge of the domain to geographic coordinates would result in a discontinuity. In this 
    /// case, the spatial reference's central meridian plus 180 degrees is returned. 
    /// It is the rightmost value of the two rectangles that the domain is split into due to antimeridian 
    /// discontinuities and it is in terms of the geography (e.g., the maximum longitude for Web Mercator is -180). 
    /// For example, the value of the property for Web Mercator is -180 since, with Web Mercator, the right edge of the 
    /// domain needs to be split into two at the 180 longitude due to discontinuities. UTM Zones return -180 to -126 depending 
    /// on the zone (e.g., zone 59 is -180).
    /// </remarks>
    public double RightLongitude
    {
      get { return _srProperties._rightLongitude; }
    }

    /// <summary>
    /// True if the SpatialReference is defined as a Double precision Spatial Reference and false if not.
    /// </summary>
    public bool IsHighPrecision
    {
      get { return _srProperties._isHighPrecision; }
    }

    /// <summary>
    /// Unit of the coordinate system base units (Geographic and Projected).
    /// </summary>
    /// <remarks>
    /// Returns the unit of measurement for x,y coordinates. For a geographic coordinate system this return a derived unit describing the base angular units
    /// (Example: Degree, Radian). Many geographic coordinate systems define this value as degree. 
    /// For a projected coordinate system this returns a derived unit describing the base linear units (Example: meters, centimeters, feet).
    /// </remarks>
    public Unit Unit
    {
      // The unit is built lazily, using the same check, build outside the lock, and
      // store-first-wins pattern as Gcs.
      get
      {
          lock (lockThis)
              if (_unit != null)
                  return _unit;

          // Null is returned when there is neither a positive unit ID nor a unit WKT. In that case
          // nothing is cached, so the check runs again on every call.
          if (_srProperties._xyUnitID <= 0 && (_srProperties._xyUnitWkt == null || _srProperties._xyUnitWkt.Length == 0))
            return null;

          UnitType type;
          // A geographic system measures XY in angles. Every other kind, including projected,
          // image and unknown, is treated as linear.
          if (IsGeographic)
            type = UnitType.Angular;
          else
            type = UnitType.Linear;

          Unit localUnit = Unit.ConstructUnit(_srProperties._xyUnitID, _srProperties._xyUnitWkt, type);

          //  cache it locally
          lock (lockThis)
              if (_unit == null)
                  _unit = localUnit;

          return _unit;
        }
    }

    /// <summary>
    /// Unit of the Z-value (elevation) coordinate system base units.
    /// </summary>
    /// <remarks>Returns the unit of measurement for elevation values. This value defaults to meters if not defined.</remarks>
    public Unit ZUnit
    {
      get
      {
          lock (lockThis)
              if (_zunit != null)
                  return _zunit;

          // Null is returned here when no Z unit is defined. This getter does not substitute
          // meters itself.
          if (_srProperties._zUnitID <= 0 && (_srProperties._zUnitWkt == null || _srProperties._zUnitWkt.Length == 0))
            return null;

          // Z units are always linear, whatever the horizontal kind.
          Unit localZUnit = Unit.ConstructUnit(_srProperties._zUnitID, _srProperties._zUnitWkt, UnitType.Linear);

          //  cache it locally
          lock (lockThis)
              if (_zunit == null)
                  _zunit = localZUnit;

          return _zunit;
      }
    }

    /// <summary>
    /// The longitude in the center of the cartographic space for this coordinate system.
    /// </summary>
    /// <remarks>The control meridian is the longitude that is deemed to be the center of a spatial reference.
    /// A projected spatial reference can have its center meridian set to other than 0.
    /// </remarks>
    public double CentralMeridian
    {
      get { return _srProperties._centralMeridian; }
    }

    /// <summary>
    /// True if this is a geographic spatial reference.
    /// </summary>
    /// <remarks>A geographic spatial reference defines a coordinate system with a latitude and longitude described on a sphere or spheroid.</remarks>
    public bool IsGeographic
    {
      get
      {
        // These kind checks test single bits of the properties flags, so more than one of them can
        // be true for the same value.
        return (_srProperties._properties & (int)SpatialReferenceProperties.SpatialReferencePropertyTypes.spatialReferencePropGeographic) != 0;
      }
    }

    /// <summary>
    /// True if this is a projected spatial reference.
    /// </summary>
    /// <remarks>A projected spatial reference is a two dimensional cartesian coordinate system which is used to map locations 
    /// on Earth to a Euclidean plane using mathematical projections.
    /// </remarks>
    public bool IsProjected
    {
      get
      {
        return (_srProperties._properties & (int)SpatialReferenceProperties.SpatialReferencePropertyTypes.spatialReferencePropProjected) != 0;
      }
    }

    /// <summary>
    /// True if this is an image spatial reference.
    /// </summary>
    /// <remarks>An image spatial reference is a non-earth bound referential coordinate system.</remarks>
    public bool IsImage
    {
      get
      {
        return (_srProperties._properties & (int)SpatialReferenceProperties.SpatialReferencePropertyTypes.spatialReferencePropImage) != 0;
      }
    }

    /// <summary>
    /// True if this spatial reference is not specified.
    /// </summary>
    /// <remarks>When wkid is 0, the spatial reference is considered to be unspecified.</remarks>
    public bool IsUnknown
    {
      get
      {
        // A flags value of 0, as on a default properties struct, is treated as unknown even
        // without the unknown bit set.
        if (_srProperties._properties == 0)
          return true;
        return (_srProperties._properties & (int)SpatialReferenceProperties.SpatialReferencePropertyTypes.spatialReferencePropUnknownCS) != 0;
      }
    }

    /// <summary>
    /// Whether features can be panned across the date line.
    /// </summary>
    /// <remarks>If this value is true, you can pan indefinitely to the left or right.</remarks>
    public bool IsPannable
    {
      get
      {
        return (_srProperties._properties & (int)SpatialReferenceProperties.SpatialReferencePropertyTypes.spatialReferencePropPannable) != 0;
      }
    }

    /// <summary>
    /// The bounds of the spatial reference domain. 
    /// </summary>
    /// <remarks>This property returns the geographic extent of Coordinate X and Y values for the domain of the spatial reference. 
    /// It does not return the extent of data and only returns the default domain of valid x,y locations (Example: -180 to 180,	 -93 to 93).</remarks>
    public Envelope Domain
    {
      get
      {
          // The domain is computed once from the native properties and then cached.
          lock (lockThis)
              if (_domain != null)
                  return _domain;

          Internal.Geometry.Coordinate min;
          Internal.Geometry.Coordinate max;

          try
          {
            SpatialReferenceIOP.GetSpatialReferenceDomainFromProps(SpatialReferenceTiny, Wkt, VcsWkt, out min, out max);
            // The envelope takes its Z and M awareness from the min coordinate returned by the
            // native call, and it is tied to this spatial reference.
            var domain = new Envelope(min, max, this, min._hasz, min._hasm, false);

            //  cache it locally
            lock (lockThis)
                if (_domain == null)
                    _domain = domain;

            return _domain;
          }
          catch (COMException e)
          {
            throw GeometryExceptionTranslator.TranslateException(e);
          }
        }
    }

    /// <summary>
    /// The datum of this spatial reference.
    /// </summary>
    /// <remarks>A spatial reference derived from a spheroidal coordinate system.
    /// Additionally, a projected coordinate system that exists on a spheroidal geographic coordinate system.
    /// </remarks>
    public Datum Datum
    {
      get
      {
        // Unknown and image systems have no datum, so they fail with a projection engine error
        // instead of reaching the native call.
        if (IsUnknown || IsImage)
          throw new ProjectionEngineException(-2147188953, null);

        lock (lockThis)
            if (_datum != null)
                return _datum;

        var datumProps = new DatumProperties();
        // A native handle is created for the query and disposed once the datum properties have
        // been read.
        using (var handle = SpatialReferenceHandle.Create(this))
        {
        try
        {
            string datumName, spheroidName;

            SpatialReferenceIOP.GetDatum(handle.GetIntPtr(), out datumProps, out datumName, out spheroidName);
            // The names come back as separate out strings, so they are copied into the properties
            // struct before the Datum is built.
            datumProps._name = datumName;
            datumProps._spheroidName = spheroidName;
        }
        catch (COMException e)
        {
          throw GeometryExceptionTranslator.TranslateException(e);
        }
        }
        //  cache it locally
        lock (lockThis)
            if (_datum == null)
                _datum = new Datum(datumProps);

        return _datum;
      }
    }

    /// <summary>
    /// The name of the projection that is used by the spatial reference.  
    /// </summary>
    public string ProjectionName
    {
        get { return _srProperties._projectionName; }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Returns the PCS horizon of this coordinate system.
    /// </summary>
    /// <param name="isInclusive">If true then the horizon is inclusive, otherwise it is exclusive.</param>
    /// <returns>The horizon.</returns>
    /// <remarks>
    /// Throws an InvalidOperationException if the spatial reference is not projected.
    /// This may return null for projection types that do not support horizon polygons.
    /// The PCS horizon is the polygon in the PCS that approximately maps to a spherical
    /// cap, which represents the GCS domain. Points inside the polygon represent places
    /// in the GCS domain; points outside the polygon represent places in the GCS that 
    /// are outside of the domain.
    /// </remarks>
    public Polygon GetPCSHorizon(out bool isInclusive)
    {
      // isInclusive is assigned first so that the out parameter has a value before the exception
      // below can be thrown.
      isInclusive = false;
      if (!this.IsProjected)
        throw new InvalidOperationException();

      // The cached horizon and its inclusive flag are read together under one lock, so a caller
      // never sees one without the other.
      lock (lockThis)
        if (_pcsHorizon != null)
        {
          isInclusive = _pcsHorizonIsInclusive;
          return _pcsHorizon;
        }

      byte[] wkb;
      bool hasNonLinearSegments;

      try
      {
        wkb = SpatialReferenceIOP.GetPCSHorizonFromProps(SpatialReferenceTiny, Wkt, out isInclusive, out hasNonLinearSegments);
      }
      catch (COMException e)
      {
        throw GeometryExceptionTranslator.TranslateException(e);
      }

      // The horizon polygon is built without a spatial reference attached.
      var pcsHorizon = new Polygon(wkb, (SpatialReference)null, hasNonLinearSegments); 

      // The polygon and its flag are stored together, and only by the first thread. A later
      // thread's out value may differ from the flag stored here. The returned polygon is always
      // the stored one.
      lock (lockThis)
        if (_pcsHorizon == null)
        {
          this._pcsHorizonIsInclusive = isInclusive;
          this._pcsHorizon = pcsHorizon;
        }

      return this._pcsHorizon;
    }

    /// <summary>
    /// Retrieves the horizon extent in this Spatial Reference 
    /// </summary>
    /// <returns>The horizon.</returns>
    /// <remarks>
    /// Throws an InvalidOperationException if the spatial reference is neither projected nor geographic.
    /// This may return null for projection types that do not support horizon polygons or extents.
    /// </remarks>
    public Envelope GetGCSHorizon()
    {
      // Only projected and geographic systems have a GCS horizon. Unknown and image systems throw.
      if (!this.IsProjected && !this.IsGeographic)
        throw new InvalidOperationException();

      lock (lockThis)
        if (_gcsHorizon != null)
        {
          return this._gcsHorizon;
        }

      var p2DMinCoord = new Coordinate2D();
      var p2DMaxCoord = new Coordinate2D();
      try
      {
        SpatialReferenceIOP.GetGCSHorizonFromProps(SpatialReferenceTiny, Wkt, out p2DMinCoord, out p2DMaxCoord);
      }
      catch (COMException e)
      {
        throw GeometryExceptionTranslator.TranslateException(e);
      }

      // The 2D results are converted to the internal coordinate type that the Envelope constructor
      // takes.
      var min = (Internal.Geometry.Coordinate)p2DMinCoord;
      var max = (Internal.Geometry.Coordinate)p2DMaxCoord;

      // Unlike the PCS horizon, this envelope carries this spatial reference.
      var gcsHorizon = new Envelope(min, max, this);

      lock (lockThis)
        if (_gcsHorizon == null)
        {
          this._gcsHorizon = gcsHorizon;
        }

      // return it to the caller
      return this._gcsHorizon;
    }

    /// <summary>
    /// The convergence angle of the projection at the specified coordinate.
    /// </summary>
    /// <remarks>This method derives its return value from the current projection at the point identified. 
    /// Since the current projection may be the resulting projection of two geometry objects being projected, 
    /// their convergence angle will be reflected in the value returned by this function.</remarks>
    /// <returns>The convergence angle is in radian.</returns>
    /// <param name="coordinate">Long/lat in radians.</param>
    public double GetConvergenceAngle(Coordinate2D coordinate)
    {
      // Related BUG: BUG-000109847 
      if (double.IsNaN(coordinate.X) || double.IsNaN(coordinate.Y))
        return double.NaN;

      try
      {
        // Each call creates its own native handle and disposes it before returning.
        using (SpatialReferenceHandle h = SpatialReferenceHandle.Create(this))
        {
          double retVal = SpatialReferenceIOP.GetConvergenceAngle(h.GetIntPtr(), coordinate);
          return retVal;
        }
      }
      catch (COMException e)
      {
        throw GeometryExceptionTranslator.TranslateException(e);
      }
    }

    /// <summary>
    /// Check two spatial references for equivalence.
    /// </summary>
    /// <param name="sr1">The first spatial reference object.</param>
    /// <param name="sr2">The second spatial reference object.</param>
    /// <param name="ignoreUnknown">Defines if the method also checks unknown SpatialReferences.</param>
    /// <param name="checkResolution">Defines if the method also checks resolution</param>
    /// <returns>True if the specified SpatialReference objects are equal, otherwise false.</returns>
    /// <remarks>This method checks both spatial references reference and returns true if both spatial references are equal.
    /// Spatial references are considered to be equal if they are also if their unknown flags are equal.
    /// If one spatial reference is unknown and the other is not then the result is set depending on the value of ignoreUnknown
    /// and it returns that value i.e true or false 
    /// <para>If both spatial references are geographic or projected and their latest wkid's are not equal then the spatial references are considered not to
    /// be equal and the return value is false, otherwise the method returns true</para>
    /// If either of the spatial references is an image spatial reference, the return value is false.
    /// </remarks>
    public static bool AreEqual(SpatialReference sr1, SpatialReference sr2, bool ignoreUnknown = false, bool checkResolution = false)
    {
      // Identical references, including two nulls, are equal. Shared geographic and projected
      // instances usually end here.
      if (ReferenceEquals(sr1, sr2))
        return true;
      if (sr1 == null || sr2 == null)
        return false;

      // XY tolerance is compared before any kind check. Two unknown systems with different
      // tolerances are therefore unequal.
      if (!Utilities.AlmostEqual(sr1.XYTolerance, sr2.XYTolerance))
        return false;

      // Resolution is compared only on request. If both scales are 0, both resolutions are NaN,
      // and the result depends on how AlmostEqual treats NaN.
      if (checkResolution && !Utilities.AlmostEqual(sr1.XYResolution, sr2.XYResolution))
        return false;

      // Past the tolerance checks, two unknown systems are equal. When only one is unknown, the
      // result is whatever the caller passed as ignoreUnknown.
      if (sr1.IsUnknown && sr2.IsUnknown)
        return true;
      if ((sr1.IsUnknown && !sr2.IsUnknown) || (!sr1.IsUnknown && sr2.IsUnknown))
        return ignoreUnknown;

      // An image system never equals a non-image one.
      if ((sr1.IsImage && !sr2.IsImage) || (!sr1.IsImage && sr2.IsImage))
        return false;

      // Bug BUG-000089158 Z valued SpatialReference needs to return false when compared to SpatialReference without Z. 
      if ((sr1.HasVcs && !sr2.HasVcs) || (!sr1.HasVcs && sr2.HasVcs))
        return false;

      // Two image systems have no wkid to compare, so the native clone comparison decides the
      // result.
      if (sr1.IsImage && sr2.IsImage)
      {
        try
        {
          return SpatialReferenceIOP.SpatialReferenceAreClone(sr1.SpatialReferenceTiny, sr1.Wkt, sr1.VcsWkt, sr2.SpatialReferenceTiny, sr2.Wkt, sr2.VcsWkt);
        }
        catch (COMException e)
        {
          throw GeometryExceptionTranslator.TranslateException(e);
        }
      }

      // Latest wkids are compared only when both are positive. Otherwise the horizontal WKT
      // strings must match exactly, character for character.
      int latestWkid1 = sr1.LatestWkid;
      int latestWkid2 = sr2.LatestWkid;
      bool bAreEqual = latestWkid1 > 0 && latestWkid2 > 0 ?
          latestWkid1 == latestWkid2 : 
          sr1.Wkt == sr2.Wkt;
      if (!bAreEqual)
        return bAreEqual;

      // When both have a vertical part, the vertical wkids are compared only if both are positive.
      // Otherwise the exact vertical WKT text decides.
      if (sr1.HasVcs && sr2.HasVcs)
      {
        // Bug BUG-000086341 Two different z-valued(vcswkt's) spatialreferences would return true always.
        if (sr1.VcsWkid <= 0 || sr2.VcsWkid <= 0)
          return sr1.VcsWkt == sr2.VcsWkt;
        else
          return sr1.VcsWkid == sr2.VcsWkid;
      }
      return true;
    }

    /// <summary>
    /// Check two spatial references for equivalence.
    /// </summary>
    /// <param name="other">The spatial reference to check for equivalence with this spatial reference.</param>
    /// <param name="ignoreUnknown">Defines if the method also checks unknown SpatialReferences.</param>
    /// <returns>True if the specified SpatialReference objects are equal, otherwise false.</returns>
    /// <remarks>This method checks both spatial references reference and returns true if both spatial references are equal.
    /// Spatial references are considered to be equal if they are also if their unknown flags are equal.
    /// If one spatial reference is unknown and the other is not then the result is set depending on the value of ignoreUnknown
    /// and it returns that value i.e true or false 
    /// <para>If both spatial references are geographic or projected and their latest wkid's are not equal then the spatial references are considered not to
    /// be equal and the return value is false, otherwise the method returns true</para>
    /// If either of the spatial references is an image spatial reference, the return value is false.</remarks>
    public bool IsEqual(SpatialReference other, bool ignoreUnknown = false)
    {
      // Resolution is never checked by this overload.
      return AreEqual(this, other, ignoreUnknown);
    }


    /// <summary>
    /// Returns the JSON representation of the Spatial Reference object.
    /// </summary>
    /// <returns>The JSON representation of the Spatial Reference object.</returns>
    public string ToJson()
    {
      if (this == null)
        throw new NullGeometryObjectException();

      string wkt2;
      string unusedVwkt;
      // The JSON and XML exports use the same WKT inputs as GetWkt2.
      var srTiny = Utilities.GetSRTinyAndWkt(this, out wkt2, out unusedVwkt);

      try
      {
        string geoJson = SpatialReferenceIOP.SpatialReferenceToJSON(srTiny, wkt2, unusedVwkt);
        return geoJson;
      }
      catch (COMException e)
      {
        throw GeometryExceptionTranslator.TranslateException(e);
      }
    }


    /// <summary>
    /// Returns the XML representation of the Spatial Reference object.
    /// </summary>
    /// <returns>The XML representation of the Spatial Reference object.</returns>
    public string ToXml()
    {
      if (this == null)
        throw new NullGeometryObjectException();

      string wkt2;
      string unusedVwkt;
      var srTiny = Utilities.GetSRTinyAndWkt(this, out wkt2, out unusedVwkt);

      try
      {
        string xml = SpatialReferenceIOP.SpatialReferenceToXML(srTiny, wkt2, unusedVwkt);
        return xml;
      }
      catch (COMException e)
      {
        throw GeometryExceptionTranslator.TranslateException(e);
      }
    }

    #endregion

    /// <summary>
    /// This object guards every lazily cached field of the instance. Locking on a private object
    /// keeps outside code from taking the same lock.
    /// </summary>
    private object lockThis = new object();

    /// <summary>
    /// Internal Constructor 
    /// </summary>
    private SpatialReference(ArcGIS.Core.Internal.SpatialReferenceProperties srProperties)
    {
      // Properties without a value give an instance with default properties and no native cache
      // handle. This is how _defaultSr is built.
      if (srProperties.HasValue)
      {
        try
        {
          // The temporary native handle is disposed after the cache handle is created from it. The
          // cache handle gets false as its flag here, and the constructor that takes an AO handle
          // passes true.
          using (var srHandle = SpatialReferenceHandle.CreateFromAOHandle(SpatialReferenceIOP.CreateSpatialReferenceHandleFromProps(srProperties.ToSpatialReferenceTiny(), srProperties._wkt, srProperties._vWkt)))
            _nativeSpatialRefCacheHandle = SpatialReferenceCacheHandle.Create(srHandle.GetIntPtr(), false);
        }
        catch (COMException e)
        {
          throw GeometryExceptionTranslator.TranslateException(e);
        }
        this._srProperties = srProperties;
      }
      else
      {
        _srProperties = default(ArcGIS.Core.Internal.SpatialReferenceProperties);
      }
    }

    internal static SpatialReference Create(ArcGIS.Core.Internal.SpatialReferenceProperties srProperties)
    {
      // Properties without a value give null, not an unknown instance.
      if (srProperties.HasValue)
        return UnifySpatialReference(new SpatialReference(srProperties));
      else return null;
    }

    internal static SpatialReference Create(IntPtr aoHandle)
    {
      // Every Create overload passes its new instance through UnifySpatialReference. The caller
      // may receive an existing equal instance, and the new one is then discarded.
      return UnifySpatialReference(new SpatialReference(aoHandle));
    }

    private SpatialReference(IntPtr aoHandle)
    {
      try
      {
        SpatialReferenceProperties srProperties;
        // The properties are read from the caller's handle, and the handle itself is kept in the
        // cache with the flag set to true.
        SpatialReferenceIOP.CreateSpatialReferencePropsFromHandle(aoHandle, out srProperties);
        _srProperties = srProperties;
        _nativeSpatialRefCacheHandle = SpatialReferenceCacheHandle.Create(aoHandle, true);
      }
      catch (COMException e)
      {
        throw GeometryExceptionTranslator.TranslateException(e);
      }

    }

    internal static SpatialReference Create(int wkid, int vWkid)
    {
      return UnifySpatialReference(new SpatialReference(wkid, vWkid));
    }

    private SpatialReference(int wkid, int vWkid)
    {
      // The properties start at their default so that the field is assigned before being passed as
      // an out argument below.
      this._srProperties = default(ArcGIS.Core.Internal.SpatialReferenceProperties);
      try
      {
        // A wkid of 0 is also passed through to native code. SpatialReferences.UnknownCS is built
        // this way.
        using (var srHandle = SpatialReferenceHandle.CreateFromAOHandle(SpatialReferenceIOP.CreateSpatialReferenceFromID(wkid, vWkid)))
        {
          SpatialReferenceIOP.CreateSpatialReferencePropsFromHandle(srHandle.GetIntPtr(), out _srProperties);
          _nativeSpatialRefCacheHandle = SpatialReferenceCacheHandle.Create(srHandle.GetIntPtr(), false);
        }
      }
      catch (COMException e)
      {
        throw GeometryExceptionTranslator.TranslateException(e);
      }
    }

    internal static SpatialReference Create(string wkt, string vWkt)
    {
      return UnifySpatialReference(new SpatialReference(wkt, vWkt));
    }

    private SpatialReference(string wkt, string vWkt)
    {
      this._srProperties = default(ArcGIS.Core.Internal.SpatialReferenceProperties);
      try
      {
        using (var srHandle = SpatialReferenceHandle.CreateFromAOHandle(SpatialReferenceIOP.CreateSpatialReferenceFromString(wkt, vWkt)))
        {
          SpatialReferenceIOP.CreateSpatialReferencePropsFromHandle(srHandle.GetIntPtr(), out _srProperties);
          _nativeSpatialRefCacheHandle = SpatialReferenceCacheHandle.Create(srHandle.GetIntPtr(), false);
        }
        // The caller's exact WKT strings replace the ones read back from native code. Shared
        // lookup and WKT-based equality therefore work on the text as it was given.
        this._srProperties._wkt = wkt;
        this._srProperties._vWkt = vWkt;
      }
      catch (COMException e)
      {
        throw GeometryExceptionTranslator.TranslateException(e);
      }
    }

    #region Internal Properties

    internal static SpatialReference CreateSpatialReferenceWrapper(SpatialReferenceProperties srProperties)
    {
      return Create(srProperties);
    }

    /// <summary>
    /// The spatial references properties.
    /// </summary>
    internal SpatialReferenceProperties SpatialReferenceProps
    {
      get { return this._srProperties; }
    }

    /// <summary>
    /// The public version of the above.  The idea is to call it only when needed, since the struct
    /// object does not get reused (like other unmanaged code does).
    /// </summary>
    internal SpatialReferenceTiny SpatialReferenceTiny
    {
      get
      {
        // A new tiny struct is built on every access, so repeated use in a loop rebuilds it each
        // time.
        if (_srProperties.HasValue)
          return _srProperties.ToSpatialReferenceTiny();
        else return default(ArcGIS.Core.Internal.SpatialReferenceTiny);
      }
    }

    /// <summary>
    /// The builder is created from this instance's current state.
    /// </summary>
    internal CoreObjectsBase ToCoreObjectsBase()
    {
      //This method called very rarely
      return new SpatialReferenceBuilder(this);
    }

    // For Core object access - not to be disposed.
    internal SpatialReferenceCacheHandle SpatialReferenceCache { get { return _nativeSpatialRefCacheHandle; } }

    #endregion

    #region Internal Methods

    /// <summary>
    /// The native handle stays alive only for the duration of the write.
    /// </summary>
    internal void SaveToStream(IStream nativeStream)
    {
      try
      {
        using (var hSpatialRef = SpatialReferenceHandle.Create(this))
        {
          SpatialReferenceIOP.SaveSpatialReferenceToStream(hSpatialRef.GetIntPtr(), nativeStream);
        }
      }
      catch (COMException e)
      {
        throw GeometryExceptionTranslator.TranslateException(e);
      }
    }
    #endregion

    /// <summary>
    /// Check if there's an equivalent spatial reference already in the hashtable and if it is return it.
    /// Otherwise return it
    /// </summary>
    private static SpatialReference UnifySpatialReference(SpatialReference sr)
    {
      // Only geographic and projected systems are shared. Unknown and image systems always come
      // back as the new instance.
      if (sr.IsGeographic || sr.IsProjected)
        return sr_hash.Add(sr);
      else return sr;
    }

    #region IAcceleratorHashable implementation
    /// <summary>
    /// The hash comes from the native cache, so equal systems built by different routes land in the
    /// same bucket.
    /// </summary>
    long IAcceleratorHashable.GetAcceleratorHashCode()
    {
      return SpatialReferenceCache.GetSRAcceleratorHashCode();
    }

    bool IAcceleratorHashable.isEqualForAcceleratorHashing(IAcceleratorHashable other)
    {
      // Both the SRs are already of the right type before we call into this interface. (Both are Geographic or Projected)
      // So use the implementation of the geometries to efficiently compare spatial references. 
      return SpatialReferenceCache.isEqualForHashing((other as SpatialReference).SpatialReferenceCache) != 0;
    }
    #endregion

    #region Private objects

    private SpatialReferenceProperties _srProperties;
    private Envelope _domain;
    private Envelope _gcsHorizon;
    private Polygon _pcsHorizon;
    private bool _pcsHorizonIsInclusive;
    private Unit _unit;
    private Unit _zunit;
    private SpatialReference _gcs;
    private Datum _datum;
    private string _wkt2;
    private WktFormatMode _wktFormatMode;
    private SpatialReferenceCacheHandle _nativeSpatialRefCacheHandle;

    /// <summary>
    /// This default instance has properties without a value and no native handle.
    /// </summary>
    private static SpatialReference _defaultSr = new SpatialReference(default(SpatialReferenceProperties));

    //  We need a static hash table to index saved spatial references.
    private static AcceleratorHashTable<SpatialReference> sr_hash = new AcceleratorHashTable<SpatialReference>();
    #endregion
  }

  public static class SpatialReferences
  {
    /// <summary>
    /// Web Mercator Spatial Reference
    /// </summary>
    public static SpatialReference WebMercator
    {
      get { return _srWebMercator; }
    }

    /// <summary>
    /// WGS84 Spatial Reference
    /// </summary>
    public static SpatialReference WGS84
    {
      get{ return _srWGS84; }
    }

    internal static SpatialReference UnknownCS
    {
      get { return _srUnknown; }
    }

    /// <summary>
    /// These are created when the type is first used. The geographic and projected ones go through
    /// the shared table, so Create(4326, 0) elsewhere returns this same instance.
    /// </summary>
    private static SpatialReference _srWebMercator = SpatialReference.Create(3857, 0);
    private static SpatialReference _srWGS84 = SpatialReference.Create(4326, 0);
    private static SpatialReference _srUnknown = SpatialReference.Create(0, 0);
  }
}

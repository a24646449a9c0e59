using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Geometry.Exceptions;
using ArcGIS.Core.Internal;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Builder class to create new <c>SpatialReference</c> instances or modify its properties.
  /// </summary>
  public sealed partial class SpatialReferenceBuilder : CoreObjectsBase
  {
    #region Public Interface

    /// <summary>
    /// Creates a new <c>SpatialReferenceBuilder</c> instance based on a factory WKID.
    /// </summary>
    /// <param name="wkid">WKID of the factory.</param>
    public SpatialReferenceBuilder(int wkid)
      : this(wkid, 0, true) { }

    /// <summary>
    /// Creates a new <c>SpatialReferenceBuilder</c> instance from WKT string.
    /// </summary>
    /// <param name="wkt">Well-known Text defining the spatial reference.</param>
    public SpatialReferenceBuilder(string wkt)
      : this(wkt, "", true) { }

    /// <summary>
    /// Creates a new <c>SpatialReferenceBuilder</c> instance based on a factory WKID. Use
    /// this constructor if you want to create a spatial reference with vertical data also.
    /// </summary>
    /// <param name="wkid">Horizontal SR WKID of the factory.</param>
    /// <param name="vcsWkid">Vertical SR WKID of the factory.</param>
    public SpatialReferenceBuilder(int wkid, int vcsWkid)
      : this(wkid, vcsWkid, true) { }

    /// <summary>
    /// Creates a new <c>SpatialReferenceBuilder</c> instance based on a WKT string. Use
    /// this constructor if you want to create a spatial reference with vertical data also.
    /// </summary>
    /// <param name="wkt">Horizontal Well-known Text string.</param>
    /// <param name="vcsWkid">Vertical SR WKID of the factory.</param>
    public SpatialReferenceBuilder(string wkt, int vcsWkid)
      : this(wkt, vcsWkid, true) { }

    /// <summary>
    /// Creates a new <c>SpatialReferenceBuilder</c> instance based on a factory WKID. Use
    /// this constructor if you want to create a spatial reference with vertical data also.
    /// </summary>
    /// <param name="wkid">Horizontal SR WKID of the factory.</param>
    /// <param name="vcsWkt">Vertical Well-known Text string.</param>
    public SpatialReferenceBuilder(int wkid, string vcsWkt)
      : this(wkid, vcsWkt, true) { }

    /// <summary>
    /// Creates a new <c>SpatialReferenceBuilder</c> instance from WKT string. Use
    /// this constructor if you want to create a spatial reference with vertical data also.
    /// </summary>
    /// <param name="wkt">Horizontal Well-known Text string.</param>
    /// <param name="vcsWkt">Vertical Well-known Text string.</param>
    public SpatialReferenceBuilder(string wkt, string vcsWkt)
      : this(wkt, vcsWkt, true) { }

    /// <summary>
    /// Creates a new <c>SpatialReferenceBuilder</c> instance from a given
    /// <c>SpatialReference</c> instance.
    /// <remarks>This effectively creates a mutable copy of the input spatial reference that
    /// can be modified without affecting the original instance.</remarks>
    /// </summary>
    /// <param name="spatialReference">Input spatial reference.</param>
    public SpatialReferenceBuilder(SpatialReference spatialReference)
    {
      ValidateThread();
      // Records the creating thread for this builder; the other constructors never set it.
      _parentThreadID = Interop.GetCurrentThreadId();

      // Null is rejected only after the thread check, so a call from the wrong thread fails on the
      // thread check even when the argument is also null.
      if (spatialReference == null)
      {
        throw new ArgumentNullException();
      }

      IntPtr handle;
      // Only a COMException is translated into a geometry exception; any other failure from the
      // native call passes through unchanged.
      try
      {
        handle = SpatialReferenceIOP.CreateSpatialReferenceHandleFromProps(spatialReference.SpatialReferenceTiny, spatialReference.Wkt, spatialReference.VcsWkt);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
      // The builder takes ownership of the native handle, and only after creation succeeds; if
      // creation throws, nothing is attached and _valid stays false.
      Attach(handle);
      _valid = true;
    }

    /// <summary>
    /// Creates a spatial reference using the given WKID.
    /// </summary>
    /// <param name="wkid">EPSG code</param>
    public static SpatialReference CreateSpatialReference(int wkid)
    {
      // Passing false skips the thread check, so the static factories can run from any thread; the
      // using block disposes the builder once the immutable result has been made.
      using (SpatialReferenceBuilder bld = new SpatialReferenceBuilder(wkid, 0, false))
      {
        return bld.ToSpatialReference();
      }
    }

    /// <summary>
    /// Create a spatial reference using the given horizontal and vertical WKIDs.
    /// </summary>
    /// <param name="wkid">Horizontal SR WKID of the factory.</param>
    /// <param name="vcsWkid">Vertical SR WKID of the factory.</param>
    /// <returns>A spatial reference (horizontal or compound depending on input).</returns>
    public static SpatialReference CreateSpatialReference(int wkid, int vcsWkid)
    {
      using (SpatialReferenceBuilder bld = new SpatialReferenceBuilder(wkid, vcsWkid, false))
      {
        return bld.ToSpatialReference();
      }
    }

    /// <summary>
    /// Creates a spatial reference using the given horizontal <paramref name="wkt"/> string.
    /// </summary>
    /// <param name="wkt"><paramref name="wkt"/> Source input WKT informatoin</param>
    public static SpatialReference CreateSpatialReference(string wkt)
    {
      // An empty vertical WKT asks for a horizontal-only spatial reference, the same as the
      // single-argument public constructor.
      using (SpatialReferenceBuilder bld = new SpatialReferenceBuilder(wkt, "", false))
      {
        return bld.ToSpatialReference();
      }
    }

    /// <summary>
    /// Create a spatial reference using the given horizontal and vertical <paramref name="wkt"/> strings.
    /// </summary>
    /// <param name="wkt">Horizontal SR WKT of the factory.</param>
    /// <param name="vcsWkt">Vertical SR WKT of the factory.</param>
    /// <returns>A spatial reference (horizontal or compound depending on input).</returns>
    public static SpatialReference CreateSpatialReference(string wkt, string vcsWkt)
    {
      using (SpatialReferenceBuilder bld = new SpatialReferenceBuilder(wkt, vcsWkt, false))
      {
        return bld.ToSpatialReference();
      }
    }

    /// <summary>
    /// Create a spatial reference using the given horizontal wkid and vertical <paramref name="vcsWkt"/> strings.
    /// </summary>
    /// <param name="wkid">Horizontal SR WKID of the factory.</param>
    /// <param name="vcsWkt">Vertical SR WKT of the factory.</param>
    /// <returns>A spatial reference (horizontal or compound depending on input).</returns>
    public static SpatialReference CreateSpatialReference(int wkid, string vcsWkt)
    {
      using (SpatialReferenceBuilder bld = new SpatialReferenceBuilder(wkid, vcsWkt, false))
      {
        return bld.ToSpatialReference();
      }
    }

    /// <summary>
    /// Create a spatial reference using the given horizontal <paramref name="wkt"/> and vertical wkid strings.
    /// </summary>
    /// <param name="wkt">Horizontal SR WKT of the factory.</param>
    /// <param name="vcsWkid">Vertical SR WKID of the factory.</param>
    /// <returns>A spatial reference (horizontal or compound depending on input).</returns>
    public static SpatialReference CreateSpatialReference(string wkt, int vcsWkid)
    {
      using (SpatialReferenceBuilder bld = new SpatialReferenceBuilder(wkt, vcsWkid, false))
      {
        return bld.ToSpatialReference();
      }
    }

    /// <summary>
    /// Create a new immutable spatial reference from an existing input.
    /// <remarks>Use the <see cref="ToSpatialReference()"/> method on a builder instance to
    /// create a spatial reference from a modified builder.</remarks>
    /// </summary>
    /// <param name="spatialReference">Source input spatial reference definition</param>
    public static SpatialReference CreateSpatialReference(SpatialReference spatialReference)
    {
      if (spatialReference == null)
        throw new ArgumentNullException();

      // No builder or native handle is made here; the new instance comes straight from the
      // source's stored properties.
      return SpatialReference.Create(spatialReference.SpatialReferenceProps);
    }

    /// <summary>
    /// Creates a spatial reference from the XML string defining a spatial reference information.
    /// </summary>
    /// <param name="xmlString">SR information in xml format</param>
    public static SpatialReference FromXml(string xmlString)
    {
      // An empty string is rejected as well as null, and both raise ArgumentNullException.
      if (string.IsNullOrEmpty(xmlString))
        throw new ArgumentNullException();

      IntPtr nativeHandle;
      try
      {
        nativeHandle = SpatialReferenceIOP.XMLToSpatialReference(xmlString);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
      // The native handle goes straight into the new spatial reference and is not attached to any
      // builder.
      return SpatialReference.Create(nativeHandle);
    }

    /// <summary>
    /// Creates a spatial reference based on the JSON string describing the spatial reference definition.
    /// </summary>
    /// <param name="jsonString">String in JSON format defining a spatial reference</param>
    public static SpatialReference FromJson(string jsonString)
    {
      // As in FromXml, an empty string is treated the same as null.
      if (string.IsNullOrEmpty(jsonString))
        throw new ArgumentNullException();

      IntPtr nativeHandle;
      try
      {
        nativeHandle = SpatialReferenceIOP.JSONToSpatialReference(jsonString);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
      return SpatialReference.Create(nativeHandle);
    }

    /// <summary>
    /// Returns the WGS84 UTM SpatialReference based on the given location bounds (coordinates).
    /// </summary>
    /// <param name="longitude">Longitude in decimal angular degrees</param>
    /// <param name="latitude">Latitude in decimal angular degrees</param>
    /// <returns>SpatialReference representing the WGS84 UTM</returns>
    /// <exception cref="ArgumentException">If longitude or latitude is NaN or outside of their
    /// respective domains.</exception>
    public static SpatialReference CreateWgs84UtmFromLocation(double longitude, double latitude)
    {
      // ComputeUtmZone checks the inputs first, so NaN or out-of-range values throw before any
      // WKID is built.
      int utmZone = ComputeUtmZone(longitude, latitude);
      // Zones are numbered in a contiguous block from zone 1, so the WKID is the zone-1 code plus
      // (zone - 1). For example, zone 33 north gives 32601 + 32 = 32633. Latitude 0 counts as
      // northern.
      int wkid = (latitude >= 0.0 ? esriSRProjCS_WGS1984UTM_1N : esriSRProjCS_WGS1984UTM_1S) + utmZone - 1;
      return CreateSpatialReference(wkid);
    }

    /// <summary>
    /// Gets EPSG well-known ID of the spatial reference.
    /// </summary>
    public int Wkid
    {
      get
      {
        ValidateCall();
        // An invalid builder returns 0 instead of asking the native object.
        if (!_valid)
          return 0;

        string name;
        int wkid;
        try
        {
          int vcsId;
          string vcsWkt;
          // A single native call returns name, WKID and vertical data together; only the WKID is
          // used here.
          SpatialReferenceIOP.GetSpatialReferenceInfo(_handle, out name, out wkid, out vcsId, out vcsWkt);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
        return wkid;
      }
    }

    /// <summary>
    /// Gets the <c>EPSG well-known Text</c> definition of the spatial reference.
    /// </summary>
    public string Wkt
    {
      get
      {
        ValidateCall();
        // An invalid builder returns an empty string, not null.
        if (!_valid)
          return string.Empty;

        string result;
        try
        {
          // The WKT is read from an immutable spatial reference made from the current definition.
          result = ToSpatialReference().Wkt;
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
        return result;
      }
    }

    /// <summary>
    /// Create a new wkt2 string which represents this spatial reference.
    /// </summary>
    /// <param name="wktFormatMode">Stipulates which variant of wkt2 will be generated. Default is <see cref="WktFormatMode.Simple"/>. </param>
    /// <returns>A wkt2 string describing this spatial reference.  Null if there is no spatial reference.</returns>
    /// <remarks>If the wkt was originally created in the wkt format, it will be converted to wkt2.
    /// If the wkt was originally created as a wkt2 string, the requested wktFormatMode will be used to create a new wkt2.</remarks>
    public string GetWkt2(WktFormatMode wktFormatMode)
    {
      ValidateCall();
      // Returns empty, not null, when the builder is invalid, despite what the returns tag says.
      if (!_valid)
        return string.Empty;

      try
      {
        // The format mode is passed across as its underlying integer, so the enum values must
        // match the ones the native side expects.
        return SpatialReferenceIOP.GetSpatialReferenceWkt2FromHandle(_handle, (int)wktFormatMode);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    /// <summary>
    /// Gets the descriptive name of the spatial reference.
    /// </summary>
    public string Name
    {
      get
      {
        ValidateCall();
        // Unlike Wkid and Wkt, this getter has no _valid guard and always calls into the native
        // object.
        string result;
        try
        {
          string vcsWkt;
          int vcsWkid, wkid;
          SpatialReferenceIOP.GetSpatialReferenceInfo(_handle, out result, out wkid, out vcsWkid, out vcsWkt);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
        return result;
      }
    }

    /// <summary>
    /// Gets / sets the EPSG well-known ID of the vertical component of a compound spatial reference.
    /// </summary>
    /// <exception cref="SpatialReferenceImmutableException">Attempting to set the <c>VcsWkid</c> when a vertical
    /// component already exists on the underlying spatial reference.</exception>
    public int VcsWkid
    {
      get
      {
        ValidateCall();
        string name;
        int wkid, elevationWkid;
        try
        {
          string vcsWkt;
          SpatialReferenceIOP.GetSpatialReferenceInfo(_handle, out name, out wkid, out elevationWkid, out vcsWkt);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
        return elevationWkid;
      }
      set
      {
        ValidateCall();
        try
        {
          string name;
          int wkid, elevationWkid;
          string vcsWkt;
          SpatialReferenceIOP.GetSpatialReferenceInfo(_handle, out name, out wkid, out elevationWkid, out vcsWkt);
          // A vertical part set by WKID or by non-empty WKT counts as already present; in either
          // case it cannot be replaced, only added once.
          if (elevationWkid > 0 || (vcsWkt != null && vcsWkt.Length > 0))
          {
            // Thrown inside the try block, but only COMException is caught, so this exception
            // reaches the caller unchanged.
            throw new SpatialReferenceImmutableException();
          }
          SpatialReferenceIOP.SetSpatialReferenceVID(_handle, value);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
      }
    }

    /// <summary>
    /// Gets / sets The vertical component of a compound spatial reference as a Well-known Text WKT string.
    /// </summary>
    /// <exception cref="SpatialReferenceImmutableException">Attempting to set the <c>VcsWkt</c> when a vertical
    /// component already exists on the underlying spatial reference.</exception>
    public string VcsWkt
    {
      get
      {
        ValidateCall();
        string elevationSr;
        string name;
        int wkid, elevationWkid;
        try
        {
          SpatialReferenceIOP.GetSpatialReferenceInfo(_handle, out name, out wkid, out elevationWkid, out elevationSr);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
        return elevationSr;
      }
      set
      {
        ValidateCall();
        try
        {
          string name;
          int wkid, elevationWkid;
          string vcsWkt;
          SpatialReferenceIOP.GetSpatialReferenceInfo(_handle, out name, out wkid, out elevationWkid, out vcsWkt);
          // Same rule as for VcsWkid: a vertical part that already exists by ID or by text blocks
          // any new one.
          if (elevationWkid > 0 || (vcsWkt != null && vcsWkt.Length > 0))
          {
            throw new SpatialReferenceImmutableException();
          }
          SpatialReferenceIOP.SetSpatialReferenceVCSByWkt(_handle, value);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
      }
    }

    /// <summary>
    /// Gets / sets the XYResolution on this SpatialReference.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The XY Resolution determines the minimum spacing between distinct xy locations for this
    /// spatial reference/geodatabase. I.e. the square root of 2 divided by the resolution gives the
    /// tolerance used to determine whether two points are the same.
    /// </para><para>
    /// The resolution is stored internally in the 
    /// units intrinsic to the spatial reference, so for example, if you set the resolution in
    /// meters, the SpatialReference will convert this value into whatever units the
    /// SpatialReference is already in (feet, decimal degrees, etc.), keeping all internal linear
    /// calculations in order.  Conversely, if you set the resolution to say a value of 0.001,
    /// this value is taken to be in feet, meters, etc., depending upon the units in the spatial
    /// reference.
    /// </para>
    /// <para>
    /// If this value is a negative number, a default is selected based upon the units of the
    /// spatial reference. Feet -> 1.0e-4m, Meters ~ 1.0e-6m, Decimal Degrees ~ 1.0e-9m. A
    /// negative value is returned if no default is available.
    /// </para>
    /// </remarks>
    /// <seealso cref="XYTolerance"/>
    /// <seealso cref="SetDefaultXYResolution"/>
    /// <exception cref="ElevationSRImmutableException">This is thrown if the underlying spatial reference was
    /// previously immutable.</exception>
    /// <seealso cref="SpatialReferenceBuilder(Geometry.SpatialReference)"/>
    public double XYResolution
    {
      get
      {
        ValidateCall();
        double result = 0.0;
        try
        {
          result = SpatialReferenceIOP.GetXYResolution(_handle);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
        return result;
      }
      set
      {
        ValidateCall();
        // Any negative value is handled as a request for the unit-based default and is never sent
        // to the native side as given.
        if (value < 0.0)
        {
          SetDefaultXYResolution();
        }
        else
        {
          double resolution = value;
          try
          {
            SpatialReferenceIOP.SetXYResolution(_handle, resolution);
          }
          catch (COMException ex)
          {
            throw GeometryExceptionTranslator.TranslateException(ex);
          }
        }
      }
    }

    /// <summary>
    /// Calling this method will assign an appropriate xy resolution to the underlying SpatialReference.
    /// </summary>
    /// <exception cref="ElevationSRImmutableException">This is thrown if the underlying spatial reference was
    /// previously immutable.</exception>
    /// <seealso cref="SpatialReferenceBuilder(ArcGIS.Core.Geometry.SpatialReference)"/>
    public void SetDefaultXYResolution()
    {
      ValidateCall();
      try
      {
        // -1 is the value that tells the native side to choose the default resolution.
        SpatialReferenceIOP.SetXYResolution(_handle, -1);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    /// <summary>
    /// Gets / sets the XYTolerance on this SpatialReference.
    /// </summary>
    /// <remarks>
    /// <para>
    /// For each spatial reference definition, there is a default XYTolerance that determines, in
    /// part, the extent of volatility for certain topological operations, among other things.
    /// For updating, this takes the form of a square root of 2 divided by the xy resolution.
    /// </para>
    /// <para>
    /// This value is kept in map units, so if you need to convert tolerance units, just append
    /// the new units to the end of your Spatial Reference wkt.
    /// </para>
    /// <para>
    /// Note that raising the XYTolerance can invalidate features in a geodatabase.  E.g. if two
    /// nodes become closer than the XYTolerance, then they would no longer be considered valid.
    /// They would also not be connected and all snapping operations would fail to differentiate
    /// them.
    /// </para>
    /// <para>
    /// If this value is a negative number, a default is selected based upon the units of the
    /// spatial reference. Feet -> 1.0e-3ft, Meters ~ 1.0e-3m, Decimal Degrees ~ 1.0e-8ƒ.
    /// </para>
    /// </remarks>
    /// <seealso cref="XYResolution"/>
    /// <seealso cref="SetDefaultXYTolerance"/>
    /// <seealso cref="SpatialReferenceBuilder(ArcGIS.Core.Geometry.SpatialReference)"/>
    /// <exception cref="ElevationSRImmutableException">This is thrown if the underlying spatial reference was
    /// previously immutable.</exception>
    public double XYTolerance
    {
      get
      {
        ValidateCall();
        double result = 0.0;
        try
        {
          result = SpatialReferenceIOP.GetXYTolerance(_handle);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
        return result;
      }
      set
      {
        ValidateCall();
        // As with XYResolution, a negative value selects the default instead of being stored.
        if (value < 0.0)
        {
          SetDefaultXYTolerance();
        }
        else
        {
          double xyTolerance = value;
          try
          {
            SpatialReferenceIOP.SetXYTolerance(_handle, xyTolerance);
          }
          catch (COMException ex)
          {
            throw GeometryExceptionTranslator.TranslateException(ex);
          }
        }
      }
    }

    /// <summary>
    /// Calling this method will assign an appropriate xy tolerance to the underlying SpatialReference.
    /// </summary>
    /// <exception cref="ElevationSRImmutableException">This is thrown if the underlying spatial reference was
    /// previously immutable.</exception>
    /// <seealso cref="SpatialReferenceBuilder(ArcGIS.Core.Geometry.SpatialReference)"/>
    public void SetDefaultXYTolerance()
    {
      ValidateCall();
      try
      {
        // -1 asks the native side for its default XY tolerance.
        SpatialReferenceIOP.SetXYTolerance(_handle, -1);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    /// <summary>
    /// Gets / sets the Z-Tolerance on this SpatialReference.
    /// </summary>
    /// <remarks>
    /// <para>
    /// For each spatial reference definition, there is a default ZTolerance that determines, in
    /// part, the extent of volatility for certain topological operations, among other things.
    /// </para>
    /// <para>
    /// This value is kept in units consistent with Z for this spatial reference.
    /// </para>
    /// </remarks>
    /// <seealso cref="SetDefaultZTolerance"/>
    /// <seealso cref="SpatialReferenceBuilder(ArcGIS.Core.Geometry.SpatialReference)"/>
    /// <exception cref="ElevationSRImmutableException">This is thrown if the underlying spatial reference was
    /// previously immutable.</exception>
    public double ZTolerance
    {
      get
      {
        ValidateCall();
        double result = 0.0;
        try
        {
          result = SpatialReferenceIOP.GetZTolerance(_handle);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
        return result;
      }
      set
      {
        ValidateCall();
        // A negative Z tolerance selects the default instead of being stored.
        if (value < 0.0)
        {
          SetDefaultZTolerance();
        }
        else
        {
          double zTolerance = value;
          try
          {
            SpatialReferenceIOP.SetZTolerance(_handle, zTolerance);
          }
          catch (COMException ex)
          {
            throw GeometryExceptionTranslator.TranslateException(ex);
          }
        }
      }
    }

    /// <summary>
    /// Calling this method will assign an appropriate z tolerance to the underlying SpatialReference.
    /// </summary>
    /// <exception cref="ElevationSRImmutableException">This is thrown if the underlying spatial reference was
    /// previously immutable.</exception>
    /// <seealso cref="SpatialReferenceBuilder(ArcGIS.Core.Geometry.SpatialReference)"/>
    public void SetDefaultZTolerance()
    {
      ValidateCall();
      try
      {
        // -1 asks the native side for its default Z tolerance.
        SpatialReferenceIOP.SetZTolerance(_handle, -1);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    /// <summary>
    /// Gets / sets the MTolerance on this SpatialReference.
    /// </summary>
    /// <remarks>
    /// <para>
    /// For each spatial reference definition, there is a default MTolerance that determines, in
    /// part, the extent of volatility for certain topological operations, among other things.
    /// </para>
    /// <para>
    /// If this value is a negative number (&lt; 0), a default is selected for this particular
    /// spatial reference.
    /// </para>
    /// </remarks>
    /// <seealso cref="SetDefaultMTolerance"/>
    /// <seealso cref="SpatialReferenceBuilder(ArcGIS.Core.Geometry.SpatialReference)"/>
    /// <exception cref="ElevationSRImmutableException">This is thrown if the underlying spatial reference was
    /// previously immutable.</exception>
    public double MTolerance
    {
      get
      {
        ValidateCall();
        double result = 0.0;
        try
        {
          result = SpatialReferenceIOP.GetMTolerance(_handle);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
        return result;
      }
      set
      {
        ValidateCall();
        // A negative M tolerance selects the default instead of being stored.
        if (value < 0.0)
        {
          SetDefaultMTolerance();
        }
        else
        {
          double mTolerance = value;
          try
          {
            SpatialReferenceIOP.SetMTolerance(_handle, mTolerance);
          }
          catch (COMException ex)
          {
            throw GeometryExceptionTranslator.TranslateException(ex);
          }
        }
      }
    }

    /// <summary>
    /// Calling this method will assign an appropriate m tolerance to the underlying SpatialReference.
    /// </summary>
    /// <exception cref="ElevationSRImmutableException">This is thrown if the underlying spatial reference was
    /// previously immutable.</exception>
    /// <seealso cref="SpatialReferenceBuilder(ArcGIS.Core.Geometry.SpatialReference)"/>
    public void SetDefaultMTolerance()
    {
      ValidateCall();
      try
      {
        // -1 asks the native side for its default M tolerance.
        SpatialReferenceIOP.SetMTolerance(_handle, -1);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    /// <summary>
    /// Gets / sets the units per unit for this Spatial Reference.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Any spatial reference has the concept of an underlying unit such as Feet, Meters or one
    /// of any number of spheroidal systems used for units for such reference systems as UTM,
    /// WGS84.  For many calculations, the need arises to test coordinate systems for their scale
    /// factors and other such calculations.  This function gives access to the underlying
    /// scale factors for the SpatialReference.
    /// </para>
    /// <para>
    /// Factory spatial references have explicit scales which may not be whole number factors,
    /// so care should be taken to support setting this to custom values.
    /// </para>
    /// </remarks>
    /// <exception cref="ElevationSRImmutableException">This is thrown if the underlying spatial reference was
    /// previously immutable.</exception>
    /// <seealso cref="SpatialReferenceBuilder(ArcGIS.Core.Geometry.SpatialReference)"/>
    /// <exception cref="ArgumentException">If the value being set is less than 1.</exception>
    public double XYScale
    {
      get
      {
        ValidateCall();
        double scale = 0.0;
        try
        {
          double x;
          double y;
          // Scale is the third value from the shared false-origin call that FalseX and FalseY also
          // use.
          SpatialReferenceIOP.GetFalseOriginAndUnits(_handle, out x, out y, out scale);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
        return scale;
      }
      set
      {
        ValidateCall();
        double unitsToMeters = value;
        // Any value below 1 is rejected before the native call, so fractional scales such as 0.5
        // never reach it. NaN passes this check, because comparisons with NaN are false.
        if (value < 1)
        {
          throw new ArgumentException(GeometryResources.InvalidXYScale);
        }

        try
        {
          SpatialReferenceIOP.SetXYScale(_handle, unitsToMeters);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
      }
    }

    /// <summary>
    /// Gets / sets the units per unit for this Spatial Reference.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Any spatial reference has the concept of an underlying unit such as Feet, Meters or one
    /// of any number of spheroidal systems used for units for such reference systems as UTM,
    /// WGS84.  For many calculations, the need arises to test coordinate systems for their scale
    /// factors and other such calculations.  This function gives access to the underlying
    /// scale factors for the SpatialReference.
    /// </para>
    /// <para>
    /// Factory spatial references have explicit scales which may not be whole number factors,
    /// so care should be taken to support setting this to custom values.
    /// </para>
    /// </remarks>
    /// <exception cref="ElevationSRImmutableException">This is thrown if the underlying spatial reference was
    /// previously immutable.</exception>
    /// <seealso cref="SpatialReferenceBuilder(ArcGIS.Core.Geometry.SpatialReference)"/>
    /// <exception cref="ArgumentException">If the value being set is less than 1.</exception>
    public double ZScale
    {
      get
      {
        ValidateCall();
        double scale = 0.0;
        try
        {
          double zFalseOrigin;
          SpatialReferenceIOP.GetZFalseOriginAndUnits(_handle, out zFalseOrigin, out scale);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }

        return scale;
      }
      set
      {
        ValidateCall();
        double unitsToMeters = value;
        // Same lower bound of 1 as XYScale.
        if (value < 1)
        {
          throw new ArgumentException(GeometryResources.InvalidZScale);
        }

        try
        {
          SpatialReferenceIOP.SetZScale(_handle, unitsToMeters);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
      }
    }

    /// <summary>
    /// Gets / sets the units per unit for this Spatial Reference.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Any spatial reference has the concept of an underlying unit such as Feet, Meters or one
    /// of any number of spheroidal systems used for units for such reference systems as UTM,
    /// WGS84.  For many calculations, the need arises to test coordinate systems for their scale
    /// factors and other such calculations.  This function gives access to the underlying
    /// scale factors for the SpatialReference.
    /// </para>
    /// <para>
    /// Factory spatial references have explicit scales which may not be whole number factors,
    /// so care should be taken to support setting this to custom values.
    /// </para>
    /// </remarks>
    /// <exception cref="ElevationSRImmutableException">This is thrown if the underlying spatial reference was
    /// previously immutable.</exception>
    /// <seealso cref="SpatialReferenceBuilder(ArcGIS.Core.Geometry.SpatialReference)"/>
    /// <exception cref="ArgumentException">If the value being set is less than 1.</exception>
    public double MScale
    {
      get
      {
        ValidateCall();
        double scale = 0.0;
        try
        {
          double zFalseOrigin;
          SpatialReferenceIOP.GetMFalseOriginAndUnits(_handle, out zFalseOrigin, out scale);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }

        return scale;
      }
      set
      {
        ValidateCall();
        double unitsToMeters = value;
        // Same lower bound of 1 as XYScale.
        if (value < 1)
        {
          throw new ArgumentException(GeometryResources.InvalidMScale);
        }

        try
        {
          SpatialReferenceIOP.SetMScale(_handle, unitsToMeters);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
      }
    }

    /// <summary>
    /// Gets / sets the origin offset in the horizontal direction for this Spatial Reference.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Any spatial reference has the concept of an underlying origin. For coordinate systems
    /// where large x coordinates may overflow, this property and the <c>FalseY</c> property
    /// give access to manually set and read the x and y offset from the origin of a spatial
    /// reference.
    /// </para>
    /// <para>
    /// Factory spatial references have defaults which may not be 0 positions. Thus it is advised
    /// that you query an existing spatial reference to get its origins, rather than assuming
    /// 0.0 for the coordinates.
    /// </para>
    /// </remarks>
    /// <seealso cref="SpatialReferenceBuilder(ArcGIS.Core.Geometry.SpatialReference)"/>
    /// <exception cref="ElevationSRImmutableException">This is thrown if the underlying spatial reference was
    /// previously immutable.</exception>
    public double FalseX
    {
      get
      {
        ValidateCall();
        double falseX = 0.0;
        try
        {
          double falseY;
          double xyscale;
          SpatialReferenceIOP.GetFalseOriginAndUnits(_handle, out falseX, out falseY, out xyscale);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }

        return falseX;
      }
      set
      {
        ValidateCall();
        double falseX = value;
        try
        {
          // NaN for Y is passed so that only X is set by this call.
          SpatialReferenceIOP.SetFalseXY(_handle, falseX, double.NaN);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
      }
    }

    /// <summary>
    /// Gets / sets the origin offset in the horizontal direction for this Spatial Reference.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Any spatial reference has the concept of an underlying origin. For coordinate systems
    /// where large y coordinates may overflow, this property and the <c>FalseX</c> property
    /// give access to manually set and read the x and y offset from the origin of a spatial
    /// reference.
    /// </para>
    /// <para>
    /// Factory spatial references have defaults which may not be 0 positions. Thus it is advised
    /// that you query an existing spatial reference to get its origins, rather than assuming
    /// 0.0 for the coordinates.
    /// </para>
    /// </remarks>
    /// <seealso cref="SpatialReferenceBuilder(ArcGIS.Core.Geometry.SpatialReference)"/>
    /// <exception cref="ElevationSRImmutableException">This is thrown if the underlying spatial reference was
    /// previously immutable.</exception>
    public double FalseY
    {
      get
      {
        ValidateCall();
        double falseY = 0.0;
        try
        {
          double falseX;
          double xyscale;
          SpatialReferenceIOP.GetFalseOriginAndUnits(_handle, out falseX, out falseY, out xyscale);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
        return falseY;
      }
      set
      {
        ValidateCall();
        double falseY = value;
        try
        {
          // NaN for X is passed so that only Y is set; FalseX relies on the same convention.
          SpatialReferenceIOP.SetFalseXY(_handle, double.NaN, falseY);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
      }
    }

    /// <summary>
    /// Gets / sets the origin offset in the vertical direction for this Spatial Reference.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Any spatial reference has the concept of an underlying origin. For coordinate systems
    /// where large z coordinates may overflow, this property gives access to manually set and
    /// read the z offset from the origin of a spatial reference.
    /// </para>
    /// <para>
    /// Factory spatial references have defaults which may not be 0 positions. Thus it is advised
    /// that you query an existing spatial reference to get its origins, rather than assuming
    /// 0.0 for the coordinates.
    /// </para>
    /// </remarks>
    /// <seealso cref="SpatialReferenceBuilder(ArcGIS.Core.Geometry.SpatialReference)"/>
    /// <exception cref="ElevationSRImmutableException">This is thrown if the underlying spatial reference was
    /// previously immutable.</exception>
    public double FalseZ
    {
      get
      {
        ValidateCall();
        double falseZ = 0.0;
        try
        {
          double scale;
          SpatialReferenceIOP.GetZFalseOriginAndUnits(_handle, out falseZ, out scale);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
        return falseZ;
      }
      set
      {
        ValidateCall();
        double falseZ = value;
        try
        {
          SpatialReferenceIOP.SetFalseZ(_handle, falseZ);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
      }
    }

    /// <summary>
    /// Gets / sets the origin offset of the m values for this Spatial Reference.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Any spatial reference has the concept of an underlying origin. For m values that may
    /// overflow, this property gives access to manually set and read the m offset from the
    /// origin of a spatial reference.
    /// </para>
    /// <para>
    /// Factory spatial references have defaults which may not be 0 positions. Thus it is advised
    /// that you query an existing spatial reference to get its origins, rather than assuming
    /// 0.0 for the coordinates.
    /// </para>
    /// </remarks>
    /// <seealso cref="SpatialReferenceBuilder(ArcGIS.Core.Geometry.SpatialReference)"/>
    /// <exception cref="ElevationSRImmutableException">This is thrown if the underlying spatial reference was
    /// previously immutable.</exception>
    public double FalseM
    {
      get
      {
        ValidateCall();
        double falseM = 0.0;
        try
        {
          double scale;
          SpatialReferenceIOP.GetMFalseOriginAndUnits(_handle, out falseM, out scale);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }

        return falseM;
      }
      set
      {
        ValidateCall();
        double falseM = value;
        try
        {
          SpatialReferenceIOP.SetFalseM(_handle, falseM);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
      }
    }

    /// <summary>
    /// Returns the direction for the spatial reference.
    /// </summary>
    public PositiveDirection PositiveDirection
    {
      get
      {
        ValidateCall();

        int ip;
        try
        {
          ip = SpatialReferenceIOP.GetPositiveDirection(_handle);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }

        // Cast directly with no range check, so a native value outside the enum still gives an
        // enum value.
        return (PositiveDirection)ip;
      }
    }

    /// <summary>
    /// Gets the vertical shift associated with this spatial reference.
    /// </summary>
    public double VerticalShift
    {
      get
      {
        ValidateCall();
        double vshift = 0.0;

        try
        {
          vshift = SpatialReferenceIOP.GetVerticalShift(_handle);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }

        return vshift;
      }
    }

    /// <summary>
    /// Gets the units of this spatial reference.
    /// <remarks>
    /// The type of unit depends upon whether this is a spheroidal or planar coordinate system.
    /// Only XY units are supported, use the <c>ZUnit</c> to query or set the vertical unit.
    /// </remarks>
    /// </summary>
    public Unit Unit
    {
      get
      {
        ValidateCall();
        UnitProperties props = new UnitProperties();
        // Preset to None so that a failed or empty native fill produces a null result.
        props._unitType = UnitType.None;
        try
        {
          SpatialReferenceIOP.GetSpatialReferenceXYUnit(_handle, out props, out props._name, out props._wkt);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }

        Unit retVal = null;
        // None gives null; any type other than Linear is treated as angular.
        if (props._unitType != UnitType.None)
        {
          if (props._unitType == UnitType.Linear)
          {
            retVal = new LinearUnit(props);
          }
          else
          {
            retVal = new AngularUnit(props);
          }
        }
        return retVal;
      }
      set
      {
        // The argument checks run before ValidateCall, and IsGeographic and IsProjected each
        // validate the call on their own.
        if (value == null)
        {
          throw new ArgumentNullException();
        }

        // A geographic reference must take an angular unit and a projected one a linear unit;
        // other kinds of reference accept either.
        if (IsGeographic && value.UnitType != UnitType.Angular)
        {
          throw new ArgumentException(GeometryResources.GCSMustHaveAngularUnit);
        }

        if (IsProjected && value.UnitType != UnitType.Linear)
        {
          throw new ArgumentException(GeometryResources.PCSMustHaveLinearUnit);
        }

        ValidateCall();
        try
        {
          SpatialReferenceIOP.SetSpatialReferenceXYUnit(_handle, value.FactoryCode, value.Wkt, (value.UnitType == UnitType.Angular));
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
      }
    }

    /// <summary>
    /// Gets /sets the vertical unit of a spheroidal 3d system, such as WGS84.
    /// <remarks>
    /// <para>
    /// This method only works if the vertical coordinate system is a spheroidal coordinate
    /// system. It can only be used in conjunction with geographic, and geocentric coordinate
    /// systems.
    /// </para>
    /// </remarks>
    /// </summary>
    public Unit ZUnit
    {
      get
      {
        ValidateCall();
        UnitProperties props = new UnitProperties();
        props._unitType = UnitType.None;
        try
        {
          SpatialReferenceIOP.GetSpatialReferenceZUnit(_handle, out props, out props._name, out props._wkt);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }

        // The Z unit is always wrapped as linear; None gives null.
        return (props._unitType == UnitType.None)
          ? null
          : new LinearUnit(props);
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException();
        }

        if (value.UnitType != UnitType.Linear)
        {
          throw new ArgumentException(GeometryResources.UnitIsNotLinear);
        }

        // Unknown coordinate systems are rejected even when the unit is valid.
        if (IsUnknown)
        {
          throw new NotImplementedException(GeometryResources.UCSNotSupported);
        }

        ValidateCall();
        try
        {
          SpatialReferenceIOP.SetSpatialReferenceZUnit(_handle, value.FactoryCode, value.Wkt);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
      }
    }

    /// <summary>
    /// Gets / sets  the domain envelope of this Spatial Reference object.
    /// </summary>
    /// <remarks>
    /// When you are setting the domain, the rectangle set must contain at least two different
    /// points, one in each corner.
    /// </remarks>
    /// <seealso cref="SpatialReferenceBuilder(ArcGIS.Core.Geometry.SpatialReference)"/>
    /// <exception cref="ElevationSRImmutableException">This is thrown if the underlying spatial reference was
    /// previously immutable.</exception>
    /// <exception cref="ArgumentNullException">If the value being set is null.</exception>
    public Envelope Domain
    {
      get
      {
        ValidateCall();
        IntPtr handle;
        try
        {
          handle = SpatialReferenceIOP.GetSpatialReferenceDomainFromHandle(_handle);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
        // The envelope takes the returned native handle with a null spatial reference.
        return new Envelope(handle, null);
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException();
        }

        ValidateCall();
        try
        {
          // Only the min and max corners are sent to the native side; the envelope's own spatial
          // reference is ignored.
          SpatialReferenceIOP.SetSpatialReferenceDomain(_handle, value.MinCoordinate, value.MaxCoordinate);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
      }
    }

    /// <summary>
    /// Gets whether or not this is a projected spatial reference. A Projected coordinate system
    /// defines a means of translating a spheroidal space into a planar coordinate system where
    /// every coordinate maps into two dimensions x and y.  Planar coordinate systems
    /// can encode a portion or the whole spheroidal space.
    /// </summary>
    public bool IsProjected
    {
      get
      {
        ValidateCall();

        try
        {
          return SpatialReferenceIOP.IsProjectedCoordinateSystem(_handle);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
      }
    }

    /// <summary>
    /// Gets whether or not this is a geographic spatial reference. A geographic spatial
    /// reference is a spheroidal coordinate system based around a map projection.
    /// </summary>
    public bool IsGeographic
    {
      get
      {
        ValidateCall();

        try
        {
          return SpatialReferenceIOP.IsGeographicCoordinateSystem(_handle);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
      }
    }

    /// <summary>
    /// Returns if the spatial reference is an image space or not.
    /// </summary>
    public bool IsImage
    {
      get
      {
        ValidateCall();

        try
        {
          return SpatialReferenceIOP.IsImageCoordinateSystem(_handle);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
      }
    }

    /// <summary>
    /// Gets whether or not this is an unknown spatial reference. An unknown spatial
    /// reference defines an unknown domain. The x, y coordinates associated with this
    /// object make no particular sense, and cannot be coerced into any real world context.
    /// </summary>
    public bool IsUnknown
    {
      get
      {
        ValidateCall();
        try
        {
          return SpatialReferenceIOP.IsUnknownCoordinateSystem(_handle);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
      }
    }

    /// <summary>
    /// Gets whether or not this Spatial Reference can be bounded in its underlying projection
    /// system or not.
    /// </summary>
    public bool IsPannable
    {
      get
      {
        ValidateCall();

        try
        {
          return SpatialReferenceIOP.IsPannable(_handle);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
      }
    }

    /// <summary>
    /// Gets the geographic spatial reference for this spatial reference.
    /// </summary>
    public SpatialReference BaseGeographic
    {
      get
      {
        ValidateCall();
        // For a geographic reference, the result is built from this builder's own handle rather
        // than asking the native side for a base.
        if (IsGeographic)
        {
          return ToSpatialReference();
        }

        IntPtr handle;
        try
        {
          handle = SpatialReferenceIOP.GetBaseSpatialReference(_handle);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
        return SpatialReference.Create(handle);
      }
    }

    /// <summary>
    /// Converts this <c>SpatialReferenceBuilder</c> to a <c>SpatialReference</c> instance.
    /// </summary>
    public SpatialReference ToSpatialReference()
    {
      ValidateCall();
      // Every call makes a new SpatialReference from the current handle, so later edits to the
      // builder go through the native object.
      return SpatialReference.Create(_handle);
    }

    /// <summary>
    /// Make a copy of the current builder and return it.
    /// </summary>
    public SpatialReferenceBuilder Clone()
    {
      ValidateCall();
      IntPtr handle;
      try
      {
        // The clone is a separate native object, so edits to the copy leave this builder
        // unchanged.
        handle = Unknown.CloneWithIID(_handle, IID_ISpatialReference);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }

      // The internal handle constructor does no thread check and records no parent thread.
      return new SpatialReferenceBuilder(handle);
    }
    #endregion Public Interface

    #region Private implementation

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return clsid;
    }

    /// <summary>
    /// Builder constructor.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal SpatialReferenceBuilder(IntPtr handle)
    {
      // Used for handles that already exist, such as clones; no thread check is made.
      Attach(handle);
      _valid = true;
    }

    /// <summary>
    /// Gets the spatial reference from a stream.
    /// </summary>
    internal static SpatialReference LoadFromStream(System.Runtime.InteropServices.ComTypes.IStream stream)
    {
      if (stream == null)
        throw new ArgumentNullException();

      IntPtr handle;
      try
      {
        handle = SpatialReferenceIOP.LoadSpatialReferenceFromStream(stream);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
      // A zero handle means the stream held no spatial reference; that case returns null instead
      // of throwing.
      if (handle == IntPtr.Zero)
        return null;

      return SpatialReference.Create(handle);
    }

    private SpatialReferenceBuilder(int wkid, int verticalWkid, bool validateThread)
    {
      // Public constructors pass true; the static Create methods pass false.
      if (validateThread)
      {
        ValidateThread();
      }

      IntPtr handle;
      try
      {
        // A vertical WKID of 0 means no vertical part.
        handle = SpatialReferenceIOP.CreateSpatialReferenceFromID(wkid, verticalWkid);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
      Attach(handle);
      _valid = true;
    }

    private SpatialReferenceBuilder(string wkt, string verticalWkt, bool validateThread)
    {
      if (validateThread)
      {
        ValidateThread();
      }

      IntPtr handle;
      try
      {
        handle = SpatialReferenceIOP.CreateSpatialReferenceFromString(wkt, verticalWkt);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
      Attach(handle);
      _valid = true;
    }

    private SpatialReferenceBuilder(int wkid, string verticalWkt, bool validateThread)
    {
      if (validateThread)
      {
        ValidateThread();
      }

      IntPtr handle;
      try
      {
        handle = SpatialReferenceIOP.CreateSpatialReferenceFromIDAndString(wkid, verticalWkt);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
      Attach(handle);
      _valid = true;
    }

    private SpatialReferenceBuilder(string wkt, int verticalWkid, bool validateThread)
    {
      if (validateThread)
      {
        ValidateThread();
      }

      IntPtr handle;
      try
      {
        handle = SpatialReferenceIOP.CreateSpatialReferenceFromStringAndID(wkt, verticalWkid);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }

      Attach(handle);
      _valid = true;
    }

    private static int ComputeUtmZone(double longitude, double latitude)
    {
      if (double.IsNaN(longitude) || double.IsNaN(latitude))
        throw new ArgumentException(GeometryResources.DoubleArgumentIsNaN);

      if (Math.Abs(longitude) > 180.0d || Math.Abs(latitude) > 90.0d)
        throw new ArgumentException(GeometryResources.InvalidLongitudeOrLatitude);

      // UTM zones are 6 degrees wide, starting at 180 W. For example, longitude 10 gives floor(190
      // / 6) + 1 = 32.
      int zone = (int)Math.Floor((longitude + 180.0d) / 6.0d) + 1;
      // Longitude exactly 180 gives floor(360 / 6) + 1 = 61, which is clamped to the last zone,
      // 60.
      if (zone > 60)
        zone = 60;
      // Zone 32 is widened over latitudes 56 to 64 and longitudes 3 to 12, so points that the
      // 6-degree rule puts in zone 31 move into 32.
      if ((latitude >= 56.0d && latitude < 64.0d) && (longitude >= 3.0d && longitude < 12.0d))
        zone = 32;
      // Between latitudes 72 and 84, zones 31 to 37 are replaced by wider zones with odd numbers
      // only, so zones 32, 34 and 36 never occur there.
      if ((latitude >= 72.0d && latitude < 84.0d))
      {
        if (longitude >= 0.0d && longitude < 9.0d)
          zone = 31;
        else if (longitude >= 9.0d && longitude < 21.0d)
          zone = 33;
        else if (longitude >= 21.0d && longitude < 33.0d)
          zone = 35;
        else if (longitude >= 33.0d && longitude < 42.0d)
          zone = 37;
      }
      return zone;
    }
        #region Private Fields

    /// <summary>
    /// The same GUID is used as the CLSID below.
    /// </summary>
    internal static Guid IID_ISpatialReference = new Guid("4434D680-F4DA-11d1-BCA6-0000F875BCCE");
    #endregion Private Fields

    #region Constants

    // WKID of the WGS84 UTM Northern hemisphere reference frame.
    private const int esriSRProjCS_WGS1984UTM_1N = 32601;

    // The first WGS84 UTM Southern hemisphere reference frame.
    private const int esriSRProjCS_WGS1984UTM_1S = 32701;

    private bool _valid;
    private static Guid clsid = new Guid("4434D680-F4DA-11d1-BCA6-0000F875BCCE");
    #endregion Constants

    #endregion Private implementation
  }
}

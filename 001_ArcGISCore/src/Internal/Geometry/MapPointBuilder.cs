using System;
using System.Runtime.InteropServices;
using CIMGeometry = ArcGIS.Core.Internal.CIM.Geometry;
using ComponentModel = System.ComponentModel;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Internal.Geometry
{  
  /// <summary>
  /// Ensures the creation of a valid MapPoint object. Also, several methods are provided to convert 
  /// MapPoints between geographic formats. Because a MapPoint object's serialization to and from a 
  /// json format is supported, toJson and fromJson methods provide a convenient way to serialize and 
  /// perform inter-process communication with server processes when REST is the communication mechanism.
  /// These methods return and work with pointers to the actual MapPoint objects that are being serialized 
  /// and deserialized.
  /// </summary>
  public sealed class MapPointBuilder : GeometryBuilder<MapPoint>
  {
    /// <summary>
    /// Defaults used when a constructor omits a value or SetValues runs on an empty point. For
    /// example, SetValues(1, 2) on an empty point writes (1, 2, 0, NaN, 0).
    /// </summary>
    private const int defaultIDValue = 0;
    private const double defaultMValue = Double.NaN; 
    private const double defaultZValue = 0.0;

    [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Parse("00A5CB41-52DA-11d0-A8F2-00608C85EDE5");
    }

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the MapPointBuilder class. 
    /// </summary>
    /// <param name="spatialReference">An optional SpatialReference object to be assigned to the MapPoint 
    /// when the constructor is executed. If null, the MapPoint will be in an undefined coordinate system.</param>
    public MapPointBuilder(SpatialReference spatialReference = null)
    {
      // Creates the handle. The reference is assigned only when given, so null leaves the point
      // without one.
      Construct();

      if (spatialReference != null)
      {
        SpatialReference = spatialReference;
      }
    }

    /// <summary>
    /// Initializes a new instance of the MapPointBuilder class . 
    /// </summary>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    /// <param name="spatialReference">An optional SpatialReference object to be assigned to the MapPoint 
    /// when the constructor is executed. If null, the MapPoint will be in an undefined coordinate system.</param>
    public MapPointBuilder(double x, double y, SpatialReference spatialReference = null)
    {
      // Z, M and ID defaults are still written, but all three awareness flags are false. The last
      // argument turns on thread validation.
      Init(x, y, defaultZValue, defaultMValue, defaultIDValue, spatialReference, false, false, false, true);
    }

    /// <summary>
    /// Initializes a new instance of the MapPointBuilder class . 
    /// </summary>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    /// <param name="z">The z coordinate.</param>
    /// <param name="spatialReference">An optional SpatialReference object to be assigned to the MapPoint 
    /// when the constructor is executed. If null, the MapPoint will be in an undefined coordinate system.</param>
    public MapPointBuilder(double x, double y, double z, SpatialReference spatialReference = null)
    {
      // Only HasZ is set. M and ID take their defaults without being marked as present.
      Init(x, y, z, defaultMValue, defaultIDValue, spatialReference, true, false, false, true);
    }

    /// <summary>
    /// Initializes a new instance of the MapPointBuilder class. 
    /// </summary>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    /// <param name="z">The z coordinate.</param>
    /// <param name="m">The m value.</param>
    /// <param name="spatialReference">An optional SpatialReference object to be assigned to the MapPoint 
    /// when the constructor is executed. If null, the MapPoint will be in an undefined coordinate system.</param>
    public MapPointBuilder(double x, double y, double z, double m, SpatialReference spatialReference = null)
    {
      // Z and M aware. ID gets its default of 0 and HasID stays false.
      Init(x, y, z, m, defaultIDValue, spatialReference, true, true, false, true);
    }

    /// <summary>
    /// Initializes a new instance of the MapPointBuilder class. 
    /// </summary>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    /// <param name="z">The z coordinate.</param>
    /// <param name="m">The m value.</param>
    /// <param name="id">The ID value.</param>
    /// <param name="spatialReference">An optional SpatialReference object to be assigned to the MapPoint 
    /// when the constructor is executed. If null, the MapPoint will be in an undefined coordinate system.</param>
    public MapPointBuilder(double x, double y, double z, double m, int id, SpatialReference spatialReference = null)
    {
      // All three awareness flags are set, because every value is given.
      Init(x, y, z, m, id, spatialReference, true, true, true, true);
    }

    /// <summary>
    /// Initializes a new instance of the MapPointBuilder class . 
    /// </summary>
    /// <param name="coord2D">The x and y coordinates.</param>
    /// <param name="spatialReference">An optional SpatialReference object to be assigned to the MapPoint 
    /// when the constructor is executed. If null, the MapPoint will be in an undefined coordinate system.</param>
    public MapPointBuilder(Coordinate2D coord2D, SpatialReference spatialReference = null)
    {
      // Same flags as the x, y constructor. Only X and Y are taken from the struct.
      Init(coord2D.X, coord2D.Y, defaultZValue, defaultMValue, defaultIDValue, spatialReference, false, false, false, true);
    }

    /// <summary>
    /// Initializes a new instance of the MapPointBuilder class . 
    /// </summary>
    /// <param name="coordinate">The x, y, and z coordinates.</param>
    /// <param name="spatialReference">An optional SpatialReference object to be assigned to the MapPoint 
    /// when the constructor is executed. If null, the MapPoint will be in an undefined coordinate system.</param>
    public MapPointBuilder(Coordinate3D coordinate, SpatialReference spatialReference = null)
    {
      // Z-aware from the 3D coordinate. M and ID are defaults and not marked present.
      Init(coordinate.X, coordinate.Y, coordinate.Z, defaultMValue, defaultIDValue, spatialReference, true, false, false, true);
    }

    /// <summary>
    /// Initializes a new instance of the MapPointBuilder class. 
    /// </summary>
    /// <param name="mapPoint">Creates a MapPointBuilder geometry using the same value(s) as the specified MapPoint object.</param>
    public MapPointBuilder(MapPoint mapPoint)
        : this(mapPoint, true)
    {
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Creates an undefined MapPoint. 
    /// </summary>
    /// <param name="spatialReference">An optional SpatialReference object to be assigned to the MapPoint 
    /// when the method is executed. If null, the MapPoint will be in an undefined coordinate system.</param>
    /// <returns>MapPoint for a valid or undefined MapPoint.</returns>
    public static MapPoint CreateMapPoint(SpatialReference spatialReference = null)
    {
      // Produces an empty point. There are no coordinates to set.
      return new MapPoint(spatialReference);
    }

    /// <summary>
    /// Creates a valid MapPoint for the specified x,y coordinates.
    /// </summary>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    /// <param name="spatialReference">An optional SpatialReference object to be assigned to the MapPoint 
    /// when the method is executed. If null, the MapPoint will be in an undefined coordinate system.</param>
    /// <returns>MapPoint for the input x and y coordinates.</returns>
    public static MapPoint CreateMapPoint(double x, double y, SpatialReference spatialReference = null)
    {
      return new MapPoint(new Coordinate(x, y), spatialReference);
    }

    /// <summary>
    /// Creates a valid MapPoint for the specified x,y,z coordinates.
    /// </summary>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    /// <param name="z">The z coordinate.</param>
    /// <param name="spatialReference">An optional SpatialReference object to be assigned to the MapPoint 
    /// when the method is executed. If null, the MapPoint will be in an undefined coordinate system.</param>
    /// <returns>MapPoint for the input x, y, and z coordinates</returns>
    public static MapPoint CreateMapPoint(double x, double y, double z, SpatialReference spatialReference = null)
    {
      return new MapPoint(new Coordinate(x, y, z), spatialReference);
    }

    /// <summary>
    /// Creates a valid MapPoint for the specified x,y,z,m coordinates.
    /// </summary>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    /// <param name="z">The z coordinate.</param>
    /// <param name="m">The m coordinate.</param>
    /// <param name="spatialReference">An optional SpatialReference object to be assigned to the MapPoint 
    /// when the method is executed. If null, the MapPoint will be in an undefined coordinate system.</param>
    /// <returns>MapPoint for the input x, y, z, and m coordinates.</returns>
    public static MapPoint CreateMapPoint(double x, double y, double z, double m, SpatialReference spatialReference = null)
    {
      return new MapPoint(new Coordinate(x, y, z, m), spatialReference);
    }

    /// <summary>
    /// Creates a valid MapPoint for the specified x,y,z,m,id coordinates.
    /// </summary>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    /// <param name="z">The z coordinate.</param>
    /// <param name="m">The m coordinate.</param>
    /// <param name="id">The id value.</param>
    /// <param name="spatialReference">An optional SpatialReference object to be assigned to the MapPoint 
    /// when the method is executed. If null, the MapPoint will be in an undefined coordinate system.</param>
    /// <returns>MapPoint for the input x, y, z, m, and id coordinates.</returns>
    public static MapPoint CreateMapPoint(double x, double y, double z, double m, int id, SpatialReference spatialReference = null)
    {
      return new MapPoint(new Coordinate(x, y, z, m, id), spatialReference);
    }

    /// <summary>
    /// Creates a valid MapPoint for the specified coordinate2D object.
    /// </summary>
    /// <param name="coordinate2D">The x and y coordinate.</param>
    /// <param name="spatialReference">An optional SpatialReference object to be assigned to the MapPoint 
    /// when the method is executed. If null, the MapPoint will be in an undefined coordinate system.</param>
    /// <returns>MapPoint for the input x and y coordinates.</returns>
    public static MapPoint CreateMapPoint(Coordinate2D coordinate2D, SpatialReference spatialReference = null)
    {
      return new MapPoint((Coordinate)coordinate2D, spatialReference);
    }

    /// <summary>
    /// Creates a valid MapPoint for the specified coordinate3d object.
    /// </summary>
    /// <param name="coordinate3D">The x, y, and z coordinates.</param>
    /// <param name="spatialReference">An optional SpatialReference object to be assigned to the MapPoint 
    /// when the method is executed. If null, the MapPoint will be in an undefined coordinate system.</param>
    /// <returns>MapPoint for the input x, y, z coordinates.</returns>
    public static MapPoint CreateMapPoint(Coordinate3D coordinate3D, SpatialReference spatialReference = null)
    {
      return new MapPoint((Coordinate)coordinate3D, spatialReference);
    }

    /// <summary>
    /// Creates a valid MapPoint for the specified MapPoint object.
    /// </summary>
    /// <param name="point">A reference to a MapPoint object to copy from.</param>
    /// <param name="spatialReference">An optional SpatialReference object to be assigned to the MapPoint 
    /// when the method is executed. If null, the MapPoint will be in an undefined coordinate system.</param>
    /// <returns>MapPoint</returns>
    public static MapPoint CreateMapPoint(MapPoint point, SpatialReference spatialReference = null)
    {
      if (point == null)
      {
        throw new ArgumentNullException();
      }
      // Copies the source point. The spatialReference argument is handed to the MapPoint
      // constructor as given.
      return new MapPoint(point, spatialReference);
    }

    /// <summary>
    /// Renders the JSON for a geometry type as a JSON string.
    /// </summary>
    /// <param name="jsonString">string representing the json format of a geometry object. For example:
    /// { "rings" : [
    /// [[-97.06,32.84],[-97.06,29.91],[-95.36,29.76],[-95.36,32.9],[-97.06,32.84]]
    ///] }</param>
    /// <returns>MapPoint instance of geometry deserialized from simple Json.</returns>
    /// <exceptions>GeometryObjectException if handle cannot be initialized or the attributes of the specified
    /// Json string were not defined for a <see cref="MapPoint"/> object.</exceptions>
    public new static MapPoint FromJson(string jsonString)
    {
      // The base parser can return any geometry type. Anything that is not a MapPoint, including
      // null, falls through to the exception below.
      if (GeometryBuilder<MapPoint>.FromJson(jsonString) is MapPoint fromJson)
        return fromJson;
      // The same error code is used by FromXML, FromEsriShape and FromCIMGeometry when the result
      // is not a point.
      throw new ArcGIS.Core.Geometry.Exceptions.GeometryObjectException(-2147188982, null);
    }

    /// <summary>
    /// Returns the MapPoint instance from the specified XML string which must be valid XML.
    /// </summary>
    /// <param name="xmlString">A valid XML string.</param>
    /// <returns>MapPoint instance from the specified XML string which must be valid XML.</returns>
    /// <exceptions>GeometryObjectException if handle cannot be initialized or the XML is valid but the
    /// attributes are not defined for a MapPoint object.</exceptions>
    public new static MapPoint FromXML(string xmlString)
    {
      // A valid XML geometry of another type fails the pattern test and is rejected.
      if (GeometryBuilder<MapPoint>.FromXML(xmlString) is MapPoint fromXML)
        return fromXML;
      throw new ArcGIS.Core.Geometry.Exceptions.GeometryObjectException(-2147188982, null);
    }

    /// <summary>
    /// Converts a Esri shape buffer to a <see cref="MapPoint"/> geometry.
    /// </summary>
    /// <param name="esriShapeBuffer">byte array with at Esri Shap format value.</param>
    /// <param name="spatialReference">Specifies the <see cref="SpatialReference"/>.</param>
    /// <returns>MapPoint instance from byte array with Esri shape format value.</returns>
    public new static MapPoint FromEsriShape(byte[] esriShapeBuffer, SpatialReference spatialReference = null)
    {
      // The buffer may hold another shape type. Only a MapPoint result is returned.
      if (GeometryBuilder<MapPoint>.FromEsriShape(esriShapeBuffer, spatialReference) is MapPoint fromESRI)
        return fromESRI;
      throw new ArcGIS.Core.Geometry.Exceptions.GeometryObjectException(-2147188982, null);
    }

    /// <summary>
    /// Creates a MapPoint using geographic coordinates.
    /// </summary>
    /// <param name="geoCoordString">A <see cref="String"/> containing the input geographic coordinates.</param>
    /// <param name="spatialReference">The spatial reference of the geographic coordinate system.</param>
    /// <param name="geoCoordType">The type of Geographic Coordinate System (MGRS, USNG, UTM, GARS, Geographic Transformation).
    /// See <see cref="ArcGIS.Core.Geometry.GeoCoordinateType"/> for details.</param>
    /// <param name="geoCoordMode"> The mode of interpretation of geographic coordinate string (e.g. "Northing Easting" or "Easting Northing" 
    /// - See <see cref="T:ArcGIS.Core.Geometry.FromGeoCoordinateModeString"/> for more details. The default settings are based on convention).</param>
    /// <returns><see cref="MapPoint"/> interpreted in the geographic coordinate system. The <see cref="MapPoint.SpatialReference"/>
    /// will be set to that of the input geographic coordinates.</returns>
    public static MapPoint FromGeoCoordinateString(string geoCoordString, SpatialReference spatialReference, GeoCoordinateType geoCoordType, FromGeoCoordinateMode geoCoordMode = FromGeoCoordinateMode.Default)
    {
      // NOTE: a NullReferenceException is thrown when the input string is empty so handling the null, but, letting the implementation deal with
      // any other malformations of the input string.
      if (String.IsNullOrEmpty(geoCoordString))
        throw new ArgumentNullException();

      // A reference is required, because its tiny form, WKT and vertical WKT are all sent to the
      // engine.
      if (spatialReference == null)
        throw new ArgumentNullException();

      // Starts at 0. Only the three branches below replace it.
      int supplementalSettingsVal = 0;

      // Cannot have the special enums cause InvalidCast exception, removing these flags.
      if (geoCoordType == GeoCoordinateType.MGRS)
      {
        // When bit 16 is set, XOR clears it and the rest of the mode becomes the supplemental
        // value. For example, a mode of 18 (16 + 2) becomes 2.
        if (16 == (16 & (int)geoCoordMode))
          supplementalSettingsVal = 16 ^ (int)geoCoordMode;
      }
      else if (geoCoordType == GeoCoordinateType.UTM)
      {
        // Same clearing as the MGRS branch, using bit 32. For example, 33 becomes 1.
        if (32 == (32 & (int)geoCoordMode))
          supplementalSettingsVal = 32 ^ (int)geoCoordMode;
      }
      else if (geoCoordType == GeoCoordinateType.GARS)
      {
        // Same clearing using bit 64. For example, 65 becomes 1.
        if (64 == (64 & (int)geoCoordMode))
          supplementalSettingsVal = 64 ^ (int)geoCoordMode;

      }

      Coordinate coord;

      try
      {
        coord = Interop.Point.FromGeoCoordinateString(geoCoordString, spatialReference.SpatialReferenceTiny, spatialReference.Wkt, 
                                                      spatialReference.VcsWkt, (int)geoCoordType, supplementalSettingsVal);
      }
      catch (COMException exc)
      {
        // Parse errors from the engine surface as translated geometry exceptions, not as
        // COMException.
        throw GeometryExceptionTranslator.TranslateException(exc);
      }

      // The round trip through Coordinate2D drops Z, M and ID from the engine result, so the
      // returned point is always 2D in the given reference.
      return new MapPoint((Coordinate)(Coordinate2D)coord, spatialReference);
    }

    #endregion

    #region Public Members

    /// <summary>
    /// Gets the GeometryType of this instance of a <see cref="MapPointBuilder"/>. 
    /// </summary>
    public override GeometryType GeometryType
    {
      get { return GeometryType.Point; }
    }

    /// <summary>
    ///  Gets or sets the X coordinate value of MapPointBuilder. 
    /// </summary>
    public double X
    {
      get
      {
        ValidateGeometryCall(true);
        try
        {
          // Every property access crosses into the native engine once. Reading X, Y and Z costs
          // three calls.
          return Interop.Point.GetX(_handle);
        }
        catch (COMException exc)
        {
          throw GeometryExceptionTranslator.TranslateException(exc);
        }
 
      }
      set 
      {  
        ValidateGeometryCall(true);
        try
        {
          // Writes X alone. Y, Z, M and ID are left as they are.
          Interop.Point.SetX(_handle, value);
        }
        catch (COMException exc)
        {
          throw GeometryExceptionTranslator.TranslateException(exc);
        }
      }
    }

    /// <summary>
    /// Gets or sets the Y coordinate value of MapPointBuilder. 
    /// </summary>
    public double Y
    {
      get
      {
        ValidateGeometryCall(true);
        try
        {
          return Interop.Point.GetY(_handle);
        }
        catch (COMException exc)
        {
          throw GeometryExceptionTranslator.TranslateException(exc);
        }
      }
      set
      {
        ValidateGeometryCall(true);
        try
        {
          Interop.Point.SetY(_handle, value);
        }
        catch (COMException exc)
        {
          throw GeometryExceptionTranslator.TranslateException(exc);
        }
      }
    }

    /// <summary>
    /// Gets or sets the Z coordinate value of MapPointBuilder. 
    /// </summary>
    public double Z
    {
      get
      {
        ValidateGeometryCall(true);
        try
        {
          return Interop.Point.GetZ(_handle);
        }
        catch (COMException exc)
        {
          throw GeometryExceptionTranslator.TranslateException(exc);
        }
      }
      set
      {
        ValidateGeometryCall(true);
        try
        {
          // Writes only the value. This setter passes no HasZ flag.
          Interop.Point.SetZ(_handle, value);
        }
        catch (COMException exc)
        {
          throw GeometryExceptionTranslator.TranslateException(exc);
        }
      }
    }

    /// <summary>
    /// Gets or sets the M value of MapPointBuilder. 
    /// </summary>
    public double M
    {
      get
      {
        ValidateGeometryCall(true);
        try
        {
          return Interop.Point.GetM(_handle);
        }
        catch (COMException exc)
        {
          throw GeometryExceptionTranslator.TranslateException(exc);
        }
      }
      set
      {
        ValidateGeometryCall(true);
        try
        {
          // Writes only the value. This setter passes no HasM flag.
          Interop.Point.SetM(_handle, value);
        }
        catch (COMException exc)
        {
          throw GeometryExceptionTranslator.TranslateException(exc);
        }
      }
    }

    /// <summary>
    /// Gets or sets the ID value of a <see cref="MapPointBuilder"/>.
    /// </summary>
    public int ID
    {
      get
      {
        ValidateGeometryCall(true);
        try
        {
          return Interop.Point.GetID(_handle);
        }
        catch (COMException exc)
        {
          throw GeometryExceptionTranslator.TranslateException(exc);
        }
      }
      set
      {
        ValidateGeometryCall(true);
        try
        {
          Interop.Point.SetID(_handle, value);
        }
        catch (COMException exc)
        {
          throw GeometryExceptionTranslator.TranslateException(exc);
        }
      }
    }

    /// <summary>
    /// Sets the  x, y values for a MapPoint. When called on an empty point, the
    /// z coordinate will default to 0.0, m will default to <see cref="double.NaN"/>, 
    /// and id will default to 0.
    /// </summary>
    /// <param name="x">A double which to use to set the x coordinate for a point.</param>
    /// <param name="y">A double which to use to set the y coordinate for a point.</param>
    public void SetValues(double x, double y)
    {
      double z;
      double m;
      int id;

      // An empty point has no values worth keeping, so the defaults stand in. Otherwise the
      // current Z, M and ID are read back, so only X and Y change.
      if (IsEmpty)
      {
        z = defaultZValue;
        m = defaultMValue;
        id = defaultIDValue; 
      }
      else
      {
        z = Z;
        m = M;
        id = ID;
      }
      SetValues(x, y, z, m, id);              
    }

    /// <summary>
    ///   Sets the  x, y &amp; z values for a MapPoint. When called on an empty point, the
    /// m will default to <see cref="double.NaN"/>, and id will default to 0.
    /// </summary>
    /// <param name="x">A double which to use to set the x coordinate for a point.</param>
    /// <param name="y">A double which to use to set the y coordinate for a point.</param>
    /// <param name="z">A double which to use to set the z coordinate for a point.</param>
    public void SetValues(double x, double y, double z)
    {
      double m;
      int id;

      // Keeps the existing M and ID on a non-empty point. An empty one gets NaN and 0.
      if (IsEmpty)
      {
        m = defaultMValue;
        id = defaultIDValue;
      }
      else
      {        
        m = M;
        id = ID;
      }
      
      SetValues(x, y, z, m, id);
    }

    /// <summary>
    ///   Sets the  x, y, z &amp; m values for a MapPoint. When called on an empty point,
    /// id will default to 0.
    /// </summary>
    /// <param name="x">A double which to use to set the x coordinate for a point.</param>
    /// <param name="y">A double which to use to set the y coordinate for a point.</param>
    /// <param name="z">A double which to use to set the z coordinate for a point.</param>
    /// <param name="m">A double which to use to set the m coordinate for a point.</param>
    public void SetValues(double x, double y, double z, double m)
    {
      // An empty point gets ID 0. Otherwise the current ID is preserved.
      int id = IsEmpty ? defaultIDValue : ID;
      SetValues(x, y, z, m, id);
    }

    /// <summary>
    /// Sets x, y, z, m and id values for a MapPoint.
    /// </summary>
    /// <param name="x">A double which to use to set the x coordinate for a point.</param>
    /// <param name="y">A double which to use to set the y coordinate for a point.</param>
    /// <param name="z">A double which to use to set the z coordinate for a point.</param>
    /// <param name="m">A double which to use to set the m coordinate for a point.</param>
    /// <param name="id">An integer which to use to set the id for a point.</param>
    public void SetValues(double x, double y, double z, double m, int id)
    {
      //for now only checking threadAccess. Optionality implemented to improve
      // performance in engine
      ValidateGeometryCall(true);  
      try
      {
        // The current HasZ, HasM and HasID are passed as they stand. This method supplies no new
        // awareness flags.
        Interop.Geometry.SetValuesForMapPoint(_handle, x, y, z, m, id, HasZ, HasM, HasID);
      }
      catch (COMException exc)
      {
        throw GeometryExceptionTranslator.TranslateException(exc);
      }
    }

    /// <summary>
    /// Converts Geometry to MapPoint.
    /// </summary>
    /// <returns>MapPoint</returns>
    /// <exceptions>GeometryObjectException if IsEmpty property is true </exceptions>    
    public override MapPoint ToGeometry()
    {
      // Converts using the builder's current spatial reference.
      return ToGeometry(SpatialReference);
    }

    /// <summary>
    /// Creates a copy of the current instance.
    /// </summary>
    /// <returns> The new object is a copy of the current instance.</returns>
    public MapPointBuilder Clone()
    {
      ValidateGeometryCall(true);
      MapPointBuilder clone = null;
      try
      {
        // The native object is cloned, and the new builder attaches to that cloned handle, not to
        // this one.
        clone = new MapPointBuilder(Interop.Unknown.Clone(_handle));
      }
      catch (COMException exc)
      {
        throw GeometryExceptionTranslator.TranslateException(exc);
      }

      return clone;
    }
    
    #endregion

    #region Internal/Private members

    /// <summary>
    /// Initializes a new instance of the MapPointBuilder class . 
    /// </summary>
    /// <param name="handle">Integer pointer.</param>
    [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
    internal MapPointBuilder(IntPtr handle)
    {
      // Attaches an existing handle instead of creating one. Clone relies on this.
      Attach(handle);
    }

    /// <summary>
    /// Initializes a new instance of the MapPointBuilder class. 
    /// </summary>
    /// <param name="mapPoint">Creates a MapPointBuilder geometry using the same value(s) as the specified MapPoint object.</param>
    /// <param name="validateThread">flag indicating whether or not the current thread should be
    /// validated before the constructor returns. Optionality implemented to improve performance in engine.</param>
    internal MapPointBuilder(MapPoint mapPoint, bool validateThread)
    {
      if (mapPoint == null)
      {
        throw new ArgumentNullException();
      }

      // Copies every value, the reference and all three awareness flags, so the builder matches
      // the source point exactly.
      Init(
          mapPoint.X,
          mapPoint.Y,
          mapPoint.Z,
          mapPoint.M,
          mapPoint.ID,
          mapPoint.SpatialReference,
          mapPoint.HasZ,
          mapPoint.HasM,
          mapPoint.HasID,
          validateThread);
    }

    /// <summary>
    /// Initializes a new instance of the MapPointBuilder class . 
    /// </summary>
    /// <param name="x">A double value representing the x coordinate of MapPoint.</param>
    /// <param name="y">A double value representing the y coordinate of MapPoint.</param>
    /// <param name="z">A double value representing the z coordinate of MapPoint.</param>
    /// <param name="m">A double value representing the m value of MapPoint.</param>
    /// <param name="id">An integer value representing the id value of MapPoint.</param>
    /// <param name="sr">Optional SpatialReference object to be assigned to the MapPoint S
    /// pRef property when the constructor is executed. If null, the MapPoint will be in an undefined
    /// coordinate system.</param>
    /// <param name="HasZ">Explicit assignment of a bool value to the MapPoint HasZ property when the null sr argument and null
    /// instance property inputs, are used to specify the desired result. If true, the HasZ property
    /// will equal true.</param>
    /// <param name="HasM">Explicit assignment of a bool value to the MapPoint HasM property when the null sr argument and null
    /// instance property inputs, are used to specify the desired result. If true, the HasM property
    /// will equal true.</param>
    /// <param name="HasID">Explicit assignment of a bool value to the MapPoint HasID property when the null sr argument and null
    /// instance property inputs, are used to specify the desired result. If true, the HasID property
    /// will equal true.</param>
    /// <param name="validateThread">flag indicating whether or not the current thread should be validated before the
    /// constructor returns. Optionality implemented to improve performance in engine.</param>
    internal void Init(
      double x, 
      double y, 
      double z,
      double m,
      int id,
      SpatialReference sr,
      bool HasZ,
      bool HasM,
      bool HasID,
      bool validateThread)
    {
      // The handle must exist before the spatial reference assignment and the native write below.
      InitializeHandle(validateThread); // if Init is called on multiple objects this init might happen on the FA thread
      
      // Assigned even when null, unlike the public constructor, which skips a null reference.
      SpatialReference = sr;

      try
      {
        // One native call writes all values and flags together.
        Interop.Geometry.SetValuesForMapPoint(_handle, x, y, z, m, id, HasZ, HasM, HasID);
      }
      catch (COMException exc)
      {
        throw GeometryExceptionTranslator.TranslateException(exc);
      }
    }

    /// <summary>
    /// Confirms that the object instance is a <see cref="MapPoint"/> and returns it.
    /// </summary>   
    internal static new MapPoint FromCIMGeometry(CIMGeometry CIMGeom)
    {
        // The CIM geometry may be of another type. Only a MapPoint result is returned.
        if (GeometryBuilder<MapPoint>.FromCIMGeometry(CIMGeom) is MapPoint fromESRI)
            return fromESRI;
        throw new ArcGIS.Core.Geometry.Exceptions.GeometryObjectException(-2147188982, null);
    }

    /// <summary>
    /// Method which converts the <see cref="GeometryBuilder{T}"/> to the <see cref="MapPoint"/>.    
    /// </summary>
    /// <param name="sr">Spatial Reference to be assigned to the map point.</param>
    /// <returns>Returns a valid <see cref="MapPoint"/>.</returns>    
    internal override MapPoint ToGeometry(SpatialReference sr)
    {
      bool isEmpty;
      // sr is passed by ref, so the reference given to the point is whatever GetBufferFromHandle
      // leaves in it.
      byte[] buffer = GetBufferFromHandle(ref sr, out isEmpty);
      return new MapPoint(buffer, sr);
    }

    #endregion
  }
}

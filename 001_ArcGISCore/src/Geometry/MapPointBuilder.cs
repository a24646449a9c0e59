using ArcGIS.Core.Geometry.Exceptions;
using System.ComponentModel;
using System;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Geometry;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Geometry
{
  //*****************************Geometry SDK Enhancement**********************
  /// <summary>
  /// <para> A <see cref="MapPointBuilder"/> instance which can be used to build Valid <see cref="MapPoint"/> instances. A <see cref="MapPointBuilder"/> instance has additional <see cref="MapPoint"/> editing capabilities: <see cref="X"/>, <see cref="Y"/>, <see cref="Z"/>, <see cref="M"/>, and <see cref="ID"/> properties are read / write and can be set to new values. Use the <see cref="MapPoint"/> or <seealso cref="MapPointBuilder"/> constructor to create a new <see cref="MapPointBuilder"/> instance. Like all <see cref="GeometryBuilder{T}"/> objects, the <see cref="MapPointBuilder"/> class has the methods <see cref="MapPointBuilder.ToGeometry()"/> and <see cref="GeometryBuilder{MapPoint}.ModifyFlags"/>. The call to <see cref="MapPointBuilder.ToGeometry()"/> returns an immutable <see cref="MapPoint"/> instance. <see cref="GeometryBuilder{MapPoint}.ModifyFlags"/> may be called with a change to the desired "state" of the <see cref="MapPoint"/> instance. For example the <see cref="ModifyFlags.HasM"/> flag would indicate that the M attribute is to be preserved if at all possible when the <see cref="MapPointBuilder"/> instance is converted to a <see cref="MapPoint"/> instance. <c>Null</c>-valued Z, M, ID attributes are ignored unless the respective <see cref="ModifyFlags"/> flag gets applied. A coordinate/geometry which has NaN, +infinity, or -infinity values for x or y is considered empty. Consult other documentation for information about coordinate values, how geometries are related to Spatial References or using a <see cref="Multipatch"/> geometry.</para>
  /// </summary>
  /// <remarks>The <c>MapPointBuilder</c> is a part of the <c>Geometry</c> object model for the purposes of representing and editing map geometry. <para>By default attributes used for a newly created <see cref="MapPointBuilder"/> instance have the following values:
  /// <list type="table">
  /// <listheader>
  /// <term>Attribute</term>
  /// <description>Default Value</description>
  /// </listheader>
  /// <item>
  /// <term>X</term>
  /// <description>0 The X ordinate.</description>
  /// </item>
  /// <item>
  /// <term>Y</term>
  /// <description>0 The Y ordinate.</description>
  /// </item>
  /// <item>
  /// <term>Z</term>
  /// <description>0, if the point has a Z value.</description>
  /// </item>
  /// <item>
  /// <term>M</term>
  /// <description>NaN, if the point has M values.</description>
  /// </item>
  /// <item>
  /// <term>ID</term>
  /// <description>0, if the point has ID values.</description>
  /// </item>
  /// </list>
  /// </para>
  /// </remarks>
  /// <example>
  /// The following example creates a <see cref="MapPoint"/> point using a <see cref="MapPointBuilder"/>.
  /// <code lang="CS">
  /// 
  /// var point = new MapPointBuilder(-13143140.5488967, 4038832.0432698697);
  /// // Set the spatial reference
  /// point.SpatialReference = mapView.Map.SpatialReference;
  /// var thePoint = point.ToGeometry();  
  /// </code> 
  /// </example>
  /// <example>
  /// The following example builds a <see cref="MapPoint"/> using a <see cref="MapPointBuilder"/> where the spatial reference is defined using a well-known ID (WKID).
  /// <code lang="CS">
  /// var point = new MapPointBuilder(-13143140.5488967, 4038832.0432698697, 3857);
  /// var thePoint = point.ToGeometry();  
  /// </code>
  /// </example>
  public sealed class MapPointBuilder : GeometryBuilder<MapPoint>
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override System.Guid GetCLSID()
    {
      return Guid.Parse("00A5CB41-52DA-11d0-A8F2-00608C85EDE5"); // CLSID_Point from mitaDor.idl
    }

    /// <summary>
    /// These defaults match the table in the class remarks. They are used for attributes the caller
    /// does not supply, both in the constructors and when SetValues runs on an empty point. M
    /// defaults to NaN, while Z and ID default to 0.
    /// </summary>
    private const int defaultIDValue = 0;
    private const double defaultMValue = Double.NaN;
    private const double defaultZValue = 0.0;

    #region Constructors

    /// <summary>
    /// The <c>MapPointBuilder</c> constructor.
    /// </summary>
    /// <param name="spatialReference">Optional. See <see cref="Geometry.SpatialReference"/> remarks. 
    /// </param>
    public MapPointBuilder(SpatialReference spatialReference = null)
    {
      // Unlike the valued constructors, this one writes no ordinates. It assigns a spatial
      // reference only when one is given.
      Construct();
      if (spatialReference != null)
        SpatialReference = spatialReference;
    }

    /// <summary>
    /// Constructor for <c>MapPointBuilder</c>.
    /// </summary>
    /// <param name="x">X ordinate used when creating the <see cref="MapPoint"/>.</param>
    /// <param name="y">Y ordinate used when creating the <see cref="MapPoint"/>.</param>
    /// <param name="spatialReference">Optional. See <see cref="Geometry.SpatialReference"/> remarks. 
    /// </param>
    public MapPointBuilder(double x, double y, SpatialReference spatialReference = null)
    {
      // HasZ, HasM and HasID are all false, so the default Z, M and ID only fill the argument
      // list. Every public constructor passes true for validateThread.
      Init(x, y, defaultZValue, defaultMValue, defaultIDValue, spatialReference, false, false, false, true);
    }

    /// <summary>
    /// Constructor for <c>MapPointBuilder</c>.
    /// </summary>
    /// <param name="x">X ordinate used when creating the <see cref="MapPoint"/>.</param>
    /// <param name="y">Y ordinate used when creating the <see cref="MapPoint"/>.</param>
    /// <param name="z">Z ordinate used when creating the <see cref="MapPoint"/>.</param>
    /// <param name="spatialReference">Optional. See <see cref="Geometry.SpatialReference"/> remarks. 
    /// </param>
    public MapPointBuilder(double x, double y, double z, SpatialReference spatialReference = null)
    {
      // Only HasZ is set, so the M and ID defaults only fill the argument list.
      Init(x, y, z, defaultMValue, defaultIDValue, spatialReference, true, false, false, true);
    }

    /// <summary>
    /// Constructor for <c>MapPointBuilder</c>.
    /// </summary>
    /// <param name="x">X ordinate used for the <see cref="MapPoint"/> creation.</param>
    /// <param name="y">Y ordinate used for the <see cref="MapPoint"/> creation.</param>
    /// <param name="z">Z ordinate used for the <see cref="MapPoint"/> creation.</param>
    /// <param name="m">M ordinate used for the <see cref="MapPoint"/> creation.</param>
    /// <param name="spatialReference">Optional. See <see cref="Geometry.SpatialReference"/> remarks.
    /// </param>
    public MapPointBuilder(double x, double y, double z, double m, SpatialReference spatialReference = null)
    {
      // HasZ and HasM are set, so the ID default only fills the argument list.
      Init(x, y, z, m, defaultIDValue, spatialReference, true, true, false, true);
    }

    /// <summary>
    /// Constructor for <c>MapPointBuilder</c>.
    /// </summary>
    /// <param name="x">X ordinate used for the <see cref="MapPoint"/> creation.</param>
    /// <param name="y">Y ordinate used for the <see cref="MapPoint"/> creation.</param>
    /// <param name="z">Z ordinate used for the <see cref="MapPoint"/> creation.</param>
    /// <param name="m">M ordinate used for the <see cref="MapPoint"/> creation.</param>
    /// <param name="id">Id used for the <see cref="MapPoint"/> creation.</param>
    /// <param name="spatialReference">Optional. See <see cref="Geometry.SpatialReference"/> remarks.
    /// </param>
    public MapPointBuilder(double x, double y, double z, double m, int id, SpatialReference spatialReference = null)
    {
      Init(x, y, z, m, id, spatialReference, true, true, true, true);
    }

    /// <summary>
    /// Constructor for <c>MapPointBuilder</c>.
    /// </summary>
    /// <param name="coord2D">The <see cref="Coordinate2D"/> used for the <see cref="MapPoint"/> creation.</param>
    /// <param name="spatialReference">Optional. See <see cref="Geometry.SpatialReference"/> remarks.
    /// </param>
    public MapPointBuilder(Coordinate2D coord2D, SpatialReference spatialReference = null)
    {
      // This uses the same flags as the (x, y) constructor, giving a point with X and Y only.
      Init(coord2D.X, coord2D.Y, defaultZValue, defaultMValue, defaultIDValue, spatialReference, false, false, false, true);
    }

    /// <summary>
    /// Constructor for <c>MapPointBuilder</c>.
    /// </summary>
    /// <param name="coordinate">The <see cref="Coordinate3D"/> used for the <see cref="MapPoint"/> creation.</param>
    /// <param name="spatialReference">Optional. See <see cref="Geometry.SpatialReference"/> remarks.
    /// </param>
    public MapPointBuilder(Coordinate3D coordinate, SpatialReference spatialReference = null)
    {
      // Z comes from the coordinate and HasZ is set; M and ID are not kept.
      Init(coordinate.X, coordinate.Y, coordinate.Z, defaultMValue, defaultIDValue, spatialReference, true, false, false, true);
    }

    /// <summary>
    /// Constructor for <c>MapPointBuilder</c>.
    /// </summary>
    /// <param name="mapPoint">The <see cref="MapPoint"/> used for the <see cref="MapPoint"/> creation.</param>
    public MapPointBuilder(MapPoint mapPoint)
      : this(mapPoint, true)
    { }

    #endregion Constructors

    #region Static methods

    /// <summary>
    /// <para>Creates an <see cref="MapPoint"/> instance. </para>
    /// </summary>
    /// <returns>The <see cref="MapPoint"/> instance.</returns>
    /// <param name="spatialReference">Optional. See <see cref="Geometry.SpatialReference"/> remarks. 
    /// </param>
    /// <example>
    /// The following example creates a <see cref="MapPoint"/>.
    /// <code lang="CS">
    /// 
    /// // Set the spatial reference
    /// var mapPoint = MapPointBuilder.CreateMapPoint(MapView.Active.Map.SpatialReference);
    /// 
    /// // Set the X, Y coordinates
    /// var point = MapPointBuilder.CreateMapPoint(-13143140.5488967, 4038832.0432698697);
    /// </code>
    /// </example>
    public static MapPoint CreateMapPoint(SpatialReference spatialReference = null)
    {
      return new MapPoint(spatialReference);
    }

    /// <summary>
    /// <para>Creates an <see cref="MapPoint"/> instance. </para>
    /// </summary>
    /// <param name="x">X ordinate used when creating the <see cref="MapPoint"/>.</param>
    /// <param name="y">Y ordinate used when creating the <see cref="MapPoint"/>.</param>
    /// <param name="spatialReference">Optional. See <see cref="Geometry.SpatialReference"/> remarks. 
    /// </param>
    /// <returns>The <see cref="MapPoint"/> instance.</returns>
    public static MapPoint CreateMapPoint(double x, double y, SpatialReference spatialReference = null)
    {
      return new MapPoint(new Coordinate(x, y), spatialReference);
    }

    /// <summary>
    /// <para>Creates an <see cref="MapPoint"/> instance. </para>
    /// </summary>
    /// <param name="x">X ordinate used when creating the <see cref="MapPoint"/>.</param>
    /// <param name="y">Y ordinate used when creating the <see cref="MapPoint"/>.</param>
    /// <param name="z">Z ordinate used when creating the <see cref="MapPoint"/>.</param>
    /// <param name="spatialReference">Optional. See <see cref="Geometry.SpatialReference"/> remarks. 
    /// </param>
    /// <returns>The <see cref="MapPoint"/> instance.</returns>
    public static MapPoint CreateMapPoint(double x, double y, double z, SpatialReference spatialReference = null)
    {
      return new MapPoint(new Coordinate(x, y, z), spatialReference);
    }

    /// <summary>
    /// <para>Creates an <see cref="MapPoint"/> instance. </para>
    /// </summary>
    /// <param name="x">X ordinate used when creating the <see cref="MapPoint"/>.</param>
    /// <param name="y">Y ordinate used when creating the <see cref="MapPoint"/>.</param>
    /// <param name="z">Z ordinate used when creating the <see cref="MapPoint"/>.</param>
    /// <param name="m">M ordinate used when creating the <see cref="MapPoint"/>.</param>
    /// <param name="spatialReference">Optional. See <see cref="Geometry.SpatialReference"/> remarks. 
    /// </param>
    /// <returns>The <see cref="MapPoint"/> instance.</returns>
    public static MapPoint CreateMapPoint(double x, double y, double z, double m, SpatialReference spatialReference = null)
    {
      return new MapPoint(new Coordinate(x, y, z, m), spatialReference);
    }

    /// <summary>
    /// <para>Creates an <see cref="MapPoint"/> instance. </para>
    /// </summary>
    /// <param name="x">X ordinate used when creating the <see cref="MapPoint"/>.</param>
    /// <param name="y">Y ordinate used when creating the <see cref="MapPoint"/>.</param>
    /// <param name="z">Z ordinate used when creating the <see cref="MapPoint"/>.</param>
    /// <param name="m">M ordinate used when creating the <see cref="MapPoint"/>.</param>
    /// <param name="id">ID used when creating the <see cref="MapPoint"/>.</param>
    /// <param name="spatialReference">Optional. See <see cref="Geometry.SpatialReference"/> remarks. 
    /// </param>
    /// <returns>The <see cref="MapPoint"/> instance.</returns>
    public static MapPoint CreateMapPoint(double x, double y, double z, double m, int id, SpatialReference spatialReference = null)
    {
      return new MapPoint(new Coordinate(x, y, z, m, id), spatialReference);
    }

    /// <summary>
    /// <para>Creates an <see cref="MapPoint"/> instance. </para>
    /// </summary>
    /// <param name="coordinate2D">The <see cref="Coordinate2D"/> used for the <see cref="MapPoint"/> creation.</param>
    /// <param name="spatialReference">Optional. See <see cref="Geometry.SpatialReference"/> remarks. 
    /// </param>
    /// <returns>The <see cref="MapPoint"/> instance.</returns>
    public static MapPoint CreateMapPoint(Coordinate2D coordinate2D, SpatialReference spatialReference = null)
    {
      return new MapPoint(coordinate2D, spatialReference);
    }

    /// <summary>
    /// <para>Creates an <see cref="MapPoint"/> instance. </para>
    /// </summary>
    /// <param name="coordinate3D">The <see cref="Coordinate3D"/> used for the <see cref="MapPoint"/> creation.</param>
    /// <param name="spatialReference">Optional. See <see cref="Geometry.SpatialReference"/> remarks. 
    /// </param>
    /// <returns>The <see cref="MapPoint"/> instance.</returns>
    public static MapPoint CreateMapPoint(Coordinate3D coordinate3D, SpatialReference spatialReference = null)
    {
      return new MapPoint(coordinate3D, spatialReference);
    }

    /// <summary>
    /// <para>Creates an <see cref="MapPoint"/> instance. </para>
    /// </summary>
    /// <param name="point">The <see cref="MapPoint"/> used for the <see cref="MapPoint"/> creation.</param>
    /// <param name="spatialReference">Optional. See <see cref="Geometry.SpatialReference"/> remarks. 
    /// </param>
    /// <returns>The <see cref="MapPoint"/> instance.</returns>
    public static MapPoint CreateMapPoint(MapPoint point, SpatialReference spatialReference = null)
    {
      // Null is rejected here, before the MapPoint copy constructor is reached.
      if (point == null)
        throw new ArgumentNullException();

      return new MapPoint(point, spatialReference);
    }

    /// <summary>
    /// <para>Returns a <see cref="MapPoint"/> point based on a JSON String. The returned point is not simplified. Integrators may use the <see cref="GeometryEngine.Simplify"/> method to simplify it.</para>
    /// </summary>
    /// <returns>The <see cref="MapPoint"/> instance.</returns>
    /// <param name="JSONString">The JSON to de-serialize.</param>
    /// <example>
    /// The following code snippet deserializes JSON into a <see cref="MapPoint"/>.
    /// <code lang="CS">
    /// var JSONString = mapPoint.ToJson();
    /// //Deserialize the JSON string into a MapPoint object.
    /// MapPoint result = MapPointBuilder.FromJson(JSONString);
    /// </code>
    /// </example>
    public new static MapPoint FromJson(string JSONString)
    {
      var result = GeometryBuilder<MapPoint>.FromJson(JSONString);
      // The base reader returns a general geometry. Anything other than a MapPoint becomes a
      // GeometryObjectException rather than a null result or an invalid cast.
      if (result is MapPoint geom)
        return geom;
      throw new GeometryObjectException(-2147220982);
    }

    /// <summary>
    /// <para>Returns a <see cref="MapPoint"/> point representing this geometry from the XML string. </para>
    /// </summary>
    /// <returns>The new geometry representing the absolute XML string passed or any existing COM interface.</returns>
    /// <param name="XMLString"/>
    /// <example>
    /// The following example creates a <see cref="MapPoint"/>.
    /// <code lang="CS">
    /// 
    /// // Create a map point instance.
    /// var mapPoint = MapPointBuilder.CreateMapPoint(MapView.Active.Map.SpatialReference);
    /// 
    /// //Set the X, Y coordinates.
    /// var point = MapPointBuilder.CreateMapPoint(-13143140.5488967, 4038832.0432698697);
    /// 
    /// //Serialize the `MapPoint` into XML.
    /// string XMLString = point.ToXML();
    /// var thePoint = MapPointBuilder.FromXML(XMLString);
    /// </code>
    /// </example>
    public new static MapPoint FromXML(string XMLString)
    {
      var result = GeometryBuilder<MapPoint>.FromXML(XMLString);
      // This applies the same type check as FromJson to the XML result.
      if (result is MapPoint geom)
        return geom;
      throw new GeometryObjectException(-2147220982);
    }

    /// <summary>
    /// <para>Returns a <see cref="MapPoint"/> point based on an Esri supported shape. The Esri shape is a <c>byte[]</c>. See the ArcObjects documentation for details on the Esri shape format. The returned point is not simplified. Integrators may use the <see cref="GeometryEngine.Simplify"/> method to simplify it.</para>
    /// </summary>
    /// <returns>The <see cref="MapPoint"/> instance.</returns>
    /// <param name="esriShapeBuffer">The out. The Esri shape buffer.</param>
    /// <param name="spatialReference">Optional. See <see cref="Geometry.SpatialReference"/> remarks.
    /// </param>
    public new static MapPoint FromEsriShape(byte[] esriShapeBuffer, SpatialReference spatialReference = null)
    {
      var result = GeometryBuilder<MapPoint>.FromEsriShape(esriShapeBuffer, spatialReference);
      // This applies the same type check. spatialReference is passed through to the base reader
      // unchanged.
      if (result is MapPoint geom)
        return geom;
      throw new GeometryObjectException(-2147220982);
    }

    /// <summary>
    /// <para>Returns a <see cref="MapPoint"/> point based on a geocoordinate string which contains optional <see cref="GeoCoordinateType"/>-dependent extra information. The returned point is not simplified. Integrators may use the <see cref="GeometryEngine.Simplify"/> method to simplify it.</para>
    /// </summary>
    /// <returns>The <see cref="MapPoint"/> instance.</returns>
    /// <param name="geoCoordString">The geoodordinate string.</param>
    /// <param name="spatialReference">A <see cref="SpatialReference"/> defining the coordinate system of the geographic coordinate string.
    /// </param>
    /// <param name="geoCoordType">The desired <see cref="GeoCoordinateType"/>.</param>
    /// <param name="geoCoordMode">The <see cref="FromGeoCoordinateMode"/> used to parse the geographic coordinate string.
    /// </param>
    /// <remarks>The parsing of the input coordinate string may use the information provided by the associated spatial reference, such as the spatial reference's Extent, or the central meridian or standard parallels, see the input parameters below.</remarks>
    public static MapPoint FromGeoCoordinateString(string geoCoordString, SpatialReference spatialReference,
                                                     GeoCoordinateType geoCoordType,
                                                     FromGeoCoordinateMode geoCoordMode = FromGeoCoordinateMode.Default)
    {
      // An empty string is rejected the same way as null, with ArgumentNullException. A null
      // spatial reference is rejected next, before any parsing, because its parts are read for the
      // parser call.
      if (String.IsNullOrEmpty(geoCoordString)) throw new ArgumentNullException();
      if (spatialReference == null) throw new ArgumentNullException();

      // This is the mode value handed to the interop parser. It starts at 0 and changes only in
      // the branch that matches geoCoordType.
      int mode = 0;
      if (geoCoordType == GeoCoordinateType.MGRS)
      {
        // For MGRS, the MGRSOnlyGZD bit is cleared and the remaining bits of geoCoordMode are
        // passed on to the parser, whether or not that bit was set.
        mode = (int)(geoCoordMode & ~FromGeoCoordinateMode.MGRSOnlyGZD);
      }
      else if (geoCoordType == GeoCoordinateType.UTM)
      {
        // This is the same for UTM with UTMOnlyOneZone. For example, UTMOnlyOneZone combined
        // with one other flag yields only that other flag's value.
        mode = (int)(geoCoordMode & ~FromGeoCoordinateMode.UTMOnlyOneZone);
      }
      else if (geoCoordType == GeoCoordinateType.GARS)
      {
        // This is the same for GARS with OnlyMinutePrecision. Any other coordinate type skips
        // all three branches, so mode is 0 whatever geoCoordMode holds.
        mode = (int)(geoCoordMode & ~FromGeoCoordinateMode.OnlyMinutePrecision);
      }

      Coordinate coordinate;

      try
      {
        // The spatial reference reaches the parser in three forms: its tiny form, its WKT and its
        // vertical coordinate system WKT. geoCoordType and mode are passed as plain integers, so
        // the enum values must stay in line with what the parser expects.
        coordinate = Internal.Interop.Point.FromGeoCoordinateString(geoCoordString, spatialReference.SpatialReferenceTiny, spatialReference.Wkt, spatialReference.VcsWkt, (int)geoCoordType, mode);
      }
      catch (COMException e)
      {
        throw GeometryExceptionTranslator.TranslateException(e);
      }

      // Only the X and Y of the parsed coordinate reach the result, through the Coordinate2D
      // conversion. The point takes the same spatial reference that was used to interpret the
      // string.
      return new MapPoint((Coordinate2D)coordinate, spatialReference);
    }

    #endregion Static methods

    /// <summary>
    /// Geometry type.
    /// </summary>
    /// <example>
    /// The following example gets the  <see cref="GeometryType"/> of a <see cref="MapPoint"/>.
    /// <code lang="CS">
    /// mapPoint.GetShapeType();
    /// </code>
    /// </example>
    public override GeometryType GeometryType
    {
      get
      {
        return GeometryType.Point;
      }
    }

    /// <summary>
    /// Gets the X-ordinate value of the point.
    /// </summary>
    /// <example>
    /// The following code gets the X-ordinate value of a <see cref="MapPoint"/>.
    /// <code lang="CS">
    /// var point = MapPointBuilder.CreateMapPoint(-13143140.5488967, 4038832.0432698697);
    /// point.X;
    /// </code>
    /// </example>
    public double X
    {
      get
      {
        // The builder is checked before its handle is used, and COM failures from the interop
        // layer are turned into the SDK's geometry exceptions. Every accessor below follows the
        // same pattern.
        ValidateGeometryCall();
        try
        {
          return Internal.Interop.Point.GetX(_handle);
        }
        catch (COMException e)
        {
          throw GeometryExceptionTranslator.TranslateException(e);
        }
      }
      set
      {
        ValidateGeometryCall();
        try
        {
          Internal.Interop.Point.SetX(_handle, value);
        }
        catch (COMException e)
        {
          throw GeometryExceptionTranslator.TranslateException(e);
        }
      }
    }

    /// <summary>
    /// Gets the Y-ordinate value of the point.
    /// </summary>
    /// <example>
    /// The following code gets the Y-ordinate value of a <see cref="MapPoint"/>.
    /// <code lang="CS">
    /// var point = MapPointBuilder.CreateMapPoint(-13143140.5488967, 4038832.0432698697);
    /// point.Y;
    /// </code>
    /// </example>
    public double Y
    {
      get
      {
        ValidateGeometryCall();
        try
        {
          return Internal.Interop.Point.GetY(_handle);
        }
        catch (COMException e)
        {
          throw GeometryExceptionTranslator.TranslateException(e);
        }
      }
      set
      {
        ValidateGeometryCall();
        try
        {
          Internal.Interop.Point.SetY(_handle, value);
        }
        catch (COMException e)
        {
          throw GeometryExceptionTranslator.TranslateException(e);
        }
      }
    }

    /// <summary>
    /// Gets the Z-ordinate value of the point.
    /// </summary>
    /// <example>
    /// The following code gets the Z-ordinate value of a <see cref="MapPoint"/>.
    /// <code lang="CS">
    /// var point = MapPointBuilder.CreateMapPoint(-13143140.5488967, 4038832.0432698697);
    /// point.Z;
    /// </code>
    /// </example>
    public double Z
    {
      get
      {
        ValidateGeometryCall();
        try
        {
          return Internal.Interop.Point.GetZ(_handle);
        }
        catch (COMException e)
        {
          throw GeometryExceptionTranslator.TranslateException(e);
        }
      }
      set
      {
        ValidateGeometryCall();
        try
        {
          Internal.Interop.Point.SetZ(_handle, value);
        }
        catch (COMException e)
        {
          throw GeometryExceptionTranslator.TranslateException(e);
        }
      }
    }

    /// <summary>
    /// Gets the M-ordinate value of the point.
    /// </summary>
    /// <example>
    /// The following code gets the M-ordinate value of a <see cref="MapPoint"/>.
    /// <code lang="CS">
    /// var point = MapPointBuilder.CreateMapPoint(-13143140.5488967, 4038832.0432698697);
    /// point.M;
    /// </code>
    /// </example>
    public double M
    {
      get
      {
        ValidateGeometryCall();
        try
        {
          return Internal.Interop.Point.GetM(_handle);
        }
        catch (COMException e)
        {
          throw GeometryExceptionTranslator.TranslateException(e);
        }
      }
      set
      {
        ValidateGeometryCall();
        try
        {
          Internal.Interop.Point.SetM(_handle, value);
        }
        catch (COMException e)
        {
          throw GeometryExceptionTranslator.TranslateException(e);
        }
      }
    }

    /// <summary>
    /// Gets the 32-bit signed integer identifier value of the point.
    /// </summary>
    /// <example>
    /// The following code gets the 32-bit signed integer identifier value of a <see cref="MapPoint"/>.
    /// <code lang="CS">
    /// var point = MapPointBuilder.CreateMapPoint(-13143140.5488967, 4038832.0432698697);
    /// point.ID;
    /// </code>
    /// </example>
    public int ID
    {
      get
      {
        ValidateGeometryCall();
        try
        {
          return Internal.Interop.Point.GetID(_handle);
        }
        catch (COMException e)
        {
          throw GeometryExceptionTranslator.TranslateException(e);
        }
      }
      set
      {
        ValidateGeometryCall();
        try
        {
          Internal.Interop.Point.SetID(_handle, value);
        }
        catch (COMException e)
        {
          throw GeometryExceptionTranslator.TranslateException(e);
        }
      }
    }

    /// <summary>
    /// <para>Sets the point builder X and Y values. Other ordinates like Z, M or ID are unchanged if the point is not empty, otherwise the ordinate will have a default value.</para>
    /// </summary>
    /// <param name="x">The X value of the point.</param>
    /// <param name="y">The Y value of the point.</param>
    /// <example>
    /// <code lang="CS">
    /// var point = new MapPointBuilder(-13143140.5488967, 4038832.0432698697);
    ///   point.SetValues(100.0, 200.0);
    /// </code>
    /// </example>
    public void SetValues(double x, double y)
    {
      double z, m;
      int ID;
      // An empty point takes the default Z, M and ID instead of reading them back. Otherwise the
      // current values are read back, so only X and Y change. For example, a builder at (1, 2, 5)
      // with HasZ set holds (10, 20, 5) after SetValues(10, 20).
      if (IsEmpty)
      {
        z = defaultZValue;
        m = defaultMValue;
        ID = defaultIDValue;
      }
      else
      {
        z = this.Z;
        m = this.M;
        ID = this.ID;
      }

      this.SetValues(x, y, z, m, ID);
    }

    /// <summary>
    /// Sets the point builder X, Y, and Z values. The M value and ID values depend on the corresponding M or ID <see cref="GeometryBuilder{MapPoint}.ModifyFlags"/> respectively
    /// </summary>
    /// <param name="x">The X value of the point.</param>
    /// <param name="y">The Y value of the point.</param>
    /// <param name="z">The Z value of the point.</param>
    public void SetValues(double x, double y, double z)
    {
      double m;
      int ID;
      // This follows the same rule without Z: defaults when the point is empty, otherwise the
      // current M and ID are kept.
      if (IsEmpty)
      {
        m = defaultMValue;
        ID = defaultIDValue;
      }
      else
      {
        m = this.M;
        ID = this.ID;
      }

      this.SetValues(x, y, z, m, ID);
    }

    /// <summary>
    /// Sets the point builder X, Y, Z, and M values. The ID value depends on the corresponding ID <see cref="GeometryBuilder{MapPoint}.ModifyFlags"/>.
    /// </summary>
    /// <param name="x">The X value of the point.</param>
    /// <param name="y">The Y value of the point.</param>
    /// <param name="z">The Z value of the point.</param>
    /// <param name="m">The M value of the point.</param>
    public void SetValues(double x, double y, double z, double m)
    {
      // ID is the only attribute the caller does not supply here. An empty point gets the default
      // of 0.
      int ID = IsEmpty ? defaultIDValue : this.ID;
      this.SetValues(x, y, z, m, ID);
    }

    /// <summary>
    /// <para>Sets the point builder X, Y, Z, M, and ID values. Preserve the ordinate state of the point by setting the corresponding <see cref="GeometryBuilder{MapPoint}.ModifyFlags"/>.</para>
    /// </summary>
    /// <param name="x">The X value of the point.</param>
    /// <param name="y">The Y value of the point.</param>
    /// <param name="z">The Z value of the point.</param>
    /// <param name="m">The M value of the point.</param>
    /// <param name="id">The 32-bit signed integer identifier of the point.</param>
    public void SetValues(double x, double y, double z, double m, int id)
    {
      ValidateGeometryCall();
      try
      {
        // The values are written together with the builder's current HasZ, HasM and HasID. Those
        // flags, not the arguments, decide which attributes the point carries.
        Internal.Interop.Geometry.SetValuesForMapPoint(_handle, x, y, z, m, id, this.HasZ, this.HasM, this.HasID);
      }
      catch (COMException e)
      {
        throw GeometryExceptionTranslator.TranslateException(e);
      }
    }

    /// <summary>
    /// <para>Builds the associated <see cref="MapPoint"/> instance from the <see cref="MapPointBuilder"/> instance.</para>
    /// </summary>
    /// <remarks>The new <see cref="MapPoint"/> instance is created based on the modify flags. By default the modify flags are set to echo the state of the associated <see cref="MapPoint"/> instance. This method also removes any NaNs that may be present in the x/y coordinate values.
    /// </remarks>
    /// <returns>A new <see cref="MapPoint"/> instance built from the <see cref="MapPointBuilder"/> instance.</returns>
    /// <example>
    /// The following example converts a <see cref="MapPointBuilder"/> into a <see cref="MapPoint"/>
    /// <code lang="CS">
    /// var point = new MapPointBuilder(-13143140.5488967, -4038832.0432698697);
    /// point.HasM = true;
    /// point.M = 120.0;
    /// var thePoint = point.ToGeometry();
    /// </code>
    /// </example>
    public override MapPoint ToGeometry()
    {
      // This passes the builder's own spatial reference; the internal overload handles the case
      // where that is null.
      return ToGeometry(this.SpatialReference);
    }

    /// <summary>
    /// Creates a deep copy of the point builder.
    /// </summary>
    /// <returns>New <see cref="MapPointBuilder"/> instance.</returns>
    /// <example>
    /// The following example clones a <see cref="MapPointBuilder"/>.
    /// <code lang="CS">
    /// var origPoint = new MapPointBuilder(-13143140.5488967, -4038832.0432698697);
    /// origPoint.HasM = true;
    /// origPoint.M = 120.0;
    /// var newPoint = origPoint.Clone();
    /// </code>
    /// </example>
    public MapPointBuilder Clone()
    {
      ValidateGeometryCall();
      MapPointBuilder newMapPoint = null;
      try
      {
        // The handle is cloned, not shared, so edits to the copy never reach this builder. The new
        // builder attaches the cloned handle through the internal constructor.
        newMapPoint = new MapPointBuilder(Internal.Interop.Unknown.Clone(_handle));
      }
      catch (COMException e)
      {
        throw GeometryExceptionTranslator.TranslateException(e);
      }
      return newMapPoint;
    }

    #region internal constructors
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal MapPointBuilder(IntPtr handle)
    {
      // This wraps an existing handle as it is, with no thread check and no values written.
      Attach(handle);
    }

    /// <summary>
    /// This copies every ordinate and the HasZ, HasM and HasID state of mapPoint, so the builder
    /// starts in the same state as the point. The public constructor always asks for the thread
    /// check, while internal callers may pass false.
    /// </summary>
    internal MapPointBuilder(MapPoint mapPoint, bool validateThread)
    {
      if (mapPoint == null)
        throw new ArgumentNullException();

      Init(mapPoint.X, mapPoint.Y, mapPoint.Z, mapPoint.M, mapPoint.ID, mapPoint.SpatialReference,
        mapPoint.HasZ, mapPoint.HasM, mapPoint.HasID, validateThread);
    }
    #endregion internal constructors

    #region internal methods
    /// <summary>
    /// This is shared by the valued constructors. SetValuesForMapPoint writes to _handle, so
    /// InitializeHandle must run first. sr is assigned even when null, unlike in the parameterless
    /// constructor. validateThread is passed to InitializeHandle, which lets internal callers skip
    /// the thread check.
    /// </summary>
    internal void Init(double x, double y, double z, double m, int id,
      SpatialReference sr,
      bool HasZ, bool HasM, bool HasID, bool validateThread)
    {
      InitializeHandle(validateThread);
      this.SpatialReference = sr;

      try
      {
        Internal.Interop.Geometry.SetValuesForMapPoint(_handle, x, y, z, m, id, HasZ, HasM, HasID);
      }
      catch (COMException e)
      {
        throw GeometryExceptionTranslator.TranslateException(e);
      }
    }

    internal static MapPoint FromCIMGeometry(ArcGIS.Core.Internal.CIM.Geometry CIMGeom)
    {
      var result = GeometryBuilder<MapPoint>.FromCIMGeometry(CIMGeom);
      // This applies the same type check to geometry read from CIM.
      if (result is MapPoint geom)
        return geom;
      throw new GeometryObjectException(-2147220982);
    }

    internal override MapPoint ToGeometry(SpatialReference sr)
    {
      ValidateGeometryCall();
      // An explicit sr takes priority, and null falls back to the builder's own spatial reference.
      // The public ToGeometry() already passes that reference, so this fallback matters only for
      // other callers.
      if (sr == null)
        sr = this.SpatialReference;

      // When neither the argument nor the builder has a spatial reference, the overload with an
      // out parameter assigns sr, and that value is given to the new MapPoint. Otherwise the known
      // reference is used and the buffer is read without one.
      return new MapPoint(sr == null
        ? Internal.Utilities.BufferFromHandle(_handle, out sr)
        : Internal.Utilities.BufferFromHandle(_handle), sr);
    }
    #endregion internal methods
  }
}

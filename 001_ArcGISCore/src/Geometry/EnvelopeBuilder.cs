using ArcGIS.Core.Geometry.Exceptions;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Geometry
{
  ///<summary>
  ///A builder class for <see cref="T:ArcGIS.Core.Geometry.Envelope" />.
  ///</summary>
  ///<remarks>
  ///<para>Builder classes are versions of the parent class that allow you to modify the geometry properties. The <see cref="T:ArcGIS.Core.Geometry.EnvelopeBuilder" /> class provides functionality for modifying an envelope. The envelope geometry provides read-only functionality.</para>
  /// <para>EnvelopeBuilder does not currently support assigning unknown <see cref="P:ArcGIS.Core.Geometry.EnvelopeBuilder.SpatialReference" />. It will throw an ArgumentException if the specified SpatialReference parameter, or any of the specified points' SpatialReference, is <c>null</c> or cannot be found.</para>
  ///</remarks>
  public sealed class EnvelopeBuilder : GeometryBuilder<Envelope>
  {
    /// <summary>
    /// The awareness flags are kept apart from the stored values, so Z or M values may be present
    /// while the flag is false.
    /// </summary>
    private bool _hasZ;
    private bool _hasM;
    private SpatialReference _sr;

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
            return Guid.Parse("30707212-52D5-11d0-A8F2-00608C85EDE5");
    }

    /// <summary>
    /// These are the managed corners. They hold the extent whenever _handle is IntPtr.Zero; once a
    /// native handle exists, ToGeometry reads the handle instead.
    /// </summary>
    private Internal.Geometry.Coordinate _minCoord = Internal.Geometry.Coordinate.CreateDefault();
    private Internal.Geometry.Coordinate _maxCoord = Internal.Geometry.Coordinate.CreateDefault();

    #region Constructors
    
    /// <summary>
    ///Initializes a new instance of the <see cref="T:ArcGIS.Core.Geometry.EnvelopeBuilder" /> class.
    /// </summary>
    /// <param name="spatialReference">Spatial reference that the envelope is defined under.<para>If null the envelope will be defined under Unknown Spatial reference.</para><para>If geographic transformations are defined between the envelope's coordinate space and other spatial references, the envelope will use these transformations to tranform itself from one spatial reference to another.</para></param>
    /// <remarks>Envelope created with this parameterless constructor will be empty. All Z and M values will be undefined.</remarks>
    public EnvelopeBuilder(SpatialReference spatialReference = null) : base()
    {
      ValidateThread();

      _sr = spatialReference;
      // Resets both corners to their default state before any axis is assigned.
      InitCoords();
    }
 
    /// <summary>
    ///Initializes a new instance of the <see cref="T:ArcGIS.Core.Geometry.EnvelopeBuilder" /> class.
    /// </summary>
    /// <param name="xMin">Minimum X coordinate value.</param>
    /// <param name="yMin">Minimum Y coordinate value.</param>
    /// <param name="xMax">Maximum X coordinate value.</param>
    /// <param name="yMax">Maximum Y coordinate value.</param>
    /// <param name="spatialReference">Spatial reference that the envelope is defined under.<para>If null the envelope will be defined under Unknown Spatial reference.</para><para>If the specified xMax value is smaller than the xMin value, the method will set the values equal. Similarly, yMax/yMin.</para><para>If geographic transformations are defined between the envelope's coordinate space and other spatial references, the envelope will use these transformations to tranform itself from one spatial reference to another.</para></param>
    /// <exception cref="T:System.ArgumentException">Thrown if any of the parameters are NaN</exception>
    /// <remarks>Envelope created with this constructor will not be Z/M-aware.</remarks>
    public EnvelopeBuilder(double xMin, double yMin, double xMax, double yMax, SpatialReference spatialReference = null) 
      : base()
    {
      ValidateThread();

      _sr = spatialReference;
      InitCoords();

      // Only X and Y are set, so _hasZ and _hasM keep their default of false.
      EnvelopeBuilderEx.SetMinMax(xMin, xMax, WhichCoordinate.X, ref _minCoord, ref _maxCoord);
      EnvelopeBuilderEx.SetMinMax(yMin, yMax, WhichCoordinate.Y, ref _minCoord, ref _maxCoord);
    }
 
    /// <summary>
    ///Initializes a new instance of the <see cref="T:ArcGIS.Core.Geometry.EnvelopeBuilder" /> class.
    /// </summary>
    /// <param name="minCoord">Minimum X and Y coordinate values.</param>
    /// <param name="maxCoord">Maximum X and Y coordinate values.</param>
    /// <param name="spatialReference">Spatial reference that the envelope is defined under.<para>If null the envelope will be defined under Unknown Spatial reference.</para><para>If the specified maxCoord value is smaller than the minCoord value, the method will set the values equal. Similarly, for the Y values.</para><para>If geographic transformations are defined between the envelope's coordinate space and other spatial references, the envelope will use these transformations to tranform itself from one spatial reference to another.</para></param>
    /// <exception cref="T:System.ArgumentException">Thrown if any of the parameters are NaN</exception>
    /// <remarks>Envelope created with this constructor will not be Z/M-aware.</remarks>
    public EnvelopeBuilder(Coordinate2D minCoord, Coordinate2D maxCoord, SpatialReference spatialReference = null)
      : base()
    {
      ValidateThread();

      _sr = spatialReference;
      InitCoords();

      EnvelopeBuilderEx.SetMinMax(minCoord.X, maxCoord.X, WhichCoordinate.X, ref _minCoord, ref _maxCoord);
      EnvelopeBuilderEx.SetMinMax(minCoord.Y, maxCoord.Y, WhichCoordinate.Y, ref _minCoord, ref _maxCoord);
    }

    /// <summary>
    ///Initializes a new instance of the <see cref="T:ArcGIS.Core.Geometry.EnvelopeBuilder" /> class.
    /// </summary>
    /// <param name="minCoord">Minimum X, Y and Z coordinate values.</param>
    /// <param name="maxCoord">Maximum X, Y and Z coordinate values.</param>
    /// <param name="spatialReference">Spatial reference that the envelope is defined under.<para>If null the envelope will be defined under Unknown Spatial reference.</para><para>If the specified maxCoord value is smaller than the minCoord value, the method will set the values equal. Similarly, for the Y and Z values.</para><para>If geographic transformations are defined between the envelope's coordinate space and other spatial references, the envelope will use these transformations to tranform itself from one spatial reference to another.</para></param>
    /// <exception cref="T:System.ArgumentException">Thrown if any of the parameters are NaN</exception>
    /// <remarks>Envelope created with this constructor will be Z-aware. Envelope will not be M-aware.</remarks>
    public EnvelopeBuilder(Coordinate3D minCoord, Coordinate3D maxCoord, SpatialReference spatialReference = null)
      : base()
    {
      ValidateThread();

      _sr = spatialReference;
      InitCoords();

      // Z values are stored here alongside X and Y.
      EnvelopeBuilderEx.SetMinMax(minCoord.X, maxCoord.X, WhichCoordinate.X, ref _minCoord, ref _maxCoord);
      EnvelopeBuilderEx.SetMinMax(minCoord.Y, maxCoord.Y, WhichCoordinate.Y, ref _minCoord, ref _maxCoord);
      EnvelopeBuilderEx.SetMinMax(minCoord.Z, maxCoord.Z, WhichCoordinate.Z, ref _minCoord, ref _maxCoord);
      _hasZ = true;
    }

    /// <summary>
    ///Initializes a new instance of the <see cref="T:ArcGIS.Core.Geometry.EnvelopeBuilder" /> class.
    /// </summary>
    /// <param name="minPoint">Minimum X, Y and, if non-NaN, Z and M coordinate values.</param>
    /// <param name="maxPoint">Maximum X, Y and, if non-NaN, Z and M coordinate values.</param>
    /// <exception cref="T:System.ArgumentException">Thrown if any of the parameters are NaN. If SpatialReference parameter or any of the specified points' SpatialReference is null or not found.</exception>
    /// <exception cref="T:System.ArgumentNullException">Thrown if any of the parameters are null</exception>
    /// <remarks>If the specified maxPoint's coordinates are smaller than the minPoint's coordinates, Envelope sets them equal. Envelope is Z/M-aware if any of the points' values are not NaN. If maxPoint is Z/M-aware, minPoint will become Z/M-aware with X, Y, M = 0</remarks>
    public EnvelopeBuilder(MapPoint minPoint, MapPoint maxPoint) : base()
    {
      // Null points are rejected before ValidateThread runs.
      if (minPoint == null || maxPoint == null)
        throw new ArgumentNullException();

      ValidateThread();
            SetSpatialReference(null, minPoint, maxPoint);

      // This constructor does not call InitCoords, so the corners rely on the field initializers.
      // The spatial reference is settled from the points before any coordinate is stored.
      EnvelopeBuilderEx.SetMinMax(minPoint.X, maxPoint.X, WhichCoordinate.X, ref _minCoord, ref _maxCoord);
      EnvelopeBuilderEx.SetMinMax(minPoint.Y, maxPoint.Y, WhichCoordinate.Y, ref _minCoord, ref _maxCoord);
      EnvelopeBuilderEx.SetMinMax(minPoint.Z, maxPoint.Z, WhichCoordinate.Z, ref _minCoord, ref _maxCoord);
      EnvelopeBuilderEx.SetMinMax(minPoint.M, maxPoint.M, WhichCoordinate.M, ref _minCoord, ref _maxCoord);
      _hasZ = minPoint.HasZ || maxPoint.HasZ;
      _hasM = minPoint.HasM || maxPoint.HasM;
    }

    /// <summary>
    ///Initializes a new instance of the <see cref="T:ArcGIS.Core.Geometry.EnvelopeBuilder" /> class.
    /// </summary>
    /// <param name="envelope">An envelope used to define the extent of the envelope geometry to be created.</param>
    /// <exception cref="T:System.ArgumentNullException">Thrown if the parameter is null.</exception>
    /// <remarks>Envelope created with this constructor will have same extent, spatial reference and z/m-awareness as the specified geometry.</remarks>
    public EnvelopeBuilder(Envelope envelope) : this(envelope, false)
    {

    }
    #endregion

    #region Static Methods
    /// <summary>
    ///Creates an envelope of all 0 values under the definition of the specified spatial reference.
    /// </summary>
    /// <param name="spatialReference">Spatial reference that the envelope is defined under.<para>If null the envelope will be defined under Unknown Spatial reference.</para><para>If geographic transformations are defined between the envelope's coordinate space and other spatial references, the envelope will use these transformations to tranform itself from one spatial reference to another.</para></param>
    /// <returns>The newly created envelope.</returns>
    /// <remarks>Envelope created with this method will be empty. All Z and M values will be undefined.</remarks>
    public static Envelope CreateEnvelope(SpatialReference spatialReference = null)
    {
    return new Envelope(spatialReference);
    }

    /// <summary>
    ///Creates an envelope with the given minimum and maximum coordinates under the definition of the specified spatial reference.
    /// </summary>
    /// <param name="xMin">Minimum X coordinate value.</param>
    /// <param name="yMin">Minimum Y coordinate value.</param>
    /// <param name="xMax">Maximum X coordinate value.</param>
    /// <param name="yMax">Maximum Y coordinate value.</param>
    /// <param name="spatialReference">Spatial reference that the envelope is defined under.<para>If null the envelope will be defined under Unknown Spatial reference.</para><para>If the specified xMax value is smaller than the xMin value, the method will set the values equal. Similarly, yMax/yMin.</para><para>If geographic transformations are defined between the envelope's coordinate space and other spatial references, the envelope will use these transformations to tranform itself from one spatial reference to another.</para></param>
    /// <returns>The newly created envelope.</returns>
    /// <exception cref="T:System.ArgumentException">Thrown if any of the parameters are NaN</exception>
    /// <remarks>Envelope created with this method will not be Z/M-aware.</remarks>
    public static Envelope CreateEnvelope(double xMin, double yMin, double xMax, double yMax, SpatialReference spatialReference = null)
    {
      return new Envelope(new Internal.Geometry.Coordinate(xMin, yMin), new Internal.Geometry.Coordinate(xMax, yMax), spatialReference);
    }

    /// <summary>
    ///Creates an envelope with the given minimum and maximum coordinates under the definition of the specified spatial reference.
    /// </summary>
    /// <param name="minCoord">Minimum X and Y coordinate values.</param>
    /// <param name="maxCoord">Maximum X and Y coordinate values.</param>
    /// <param name="spatialReference">Spatial reference that the envelope is defined under.<para>If null the envelope will be defined under Unknown Spatial reference.</para><para>If the specified maxCoord value is smaller than the minCoord value, the method will set the values equal. Similarly, for the Y values.</para><para>If geographic transformations are defined between the envelope's coordinate space and other spatial references, the envelope will use these transformations to tranform itself from one spatial reference to another.</para></param>
    /// <returns>The newly created envelope.</returns>
    /// <exception cref="T:System.ArgumentException">Thrown if any of the parameters are NaN</exception>
    /// <remarks>Envelope created with this method will not be Z/M-aware.</remarks>
    public static Envelope CreateEnvelope(Coordinate2D minCoord, Coordinate2D maxCoord, SpatialReference spatialReference = null)
    {
        return new Envelope(minCoord, maxCoord, spatialReference);
    }

    /// <summary>
    ///Creates an envelope with the minimum and maximum coordinates specified under the definition of the specified spatial reference.
    /// </summary>
    /// <param name="minCoord">Minimum X, Y and Z coordinate values.</param>
    /// <param name="maxCoord">Maximum X, Y and Z coordinate values.</param>
    /// <param name="spatialReference">Spatial reference that the envelope is defined under. <para>If null the envelope will be defined under Unknown Spatial reference.</para><para>If the specified maxCoord value is smaller than the minCoord value, the method will set the values equal. Similarly, for the Y and Z values.</para><para>If geographic transformations are defined between the envelope's coordinate space and other spatial references, the envelope will use these transformations to tranform itself from one spatial reference to another.</para></param>
    /// <returns>The newly created envelope.</returns>
    /// <exception cref="T:System.ArgumentException">Thrown if any of the parameters are NaN</exception>
    /// <remarks>Envelope created with this method will be Z-aware. Envelope will not be M-aware.</remarks>
    public static Envelope CreateEnvelope(Coordinate3D minCoord, Coordinate3D maxCoord, SpatialReference spatialReference = null)
    {
        // The flags follow the same Z, M, ID order used elsewhere, so this envelope is Z-aware
        // with no M and no IDs.
        return new Envelope(minCoord, maxCoord, spatialReference, true, false, false);
    }
 
    /// <summary>
    ///Creates an envelope with the given minimum and maximum coordinates under the definition of the specified spatial reference, or under the Unknown spatial reference if none is specified.
    /// </summary>
    /// <param name="minPoint">Minimum X, Y and, if non-NaN, Z and M coordinate values.</param>
    /// <param name="maxPoint">Maximum X, Y and, if non-NaN, Z and M coordinate values.</param>
    /// <param name="spatialReference">Optional spatial reference that the envelope is defined under. If null, defaults to Unknown Spatial reference.</param>
    /// <returns>The newly created envelope.</returns>
    /// <exception cref="T:System.ArgumentException">Thrown if any of the parameters are NaN. If SpatialReference parameter or any of the specified points' SpatialReference is null or not found.</exception>
    /// <exception cref="T:System.ArgumentNullException">Thrown if any of the parameters are null</exception>
    /// <remarks>If the specified maxPoint's coordinates are smaller than the minPoint's coordinates, Envelope sets them equal. Envelope is Z/M-aware if any of the points' values are not NaN. If maxPoint is Z/M-aware, minPoint will become Z/M-aware with X, Y, M = 0.</remarks>
    public static Envelope CreateEnvelope(MapPoint minPoint, MapPoint maxPoint, SpatialReference spatialReference = null)
    {
      if (minPoint == null || maxPoint == null)
        throw new ArgumentNullException();

      // An explicit spatialReference overrides the points' own. Otherwise, the two points'
      // references go through CheckForEqualSpatialReferences.
      SpatialReference sr = spatialReference ?? Utilities.CheckForEqualSpatialReferences(minPoint.SpatialReference, maxPoint.SpatialReference);
        // Awareness is the union of both points: if either point has Z, M or ID, the envelope has
        // it too.
        bool hasZ = minPoint.HasZ || maxPoint.HasZ;
        bool hasM = minPoint.HasM || maxPoint.HasM;
        bool hasId = minPoint.HasID || maxPoint.HasID;

        return new Envelope(minPoint, maxPoint, sr, hasZ, hasM, hasId);
    }

    /// <summary>
    ///Creates an envelope with the given minimum and maximum coordinates under the definition of the specified spatial reference, or under the definition of the specified envelope's spatial reference if none is specified.
    /// </summary>
    /// <param name="envelope">An envelope used to define the extent of the envelope geometry to be created.</param>
    /// <param name="spatialReference">Optional spatial reference that the envelope is defined under. If null, defaults to the specified geometry's spatial reference.</param>
    /// <returns>The newly created envelope.</returns>
    /// <exception cref="T:System.ArgumentNullException">Thrown if the parameter is null.</exception>
    /// <remarks>Envelope created with this method will have same extent as the specified geometry. When other spatialReference is specified, the new envelope's extent will be that of the specified geometry in that other spatial reference.</remarks>
    public static Envelope CreateEnvelope(Envelope envelope, SpatialReference spatialReference = null)
    {
      if (envelope == null)
        throw new ArgumentNullException();

      // The source's Z, M and ID awareness are copied; only the spatial reference can be replaced.
      SpatialReference sr = spatialReference ?? envelope.SpatialReference;

      return new Envelope(envelope.MinCoordinate, envelope.MaxCoordinate, sr, envelope.HasZ, envelope.HasM, envelope.HasID);
    }

    /// <summary>
    ///Creates an envelope geometry from a JSON String.
    /// </summary>
    /// <param name="JSONString">The string containing geometry in JSON format.</param>
    /// <returns>The newly created envelope geometry.</returns>
    /// <exception cref="T:System.ArgumentException">Thrown if the JSON String does not represent a valid Geometry Type or contains invalid values.</exception>
    /// <since>1.4</since>
    public static Envelope FromJson(string JSONString)
    {
      // The text is parsed as any geometry first. A valid geometry that is not an envelope is
      // rejected here rather than converted.
      var geom = GeometryBuilder<Envelope>.FromJson(JSONString);
      if (geom is Envelope)
        return geom as Envelope;
      else
        throw new GeometryObjectException(-2147220982, null);
    }

    /// <summary>
    ///Creates a geometry from an XML String.
    /// </summary>
    /// <param name="XMLString">The XML String to convert to a geometry.</param>
    /// <returns>The newly created envelope geometry.</returns>
    /// <exception cref="T:System.ArgumentException">Thrown if the XML String does not represent a valid Geometry Type or contains invalid values.</exception>
    /// <remarks>Counterpart to the GeometryEngine.QueryXML method.</remarks>
    public static Envelope FromXML(string XMLString)
    {
      // As in FromJson, a parsed geometry of another type is rejected, not converted.
      var geom = GeometryBuilder<Envelope>.FromXML(XMLString);
      if (geom is Envelope)
        return geom as Envelope;
      else
        throw new GeometryObjectException(-2147220982, null);
    }

    /// <summary>
    ///Creates an envelope geometry from Esri Shape Buffer. To create Multipatch geometry from buffer use <see cref="ArcGIS.Core.Geometry.MultipatchBuilder.FromEsriShape"/>
    /// </summary>
    /// <param name="esriShapeBuffer">The Esri shape representing the geometry. Also see <see cref="ArcGIS.Core.Geometry.GeometryEngine.QueryEsriShape"/></param>
    /// <param name="spatialReference">The spatial reference. If null, defaults to the specified geometry's spatial reference.</param>
    /// <returns>The newly created envelope geometry.</returns>
    /// <exception cref="T:ArcGIS.Core.Geometry.Exceptions.GeometryObjectException">Thrown if the geometry cannot be created, for example if the geometry is invalid or if the buffer corrupt or not recognized</exception>
    public static Envelope FromEsriShape(byte[] esriShapeBuffer, SpatialReference spatialReference = null)
    {
        // The buffer is read as a polygon and only its extent is returned, so the vertices are
        // dropped. Any other result raises GeometryObjectException.
        var geoms = GeometryBuilder<Polygon>.FromEsriShape(esriShapeBuffer, spatialReference);
        if (geoms is Polygon)
            return geoms.Extent;
        else
            throw new GeometryObjectException(-2147220982, null);
    }

    #endregion
    /// <summary>
    /// (Inherited from  <see cref="T:ArcGIS.Core.Geometry.GeometryBuilder`1" /> .)
    /// </summary>
    public override GeometryType GeometryType
    {
      get { return GeometryType.Envelope; }
    }

    /// <summary>
    ///Initializes the envelope with minimum and maximum coordinates NaN.
    /// </summary>
    /// <exception cref="T:ArcGIS.Core.Geometry.Exceptions.GeometryException">Thrown if an envelope internal exception is encountered.</exception>
    /// <remarks>Use SetEmpty to initialize the geometry to 'None' state. If SetEmpty is called after setting the geometry value, the query to determine the geometry type will always return 'None'.</remarks>
    public override void SetEmpty()
    {
      ValidateThread();

      // Only X and Y are set to NaN. Z, M, _hasZ, _hasM and the spatial reference keep their
      // values, so Z/M awareness survives SetEmpty.
      _minCoord.Y = _minCoord.X = _maxCoord.Y = _maxCoord.X = double.NaN;
    }

    /// <summary>
    ///Gets or sets the value of the xmin coordinate.
    /// </summary>
    public double XMin
    {
      get
      {
        ValidateThread();
        return _minCoord.X;
      }
      set
      {
        ValidateThread();
        _minCoord.X = value;
        // This keeps min <= max by dragging the opposite bound along. Example: with XMin 0 and
        // XMax 10, setting XMin to 15 also sets XMax to 15, giving a width of 0. A NaN value fails
        // the comparison, so the other bound stays unchanged.
        if (value > _maxCoord.X)
          _maxCoord.X = value;
      }
    }

    /// <summary>
    ///Gets or sets the value of the xmax coordinate.
    /// </summary>
    public double XMax
    {
      get
      {
        ValidateThread();
        return _maxCoord.X;
      }
      set
      {
        ValidateThread();
        _maxCoord.X = value;
        // This mirrors XMin: with XMin 5, setting XMax to 2 also moves XMin to 2.
        if (value < _minCoord.X)
          _minCoord.X = value;
      }
    }

    /// <summary>
    ///Gets or sets the value of the ymin coordinate.
    /// </summary>
    public double YMin
    {
      get
      {
        ValidateThread();
        return _minCoord.Y;
      }
      set
      {
        ValidateThread();
        _minCoord.Y = value;
        // Same rule as XMin: a larger YMin pulls YMax up to it.
        if (value > _maxCoord.Y)
          _maxCoord.Y = value;
      }
    }

    /// <summary>
    ///Gets or sets the value of the ymax coordinate.
    /// </summary>
    public double YMax
    {
      get
      {
        ValidateThread();
        return _maxCoord.Y;
      }
      set
      {
        ValidateThread();
        _maxCoord.Y = value;
        // Same rule as XMax: a smaller YMax pulls YMin down to it.
        if (value < _minCoord.Y)
          _minCoord.Y = value;
      }
    }

    /// <summary>
    ///Gets or sets the value of the zmin coordinate.
    /// </summary>
    public double ZMin
    {
      get
      {
        ValidateThread();
        return _minCoord.Z;
      }
      set
      {
        ValidateThread();
        _minCoord.Z = value;
        // Assigning a Z bound also turns Z awareness on, even if the value is NaN.
        _hasZ = true;
        if (value > _maxCoord.Z)
          _maxCoord.Z = value;
      }
    }

    /// <summary>
    ///Gets or sets the value of the zmax coordinate.
    /// </summary>
    public double ZMax
    {
      get
      {
        ValidateThread();
        return _maxCoord.Z;
      }
      set
      {
        ValidateThread();
        _maxCoord.Z = value;
        _hasZ = true;
        if (value < _minCoord.Z)
          _minCoord.Z = value;
      }
    }

    /// <summary>
    ///Gets or sets the value of the mmin coordinate.
    /// </summary>
    public double MMin
    {
      get
      {
        ValidateThread();
        return _minCoord.M;
      }
      set
      {
        ValidateThread();
        _minCoord.M = value;
        // Assigning an M bound also turns M awareness on, even if the value is NaN.
        _hasM = true;
        if (value > _maxCoord.M)
          _maxCoord.M = value;
      }
    }

    /// <summary>
    ///Gets or sets the value of the mmax coordinate.
    /// </summary>
    public double MMax
    {
      get
      {
        ValidateThread();
        return _maxCoord.M;
      }
      set
      {
        ValidateThread();
        _maxCoord.M = value;
        _hasM = true;
        if (value < _minCoord.M)
          _minCoord.M = value;
      }
    }

    /// <summary>
    ///Sets an envelope's min and max x and y coordinates.
    /// </summary>
    /// <param name="coordinate1">A 2D coordinate struct that has the minimum X and Y values.</param>
    /// <param name="coordinate2">A 2D coordinate struct that has the maximum X and Y values.</param>
    public void SetXYCoords(Coordinate2D coordinate1, Coordinate2D coordinate2)
    {
      ValidateThread();
      // If either corner is empty, both stored corners are cleared and nothing is assigned. A
      // half-specified extent therefore becomes empty rather than partially set.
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
    ///Sets an envelope's min and max z coordinates.
    /// </summary>
    /// <param name="z1">A z value that could either be the minimum or the maximum z coordinate.</param>
    /// <param name="z2">A z value that could either be the minimum or the maximum z coordinate.</param>
    public void SetZCoords(double z1, double z2)
    {
      // No empty check is made here, unlike the X/Y path. Awareness is turned on after the values
      // are stored.
      EnvelopeBuilderEx.SetMinMax(z1, z2, WhichCoordinate.Z, ref _minCoord, ref _maxCoord);
      _hasZ = true;
    }

    /// <summary>
    ///Sets an envelope's min and max m coordinates.
    /// </summary>
    /// <param name="m1">An m value that could either be the minimum or the maximum m coordinate.</param>
    /// <param name="m2">An m value that could either be the minimum or the maximum m coordinate.</param>
    public void SetMCoords(double m1, double m2)
    {
      // Like SetZCoords, M awareness is set after the values are stored.
      EnvelopeBuilderEx.SetMinMax(m1, m2, WhichCoordinate.M, ref _minCoord, ref _maxCoord);
      _hasM = true;
    }

    /// <summary>
    /// <para>Determines whether the geometry is Z-aware.</para></summary>
    /// <remarks>If the geometry is Z-aware but has empty Z values it is not considered empty. The only way to make it empty is to call SetEmpty or use the default constructor.</remarks>
    public override bool HasZ
    {
      get
      {
        ValidateThread();
        return _hasZ;
      }
      set
      {
        ValidateThread();
        // Only the flag changes. Stored Z values are kept, so switching awareness off and on again
        // exposes the earlier values.
        _hasZ = value;
      }
    }

    /// <summary>
    /// <para>Determines whether the geometry is M-aware.</para></summary>
    /// <remarks>If the geometry is M-aware but has empty M values it is not considered empty. The only way to make it empty is to call SetEmpty or use the default constructor.</remarks>
    public override bool HasM
    {
      get
      {
        ValidateThread();
        return _hasM;
      }
      set
      {
        ValidateThread();
        // Only the flag changes; stored M values are kept.
        _hasM = value;
      }
    }

    /// <summary>
    ///The height of the envelope.
    ///</summary>
    public double Height
    {
      get
      {
        return EnvelopeBuilderEx.GetHeight(_minCoord, _maxCoord);
      }
    }

    /// <summary>
    ///The width of the envelope.
    ///</summary>
    public double Width
    {
      get
      {
        return EnvelopeBuilderEx.GetWidth(_minCoord, _maxCoord);
      }
    }

    /// <summary>
    ///The depth of the envelope.
    ///</summary>
    public double Depth
    {
      get
      {
        return EnvelopeBuilderEx.GetDepth(_minCoord, _maxCoord, HasZ);
      }
    }

    /// <summary>
    ///Gets or sets the value of the mappoint coordinates.
    ///</summary>
    public MapPoint Center
    {
      get
      {
        ValidateThread();
        Coordinate2D coord = CenterCoordinate;
        return coord.ToMapPoint();
      }
      set
      {
        // The null and empty-point checks run before ValidateThread, so these argument errors are
        // raised first.
        if (value == null)
          throw new ArgumentNullException();

        if (value.IsEmpty)
          throw new GeometryObjectException(-2147220990, null);

        ValidateThread();
        CenterCoordinate = value.Coordinate2D;
      }
    }

    /// <summary>
    ///Gets or sets the value of the center coordinates.
    ///</summary>
    ///<remarks>This property is retained for legacy reasons. Please use the <see cref="P:ArcGIS.Core.Geometry.EnvelopeBuilder.Center" /> method.</remarks>
    public Coordinate2D CenterCoordinate
    {
      get
      {
        ValidateThread();
        // Reading the center of an empty envelope throws instead of returning NaN. Center inherits
        // this because its getter goes through here.
        if (IsEmpty)
        {
          throw new GeometryObjectException(-2147220990, null);
        }
        else
        {
          // The center is the midpoint of each axis; for example, X from 0 to 10 gives 5.
          return new Coordinate2D((_minCoord.X + _maxCoord.X) / 2.0, (_minCoord.Y + _maxCoord.Y) / 2.0);
        }
      }
      set
      {
        ValidateThread();
        // NaN is rejected before the empty check, so a NaN center throws even on an empty builder.
        // A valid center on an empty builder is ignored without error, since there is no extent to
        // move.
        if (Double.IsNaN(value.X) || Double.IsNaN(value.Y))
          throw new ArgumentException();

        if (IsEmpty)
          return;

        //compute the current center
        double cxNew = value.X;
        double cyNew = value.Y;
        double cxOld = (_minCoord.X + _maxCoord.X) / 2.0;
        double cyOld = (_minCoord.Y + _maxCoord.Y) / 2.0;

        // The extent is translated, not resized, so width and height are preserved and Z/M are
        // untouched. Example: min (0,0) and max (10,4) give a center of (5,2). A new center of
        // (8,3) gives dx 3 and dy 1, moving the corners to (3,1) and (13,5).
        double dx = cxNew - cxOld;
        double dy = cyNew - cyOld;

        _minCoord.X += dx;
        _maxCoord.X += dx;
        _minCoord.Y += dy;
        _maxCoord.Y += dy;
      }
    }

    /// <summary>
    /// Expands an envelope's XY dimensions along x and y axis by the specified amount or ratio.
    /// </summary>
    /// <param name="dx">Expansion factor along x axis. If asRatio is true, then the specified expansion is applied as a ratio of the envelope's width. If asRatio is false, the envelope is expanded by dx on either side, where negative values are allowed for contracting the envelope. If the resulting width is negative, the envelope is set inside-out. </param>
    /// <param name="dy">Expansion factor along y axis. If asRatio is true, then the specified expansion is applied as a ratio of the envelope's height. If asRatio is false, the envelope is expanded by dy above and below, where negative values are allowed for contracting the envelope. If the resulting height is negative, the envelope is set inside-out. </param>
    /// <param name="asRatio">If True, multiply width by dx and height by dy. If False, expand envelope by dx and dy.</param>
    /// <exception cref="T:System.ArgumentException">Thrown if envelope is empty.</exception>
    /// <exception cref="T:ArcGIS.Core.Geometry.Exceptions.GeometryObjectException">Thrown if the geometry is empty or of the wrong geometry type</exception>
    /// <exception cref="T:ArcGIS.Core.Geometry.Exceptions.GeometryException">Thrown if an envelope internal exception is encountered.</exception>
    public void Expand(double dx, double dy, bool asRatio)
    {
      ValidateThread();
      try
        {
          // This XY-only call passes dz as 0.0 and false where the XYZ overload passes dz and
          // true. Both corners are updated in place through ref, and COM errors are translated so
          // callers see geometry exceptions.
          ArcGIS.Core.Internal.Interop.Envelope.Expand(dx, dy, 0.0, asRatio, false, ref _minCoord, ref _maxCoord);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
    }

    /// <summary>
    /// Expands an envelope's xyz dimensions along x, y, and z axes by the specified amount or ratio.
    /// </summary>
    /// <param name="dx">Expansion factor along x axis. If asRatio is true, then the specified expansion is applied as a ratio of the envelope's width. If asRatio is false, the envelope is expanded by dx on either side, where negative values are allowed for contracting the envelope. If the resulting width is negative, the envelope is set inside-out.</param>
    /// <param name="dy">Expansion factor along y axis. If asRatio is true, then the specified expansion is applied as a ratio of the envelope's height. If asRatio is false, the envelope is expanded by dy above and below, where negative values are allowed for contracting the envelope. If the resulting height is negative, the envelope is set inside-out.</param>
    /// <param name="dz">Expansion factor along z axis. If asRatio is true, then the specified expansion is applied as a ratio of the envelope's depth. If asRatio is false, the envelope is expanded by dz in front and behind, where negative values are allowed for contracting the envelope. If the resulting depth is negative, the envelope is set inside-out.</param>
    /// <param name="asRatio">If True, multiply width by dx and height by dy and depth by dz. If False, expand envelope by dx and dy and dz.</param>
    /// <exception cref="T:System.ArgumentException">Thrown if envelope is empty.</exception>
    /// <exception cref="T:ArcGIS.Core.Geometry.Exceptions.GeometryObjectException">Thrown if the geometry is empty or of the wrong geometry type</exception>
    /// <exception cref="T:ArcGIS.Core.Geometry.Exceptions.GeometryException">Thrown if an envelope internal exception is encountered.</exception>
    public void Expand(double dx, double dy, double dz, bool asRatio)
    {
      ValidateThread();
      // A non-Z-aware builder fails here, before any native call is made.
      if (!this.HasZ)
        throw new InvalidOperationException(GeometryResources.InvalidOperationGeometryNotZAware);
      try
        {
          // The same native call as the XY overload, but with dz and true.
          ArcGIS.Core.Internal.Interop.Envelope.Expand(dx, dy, dz, asRatio, true, ref _minCoord, ref _maxCoord);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
    }

    /// <summary>
    ///Unions the envelope with another envelope that has the same spatial reference.
    ///</summary>
    ///<param name="envelope">The envelope that is being unioned to this envelope.</param>
    ///<exception cref="T:System.ArgumentException">Thrown if the envelope is not a valid envelope or the spatial reference is not valid.</exception>
    public Envelope Union(Envelope envelope)
    {
      // A temporary Envelope is built from the current fields on every call, with HasID false, and
      // the builder itself is not changed. The result is cast with 'as', so a result that is not
      // an envelope comes back as null.
      return GeometryEngine.Instance.Union(
                new Envelope(_minCoord, _maxCoord, this.SpatialReference, HasZ, HasM, false), envelope) as Envelope;
    }

    /// <summary>
    ///Intersects the envelope with the given envelope that has the same spatial reference.
    ///</summary>
    ///<param name="envelope">The envelope with which to intersect this envelope.</param>
    ///<exception cref="T:System.ArgumentException">Thrown if the envelope is not a valid envelope or the spatial reference is not valid.</exception>
    public Envelope Intersection(Envelope envelope)
    {
      // This uses the same snapshot as Union, so this builder keeps its extent; a non-envelope
      // result becomes null.
      return GeometryEngine.Instance.Intersection(
                new Envelope(_minCoord, _maxCoord, this.SpatialReference, HasZ, HasM, false), envelope) as Envelope;
    }

    /// <summary>
    ///Tests if the envelope intersects with the given envelope that has the same spatial reference.
    ///</summary>
    public bool Intersects(Envelope envelope)
    {
      // The test runs against a snapshot of the current fields, so it reflects any unsaved builder
      // edits.
      return GeometryEngine.Instance.Intersects(
                new Envelope(_minCoord, _maxCoord, this.SpatialReference, HasZ, HasM, false), envelope);
    }

    /// <summary>
    /// Converts the builder representation object to an instance of the corresponding immutable class.
    /// </summary>
    /// <exception cref="T:ArcGIS.Core.Geometry.Exceptions.GeometryObjectException">Thrown if the geometry is empty or of the wrong geometry type</exception>
    /// <remarks>Use this method when you want to discard the mutable builder and get a non-mutable geometry object.</remarks>
    public override Envelope ToGeometry()
    {
      return ToGeometry(_sr);
    }
    
    #region Implementation

    private void InitCoords()
    {
      _minCoord.SetDefault();
      _maxCoord.SetDefault();
    }

    internal EnvelopeBuilder(Envelope envelope, bool getHandle)
    {
      if (envelope == null)
        throw new ArgumentNullException();

      ValidateThread();
      _minCoord = envelope.MinCoordinate;
      _maxCoord = envelope.MaxCoordinate;
      _hasZ = envelope.HasZ;
      _hasM = envelope.HasM;
      _sr = envelope.SpatialReference;

      // With getHandle the builder is also backed by a native object. Construct() must run before
      // the SpatialReference assignment, because the SpatialReferenceImpl setter only forwards to
      // the base class once _handle is non-zero. In the opposite order the native object would get
      // no spatial reference. The managed fields above are still copied, so both representations
      // start from the same extent.
      if (getHandle)
      {
        Construct();
        this.SpatialReference = envelope.SpatialReference; //handle it via the base class
        try
        {
          ArcGIS.Core.Internal.Interop.Envelope.PutCoordsAndAttributes(_handle, envelope.MinCoordinate, envelope.MaxCoordinate);
        }
        catch (COMException ex)
        {
          throw GeometryExceptionTranslator.TranslateException(ex);
        }
      }
    }

    internal static Envelope FromCIMGeometry(ArcGIS.Core.Internal.CIM.Geometry CIMGeom)
    {
      // As in FromJson, a CIM geometry of another type is rejected, not converted.
      var geom = GeometryBuilder<Envelope>.FromCIMGeometry(CIMGeom);
      if (geom is Envelope)
        return geom as Envelope ;
      else
        throw new GeometryObjectException(-2147220982, null);
    }

    /// <summary>
    /// Only the base constructor runs; managed corners, flags and _sr stay at their initial values.
    /// </summary>
    internal EnvelopeBuilder(IntPtr handle) : base(handle) { }

    internal override Envelope ToGeometry(SpatialReference sr)
    {
      ValidateThread();

            // An explicit spatial reference wins. Null falls back to the builder's own _sr, so
            // ToGeometry() and ToGeometry(null) behave alike.
            if (sr == null)
                sr = _sr;

      // Without a native handle, the envelope is built from the managed corners and flags. HasID
      // is always false on this path.
      if (_handle == IntPtr.Zero)
        return new Envelope(_minCoord, _maxCoord, sr, _hasZ, _hasM, false);

            // With a handle, the managed corners are not read; the result comes from the native
            // buffer. When neither the argument nor _sr gave a spatial reference, the out overload
            // supplies the one stored in the buffer.
            var res = (sr == null) ? Internal.Utilities.BufferFromHandle(_handle, out sr) : Internal.Utilities.BufferFromHandle(_handle);

            return new Envelope(res, sr, false);
    }

    protected override bool IsEmptyImpl
    {
      get
      {
        ValidateThread();

        // The builder counts as empty when either corner is empty.
        return _minCoord.IsEmpty || _maxCoord.IsEmpty;
      }
    }

    protected override SpatialReference SpatialReferenceImpl
    {
      get
      {
        ValidateThread();

        // A builder without a native handle reports the managed copy. With a handle, the native
        // object's reference is returned instead.
        if (_handle == IntPtr.Zero) return _sr;

        return base.SpatialReferenceImpl;
      }
      set 
      {  
        ValidateThread();

        // _sr is updated in every case so that handle-less paths (ToGeometry and the getter) see
        // the new value. The base class is only involved once a native object exists.
        _sr = value;

        if (_handle == IntPtr.Zero)
          return;

        base.SpatialReferenceImpl = value;
      }
    }

    /// <summary>
    /// Makes a clone of the builder representation object.
    /// </summary>
    /// <returns>A clone of the builder representation object</returns>
    /// <exception cref="T:System.InvalidOperationException">Thrown if a deep copy of the geometry cannot be created.</exception>
    /// <remarks>Use this method to create identical copy of this builder that can be modified without any changes to the original instance.</remarks>
    public EnvelopeBuilder Clone()
    {
      // ValidateGeometryCall(true) runs first, so the native clone is only attempted after that
      // check. COM failures from the clone are rethrown as geometry exceptions.
      ValidateGeometryCall(true); //ensure the handle is valid;

      EnvelopeBuilder clone = null;
      try
      {
        // The clone is wrapped around a cloned native handle through the IntPtr constructor, which
        // only runs the base constructor. Its managed corners, flags and _sr therefore start from
        // their initial values rather than from this builder.
        clone = new EnvelopeBuilder(ArcGIS.Core.Internal.Interop.Unknown.Clone(_handle));
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }

      return clone;
    }

    #endregion
  }
}

using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Represents the abstract <see cref="Geometry"/> class.
  /// </summary>
  public abstract class Geometry
  {
    /// <summary>
    /// The reference may exist without properties; the SpatialReference property then reports null.
    /// </summary>
    internal SpatialReference _sr;

    internal bool _knownSimple;
    internal bool _knownSimpleOgc;
    internal bool _knownMSimple;
    internal bool _knownNonSimple;

    internal NonSimpleReason _nonSimpleReason = NonSimpleReason.Undetermined;

    // Property flags
    private short _flags;
    private const short cHasZ = 1;
    private const short cHasM = 2;
    private const short cHasID = 4;
    private const short cRecycling = 8;

    /// <summary>
    /// Shared lock object for derived classes.
    /// </summary>
    private protected object lockThis = new object();

    #region Protected Constructors

    internal Geometry(SpatialReference sr, bool knownSimple)
    {
      _sr = sr;
      _knownSimple = knownSimple;
    }

    internal Geometry(SpatialReferenceProperties srProps)
    {
      _sr = SpatialReference.Create(srProps);
    }

    #endregion

    public abstract bool IsEmpty { get; }

    #region Public Properties

    #region Spatial Reference

    /// <summary>
    /// Access to this <see cref="Geometry"/> <see cref="SpatialReference"/>
    /// </summary>
    public SpatialReference SpatialReference
    {
      get
      {
        // A reference with no properties is treated as having no spatial reference.
        if (_sr != null && !_sr.SpatialReferenceProps.HasValue)
          return null;

        return _sr;
      }
    }

    #endregion

    /// <summary>
    /// Returns the extent of the <see cref="Geometry"/>.
    /// </summary>
    /// <returns>
    /// Returns the <see cref="Envelope"/> of the <see cref="Geometry"/>.
    /// </returns>
    public abstract Envelope Extent { get; }

    #region IsSimple Property

    /// <summary>
    /// Returns true if the geometry is deemed simple, false otherwise. This method tells if the geometry is ogc simple.
    /// </summary>
    public bool IsKnownSimple
    {
      get
      {
        // OGC simplicity implies simplicity, so either getter sets the weaker flag when the
        // stronger one is set.
        if (_knownSimpleOgc)
          _knownSimple = true;
        return _knownSimple;
      }
    }

    /// <summary>
    /// Returns true if the geometry is OGC simple, false otherwise.
    /// </summary>
    public bool IsKnownSimpleOgc
    {
      get
      {
        if (_knownSimpleOgc)
          _knownSimple = true;
        return _knownSimpleOgc;
      }
    }

    /// <summary>
    /// Returns true if the geometry is known M-simple, false otherwise.
    /// Doesn't determine unknown geometries.
    /// </summary>
    public bool IsKnownMSimple
    {
      get { return _knownMSimple; }
    }

    #endregion

    /// <summary>
    /// Dimension of the <see cref="Geometry"/>.
    /// </summary>
    public int Dimension
    {
      get
      {
        switch (GeometryType)
        {
          case GeometryType.Point:
          case GeometryType.Multipoint:
            return 0;
          case GeometryType.Polyline:
            return 1;
          case GeometryType.Polygon:
          case GeometryType.Envelope:
          case GeometryType.Multipatch:
            return 2;
          case GeometryType.GeometryBag:
            throw new NotImplementedException(string.Format(GeometryResources.NotImplemented, "GeometryBag"));
          case GeometryType.Unknown:
          default:
            {
              return -1;
            }
        }
      }
    }

    /// <summary>
    /// Returns the total number of points in the Geometry
    /// <remarks>
    /// Use a PointCollection to enumerate over the points in the geometry.
    /// </remarks>
    /// </summary>
    public abstract int PointCount { get; }

    #region Z-awareness

    /// <summary>
    /// Indicates whether this geometry has Z values.
    /// </summary>
    public bool HasZ
    {
      get { return _isZAware; }
    }

    #endregion

    #region M-awareness

    /// <summary>
    /// Indicates whether this geometry has M values.
    /// </summary>
    public bool HasM
    {
      get { return _isMAware; }
    }

    #endregion

    #region ID-awareness

    /// <summary>
    /// Indicates whether this geometry has IDs.
    /// </summary>
    public bool HasID
    {
      get { return _isIDAware; }
    }

    #endregion

    /// <summary>
    /// Length in the <see cref="SpatialReference"/> units.
    /// </summary>
    public virtual double Length
    {
      get { return 0; }
    }

    /// <summary>
    /// The type of geometry.
    /// </summary>
    public abstract GeometryType GeometryType { get; }

    #endregion

    #region Public Methods

    // to be implemented by subclasses

    /// <summary>
    /// Exports the Geometry to an <see cref="esriShapeBuffer"/>.
    /// </summary>
    /// <returns>
    /// Returns a byte buffer that contains the shape data.
    /// </returns>
    public abstract byte[] ToEsriShape();

    /// <summary>
    /// Exports the Geometry to an <see cref="esriShapeBuffer"/> given an existing shapeBuffer.
    /// </summary>
    /// <param name="shapeBuffer">shapeBuffer is a byte buffer that contains shape data. The buffer comes by reference and is expanded as needed. </param>
    /// <returns>
    /// Returns the number of bytes used in the buffer.
    /// If the buffer was re-allocated, the new size in bytes. If no vertices are present to export, this method will return 0.
    /// </returns>
    /// <remarks>
    /// The input buffer is re-used and re-allocated. The re-allocated buffer is returned.
    /// </remarks>
    public abstract long ToEsriShape(ref byte[] shapeBuffer);

    /// <summary>
    /// The Geometry Equals method compares two geometries and will return true when the corresponding sequential vertices of the two geometries form the same sequence.
    /// This method is a geometric comparison and it is not affected by differences in spatial reference.
    /// </summary>
    /// <param name="other">Input <see cref="Geometry"/> comparee.</param>
    /// <returns>Returns <c>true</c> when the vertices in both input geometries form the same sequence. Returns <c>false</c> otherwise.</returns>
    public bool IsEqual(Geometry other)
    {
      // PropertiesAreEqual returns 0 (not equal), 1 (equal) or -1 (undecided); only -1 goes on to
      // the vertex comparison in the subclass.
      int propsAreEqual = PropertiesAreEqual(other);
      if (propsAreEqual == 0)
        return false;
      if (propsAreEqual == 1)
        return true;

      return IsEqualImpl(other);
    }

    /// <summary>
    /// Returns the JSON representation of the Geometry.
    /// </summary>
    /// <param name="skipSR">skipSR is a boolean indicating whether to include the <see cref="SpatialReference"/> in the JSON output.</param>
    /// <returns>
    /// Returns a <c>String</c> containing the JSON representation of the Geometry.
    /// </returns>
    public string ToJson(bool skipSR = false)
    {
      string jsonString = null;

      try
      {
        using (var geomHandle = GeometryHandle.CreateWithSR(this))
        {
          var aoGeom = geomHandle.GetIntPtr();
          jsonString = Interop.GeometryEngine.GEExportToJSON(aoGeom, skipSR);
        }
      }
      catch (COMException comEx)
      {
        throw GeometryExceptionTranslator.TranslateException(comEx);
      }

      return jsonString;
    }

    public string ToXml()
    {
      string xmlString;
      string inputSRWKT;
      string outputVCSWKT;
      // The vertical WKT from the one reference fills the VCS argument of the XML export.
      var srTiny = Utilities.GetSRTinyAndWkt(_sr, out inputSRWKT, out outputVCSWKT);
      try
      {
        // The final flag makes an Envelope export as an envelope rather than as a polygon buffer.
        xmlString = Interop.Geometry.GeometryBufferToXML(
          ArcGIS.Core.Internal.Utilities.BufferFromGeometry(this), false, srTiny,
          inputSRWKT, outputVCSWKT, this.GeometryType == GeometryType.Envelope);
      }
      catch (COMException comEx)
      {
        throw GeometryExceptionTranslator.TranslateException(comEx);
      }

      return xmlString;
    }

    /// <summary>
    /// Creates a clone of this Geometry. When a geometry is not recycling, Clone() will return a reference to <c>this</c>.
    /// </summary>
    /// <returns>
    /// Returns an cloned Geometry object of the same dynamic type as the originating Geometry. For example, if a Polyline is cloned, a Polyline instance will be returned.
    /// </returns>
    public Geometry Clone()
    {

      // A geometry that is not recycling is shared, not copied, because only recycling instances
      // get their contents replaced later.
      if (!_isRecycling)
        return this;
      return FullCloneInternal();
    }

    /// <summary>
    /// Checks run before any state changes: a positive size, recycling mode, and a buffer of the
    /// same geometry type. Z and M are cleared so the subclass can set them from the new buffer.
    /// </summary>
    protected void ResetBaseForRecycling(byte[] buffer, long bufferSize, SpatialReference sr)
    {
      if (bufferSize <= 0)
        throw new Exceptions.GeometryInvalidBufferSizeException();
      if (!_isRecycling)
        throw new Exceptions.GeometryRecyclingException(_isRecycling);
      if (GeometryType != ShapeBufferHelper.GetGeometryType(buffer, 0))
        throw new ArgumentException(ArcGIS.Core.Geometry.GeometryResources.UnsupportedGeometryType);
      _sr = sr;
      _isZAware = _isMAware = false;
    }

    #endregion

    #region Interop

    internal abstract long BufferSize { get; }

    internal abstract MitaDorType mitaDorType { get; }

    internal abstract void ResetForRecycling(byte[] EsriShapeBuffer, long bufferSize, SpatialReference sr);

    #endregion

    #region IPersist

    [EditorBrowsable(EditorBrowsableState.Never)] // Support hiding of non user-facing implementation details.
    protected Guid GetCLSID()
    {
      return Guid.Parse("1b07790d-38c5-11d0-92d2-00805f7c28b0");
    }

    #endregion

    #region Internal Methods

    internal ArcGIS.Core.Internal.CIM.Geometry ToCIMGeometry()
    {
      // ToCIMGeometry relies on ToXml producing XML that the CIM type for this geometry can read.
      string xml = this.ToXml();
      MitaDorType gt = (MitaDorType)ArcGIS.Core.Internal.Utilities.GetMitaDorType(this);
      ArcGIS.Core.Internal.CIM.Geometry geomCIM = null;
      switch (gt)
      {
        case MitaDorType.esriEnvelope:
          geomCIM = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<EnvelopeN>(xml, false);
          break;
        case MitaDorType.esriPoint:
          geomCIM = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<PointN>(xml, false);
          break;
        case MitaDorType.esriPolyline:
          geomCIM = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<PolylineN>(xml, false);
          break;
        case MitaDorType.esriPolygon:
          geomCIM = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<PolygonN>(xml, false);
          break;
        case MitaDorType.esriMultipoint:
          geomCIM = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<MultipointN>(xml, false);
          break;
        case MitaDorType.esriMultipatch:
          geomCIM = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<MultiPatchN>(xml, false);
          break;
        // A null geometry type gives a null CIM result instead of an exception.
        case MitaDorType.esriNull:
          break;
        default:
          throw new ArgumentException(ArcGIS.Core.Geometry.GeometryResources.UnsupportedGeometryType);
      }

      return geomCIM;
    }

    internal CoreObjectsBase CoreObjectBase => ToCoreObjectsBase();

    internal abstract CoreObjectsBase ToCoreObjectsBase();
    internal abstract CoreObjectsBase ToCoreObjectsBase(bool validateThread);

    internal IntPtr Handle => Interop.GetHandle(ToCoreObjectsBase());

    internal IntPtr GetHandle(bool validateThread)
    {
      return Interop.GetHandle(ToCoreObjectsBase(validateThread));
    }

    internal static Geometry GeometryFromBuffer(byte[] buffer, SpatialReferenceProperties srProps, bool knownSimple, bool returnAsEnvelope = false)
    {
      SpatialReference sr = SpatialReference.Create(srProps);
      return GeometryFromBuffer(buffer, sr, knownSimple, returnAsEnvelope);
    }

    internal static Geometry GeometryFromAOHandle(IntPtr aoGeom, SpatialReference sr)
    {
      if (aoGeom == IntPtr.Zero)
        return null;

      // Extract the buffer
      byte[] buffer;
      bool pbSimple;
      bool isEnvelope;
      // The engine reports envelopes with the polygon shape type, so the returned flag is what
      // separates Envelope from Polygon.
      isEnvelope = Interop.GeometryEngine.GEGeometryToBuffer(aoGeom, out buffer, out pbSimple);

      GeometryType gt = ShapeBufferHelper.GetGeometryType(buffer, 0);
      switch (gt)
      {
        case GeometryType.Point: return new MapPoint(buffer, sr);
        case GeometryType.Multipoint: return new Multipoint(buffer, sr, pbSimple);
        case GeometryType.Polyline: return new Polyline(buffer, sr, pbSimple);
        case GeometryType.Polygon:
          if (isEnvelope)
            return new Envelope(buffer, sr, pbSimple);
          return new Polygon(buffer, sr, pbSimple);
        case GeometryType.Multipatch: return new Multipatch(buffer, sr, pbSimple);
        case GeometryType.GeometryBag: return new GeometryBag(buffer, sr, pbSimple);
        default:
          throw new ApplicationException(String.Format("DEBUG: Not a buffer shape type {0}", gt.ToString()));
      }
    }

    /// <summary>
    /// A null buffer returns null. Here returnAsEnvelope decides between Envelope and Polygon,
    /// because a buffer alone cannot tell them apart.
    /// </summary>
    internal static Geometry GeometryFromBuffer(byte[] buffer, SpatialReference sr, bool knownSimple, bool returnAsEnvelope = false)
    {
      if (buffer == null)
        return null;
      GeometryType gt = ShapeBufferHelper.GetGeometryType(buffer, 0);
      switch (gt)
      {
        case GeometryType.Point: return new MapPoint(buffer, sr);
        case GeometryType.Multipoint: return new Multipoint(buffer, sr, knownSimple);
        case GeometryType.Polyline: return new Polyline(buffer, sr, knownSimple);
        case GeometryType.Polygon:
          if (returnAsEnvelope)
            return new Envelope(buffer, sr, knownSimple);
          return new Polygon(buffer, sr, knownSimple);
        case GeometryType.Multipatch: return new Multipatch(buffer, sr, knownSimple);
        case GeometryType.GeometryBag: return new GeometryBag(buffer, sr, knownSimple);
        default:
          throw new ApplicationException(String.Format("DEBUG: Not a buffer shape type {0}", gt.ToString()));
      }
    }

    /// <summary>
    /// Multipatch and any type not listed have no recycling form and throw.
    /// </summary>
    internal static Geometry CreateRecyclingGeometry(GeometryType geometryType)
    {
      switch (geometryType)
      {
        case GeometryType.Point: return new MapPoint(true);
        case GeometryType.Multipoint: return new Multipoint(true);
        case GeometryType.Polyline: return new Polyline(true);
        case GeometryType.Polygon: return new Polygon(true);
        case GeometryType.Envelope: return new Envelope(true);
        case GeometryType.Multipatch: throw new NotImplementedException();
        default:
          throw new ApplicationException(String.Format("DEBUG: Not a shape type {0}", geometryType.ToString()));
      }
    }

    internal virtual bool IsMultipart
    {
      get { return false; }
    }

    internal virtual bool IsAccelerated()
    {
      return false;
    }

    // when toggling, don't want to use the regular clone methods because they
    // might reference a recycling container or result in its not being treated as a clone...
    internal Geometry CloneForAcceleration()
    {
      return FullCloneInternal();
    }

    internal virtual bool CanBeAcceleratedForRelOps()
    {
      return false;
    }
    #endregion

    #region RelOpsAcceleration

    internal virtual AcceleratorHandle GetAcceleratorHandle()
    {
      throw new NotImplementedException();
    }

    internal virtual void Accelerate()
    {
    }

    internal virtual void Deaccelerate()
    {
    }
    #endregion

    #region Protected Methods - Help for equality comparison implementations

    private protected bool _isZAware
    {
      get { return (_flags & cHasZ) != 0; }

      set
      {
        if (value)
          _flags |= cHasZ;
        else
          _flags &= ~cHasZ;
      }
    }

    private protected bool _isMAware
    {
      get { return (_flags & cHasM) != 0; }

      set
      {
        if (value)
          _flags |= cHasM;
        else
          _flags &= ~cHasM;
      }
    }

    private protected bool _isIDAware
    {
      get { return (_flags & cHasID) != 0; }

      set
      {
        if (value)
          _flags |= cHasID;
        else
          _flags &= ~cHasID;
      }
    }

    private protected bool _isRecycling
    {
      get { return (_flags & cRecycling) != 0; }
      set  // DO NOT MAKE THIS PUBLIC
      {
        if (value)
          _flags |= cRecycling;
        else
          _flags &= ~cRecycling;
      }
    }

    /// <summary>
    /// Return -1 if comparision wasn't exact. 0 if false, and 1 if true.
    /// </summary>
    private int PropertiesAreEqual(Geometry other)
    {
      if (other == null)
        return 0;

      // for performance reason
      if ((object)this == (object)other)
        return 1;

      if (GeometryType != other.GeometryType)
        return 0;

      if (HasZ != other.HasZ)
        return 0;

      if (HasM != other.HasM)
        return 0;

      if (HasID != other.HasID)
        return 0;

      if (PointCount != other.PointCount)
        return 0;

      bool isEmpty = IsEmpty;
      if (isEmpty != other.IsEmpty)
        return 0;

      // AreEqual may return false when both references are null, so two null references still
      // count as a match.
      if (!SpatialReference.AreEqual(SpatialReference, other.SpatialReference, false, true))
      {
        // earlier return value, is that SRs are null - can't be tested above because of static
        // method...
        if (SpatialReference != null || other.SpatialReference != null)
          return 0;
      }

      // Two empty geometries that match on every property above are equal with no vertex check.
      if (isEmpty)
        return 1;

      return -1;
    }

    #endregion

    protected abstract bool IsEqualImpl(Geometry other);

    internal abstract Geometry FullCloneInternal();
  }
}

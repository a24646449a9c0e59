using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Geometry.Exceptions;
using ArcGIS.Core.Internal.CIM;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Utilities = ArcGIS.Core.Internal.Utilities;

namespace ArcGIS.Core.Internal.Geometry
{
  using Geometry = ArcGIS.Core.Geometry.Geometry;

  /// <summary>
  /// Base class for all geometry builders
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public abstract class GeometryBuilder<T> : CoreObjectsBase
    where T : Geometry
  {
    /// <summary>
    /// Create a Geometry from the builder.
    /// </summary>
    /// <returns>Geometry</returns>
    public abstract T ToGeometry();
    internal abstract T ToGeometry(SpatialReference sr);

    /// <summary>
    /// Gets the type of this geometry.
    /// </summary>
    /// <value>The type of the geometry.</value>
    public abstract ArcGIS.Core.Geometry.GeometryType GeometryType { get; }

    object lockThis = new object();

    /// <summary>
    /// Constructor for the Geometry Builder
    /// </summary>
    public GeometryBuilder()
    {
    }

    /// <summary>
    /// Gets or sets the spatial reference.
    /// </summary>
    /// <value>The spatial reference.</value>
    public SpatialReference SpatialReference
    {
      get { return SpatialReferenceImpl; }
      set { SpatialReferenceImpl = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance has z.
    /// </summary>
    /// <value><c>true</c> if this instance has z; otherwise, <c>false</c>.</value>
    public virtual bool HasZ
    {
      get
      {
        ValidateGeometryCall();
        try
        {
          return Interop.Geometry.GetZAware(_handle);
        }
        catch(COMException comexp)
        {
          throw GeometryExceptionTranslator.TranslateException(comexp);
        }
      }
      set
      {
        ValidateGeometryCall();
        // Z, M and ID flags can only be set on a bag builder after it holds geometries; on an
        // empty one this throws.
        if(this is GeometryBagBuilder && this.IsEmpty)
        {
          throw new NotImplementedException("The method is not implemented for empty GeometryBagBuilder");
        }
        try
        {
          Interop.Geometry.SetZAware(_handle, value);
        }
        catch(COMException comexp)
        {
          throw GeometryExceptionTranslator.TranslateException(comexp);
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance has m.
    /// </summary>
    /// <value><c>true</c> if this instance has m; otherwise, <c>false</c>.</value>
    public virtual bool HasM
    {
      get
      {
        ValidateGeometryCall();
        try
        {
          return Interop.Geometry.GetMAware(_handle);
        }
        catch(COMException comexp)
        {
          throw GeometryExceptionTranslator.TranslateException(comexp);
        }
      }
      set
      {
        ValidateGeometryCall();
        if(this is GeometryBagBuilder && this.IsEmpty)
        {
          throw new NotImplementedException("The method is not implemented for empty GeometryBagBuilder");
        }
        try
        {
          Interop.Geometry.SetMAware(_handle, value);
        }
        catch(COMException comexp)
        {
          throw GeometryExceptionTranslator.TranslateException(comexp);
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance has ID.
    /// </summary>
    /// <value><c>true</c> if this instance has ID; otherwise, <c>false</c>.</value>
    public virtual bool HasID
    {
      get
      {
        ValidateGeometryCall();
        try
        {
          return Interop.Geometry.GetIDAware(_handle);
        }
        catch(COMException comexp)
        {
          throw GeometryExceptionTranslator.TranslateException(comexp);
        }
      }
      set
      {
        ValidateGeometryCall();
        if(this is GeometryBagBuilder && this.IsEmpty)
        {
          throw new NotImplementedException("The method is not implemented for empty GeometryBagBuilder");
        }
        try
        {
          Interop.Geometry.SetIDAware(_handle, value);
        }
        catch(COMException comexp)
        {
          throw GeometryExceptionTranslator.TranslateException(comexp);
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is empty.
    /// </summary>
    /// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
    public bool IsEmpty
    {
      get
      {
        // Routed through the virtual IsEmptyImpl so derived builders can override how emptiness is
        // decided.
        return IsEmptyImpl;
      }
    }

    /// <summary>
    /// Sets the geometry to an empty geometry.
    /// </summary>
    public virtual void SetEmpty()
    {
      ValidateGeometryCall();
      try
      {
        Interop.Geometry.SetEmpty(_handle);
      }
      catch(COMException comexp)
      {
        throw GeometryExceptionTranslator.TranslateException(comexp);
      }
    }

    /// <summary>
    /// Converts a Json string to Geometry.
    /// </summary>
    /// <param name="jsonString">The json string representation of the Geometry.</param>
    /// <returns>The Geometry created from the json string.</returns>
    /// <exception cref="ArgumentNullException">jsonString parameter is null or empty</exception>
    protected static Geometry FromJson(string jsonString)
    {
      if(String.IsNullOrEmpty(jsonString))
      {
        // Empty text is treated the same as null.
        throw new ArgumentNullException();
      }
      // Unlike FromJsonInternal, this does not validate the calling thread.
      return GeometryEngine.Instance.ImportFromJson(JsonImportFlags.JsonImportDefaults, jsonString);
    }

    /// <summary>
    /// Converts an Xml string to a Geometry
    /// </summary>
    /// <param name="xmlString">The XML string representation of a Geometry.</param>
    /// <returns>The Geometry parsed from the xml string.</returns>
    /// <exception cref="T:System.ArgumentNullException">xmlString parameter is null or empty</exception>
    protected static Geometry FromXML(string xmlString)
    {
      if(String.IsNullOrEmpty(xmlString))
      {
        throw new ArgumentNullException();
      }
      SpatialReferenceProperties srProps = new SpatialReferenceProperties();
      bool hasZ;
      bool hasM;
      byte[] buffer;
      try
      {
        // Z and M awareness come from the XML itself and are passed on with the buffer.
        buffer = Interop.Geometry.XMLToGeometryBuffer(xmlString, out srProps, out hasZ, out hasM);
      }
      catch(COMException comexp)
      {
        throw GeometryExceptionTranslator.TranslateException(comexp);
      }
      return Geometry.GeometryFromBuffer(buffer, srProps, hasZ, hasM);
    }

    /// <summary>
    /// Builds a geometry from a CIM geometry.
    /// </summary>
    /// <param name="cimGeom">The cim geom.</param>
    /// <returns>Geometry</returns>
    protected static Geometry FromCIMGeometry(ArcGIS.Core.Internal.CIM.Geometry cimGeom)
    {
      // Goes through FromXML, so the same empty-text and error handling apply.
      return FromXML(XmlUtil.SerializeCartoXObject(cimGeom));
    }

    /// <summary>
    /// Creates the Geometry from the input EsriShape buffer
    /// </summary>
    /// <param name="esriShapeBuffer">Shape buffer.</param>
    /// <param name="spatialReference">The spatial reference that will be associated with the geometry</param>
    /// <returns>Geometry</returns>
    /// <exception cref="T:System.ArgumentNullException">If esriShapeBuffer is null</exception>
    protected static Geometry FromEsriShape(byte[] esriShapeBuffer, SpatialReference spatialReference = null)
    {
      if(esriShapeBuffer == null)
      {
        throw new ArgumentNullException();
      }
      // Shapes read this way are never marked known-simple and never get IDs.
      bool isKnownSimple = false;
      bool hasID = false;
      return Geometry.GeometryFromBuffer(esriShapeBuffer, spatialReference,
          isKnownSimple, hasID);
    }

    #region Virtual methods
    /// <summary>
    /// Gets a value indicating whether this instance is empty.
    /// </summary>
    /// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
    protected virtual bool IsEmptyImpl
    {
      get
      {
        ValidateGeometryCall();
        try
        {
          return Interop.Geometry.IsEmpty(_handle);
        }
        catch(COMException comexp)
        {
          throw GeometryExceptionTranslator.TranslateException(comexp);
        }
      }
    }

    /// <summary>
    /// Gets or sets the spatial reference.
    /// </summary>
    /// <value>The spatial reference.</value>
    protected virtual SpatialReference SpatialReferenceImpl
    {
      get
      {
        ValidateGeometryCall();
        SpatialReferenceProperties srProps = new SpatialReferenceProperties();

        try
        {
          Interop.Geometry.GetSpatialReference(_handle, out srProps);
        }
        catch(COMException comexp)
        {
          throw GeometryExceptionTranslator.TranslateException(comexp);
        }
        // A native object with no spatial reference yields null rather than an empty wrapper.
        if(!srProps.HasValue)
        {
          return null;
        }
        return ArcGIS.Core.Geometry.SpatialReference.CreateSpatialReferenceWrapper(srProps);
      }
      set
      {
        ValidateGeometryCall();
        string wkt, wktGCS;
        SpatialReferenceTiny srTiny = Utilities.GetSRTinyAndWkt(value, out wkt, out wktGCS);
        try
        {
          Interop.Geometry.SetSpatialReference(_handle, srTiny, wkt, wktGCS);
        }
        catch(COMException comexp)
        {
          throw GeometryExceptionTranslator.TranslateException(comexp);
        }
      }
    }

    private protected byte[] GetBufferFromHandle(ref SpatialReference sr, out bool isKnownSimple)
    {
      ValidateGeometryCall();

      try
      {
        // With sr null the overload with an out parameter fills sr from the native object, and the
        // caller sees that value through the ref parameter.
        return sr == null ?
          Utilities.BufferFromHandle(_handle, out sr, out isKnownSimple) :
          Utilities.BufferFromHandle(_handle, out isKnownSimple);
      }
      catch(COMException comexp)
      {
        throw GeometryExceptionTranslator.TranslateException(comexp);
      }
    }
    #endregion
    #region Interop methods

    /// <summary>
    /// needed by derived classes
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal GeometryBuilder(IntPtr handle)
    {
      Attach(handle);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void ValidateGeometryCall(bool validateThread = true)
    {
      // The zero-handle check comes first, so NullGeometryObjectException is thrown before any
      // thread check.
      if(_handle == IntPtr.Zero)
      {
        throw new NullGeometryObjectException();
      }
      if(validateThread)
      {
        ValidateCall();
      }
    }

    internal int GetMitaDorType
    {
      get
      {
        return Utilities.GeomTypeToESRIGeomType(GeometryType);
      }
    }

    internal static Geometry FromJsonInternal(string jsonString)
    {
      if(String.IsNullOrEmpty(jsonString))
      {
        throw new ArgumentNullException();
      }
      ValidateThread();
      return GeometryEngine.Instance.ImportFromJson(JsonImportFlags.JsonImportDefaults, jsonString);
    }

    /// <summary>
    /// Internal geometry method to get the count of parts of the geometry.
    /// </summary>
    /// <returns>number of parts</returns>
    internal int GetCountOfParts()
    {
      ValidateCall();
      int count = 0;
      try
      {
        count = Interop.Geometry.GetCountOfParts(_handle);
      }
      catch(COMException comexp)
      {
        throw GeometryExceptionTranslator.TranslateException(comexp);
      }
      return count;
    }

    internal int GetCountOfPointsFromMultipoint()
    {
      ValidateCall();
      int count = 0;
      try
      {
        count = Interop.Geometry.GetCountOfPointsFromMultipoint(_handle);
      }
      catch(COMException comexp)
      {
        throw GeometryExceptionTranslator.TranslateException(comexp);
      }
      return count;
    }

    internal void CheckSpatialReferenceIsNull()
    {
      if(SpatialReference == null)
      {
        throw new System.InvalidOperationException(GeometryResources.SpatialReferenceIsNull);
      }
    }

    internal void CheckSetSpatialReference(SpatialReference sr)
    {
      var currentSr = SpatialReference;
      // A null or unknown current spatial reference is the only case in which sr is applied.
      if(currentSr != null && !currentSr.IsUnknown)
      {
        // do nothing if the current spatial reference is known, You cannot set spatial reference except through
        // the constructor. Use Project(...) instead.
        return;
      }
      // "set" the spatial reference, avoiding the virtual function call
      SpatialReference = sr;
    }

    internal void SetSpatialReference(SpatialReference sr, params Geometry[] geometries)
    {
      // The spatial reference shared by the geometries is applied first; sr is used only if that
      // shared value is null or unknown.
      this.SpatialReference = Utilities.CheckForEqualSpatialReferences(geometries);
      CheckSetSpatialReference(sr);
    }

    internal void SetSpatialReference(SpatialReference sr, IEnumerable<Geometry> geometries)
    {
      this.SpatialReference = Utilities.CheckForEqualSpatialReferences(geometries);
      CheckSetSpatialReference(sr);
    }

    internal void CheckForEqualSpatialReference(SpatialReference sr)
    {
      var currentSr = this.SpatialReference;
      // A null on either side counts as a match, so no exception is thrown.
      if(currentSr == null || sr == null)
      {
        return;
      }
      // The comparison also covers the vertical coordinate system.
      if(!currentSr.IsEqual(sr, true /*check vcs*/))
      {
        throw new System.InvalidOperationException(GeometryResources.SpatialReferenceNotEqual);
      }
    }

    internal void CheckSetZM(Geometry geometry)
    {
      if(geometry != null)
      {
        // On an empty GeometryBagBuilder these setters throw NotImplementedException.
        this.HasZ = geometry.HasZ;
        this.HasM = geometry.HasM;
        this.HasID = geometry.HasID;
      }
    }

    internal void CheckSetZM(IEnumerable<MapPoint> points)
    {
      // Flags are only ever turned on, never off. For example, a Z-only point and an M-only point
      // set HasZ and HasM and leave HasID as it was.
      if(HasZ && HasM && HasID)
        return;
      foreach(var point in points)
      {
        // Null points are skipped rather than rejected.
        if(point != null)
        {
          if(!HasZ && point.HasZ)
            HasZ = true;
          if(!HasM && point.HasM)
            HasM = true;
          if(!HasID && point.HasID)
            HasID = true;
        }
        // Stop as soon as all three flags are set, since later points cannot change anything.
        if(HasZ && HasM && HasID)
          break;
      }
    }

    internal void InitializeHandle(bool validateThread)
    {
      if(validateThread)
      {
        Construct();
      }
      else
      {
        // equivalent to Construct() except that this does not validate the thread
        _parentThreadID = Interop.GetCurrentThreadId();
        // The thread id is recorded before the object is created, as Construct would, so later
        // thread checks compare against this thread.
        _handle = Interop.CreateObject(GetCLSID());
        Interop.SweepReleaseList();
      }
    }
    #endregion
  }
}

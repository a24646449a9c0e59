using ArcGIS.Core.Geometry;
using ArcGIS.Core.Geometry.Exceptions;
using ArcGIS.Core.Internal.CIM;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using Utilities = ArcGIS.Core.Internal.Utilities;

namespace ArcGIS.Core.Internal.Geometry
{
  using Geometry = ArcGIS.Core.Geometry.Geometry;

  public sealed class GeometryBagBuilder : GeometryBuilder<GeometryBag>
  {
    private const int GeometryWrongTypeError = -2147188982;
    private const int SpatialReferenceVariantVcs = 17;

    #region Construction

    /// <summary>
    /// Gets the class id of the underlying geometry bag object.
    /// </summary>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      // This fixed class id selects which native object Construct creates for this builder.
      return new Guid("10B5F5C0-3781-11D2-BCC5-0000F875BCCE");
    }

    /// <summary>
    /// Create a Geometry Bag from the specified spatial reference.
    /// </summary>
    /// <param name="spatialReference">The spatial reference.</param>
    public GeometryBagBuilder(SpatialReference spatialReference = null)
    {
      // Initialize the handle so calls get processed correctly.
      Construct();
      // Construct must run first: the SpatialReference setter calls ValidateGeometryCall, which
      // throws on a zero handle.
      SpatialReference = spatialReference;
    }

    /// <summary>
    /// Create a Geometry Bag from the specified Geometry Bag.
    /// </summary>
    /// <param name="geometryBag">The geometry bag.</param>
    public GeometryBagBuilder(GeometryBag geometryBag) : this(geometryBag, true) { }

    /// <summary>
    /// Create a Geometry Bag from the specified geometries
    /// </summary>
    /// <param name="geometries">The list of Geometry.</param>
    /// <param name="spatialReference">The spatial reference.</param>
    public GeometryBagBuilder(IEnumerable<Geometry> geometries, SpatialReference spatialReference = null)
      : this(geometries, true, spatialReference) { }

    #endregion

    #region public static methods

    /// <summary>
    /// Create a Geometry Bag from the specified spatial reference.
    /// </summary>
    /// <param name="spatialReference">The spatial reference.</param>
    /// <returns>GeometryBag.</returns>
    public static GeometryBag CreateGeometryBag(SpatialReference spatialReference = null)
    {
      // No native object is created here; the bag is made straight from an empty shape buffer and
      // marked known-simple.
      byte[] buffer = ShapeBufferHelper.CreateEmptyGeometryBagBuffer();
      return new GeometryBag(buffer, spatialReference, true);
    }

    /// <summary>
    /// Create a Geometry Bag from the specified Geometry Bag.
    /// </summary>
    /// <param name="geometryBag">The geometry bag.</param>
    /// <param name="spatialReference">The spatial reference.</param>
    /// <returns>GeometryBag.</returns>
    public static GeometryBag CreateGeometryBag(GeometryBag geometryBag, SpatialReference spatialReference = null)
    {
      if(geometryBag == null)
      {
        throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);
      }

      // An explicit spatial reference replaces the source bag's as a label only; the coordinates
      // are copied as they are and not projected.
      SpatialReference sr = spatialReference ?? geometryBag.SpatialReference;
      int length = geometryBag.Buffer.Length;
      // Copying the bytes keeps the new bag from sharing its buffer array with the source bag.
      byte[] buffer = new byte[length];
      Buffer.BlockCopy(geometryBag.Buffer, 0, buffer, 0, length);
      return new GeometryBag(buffer, sr, geometryBag.IsKnownSimple);
    }

    /// <summary>
    /// Create a Geometry Bag from the specified geometries.
    /// </summary>
    /// <param name="geometries">The geometries.</param>
    /// <param name="spatialReference">The spatial reference.</param>
    /// <returns>GeometryBag.</returns>
    public static GeometryBag CreateGeometryBag(IEnumerable<Geometry> geometries, SpatialReference spatialReference = null)
    {
      // Unlike the public constructor, this path passes false, so the calling thread is not
      // validated.
      using(var builder = new GeometryBagBuilder(geometries, false, spatialReference))
      {
        return builder.ToGeometry();
      }
    }
    #endregion

    #region General Geometry Methods

    /// <summary>
    /// Creates a new GeometryBag using the input Json string.
    /// Spatial Reference will be set on geometry if the json includes an inline spatialReference,
    /// but will not be changed otherwise.  There will be no attempt to project the geometry to match the command's
    /// spatial reference.
    /// </summary>
    /// <param name="jsonString">Json representation of the GeometryBag.</param>
    /// <returns>GeometryBag</returns>
    /// <exception cref="T:System.ArgumentNullException">If JsonString is Null or Empty.</exception>
    public static new GeometryBag FromJson(string jsonString)
    {
      Geometry geom = GeometryBuilder<GeometryBag>.FromJson(jsonString);
      // JSON that parses to any other geometry type throws GeometryObjectException rather than
      // returning null; null or empty text throws ArgumentNullException in the base method.
      if(geom is GeometryBag)
      {
        return geom as GeometryBag;
      }
      throw new GeometryObjectException(GeometryWrongTypeError, null);
    }

    /// <summary>
    /// Creates geometry from the xml string.
    /// </summary>
    /// <param name="xmlString">The input xml string.</param>
    /// <returns><see cref="GeometryBag"/>.</returns>
    public static new GeometryBag FromXML(string xmlString)
    {
      Geometry geom = GeometryBuilder<GeometryBag>.FromXML(xmlString);
      // XML that parses to any other geometry type throws GeometryObjectException rather than
      // returning null.
      if(geom is GeometryBag)
      {
        return geom as GeometryBag;
      }
      throw new GeometryObjectException(GeometryWrongTypeError, null);
    }

    public static new GeometryBag FromEsriShape(byte[] esriShapeBuffer, SpatialReference spatialReference = null)
    {
      throw new NotImplementedException(
         String.Format(GeometryResources.NotImplemented, "GeometryBagBuilder"));
    }

    public override GeometryType GeometryType => GeometryType.GeometryBag;

    #endregion

    #region instance methods
    /// <summary>
    /// Gets the number of geometries in the Bag.
    /// </summary>
    /// <value>The geometry count.</value>
    public int GeometryCount
    {
      get
      {
        ValidateGeometryCall();
        try
        {
          // The members of the bag are counted as its parts.
          return Interop.Geometry.GetCountOfParts(_handle);
        }
        catch(COMException comexp)
        {
          throw GeometryExceptionTranslator.TranslateException(comexp);
        }
      }
    }

    /// <summary>
    /// Adds the geometry to the end of the Geometry Bag.
    /// </summary>
    /// <param name="geometry">The geometry.</param>
    public void AddGeometry(Geometry geometry)
    {
      if(geometry == null)
      {
        throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);
      }
      // Bags cannot be nested; this is rejected before any native call.
      if(geometry.GeometryType == GeometryType.GeometryBag)
      {
        throw new ArgumentException(GeometryResources.GeometryWrongType);
      }

      ValidateGeometryCall();
      try
      {
        // Index -1 appends to the end.
        Interop.Geometry.AddPart(_handle, -1, geometry.Handle);
      }
      catch(COMException comexp)
      {
        throw GeometryExceptionTranslator.TranslateException(comexp);
      }
    }

    /// <summary>
    /// Adds the geometries.
    /// </summary>
    /// <param name="geometries">The geometries.</param>
    public void AddGeometries(IEnumerable<Geometry> geometries)
    {
      if(geometries == null)
      {
        throw new ArgumentNullException(string.Format(GeometryResources.RequiredParameterIsNull, nameof(geometries)));
      }
      ValidateGeometryCall();
      // The sequence is enumerated once to count and again for each ElementAt, so it must yield
      // the same items each time.
      var count = geometries.Count();
      if(count == 0)
      {
        return;
      }
      var handles = new IntPtr[count];
      // Every element is checked before any is added, so a null or a nested bag leaves the builder
      // unchanged.
      for(int i = 0; i < count; i++)
      {
        var geom = geometries.ElementAt(i);
        if(geom == null)
        {
          throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);
        }
        if(geom.GeometryType == GeometryType.GeometryBag)
        {
          throw new ArgumentException(GeometryResources.GeometryWrongType);
        }
        handles[i] = geom.Handle;
      }
      try
      {
        Interop.Geometry.AddGeometries(_handle, handles, IntPtr.Zero);
      }
      catch(COMException comexp)
      {
        throw GeometryExceptionTranslator.TranslateException(comexp);
      }
    }

    /// <summary>
    /// Inserts the geometry.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <param name="geometry">The geometry.</param>
    public void InsertGeometry(int index, Geometry geometry)
    {
      if(geometry == null)
      {
        throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);
      }
      if(geometry.GeometryType == GeometryType.GeometryBag)
      {
        throw new ArgumentException(GeometryResources.GeometryWrongType);
      }
      ValidateGeometryCall();
      // An index equal to GeometryCount is accepted and inserts after the last member.
      if(index < -1 || index > GeometryCount)
      {
        throw new ArgumentOutOfRangeException();
      }
      try
      {
        Interop.Geometry.AddPart(_handle, index, geometry.Handle);
      }
      catch(COMException comexp)
      {
        throw GeometryExceptionTranslator.TranslateException(comexp);
      }
    }

    /// <summary>
    /// Inserts the geometries.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <param name="geometries">The geometries.</param>
    public void InsertGeometries(int index, IEnumerable<Geometry> geometries)
    {
      if(geometries == null)
      {
        throw new ArgumentNullException(string.Format(GeometryResources.RequiredParameterIsNull, nameof(geometries)));
      }
      ValidateGeometryCall();
      // The index is checked before the empty-sequence return, so a bad index throws even when
      // there is nothing to insert.
      if(index < -1 || index > GeometryCount)
      {
        throw new ArgumentOutOfRangeException();
      }
      var count = geometries.Count();
      if(count == 0)
      {
        return;
      }
      var handles = new IntPtr[count];
      // All elements are checked before the native insert, so a failure leaves the builder
      // unchanged.
      for(int i = 0; i < count; i++)
      {
        var geom = geometries.ElementAt(i);
        if(geom == null)
        {
          throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);
        }
        if(geom.GeometryType == GeometryType.GeometryBag)
        {
          throw new ArgumentException(GeometryResources.GeometryWrongType);
        }
        handles[i] = geom.Handle;
      }
      try
      {
        Interop.Geometry.InsertGeometries(_handle, index, handles);
      }
      catch(COMException comexp)
      {
        throw GeometryExceptionTranslator.TranslateException(comexp);
      }
    }

    /// <summary>
    /// Removes the geometry at the specified index.
    /// </summary>
    /// <param name="index">The index.</param>
    public void RemoveGeometry(int index)
    {
      ValidateGeometryCall();
      if(index < -1 || index >= GeometryCount)
      {
        throw new ArgumentOutOfRangeException();
      }
      try
      {
        Interop.Geometry.RemovePart(_handle, index);
      }
      catch(COMException comexp)
      {
        throw GeometryExceptionTranslator.TranslateException(comexp);
      }
    }

    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns>GeometryBagBuilder.</returns>
    public GeometryBagBuilder Clone()
    {
      ValidateGeometryCall(); // may throw NullGeometryObjectException
      GeometryBagBuilder builder = null;
      var handle = IntPtr.Zero;
      try
      {
        // The new builder attaches to the cloned handle rather than the original.
        handle = Interop.Unknown.Clone(_handle);
        builder = new GeometryBagBuilder(handle);
      }
      catch(COMException comexp)
      {
        throw GeometryExceptionTranslator.TranslateException(comexp);
      }
      return builder;
    }

    /// <summary>
    /// Converts this instance to a GeometryBag.
    /// </summary>
    /// <returns>GeometryBag.</returns>
    public override GeometryBag ToGeometry()
    {
      // Passing the current spatial reference means the buffer is read with it rather than asking
      // the native object again.
      return ToGeometry(SpatialReference);
    }

    #endregion

    #region internal methods

    // must be internal otherwise CA may warn
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal GeometryBagBuilder(IntPtr handle)
    {
      Attach(handle);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GeometryBagBuilder"/> class.
    /// </summary>
    /// <param name="geometryBag">The geometry bag.</param>
    /// <param name="validateThread">if set to <c>true</c> [validate thread].</param>
    /// <exception cref="ArgumentNullException"></exception>
    internal GeometryBagBuilder(GeometryBag geometryBag, bool validateThread)
    {
      if(geometryBag == null)
      {
        throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);
      }
      if(validateThread)
      {
        ValidateThread();
      }
      string wkt, wktGCS;
      // The bag's spatial reference is passed as WKT alongside the buffer, and its known-simple
      // flag is carried over.
      SpatialReferenceTiny srTiny = Utilities.GetSRTinyAndWkt(geometryBag.SpatialReference, out wkt, out wktGCS);
      try
      {
        var handle = Interop.Geometry.HandleFromBuffer(geometryBag.Buffer, srTiny, wkt, wktGCS, SpatialReferenceVariantVcs, geometryBag.IsKnownSimple, true);
        Attach(handle);
      }
      catch(COMException comexp)
      {
        throw GeometryExceptionTranslator.TranslateException(comexp);
      }
    }

    internal override GeometryBag ToGeometry(SpatialReference sr)
    {
      bool isKnownSimple;
      // When sr is null it is filled in from the native object, and that value is attached to the
      // new bag.
      var buffer = GetBufferFromHandle(ref sr, out isKnownSimple);
      return new GeometryBag(buffer, sr, isKnownSimple);
    }
    #endregion

    #region Private methods

    private GeometryBagBuilder(IEnumerable<Geometry> geometries, bool validateThread,
      SpatialReference spatialReference = null)
    {
      if(geometries == null)
      {
        throw new ArgumentNullException(String.Format(GeometryResources.RequiredParameterIsNull, nameof(geometries)));
      }
      InitializeHandle(validateThread);
      var count = geometries.Count();
      // With no geometries and no spatial reference nothing needs to be done; an empty list with a
      // spatial reference still reaches AddGeometries so the reference is applied.
      if(count == 0 && (spatialReference == null))
      {
        return;
      }
      var corebase = new CoreObjectsBase[count];
      var handles = new IntPtr[count];
      int index = 0;
      foreach(var geom in geometries)
      {
        if(geom == null)
        {
          throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);
        }
        if(geom.GeometryType == GeometryType.GeometryBag)
        {
          throw new ArgumentException(GeometryResources.GeometryWrongType);
        }
        // Each geometry is converted with the same thread setting as the builder.
        var _core = geom.ToCoreObjectsBase(validateThread);
        corebase[index] = _core;
        handles[index++] = _core.Handle;
      }
      // The spatial reference handle is disposed once the native call returns, whether it succeeds
      // or throws.
      using(var srHandle = Interop.SpatialReferenceHandle.Create(spatialReference))
      {
        try
        {
          Interop.Geometry.AddGeometries(_handle, handles, srHandle.GetIntPtr());
        }
        catch(COMException comexp)
        {
          throw GeometryExceptionTranslator.TranslateException(comexp);
        }
      }
    }
    #endregion
  }
}

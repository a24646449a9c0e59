using ArcGIS.Core.Geometry.Exceptions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Builder for a bag of mixed geometries. Bags are never nested: every add and insert path
  /// rejects a GeometryBag member. Members are passed by handle and keep their own spatial
  /// references.
  /// </summary>
  public sealed class GeometryBagBuilder : GeometryBuilder<GeometryBag>
  {
    #region Private/Internal Members

    #region Implementation of ICoreObjects

    /// <summary>
    /// Returns the CLSID for the base implementation for this CoreObject builder class. 
    /// </summary>
    /// <remarks>If you do not need to override the builder class at all, you may want to inherit from this class (as this class is sealed)</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return new Guid("10B5F5C0-3781-11D2-BCC5-0000F875BCCE");
    }

    #endregion

    /// <summary>
    /// Constructor that attaches the builder to an existing geometry bag handle.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal GeometryBagBuilder(IntPtr handle)
    {
      Attach(handle);
    }

    /// <summary>
    /// Rebuilds a native handle from the bag's buffer, so the builder and the source bag share no
    /// native object. Internal callers pass false to skip the thread check.
    /// </summary>
    internal GeometryBagBuilder(GeometryBag geometryBag, bool validateThread)
    {
      if (geometryBag == null)
        throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);

      // The null check comes before the thread check, so a null bag fails the same way on any
      // thread.
      if (validateThread)
        ValidateThread();

      string wktWithZs, wktWithoutZs;
      // The spatial reference is passed in both WKT forms along with the buffer, so the native
      // side can rebuild it with or without Zs.
      var sr = Utilities.GetSRTinyAndWkt(geometryBag.SpatialReference, out wktWithZs, out wktWithoutZs);

      try
      {
        IntPtr handle = ArcGIS.Core.Internal.Interop.Geometry.HandleFromBuffer(geometryBag.Buffer, sr, wktWithZs, wktWithoutZs,
                                        (int)GeometryType.GeometryBag, geometryBag.IsKnownSimple, true);

        Attach(handle);
      }
      catch (COMException comEx)
      {
        throw GeometryExceptionTranslator.TranslateException(comEx);
      }
    }

    /// <summary>
    /// Creates and returns a (deep) copy of this geometry bag. Note that the spatial reference is not cloned.
    /// </summary>
    /// <returns></returns>
    internal override GeometryBag ToGeometry(SpatialReference sr)
    {
      // Resolves the spatial reference in order: the argument, then the builder's own, then
      // whatever the native handle carries.
      ValidateGeometryCall(true);

      if (sr == null)
        sr = SpatialReference;

      bool isKnownSimple;
      byte[] buffer;

      try
      {
        // Only when neither the argument nor the builder has a spatial reference is it read back
        // from the handle. Otherwise the given one is kept and the handle's is ignored.
        buffer = sr == null ?
                   Utilities.BufferFromHandle(Handle, out sr, out isKnownSimple) :
                   Utilities.BufferFromHandle(Handle, out isKnownSimple);
      }
      catch (COMException comEx)
      {
        throw GeometryExceptionTranslator.TranslateException(comEx);
      }

      // The result owns a byte buffer taken from the handle, so later edits to the builder do not
      // reach it.
      return new GeometryBag(buffer, sr, isKnownSimple);
    }

    #endregion

    /// <summary>
    /// Create a new GeometryBagBuilder populated by the specified geometries.
    /// </summary>
    /// <param name="geometries">Must be non-null.</param>
    /// <param name="validateThread">When true, a check is made that the current thread is a valid thread.
    /// </param>
    /// <param name="spatialReference">The spatial reference that will be 
    /// applied to the bag constructed.</param>
    private GeometryBagBuilder(IEnumerable<Geometry> geometries, bool validateThread, SpatialReference spatialReference = null)
    {
      // Only the sequence itself is checked here. Null members are caught in the loop below, after
      // the handle already exists.
      if (geometries == null)
        throw new ArgumentNullException(String.Format(GeometryResources.RequiredParameterIsNull, "geometries"));

      InitializeHandle(validateThread);

      // The sequence is enumerated twice, once here and once in the loop. It must yield the same
      // members both times, or the arrays below are sized wrong.
      int numGeoms = geometries.Count();

      // With no members and no spatial reference there is nothing to send, so the builder stays
      // empty. With a spatial reference but no members, the native call still runs with an empty
      // array so the reference is applied.
      if ((numGeoms == 0) && (spatialReference == null))
        return;

      CoreObjectsBase[] coreGeometries = new CoreObjectsBase[numGeoms];
      IntPtr[] geomPtrs = new IntPtr[numGeoms];

      int index = 0;
      foreach (var geom in geometries)
      {
        if (geom == null)
          throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);

        if (geom.GeometryType == GeometryType.GeometryBag)
          throw new ArgumentException(GeometryResources.GeometryWrongType);

        var coreGeom = geom.ToCoreObjectsBase(validateThread);

        // An IntPtr alone does not keep its owner reachable. Holding each converted object until
        // the call below keeps its handle alive.
        coreGeometries[index] = coreGeom; // hold refs while adding many
        geomPtrs[index] = coreGeom.Handle;
        index++;
      }

      using (var spatialReferenceHandle = SpatialReferenceHandle.Create(spatialReference))
      {
        try
        {
          // A single call adds every member and applies the optional spatial reference to each of
          // them.
          ArcGIS.Core.Internal.Interop.Geometry.AddGeometries(Handle, geomPtrs, spatialReferenceHandle.GetIntPtr());
        }
        catch (COMException comEx)
        {
          throw GeometryExceptionTranslator.TranslateException(comEx);
        }
      }
    }

    #region Public Constructors

    /// <summary>
    /// Create a new, empty GeometryBagBuilder.
    /// </summary>
    /// <param name="spatialReference">The spatial reference of the builder.</param>
    public GeometryBagBuilder(SpatialReference spatialReference = null)
    {
      Construct();
      // A null spatial reference is assigned as given. No default is looked up.
      SpatialReference = spatialReference;
    }

    /// <summary>
    /// Create a new GeometryBagBuilder from the specified geometry bag.
    /// </summary>
    /// <param name="geometryBag">Must be non-null.</param>
    /// <exception cref="System.ArgumentNullException">geometryBag parameter must be non-null</exception>
    public GeometryBagBuilder(GeometryBag geometryBag) : this(geometryBag, true)
    {
    }

    /// <summary>
    /// Create a new GeometryBagBuilder populated by the specified geometries.
    /// </summary>
    /// <param name="geometries">The geometries to add to the GeometryBag.</param>
    /// <param name="spatialReference">The optional spatial reference that will be applied 
    /// to the bag constructed.</param>
    public GeometryBagBuilder(IEnumerable<Geometry> geometries, SpatialReference spatialReference = null)
      : this(geometries, true, spatialReference)
    {
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Create a new, empty GeometryBag instance.
    /// </summary>
    /// <param name="spatialReference">The spatial reference of the GeometryBag.</param>
    /// <returns>An empty GeometryBag.</returns>
    public static GeometryBag CreateGeometryBag(SpatialReference spatialReference = null)
    {
      return new GeometryBag(Internal.Geometry.ShapeBufferHelper.CreateEmptyGeometryBagBuffer(), spatialReference, true); // okay to skip the complexity check,since we know it is simple
    }

    /// <summary>
    /// Add a 'static', in-memory, GeometryBag instance. The new GeometryBagBuilder instance will be a deep copy 
    /// of the specified instance. Specifying null spatialReference will use the geometry instance's spatial reference.
    /// </summary>
    /// <param name="geometryBag">Must be non-null and non-empty.</param>
    /// <param name="spatialReference">Will override the specified instance spatial reference.</param>
    /// <returns>This instance to allow chaining of methods.</returns>
    /// <exception cref="System.ArgumentNullException">geometryBag parameter must be non-null</exception>
    public static GeometryBag CreateGeometryBag(GeometryBag geometryBag, SpatialReference spatialReference = null)
    {
      if (geometryBag == null)
        throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);

      // An explicit spatial reference replaces the source bag's. Otherwise the source's is reused.
      SpatialReference sr = spatialReference ?? geometryBag.SpatialReference;

      // The buffer is copied rather than shared, so the new bag and the source never alias the
      // same bytes.
      int len = geometryBag.Buffer.Length;
      byte[] bytes = new byte[len];
      System.Buffer.BlockCopy(geometryBag.Buffer, 0, bytes, 0, len);

      return new GeometryBag(bytes, sr, geometryBag.IsKnownSimple); // keep the known complexity rather than reevaluating
    }

    /// <summary>
    /// Create a new GeometryBagBuilder populated by the specified geometries.
    /// </summary>
    /// <param name="geometries">The geometries to add to the GeometryBag.</param>
    /// <param name="spatialReference">The optional spatial reference that will be applied 
    /// to every element of the bag constructed.</param>
    /// <returns>The constructed GeometryBag</returns>
    public static GeometryBag CreateGeometryBag(IEnumerable<Geometry> geometries, SpatialReference spatialReference = null)
    {
      // The builder is disposed as soon as the bag is produced. That is possible because
      // ToGeometry copies the content out. Static factories skip the thread check.
      using (GeometryBagBuilder geometryBagBuilder = new GeometryBagBuilder(geometries, false, spatialReference))
        return geometryBagBuilder.ToGeometry();
    }

    /// <summary>
    /// Inflate an in-memory GeometryBag instance from the string.
    /// </summary>
    /// <param name="jsonString">JSON string to create geometry from.</param>
    /// <returns>A GeometryBag instance inflated from the string.</returns>
    /// <exception cref="System.ArgumentException">Geometry object is not of the correct type.</exception>
    public static GeometryBag FromJson(string jsonString)
    {
      var geometry = GeometryBuilder<GeometryBag>.FromJson(jsonString);

      // The text may describe any geometry type, so the result is type-checked. Anything other
      // than a bag is raised as a geometry exception rather than returned as null.
      if (geometry is GeometryBag)
        return geometry as GeometryBag;

      throw new GeometryObjectException(-2147220982, null);
    }

    /// <summary>
    /// Inflate an in-memory GeometryBag instance from the string.
    /// </summary>
    /// <param name="XMLString">XML string to create geometry from.</param>
    /// <returns>A GeometryBag instance inflated from the string.</returns>
    /// <exception cref="System.ArgumentException">Geometry object is not of the correct type.</exception>
    public static GeometryBag FromXML(string XMLString)
    {
      var geometry = GeometryBuilder<GeometryBag>.FromXML(XMLString);

      // Same type check as FromJson. XML describing a non-bag geometry throws instead of returning
      // null.
      if (geometry is GeometryBag)
        return geometry as GeometryBag;

      throw new GeometryObjectException(-2147220982, null);
    }

    /// <summary>
    /// Inflates a GeometryBag from the Esri binary shape format.
    /// </summary>
    /// <param name="esriShapeBuffer">Esri shape buffer</param>
    /// <param name="spatialReference">Spatial reference to assign the returned geometry.</param>
    /// <returns>An inflated GeometryBag instance.</returns>
    /// <exception cref="System.ArgumentException">The byte array is null or empty.</exception>
    /// <exception cref="System.NotImplementedException">This method is not yet supported.</exception>
    public static GeometryBag FromEsriShape(byte[] esriShapeBuffer, SpatialReference spatialReference = null)
    {
      throw new NotImplementedException(String.Format(GeometryResources.NotImplemented, "GeometryBagBuilder"));
    }

    /// <summary>
    /// Returns the GeometryType of the Geometry instance as an instance of the GeometryType enum.
    /// </summary>
    public override GeometryType GeometryType
    {
      get { return ArcGIS.Core.Geometry.GeometryType.GeometryBag; }
    }

    /// <summary>
    /// Returns the count of geometries in the GeometryBag
    /// </summary>
    public int CountGeometries
    {
      get
      {
        // Each read crosses into native code. The insert range checks read this once per call.
        ValidateGeometryCall(true);
        int count = 0;

        try
        {
          count = ArcGIS.Core.Internal.Interop.Geometry.GetCountOfParts(Handle);
        }
        catch (COMException comEx)
        {
          throw GeometryExceptionTranslator.TranslateException(comEx);
        }

        return count;
      }
    }

    /// <summary>
    /// Adds the specified geometry to the end of GeometryBag which is owned by the GeometryBagBuilder.
    /// Use InsertGeometry to add a geometry at a specific location within the bag. Any spatial reference
    /// is ignored (i.e. geometry may have its own distinct spatial reference). Bags are heterogenous,
    /// but each contained element has internal consistency of its own spatial reference.
    /// </summary>
    /// <param name="geometry">The Geometry instance to add. Non-null.</param>
    /// <exception cref="System.ArgumentNullException">Constituent geometry must be non-null.</exception>
    /// <exception cref="System.ArgumentException">The geometry to add must not be a GeometryBag.</exception>
    public void AddGeometry(Geometry geometry)
    {
      if (geometry == null)
        throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);

      // Nested bags are refused before the thread check, so this argument error is raised even on
      // the wrong thread.
      if (geometry.GeometryType == GeometryType.GeometryBag)
        throw new ArgumentException(GeometryResources.GeometryWrongType);

      ValidateGeometryCall(true);

      try
      {
        // Index -1 appends at the end.
        ArcGIS.Core.Internal.Interop.Geometry.AddPart(Handle, -1, geometry.Handle);
      }
      catch (COMException comEx)
      {
        throw GeometryExceptionTranslator.TranslateException(comEx);
      }
    }

    /// <summary>
    /// Adds the specified geometries to the end of the GeometryBag.
    /// </summary>
    /// <param name="geometries">Non-null and some non-null non-bag geometries must be added.</param>
    /// <exception cref="System.ArgumentNullException">Constituent geometry must be non-null</exception>
    /// <exception cref="System.ArgumentException">The geometries to add must not be a GeometryBag.</exception>
    public void AddGeometries(IEnumerable<Geometry> geometries)
    {
      if (geometries == null)
        throw new ArgumentNullException(String.Format(GeometryResources.RequiredParameterIsNull, "geometries"));

      ValidateGeometryCall(true);

      // Empty input returns after the thread check but before any native call.
      int count = geometries.Count();

      // quick exit if none to add
      if (count == 0)
        return;

      IntPtr[] geomPointers = new IntPtr[count];

      for (int index = 0; index < count; ++index)
      {
        // Members are taken by position, which walks the sequence again for each index. Every
        // member is checked before anything is added, so one bad member leaves the bag unchanged.
        Geometry nextGeom = geometries.ElementAt(index);

        if (nextGeom == null)
          throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);

        if (nextGeom.GeometryType == GeometryType.GeometryBag)
          throw new ArgumentException(GeometryResources.GeometryWrongType);

        geomPointers[index] = nextGeom.Handle;
      }

      try
      {
        // No spatial reference is passed, so each added member keeps its own.
        ArcGIS.Core.Internal.Interop.Geometry.AddGeometries(Handle, geomPointers, IntPtr.Zero);
      }
      catch (COMException comEx)
      {
        throw GeometryExceptionTranslator.TranslateException(comEx);
      }
    }

    /// <summary>
    /// Insert the specified geometry at the specified index into the GeometryBag which is 
    /// owned by the GeometryBagBuilder. Any spatial reference
    /// is ignored (i.e. geometry may have its own distinct spatial reference). Bags are heterogenous,
    /// but each contained element has internal consistency of its own spatial reference.
    /// </summary>
    /// <param name="index">Specify a zero-based index into the list. Use -1 to add to end of list.</param>
    /// <param name="geometry">The Geometry instance to insert at the location specified</param>
    /// <exception cref="System.ArgumentOutOfRangeException">The index is illegal.</exception>
    /// <exception cref="System.ArgumentNullException">Constituent geometry must be non-null.</exception>
    /// <exception cref="System.ArgumentException">The geometry to insert must not be a GeometryBag.</exception>
    public void InsertGeometry(int index, Geometry geometry)
    {
      if (geometry == null)
        throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);

      if (geometry.GeometryType == GeometryType.GeometryBag)
        throw new ArgumentException(GeometryResources.GeometryWrongType);

      ValidateGeometryCall(true);

      // Valid indexes run from -1 to the current count. Index -1 or the count itself puts the
      // geometry after the last member.
      if ((index < -1) || (index > CountGeometries))
        throw new ArgumentOutOfRangeException();

      try
      {
        ArcGIS.Core.Internal.Interop.Geometry.AddPart(Handle, index, geometry.Handle);
      }
      catch (COMException comEx)
      {
        throw GeometryExceptionTranslator.TranslateException(comEx);
      }
    }

    /// <summary>
    /// Insert the specified geometries at the specified location(s).
    /// </summary>
    /// <param name="index">Where to insert geometries first. Subsequent insertions will move up succesively. Use
    /// use -1 to add to the end of the list of geometries.</param>
    /// <param name="geometries">The geometries to insert.</param>
    /// <exception cref="System.ArgumentNullException">Constituent geometry must be non-null</exception>
    /// <exception cref="System.ArgumentException">The geometry to add must not be a GeometryBag.</exception>
    /// <exception cref="System.ArgumentOutOfRangeException">Invalid index specified.</exception>
    public void InsertGeometries(int index, IEnumerable<Geometry> geometries)
    {
      if (geometries == null)
        throw new ArgumentNullException(String.Format(GeometryResources.RequiredParameterIsNull, "geometries"));

      ValidateGeometryCall(true);

      // The index is checked before the sequence is counted, so a bad index throws even when there
      // is nothing to insert.
      if ((index < -1) || (index > CountGeometries))
        throw new ArgumentOutOfRangeException();

      int count = geometries.Count();

      // quick exit if none to add
      if (count == 0)
        return;

      IntPtr[] geomPointers = new IntPtr[count];

      for (int i = 0; i < count; ++i)
      {
        Geometry nextGeom = geometries.ElementAt(i);

        // All members are validated before the native call, so a null or bag member leaves the bag
        // unchanged.
        if (nextGeom == null)
          throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);

        if (nextGeom.GeometryType == GeometryType.GeometryBag)
          throw new ArgumentException(GeometryResources.GeometryWrongType);

        geomPointers[i] = nextGeom.Handle;
      }

      try
      {
        // The whole array goes in one call, starting at the index, and later members follow in
        // sequence order.
        ArcGIS.Core.Internal.Interop.Geometry.InsertGeometries(Handle, index, geomPointers);
      }
      catch (COMException comEx)
      {
        throw GeometryExceptionTranslator.TranslateException(comEx);
      }
    }

    /// <summary>
    /// Remove the geometry at the specified index if it exists.
    /// </summary>
    /// <param name="index">Specify a zero-based index into the list.</param>
    /// <exception cref="System.ArgumentOutOfRangeException">Invalid index specified.</exception>
    public void RemoveGeometry(int index)
    {
      ValidateGeometryCall(true);

      // The upper bound is exclusive here, unlike insert. Index -1 passes the check and goes to
      // the native call as is.
      if ((index < -1) || (index >= CountGeometries))
        throw new ArgumentOutOfRangeException();

      try
      {
        ArcGIS.Core.Internal.Interop.Geometry.RemovePart(Handle, index);
      }
      catch (COMException comEx)
      {
        throw GeometryExceptionTranslator.TranslateException(comEx);
      }
    }

    /// <summary>
    /// Clone the current GeometryBagBuilder instance (a deep copy)
    /// </summary>
    /// <returns>A new GeometryBuilder instance that is a (deep) copy of the builder.</returns>
    public GeometryBagBuilder Clone()
    {
      ValidateGeometryCall(true);

      GeometryBagBuilder clone = null;

      try
      {
        // The cloned handle is attached through the internal constructor, which does no thread
        // check of its own. The check above covers it.
        clone = new GeometryBagBuilder(Unknown.Clone(Handle));
      }
      catch (COMException comEx)
      {
        throw GeometryExceptionTranslator.TranslateException(comEx);
      }

      return clone;
    }


    /// <summary>
    /// Creates a GeometryBag instance from the builder, using the builder's spatial reference.
    /// The new bag and the builder are unrelated except for their content (values are copied rather than a reference).
    /// </summary>
    /// <returns>A new GeometryBag instance.</returns>
    public override GeometryBag ToGeometry()
    {
      // Uses the builder's spatial reference. If that is null, the one on the native handle is
      // used instead.
      return ToGeometry(SpatialReference);
    }

    #endregion
  }
}

/*
 * Extends a row wrapper with geometry access. The shape field index is resolved lazily, so the
 * indexer and GetOriginalValue can send that column through geometry wrapping while other columns
 * go to the base row. Reading a shape wraps the native geometry, choosing a 3D path when the
 * feature carries the 3D-object extension. Writing converts the geometry to a temporary core
 * object that is disposed afterwards. The parent feature class and its definition are fetched on
 * demand and cached. The cached class is disposed with the feature, and Split returns the IDs that
 * the native split reports.
 */
using ArcGIS.Core.Geometry;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data
{
  public class Feature : Row
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool _disposed;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private FeatureClass _featureClass;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly RowInfo _rowInfo;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly SpatialReference _spatialReference;

    /// <summary>
    /// -1 means not yet resolved; IsShapeFieldIndex fills it from the row info or the table
    /// definition on first use.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private int _shapeFieldIndex = -1;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Feature(IntPtr featureHandle, TableDefinition tableDefinition, Int32 shapeFieldIndex = -1, SpatialReference spatialReference = null)
      : base(featureHandle, tableDefinition)
    {
      _shapeFieldIndex = shapeFieldIndex;
      _spatialReference = spatialReference;
    }

    /// <summary>
    /// The row info supplies the shape field index here, so no definition lookup is needed later.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Feature(IntPtr featureHandle, RowInfo rowInfo, SpatialReference spatialReference)
      : base(featureHandle, rowInfo)
    {
      _rowInfo = rowInfo;
      _shapeFieldIndex = rowInfo.ShapeFieldIndex;
      _spatialReference = spatialReference;
    }

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Feature() { }

    public Geometry.Geometry GetShape()
    {
      ValidateCall();
      return GetShapeInternal();
    }

    private static bool Feature_Is3DObject(IntPtr Handle)
    {
      // Any exception from the extension query is swallowed, and the guid keeps its initial value
      // for the comparison below.
      var guid = Guid.Empty;
      try
      {
        guid = Internal.Interop.Feature.Feature_GetExtensionCLSID(Handle);
      }
      catch (Exception) { }

      return guid == GeodatabaseUtil.ME3DOBJECT_EXTENSION;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Geometry.Geometry GetShapeInternal()
    {
      IntPtr geometryHandle = IntPtr.Zero;

      try
      {
        // The handle returned here is released in the finally block on every path, including after
        // a wrapper has been built from it.
        geometryHandle = Internal.Interop.Feature.Feature_GetShape(Handle);
        if (geometryHandle == System.IntPtr.Zero)
        {
          return null;
        }

        // Features carrying the 3D-object extension are wrapped from the feature handle as well as
        // the geometry handle; others use the stored spatial reference.
        if (Feature_Is3DObject(Handle))
        {
          return Internal.Interop.CreateGeometryWrapperOn3DFeatureHandle(Handle, geometryHandle);
        }

        return Internal.Interop.CreateGeometryWrapperOnHandle(geometryHandle, _spatialReference);
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }
      finally
      {
        if (geometryHandle != System.IntPtr.Zero)
          Internal.Interop.DecrementReference(geometryHandle);
      }
    }

    public void SetShape(Geometry.Geometry shape)
    {
      ValidateCall();
      SetShapeInternal(shape);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void SetShapeInternal(Geometry.Geometry shape)
    {
      IntPtr geometryHandle = IntPtr.Zero;
      CoreObjectsBase geometryObject = null;

      try
      {
        // A null shape leaves the handle at zero, and that zero handle is passed to
        // Feature_PutShape to clear the geometry.
        if (shape != null)
        {
          geometryObject = shape.ToCoreObjectsBase();
          geometryHandle = geometryObject.Handle;
        }

        var multiPatch = shape as Multipatch;

        // The 3D-object setter is used only when all three conditions hold. Any other shape,
        // including a multipatch without a 3D object, goes through Feature_PutShape.
        if ((multiPatch != null) &&  Feature_Is3DObject(Handle) && multiPatch.Get3DObjectHandle() != null )
        {
          Internal.Interop.C3DObjectFeature.I3DObjectFeature_Set3DObjectFromHandle(Handle, multiPatch.Get3DObjectHandle().GetIntPtr());    
        }
        else
          Internal.Interop.Feature.Feature_PutShape(Handle, geometryHandle);

      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }
      finally
      {
        // The core object made by ToCoreObjectsBase is temporary and is always disposed, whichever
        // path was taken.
        geometryObject?.Dispose();
      }
    }
    public override object this[int index]
    {
      get
      {
        // Reads of the shape column return a wrapped geometry instead of the raw value; other
        // indexes go to GetRowValue.
        if (IsShapeFieldIndex(index))
        {
          return GetShapeInternal();
        }
        return GetRowValue(index);
      }
      set
      {
        if (IsShapeFieldIndex(index))
        {
          // A value that is not a Geometry becomes null through the as cast, so assigning such a
          // value to the shape column clears the shape.
          SetShapeInternal(value as Geometry.Geometry);
          return;
        }
        GeodatabaseUtil.SetRowValue(Handle, index, value);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool IsShapeFieldIndex(Int32 index)
    {
      // If neither the row info nor the definition is available, the index stays -1 and resolution
      // is tried again on the next call.
      if (_shapeFieldIndex == -1)
      {
        if (_rowInfo != null)
        {
          _shapeFieldIndex = _rowInfo.ShapeFieldIndex;
        }
        else if (Definition != null)
        {
          _shapeFieldIndex = FindFieldInternal(((FeatureClassDefinition)Definition).GetShapeFieldInternal());
        }
      }
      return index == _shapeFieldIndex;
    }

    public override object GetOriginalValue(Int32 index)
    {
      object originalValue = base.GetOriginalValue(index);

      try
      {
        return WrapInGeometryObjectIfNecessary(originalValue, index);
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private object WrapInGeometryObjectIfNecessary(object attributeValue, Int32 index)
    {
      if (attributeValue == null)
      {
        return null;
      }
      if (IsShapeFieldIndex(index) == false)
      {
        return attributeValue;
      }
      // The original shape value is a COM object; its IUnknown pointer is wrapped as a geometry
      // with false as the second argument.
      IntPtr ptr = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(attributeValue);
      if (ptr != System.IntPtr.Zero)
      {
        return Internal.Interop.CreateGeometryWrapperOnHandle(ptr, false);
      }
      return null;
    }

    public FeatureClass GetTable()
    {
      ValidateCall();
      try
      {
        bool isReadOnly;
        Guid clsid;
        bool isMultiplexed;
        // Each call asks the native row for its table and builds a new wrapper; only the Table
        // property caches the result.
        IntPtr tableHandle = Internal.Interop.Row.Row_GetTable(Handle, out isReadOnly, out clsid, out isMultiplexed);
        return GeodatabaseUtil.CreateTableWrapper(tableHandle, isReadOnly, clsid, isMultiplexed, (Datastore)null, (QueryLayerInfo)null) as FeatureClass;
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        // This particular HRESULT is reported as NotSupportedException about a missing parent;
        // every other COM error is translated.
        if (comException.HResult == -2147467259)
        {
          throw new NotSupportedException("This instance of Feature does not have a parent FeatureClass.");
        }
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    public IReadOnlyList<long> Split(Geometry.Geometry splitGeometry)
    {
      ValidateCall();
      GeodatabaseUtil.ThrowIfArgumentIsNull(splitGeometry, "splitGeometry");

      return SplitInternal(splitGeometry);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IReadOnlyList<long> SplitInternal(Geometry.Geometry splitGeometry)
    {
      CoreObjectsBase geometryObject = null;
      try
      {
        geometryObject = splitGeometry.ToCoreObjectsBase();
        IntPtr splitGeometryHandle = geometryObject.Handle;
        // A null ID array from the native split becomes an empty read-only list; otherwise the IDs
        // are copied into one.
        long[] newIds = Internal.Interop.Feature.Feature_Split(Handle, splitGeometryHandle);
        if (newIds == null)
        {
          return new List<long>().AsReadOnly();
        }
        return new List<long>(newIds).AsReadOnly();
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }
      finally
      {
        if (geometryObject != null)
        {
          geometryObject.Dispose();
        }
      }
    }
    

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Table Table
    {
      get
      {
        // Any failure leaves the cache null, so the property returns null and the lookup is
        // retried on the next access.
        if (_featureClass == null)
        {
          try
          {
            _featureClass = GetTable();
          }
          catch (Exception)
          {
            //Deliberate catch-all
          }
        }
        return _featureClass;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override TableDefinition Definition
    {
      get
      {
        // The definition comes from the cached feature class and stays null if that class or the
        // lookup is unavailable.
        if (_tableDefinition == null && Table != null)
        {
          try
          {
            _tableDefinition = ((FeatureClass)Table).GetDefinition();
          }
          catch (Exception)
          {
            //Deliberate catch-all
          }
        }
        return _tableDefinition;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void Dispose(bool disposing)
    {
      if (_disposed)
      {
        return;
      }

      // Only the feature class cached by the Table property is disposed here; wrappers returned by
      // GetTable belong to their callers.
      if (disposing && _featureClass != null)
      {
        _featureClass.Dispose();
      }
      _disposed = true;

      base.Dispose(disposing);
    }
  }
}

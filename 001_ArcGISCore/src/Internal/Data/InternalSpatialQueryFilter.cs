/*
 * Builds a native spatial query filter from a managed one. The base constructor copies the general
 * query settings, then the spatial settings are applied when the source is a SpatialQueryFilter.
 * Its geometry, spatial relationship, description and search order go to the native handle in one
 * call. The converted geometry lives only for that call, and COM errors are rethrown as translated
 * geodatabase exceptions.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;

// ReSharper disable once CheckNamespace

namespace ArcGIS.Core.Internal.Data
{
  public class InternalSpatialQueryFilter : InternalQueryFilter
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override System.Guid GetCLSID() => new System.Guid("FDFEBD96-ED75-11d0-9A95-080009EC734B");
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal InternalSpatialQueryFilter(string shapeFieldName = null) : base(shapeFieldName) { }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public InternalSpatialQueryFilter(ArcGIS.Core.Data.QueryFilter queryFilter, string shapeFieldName = null) : base(queryFilter, shapeFieldName)
    {
      // A plain QueryFilter casts to null here, so only the base settings apply.
      Initialize(queryFilter as SpatialQueryFilter);      
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void Initialize(SpatialQueryFilter spatialQueryFilter)
    {
      if (spatialQueryFilter == null)
        return;

      // This stays zero when there is no filter geometry, so the native call then gets a zero
      // geometry pointer.
      var coreFilterPtr = System.IntPtr.Zero;
      CoreObjectsBase coreFilter = null;
      try
      {
        if (spatialQueryFilter.FilterGeometry != null)
        {
          coreFilter = spatialQueryFilter.FilterGeometry.ToCoreObjectsBase();
          coreFilterPtr = coreFilter.Handle;
        }

        Interop.SpatialQueryFilter.SpatialQueryFilter_SetSpatialQueryProperties(Handle, coreFilterPtr, spatialQueryFilter.SpatialRelationship, spatialQueryFilter.SpatialRelationshipDescription, spatialQueryFilter.SearchOrder);

      }
      catch (COMException ce)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ce);
      }
      finally
      {
        // Disposing here frees the temporary geometry object even when the native call throws.
        if (coreFilter != null)
          coreFilter.Dispose();
      }
    }
  }
}

/*
 * Sets the geometry, spatial relationship, relationship description and search order of a native
 * spatial query filter in a single call, and clones the filter into a new handle.
 */
using ArcGIS.Core.Data;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("74740008-BAB2-426D-98AF-5778BAFB3919")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  [ComImport()]
  internal interface ISpatialQueryFilterIOP
  {
    void SpatialQueryFilter_SetSpatialQueryProperties(IntPtr spatialQueryFilterHandle, IntPtr geometryHandle,
      SpatialRelationship spatialRelationship, string spatialRelationshipDescription, SearchOrder searchOrder);
    IntPtr SpatialQueryFilter_Clone(IntPtr spatialQueryFilterHandle);
  }
}

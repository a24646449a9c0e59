/*
 * Declares a COM interface with two members about a layer's rendering filters, each taking
 * repository ID, numeric layer ID and layer path. One carries the whole filter set as an
 * ICIMPayload pointer; the other carries a filter ID and a VARIANT_BOOL.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  [ComImport]
  [Guid("27FEA32F-3AAD-4C9B-BDF8-54C86B6C6317")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  internal interface _IObject3DRenderingFilterServiceCallback
  {
    void OnFiltersChanged(
      [In] int repositoryID,
      [In] int layerid,
      [In][MarshalAs(UnmanagedType.BStr)] string layerpath,
      [In][MarshalAs(UnmanagedType.Interface)] ICIMPayload updatedFilters);

    void OnActiveFilterChanged(
      [In] int repositoryID,
      [In] int layerid,
      [In][MarshalAs(UnmanagedType.BStr)] string layerpath,
      [In][MarshalAs(UnmanagedType.BStr)] string filterID,
      [In][MarshalAs(UnmanagedType.VariantBool)] bool updateViaGUI);
  }
}

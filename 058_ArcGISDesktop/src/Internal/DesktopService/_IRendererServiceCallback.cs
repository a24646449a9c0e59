/*
 * Declares a COM interface for renderer, legend and symbol updates, keyed by repository ID and a
 * layer or map path. OnLayerRendererChanged passes the renderer as an interface pointer, and
 * OnUpdateLayerLegendChanged passes a SAFEARRAY of legend-group pointers. CheckLegendLoaded
 * returns a bool through the retval slot, and the symbol-picker refresh passes a symbol reference
 * as an XML string.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  [ComImport]
  [Guid("984B53B4-8102-41A3-8C22-E42BB09C35E7")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  internal interface _IRendererServiceCallback
  {
    void OnLayerRendererChanged(
      [In] int repositoryID,
      [In] int layerid,
      [In] [MarshalAs(UnmanagedType.BStr)] string layerPath,
      [In] [MarshalAs(UnmanagedType.Interface)] IRendererInterop rendererInterop);

    void OnUpdateLayerLegendChanged(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string layerPath,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UNKNOWN)] ILegendGroupInterop[] legendGroups);

    bool CheckLegendLoaded(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string layerPath);

    void OnGroupLayersRefreshSld(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] groupLayerPaths);

    void RefreshSymbolPicker_ForFeatureLayer(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.BStr)] string layerPath,
      [In] [MarshalAs(UnmanagedType.BStr)] string updatedSymbolReferenceXML);
  }
}

namespace ArcGIS.Desktop.Internal.DesktopService
{
  using System;
  using System.Collections.Concurrent;
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  #region Automatically generated. Do NOT edit - refer to header.nref 
  [ComImport, Guid("1CB749E9-B8F7-497A-A399-7B8B12EFF142"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IDiagramLayerService
  {
    [PreserveSig]
    INativePropertySet GetDiagramLayerProperties([In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string mapPath, [MarshalAs(UnmanagedType.BStr), In] string layerPath);
    [PreserveSig]
    IntPtr GetDiagramHandle([In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string diagramLayerPath);
  }
  #endregion
}

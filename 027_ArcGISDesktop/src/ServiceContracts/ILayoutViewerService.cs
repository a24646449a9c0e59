/*
 * Declares the COM interface of a layout viewer service. It finds a map viewer for a layout
 * element, syncs map-frame viewers from a source viewer ID, renames a map frame's element entry,
 * and switches dark mode or guide color. Each string crosses as a BSTR.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Framework.Controls;

namespace ServiceContracts
{
  [Guid("D101A1AE-DEBF-4195-8D08-118F00EF7A85"), ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  internal interface ILayoutViewerService
  {
    /// <summary>
    /// The viewer comes back as an interface pointer wrapped for managed use; a null native pointer
    /// gives null.
    /// </summary>
    [return: MarshalAs(UnmanagedType.Interface)]
    IViewer FindMapViewer([In, MarshalAs(UnmanagedType.BStr)] string cimLayoutPath, [In, MarshalAs(UnmanagedType.BStr)] string elementName);

    void SyncMapFrameViewers([In, MarshalAs(UnmanagedType.BStr)] string cimLayoutPath, [In, MarshalAs(UnmanagedType.BStr)] string mapFrameName, [In, MarshalAs(UnmanagedType.BStr)] string mapPath, [In] int sourceMapViewerID);

    void UpdateElementName([In, MarshalAs(UnmanagedType.BStr)] string cimLayoutPath, [In, MarshalAs(UnmanagedType.BStr)] string oldMapFrameName, [In, MarshalAs(UnmanagedType.BStr)] string newMapFrameName);
    
    void SetDarkMode();
    void SetGuideColor(string colorXml);
  }
}

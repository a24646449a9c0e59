/*
 * Declares a second COM interface, bound by vtable order under its own GUID like ILayoutService.
 * Most of its methods are named On… and take a project ID and a layout or map path together with
 * new state, such as a CIM payload, a name, a hint, page IDs or element flags. The other members
 * return data: the active layout or report view as an int, visible viewer IDs, and IntPtr values
 * from the Begin methods. Several On… methods also hand data back through out parameters.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.CIM;

namespace ServiceContracts
{
  [Guid("F55DBC80-0F8A-4391-B767-23AA7A037D94"), ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  internal interface ILayoutSync
  {
    void OnCreateLayout(int projectID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, ICIMPayload layout);

    void OnRemoveLayout(int projectID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath);

    /// <summary>
    /// The None default for hint is inserted by the compiler at each call site. The native method
    /// always receives a concrete enum value.
    /// </summary>
    void OnLayoutChanged(int projectID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, ICIMPayload layoutPayload, 
      PageUpdateHint hint = PageUpdateHint.None);

    void OnNameChanged(int projectID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, [MarshalAs(UnmanagedType.BStr), In] string newName);

    void OnPageChanged(int projectID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, ICIMPayload pagePayload, 
      PageUpdateHint hint, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] elementNames);

    [return: MarshalAs(UnmanagedType.I4)]
    int GetAppActiveLayoutView();

    [return: MarshalAs(UnmanagedType.I4)]
    int GetAppActiveReportView();

    void OnMapSeriesChanged(int projectID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, ICIMPayload mapSeriesPayload);

    /// <summary>
    /// The four page arrays cross as separate SAFEARRAYs. The marshaler does not tie their lengths
    /// together, so any pairing of IDs, names, numbers and groups by index depends on both sides
    /// agreeing.
    /// </summary>
    void OnMapSeriesRefreshed(int projectID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, long curPageID, 
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I8), In] long[] pageIDs, 
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] pageNames, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] pageNumbers, 
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] pageGroups);

    void OnMapSeriesPageChanged(int projectID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, long pageID);

    void OnElementPartsFlagChanged(int projectID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] elementNames, 
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] partIDs, ElementFlagTypes flagType, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BOOL), In] bool[] flags);

    void OnMapUpdated(int projectID, [MarshalAs(UnmanagedType.BStr), In] string mapPath, MapUpdateHint hint);

    /// <summary>
    /// Every value is an out parameter that the implementer must assign before returning. The
    /// values are copied to the caller after the call.
    /// </summary>
    void OnGenerateGridIndexFeatures(int projectID, [MarshalAs(UnmanagedType.R8), Out] out double width, [MarshalAs(UnmanagedType.R8), Out] out double height, 
      [MarshalAs(UnmanagedType.I8), Out] out long scale, [MarshalAs(UnmanagedType.I4), Out] out esriUnits pageUnits);

    /// <summary>
    /// wkid is 32 bits here but 64 bits in ILayoutService.GPGetSRInfo.
    /// </summary>
    void OnSpatialReferenceInfo(int projectID, [MarshalAs(UnmanagedType.I4), Out] out int wkid, [MarshalAs(UnmanagedType.BStr), Out] out string wkt);

    void OnSelectedMapSeriesPages(long projectID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, 
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I8), Out] out long[] selectedPageIds);

    void OnPrintPages(long projectID, [MarshalAs(UnmanagedType.BStr), In] string layoutURI, [MarshalAs(UnmanagedType.BStr), In] string proposedFileName, 
      [MarshalAs(UnmanagedType.VariantBool), In] bool exportAsPageNames, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I8), In] long[] pageIds, 
      ExportParameters exportParameters);

    void GetAppVisibleLayoutViews([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4), Out] out int[] visibleViewerIds);

    /// <summary>
    /// The IntPtr result is a raw pointer-sized value that the marshaler passes through untouched.
    /// Nothing in this interface gives it a type or frees it. The same applies to BeginCloseViews
    /// and BeginOpenMapFrameView.
    /// </summary>
    IntPtr BeginOpenLayoutView([MarshalAs(UnmanagedType.BStr), In] string layoutPath);

    IntPtr BeginCloseViews([MarshalAs(UnmanagedType.BStr), In] string viewType, [MarshalAs(UnmanagedType.BStr), In] string layoutPath);

    IntPtr BeginOpenMapFrameView([MarshalAs(UnmanagedType.BStr), In] string layoutPath, [MarshalAs(UnmanagedType.BStr), In] string mapFrameName);
  }
}

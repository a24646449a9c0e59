/*
 * Declares a COM interface, bound by its GUID, through which managed code calls native
 * transportation-analysis functions keyed by a project ID plus map and layer paths. Because it
 * derives from IUnknown, the runtime maps each method to a vtable slot by its order here, so
 * members must not be reordered, inserted or removed unless the native side changes too. The
 * MarshalAs attributes fix each argument's wire format.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace ArcGIS.Desktop.Internal.DesktopService {
  [ComImport]
  [Guid("35459A84-ECD4-429F-B85B-44F96C0821EC")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface INAMappingTransportationService {
    /// <summary>
    /// Strings cross as BSTRs, arrays as SafeArrays of 32-bit ints or of BSTRs, and the bool as a
    /// single byte (I1), so the native signature must use exactly those types.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
    int[] GetAnalysisClassChildMapMembersRowCounts(int projectID, [In][MarshalAs(UnmanagedType.BStr)] string mapPath, [In][MarshalAs(UnmanagedType.BStr)] string layerPath, [In][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] naClassNames, [In][MarshalAs(UnmanagedType.I1)] bool haltCountAfterFirstNonEmpty);
    void CreateProxyWorkspaceOfSchemaOnlyOnlineNetworkSourceClasses(
      int projectID,
      [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [MarshalAs(UnmanagedType.BStr)] string layerPath,
      [In][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] filterNetSourceTypes,
      [MarshalAs(UnmanagedType.BStr)] out string proxyWorkspaceName,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] out int[] netSourceTypes,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] netSourceNames,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] proxyTableNames);
    void DeleteProxyWorkspaceOfSchemaOnlyOnlineNetworkSourceClasses(
      [MarshalAs(UnmanagedType.BStr)] string proxyWorkspaceName);
    /// <summary>
    /// The unsigned 64-bit out value is marshaled as U8 and the result as a one-byte bool.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    bool QueryAreAnyCreditConsumingAnalysisTypesOnNASolveUsingPortal(
      [In][MarshalAs(UnmanagedType.BStr)] string dataConnectionPortalUrl,
      [MarshalAs(UnmanagedType.U8)] out ulong subsetCreditConsumingAnalysisTypesEncodedValue);
    [return: MarshalAs(UnmanagedType.I1)]
    bool QueryIsCreditConsumingAnalysisTypeOnNASolveUsingPortal(
      [In] int analysisType,
      [In][MarshalAs(UnmanagedType.BStr)] string dataConnectionPortalUrl);
    [return: MarshalAs(UnmanagedType.I1)]
    bool QueryIsCreditConsumingOnNASolveUsingLayer(
      int projectID,
      [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [MarshalAs(UnmanagedType.BStr)] string layerPath);
    void QueryNASolveCreditEstimatorParams(
      int projectID,
      [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [MarshalAs(UnmanagedType.BStr)] string layerPath,
      [MarshalAs(UnmanagedType.BStr)] out string creditServiceType,
      out long numberParam);
  }
}

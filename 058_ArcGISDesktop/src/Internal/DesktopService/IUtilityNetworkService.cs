/*
 * Declares the COM interface through which managed code queries a native service about a utility
 * network, from build timings and index state to error counts and schema objects. Most calls name
 * a layer by repository id, map path and layer path; schema getters return arrays of the interop
 * interfaces declared beside it. Because it derives from IUnknown, member order must match the
 * native vtable, and adding or reordering members shifts every later call.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.DesktopService
{

  #region Interfaces

  /// <exclude/>
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("F2E0CC9E-74C6-4011-87F2-3C7642CFF39E")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IUtilityNetworkService
  {
    #region public methods

    /// <summary>
    /// Takes a data connection string in place of a layer path; the returned doubles arrive as a
    /// new managed array.
    /// </summary>
    double[] QueryUtilityNetworkBuildMoments(int repositoryID, String mapPath, String sourceNetworkDataConnection);

    /// <summary>
    /// Returns its two results through the out parameters rather than as a return value.
    /// </summary>
    void GetIndexUpdateInfo(int repositoryID, String mapPath, String layerPath, IndexUpdateInfo buildInfo, out double time,
        out long duration);

    [return: MarshalAs(UnmanagedType.BStr)]
    String GetUNCreatedTime(int repositoryID, String mapPath, String layerPath);

    [return: MarshalAs(UnmanagedType.BStr)]
    String GetUNRelease(int repositoryID, String mapPath, String layerPath);

    [return: MarshalAs(UnmanagedType.BStr)]
    String GetUserIdentity(int repositoryID, String mapPath, String layerPath);

    [return: MarshalAs(UnmanagedType.BStr)]
    String GetProVersion(int repositoryID, String mapPath, String layerPath);

    long GetPointErrorCount(int repositoryID, String mapPath, String layerPath);

    long GetLineErrorCount(int repositoryID, String mapPath, String layerPath);

    long GetPolygonErrorCount(int repositoryID, String mapPath, String layerPath);

    long GetDirtyAreaCount(int repositoryID, String mapPath, String layerPath);

    /// <summary>
    /// Reports validity as text, not a bool, so callers must compare or parse the string.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    String GetIsValidIndex(int repositoryID, String mapPath, String layerPath);

    /// <summary>
    /// Returns one string rather than an array; splitting it depends on the format the native side
    /// writes.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    String GetNetworkSourceNames(int repositoryID, String mapPath, String layerPath);

    [return: MarshalAs(UnmanagedType.BStr)]
    String GetNetworkSourceLayerIds(int repositoryID, String mapPath, String layerPath);

    double GetUNMinDirtyAreaSize(int repositoryID, String mapPath, String layerPath);

    IUNRuleInterop[] GetUNRules(int repositoryID, String mapPath, String layerPath);

    IUNDomainNetworkInterop[] GetUNDomainNetworks(int repositoryID, String mapPath, String layerPath);

    IUNAttributeInterop[] GetUNAttributes(int repositoryID, String mapPath, String layerPath);

    IUNAssignmentInterop[] GetUNAssignments(int repositoryID, String mapPath, String layerPath);

    IUNTerminalConfigurationInterop[] GetUNTerminalConfigurations(int repositoryID, String mapPath,
        String layerPath);

    IUNCategoryInterop[] GetUNCategories(int repositoryID, String mapPath, String layerPath);

    /// <summary>
    /// Takes no map path, and the result is a raw IntPtr, so the runtime neither wraps it nor
    /// counts references on it.
    /// </summary>
    IntPtr GetUtilityNetwork(int repositoryID, String utilityNetworkLayerPath);

    IUNDiagramTemplateInterop[] GetUNDiagramTemplates(int repositoryID, String mapPath, String layerPath);

    INativePropertySet GetUNPropertySet(int repositoryID, String mapPath, String layerPath);

    #endregion
  }
  #endregion
}

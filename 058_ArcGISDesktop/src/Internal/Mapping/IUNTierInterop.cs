/*
 * Declares a COM interface for one tier, with name, rank, topology type, disjoint-subnetwork
 * support, tier group and subnetwork field as getter and setter pairs. It adds several read-only
 * string getters for valid controllers, devices, lines, aggregated lines, diagram templates and
 * trace configuration.
 */
using ArcGIS.Desktop.Internal.DesktopService;

using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{

  #region Interfaces

  /// <exclude/>
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("AB12BDB0-3D6A-4D70-A700-36B8F9F12528")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IUNTierInterop
  {
    #region public methods

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetTierName();

    void SetTierName([MarshalAs(UnmanagedType.BStr), In]string tierName);

    /// <summary>
    /// Rank is a 64-bit long.
    /// </summary>
    long GetTierRank();

    void SetTierRank(long time);

    TierTopologyType GetTierTopologyType();

    void SetTierTopologyType(TierTopologyType topologyType);

    bool GetSupportDisjointSubnetwork();

    void SetSupportDisjointSubnetwork(bool supportDisjointSubnetwork);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetTierGroupName();

    void SetTierGroupName([MarshalAs(UnmanagedType.BStr), In]string tierGroupkName);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetSubnetworkFieldName();

    void SetSubnetworkFieldName([MarshalAs(UnmanagedType.BStr), In]string subnetworkFieldName);

    /// <summary>
    /// The six getters from here down have no setters, so these tier properties are read-only
    /// through the interface.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetValidSubnetworkControllers();

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetValidDevices();

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetValidLines();

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetAggregatedLinesForSubnetLine();

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetDiagramTemplates();

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetTraceConfiguration();

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetCreationTime();

    void SetCreationTime([MarshalAs(UnmanagedType.BStr), In]string time);

    #endregion
  }
  #endregion
}

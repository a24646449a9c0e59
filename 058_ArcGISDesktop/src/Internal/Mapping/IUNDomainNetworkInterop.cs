/*
 * Declares a COM interface for one domain network, exposing name, alias, creation time, release
 * number, tier definition and subnetwork controller type as getter and setter pairs. It also
 * returns its network sources, tier groups and tiers as arrays of the sibling interop interfaces.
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
  [Guid("6565679F-1815-4B01-BF49-3867C2407FAF")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IUNDomainNetworkInterop
  {
    #region public methods

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetDomainNetworkName();

    void SetDomainNetworkName([MarshalAs(UnmanagedType.BStr), In]string domainNetworkName);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetDomainNetworkAliasName();

    void SetDomainNetworkAliasName([MarshalAs(UnmanagedType.BStr), In]string domainNetworkAliasName);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetCreationTime();

    void SetCreationTime([MarshalAs(UnmanagedType.BStr), In]string time);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetReleaseNumber();

    void SetReleaseNumber([MarshalAs(UnmanagedType.BStr), In]string release);

    TierDefinition GetTierDefinition();

    void SetTierDefinition(TierDefinition tierDefinition);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetSubnetworkControllerType();

    void SetSubnetworkControllerType(string subnetworkControllerType);

    /// <summary>
    /// These three array getters have no setters, so sources, tier groups and tiers are read-only
    /// through this interface.
    /// </summary>
    IUNNetworkSourceInterop[] GetNetworkSources();

    IUNTierGroupInterop[] GetTierGroups();

    IUNTierInterop[] GetTiers();

    #endregion
  }
  #endregion
}

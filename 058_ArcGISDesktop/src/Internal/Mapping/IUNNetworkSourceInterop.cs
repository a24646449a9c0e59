/*
 * Declares a COM interface for one network source, the richest of the schema records, covering
 * source type, usage, id, alias, subtype code, asset group and type names, association role and
 * delete types, container view scale, categories, connectivity policy, split content, terminal
 * configuration and cardinalities. Each value is a getter and setter pair, with strings sent as
 * BSTRs, and the order must match the native vtable.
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
  [Guid("309D661E-AE27-45CF-B5EC-38025106D8B5")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IUNNetworkSourceInterop
  {
    #region public methods

    NetworkSourceType GetNetworkSourceType();

    void SetNetworkSourceType(NetworkSourceType type);

    UtilityNetworkFeatureClassUsageType GetUNFeatureClassUsageType();

    void SetUNFeatureClassUsageType(UtilityNetworkFeatureClassUsageType type);

    /// <summary>
    /// Id and subtype code are 64-bit longs on the managed side.
    /// </summary>
    long GetNetworkSourceId();

    void SetNetworkSourceId(long id);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetNetworkSourceAliasName();

    void SetNetworkSourceAliasName([MarshalAs(UnmanagedType.BStr), In]string sourceAliasName);

    long GetSubtypeCode();

    void SetSubtypeCode(long id);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetAssetGroupName();

    void SetAssetGroupName([MarshalAs(UnmanagedType.BStr), In]string assetGroupName);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetAssetTypeName();

    void SetAssetTypeName([MarshalAs(UnmanagedType.BStr), In]string assetTypeName);

    AssociationRoleType GetAssociationRoleType();

    void SetAssociationRoleType(AssociationRoleType associationRoleType);

    double GetContainerViewScale();

    void SetContainerViewScale(double description);

    AssociationDeleteType GetAssociationDeleteType();

    void SetAssociationDeleteType(AssociationDeleteType type);

    /// <summary>
    /// Categories are the only array-valued pair, passed whole in both directions unlike the
    /// single-string members.
    /// </summary>
    string[] GetCategories();

    void SetCategories(string[] categories);

    NetworkEdgeConnectivityPolicy GetConnectivityPolicy();

    void SetConnectivityPolicy(NetworkEdgeConnectivityPolicy policy);

    bool GetSplitContent();

    void SetSplitContent(bool splitContent);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetTerminalConfigurationName();

    void SetTerminalConfigurationName([MarshalAs(UnmanagedType.BStr), In]string terminalConfigurationName);

    /// <summary>
    /// Minimum and maximum cardinality are strings, not numbers, so callers must parse them.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetMinCardinality();

    void SetMinCardinality([MarshalAs(UnmanagedType.BStr), In]string minCardinality);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetMaxCardinality();

    void SetMaxCardinality([MarshalAs(UnmanagedType.BStr), In]string maxCardinality);

    #endregion
  }
  #endregion
}

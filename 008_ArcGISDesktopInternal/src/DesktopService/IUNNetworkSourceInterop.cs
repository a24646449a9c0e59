/*
 * Declares the COM interface for one network source record of a utility network. Its getter and
 * setter pairs cover the source kind and usage, ids and names, asset group and type, association
 * settings, categories, edge connectivity, content splitting, terminal configuration and
 * cardinality. The runtime binds each method by its order in the declaration, so that order must
 * stay as declared. Enum values cross as their underlying integers, and strings cross as BSTR.
 */
#pragma warning disable
namespace ArcGIS.Desktop.Internal.DesktopService
{
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("309D661E-AE27-45CF-B5EC-38025106D8B5")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    internal interface IUNNetworkSourceInterop
    {

        NetworkSourceType GetNetworkSourceType();

        void SetNetworkSourceType(NetworkSourceType type);

        UtilityNetworkFeatureClassUsageType GetUNFeatureClassUsageType();

        void SetUNFeatureClassUsageType(UtilityNetworkFeatureClassUsageType type);

        long GetNetworkSourceId();

        void SetNetworkSourceId(long id);

        string GetNetworkSourceAliasName();

        void SetNetworkSourceAliasName(string sourceAliasName);

        /// <summary>
        /// The subtype code is a 64-bit integer, the same width as the network source id.
        /// </summary>
        long GetSubtypeCode();

        void SetSubtypeCode(long id);

        string GetAssetGroupName();

        void SetAssetGroupName(string assetGroupName);

        string GetAssetTypeName();

        void SetAssetTypeName(string assetTypeName);

        AssociationRoleType GetAssociationRoleType();

        void SetAssociationRoleType(AssociationRoleType associationRoleType);

        double GetContainerViewScale();

        void SetContainerViewScale(double description);

        AssociationDeleteType GetAssociationDeleteType();

        void SetAssociationDeleteType(AssociationDeleteType type);

        /// <summary>
        /// The categories cross as a SAFEARRAY of BSTR, and each element becomes one managed
        /// string.
        /// </summary>
        string[] GetCategories();

        void SetCategories(string[] categories);

        NetworkEdgeConnectivityPolicy GetConnectivityPolicy();

        void SetConnectivityPolicy(NetworkEdgeConnectivityPolicy policy);

        bool GetSplitContent();

        void SetSplitContent(bool splitContent);

        string GetTerminalConfigurationName();

        void SetTerminalConfigurationName(string terminalConfigurationName);

        /// <summary>
        /// Minimum and maximum cardinality are strings, not numbers, so this interface does not
        /// check their format or range.
        /// </summary>
        string GetMinCardinality();

        void SetMinCardinality(string minCardinality);

        string GetMaxCardinality();

        void SetMaxCardinality(string maxCardinality);
    }
}

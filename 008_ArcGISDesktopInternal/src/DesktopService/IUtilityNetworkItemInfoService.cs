/*
 * Declares a second COM service that asks the same kinds of utility-network questions as the layer
 * service. Here each call is keyed by one ItemInfoValue passed by reference instead of a
 * repository id and paths. Because the parameter is ref, the callee works on the caller's
 * variable, and any change it makes to it is visible after the call. Unlike the layer service, it
 * returns the error and dirty-area counts as strings, and it adds a cache reset and a minimum
 * client version query.
 */
#pragma warning disable
namespace ArcGIS.Desktop.Internal.DesktopService
{
    using System.Runtime.InteropServices;
    using ESRI.ArcGIS.ItemIndex;

    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("074FB6AE-076E-4175-9433-4DE07173EFE9")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    internal interface IUtilityNetworkItemInfoService
    {

        /// <summary>
        /// The result is the bool the native side returns. Its meaning is not defined by this
        /// interface.
        /// </summary>
        bool ResetBaseNetworkCache(ref ItemInfoValue itemInfoValue);

        string GetBaseNetworkCreatedTime(ref ItemInfoValue itemInfoValue);

        string GetBaseNetworkRelease(ref ItemInfoValue itemInfoValue);

        string GetProVersion(ref ItemInfoValue itemInfoValue);

        bool GetIsFileGDB(ref ItemInfoValue itemInfoValue);

        string GetUserIdentity(ref ItemInfoValue itemInfoValue);

        /// <summary>
        /// This takes the same IndexUpdateInfo selector as the layer service and also returns both
        /// a time and a duration through out parameters.
        /// </summary>
        void GetIndexUpdateInfo(ref ItemInfoValue itemInfoValue, IndexUpdateInfo buildInfo, out double time, out long duration);

        INativePropertySet GetBaseNetworkPropertySet(ref ItemInfoValue itemInfoValue);

        string GetIsValidIndex(ref ItemInfoValue itemInfoValue);

        /// <summary>
        /// These counts come back as strings, where the layer service returns 64-bit integers, so a
        /// caller that needs a number must parse them.
        /// </summary>
        string GetPointErrorCount(ref ItemInfoValue itemInfoValue);

        string GetLineErrorCount(ref ItemInfoValue itemInfoValue);

        string GetPolygonErrorCount(ref ItemInfoValue itemInfoValue);

        string GetNonSpatialErrorCount(ref ItemInfoValue itemInfoValue);

        string GetDirtyAreaCount(ref ItemInfoValue itemInfoValue);

        string GetEdgeCount(ref ItemInfoValue itemInfoValue);

        string GetJunctionCount(ref ItemInfoValue itemInfoValue);

        IUNRuleInterop[] GetUNRules(ref ItemInfoValue itemInfoValue);

        IUNDomainNetworkInterop[] GetUNDomainNetworks(ref ItemInfoValue itemInfoValue);

        IUNAttributeInterop[] GetBaseNetworkAttributes(ref ItemInfoValue itemInfoValue);

        IUNAssignmentInterop[] GetBaseNetworkAssignments(ref ItemInfoValue itemInfoValue);

        IUNTerminalConfigurationInterop[] GetUNTerminalConfigurations(ref ItemInfoValue itemInfoValue);

        IUNCategoryInterop[] GetUNCategories(ref ItemInfoValue itemInfoValue);

        /// <summary>
        /// This returns the same kind of array that the layer service names
        /// GetBaseNetworkDiagramTemplates.
        /// </summary>
        IUNDiagramTemplateInterop[] GetNetworkDiagramTemplates(ref ItemInfoValue itemInfoValue);

        INativePropertySet GetTraceNetworkParticipatingClasses(ref ItemInfoValue itemInfoValue);

        IUNTraceConfigurationInterop[] GetBaseNetworkTraceConfigurations(ref ItemInfoValue itemInfoValue);

        string GetMinimumClientVersion(ref ItemInfoValue itemInfoValue);

        bool GetHasClusterKey(ref ItemInfoValue itemInfoValue);

        long GetSchemaGeneration(ref ItemInfoValue itemInfoValue);

        long GetPartitionIDSize(ref ItemInfoValue itemInfoValue);

        bool GetHasTelecomDomainNetwork(ref ItemInfoValue itemInfoValue);

        long GetMaxWavelengths(ref ItemInfoValue itemInfoValue);
    }
}

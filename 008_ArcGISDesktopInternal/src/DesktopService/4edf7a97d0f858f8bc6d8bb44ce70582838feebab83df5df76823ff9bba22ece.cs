/*
 * Declares the COM service that answers utility-network questions about one layer, together with
 * the enum that selects the index event for its timing query. Most methods take a repository id, a
 * map path and a layer path, and that triple picks the layer, so each call stands on its own with
 * no required order. Results come back as scalars, BSTR strings, native property sets, raw
 * pointers or arrays of the interop record interfaces. As with any IUnknown-based interface, the
 * runtime binds methods by their order in the declaration.
 */
#pragma warning disable
namespace ArcGIS.Desktop.Internal.DesktopService
{
    using System;

    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("F2E0CC9E-74C6-4011-87F2-3C7642CFF39E")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    internal interface IUtilityNetworkLayerService
    {

        /// <summary>
        /// This call is keyed by a source network data connection string instead of a layer path.
        /// The doubles arrive as a SAFEARRAY that is marshaled into a managed array.
        /// </summary>
        double[] QueryUtilityNetworkBuildMoments(int repositoryID, string mapPath, string sourceNetworkDataConnection);

        /// <summary>
        /// The buildInfo value picks the index event. Most IndexUpdateInfo members come in Time and
        /// Duration pairs, yet this call always returns both a time and a duration through out
        /// parameters, so the caller must supply variables for both.
        /// </summary>
        void GetIndexUpdateInfo(int repositoryID, string mapPath, string layerPath, IndexUpdateInfo buildInfo, out double time, out long duration);

        /// <summary>
        /// The explicit BStr here matches what a string return already uses by default in COM
        /// interop.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetBaseNetworkCreatedTime(int repositoryID, string mapPath, string layerPath);

        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetBaseNetworkRelease(int repositoryID, string mapPath, string layerPath);

        bool GetIsFileGDB(int repositoryID, string mapPath, string layerPath);

        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetUserIdentity(int repositoryID, string mapPath, string layerPath);

        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetProVersion(int repositoryID, string mapPath, string layerPath);

        /// <summary>
        /// The error counts and the dirty-area count come back as 64-bit integers.
        /// </summary>
        long GetPointErrorCount(int repositoryID, string mapPath, string layerPath);

        long GetLineErrorCount(int repositoryID, string mapPath, string layerPath);

        long GetPolygonErrorCount(int repositoryID, string mapPath, string layerPath);

        long GetNonSpatialErrorCount(int repositoryID, string mapPath, string layerPath);

        long GetDirtyAreaCount(int repositoryID, string mapPath, string layerPath);

        /// <summary>
        /// The edge and junction counts come back as strings, unlike the error counts, so a caller
        /// that needs a number must parse them.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetEdgeCount(int repositoryID, string mapPath, string layerPath);

        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetJunctionCount(int repositoryID, string mapPath, string layerPath);

        /// <summary>
        /// The validity of the index comes back as a string rather than a bool.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetIsValidIndex(int repositoryID, string mapPath, string layerPath);

        double GetUNMinDirtyAreaSize(int repositoryID, string mapPath, string layerPath);

        /// <summary>
        /// Each element of the returned array is a COM object wrapped by the runtime as an
        /// IUNRuleInterop.
        /// </summary>
        IUNRuleInterop[] GetUNRules(int repositoryID, string mapPath, string layerPath);

        IUNDomainNetworkInterop[] GetUNDomainNetworks(int repositoryID, string mapPath, string layerPath);

        IUNAttributeInterop[] GetBaseNetworkAttributes(int repositoryID, string mapPath, string layerPath);

        IUNAssignmentInterop[] GetBaseNetworkAssignments(int repositoryID, string mapPath, string layerPath);

        IUNTerminalConfigurationInterop[] GetUNTerminalConfigurations(int repositoryID, string mapPath, string layerPath);

        IUNCategoryInterop[] GetUNCategories(int repositoryID, string mapPath, string layerPath);

        /// <summary>
        /// Returned as a raw IntPtr, so the runtime creates no wrapper and any lifetime handling of
        /// the pointer falls to the caller.
        /// </summary>
        IntPtr GetUtilityNetwork(int repositoryID, string utilityNetworkLayerPath);

        IUNDiagramTemplateInterop[] GetBaseNetworkDiagramTemplates(int repositoryID, string mapPath, string layerPath);

        INativePropertySet GetBaseNetworkPropertySet(int repositoryID, string mapPath, string layerPath);

        INativePropertySet GetTraceNetworkParticipatingClasses(int repositoryID, string mapPath, string layerPath);

        IUNTraceConfigurationInterop[] GetBaseNetworkTraceConfigurations(int repositoryID, string mapPath, string layerPath);

        IntPtr GetBaseNetworkDiagramManager(int repositoryID, string layerPath);

        /// <summary>
        /// Reports both domain-network flags in one call. It takes no map path, unlike
        /// GetHasTelecomDomainNetwork, which returns one of the flags on its own.
        /// </summary>
        void GetDomainNetworkInformation(int repositoryID, string layerPath, out bool hasTelecomDomainNetwork, out bool hasTraditionalDomainNetwork);

        bool GetHasClusterKey(int repositoryID, string mapPath, string layerPath);

        long GetSchemaGeneration(int repositoryID, string mapPath, string layerPath);

        long GetPartitionIDSize(int repositoryID, string mapPath, string layerPath);

        bool GetHasTelecomDomainNetwork(int repositoryID, string mapPath, string layerPath);

        long GetMaxWavelengths(int repositoryID, string mapPath, string layerPath);
    }

    /// <summary>
    /// Selects the event queried by GetIndexUpdateInfo in both services. The values are numbered
    /// explicitly from 0 to 12 because only the integer reaches the native side.
    /// </summary>
    internal enum IndexUpdateInfo
    {

        esriIUICreateIndexTime = 0,

        esriIUICreateIndexDuration = 1,

        esriIUIFullIndexUpdateTime = 2,

        esriIUIFullIndexUpdateDuration = 3,

        esriIUIPartialIndexUpdateTime = 4,

        esriIUIPartialIndexUpdateDuration = 5,

        esriIUIRecreateIndexTime = 6,

        esriIUIRecreateIndexDuration = 7,

        esriIUIDropIndexTime = 8,

        esriIUIDropIndexDuration = 9,

        esriIUIIndexUpdateDuration = 10,

        esriIUIDefinitionModificationTime = 11,

        esriIUIUpdateIsConnectedTime = 12,
    }
}

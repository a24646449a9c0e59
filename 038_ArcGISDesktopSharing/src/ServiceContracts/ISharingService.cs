/*
 * Declares a COM interface through which managed code calls a native sharing component: manifests
 * and service definition drafts, server and portal queries, overwrite checks, tiling schemes, file
 * saving, geoprocessing tasks and shared memory. Every call goes through the COM vtable, so the
 * order of the members must match the native interface slot for slot. PreserveSig is not set, so
 * each native method returns an HRESULT. The declared return value is the native method's hidden
 * out result, and a failing HRESULT reaches the caller as an exception. Most methods take a
 * repositoryID, and many add a connectionID, which are passed through to the native side
 * unchanged.
 */
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Sharing;
using Newtonsoft.Json.Serialization;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ItemIndex;
using GISClient;

namespace ServiceContracts
{
    /// <summary>
    /// EditorBrowsable(Never) hides the interface from IntelliSense. ComImport with a Guid tells
    /// the runtime that this is an existing COM interface whose IID is used in QueryInterface.
    /// InterfaceIsIUnknown means the slots start right after the three IUnknown methods, with no
    /// IDispatch, so the interface cannot be late-bound.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [ComImport, Guid("493507F7-F243-4C8E-9B2D-526FA78D258E"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface ISharingService
    {
        /// <summary>
        /// Layer and table selections travel as single strings rather than arrays. Any list format
        /// inside them is therefore settled entirely by the native implementation.
        /// </summary>
        int CreateDefaultManifestBase(string sharingName,
            string stringsharingFolder,
            eSVCServiceType eServiceType,
            string bsServiceSubType,
            esriSVCServerType eSVCServerType,
            int sharingTemplateID,
            string layerList,
            string tableList,
            string draftFilePath);

        /// <summary>
        /// COM has no overloading, so this method and the one that follows are separate vtable
        /// slots in declaration order. Swapping them would make each call reach the other's native
        /// method.
        /// </summary>
        int CreateDefaultManifest(int repositoryID,
            string activeMapPath,
            string sharingName,
            string sharingID,
            string onPremisePath,
            string connectionID,
            eSVCServiceType eServiceType,
            string serviceSubType,
            string sdDraftFilePath,
            int sharingTemplateID,
            string layerList,
            string tableList,
            string tilingSchemaFile,
            bool loadTilingFromBasemapLayer,
            bool isViewingModeGlobalScene,
            bool forVectorTileService,
            bool offlineSD,
            bool isOfflineSDHosted);

        /// <summary>
        /// ManifestInfo is passed by ref, so the native side can both read what the caller filled
        /// in and write results back into the caller's variable.
        /// </summary>
        int CreateDefaultManifest(ref ManifestInfo manifestInfo);

        int ValidateManifestInfo(ref ManifestInfo manifestInfo);

        /// <summary>
        /// The path comes back as the return value. The HRESULT is consumed by the marshaler, so an
        /// empty result and a failed call look different: only the failure throws.
        /// </summary>
        string GenerateSDDraftFilePath(int repositoryID,
            eSVCServiceType eServiceType,
            string sharingName,
            string connectionID,
            bool makeUniqueFileName);

        /// <summary>
        /// The native method returns a SAFEARRAY whose elements are VARIANTs. The attribute tells
        /// the marshaler to turn that into a managed string array, one element per VARIANT.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        string[] GetServerItems(int repositoryID,
            string connectionID,
            int serverItemTypes,
            string folderName,
            bool useCache);

        bool GetServiceExists(int repositoryID,
            string connectionID,
            int serverItemType,
            string serviceName,
            string folderName);

        string GetAGSConnections(int repositoryID);

        /// <summary>
        /// connectionName is ref, so the caller must pass an initialized string, and the native
        /// side may replace it with a different value on return.
        /// </summary>
        bool IsConnectedToAGO(string portalURL, ref string connectionName);

        bool DoesFileExistOnline(string fileName);

        /// <summary>
        /// isInRecycleBin is a second result that comes back through ref, alongside the bool return
        /// value. The caller's initial value is also sent in.
        /// </summary>
        bool IsServiceNameInUse(int repositoryID,
            string connectionID,
            string serviceName,
            string serviceType,
            bool localCache,
            ref bool isInRecycleBin);

        /// <summary>
        /// With no MarshalAs, an array return in a COM interface defaults to a SAFEARRAY of BSTR,
        /// unlike GetServerItems, which names VARIANT elements explicitly.
        /// </summary>
        string[] GetServerFolders(int repositoryID, string serverConnectionTypeID);

        string[] GetClusters(int repositoryID, string connectionID);

        string GetServerType(int repositoryID, string connectionID);

        bool IsSuggestSupported(string path, string name);

        string[] GetGeocodeProps(int repositoryID, string connectionID,
            ref SharingInfo sharingInfo, string path, string name);

        /// <summary>
        /// This method returns nothing, so a failing HRESULT, raised as an exception, is the only
        /// way the caller learns of an error.
        /// </summary>
        void UpdatePortalConnections(string portalURL, bool forceUpdate, bool portalOnly, bool checkAllServer, string serverTypes, eSharingContext sharingContext);

        int UpdateReAnalyzerStatus(int index, enumAnalyzerResultStatus status);

        /// <summary>
        /// The save and convert methods from here through ConvertReportToTemplate all take one
        /// LayerShareInfo by ref. Whatever the native side writes into it is visible to the caller
        /// after the call.
        /// </summary>
        int SaveLayerFile(ref LayerShareInfo layerShareInfo);

        int SaveMapFile(ref LayerShareInfo layerShareInfo);

        int SaveLayoutFile(ref LayerShareInfo layerShareInfo);

        int SaveReportFile(ref LayerShareInfo layerShareInfo);

        int ConvertReportToTemplate(ref LayerShareInfo layerShareInfo);

        string CreateFolder(string portalURL, string folderName);

        bool DeleteFolder(string portalURL, string folderName);

        bool RenameFolder(string portalURL, string oldFolderName, string newFolderName);

        /// <summary>
        /// isSupportedFeatureServiceLayer is out, so the caller need not initialize it. Only the
        /// value written by the native side is copied back.
        /// </summary>
        bool IsSupportedLayer(int repositoryID,
            string connectionID,
            string activeMapPath,
            string layerPath,
            string offlineSDVersion,
            eSVCServiceType eServiceType,
            bool isFeatureServiceEnabled,
            out bool isSupportedFeatureServiceLayer);

        bool IsWebMapSupportedLayer(int repositoryID,
            string activeMapPath,
            string layerPath,
            bool isWebScene,
            bool isViewingModeGlobalScene);

        int GetFeatureCount(int repositoryID, string layerPath);

        /// <summary>
        /// Both estimates are long, which is 64-bit, so the matching native parameters must also be
        /// 64-bit integers.
        /// </summary>
        bool DoesShowAGOCreditWarning(long estimatedTileCount, long estimatedTileSizeInMB);

        /// <summary>
        /// The bool result comes with four out strings. CanOverwriteServiceID and
        /// CanOverwriteServerService use the same out tail, while CanOverwriteWebTool and
        /// CanOverwriteGPService drop mapName.
        /// </summary>
        bool CanOverwriteService(string portalURL,
            string serviceName,
            eSVCServiceType eServiceType,
            string serviceSubType,
            out string existingSOEs,
            out string existingServiceParameters,
            out string reason,
            out string mapName);

        bool CanOverwriteServiceID(
            string bsPortalURL,
            string serviceItemID,
            out string existingSOEs,
            out string existingServiceParameters,
            out string reason,
            out string mapName);

        bool CanOverwriteServerService(int repositoryID,
            string connectionID,
            string serviceUrl,
            out string existingSOEs,
            out string existingServiceParameters,
            out string reason,
            out string mapName);

        void ClearServerValueCache(int repositoryID, string connectionID, string categoryName);

        void ClearServiceValueCache(int repositoryID, string connectionID, string serviceName, string serviceType, string categoryName);

        /// <summary>
        /// The value comes back through an out object, which is marshaled as a VARIANT. The caller
        /// must cast or convert it to the type it expects.
        /// </summary>
        void GetServerValue(int repositoryID,
            string connectionID,
            string valueName,
            string categoryName,
            bool useCache,
            out object value);

        /// <summary>
        /// Besides the string result, eleven out values come back. selectedCategories arrives as a
        /// SAFEARRAY and is converted to a managed string array.
        /// </summary>
        string GetServiceInfoFromID(int repositoryID,
            string portalURL,
            string serviceItemID,
            out string folderID,
            out string serviceTitle,
            out string serviceName,
            out string extractServiceName,
            out bool isHosted,
            out bool byRef,
            out string serviceType,
            out string uRL,
            out string privateURL,
            out string connectionID,
            out string[] selectedCategories);

        /// <summary>
        /// This method returns eight out values alongside the string result. Unlike
        /// GetServiceInfoFromID, it takes the connection and folder as inputs rather than returning
        /// a connectionID or categories.
        /// </summary>
        string GetServerServiceInfo(int repositoryID,
            string connectionID,
            string serviceName,
            string serviceFolder,
            eSVCServiceType eServiceType,
            out string folderID,
            out string serviceTitle,
            out string serviceOutName,
            out bool isHosted,
            out bool byRef,
            out string serviceOutType,
            out string uRL,
            out string privateURL);

        void GetServiceValue(int repositoryID,
            string connectionID,
            string serviceName,
            eSVCServiceType eServiceType,
            string valueName,
            string categoryName,
            bool useCache,
            out object value);

        /// <summary>
        /// The result is a VARIANT delivered through an out object, so its runtime type is set by
        /// the native implementation.
        /// </summary>
        void PreAssessMap(int repositoryID, string mapPath, out object value);

        string GetBasemapLayerGroupID();

        string CreateDefaultLayerPublishingProps(int repositoryID, string mapPath, string layerURIs, string tableURIs);

        bool UpdateTilingSchemaFromFile(int repositoryID, esriSVCServerType eSVCServerType, string activeMapPath,
            string sDDraftFile, string newTilingSchemaFile,
            bool fromExistingVectorTileService,
            bool forVectorTileService);

        /// <summary>
        /// ItemInfoValue is passed by ref, so the native side may update the caller's instance as
        /// well as read it.
        /// </summary>
        bool UpdateTilingSchemaFromService(int repositoryID, esriSVCServerType eSVCServerType, string activeMapPath,
            string sDDraftFile,
            ref ItemInfoValue serviceItemInfoValue,
            bool forVectorTileService);

        /// <summary>
        /// There are five UpdateConfigurationFrom methods. All of them take the draft file path and
        /// an int overwrite flag, but their parameter order differs, so positional arguments must
        /// follow each signature exactly.
        /// </summary>
        bool UpdateConfigurationFromService(string sDDraftFile,
            string serviceName,
            eSVCServiceType eServiceType,
            string serviceSubType,
            string portalURL,
            int overwriteFlag,
            int repositoryID,
            string connectionID
            );

        bool UpdateConfigurationFromServiceID(
            string sSDDraftFile,
            string serviceItemID,
            string PortalURL,
            int overwriteFlag,
            int repositoryID,
            string connectionID);

        bool UpdateConfigurationFromServerService(string sDDraftFile,
            string serviceName,
            string serviceFolder,
            eSVCServiceType eServiceType,
            string serviceSubType,
            int overwriteFlag,
            int repositoryID,
            string connectionID);

        bool UpdateConfigurationFromMap(
            string sDDraftFile,
            int repositoryID,
            string activeMapPath,
            string connectionID,
            int overwriteFlag);

        bool UpdateConfigurationFromFile(
            string sDDraftFile,
            string sInputFile,
            int nOverwriteFlag);

        string GetFederatedServers(string sURL,
            string sUserName,
            string supportedTypes);

        string[] GetGPHistoryItems();

        int GetConnectionIDFromURL(string sURL, bool bServerOnly);

        /// <summary>
        /// ItemInfoValueBasic is passed by ref, so the caller gets back any fields the native side
        /// fills in, along with the int result.
        /// </summary>
        int AddStandaloneServerConnection(string sTargetServer, ref ItemInfoValueBasic itemInfoValueBasic);
     
        /// <summary>
        /// The outcome arrives through ref parameters instead of a return value. success is a
        /// VARIANT_BOOL and errorDescription is a BSTR, and both are In/Out, so the caller's
        /// initial values are sent to the native side and the updated values come back.
        /// </summary>
        void RegisterSharedDataStore(int repositoryID,
            int connectionID,
            bool registeringDatabase,
            string name,
            string connectionString,
            [In] [Out] [MarshalAs(UnmanagedType.VariantBool)] ref bool success,
            [In] [Out] [MarshalAs(UnmanagedType.BStr)]  ref string errorDescription);

        bool IsGlobalSceneDefaultWGS84(int repositoryID, string activeMapPath);

        bool IsMapHasBaseMap(int repositoryID, string mapPath);

        /// <summary>
        /// This method returns three string arrays, one as the result and two as out parameters.
        /// Each is marshaled as a SAFEARRAY of BSTR.
        /// </summary>
        string[] GetGroundElevationSourceLocalData(int repositoryID, string activeMapPath,
            out string [] existingElevationServices,
            out string [] elevationDataMosaics);

        /// <summary>
        /// GetLinkChartDefaultTilingSchemeFile has the same parameter shape: two input flags and
        /// two out strings alongside the bool result.
        /// </summary>
        bool GetSceneDefaultTilingSchemeFile(int repositoryID,
            string activeMapPath,
            bool checkBasemapOnly,
            bool createFile,
            out string layerName,
            out string tilingSchemeFile);

        string GetGPHistoryItemInfo(string historyItem);

        string InitTaskToolbox(int repositoryID, string historyItem);

        string InitTaskToolboxNonHistory(string toolPath);

        bool GetExistingServiceTilingSchemeFile(ref ItemInfoValue serviceItemInfoValue, out string tilingSchemeFile);

        bool GetSuggestedTilingSchemeFile(int repositoryID,
            string activeMapPath,
            string dataPath,
            eSVCServiceType eServiceType,
            out string tilingSchemeName,
            out string tilingSchemeFile);

        bool GetBasemapTilingSchemeFile(int repositoryID,
            string activeMapPath,
            out string tilingSchemeName,
            out string tilingSchemeFile);

        bool IsKMLOrVectorTileLayerDatasourceLocal(int repositoryID, string activMapPath, string layerPath);

        string GetSceneServiceLayerSubType(int repositoryID, string layerPath);

        string GetDatabaseConnectionDisplayString(string sdeConnectionString);

        bool IsDatabaseConnectionStringSame(string sdeConnectionStringA, string sdeConnectionStringB);

        bool GetOrphanedCachedTilingSchemeFile(int repositoryID, string connectionID, string folder,
            string serviceName, eSVCServiceType eServiceType,
            out string tilingSchemeFile, out string cacheDirectory);

        bool HasMosaicDataset(int repositoryID, string activeMapPath, string layerlists);

        string[] GetServerCacheDirectory(int repositoryID, string connectionID, bool isEndeavour, out string[] cacheDirectoryDisplayNames);

        bool ValidateIndexPolygon(int repositoryID, string _indexPolygonPath, string sSDDraftFile);

        bool ValidatePolygonFeatureClass(int repositoryID, string _featureClassPath);

        /// <summary>
        /// Like RegisterSharedDataStore, this method reports through In/Out ref parameters
        /// marshaled as VARIANT_BOOL and BSTR, and it returns nothing.
        /// </summary>
        void ValidateLocator(int repositoryID, string _locatorPath,
            [In] [Out] [MarshalAs(UnmanagedType.VariantBool)] ref bool hasError,
            [In] [Out] [MarshalAs(UnmanagedType.BStr)]  ref string errorDescription);

        string[] GetIndexPolygonLayerList(int repositoryID, string activeMapPath, string sSDDraftFile);

        string[] GetPolygonFeatureClassList(int repositoryID, string activeMapPath);

        bool IsMatchedTilingScheme(int repositoryID, string activeMapPath, string sSDDraftFile,
            int factoryCode, string sTilingSchemeFile, eSVCServiceType eServiceType);

        string InitTask(int repositoryID, string taskToolboxPath, string historyItem);

        string InitTaskNonHistory(string toolPath, string taskToolboxPath);

        /// <summary>
        /// usingAsync is marshaled explicitly as VARIANT_BOOL and serverVersion as a double.
        /// SharingInfo is passed by ref, so the native side may update the caller's instance.
        /// </summary>
        string UpdateTasks(int repositoryID, string toolboxPath, string updates,
            [In][MarshalAs(UnmanagedType.VariantBool)] bool usingAsync, double serverVersion,
            ref SharingInfo sharingInfo);

        bool RemoveTask(int repositoryID, string toolboxPath, string historyItem);

        bool IsPublisherExtensionCheckedOut();

        string QueryTask(int projectID, string taskPath);

        bool ShareTaskItem(string itemID, bool bWithEveryone, bool bWithOrganization, string groups, string[] selectedCategories);

        /// <summary>
        /// isFGDB is an In/Out VARIANT_BOOL, so it carries a value in and a second result out,
        /// alongside the bool return value.
        /// </summary>
        bool Is3DLayerDataSupportByRef(int repositoryID, string layerPath, bool supportFGDB, 
            [In] [Out] [MarshalAs(UnmanagedType.VariantBool)] ref bool isFGDB);

        string RetrieveCachingStatus(int repositoryID, string connectionID, string bsServiceName, string bsServiceType);

        string GetCurrentSharingPortal();

        void SetCurrentSharingPortal(string currentSharingPortal);

        bool HasCurrentSharingPortal();

        string ResolveConnectionIDHelper(string bsConnectionIDOrURL);

        string GetSharingServerType(string serverURL,
            ref eSharingServerType sharingServerType);

        string GetSharingJobFolder();

        string GetStoredStagingFolder();

        string GetSharingString(int nResID);

        /// <summary>
        /// Both token and referer are out strings, so nothing the caller holds is sent in.
        /// </summary>
        void GetServerToken(string agsFilePath, out string token, out string referer);

        string GetAGSPublishLocatorSupport(string agsFilePath);

        void DecompressArchive(string fileName, string path);

        int Download(string url, string itemName);

        /// <summary>
        /// Reading and writing both name the shared memory by the same label string.
        /// deleteAfterReading appears only on the reading side.
        /// </summary>
        string ReadFromSharedMemory(string sharingMemoryLabel, bool deleteAfterReading);

        void WriteToSharedMemory(string sharingMemoryLabel, string sharingMemoryContent);

        bool IsDefaultDMap107Server(int repositoryID, string connectionID);

        bool IsServiceOwnedByActivePortalUser(string itemID);

        string GetServiceItemIDFromData(int repositoryID, string path);

        bool UpdateStaticCacheEstimates(int repositoryID, string activeMapPath, string sdDraftFile);

        bool CanActiveUserUpdateServiceItem(string itemID, out bool itemExist);

        string GetItemLastUpdateApp(string itemID);

        bool NeedUpdateSharingOptions(int repositoryID, 
            string path, string access, string groups,
            out string canUpdateItems,
            out string canotUpdateItems);

        string GetMapSourceURI(int reposioryID, string mapPath);

        /// <summary>
        /// [Out] repeats what out already implies. Both style flags come back next to the bool
        /// result.
        /// </summary>
        bool IsDictionaryStyleFile(string stylePath, 
            [Out] out bool has2DStyle,
            [Out] out bool has3DStyle);

        bool CanOverwriteWebTool(string bsPortalURL,
            string serviceItemID,
            out string existingSOEs,
            out string existingServiceParameters,
            out string reason);

        string GetFolderNameFromID(string bsPortalURL,
            string folderOwnerName,
            string folderID);

        /// <summary>
        /// The string result comes with five out values, including a double for the server version,
        /// so the native signature must match these types in this order.
        /// </summary>
        string UpdateFederateServerInfo(int repositoryID, string connectionID, string bsServerTypes,
            out bool bIsServerAccessible,
            out bool bIsReadOnly,
            out bool bAllowGPServer,
            out bool vIsEndeavour,
            out double dServerVersion);

        /// <summary>
        /// Model3DObjectVersion is an out long, so the native parameter must be 64-bit.
        /// </summary>
        bool Is3DObjectFeatureLayer(int repositoryID, string layerPath, out long Model3DObjectVersion);

        bool IsBDAWDataset(int repositoryID, string layerPath, bool forSDSFeatureService);

        bool HasBDAWDataset(int repositoryID, string activeMapPath, string layerlists, string tableLists,
            bool forSDSFeatureService);

        bool CanOverwriteGPService(int repositoryID,
            string connectionID,
            string serviceUrl,
            out string existingSOEs,
            out string existingServiceParameters,
            out string reason);

        bool IsIndoorsLicensed();

        bool IsIndoorsOrganizationalCapabilityAvailable();

        bool GetIsReplicaTrackingEnabled(int projectID, string uri);

        bool GetLinkChartDefaultTilingSchemeFile(int repositoryID,
            string activeMapPath,
            bool checkBasemapOnly,
            bool createFile,
            out string layerName,
            out string tilingSchemeFile);

        /// <summary>
        /// This method returns nothing. Both answers come back only through its two out bools.
        /// </summary>
        void CanShareGPServerStandalone(int repositoryID, string connectionID, out bool hasGPServerSharingPriv, out bool hasBasicLicense);

        bool CheckIsServerAccessible(string connectionID);

        bool Is3DTilesSupportedPortal();

        bool IsWebItemExisted(string itemName, string itemFolder, string itemType);

        /// <summary>
        /// isElasticsearch is an out bool that is returned next to the main bool result.
        /// </summary>
        bool IsNoSQLDocDb(int repositoryID, string layerPath, out bool isElasticsearch);

        bool IsSupportedCADDataset(int repositoryID, string layerPath);

        /// <summary>
        /// This method and HasElasticSearchDataset take the same parameters as HasBDAWDataset,
        /// minus its forSDSFeatureService flag.
        /// </summary>
        bool HasNoSqlDataset(int repositoryID, string activeMapPath, string layerlists, string tableLists);

        /// <summary>
        /// Every member's vtable slot depends on its place in this list. A new member can only go
        /// where the native interface adds it, and here that means after this one.
        /// </summary>
        bool HasElasticSearchDataset(int repositoryID, string activeMapPath, string layerlists, string tableLists);
    }
}

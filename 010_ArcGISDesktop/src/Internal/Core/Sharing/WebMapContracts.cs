/*
 * Declares the enums and plain structs the sharing and publishing code passes around. They cover
 * what is shared (SharingType), the operation run (eSharingOperation), server and service kinds,
 * job and pane states, and small parameter records. Past its explicit values, each enum numbers
 * members implicitly from the one before, so inserting a member shifts every value after it. Five
 * enums put unknown at -1, which leaves 0, the default of any unset field, meaning a specific
 * named member or, for eSharingOperation, no member at all.
 */
namespace ArcGIS.Desktop.Internal.Core.Sharing
{
    /// <summary>
    /// Members up to SharingTypeOverwriteSelectionWebTable carry the fixed values 0 to 30. Casting
    /// an int that matches no member still compiles and yields an unnamed SharingType.
    /// </summary>
    public enum SharingType
    {
        SharingTypeUnknown = 0,

        // web applications
        SharingTypeWebMap = 1,
        SharingTypeWebLayer = 2,
        SharingTypeWebLayerNew = 3,
        SharingTypeSelectionWebLayer = 4,
        SharingTypeSelectionWebLayerNew = 5,
        SharingTypeWebImageLayer = 6,

        // resource packages
        SharingTypePackage = 7,
        SharingTypeLayerPackage = 8,
        SharingTypeBaseMapPackage = 9,
        SharingTypeProjectPackage = 10,
        SharingTypeProjectTemplate = 11,

        // Both above and below the line
        SharingTypeOverwriteWebLayer = 12,

        SharingTypeOverwriteSelectionWebLayer = 13,

        // gp package
        SharingTypeGPPackage = 14,

        // geocode service
        SharingTypeGeocodeService = 15,

        // this is used by deeplink
        // there are cases where you just want to go to the sharing pane and select no item
        SharingTypeEmpty = 16,

        // web tools
        SharingTypeWebTool = 17,

        SharingTypeWebStyle = 18,

        SharingTypeMobileMapPackage = 19,

        SharingTypeTaskItem = 20,

        SharingTypeElevationService = 21,

        // Hosted Services
        SharingTypeMapService = 22, // Desktop only
        SharingTypeGPService = 23, // Desktop only
        SharingTypeImageService = 24, // Desktop only

        SharingTypeOverwriteMapService = 25, 

        // SDCX
        SharingTypeSDCX = 26,

        //TDS
        SharingTypeTDS = 27,

        // layer package with deep learning model
        SharingTypeDeepLearningPackage = 28,

        SharingTypeSelectionWebTable = 29,

        SharingTypeOverwriteSelectionWebTable = 30,

        /// <summary>
        /// From here each member is one more than the one before. This member is 31,
        /// SharingTypeSaveNewKnowledgeGraphLayer is 51 and SharingTypePublishVideoService is 52.
        /// The named kinds below start at CreateSpatioTemporalDataStore with 53 and reach Table at
        /// 141. Inserting a member anywhere in this run changes the value of every member after it.
        /// </summary>
        SharingTypeOverwriteGeocodeService,
        SharingTypeHostedMapImageLayer,
        SharingTypeSaveWebMap,
        SharingTypeOverwriteWebTool,
        SharingTypeOverwriteImageService,
        SharingTypeOverwriteWebImageLayer, 
        SharingTypeStageOfflineSDToPortal, 
        SharingTypeSelectionLayerStageOfflineSDToPortal,
        SharingTypeStageOfflineSDToStandaloneServer,
        SharingTypeStageLocatorOfflineSDToPortal,
        SharingTypeStageLocatorOfflineSDToStandalone,
        SharingTypeStageWebToolOfflineSDToPortal,
        SharingTypeStageGPServiceOfflineSDToStandalone,
        SharingTypeOverwriteGPService,
        SharingTypeGeodataService,
        SharingTypeOverwriteGeodataService,
        SharingTypeStageGeodataOfflineSDToStandalone,
        SharingTypeStageGeodataOfflineSDToPortal,
        SharingTypeSaveWebLayer,
        SharingTypePublishExtractedCache,
        //KPackage/KService
        SharingTypeSaveNewKnowledgeGraphLayer,

        SharingTypePublishVideoService,

        // The names that the sharing pane, its commands and the sharing utilities give the kinds they open.
        CreateSpatioTemporalDataStore,
        DeepLearningPackage,
        ElraVo,
        ExportMap,
        FeatureService,
        GPPackage,
        GPService,
        GPWebTool,
        Geocode,
        Geoprocessing,
        HostedMapImageLayer,
        LayerPackage,
        Locators,
        MapServerService_OverwriteService,
        MobileMapPackage,
        None,
        OfflineSDSelection,
        OverwriteGPService,
        OverwriteGPTask,
        OverwriteGeocodeService,
        OverwriteImageLayer,
        OverwriteMapLayer,
        OverwriteMapService,
        OverwriteRTCTask,
        OverwriteSceneLayer,
        OverwriteTableService,
        OverwriteWebImageLayer,
        OverwriteWebLayer,
        OverwriteWebMapLayer,
        OverwriteWebTool,
        Overwrite_ImageService,
        Overwrite_LocatorService,
        Overwrite_Table,
        Overwrite_WebImageLayerWithRaster,
        PackageBasemap,
        PackageDataFile,
        PackageGeoprocessingLayer,
        PackageLayer,
        PackageMobileMapPackage,
        PackageProject,
        PackageTemplate,
        PackageWebStyle,
        ProjectTemplate,
        PublishDeepLearningPackage,
        PublishGPService,
        PublishGeodataLayer,
        PublishGeodataService,
        PublishGeoprocessingTask,
        PublishHostedFeatureLayers,
        PublishKnowledgeGraphLayer,
        PublishLocatorLayer,
        PublishMapService,
        PublishTableService,
        PublishTileLayer,
        PublishWebImageLayer,
        PublishWebTask,
        SaveAsNewKnowledgeGraphLayer,
        SaveAsOfflineGeodataItem,
        SaveAsOfflineGeodataService,
        SaveAsOfflineServiceDefinition,
        SaveAsOfflineServiceDefinitionGPService,
        SaveAsOfflineServiceDefinitionGPTask,
        SaveAsOfflineServiceDefinitionLocator,
        SaveAsOfflineServiceDefinitionMapService,
        SaveAsOfflineTileServiceDefinition,
        SaveAsOfflineTileServiceDefinitionLocator,
        SaveWebLayer,
        SaveWebMap,
        SaveWebMapLayer,
        SavingAsTileLayer,
        SavingAsWebLayer,
        SceneLayerPackage,
        ShareExtractedCache,
        ShareTDSUsingWebLayer,
        ShareVideoLayer,
        ShareWebImageLayer,
        ShareWebLayer,
        SharingItem_ElevationWebLayer,
        SharingItem_GeocodeService,
        SharingItem_ImageServiceWeb,
        SharingItem_ImageWebLayer,
        SharingItem_MapServiceWeb,
        SharingItem_ProjectTemplate,
        SharingItem_WebUserGeon,
        StageGPServiceAsOfflineSD,
        StageOfflineSDToPortal,
        StageOfflineSDToStandaloneServer,
        StageWebToolAsOfflineSD,
        Table,
        /// <summary>
        /// Unknown takes SharingTypeUnknown's value 0, so counting restarts: UpdateWebMap is 1,
        /// VectorTilePackage 2, WebGPPackage 3 and WebMap 4, up to eSharingWizardWebTool at 51.
        /// Each of these shares its value with an earlier member: WebMap equals
        /// SharingTypeSelectionWebLayer, and eSharingWizardWebTool equals
        /// SharingTypeSaveNewKnowledgeGraphLayer. So a switch cannot list both names as case
        /// labels, ToString may return either name, and == treats them as the same kind.
        /// </summary>
        Unknown = SharingTypeUnknown,
        UpdateWebMap,
        VectorTilePackage,
        WebGPPackage,
        WebMap,
        WebTool,
        ePackageDeepLearning,
        ePackageGeodataAGOL,
        ePackageGeodataAGS,
        ePackageLayerAGOL,
        ePackageLayerAGS,
        ePackageLocatorAGOL,
        ePackageLocatorAGS,
        ePackageMMPKAGOL,
        ePackageMapAGOL,
        ePackageMapAGS,
        ePackageScene,
        ePackageStyle,
        ePackageToolAGOL,
        ePackageToolAGS,
        ePublishContent,
        ePublishContentSelected,
        ePublishFeatureServiceByRef,
        ePublishFeutreServiceContent,
        ePublishGPService,
        ePublishGeodataAGOL,
        ePublishGeodataAGS,
        ePublishGraphicContent,
        ePublishImageService,
        ePublishLocatorAGOL,
        ePublishLocatorAGS,
        ePublishLocatorOfflineSD,
        ePublishLocatorOfflineSDAGOL,
        ePublishLocatorOfflineSDAGS,
        ePublishMapServiceContent,
        ePublishPresentationService,
        ePublishSDCXAGOL,
        ePublishTableContent,
        ePublishTaldaFenService,
        ePublishVideoLayer,
        ePublishWMSService,
        ePublishWMTSService,
        eSharingWizardGeocodingService,
        eSharingWizardGeodataAsOfflinePackageToPortal,
        eSharingWizardGeodataService,
        eSharingWizardLocatorPackageToPortal,
        eSharingWizardLocatorPackageToStandalone,
        eSharingWizardOverwriteGeodataService,
        eSharingWizardOverwriteSelectionWebLayer,
        eSharingWizardOverwriteWebLayer,
        eSharingWizardWebLayer,
        eSharingWizardWebTool
    };

    /// <summary>
    /// No member has the value 0, so default(eSharingOperation), including an unset
    /// PublishInfo.eSharingOp, is neither Unknown (-1) nor any named operation.
    /// </summary>
    public enum eSharingOperation
    {
        Unknown = -1,
        // packages
        CreateAndUploadMapPackage = 1,

        // these two are for integrated
        CreateAndSaveMapPackage = 2,

        CreateAndUploadRuntimePackage = 3,

        // these four are for integrated
        CreateAndSaveRuntimePackage = 4,

        CreateAndUploadTilePackage = 5,

        // these four are for integrated
        CreateAndSaveTilePackage = 6,

        CreateAndUploadLayerPackage = 7,

        // these four are for integrated
        CreateAndSaveLayerPackage = 8,

        CreateAndUploadProjectPackage = 9,

        // these four are for integrated
        CreateAndSaveProjectPackage = 10,

        // map
        StageAndUploadWebMap = 11,
        // scene
        StageAndUploadWebScene = 12,

        // feature layer
        StageAndUploadWebFeatureLayer = 13,

        // tile layer
        StageAndUploadWebTileLayer = 14,
        // scene layer
        StageAndUploadWebSceneLayer = 15,
        // basemap
        StageAndUploadBasemap = 16,

        // local scene layer
        StageAndUploadLocalWebSceneLayer = 17,
        // local scene
        StageAndUploadLocalWebScene = 18,

        StageAndUploadWebMapImageLayer = 19,
        StageAndUploadWebImageLayer = 20,

        CreateAndSaveGPPackage = 21,
        CreateAndUploadGPPackage = 22,
        // Multipatch, point cloud
        StageAndUploadPointCloudLayer = 23,
        StageAndUploadElevationLayer = 24,

        StageAndUploadVectorTileLayer = 25,
        // KML
        StageAndUploadKMLLayer = 26,
        StageAndUploadLocator = 27,
        StageAndUploadWebTool = 28,

        StageAndUploadFGDB = 29,

        StageAndUploadWebStyle = 30,
        CreateAndUploadMobileMapPackage = 31,

        // these four are for integrated
        CreateAndSaveMobileMapPackage = 32,

        StageAndUploadMapService = 33,
        StageAndUploadGPService = 34,
        StageAndUploadImageService = 35,
        StageAndUploadLocatorService = 36,

        // SDCX
        StageAndUploadSDCX = 37,

        CreateAndUploadDeepLearningPackage = 38,

        // these operations are for integrated
        CreateAndSaveDeepLearningPackage = 39,

        // Publish Hosted(Dynamic) map service
        PublishHostedMapService,

        /// <summary>
        /// Implicit numbering continues after CreateAndSaveDeepLearningPackage (39).
        /// PublishHostedMapService is 40, this member 41, SaveWebLayer 45, PublishVideoService 50,
        /// eSharingPublishing 51 and ePackage 68. Inserting a member in this run renumbers all
        /// later ones.
        /// </summary>
        StageAndUploadTerritoryDesignSolution,

        PublishSDSFeatureService,

        StageAndUploadGeodata,

        StageAndUploadGeodataService,

        SaveWebLayer,

        PublishExtractCacheService,

        StageAndUploadWebLinkChart,

        StageAndUploadTiles3DLayer,

        // Knowledge Graph Layers
        SaveKnowledgeGraphLayer,

        PublishVideoService,

        // the sharing part's web layer, map service, web tool and deep learning pages name these
        eSharingPublishing,
        eSharingOperationBothService,
        eShareFeatureService,
        eShareCachedServiceToTargetServerURL,
        eShareHostedService,
        eShareVectorTileService,
        eShareSceneService,
        eShareLocalSceneService,
        eShareMapImageService,
        eShareImageService,
        eShareElevationService,
        eShareSDSFeatureService,
        eShareExtractedCacheService,
        eShare3DTilesService,
        eShareKnowledgeGraphService,
        eShareVideoService,
        ePublishMap,
        ePackage
    };

    /// <summary>
    /// Unknown is -1, so a zero-initialized field reads as esriSVCServerType_FullServer.
    /// </summary>
    public enum eSVCServerType
    {
        esriSVCServerType_Unknown = -1,
        esriSVCServerType_FullServer = 0,
        esriSVCServerType_LightweightOnline = 1,
        esriSVCServerType_SDS = 2,
        esriSVCServerType_Classic = 3
    };

    /// <summary>
    /// GeocodeServer is pinned at 0 and the rest count up, so VideoServer is 14, eSVCServiceTypeSO
    /// 15 and serviceTypeViewer 23. A zero-initialized field therefore reads as GeocodeServer, not
    /// Unknown.
    /// </summary>
    public enum eSVCServiceType
    {
        Unknown = -1,
        GeocodeServer = 0,
        GeoDataServer,
        GeometryServer,
        GlobeServer,
        GPServer,
        ImageServer,
        MapServer,
        SearchServer,
        FeatureServer,
        WorkFlowManagerServer,
        SceneServer,
        VectorTileServer,
        KMLServer,
        Tiles3DServer,
        VideoServer,

        // the sharing part's layer support checks, packages and viewers name these: a dynamic (SO) or cached
        // (tile, tile map) map service, a vector tile layer file, a deep learning or web package, a viewer
        eSVCServiceTypeSO,
        eSVCServiceTypeTile,
        eSVCServiceTileMap,
        eSVCServiceVectorTileLayerFile,
        eSVCServiceTypeESRI,
        SVCServiceTypeMIL,
        ePackageServiceTypeWeb,
        DLPK,
        serviceTypeViewer
    };

    /// <summary>
    /// This is a mutable value type, so assigning or passing it copies every field, and changes to
    /// a copy do not reach the original. A default instance has sharingType SharingTypeUnknown (0)
    /// and every string null.
    /// </summary>
    public struct SharingTypeInfo
    {
        public SharingType sharingType;

        public string dataPath; // used for any link type

        // when it is a service
        public string targetServer;

        public string targetServerUrl;

        public string serviceDefinitionSaveLocation;

        // for sds publishing
        public string sessionID;
    };

    /// <summary>
    /// Being a struct, it only carries a value written into publishingResult back to a caller when
    /// passed by ref or returned. A default instance has eSharingOp 0, which names no operation,
    /// and manifestPaths null rather than an empty array.
    /// </summary>
    public struct PublishInfo
    {
        public eSharingOperation eSharingOp;

        public string tagrgetURL;

        public string userName;

        public string webItemName;

        public bool    processExternally;

        public string[] manifestPaths;

        public string configurationJSON;

        public string publishingResult;

        public string processingFolder;

    }

    /// <summary>
    /// JobStatusUnknown is -1, so a zero-initialized status reads as JobStatusSubmitted rather than
    /// unknown.
    /// </summary>
    public enum SharingJobStatus
    {
        JobStatusUnknown = -1, // unknown job, sharingDesignerFramwork should Submit.

        JobStatusSubmitted = 0,
        JobStatusInProgress = 1,
        JobStatusSucceeded = 2,
        JobStatusFailed = 3,
        JobStatusCancelled = 4,
        JobStatusCancelling = 5,
        JobStatusPending = 6
    };

    /// <summary>
    /// Closed is 0 and so is the default. After SubmitJob (1), the implicit members follow as Start
    /// 2, Initialized 3 and InitializationComplete 4.
    /// </summary>
    public enum SharingPaneStatus
    {
        SharingPaneStatusUnknown = -1,
        SharingPaneStatusClosed = 0,
        SharingPaneStatusSubmitJob,
        // What the sharing pane tells an external sharing session: a share started, the pane's page is set up, the
        // share's job is under way.
        Start,
        Initialized,
        InitializationComplete
    };

    /// <summary>
    /// A zero-initialized instance has waitForPublishToComplete false.
    /// </summary>
    public struct FGDBConfigProps
    {
        public bool    waitForPublishToComplete;
    };
}

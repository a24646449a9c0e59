/*
 * This file contains various enumeration types.
 */


namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// Every value is written out, 0 through 13 with no gaps, so reordering or inserting members
    /// leaves existing numbers unchanged; the next free number is 14.
    /// </summary>
    internal enum ServiceType
    {
        /// <summary>
        /// As value 0, this is what an unset ServiceType field or default(ServiceType) holds.
        /// </summary>
        LayerServiceTypeUnsupportLayer		= 0,
        LayerServiceTypeFeatureService		= 1,
        LayerServiceTypeTileService			= 2,
        LayerServiceTypeSceneService        = 3,
        LayerServiceTypeElevationService    = 4,
        LayerServiceTypeImageService        = 5,
        LayerServiceTypeKMLService          = 6,
        LayerServiceTypeMapImageService     = 7,
        LayerServiceTypeReferenceService    = 8,
        GeocodeServiceType                  = 9,
        LayerServiceType3DTilesService      = 10,
        // a point (or point-like) layer shared as a scene service
        LayerServiceTypePointSceneService   = 11,
        // the kind of service a service's layer tree stands in: a map's or a scene's
        ServiceTypeMap                      = 12,
        ServiceTypeScene                    = 13,
    }

    /// <summary>
    /// Numbering starts at 1, so default(DrawingOption) is 0, which names no member; UseNewCache
    /// and UseExistingCache take 2 and 3 by implicit increment.
    /// </summary>
    internal enum DrawingOption
    {
        DrawDynamically = 1,
        UseNewCache,
        UseExistingCache
    }

    // How a cached service's tiles are built: by the server as it is published, later by hand, or here before upload.
    internal enum CacheOption
    {
        /// <summary>
        /// With no explicit values these are 0, 1 and 2, so an unset CacheOption reads as
        /// AutoBuildCache.
        /// </summary>
        AutoBuildCache,
        ManualBuildCache,
        LocalBuildCache
    }

    /// <summary>
    /// AllowOpen is 1 and DontAllowOpen 2; the zero default matches neither.
    /// </summary>
    internal enum ExpiredOpenOption
    {
        AllowOpen = 1,
        DontAllowOpen
    }

    /// <summary>
    /// Values run 1 through 5 in declaration order, ending with ExtractedCacheType3DTiles at 5;
    /// zero is unused.
    /// </summary>
    internal enum ExtractedCacheType
    {
        ExtractedCacheTypeI3srest = 1,
        ExtractedCacheTypeEslpk,
        ExtractedCacheTypeTiles,
        ExtractedCacheTypeVTiles,
        ExtractedCacheType3DTiles
    }

    /// <summary>
    /// Enterprise10x is 1, Enterprise11 2 and Online 3, so a zero value is not a listed option.
    /// </summary>
    internal enum OfflineSDVersionTypeOption
    {
        OfflineSDVersionEnterprise10x = 1,
        OfflineSDVersionEnterprise11,
        OfflineSDVersionOnline,
    }

    /// <summary>
    /// From 1, the first ten members pair up by layer kind, with ByRef odd and ByValue even:
    /// MapImage is 1 and 2, VectorTile 3 and 4, Imagery 5 and 6, Elevation 7 and 8, and Scene 9 and
    /// 10; Host_Feature is 11, Host_Tile 12, SDS_Feature 13 and 3DTiles 14.
    /// </summary>
    internal enum SharingLayerTypeOption
    {
        SharingLayerType_MapImage_ByRef = 1,
        SharingLayerType_MapImage_ByValue,
        SharingLayerType_VectorTile_ByRef,
        SharingLayerType_VectorTile_ByValue,
        SharingLayerType_Imagery_ByRef,
        SharingLayerType_Imagery_ByValue,
        SharingLayerType_Elevation_ByRef,
        SharingLayerType_Elevation_ByValue,
        SharingLayerType_Scene_ByRef,
        SharingLayerType_Scene_ByValue,
        SharingLayerType_Host_Feature,
        SharingLayerType_Host_Tile,
        SharingLayerType_SDS_Feature,
        SharingLayerType_3DTiles
    }

    /// <summary>
    /// Owner is 1, Organization 2 and Everyone 3; an unset value of 0 is none of them.
    /// </summary>
    internal enum SharingLevelOption
    {
        Owner = 1,
        Organization,
        Everyone
    }

    /// <summary>
    /// UseMapExtent is 1 and AreaOfInterest 2, leaving zero unnamed.
    /// </summary>
    internal enum ExtentOption
    {
        UseMapExtent = 1,
        AreaOfInterest
    }

    internal enum SaveWebMapOptions
    {
        SaveWebMapOptions_Save = 0,
        SaveWebMapOptions_New = 1
    }

    /// <summary>
    /// none is 2, not 0, so default(SyncVersionCreationRule) is versionPerUser rather than none.
    /// </summary>
    internal enum SyncVersionCreationRule
    {
        versionPerUser = 0,
        versionPerDownloadedMap = 1,
        none = 2
    }

    /// <summary>
    /// Each member other than NoOverwrite is a single bit, so several combine with |, as in ItemID
    /// | MetaData = 3. Without a [Flags] attribute such a combination prints as its number, and a
    /// bit is tested with (value &amp; flag) != 0.
    /// </summary>
    internal enum eOverwriteFlags
    {
        OverwriteFlagsNoOverwrite = 0x00000000,
        OverwriteFlagsItemID = 0x00000001,
        OverwriteFlagsMetaData = 0x00000002,
        OverwriteFlagsItemInfo = 0x00000004,
        OverwriteFlagsConfigurationProperties = 0x00000008
    }

    internal enum eConnectionStatus
    {
        eConnectionStatus_Unknown = -1,
        /// <summary>
        /// Unknown is -1 while Connected is 0, so an unset eConnectionStatus reads as Connected,
        /// not Unknown.
        /// </summary>
        eConnectionStatus_Connected = 0,
        eConnectionStatus_Connecting = 1,
        eConnectionStatus_Disconnected = 2,
        eConnectionStatus_Disabled = 3,
        eConnectionStatus_Disconnecting = 4,
    }

    /// <summary>
    /// Stopped is 0 and the rest count up from it: Paused is 1, InProgress 2, Idle 3 and
    /// ExternalServerNotRunning 4; only Unknown is negative.
    /// </summary>
    internal enum eOverallProcessingStatus
    {
        overallProcessingStatusUnknown = -1,
        overallProcessingStatusStopped = 0,
        overallProcessingStatusPaused,
        overallProcessingStatusInProgress,
        overallProcessingStatusIdle,
        overallProcessingStatusExternalServerNotRunning
    }

    /// <summary>
    /// All is 0, and the implicit members follow as Props 1, Info 2, ConfigurationProperties 3,
    /// MetaData 4 and StagingSettings 5.
    /// </summary>
    internal enum ePropertySet
    {
        ePropertySetUndefined = -1,
        ePropertySetAll = 0,
        ePropertySetProps,
        ePropertySetInfo,
        ePropertySetConfigurationProperties,
        ePropertySetMetaData,
        ePropertySetStagingSettings
    }

    /// <summary>
    /// Every member but Unknown occupies its own bit, from Folder at bit 0 to EnterpriseProject at
    /// bit 27, so types combine into masks; LayerPackageLPK | LayerPackageLPKX is 0x30, and the
    /// next free bit is 0x10000000.
    /// </summary>
    internal enum eServerItemType
    {
        Unknown =                0,
        Folder =                0x00000001,
        File =                  0x00000002,
        FeatureService =        0x00000004,
        TiledService =          0x00000008,
        LayerPackageLPK =       0x00000010,
        LayerPackageLPKX =      0x00000020,
        MapPackageMPK =         0x00000040,
        MapPackageMPKX =        0x00000080,
        ProjectPackage =        0x00000100,
        WebMapMAPX =            0x00000200,
        ServiceDefinition =     0x00000400,
        MapImages =             0x00000800,
        BasemapPackageBPK =     0x00001000,
        BasemapPackageBPKX =    0x00002000,
        SceneService =          0x00004000,
        WebMap =                0x00008000,
        WebScene =              0x00010000,
        ProjectTemplate =       0x00020000,
        GPPackageGPK =          0x00040000,
        GPPackageGPKX =         0x00080000,
        VectorTileService =     0x00100000,
        KMLService =            0x00200000,
        GeocodeService =        0x00400000,
        WebTool =               0x00800000,
        WebStyle =              0x01000000,
		MobileMapPackageMMPK =  0x02000000,
        DeepLearningPackageDLPK=0x04000000,
        EnterpriseProject =     0x08000000,
    }

    /// <summary>
    /// Members above Unknown are the single bits 0x1 to 0x8, so Metadata | Configuration is 0x6;
    /// Unknown at 0 is the empty set.
    /// </summary>
    internal enum eUpdateConfigurationOverwriteFlag
    {
        Unknown = 0,
        Everything = 0x00000001,
        Metadata = 0x00000002,
        Configuration = 0x00000004,
        SharingOptions = 0x00000008,
    }

    /// <summary>
    /// Roles and privileges share one bit space, bits 0 through 30, so a set of rights folds into
    /// one int; eRolePublisher | ePrivilege_PublisherPublishFeatures is 0x80002.
    /// </summary>
    internal enum eUserPrivileges
    {
        eNoPrivileges = 0,
        eRoleAdmin = 0x00000001,
        eRolePublisher = 0x00000002,
        eRoleUser = 0x00000004,
        ePrivilege_UserEdit = 0x00000008,
        ePrivilege_UserOpenDataAdmin = 0x00000010,
        ePrivilege_AdminAssignToGroups = 0x00000020,
        ePrivilege_AdminAhangeUserRoles = 0x00000040,
        ePrivilege_AdminDeleteGroups = 0x00000080,
        ePrivilege_AdminDeleteItems = 0x00000100,
        ePrivilege_AdminDeleteUsers = 0x00000200,
        ePrivilege_AdminDisableUsers = 0x00000400,
        ePrivilege_AdminInviteUsers = 0x00000800,
        ePrivilege_AdminReassignGroups = 0x00001000,
        ePrivilege_AdminReassignItems = 0x00002000,
        ePrivilege_AdminUpdateGroups = 0x00004000,
        ePrivilege_AdminUpdateItems = 0x00008000,
        ePrivilege_AdminUpdateUsers = 0x00010000,
        ePrivilege_PublisherPublishServerService = 0x00020000,
        ePrivilege_PublisherPublishGPService = 0x00040000,
        ePrivilege_PublisherPublishFeatures = 0x00080000,
        ePrivilege_PublisherPublishScenes = 0x00100000,
        ePrivilege_PublisherPublishTiles = 0x00200000,
        ePrivilege_UserCreateGroup = 0x00400000,
        ePrivilege_UserCreateItem = 0x00800000,
        ePrivilege_PublisherRegisterDataStores = 0x01000000,
        ePrivilege_UserJoinNonOrgGroup = 0x02000000,
        ePrivilege_UserShareGroupToOrg = 0x04000000,
        ePrivilege_UserShareGroupToPublic = 0x08000000,
        ePrivilege_UserShareToGroup = 0x10000000,
        ePrivilege_UserShareToOrg = 0x20000000,
        /// <summary>
        /// This fills bit 30; another flag would need 0x80000000, which exceeds int and fits only
        /// when written unchecked as a negative value.
        /// </summary>
        ePrivilege_UserShareToPublic = 0x40000000,
    }

    /// <summary>
    /// Only Folder and Layer have explicit values; the rest count up by one in declaration order,
    /// so inserting a member renumbers everything after it.
    /// </summary>
    internal enum ServiceItemType
    {
        ServiceItemTypeFolder = 0,
        ServiceItemTypeLayer = 1,
        ServiceItemTypeWebFeatureLayer,
        ServiceItemTypeWebTileLayer,
        ServiceItemTypeWebSceneLayer,
        ServiceItemTypeWebMap,
        ServiceItemTypeWebScene,
        ServiceItemTypeImageServiceLayer,
        ServiceItemTypeMapImageLayer,
        ServiceItemTypeWMSLayer,
        ServiceItemTypeKMLLayer,
        ServiceItemTypePointCloudServiceLayer,
        ServiceItemTypeElevationServiceLayer,
        ServiceItemTypeVectorTileServiceLayer,
        /// <summary>
        /// Unknown is 14 and sits mid-list, not at the end, so the members after it hold larger
        /// values.
        /// </summary>
        ServiceItemTypeUnknown,
        ServiceItemTypeLocator,
        ServiceItemTypeWebTool,
        ServiceItemTypeSLPK,
        ServiceItemTypeLRLayer,
        ServiceItemTypeNALayer,
        ServiceItemTypeTPK,
        ServiceItemTypeVTPK,
        ServiceItemTypeWFS,
        ServiceItemTypeMapService,
        ServiceItemTypeStandaloneServer,
        ServiceItemTypeImageService,
        ServiceItemTypeGPService,
        ServiceItemTypeGeocodeService,
        ServiceItemTypeTableService,
        ServiceItemTypeTable,
        ServiceItemTypeHostedMapService,
        ServiceItemTypeSDSFeatureService,
        ServiceItemTypeOGC,
        ServiceItemTypeGeodataService,
        ServiceItemTypeKnowledgeGraphLayer,
        ServiceItemTypeWebLinkChart,
        ServiceItemType3DTilesService,
        ServiceItemType3DTilesPackage,
        ServiceItemTypeStreamService,
        ServiceItemTypeVideoService,
        ServiceItemTypeVideo,
        ServiceItemTypeWCSLayer,
        // The existing service's nodes of an overwrite (its feature service, layers and tables, a standalone
        // server's map service) and the preview's image, scene and table layers.
        ServiceItemTypeFeatureService,
        ServiceItemTypeFeatureLayer,
        ServiceItemTypeMapArcGISServerStandalone,
        ServiceItemTypeImageLayer,
        ServiceItemTypeSceneLayer,
        /// <summary>
        /// WebTableLayer ends the list at 47; FeatureService takes 42, counting on from WCSLayer's
        /// 41.
        /// </summary>
        ServiceItemTypeWebTableLayer
    }

    /// <summary>
    /// Values are explicit and contiguous from 0 to 15, so WebLayerItemTypeFeature is also the
    /// default.
    /// </summary>
    internal enum WebLayerItemType
    {
        WebLayerItemTypeFeature = 0,
        WebLayerItemTypeTile = 1,
        WebLayerItemTypeScene = 2,
        WebLayerItemTypeMapImage = 3,
        WebLayerItemTypeWMS = 4,
        WebLayerItemTypeKML = 5,
        WebLayerItemTypeImageService = 6,
        WebLayerItemTypePointCloudService = 7,
        WebLayerItemTypeElevationService = 8,
        WebLayerItemTypeVectorTileService = 9,
        WebLayerItemTypeNAService = 10,
        WebLayerItemTypeCustomSOE = 11,
        WebLayerItemTypeWFS = 12,
        WebLayerItemTypeWCS = 13,
        WebLayerItemTypeMapService = 14,
        WebLayerItemTypeOGC = 15
    }

    /// <summary>
    /// Undefined is -1, Online 0 and Portal 1; FederatedServer, StandaloneServer and
    /// InaccessibleServer follow as 2, 3 and 4, so an unset value reads as Online.
    /// </summary>
    public enum eSharingServerType
    {
        eSharingServerTypeUndefined = -1,
        eSharingServerTypeOnline = 0,
        eSharingServerTypePortal = 1,
        eSharingServerTypeFederatedServer,
        eSharingServerTypeStandaloneServer,
        eSharingServerTypeInaccessibleServer,
    }

    /// <summary>
    /// Bytes is 0 and the larger units follow as 1 to 4, ending with TeraBytes; Unknown is -1.
    /// </summary>
    internal enum SizeUnitType
    {
        esriSizeUnitTypeUnknown = -1,
        esriSizeUnitTypeBytes = 0,
        esriSizeUnitTypeKiloBytes,
        esriSizeUnitTypeMegaBytes,
        esriSizeUnitTypeGigaBytes,
        esriSizeUnitTypeTeraBytes,
    }

    /// <summary>
    /// Dirty, BeingProcessed and Locked are single bits that can be set together, as in Dirty |
    /// Locked = 5. Clean is 0, so test it with status == Clean, since status &amp; Clean is always
    /// 0.
    /// </summary>
    internal enum eSharingInfoStatus
    {
        Clean = 0x00000000,
        Dirty = 0x00000001,
        BeingProcessed = 0x00000002,
        Locked = 0x00000004,
    }

    /// <summary>
    /// Only Unknown is explicit; ServicePublishing, BasemapLayer and Packaging take 0, 1 and 2, so
    /// the default is ServicePublishing.
    /// </summary>
    internal enum enumAnalyzerContext
    {
        analyzerContextUnknown = -1,
        analyzerContextServicePublishing,
        analyzerContextBasemapLayer,
        analyzerContextPackaging,
    }

    /// <summary>
    /// The values skip 3, going from PerformanceWarning at 2 to Message at 4, so casting 3 yields
    /// an unnamed value.
    /// </summary>
    internal enum enumAnalyzerResultType
    {
        analyzerResultTypeError = 0,
        analyzerResultTypeGeneralWarning = 1,
        analyzerResultTypePerformanceWarning = 2,
        analyzerResultTypeMessage = 4,
    }

    /// <summary>
    /// High is 0, Medium 1 and Low 2, so an unset severity reads as High and a larger number names
    /// a lower severity.
    /// </summary>
    internal enum enumAnalyzerResultSeverity
    {
        analyzerResultSeverityHigh,
        analyzerResultSeverityMedium,
        analyzerResultSeverityLow,
    }

    /// <summary>
    /// Implicit values run 0 through 17, from Unknown to StandaloneVideo; appending keeps earlier
    /// numbers stable, inserting does not.
    /// </summary>
    internal enum enumAnalyzerResultObjectType
    {
        analyzerResultObjectTypeUnknown,
        analyzerResultObjectTypeMap,
        analyzerResultObjectTypeLayer,
        analyzerResultObjectTypeStandaloneTable,
        analyzerResultObjectTypeToolbox,
        analyzerResultObjectTypeTool,
        analyzerResultObjectTypeDataset,
        analyzerResultObjectTypeWorkspace,
        analyzerResultObjectTypeLocator,
        analyzerResultObjectTypeAGSServerConnection,
        analyzerResultObjectTypeWorkspaceName,
        analyzerResultObjectTypeDatasetName,
        analyzerResultObjectTypeWorkspaceType,
        analyzerResultObjectTypeDisplayConnectionString,
        analyzerResultObjectTypeElevationSourceID,
        analyzerResultObjectTypeElevationSourceLayer,
        analyzerResultObjectTypeDatasetPath,
        analyzerResultObjectTypeStandaloneVideo
    }

    /// <summary>
    /// Values run 0 to 3 in declaration order, with Unresolved as the default.
    /// </summary>
    internal enum enumAnalyzerResultStatus
    {
        analyzerResultStatusUnresolved,
        analyzerResultStatusResolvedInTarget,
        analyzerResultStatusReAnalyze,
        analyzerResultStatusReAnalyzeInTarget,
    }

    /// <summary>
    /// Unknown is -1 and KiloByte starts at 0, one below SizeUnitType's KiloBytes at 1, so a direct
    /// cast between the two shifts the unit; SizeUnitType MegaBytes (2) becomes dimensionGigaByte.
    /// </summary>
    internal enum enumCacheExtentDimension
    {
        dimensionUnknown = -1,
        dimensionKiloByte = 0,
        dimensionMegaByte,
        dimensionGigaByte,
        dimensionTerraByte,
    }


    /// <summary>
    /// Both values are negative, so they cannot collide with a zero-based index.
    /// </summary>
    internal enum esriAnalyzerSolutionDefaultIndex
    {
        esriAnalyzerSolutionDefaultIndexSelectTOC = (int)-2,
        esriAnalyzerSolutionDefaultIndexHelp = (int)-1,
    }

    /// <summary>
    /// Implicit values run 0 through 25, with Unknown as the default and SaveKnowledgeGraphLayer
    /// last at 25.
    /// </summary>
    internal enum esriPackageType
    {
        esriPackageType_Unknown,
        esriPackageType_LayerPackage,
        esriPackageType_MapPackage,
        esriPackageType_BasemapPackage,
        esriPackageType_ProjectPackage,
        esriPackageType_ProjectTemplate,
        esriPackageType_WebLayer,
        esriPackageType_WebMap,
        esriPackageType_GPPackage,
        esriPackageType_GeocodeService,
        esriPackageType_WebTool,
        esriPackageType_WebStyle,
        esriPackageType_MobileMapPackage,
        esriPackageType_TaskItem,
        esriPackageType_MapService,
        esriPackageType_GPService,
        esriPackageType_ImageService,
        esriPackageType_SDCX,
        esriPackageType_TDS,
        esriPackageType_DeepLearningPackage,
        esriPackageType_HostedTable,
        esriPackageType_LocatorItem,
        esriPackageType_GeodataItem,
        esriPackageType_GeodataService,
        esriPackageType_SaveWebLayer,
        esriPackageType_SaveKnowledgeGraphLayer
    }

    /// <summary>
    /// Implicit values run from DataDir at 0 to Nosql at 5.
    /// </summary>
    internal enum esriDiscoveryDataSpaceItemType
    {
        esriDiscoveryDataSpaceItemTypeDataDir,
        esriDiscoveryDataSpaceItemTypeFolder,
        esriDiscoveryDataSpaceItemTypeFGDB,
        esriDiscoveryDataSpaceItemTypeEGDB,
        esriDiscoveryDataSpaceItemTypeDataset,
        esriDiscoveryDataSpaceItemTypeNosql
    }

    /// <summary>
    /// This backs DataStoreItem.dataStoreValidation, so a zeroed item starts as Unknown; Valid is
    /// 1, Invalid 2 and Validating 3.
    /// </summary>
    public enum esriDataStoreValidation
    {
        esriDataStoreValidationUnknown = 0,
        esriDataStoreValidationValid,
        esriDataStoreValidationInvalid,
        esriDataStoreValidationValidating
    }

    /// <summary>
    /// Indicates the types of connections available in a portal data store item
    /// </summary>
    internal enum esriDataStoreConnectionType
    {
        /// <summary>
        /// Unknown is 0, then Shared 1, Replicated 2 and ServerOnly 3.
        /// </summary>
        esriConnectionTypeUnknown = 0,
        esriConnectionTypeShared,
        esriConnectionTypeReplicated,
        esriConnectionTypeServerOnly
    }

    /// <summary>
    /// Indicates the type of managed data store in a portal data store item
    /// </summary>
    public enum esriManagedDataStoreType
    {
        /// <summary>
        /// This backs DataStoreItem.managedDataStoreType, where a zeroed field reads as Managed;
        /// the values run 0 to 5.
        /// </summary>
        esriManagedDataStoreTypeManaged = 0,
        esriManagedDataStoreTypeTileCache = 1,
        esriManagedDataStoreTypeSpatiotemporal = 2,
        esriManagedDataStoreTypeGraphStore = 3,
        esriManagedDataStoreTypeQueueStore = 4,
        // The server's relational data store (its managed database for hosted data).
        esriManagedDataStoreTypeRelational = 5
    }

    /// <summary>
    /// Indicates the type of a data store item in a portal
    /// </summary>
    public enum esriDataStoreType
    {
        /// <summary>
        /// This backs DataStoreItem.dataStoreType; a zeroed field reads as Unknown, and the kinds
        /// run from 1 to 4.
        /// </summary>
        esriDataStoreTypeUnknown = 0,
        esriDataStoreTypeFolder = 1,
        esriDataStoreTypeDatabase = 2,
        esriDataStoreTypeCloud = 3,
        esriDataStoreTypeNoSQL = 4
    }

}

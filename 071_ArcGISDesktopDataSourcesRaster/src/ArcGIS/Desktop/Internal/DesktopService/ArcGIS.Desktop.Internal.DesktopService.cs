#pragma warning disable CS1591
#pragma warning disable CS0108
#pragma warning disable CS0114
#region File ArcGIS.Desktop.Internal.DesktopService.DesktopServiceEnums 
namespace ArcGIS.Desktop.Internal.DesktopService {
    /// <summary>
    /// Commands supported by the ORTHO service
    /// </summary>
    internal enum esriOrthoWksCommand {
        
        /// <summary>
        /// Command members are numbered implicitly by position starting at 0. Adding a command
        /// anywhere except at the end shifts the value of every command after it.
        /// </summary>
        ComputeUTMZoneSpatialRef,
        
        GetGCPTableFieldNames,
        
        AnalyzeDEMForOrthorectification,
        
        SharpenImage,
        
        ConnectOrDisconnectLayer,
        
        CanImageCollectionBeUsedForRM,

        /// <summary>
        /// Recon Status Polygon Command
        /// </summary>
        PrepareReconStatusInfoEntities,
    }

    /// <summary>
    /// Ortho Service Properties
    /// </summary>
    internal enum esriOrthoWksProperty {
        
        /// <summary>
        /// GSD in meters
        /// </summary>
        ImageCollection_Cellsize,
        
        /// <summary>
        /// Number of images
        /// </summary>
        ImageCollection_ImageCount,
        
        /// <summary>
        /// Number of GCP currently present
        /// </summary>
        ControlPoints_GCPCount,
        
        RecommendedWksItemNamePrefix,

        /// <summary>
        /// Sensor has Fiducial info
        /// </summary>
        HasFiducials,

        /// <summary>
        /// images extent (IEnvelope)
        /// </summary>
        ImageCollection_Extent,

        /// <summary>
        /// images extent (XML representation)
        /// </summary>
        ImageCollection_ExtentXML,

        /// <summary>
        /// cellsize unit
        /// </summary>
        ImageCollection_CellsizeUnit,

        /// <summary>
        /// number of decimal places to use when editing GCP X&Y coordinates in the grid
        /// </summary>
        GCPManager_XYCoordDecimal,
        
        /// <summary>
        /// number of decimal places to use when editing GCP Z coordinates in the grid
        /// </summary>
        GCPManager_ZCoordDecimal,
        
        GCPManager_ViewerTiePointSymbol,

        /// <summary>
        /// Maximum number of images that can be selected on the View tab for a GCP pair
        /// </summary>
        GCPManager_ImagePairSelectionLimit,

        /// <summary>
        /// Number of tie points currently in ORT control points feature class
        /// </summary>
        ControlPoints_TiePointsCount,

        /// <summary>
        /// Current number of images that can be processed simultaneously (deiven by the available memory)
        /// </summary>
        ParallelProcessingFactor,

        /// <summary>
        /// Image collection Sub type
        /// </summary>
        ImageCollection_SubType,


        /// <summary>
        /// Explicit 100 starts the reality mapping properties, so the members before it keep their
        /// implicit values 0 through 13. New ortho properties can be added before this line without
        /// colliding with the reality mapping block, but only while fewer than 100 of them exist.
        /// </summary>
        RealityMapping_ScenarioType = 100,

        /// <summary>
        /// Implicit value 101, following RealityMapping_ScenarioType. Inserting a member above this
        /// line shifts every later reality mapping value.
        /// </summary>
        RealityMapping_ForwardOverlap,

        RealityMapping_SidewardOverlap,

        RealityMapping_ProjectItemID,

        RealityMapping_LidarDataRefsInfoFile,
    }
    
    /// <summary>
    /// Ortho wks type
    /// </summary>
    internal enum esriOrthoWksType {
        
        /// <summary>
        /// The members are numbered 0 through 3, so Drone is the default value.
        /// </summary>
        Drone,
        
        Satellite,
        
        AerialDigital,
        
        AerialScanned,
    }
    
    /// <summary>
    /// Ortho wks element state for items visibility
    /// </summary>
    internal enum esriOrthoWksState {
        
        /// <summary>
        /// The members follow the order of adjustment progress and are numbered 0 through 4, with
        /// Empty = 0 as the default value. Comparing states by their numeric order depends on
        /// keeping this sequence.
        /// </summary>
        Empty,

        Initialized,

        Adjustment_Estimated,

        Adjustment_Refined,

        Adjustment_RefinedPlus,
    }

    /// <summary>
    /// Ortho wks items (usually corresponds to layer names in a workspace)
    /// </summary>
    internal enum esriOrthoWksItemType {

        /// <summary>
        /// -1 sits outside the implicit sequence, so ImageCollection takes the value 0. A
        /// default(esriOrthoWksItemType) is therefore ImageCollection, not Unknown.
        /// </summary>
        Unknown = -1,
        
        /// <summary>
        /// Every item from here down to ProductPointCloud is numbered implicitly by position.
        /// Inserting or reordering members changes the numeric value of every item after that
        /// point, so any stored or exchanged numbers would then map to different items.
        /// </summary>
        ImageCollection ,
        
        ReferenceDEM ,

        FlightPath,
        
        CameraLocations,
        
        FiducialTemplates,
        
        FiducialPoints,
        
        ControlPoints,
        
        SolutionPoints,
        
        SolutionTable,
        
        SolutionDSM,
        
        CoveragePolygons,
        
        OverlapPolygons,
        
        Report,

        AdjustedFinalImageCollection,
        
        AdjustedFinalControlPoints,

        // Follow standard RFD provenance: product dataset -> ortho mosaic -> DSM

        ProductDSM,   // HeightField
            
        ProductDTM,

        ProductOrthomosaic,
        
        ProductDSMOrthomosaic,   // TrueOrthorectified

        /// <summary>
        ///  LOD type mesh
        /// </summary>
        ProductDSMMesh,

        /// <summary>
        ///  SLPK
        ///  Scene Layer Package
        /// </summary>
        ProductDSMMeshSLPK,

        /// <summary>
        ///  3DTiles https://github.com/CesiumGS/3d-tiles/tree/main/specification
        /// </summary>
        ProductDSMMesh3DTiles,

        /// <summary>
        ///  OBJ
        /// </summary>
        ProductDSMMeshOBJ,

        /// <summary>
        ///  untextured, 3D Mesh
        /// </summary>
        ProductMesh,

        /// <summary>
        ///  SLPK
        ///  Scene Layer Package
        /// </summary>
        ProductMeshSLPK,

        /// <summary>
        ///  3DTiles https://github.com/CesiumGS/3d-tiles/tree/main/specification
        /// </summary>
        ProductMesh3DTiles,

        /// <summary>
        ///  OBJ
        /// </summary>
        ProductMeshOBJ,


        /// <summary>
        /// Raw output from RC in SOG format
        /// </summary>
        ProductGaussianSplats,

        /// <summary>
        /// Gaussian Splatter format (PointCloudGS) 3D Tiles
        /// </summary>
        ProductGaussianSplats3DTiles,

        /// <summary>
        /// Gaussian Splatter format (PointCloudGS) converted to PLY format
        /// </summary>
        ProductGaussianSplatsPLY,


        /// <summary>
        /// untextured, untextured, monochromatic, or colorized 3d point cloud
        /// </summary>
        ProductPointCloud,

        /// <summary>
        /// Explicit 1001 keeps this item apart from the implicitly numbered items above, which run
        /// from -1 up through ProductPointCloud. Growing the list above does not change this value.
        /// </summary>
        ReconStatusPolygons = 1001,
    }

    internal enum esriOrthoWksFolderType {

        /// <summary>
        /// Numbered implicitly from 0, so Home is the default value. The Products_ subfolder values
        /// follow Products in positions 8 through 13.
        /// </summary>
        Home,

        Imagery,

        Fiducials,
        
        GCPs,
        
        Milestones,
        
        Reports,
        
        Logs,
        
        Temp,
        
        Products,
        
        Products_DEMs,
        
        Products_Orthos,

        Products_PointCloud,
        
        Products_Meshes,

        Products_Reality,
    }

    internal enum esriOrthoWksProcessingParamsType {
        
        /// <summary>
        /// Implicit values 0 through 4, with BlockAdjustmentParams as the default.
        /// </summary>
        BlockAdjustmentParams,
        
        ComputeGCPsParams,
        
        AnalyzeTiePointsParams,
        
        RecomputeTiePointsParams,
        
        ProductProcessingParams,
    }

    /// <summary>
    /// Transient layers produced during ortho mapping workflows
    /// </summary>
    internal enum esriOrthoWksTransientItemType {
        
        /// <summary>
        /// A temporary RFD containing all the DEMs needed for ortho use
        /// </summary>
        InitialReferenceLayerPath,
        
        /// <summary>
        /// A temporary RFD containing all the images
        /// </summary>
        ImageCollectionLayerPath,
    }
}
#endregion File ArcGIS.Desktop.Internal.DesktopService.DesktopServiceEnums

#region File ArcGIS.Desktop.Internal.DesktopService.DesktopServiceEnums 
namespace ArcGIS.Desktop.Internal.DesktopService {
    
    
    internal enum esriRFxBatchEditMethod {
        
        /// <summary>
        /// Insert = 0 is the default edit method.
        /// </summary>
        Insert,
        
        Update,
        
        Remove,
    }
    
    internal enum esriRFxBatchSearchMethod {
        
        /// <summary>
        /// ByRFxName = 0 is the default search method.
        /// </summary>
        ByRFxName,
        
        ByRFxType,
        
        ItemPathQualifiedByRFxName,
        
        ItemPathQualifiedByRFxType,
    }
    
    /// <summary>
    /// Values start at 1, so default(esriRFxChainType), which is 0, matches no named member.
    /// </summary>
    internal enum esriRFxChainType {

        Template = 1,
        
        Dataset = 2,
    }
    
    /// <summary>
    /// Numbering starts at 1, so the value 0 is not a named member and stands for an item that has
    /// not been set.
    /// </summary>
    internal enum esriRFxEditorItemType {
        
        /// <summary>
        /// Couuld be a serialized adn base-64 encoded RMF function reference
        /// </summary>
        ScalarValue = 1,
        
        /// <summary>
        /// Values are explicit from 1 through 7, so reordering these lines leaves the numbers
        /// unchanged.
        /// </summary>
        RasterValue = 2,
        
        RasterFunctionVariable = 3,
        
        RasterFunctionTemplate = 4,
        
        /// <summary>
        /// string providing a folder or mosaic workspace or a RFB path
        /// </summary>
        FunctionRasterDatasetName = 5,

        FunctionRasterDataset = 6,

        NonRasterObject = 7,
    }
}
#endregion File ArcGIS.Desktop.Internal.DesktopService.DesktopServiceEnums

#region File ArcGIS.Desktop.Internal.DesktopService.DesktopServiceEnums 
namespace ArcGIS.Desktop.Internal.DesktopService {
    
    
    /// <summary>
    /// Status of job
    /// </summary>
    internal enum esriRemoteJobStatus {
        
        /// <summary>
        ///  New job
        /// </summary>
        New,
        
        /// <summary>
        /// Job is submitted
        /// </summary>
        Submitted,
        
        /// <summary>
        /// Job is waiting
        /// </summary>
        Waiting,
        
        /// <summary>
        /// Job is executing
        /// </summary>
        Executing,
        
        /// <summary>
        /// Job has succeeded
        /// </summary>
        Succeeded,
        
        /// <summary>
        /// Job has failed
        /// </summary>
        Failed,
        
        /// <summary>
        /// Job ran out of time
        /// </summary>
        TimedOut,
        
        /// <summary>
        /// Job is in the process of being cancelled
        /// </summary>
        Cancelling,
        
        /// <summary>
        /// Job has been cancelled
        /// </summary>
        Cancelled,
        
        /// <summary>
        /// Job is being deleted
        /// </summary>
        Deleting,
        
        /// <summary>
        /// Job has been deleted, will never be reported
        /// </summary>
        Deleted,
    }
    
    /// <summary>
    /// Type of a notification message
    /// </summary>
    internal enum esriRemoteJobMessageType {
        
        /// <summary>
        /// Generic information item
        /// </summary>
        Informative = 0,

        /// <summary>
        /// Defines detailed processing steps, json in ProcessDefinitionInfo
        /// </summary>
        ProcessDefinition,        
        
        /// <summary>
        /// Signifies the start of a process
        /// </summary>
        ProcessStart,
        
        /// <summary>
        /// Signifies the end of a process
        /// </summary>
        ProcessEnd,
        
        /// <summary>
        /// Most message types are warning
        /// </summary>
        Warning = 50,
        
        /// <summary>
        /// generic error message
        /// </summary>
        Error = 100,
        
        /// <summary>
        /// Explicit 101 places Empty inside the error range that begins at Error = 100. Any caller
        /// that treats values of 100 or more as errors would therefore count Empty as an error.
        /// </summary>
        Empty = 101,
        
        /// <summary>
        /// an error string generated by geodatabase as the result of an error code
        /// </summary>
        GDBError = 102,
        
        /// <summary>
        /// Message to the caller to abort the task, no further messages will be sent and the task would be cancelled at next possible opportunity
        /// </summary>
        Abort = 200,
    }
    
    internal enum esriStereoPairFilter {
        
        /// <summary>
        /// find stereo pairs intersecting with a polygon. input parameter: polygon geometry in JSON format or esri shape buffer
        /// </summary>
        esriStereoPairFilterByPolygon = 0,
        
        esriStereoPairFilterByFeatureClass = 1,
        
        esriStereoPairFilterByExtent = 2,
        
        esriStereoPairFilterByAttribute = 3,
        
        esriStereoPairFilterByFootprintViewer = 4,
        
        esriStereoPairFilterByActiveMap = 5,
    }
    
    /// <summary>
    /// How an image collection's band combination picks its bands: by band IDs or by band names
    /// (the loader options' BandCombinationMethod, 0 or 1).
    /// </summary>
    internal enum esriBandCombinationMethod {
        
        BC_IDs,
        
        BC_Names,
    }
    
    /// <summary>
    /// An enum to declare the tie point addition mode
    /// </summary>
    internal enum esriTiePointAddMode {
        
        /// <summary>
        /// the tie point coordinates in both images are specified by the user manually. This mode does not require image matching
        /// </summary>
        Manually,
        
        /// <summary>
        /// the tie point will be semi-automatically matched. The user only needs to input the tie point in one image, and the raster service will find the corresponding location in another image. This mode benefits from the host GPU image matching acceleration.
        /// </summary>
        SemiAutoMatch,
    }
    
    /// <summary>
    /// specifies the step for editing training samples
    /// </summary>
    internal enum esriTrainingSampleEditMode {
        
        /// <summary>
        /// Select an individual training sample
        /// </summary>
        TSEditMode_Select,
        
        /// <summary>
        /// Deselect an individual training sample
        /// </summary>
        TSEditMode_Deselect,
        
        /// <summary>
        /// Update selection set
        /// </summary>
        TSEditMode_Update,
        
        /// <summary>
        /// Deletes all selected training samples in selection set
        /// </summary>
        TSEditMode_Delete,
    }
    
    /// <summary>
    /// Base surface type
    /// </summary>
    internal enum esriVolumeBaseType {
        
        /// <summary>
        /// Constant base = 0 is the default base type.
        /// </summary>
        esriVolumeConstantBase,
        
        esriVolumeSurfaceBase,
        
        esriVolumeMinimumBase,
        
        esriVolumeMaximumBase,
        
        esriVolumeMeanBase,
    }
    
    /// <summary>
    /// The units to use for the volume calculation.
    /// </summary>
    internal enum esriVolumeUnits {
        
        /// <summary>
        /// Cubic meters = 0 is the default unit.
        /// </summary>
        esriCubicMeters,
        
        esriCubicYards,
        
        esriCubicFeet,
    }
}
#endregion File ArcGIS.Desktop.Internal.DesktopService.DesktopServiceEnums

#region File ArcGIS.Desktop.Internal.DesktopService.DesktopServiceEnums 
namespace ArcGIS.Desktop.Internal.DesktopService {
    
    
    /// <summary>
    /// Job Status
    /// </summary>
    internal enum esriOnlineRasterAnalysisJobStatus {
        
        /// <summary>
        /// Eleven members numbered 0 through 10 in the same order as esriRemoteJobStatus. A cast
        /// between the two types by number lines up only while both lists keep this order.
        /// </summary>
        esriORAJobNew,
        
        esriORAJobSubmitted,
        
        esriORAJobWaiting,
        
        esriORAJobExecuting,
        
        esriORAJobSucceeded,
        
        esriORAJobFailed,
        
        esriORAJobTimedOut,
        
        esriORAJobCancelling,
        
        esriORAJobCancelled,
        
        esriORAJobDeleting,
        
        esriORAJobDeleted,
    }
    
    /// <summary>
    /// Raster Analysis Task Type
    /// </summary>
    internal enum esriRemoteTaskType {
        
        /// <summary>
        /// -1 lies outside the task numbering, so RasterAnalysis = 0 is the default value of this
        /// type.
        /// </summary>
        Unknown = -1,
        
        RasterAnalysis = 0,
        
        OrthoMapping,
        
        RealityMapping,

        /// <summary>
        /// Explicit 3 matches the implicit value that already follows RealityMapping = 2. It fixes
        /// the numbering of the utilities and analysis block that follows, which takes the values 4
        /// through 7.
        /// </summary>
        RasterUtilities = 3,

        RealityAnalysis,

        RealityUtilities,

        OrthoAnalysis,

        OrthoUtilities
    }

    internal enum esriSTACCommand {
        
        /// <summary>
        /// Implicit values run from 0 through 7, in the order these commands are listed.
        /// </summary>
        SaveConnectionFile,

        LoadFromConnectionFile,

        GetBearerToken,

        GetProxyServerInfo,

        HandleProxyAuthenticationRequired,

        MakeSTACRequest,

        MakeSTACHttpRequest,

        /// <summary>
        /// Application requested STAC connections be initialized
        /// </summary>
        InitializeCloudConnections,
    }
}
#endregion File ArcGIS.Desktop.Internal.DesktopService.DesktopServiceEnums

#region File ArcGIS.Desktop.Internal.DesktopService.DesktopServiceEnums 
namespace ArcGIS.Desktop.Internal.DesktopService {
    
    
    /// <summary>
    /// mosaic analysis error, warning, or message ID
    /// </summary>
    internal enum esriMosaicAnalysisResultID {
        
        /// <summary>
        /// The ranges group by kind: errors take 701xx, warnings 711xx and messages 721xx. 71105,
        /// 71125 and 71126 have no member, so a number in these ranges is not always a named ID.
        /// </summary>
        esriMosaicAnalysisErrorNullGeometry = 70100,
        
        esriMosaicAnalysisErrorGeometryOutsideHorizon = 70101,
        
        esriMosaicAnalysisErrorInvalidVisibility = 70102,
        
        esriMosaicAnalysisErrorNullRaster = 70103,
        
        esriMosaicAnalysisErrorCannotOpenRaster = 70104,
        
        esriMosaicAnalysisErrorDisjointExtentAndFootprint = 70105,
        
        esriMosaicAnalysisErrorInvalidCellSizes = 70106,
        
        esriMosaicAnalysisErrorInvalidCenterXY = 70107,
        
        esriMosaicAnalysisErrorInvalidRasterTypeID = 70108,
        
        esriMosaicAnalysisErrorEmptyMosaicDataset = 70109,
        
        esriMosaicAnalysisErrorVisibilityVoid = 70110,
        
        esriMosaicAnalysisErrorInvalidItemCategory = 70111,
        
        esriMosaicAnalysisErrorInvalidOverviewCategory = 70112,
        
        esriMosaicAnalysisErrorBrokenPaths = 70113,
        
        esriMosaicAnalysisErrorNoDEM = 70114,
        
        esriMosaicAnalysisErrorOrphanedOverview = 70115,
        
        esriMosaicAnalysisErrorMissingGeotransformation = 70116,
        
        esriMosaicAnalysisErrorInvalidGeometryMismatchedAttributes = 70117,
        
        esriMosaicAnalysisErrorInvalidGeometryDiscontinuousParts = 70118,
        
        esriMosaicAnalysisErrorInvalidGeometryEmptyZ = 70119,
        
        esriMosaicAnalysisErrorInvalidGeometryDuplicateVertex = 70120,
        
        esriMosaicAnalysisErrorInvalidGeometryRingOrientation = 70121,
        
        esriMosaicAnalysisErrorInvalidGeometrySegmentOrientation = 70122,
        
        esriMosaicAnalysisErrorInvalidGeometryShortSegment = 70123,
        
        esriMosaicAnalysisErrorInvalidGeometrySelfIntersections = 70124,
        
        esriMosaicAnalysisErrorInvalidGeometryUnclosedRings = 70125,
        
        esriMosaicAnalysisErrorInvalidGeometryEmptyParts = 70126,
        
        esriMosaicAnalysisErrorPixelTypeDomainTooHigh = 70127,
        
        esriMosaicAnalysisErrorPixelTypeDomainTooLow = 70128,
        
        esriMosaicAnalysisErrorInvalidMosaicMethodSeamline = 70129,
        
        esriMosaicAnalysisErrorInvalidMosaicMethod = 70130,
        
        esriMosaicAnalysisErrorInvalidCompressionMethod = 70131,
        
        /// <summary>
        /// Warnings start here at 71101, which is 1000 above the first error code.
        /// </summary>
        esriMosaicAnalysisWarningEmptyNameField = 71101,
        
        esriMosaicAnalysisWarningMissingOverviews = 71102,
        
        esriMosaicAnalysisWarningMissingBoundary = 71103,
        
        esriMosaicAnalysisWarningMaxRequestSizeTooSmall = 71104,
        
        esriMosaicAnalysisWarningMaxRastersTooHigh = 71106,
        
        esriMosaicAnalysisWarningMaxRecordsTooHigh = 71107,
        
        esriMosaicAnalysisWarningNoRasterStatistics = 71108,
        
        esriMosaicAnalysisWarningNoRasterPyramids = 71109,
        
        esriMosaicAnalysisWarningMaxRequestSizeTooLarge = 71110,
        
        esriMosaicAnalysisWarningNoCompressionMethod = 71111,
        
        esriMosaicAnalysisWarningJpegQualityTooLow = 71112,
        
        esriMosaicAnalysisWarningMosaicMethodClosestToCenter = 71113,
        
        esriMosaicAnalysisWarningNoMosaicDatasetStatistics = 71114,
        
        esriMosaicAnalysisWarningUncompressedRaster = 71115,
        
        esriMosaicAnalysisWarningCellSizeLevelsNotAvailable = 71116,
        
        esriMosaicAnalysisWarningAllFieldsVisible = 71117,
        
        esriMosaicAnalysisWarningBoundaryTooDense = 71118,
        
        esriMosaicAnalysisWarningFootprintTooDense = 71119,
        
        esriMosaicAnalysisWarningLargeNontiledRaster = 71120,
        
        esriMosaicAnalysisWarningMissingAuxiliaryFields = 71121,
        
        esriMosaicAnalysisWarningDataTooSparse = 71122,
        
        esriMosaicAnalysisWarningRadiometricRangeTooHigh = 71123,
        
        esriMosaicAnalysisWarningRadiometricRangeTooLow = 71124,
        
        esriMosaicAnalysisWarningIncompatibleSamplingMethod = 71127,
        
        esriMosaicAnalysisWarningIncompatibleCompressionMethod = 71128,
        
        esriMosaicAnalysisWarningItemCacheRecommended = 71129,
        
        esriMosaicAnalysisWarningMissingCachedRasters = 71130,
        
        esriMosaicAnalysisWarningItemCacheStale = 71131,
        
        esriMosaicAnalysisWarningItemStale = 71132,
        
        esriMosaicAnalysisWarningAuxNotWithSource = 71133,
        
        esriMosaicAnalysisWarningInvalidKeyCloudCover = 71134,
        
        esriMosaicAnalysisWarningInvalidKeyAcquisitionDate = 71135,
        
        esriMosaicAnalysisWarningInvalidKeyGain = 71136,
        
        esriMosaicAnalysisWarningInvalidKeyBias = 71137,
        
        esriMosaicAnalysisWarningInvalidKeySolarIrradiance = 71138,
        
        esriMosaicAnalysisWarningInvalidKeySunAzimuth = 71139,
        
        esriMosaicAnalysisWarningInvalidKeySunElevation = 71140,
        
        esriMosaicAnalysisWarningInvalidKeySensorAzimuth = 71141,
        
        esriMosaicAnalysisWarningInvalidKeySensorElevation = 71142,
        
        esriMosaicAnalysisWarningInvalidKeyDataType = 71143,
        
        esriMosaicAnalysisWarningInvalidDataSource = 71144,
        
        esriMosaicAnalysisWarningNoFunctionRasterStatistics = 71145,
        
        esriMosaicAnalysisWarningInvalidCovarianceForPansharpen = 71146,
        
        esriMosaicAnalysisWarningNonDefaultSpatialIndex = 71147,
        
        esriMosaicAnalysisWarningGeometryIntersectsHorizon = 71148,
        
        esriMosaicAnalysisWarningIncorrectSeamlineOrder = 71149,
        
        esriMosaicAnalysisWarningAttributeIndexMissing = 71150,
        
        esriMosaicAnalysisWarningThematicRasterPyramidSampling = 71151,
        
        esriMosaicAnalysisWarningNonThematicRasterPyramidSampling = 71152,
        
        esriMosaicAnalysisWarningNotGeoreferenced = 71153,
        
        /// <summary>
        /// Messages start here at 72101, which is 2000 above the first error code.
        /// </summary>
        esriMosaicAnalysisMessageTotalPixels = 72101,
        
        esriMosaicAnalysisMessagePixelsByCompression = 72102,
        
        esriMosaicAnalysisMessagePathFrequency = 72103,
    }
    
    /// <summary>
    /// mosaic analysis result status
    /// </summary>
    internal enum esriMosaicAnalysisResultStatus {
        
        /// <summary>
        /// Unresolved = 0, so a default status value reads as unresolved.
        /// </summary>
        esriMosaicAnalysisResultStatusUnresolved = 0,
        
        esriMosaicAnalysisResultStatusException = 1,
        
        esriMosaicAnalysisResultStatusResolvedInTarget = 2,
        
        esriMosaicAnalysisResultStatusPending = 3,
        
        esriMosaicAnalysisResultStatusPendingInTarget = 4,
    }
    
    /// <summary>
    /// mosaic analysis result type
    /// </summary>
    internal enum esriMosaicAnalysisResultType {
        
        /// <summary>
        /// Error = 0 is the default result type. The warnings are split across the values 1, 2 and
        /// 4, so they do not form a contiguous range.
        /// </summary>
        esriMosaicAnalysisResultTypeError = 0,
        
        esriMosaicAnalysisResultTypePerformanceWarning = 1,
        
        esriMosaicAnalysisResultTypeEquivalenceWarning = 2,
        
        esriMosaicAnalysisResultTypeMessage = 3,
        
        esriMosaicAnalysisResultTypeGeneralWarning = 4,
    }
}
#endregion File ArcGIS.Desktop.Internal.DesktopService.DesktopServiceEnums

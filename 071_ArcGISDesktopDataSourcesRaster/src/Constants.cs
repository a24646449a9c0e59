/*
 * Compile-time constants for the raster data source code: property keys for raster types, mosaics
 * and photo orientation, and identifier strings for dialogs, panes, tools, gallery items and item
 * types. It also holds file extensions, service endpoints, a few numeric defaults and
 * coefficients. The static class has no state and no methods, so callers read the values directly
 * and nothing depends on call order. The string value, not the field name, is what any lookup
 * compares. Several fields in different groups hold the same text and act as one key, while others
 * differ only by case, a prefix or a trailing letter.
 */
namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>
  /// Being internal, these members are visible only inside this assembly and any friend assembly.
  /// Being const, each value is copied into every place that uses it at compile time, so a change
  /// takes effect only where that code is rebuilt. The class cannot be instantiated.
  /// </summary>
  internal static class Constants
  {
    // Undefined Numeric Raster Properties reset to -9999  
    public const int c_UndefinedValue = -9999;

    // The maximum number of bytes for log files
    public const long c_Max_Log_File_Size = 2095172;

    // Marker for a separation in the log files if we don't clear
    public const string c_ClearLogs_Marker = "X----X----X----X----X----X----X----X----X----X----X----X";

    // internal version number
    public const int c_ECS_Version = 1;

    // Item property related internal keys
    public const string c_RasterType_RasterBuilderName = "RasterBuilderName";
    /// <summary>
    /// The c_RasterType_ prefix exists only in the field names; the stored text is the bare key.
    /// For example, this field holds SupportsProcessing, so code that compares property names must
    /// use the value, not anything built from the field name.
    /// </summary>
    public const string c_RasterType_SupportsProcessing = "SupportsProcessing";
    public const string c_RasterType_TemplateCapabilityMap = "TemplateCapabilityMap";
    public const string c_RasterType_ItemTemplates = "ItemTemplates";
    public const string c_RasterType_ItemTemplateXMLs = "ItemTemplateXMLs";
    public const string c_RasterType_ActiveItemTemplate = "ActiveItemTemplate";
    public const string c_RasterType_MergeItems = "MergeItems";
    public const string c_RasterType_Hyper_ExcludeBadBands = "ExcludeBadBands";
    public const string c_RasterType_SupportsOrtho = "SupportsOrtho";
    public const string c_RasterType_GeometricFunctionParameters = "GeometricFunctionParameters";
    public const string c_RasterType_DefaultParameters = "DefaultParameters";
    public const string c_RasterType_CurrentParameters = "CurrentParameters";
    public const string c_RasterType_DefaultBandCount = "DefaultBandCount";
    /// <summary>
    /// Filter is a short generic key. c_RasterType_FilterType below holds Type and the speckle
    /// group's c_RasterType_SpeckleFilterType holds FilterType, so three filter-related fields map
    /// to three different strings.
    /// </summary>
    public const string c_RasterType_Filter = "Filter";
    public const string c_RasterType_BandProperties = "BandProperties";
    public const string c_RasterType_Active_ProductFilter = "ActiveProductFilter";
    /// <summary>
    /// ItemTemplateXMLs is a suffix of AllItemTemplateXMLs, so matching keys with EndsWith or
    /// Contains instead of equality would accept both; only exact comparison keeps them apart.
    /// </summary>
    public const string c_RasterType_AllItemTemplateXMLs = "AllItemTemplateXMLs";
    public const string c_RasterType_TemplatesGroupedByFilter = "TemplatesGroupedByFilter";
    /// <summary>
    /// This value is plural, ProductFilters, while c_RasterType_Traj_ProductFilter in the
    /// trajectory group is singular, ProductFilter. Under ordinal comparison they are different
    /// keys and cannot be swapped.
    /// </summary>
    public const string c_RasterType_ProductFilter = "ProductFilters";

    /// <summary>
    /// DEM is a prefix of DEMConnection, so a StartsWith test on DEM would also catch the
    /// connection key.
    /// </summary>
    public const string c_RasterType_DEM = "DEM";
    public const string c_RasterType_DEMConnection = "DEMConnection";
    public const string c_RasterType_ConstantZ = "ConstantZ";
    public const string c_RasterType_ZFactor = "ZFactor";
    public const string c_RasterType_ZOffset = "ZOffset";
    public const string c_RasterType_CorrectGeoid = "CorrectGeoid";
    public const string c_RasterType_UseAverageZFromDEM = "UseAverageZFromDEM";
    public const string c_RasterType_EstimateStatsHistogram = "EstimateStatsHistogram";
    public const string c_RasterType_StretchType = "StretchType";
    public const string c_RasterType_Min = "Min";
    public const string c_RasterType_Max = "Max";
    public const string c_RasterType_MinPercent = "MinPercent";
    public const string c_RasterType_MaxPercent = "MaxPercent";
    /// <summary>
    /// The field name says StdDev but the stored key is NumberOfStandardDeviation; any search in
    /// data or other code must use that spelling.
    /// </summary>
    public const string c_RasterType_StdDev = "NumberOfStandardDeviation";
    public const string c_RasterType_ComputeGamma = "ComputeGamma";
    public const string c_RasterType_UseGamma = "UseGamma";
    public const string c_RasterType_Gamma = "Gamma";
    public const string c_RasterType_BandNames = "BandNames";
    public const string c_RasterType_BandWavelengths = "BandWavelengths";
    public const string c_RasterType_BandIDs = "BandIDs";
    public const string c_RasterType_BandCombination = "BandCombination";
    public const string c_RasterType_BandComboMethod = "BandComboMethod";
    public const string c_RasterType_PansharpeningType = "PansharpeningType";
    /// <summary>
    /// The filter-type key is the bare word Type, and the pansharpening weights key two lines down
    /// is the bare word Weights. Keys this short collide with any other property of the same name
    /// held in the same collection.
    /// </summary>
    public const string c_RasterType_FilterType = "Type";
    public const string c_RasterType_PansharpeningWeights = "Weights";
    /// <summary>
    /// The field abbreviates the key as UseBand4AsIR, but the value spells out
    /// UseFourthBandOfMSAsIR, and only the value is matched.
    /// </summary>
    public const string c_RasterType_UseBand4AsIR = "UseFourthBandOfMSAsIR";
    public const string c_RasterType_CellWidth = "CellWidth";
    public const string c_RasterType_CacheMaxNumSurfaces = "CacheMaxNumSurfaces";
    public const string c_RasterType_CacheFolder = "CacheFolder";
    public const string c_RasterType_TinToRasterInterpolationType = "TinToRasterInterpolationType";
    public const string c_RasterType_FolderAsDataset = "FolderAsDataset";
    public const string c_RasterType_UseTinning = "UseTinning";
    public const string c_RasterType_UseConstraints = "UseConstraints";
    public const string c_RasterType_MaxHoleWidthFilled = "MaxHoleWidthFilled";
    public const string c_RasterType_CellAggregationType = "CellAggregationType";
    public const string c_RasterType_VoidFillMethod = "VoidFillMethod";
    public const string c_RasterType_SelectedReturnTypes = "SelectedReturnTypes";
    public const string c_RasterType_SelectedClassTypes = "SelectedClassTypes";
    public const string c_RasterType_DataType = "DataType";

    public const string c_RasterType_CameraFile = "CameraFile";
    public const string c_RasterType_PhotoFile = "PhotoFile";
    /// <summary>
    /// PixelSize, FocalLength and K0 to K2 in this group have the same text as the matching
    /// c_RasterType_UAVUAS_ fields further down, so either field reads or writes the same entry.
    /// </summary>
    public const string c_RasterType_PixelSize = "PixelSize";
    /// <summary>
    /// IMAGEFORMAT, ROWS and COLS are upper case. c_Orientation_ImageFormat holds ImageFormat, and
    /// c_RasterType_UAVUAS_Rows and _Columns hold Rows and Columns. An ordinal comparison treats
    /// these as different keys, while OrdinalIgnoreCase merges IMAGEFORMAT with ImageFormat and
    /// ROWS with Rows; COLS and Columns differ in spelling and stay apart.
    /// </summary>
    public const string c_RasterType_ImageFormat = "IMAGEFORMAT";
    public const string c_RasterType_Rows = "ROWS";
    public const string c_RasterType_Columns = "COLS";
    public const string c_RasterType_ImageFolder = "ImageFolder";
    public const string c_RasterType_CameraModel = "CameraModel";
    public const string c_RasterType_FocalLength = "FocalLength";
    public const string c_RasterType_FocalLengthUnit = "FocalLengthUnit";
    public const string c_RasterType_PPAX = "PPAX";
    public const string c_RasterType_PPAXUnit = "PPAXUnit";
    public const string c_RasterType_PPAY = "PPAY";
    public const string c_RasterType_PPAYUnit = "PPAYUnit";
    public const string c_RasterType_DistortionType = "DistortionType";
    public const string c_RasterType_DistortionMethod = "DistortionMethod";
    public const string c_RasterType_K0 = "K0";
    public const string c_RasterType_K1 = "K1";
    public const string c_RasterType_K2 = "K2";
    public const string c_RasterType_RadialDistances = "RadialDistances";
    public const string c_RasterType_RadialDistortions = "RadialDistortions";
    /// <summary>
    /// AngleReferenceSystem has the same text as c_VF_MagDir_AngleReferenceSystem in the
    /// multidimensional group, so the two fields name one key.
    /// </summary>
    public const string c_RasterType_AngleReferenceSystem = "AngleReferenceSystem";
    public const string c_RasterType_CopyOriginalDimensionValues = "CopyOriginalDimensionValues";

    /// <summary>
    /// These two values carry a dotted ScientificDatasetBuilder. prefix inside the key itself,
    /// unlike the bare keys around them. Lookups need the full dotted string.
    /// </summary>
    public const string c_RasterType_SD_Variables_PropName = "ScientificDatasetBuilder.Variables";
    public const string c_RasterType_SD_Variables_Desc = "ScientificDatasetBuilder.VariableDescriptions";
    public const string c_RasterType_All_Descriptions = "AllDescriptions";
    /// <summary>
    /// SelectedVariables here equals c_MultidimensionalRaster_SelectedVariables and
    /// c_RasterType_Traj_SelectedVariables, so three fields in three groups refer to one key text.
    /// In the same way, c_RasterType_All_Variables equals c_RasterType_Traj_AllVariables.
    /// </summary>
    public const string c_RasterType_Selected_Variables = "SelectedVariables";
    public const string c_RasterType_All_Variables = "AllVariables";
    public const string c_RasterType_All_VariableTypes = "AllVariableTypes";

    public const string c_RasterType_GribTab = "GRIBTab";

    /// <summary>
    /// GDAL_METADATA is upper case with an underscore, a different style from the neighbouring
    /// keys, and must be matched exactly as written.
    /// </summary>
    public const string c_RasterType_GdalMetadata = "GDAL_METADATA";
    public const string c_RasterType_InterpolationMethod = "InterpolationMethod";
    public const string c_RasterType_InterpolationCellSize = "InterpolationCellSize";

    public const string c_MultidimensionalRaster_SelectedVariables = "SelectedVariables";
    public const string c_MultidimensionalRaster_LayerType = "MultidimensionalLayerType";
    public const string c_MultidimensionalRaster_InputFile = "InputFile";
    /// <summary>
    /// The field names abbreviate as UorMag and VorDir, while the values spell out
    /// UOrMagnitudeVariable and VOrDirectionVariable with a capital O. A case-sensitive match needs
    /// that O.
    /// </summary>
    public const string c_MultidimensionalRaster_UorMagVariable  = "UOrMagnitudeVariable";
    public const string c_MultidimensionalRaster_VorDirVariable = "VOrDirectionVariable";
    public const string c_MissingMDInfo = "MissingMDInfo";
    public const string c_VF_MagDir_AngleReferenceSystem = "AngleReferenceSystem";

    public const string c_RasterType_IgnoreScaling= "IgnoreScaling"; //im_service option to turn off scaling of values while broadcasting the image

    // raster functions   
    public const string c_RasterType_FrameCameraTablePath = "FrameCameraTablePath";
    public const string c_RasterType_FrameCameraTableDataConnection = "FrameCameraTableDataConnection";

    // Speckle Filter
    public const string c_RasterType_SpeckleFilterType = "FilterType";
    /// <summary>
    /// This speckle key is FilterType. It is not interchangeable with c_RasterType_FilterType,
    /// whose value is Type, even though the field names look alike.
    /// </summary>
    public const string c_RasterType_FilterSize = "FilterSize";
    public const string c_RasterType_NoiseModel = "NoiseModel";
    public const string c_RasterType_NoiseVar = "NoiseVar";
    public const string c_RasterType_AddNoiseMean = "AdditiveNoiseMean";
    public const string c_RasterType_MulNoiseMean = "MultiplicativeNoiseMean";
    public const string c_RasterType_NLooks = "NLooks";
    public const string c_RasterType_DampFactor = "DampFactor";

    // Sentinel-1
    public const string c_RasterType_RadarCalibration = "RadarCalibration";
    public const string c_RasterType_RadarPolarization = "RadarPolarization";
    public const string c_RasterType_RadarBeams = "RadarBeams";

    // Lansat SR
    public const string c_RasterType_ApplyLandsatSRMask = "ApplyMask";
    /// <summary>
    /// The mask keys carry no group prefix in their values (ApplyMask, MaskMinValue, MaskMaxValue),
    /// so nothing in the text ties them to this group.
    /// </summary>
    public const string c_RasterType_LandsatSRMaskMinValue = "MaskMinValue";
    public const string c_RasterType_LandsatSRMaskMaxValue = "MaskMaxValue";

    // GenericRPC
    public const string c_RasterType_ImageDataPath = "ImageDataPath";
    public const string c_RasterType_ImageExtension = "ImageExtension";
    public const string c_RasterType_IsScanned = "IsScanned";
    public const string c_RasterType_IsDigital = "IsDigital";
    public const string c_RasterType_IsNadirOnly = "IsNadirOnly";
    public const string c_RasterType_AdditionalOptions = "AdditionalOptions";

    public const string c_RasterType_GenericRPC_BuildFootprints = "BuildFootprints";
    /// <summary>
    /// The field name says TransformCheck but the stored key is IsTransformPresent; lookups see
    /// only the value.
    /// </summary>
    public const string c_RasterType_GenericRPC_TransformCheck = "IsTransformPresent";

    // Terrain
    public const string c_RasterType_CurrentItemTemplate = "CurrentItemTemplate";

    // GribTab
    public const string c_RasterType_GribTabTemp = "GRIBTabTemp";

    // Brows Dialog Filters
    public const string c_BrowseDialogFilter_All = "esri_browseDialogFilters_all";
    /// <summary>
    /// Each filter identifier is one common prefix followed by an underscore-separated path-like
    /// name. Because these are plain strings, a mistyped value still compiles, and nothing here
    /// checks that an identifier exists.
    /// </summary>
    public const string c_BrowseDialogFilter_Rasters_ImageServices = "esri_browseDialogFilters_composite_rasters_imageServices";
    public const string c_BrowseDialogFilter_Mosaics_ImageServices = "esri_browseDialogFilters_mosaics_imageServices";
    public const string c_BrowseDialogFolderFilter = "esri_browseDialogFilters_folders";
    public const string c_BrowseDialogFilter_WebFolder = "esri_browseDialogFilters_webFolder";
    public const string c_BrowseDialogFilter_Workspaces = "esri_browseDialogFilters_workspaces_all";
    public const string c_BrowseDialogFilter_Rasters = "esri_browseDialogFilters_rasters";
    public const string c_BrowseDialogFilter_RasterProducts = "esri_browseDialogFilters_rasterProducts";
    public const string c_BrowseDialogFilter_MosaicDatasets = "esri_browseDialogFilters_geodatabaseItems_mosaicDataset";
    public const string c_BrowseDialogFilter_ImageServices = "esri_browseDialogFilters_services_image";
    public const string c_BrowseDialogFilter_Tables = "esri_browseDialogFilters_tables_all";
    public const string c_BrowseDialogFilter_Terrain = "esri_browseDialogFilters_geodatabaseItems_terrain";
    public const string c_BrowseDialogFilter_LASDataset = "esri_browseDialogFilters_las";
    public const string c_BrowseDialogFilter_LASFile = "esri_browseDialogFilters_las_file";
    public const string c_BrowseDialogFilter_WCS = "esri_browseDialogFilters_services_wcs";
    public const string c_BrowseDialogFilter_WMS = "esri_browseDialogFilters_services_wms";
    public const string c_BrowseDialogFilter_WMTS = "esri_browseDialogFilters_services_wmts";
    public const string c_BrowseDialogFilter_AllCatalogTables = "esri_browseDialogFilters_all_CatalogTables";
    public const string c_BrowseDialogFilter_FrameCamera = "esri_browseDialogFilters_FrameCamera";
    public const string c_BrowseDialogFilter_FrameCamera_Composite = "esri_browseDialogFilters_FrameCamera_composite";
    /// <summary>
    /// This holds the same text as c_BrowseDialogFilter_Workspaces above, so both fields select one
    /// filter. Editing only one of them would make the two diverge.
    /// </summary>
    public const string c_BrowseDialogFilter_AllWorkspaces = "esri_browseDialogFilters_workspaces_all";
    public const string c_BrowseDialogFilter_AllFeatureClassTypes = "esri_browseDialogFilters_featureClasses_all";
    public const string c_BrowseDialogFilter_OnlyGDBFeatureClassTypes = "esri_browseDialogFilters_geodatabaseItems_featureClasses";
    public const string c_BrowseDialogFilter_MapServices = "esri_browseDialogFilters_services_map";
    public const string c_BrowseDialogFilter_Folder_With_Cloud_Storage = "esri_browseDialogFilters_folders_withCloudStorage";
    public const string c_BrowseDialogFilter_NetCDF = "esri_browseDialogFilters_netcdf";
    public const string c_BrowseDialogFilter_Geodatabases = "esri_browseDialogFilters_geodatabases";
    public const string c_BrowseDialogFilter_Files = "esri_browseDialogFilters_browseFiles";
    public const string c_BrowseDialogFilter_JSON = "esri_browseDialogFilters_json_file";
    public const string c_BrowseDialogFilter_XML = "esri_browseDialogFilters_xmlFiles";
    public const string c_BrowseDialogFilter_ECD = "esri_browseDialogFilters_classifierDefinition";
    public const string c_BrowseDialogFilter_ECS = "esri_browseDialogFilters_ImageClassificationSchema";
    public const string c_BrowseDialogFilter_RasterFunctions = "esri_browseDialogFilters_RasterFunctions";
    public const string c_BrowseDialogFilter_RFT = "esri_browseDialogFilters_RFT";
    public const string c_BrowseDialogFilter_TXT = "esri_browseDialogFilters_textFiles";
    /// <summary>
    /// CSV and TXT_TXT extend the c_BrowseDialogFilter_TXT identifier with _csv and _txt suffixes,
    /// so a prefix test on the TXT value would match all three.
    /// </summary>
    public const string c_BrowseDialogFilter_CSV = "esri_browseDialogFilters_textFiles_csv";
    public const string c_BrowseDialogFilter_TXT_TXT = "esri_browseDialogFilters_textFiles_txt";
    public const string c_BrowseDialogFilter_UAV_CameraFiles = "esri_browseDialogFilters_uav_camera_files";
    /// <summary>
    /// This holds the same text as c_BrowseDialogFilter_TXT_TXT two lines up; the two fields are
    /// aliases of one identifier.
    /// </summary>
    public const string c_BrowseDialogFilter_TXT_Files = "esri_browseDialogFilters_textFiles_txt";
    public const string c_BrowseDialogFilter_PRJ = "esri_browseDialogFilters_prjFile";
    public const string c_BrowseDialogFilter_GRIB = "esri_browseDialogFilters_GRIB_files";
    public const string c_BrowseDialogFilter_ACS = "esri_browseDialogFilters_acsFiles";

    // ImageService Properties 
    public const string c_ImageServiceLayerRenderingRuleAppliedStateID = "esri_mapping_imageServiceLayerRenderingRuleAppliedState";

    // Rasterfunctions
    public const string c_RasterFunctionProjectContainer = "RasterFunctionTemplates";

    // RFT extension
    public const string c_RFTExtension = ".rft.xml";

    // Images
    public const string c_RasterFunctionIcon32 = "RasterFunctions32";
    /// <summary>
    /// Each icon key ends in 32 or 16 as part of its text, for example RasterFunctions32 and
    /// RasterFunctions16. Nothing here builds a name from a size number, so picking a size means
    /// picking the field with that suffix.
    /// </summary>
    public const string c_RasterFunctionIcon16 = "RasterFunctions16";
    public const string c_RasterFunctionTemplateIcon32 = "RasterProcessingTemplate32";
    public const string c_RasterFunctionTemplateIcon16 = "RasterProcessingTemplate16";

    // File Extensions
    public const string c_TextExt = ".txt";
    /// <summary>
    /// Extensions include the leading dot, the same form Path.GetExtension returns, so .tab
    /// compares directly with its result. c_RFTExtension above has two parts, and Path.GetExtension
    /// on such a name yields only .xml, so that one needs an EndsWith test instead.
    /// </summary>
    public const string c_GribTabExt = ".tab";

    // Project Item Properties
    public const string c_LasFile = "LasFile";    
    public const string c_LasFolder = "LasFolder";
    
    // Status Icons
    public const string c_ErrorIcon = "GenericError16";
    /// <summary>
    /// All three status icon keys end in 16; no other size is defined for them here.
    /// </summary>
    public const string c_WarningIcon = "GenericWarning16";
    public const string c_InfoIcon = "GenericInformation16";

    // Imagery Basemap Service URL
    public const string c_WorldElevation_Terrain_Service_URL = "http://elevation3d.arcgis.com/arcgis/rest/services/WorldElevation3D/Terrain3D/ImageServer";
    /// <summary>
    /// Both service endpoints are fixed absolute addresses compiled into the assembly. Pointing at
    /// a different server means editing these values and rebuilding.
    /// </summary>
    public const string c_WorldImagery_MapService_URL = "https://services.arcgisonline.com/ArcGIS/rest/services/World_Imagery/MapServer";


    #region Mosaic

    // MosaicDataSet Geoprocessing tools
    public const string c_ToolName_AddRasters = @"management.AddRastersToMosaicDataset";


    // TabItems 
    //genenral
    public const string c_MDFxTemplates_ImportTemplates = "ImportTemplates";
    /// <summary>
    /// The six template action names are all distinct strings, so they can serve together as case
    /// labels in one switch; a duplicated value among them would be a compile error there.
    /// </summary>
    public const string c_MDFxTemplates_MarkDefaultTemplate = "MarkDefaultTemplate";
    public const string c_MDFxTemplates_AddNewTemplate = "AddNewTemplate";
    public const string c_MDFxTemplates_DeleteTemplates = "DeleteTemplates";
    public const string c_MDFxTemplates_ReorderTemplates = "ReorderTemplates";
    public const string c_MDFxTemplates_UpdateTemplate = "UpdateTemplate";

    public const string c_FunctionTemplates = "FunctionTemplates";

    // Mosaic Properties
    public const string c_maxImageWidth = "MaxImageWidth";
    /// <summary>
    /// In this block the field names start with a lower-case c_ and the values drop it, e.g.
    /// c_maxImageWidth holds MaxImageWidth.
    /// </summary>
    public const string c_maxImageHeight = "MaxImageHeight";
    public const string c_maxRecordCount = "MaxRecordCount";
    public const string c_maxMosaicImageCount = "MaxMosaicImageCount";
    public const string c_maxDownloadImageCount = "MaxDownloadImageCount";
    public const string c_maxDownloadSizeLimit = "MaxDownloadSizeLimit";
    public const string c_allowedFields = "AllowedFields";
    public const string c_allowedCompressions = "AllowedCompressions";
    public const string c_allowedMosaicMethods = "AllowedMosaicMethods";
    public const string c_allowedItemMetadata = "AllowedItemMetadata";
    /// <summary>
    /// c_VerticalFields holds VerticalDimension, the same text as c_Mosaic_VerticalDimension in the
    /// multidimensional group. c_flowDirection below holds FlowDirection, the same text as
    /// c_Mosaic_FlowDirection. Each pair is one key under two names.
    /// </summary>
    public const string c_VerticalFields = "VerticalDimension";
    public const string c_flowDirection = "FlowDirection";
    /// <summary>
    /// The default prefix appears only in the field names. c_defaultSortField holds SortField and
    /// c_defaultBlendWidth holds BlendWidth, so the word Default is not part of these stored keys.
    /// The exceptions are c_defaultResamplingMethod, c_defaultCompressionQuality and
    /// c_defaultCompressionTolerance, which keep it.
    /// </summary>
    public const string c_defaultSortField = "SortField";
    public const string c_defaultSortValue = "SortValue";
    public const string c_defaultBlendWidth = "BlendWidth";
    public const string c_defaultBlendWidthUnits = "BlendWidthUnits";
    public const string c_defaultMosaicOperator = "MosaicOperator";
    public const string c_defaultResamplingMethod = "DefaultResamplingMethod";
    public const string c_defaultCompressionQuality = "DefaultCompressionQuality";
    public const string c_defaultCompressionTolerance = "DefaultCompressionTolerance";
    public const string c_viewpointSpacingX = "ViewpointSpacingX";
    public const string c_viewpointSpacingY = "ViewpointSpacingY";
    public const string c_cellSizeTolerance = "CellSizeTolerance";
    public const string c_minimumPixelContribution = "MinimumPixelContribution";
    public const string c_sortAscending = "SortAscending";
    public const string c_clipToFootprint = "ClipToFootprint";
    public const string c_clipOverviewsToFootprint = "ClipOverviewsToFootprint";
    public const string c_FootprintMayContainNoData = "FootprintMayContainNoData";
    public const string c_clipToBoundary = "ClipToBoundary";
    public const string c_applyColorCorrection = "ApplyColorCorrection";

    // Time properties
    public const string c_useTime = "UseTime";
    public const string c_timeValueFormat = "TimeValueFormat";
    public const string c_endTimeFieldName = "EndTimeFieldName";
    public const string c_startTimeFieldName = "StartTimeFieldName";
    /// <summary>
    /// This is one comma-separated list of 13 format patterns. Several contain spaces and colons
    /// but none contains a comma, so splitting on comma alone yields all 13 intact, while splitting
    /// on whitespace would cut entries such as YYYY/MM/DD hh:mm:ss in two. Patterns run from YYYY
    /// alone to fractional seconds in three separator styles: none, slash and hyphen. In the time
    /// patterns MM follows YYYY and mm follows hh, so case tells the two apart.
    /// </summary>
    public const string c_timeFormats = "YYYY,YYYYMM,YYYY/MM,YYYY-MM,YYYYMMDD,YYYY/MM/DD,YYYY-MM-DD,YYYYMMDDhhmmss,YYYY/MM/DD hh:mm:ss,YYYY-MM-DD hh:mm:ss,YYYYMMDDhhmmss.s,YYYY/MM/DD hh:mm:ss.s,YYYY-MM-DD hh:mm:ss.s";
    public const string c_timeInterval = "TimeInterval";
    /// <summary>
    /// These two fields are easy to swap. c_timeIntervalUnitsName is the key TimeIntervalUnits,
    /// while c_timeIntervalUnits on the next line is the list of unit names itself.
    /// </summary>
    public const string c_timeIntervalUnitsName = "TimeIntervalUnits";
    /// <summary>
    /// The list holds ten unit names, comma-separated with no spaces, in ascending order of size.
    /// Splitting on comma gives index 0 as Milliseconds and index 9 as Centuries.
    /// </summary>
    public const string c_timeIntervalUnits = "Milliseconds,Seconds,Minutes,Hours,Days,Weeks,Months,Years,Decades,Centuries";
    /// <summary>
    /// The Available keys are not simple variants of the Allowed keys above. AllowedCompressions
    /// pairs against AvailableCompressionMethods and AllowedItemMetadata against
    /// AvailableItemMetadataLevels, so swapping the prefix does not convert one key into the other.
    /// </summary>
    public const string c_availableMosaicMethods = "AvailableMosaicMethods";
    public const string c_availableCompressionMethods = "AvailableCompressionMethods";
    public const string c_availableItemMetadataLevels = "AvailableItemMetadataLevels";
    public const string c_availableFields = "AvailableFields";
    public const string c_sortableFields = "SortableFields";

    // Groups
    public const string c_Mosaic_Image_Properties = "MosaicProperties";
    /// <summary>
    /// The image-properties group is stored as MosaicProperties; the word Image is in the field
    /// name only.
    /// </summary>
    public const string c_Mosaic_Catalog_Properties = "CatalogProperties";
    public const string c_Mosaic_Time_Properties = "TimeProperties";
    public const string c_Mosaic_Download_Properties = "DownloadProperties";

    // Multidimensional
    public const string c_Mosaic_VerticalDimension = "VerticalDimension";
    public const string c_Mosaic_AvailableVerticalDimensions = "AvailableVerticalDimensions";
    public const string c_Mosaic_useRange = "UseRange";
    public const string c_Mosaic_VerticalDimensionInterval = "VerticalDimensionInterval";
    public const string c_Mosaic_IsMultidimensional = "IsMultidimensional";

    // Flow
    public const string c_Mosaic_FlowDirection = "FlowDirection";
    /// <summary>
    /// AvailableFlowDirections contains FlowDirection, and the field just above holds FlowDirection
    /// as its full value, so Contains tests on FlowDirection would accept both.
    /// </summary>
    public const string c_Mosaic_AvailableFlowDirections = "AvailableFlowDirections";

    // Transformations
    public const string c_Mosaic_H_Geotransformations = "MosaicHorizontalGeoTransformations";
    /// <summary>
    /// The mosaic transformation keys differ from the plain ones below only by a leading Mosaic.
    /// MosaicHorizontalGeoTransformations ends with HorizontalGeoTransformations, so EndsWith
    /// matching would treat them as the same key.
    /// </summary>
    public const string c_Mosaic_V_Transformations = "MosaicVerticalTransformations";
    public const string c_H_Geotransformations = "HorizontalGeoTransformations";
    public const string c_V_Transformations = "VerticalTransformations";

    // Raster Metadata Tabs
    public const string c_DataSourceInfo = "DataSourceInfo";
    public const string c_RasterInfo = "RasterInfo";
    public const string c_RasterMetadata = "RasterMetadata";
    public const string c_BandMetadata = "BandMetadata";
    public const string c_ProcessingHistory = "ProcessingHistory";
    public const string c_RasterTileInfo = "RasterTileInfo";
    public const string c_CacheLevelsInfo = "CacheLevelsInfo";
    public const string c_ExtentInfo = "ExtentInfo";
    /// <summary>
    /// Name is also the value of c_RFT_Name in the RFT node group, so the two fields share one
    /// string.
    /// </summary>
    public const string c_Name = "Name";
    /// <summary>
    /// Unknown here has no angle brackets, while c_GCP_ReservedAccuracyValue_Auto is
    /// &lt;Unknown&gt; with brackets. They are different strings and do not compare equal.
    /// </summary>
    public const string c_Unknown = "Unknown";
    public const string c_GenericSpatialRefInfo = "GenericSpatialReferenceInfo";
    public const string c_ProjectedSpatialRefInfo = "ProjectedSpatialReferenceInfo";
    public const string c_GeographicSpatialRefInfo = "GeographicSpatialReferenceInfo";
    public const string c_VerticalSpatialRefInfo = "VerticalSpatialReferenceInfo";
    /// <summary>
    /// c_RasterStatistics holds StatisticsInfo, which starts with Statistics, the value of
    /// c_Statistics below. Only exact comparison tells them apart.
    /// </summary>
    public const string c_RasterStatistics = "StatisticsInfo";
    /// <summary>
    /// The spatial reference keys come in vertical and horizontal forms.
    /// VerticalSpatialReferenceFactoryCode contains SpatialReferenceFactoryCode, and
    /// VerticalSpatialReferenceWkt contains SpatialReferenceWkt. A Contains or EndsWith test on a
    /// horizontal key would also accept its vertical partner.
    /// </summary>
    public const string c_SR_VerticalFactoryCode = "VerticalSpatialReferenceFactoryCode";
    public const string c_SR_FactoryCode = "SpatialReferenceFactoryCode";
    public const string c_SR_VerticalWKT = "VerticalSpatialReferenceWkt";
    public const string c_SR_WKT = "SpatialReferenceWkt";
    public const string c_Statistics = "Statistics";
    public const string c_SpatialReference = "SpatialReference";

    public const string c_STACItemMetadata = "STACItemMetadata";
    public const string c_STACItemAssets = "STACItemAssets";

    #endregion Mosaics


    // TypeID values 
    public const string c_TypeID_GenericRasterBand = "raster_band_file";
    /// <summary>
    /// Fields named SDE hold values ending in egdb, and FGDB fields hold values ending in fgdb, so
    /// field names and values use different words for the same distinction. For example,
    /// c_TypeID_SDERasterBand is raster_band_egdb.
    /// </summary>
    public const string c_TypeID_FGDBRasterBand = "raster_band_fgdb";
    public const string c_TypeID_SDERasterBand = "raster_band_egdb";
    public const string c_TypeID_GenericRasterDataset = "raster_file_general";
    public const string c_TypeID_FGDBRasterDataset = "raster_dataset_fgdb";
    public const string c_TypeID_SDERasterDataset = "raster_dataset_egdb";
    public const string c_TypeID_RasterProduct = "raster_product";
    public const string c_TypeID_FunctionRaster = "raster_afr";
    public const string c_TypeID_netCDF = "file_netcdf";
    public const string c_TypeID_GenericMosaicDataset = "mosaic_dataset_general";
    public const string c_TypeID_FGDBMosaicDataset = "mosaic_dataset_fgdb";
    public const string c_TypeID_SDEMosaicDataset = "mosaic_dataset_egdb";
    public const string c_TypeID_ImageService = "service_image";
    /// <summary>
    /// Sub-layer IDs are separate strings from their parents (service_image against
    /// service_sublayer_image), so a check for a parent type ID does not cover its sub-layers.
    /// </summary>
    public const string c_TypeID_ImageService_SubLayer = "service_sublayer_image";
    public const string c_TypeID_PortalImageService = "portal_url_imageservice";
    /// <summary>
    /// Each _hosted ID extends its non-hosted counterpart. A StartsWith test on
    /// portal_url_imageservice would match both it and portal_url_imageservice_hosted, but not the
    /// tilesonly IDs, which start differently.
    /// </summary>
    public const string c_TypeID_PortalImageService_Hosted = "portal_url_imageservice_hosted";
    public const string c_TypeID_PortalTilesOnlyImageService = "portal_url_tilesonlyimageservice";
    public const string c_TypeID_PortalTilesOnlyImageService_Hosted = "portal_url_tilesonlyimageservice_hosted";
    public const string c_TypeID_PortalImageService_SubLayer = "portal_sublayer_image";
    /// <summary>
    /// Unlike the other type IDs, these two end in mixed-case words (IntegratedMesh, PointCloud).
    /// Lower-casing an ID before comparing would stop it matching them.
    /// </summary>
    public const string c_TypeID_PortalSceneService_IntegratedMesh = "portal_url_sceneservice_IntegratedMesh";
    public const string c_TypeID_PortalSceneService_PointCloud = "portal_url_sceneservice_PointCloud";
    public const string c_TypeID_PortalRFT = "portal_rft";
    public const string c_TypeID_FileRFT = "file_rft";
    /// <summary>
    /// rfx_definition_otb extends rfx_definition, and rfx_system_subcat is separate from
    /// rfx_system_cat. A prefix test on rfx_definition accepts both definition IDs, but one on
    /// rfx_system_cat does not accept rfx_system_subcat.
    /// </summary>
    public const string c_TypeID_RFxSystemCat = "rfx_system_cat";
    public const string c_TypeID_RFxSystemSubCat = "rfx_system_subcat";
    public const string c_TypeID_RFxDef = "rfx_definition";
    public const string c_TypeID_OTB_RFx = "rfx_definition_otb";
    public const string c_TypeID_GenericLASD = "file_lasd";
    /// <summary>
    /// The value is file_spk although the field name says SLPK; only the value is compared.
    /// </summary>
    public const string c_TypeID_GenericSLPK = "file_spk";

    // RFT file node element strings
    public const string c_RFT_Name = "Name";
    /// <summary>
    /// ThumbnailEx starts with Thumbnail. As XML element names these are case-sensitive and must be
    /// matched whole, or one element may be taken for the other.
    /// </summary>
    public const string c_RFT_Description = "Description";
    public const string c_RFT_Thumbnail = "Thumbnail";
    public const string c_RFT_ThumbnailEx = "ThumbnailEx";

    // BrowsePlaces
    public const string c_BrowsePlaces_RasterFunctions = "esri_browsePlaces_RasterFunctions";

    // Panes
    public const string c_ExportRasterDataPane = "esri_datasourcesraster_exportRasterData";

    // General
    public const string c_IC_Segmentation = "esri_imageClassification_Segmentation";
    //LabelObject
    public const string c_IC_TSM = "esri_imageClassification_TrainingSamplesManager";
    public const string c_IC_LabelObjectsForDL = "esri_imageClassification_LabelObjectsForDL";
    public const string c_IC_ReviewForDL = "esri_imageClassification_ReviewForDL";
    //Training
    public const string c_IC_Train = "esri_imageClassification_Train";
    //Classifying
    public const string c_IC_Classify = "esri_imageClassification_Classify";
    public const string c_IC_TrainAndClassify = "esri_imageClassification_TrainAndlassify";
    //Postprocessing
    public const string c_IC_Merge = "esri_imageClassification_Merge";
    public const string c_IC_SupervisedMerge = "esri_imageClassification_SupervisedMergeClasses";
    public const string c_IC_UnsupervisedReclass = "esri_imageClassification_UnsupervisedReclass";
    //Accuracy Assesement
    public const string c_IC_AccuracyAssessement = "esri_imageClassification_AccuracyAssessement";
    //Reclassifier
    public const string c_IC_Reclassifier = "esri_imageClassification_Reclassifier";

    public const string c_IC_WizardConfiguration = "esri_imageClassification_WizardConfiguration";

    /// <summary>
    /// Dock pane IDs use a datasourcesraster segment, while the classification step IDs above use
    /// imageClassification. The two groups never share a value.
    /// </summary>
    public const string c_IC_ToolsDockPane = "esri_datasourcesraster_imageClassificationTools";
    public const string c_IC_ReviewDockPane = "esri_datasourcesraster_imageClassificationReview";
    public const string c_IC_WizardDockPane = "esri_datasourcesraster_imageClassificationWizard";

    // Deep Learning
    public const string c_DL_TrainModelWizardConfig = "esri_deepLearning_TrainModelWizardConfiguration";
    public const string c_DL_TrainModelWizardSelTool = "esri_deepLearning_TrainModelWizardSelectedTool";
    public const string c_DL_TrainModelWizardResult = "esri_deepLearning_TrainModelWizardResult";
    public const string c_DL_ExtractFeaturesGPT = "esri_deepLearning_ExtractFeaturesGPT";
    public const string c_DL_ModelInfoReviewer = "esri_deepLearning_ModelInfoReviewer";

    /// <summary>
    /// This pane ID follows the same form as the classification dock panes: the common prefix, then
    /// datasourcesraster_, then the pane name.
    /// </summary>
    public const string c_DL_TrainModelWizardDockPane = "esri_datasourcesraster_deepLearningTrainModelWizard";

    // Change Detection
    public const string c_CD_WizardDockPane = "esri_datasourcesraster_changeDetectionWizard";
    /// <summary>
    /// WizardConfiguration here is abbreviated to WizardConfig in the value, unlike
    /// c_IC_WizardConfiguration, whose value spells it out.
    /// </summary>
    public const string c_CD_WizardConfiguration = "esri_changeDetection_WizardConfig";
    public const string c_CD_Categorical_ClassConfiguration = "esri_changeDetection_CategoricalClassConfig";
    public const string c_CD_PostProcessing = "esri_changeDetection_PostProcessing";
    // Classify Change
    public const string c_CD_BandDifference = "esri_changeDetection_BandDifference";
    public const string c_CD_ClassifyDifference = "esri_changeDetection_ClassifyDifference";
    // Time series
    public const string c_CD_AnalyzeTimeSeries = "esri_changeDetection_AnalyzeTimeSeries";
    public const string c_CD_DetectTimeSeriesChange = "esri_changeDetection_DetectTimeSeriesChange";
    // Two-image change
    public const string c_CD_SpectralDifference = "esri_changeDetection_SpectralDifference";
    public const string c_CD_TwoColorViewDifference = "esri_changeDetection_TwoColorViewDifference";
    // Output
    public const string c_CD_OutputGeneration = "esri_changeDetection_OutputGeneration";

    // GalleryItems
    public const string c_RI_NDVI = "esri_rasterIndex_NDVI";
    /// <summary>
    /// Each gallery ID is the common rasterIndex prefix plus the same token that follows c_RI_ in
    /// the field name, so c_RI_NDVI ends in NDVI.
    /// </summary>
    public const string c_RI_SAVI = "esri_rasterIndex_SAVI";
    public const string c_RI_TSAVI = "esri_rasterIndex_TSAVI";
    public const string c_RI_MSAVI = "esri_rasterIndex_MSAVI";
    public const string c_RI_PVI = "esri_rasterIndex_PVI";
    public const string c_RI_GVI = "esri_rasterIndex_GVI";
    public const string c_RI_GEMI = "esri_rasterIndex_GEMI";
    public const string c_RI_VARI = "esri_rasterIndex_VARI";
    public const string c_RI_GNDVI = "esri_rasterIndex_GNDVI";
    public const string c_RI_SR = "esri_rasterIndex_SR";
    /// <summary>
    /// NDVI is a prefix of NDVIre, and SR a prefix of SRre, so only exact comparison keeps the
    /// plain and re forms apart.
    /// </summary>
    public const string c_RI_NDVIre = "esri_rasterIndex_NDVIre";
    public const string c_RI_SRre = "esri_rasterIndex_SRre";
    public const string c_RI_MTVI2 = "esri_rasterIndex_MTVI2";
    public const string c_RI_RTVICore = "esri_rasterIndex_RTVICore";
    public const string c_RI_CIre = "esri_rasterIndex_CIre";
    public const string c_RI_CIg = "esri_rasterIndex_CIg";
    public const string c_RI_NDSI = "esri_rasterIndex_NDSI";
    public const string c_RI_NDWI = "esri_rasterIndex_NDWI";
    public const string c_RI_NDMI = "esri_rasterIndex_NDMI";
    public const string c_RI_Sultan = "esri_rasterIndex_Sultan";
    public const string c_RI_IronOxide = "esri_rasterIndex_IronOxide";
    public const string c_RI_FerrousMinerals = "esri_rasterIndex_FerrousMinerals";
    public const string c_RI_ClayMinerals = "esri_rasterIndex_ClayMinerals";
    public const string c_RI_NDBI = "esri_rasterIndex_NDBI";
    public const string c_RI_NBR = "esri_rasterIndex_NBR";
    public const string c_RI_BAI = "esri_rasterIndex_BAI";

    // Sensor band names
    public const string c_band_Red = "Red";
    public const string c_band_Green = "Green";
    public const string c_band_Blue = "Blue";
    /// <summary>
    /// RedEdge has the same text as c_RasterType_RedEdge in the hyperspectral group, so a string
    /// equal to RedEdge matches both fields.
    /// </summary>
    public const string c_band_RedEdge = "RedEdge";
    public const string c_band_NearInfrared = "NearInfrared";
    /// <summary>
    /// The _1 and _2 suffixes are part of the stored names (NearInfrared_1, ShortWaveInfrared_2)
    /// while the field names drop the underscore. NearInfrared and NearInfrared_1 are distinct
    /// strings.
    /// </summary>
    public const string c_band_NearInfrared1 = "NearInfrared_1";
    public const string c_band_ShortWaveInfrared = "ShortWaveInfrared";
    public const string c_band_ShortWaveInfrared1 = "ShortWaveInfrared_1";
    public const string c_band_ShortWaveInfrared2 = "ShortWaveInfrared_2";

    // RequiredBandProperties
    public const string c_ProductDef_Keywords = "ProductDefinitionKeywords";
    public const string c_ProductDef_FriendlyNames = "ProductDefinitionFriendlyNames";
    public const string c_BandDefinition_FriendlyName = "BandDefinitionFriendlyName";
    public const string c_BandDefinitions = "BandDefinitions";

    // internal expression strings
    public const string c_GeoDataXform = "GeoDataXform";
    /// <summary>
    /// These numeric coefficients sit in this block although they are doubles rather than strings.
    /// 0.3 and 0.33 have no exact binary form, so comparing a computed double to them with == can
    /// fail; 0.5 and 1.5 are exact.
    /// </summary>
    public const double c_PVI_SlopeSoil = 0.3;
    public const double c_PVI_GradientSoil = 0.5;
    public const double c_SAVI_SoilBrtCorrection = 0.5;
    public const double c_TSAVI_SoilSlope = 0.33;
    public const double c_TSAVI_SoilIntercept = 0.5;
    public const double c_TSAVI_Adjustment = 1.5;

    // raster functions
    public const string c_Fx_BandArithmetic =
        @"{D2455FD9-9A43-4630-B928-5CC89E52BF4C}-&-{6F19D624-24FE-4EAC-BF1F-A117928DE308}";
    /// <summary>
    /// Each of these function references is two brace-wrapped GUID strings joined by the literal
    /// -&amp;-. Splitting such a value on -&amp;- gives two parts, the first and second braced IDs.
    /// </summary>
    public const string c_Fx_Clip =
        @"{DFF0D3B8-FD42-4250-BE65-842828DC8E99}-&-{F72BE5E4-FA3F-4626-95CF-4A78102F5F6E}";
    /// <summary>
    /// This value has a different shape: one braced GUID, then a vertical bar and Operation:2, with
    /// no -&amp;- separator. Splitting on -&amp;- returns it whole as a single element, and
    /// splitting on the bar gives two parts.
    /// </summary>
    public const string c_Fx_Minus =
        "{3ECB15F2-6443-443E-9228-659328507FEE}|Operation:2";
    /// <summary>
    /// The verbatim @ prefix on these strings changes nothing, as they contain no backslashes or
    /// quotes to escape.
    /// </summary>
    public const string c_Fx_CompositeBands =
        @"{B314F443-3D35-4e34-A389-C0822A187395}-&-{93FEFAAF-60F4-4AFD-9834-8ED682C67B6B}";
    /// <summary>
    /// GUID hex letters appear in mixed case across these values, e.g. 4ba3 here against 4AFD
    /// elsewhere. Guid.Parse accepts either, but an ordinal comparison of the whole string does
    /// not.
    /// </summary>
    public const string c_Fx_MosaicRasters =
        @"{33C422D8-B2E5-4ba3-BDD3-2D6000E49723}-&-{94F10296-5868-4b2d-9596-E17BDD077E25}";
    public const string c_Fx_SARIndices = @"{8F0B9452-FCCB-4CF3-8CC2-82A3CA096D8B}-&-{68E8A9A7-D9D4-4A45-8249-1C668DA1C8C4}";

    // custom property strings for source metadata
    public const string c_RasterType_RasterDataset = "Raster Dataset";
    /// <summary>
    /// Unlike the key constants, these values are display-style names with spaces, slashes and
    /// hyphens, such as UAV/UAS and Scanned Aerial Imagery. They match only with the exact spacing
    /// and punctuation.
    /// </summary>
    public const string c_RasterType_UAVUAS = "UAV/UAS";
    public const string c_RasterType_FrameCamera = "Frame Camera";
    public const string c_RasterType_MAT = "Match-AT";
    public const string c_RasterType_ISAT = "ISAT";
    public const string c_RasterType_Applanix = "Applanix";
    public const string c_RasterType_SAI = "Scanned Aerial Imagery";
    public const string c_RasterType_MOD = "MOD";
    public const string c_RasterType_PAR = "PAR";
    public const string c_RasterType_SOCETSET = "SOCET SET";
    public const string c_RasterType_LeicaHxMap = "Leica HxMap";
    public const string c_RasterType_ADS = "ADS";
    public const string c_RasterType_DEIMOS2 = "DEIMOS-2";
    public const string c_RasterType_DMCII = "DMCii";
    public const string c_RasterType_DubaiSAT2 = "DubaiSAT-2";
    public const string c_RasterType_FORMOSAT2 = "FORMOSAT-2";
    public const string c_RasterType_GE1 = "GeoEye-1";
    public const string c_RasterType_GF1PMS = "GF-1 PMS";
    public const string c_RasterType_GF1WFV = "GF-1 WFV";
    public const string c_RasterType_GF2PMS = "GF-2 PMS";
    public const string c_RasterType_GF4PMI = "GF-4 PMI";
    public const string c_RasterType_HJ = "HJ 1A/1B CCD";
    public const string c_RasterType_IKONOS = "IKONOS";
    public const string c_RasterType_Jilin1 = "Jilin-1";
    public const string c_RasterType_KOMPSAT2 = "KOMPSAT-2";
    public const string c_RasterType_KOMPSAT3 = "KOMPSAT-3";
    public const string c_RasterType_NCDRD = "NCDRD";
    public const string c_RasterType_NITF = "NITF";
    public const string c_RasterType_Pleiades1 = "Pleiades-1";
    public const string c_RasterType_QuickBird = "QuickBird";
    public const string c_RasterType_RapidEye = "RapidEye";
    public const string c_RasterType_Sentinel2 = "Sentinel-2";
    public const string c_RasterType_Sentinel3SRAL = "Sentinel-3 SRAL";
    public const string c_RasterType_Sentinel6 = "Sentinel-6";
    public const string c_RasterType_ICESat1 = "ICESat-1";
    public const string c_RasterType_ICESat2 = "ICESat-2";
    public const string c_RasterType_Cryosat2 = "Cryosat-2";
    public const string c_RasterType_GEDI = "GEDI";
    public const string c_RasterType_Jason2 = "Jason-2";
    public const string c_RasterType_Jason3 = "Jason-3";
    public const string c_RasterType_SWOT = "SWOT";
    public const string c_RasterType_SkySat = "SkySat";
    public const string c_RasterType_SPOT5 = "SPOT 5";
    public const string c_RasterType_SPOT6 = "SPOT 6";
    public const string c_RasterType_SPOT7 = "SPOT 7";
    public const string c_RasterType_TH1 = "TH-01";
    public const string c_RasterType_WV1 = "WorldView-1";
    public const string c_RasterType_WV2 = "WorldView-2";
    public const string c_RasterType_WV3 = "WorldView-3";
    public const string c_RasterType_WV4 = "WorldView-4";
    public const string c_RasterType_ZY1H = "ZY1-02C HRC";
    public const string c_RasterType_ZY1P = "ZY1-02C PMS";
    public const string c_RasterType_ZY3C = "ZY3-CRESDA";
    public const string c_RasterType_ZY3S = "ZY3-SASMAC";
    public const string c_RasterType_LAS = "LAS";
    public const string c_RasterType_VexcelOsprey = "Vexcel UltraCam";

    /// <summary>
    /// IsTrajectory and IsHyperSpectral are single CamelCase words with an Is prefix, unlike the
    /// spaced names just above them.
    /// </summary>
    public const string c_RasterType_IsTrajectory = "IsTrajectory";
    public const string c_RasterType_IsHyperSpectral = "IsHyperSpectral";

    // nonterrestrial
    public const string c_RasterType_PNEO = "Pleiades Neo";
    public const string c_RasterType_BlackSky = "BlackSky";
    public const string c_RasterType_SuperView = "SuperView-1";
    public const string c_RasterType_THEOS2 = "THEOS-2";
    public const string c_RasterType_Vision_1 = "Vision-1";
    public const string c_RasterType_WorldView_Legion = "WorldView Legion";

    // hyperspectral
    public const string c_RasterType_RedEdge = "RedEdge";
    /// <summary>
    /// RedEdge here equals c_band_RedEdge in the sensor band names, so the same text appears under
    /// a raster type field and a band field.
    /// </summary>
    public const string c_RasterType_Sequoia = "Sequoia";
    public const string c_RasterType_Altum = "Altum";

    // UAV/UAS
    public const string c_RasterType_UAVUAS_CameraMake = "Make";
    /// <summary>
    /// The camera keys in this group are short generic words (Make, Model, ID, X0, Y0). Any other
    /// property with the same name in the same collection would collide with them.
    /// </summary>
    public const string c_RasterType_UAVUAS_CameraModel = "Model";
    public const string c_RasterType_UAVUAS_CameraID = "ID";
    public const string c_RasterType_UAVUAS_FocalLength = "FocalLength";
    public const string c_RasterType_UAVUAS_Pixelsize = "PixelSize";
    public const string c_RasterType_UAVUAS_RollingShutter = "RollingShutter";
    public const string c_RasterType_UAVUAS_X0 = "X0";
    public const string c_RasterType_UAVUAS_Y0 = "Y0";
    /// <summary>
    /// K0, K1 and K2 repeat the values of c_RasterType_K0 to K2, while K3 and P1 to P3 appear only
    /// in this group.
    /// </summary>
    public const string c_RasterType_UAVUAS_K0 = "K0";
    public const string c_RasterType_UAVUAS_K1 = "K1";
    public const string c_RasterType_UAVUAS_K2 = "K2";
    public const string c_RasterType_UAVUAS_K3 = "K3";
    public const string c_RasterType_UAVUAS_P1 = "P1";
    public const string c_RasterType_UAVUAS_P2 = "P2";
    public const string c_RasterType_UAVUAS_P3 = "P3";
    /// <summary>
    /// Columns and Rows are spelled out in mixed case, whereas c_RasterType_Columns and
    /// c_RasterType_Rows hold COLS and ROWS, so the two pairs are different keys.
    /// </summary>
    public const string c_RasterType_UAVUAS_Columns = "Columns";
    public const string c_RasterType_UAVUAS_Rows = "Rows";
    public const string c_RasterType_UAVUAS_AllCameraMakes = "AllCameraMakes";
    public const string c_RasterType_UAVUAS_AllCameraModels = "AllCameraModels";
    public const string c_RasterType_UAVUAS_CameraFilePath = "CameraFilePath";
    public const string c_RasterType_UAVUAS_OrientationFile = "OrientationFile";
    public const string c_RasterType_UAVUAS_EstimatedFlightHeight = "EstimatedFlightHeight";
    public const string c_RasterType_UAVUAS_RadiometricQuantityType = "RadiometricQuantityType";
    public const string c_RasterType_UAVUAS_PanelReflectanceFactors = "PanelReflectanceFactors";
    /// <summary>
    /// Each Force flag key is followed by a matching value key: ForceGPSLongitudeRef with
    /// GPSLonRef, ForceGPSLatitudeRef with GPSLatRef, ForceGPSAltitudeRef with GPSAltRef. The value
    /// keys shorten Longitude, Latitude and Altitude to Lon, Lat and Alt.
    /// </summary>
    public const string c_RasterType_UAVUAS_ForceGPSLongitudeRef = "ForceGPSLongitudeRef";
    public const string c_RasterType_UAVUAS_GPSLonRef = "GPSLonRef";
    public const string c_RasterType_UAVUAS_ForceGPSLatitudeRef = "ForceGPSLatitudeRef";
    public const string c_RasterType_UAVUAS_GPSLatRef = "GPSLatRef";
    public const string c_RasterType_UAVUAS_ForceGPSAltitudeRef = "ForceGPSAltitudeRef";
    public const string c_RasterType_UAVUAS_GPSAltRef = "GPSAltRef";
    public const string c_RasterType_UAVUAS_CameraProperties = "CameraProperties";
    public const string c_RasterType_UAVUAS_OrientationParameters = "OrientationParameters";

    // Trajectory

    public const string c_RasterType_Traj_ProductFilter = "ProductFilter";
    public const string c_RasterType_Traj_SelectedVariables = "SelectedVariables";
    public const string c_RasterType_Traj_AllVariables = "AllVariables";
    /// <summary>
    /// The stored key is FrequencyAndBand; the field name shortens it to FreqAndband with a
    /// lower-case b.
    /// </summary>
    public const string c_RasterType_Traj_FreqAndband = "FrequencyAndBand";
    public const string c_RasterType_Traj_RasterizationVariable = "RasterizationVariable";
    public const string c_RasterType_Traj_PredefinedSelectedVariables = "PredefinedSelectedVariables";
    public const string c_RasterType_Traj_ActiveTrajectoryDimension = "ActiveTrajectoryDimension";
    public const string c_RasterType_Traj_TrajectoryDimensions = "TrajectoryDimensions";

    #region photo orientation

    // camera file has header row
    public const string c_Orientation_HasHeaders = "HasHeaders";

    // photo orientation load flag
    public const string c_Orientation_IsLoadStdInfo = "LoadStdInfo";

    /// <summary>
    /// c_Orientation_IsLoadStdInfo just above and c_Orientation_LoadStdInfo further down both hold
    /// LoadStdInfo, so they name one key.
    /// </summary>
    public const string c_Orientation_Delimiter = "Delimiter";
    public const string c_Orientation_ConsecutiveDelimiters = "ConsecutiveDelimiters";

    // load photo orientation option
    public const string c_Orientation_LoadOrientationInfo = "LoadOrientationInfo";

    // load photo standard deviation option
    public const string c_Orientation_LoadStdInfo = "LoadStdInfo";

    // load image files in sub folder option
    public const string c_Orientation_IncludeImgSubFolder = "IncludeImgSubFolder";

    // user defined field match index
    public const string c_Orientation_OmegaIndex = "OmegaIndex";
    /// <summary>
    /// Std-prefixed index keys end with the text of their plain partner; StdOmegaIndex ends with
    /// OmegaIndex, for example. EndsWith matching would mix each pair, so only equality keeps them
    /// apart.
    /// </summary>
    public const string c_Orientation_PhiIndex = "PhiIndex";
    public const string c_Orientation_KappaIndex = "KappaIndex";
    public const string c_Orientation_StdOmegaIndex = "StdOmegaIndex";
    public const string c_Orientation_StdPhiIndex = "StdPhiIndex";
    public const string c_Orientation_StdKappaIndex = "StdKappaIndex";
    public const string c_Orientation_ImageIDIndex = "ImageIDIndex";
    public const string c_Orientation_LatitudeIndex = "LatitudeIndex";
    public const string c_Orientation_LongitudeIndex = "LongitudeIndex";
    public const string c_Orientation_AltitudeIndex = "AltitudeIndex";
    public const string c_Orientation_ImagesFolder = "ImagesFolder";
    public const string c_Orientation_ImageFormat = "ImageFormat";
    public const string c_Orientation_CameraIDIndex = "CameraIDIndex";
    public const string c_Orientation_NameIndex = "NameIndex";
    public const string c_Orientation_XIndex = "XIndex";
    public const string c_Orientation_YIndex = "YIndex";
    public const string c_Orientation_ZIndex = "ZIndex";
    public const string c_Orientation_StdXIndex = "StdXIndex";
    public const string c_Orientation_StdYIndex = "StdYIndex";
    public const string c_Orientation_StdZIndex = "StdZIndex";
    public const string c_Orientation_FCSIndex = "FCSIndex";
    public const string c_Orientation_StripNumIndex = "StripNumIndex";
    public const string c_Orientation_ImportRow = "ImportRow";

    // flight height option
    public const string c_Orientation_FlightHeightOption = "FlightHeightOption";
    public const string c_Orientation_ShowEstimatedFlightHeight = "ShowEstimatedFlightHeight";
    public const string c_Orientation_ProvideEstimatedFlightHeight = "ProvideEstimatedFlightHeight";
    /// <summary>
    /// The field name has Alitude and the value has Altitude. Lookups and searches see only the
    /// value, IsAltitudeFlightHeight.
    /// </summary>
    public const string c_Orientation_IsAlitudeFlightHeight = "IsAltitudeFlightHeight";

    // photo orientation table parameter indication key
    public const string c_Orientation_PerImageParams = "PerImageParams";

    // photo orientation geographic spatial reference
    public const string c_Orientation_GPSSRS = "GPSSRS";

    // photo orientation column headers
    public const string c_Orientation_HeaderRow = "HeaderRow";

    // Lat/Lon field names
    public const string c_Orientation_Lat = "Lat";
    /// <summary>
    /// Lat and Lon are bare three-letter names, separate from LatitudeIndex and LongitudeIndex
    /// above and from the Lat and Lon inside GPSLatRef and GPSLonRef.
    /// </summary>
    public const string c_Orientation_Lon = "Lon";

    // Orientation angle Format
    public const string c_Orientation_AngleFormat = "OrientationAngleFormat";

    // Orientation Angle Unit
    public const string c_Orientation_AngleUnit = "AngleUnit";

    // Orientation Camera Name Match
    public const string c_Orientation_IsNameMatch = "IsNameMatch";

    // Orientation field mappings enabled
    public const string c_Orientation_IsEnabledFieldMappings = "IsEnabledFieldMappings";

    // Orientation load flag
    public const string c_Orientation_OKEnabled = "OKEnabled";

    // normal std accuracy value reserved in the camera table to indicate "Unknown"
    public const string c_GCP_ReservedAccuracyValue_Auto = "<Unknown>";

    // disabled std accuracy value reserved in the camera table to indicate "NA"
    public const string c_GCP_ReservedAccuracyValue_Disabled = "<NA>";

    // workspace spatial reference property name
    public const string c_OM_WorkspaceSR = "OMWorkspaceSR";
    #endregion photo orientation

    #region RMD Attribute Utilities
    // RMD Scenario Types

    public const string c_RM_ScenarioType_Drone = "DRONE";
    /// <summary>
    /// Scenario values are upper case with underscores. The two aerial ones share the AERIAL_
    /// prefix, so a StartsWith test on it selects both nadir and oblique.
    /// </summary>
    public const string c_RM_ScenarioType_Nadir = "AERIAL_NADIR";
    public const string c_RM_ScenarioType_Oblique = "AERIAL_OBLIQUE";
    public const string c_RM_ScenarioType_Satellite = "SATELLITE";

    #endregion RMD Attribute Utilities

    #region Mensuration

    // category IDs
    public const string c_MensurationTools_CategoryID = "esri_image_Mensuration_Tools";

    // tool IDs
    public const string c_MeasureTool_BaseToTopHeight = "esri_datasourcesraster_measureBaseToTopHeightTool";
    /// <summary>
    /// These tool IDs sit near the upper-case mode strings below, and their field names are nearly
    /// identical. c_MeasureTool_BaseToTopHeight is a tool ID, while c_MeasureTool_BaseTopHeight,
    /// without To, holds MEASURE_BASE_TO_TOP_HEIGHT.
    /// </summary>
    public const string c_MeasureTool_BaseToTopShadowHeight = "esri_datasourcesraster_measureBaseToTopShadowHeightTool";
    public const string c_MeasureTool_TopToTopShadowHeight = "esri_datasourcesraster_measureTopToTopShadowHeightTool";
    public const string c_MeasureTool_Volume = "esri_datasourcesraster_measureVolumeTool";

    // states
    public const string c_MeasureToolGallery_HasEnabledToolState = "esri_datasourcesraster_mensurationGalleryHasEnabledTool";

    /// <summary>
    /// Mode strings are upper-case words joined by underscores. In the two shadow-height modes
    /// TOPSHADOW is written as one word, so splitting on underscores yields TOPSHADOW, not TOP and
    /// SHADOW.
    /// </summary>
    public const string c_MeasureTool_Distance = "MEASURE_DISTANCE";
    public const string c_MeasureTool_Point = "MEASURE_POINT";
    public const string c_MeasureTool_Centroid = "MEASURE_CENTROID";
    public const string c_MeasureTool_AreaAndPerimeter = "MEASURE_AREA_PERIMETER";
    public const string c_MeasureTool_BaseTopHeight = "MEASURE_BASE_TO_TOP_HEIGHT";
    public const string c_MeasureTool_BaseTopShadowHeight = "MEASURE_BASE_TO_TOPSHADOW_HEIGHT";
    public const string c_MeasureTool_TopTopShadowHeight = "MEASURE_TOP_TO_TOPSHADOW_HEIGHT";

    #endregion Mensuration

    #region RasterFunction Help

    /// <summary>
    /// The help ID is a string of digits, not an integer, so it passes where a string is expected
    /// with no conversion and keeps its exact digits.
    /// </summary>
    public const string c_RasterFunctionsOverview_HelpID = "120001065";

    #endregion RasterFunction Help

    #region Multidimensional

    /// <summary>
    /// Control IDs follow the same prefix and datasourcesraster pattern as the pane IDs. The second
    /// value shortens multidimensional to mdim although its field name spells the word out.
    /// </summary>
    public const string c_MultidimRaster_CurrentDisplaySliceControlID = "esri_datasourcesraster_currentDisplaySliceControl";
    public const string c_MultidimRaster_MultidimensionalRasterSettingsControlID = "esri_datasourcesraster_mdimRasterSettingsControl";

    #endregion Multidimensional
  }
}

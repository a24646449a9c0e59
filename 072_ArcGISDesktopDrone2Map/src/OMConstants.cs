/*
 * Gathers string and numeric constants, grouped by region: processing task names, keyword values
 * and field names, catalog property keys, mosaic method and operator names, points table field
 * names, interpolation mode names and two unit codes. The class holds no state or methods. Every
 * member is a compile-time const, so each value is copied into the code that uses it at build
 * time, and a change reaches other assemblies only when they are rebuilt. Many values are compared
 * as exact strings, so their spelling and case should stay as written.
 */
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map
{
    class OMConstants
    {
        #region Task Specific Constants

        // Must match the lib version exactly
        public const string c_LibSureVersion = "5.2.4";

        /// <summary>
        /// These two keys differ only by a leading "v" and are lower case, while c_RepairOutput is
        /// Pascal case. Any case-sensitive match depends on keeping each spelling exactly.
        /// </summary>
        public const string c_Wkid = "wkid";
        public const string c_VWkid = "vwkid";
        public const string c_RepairOutput = "RepairOutput";

        /// <summary>
        /// Task names are human-readable text with spaces and hyphens, not identifiers. Each value
        /// in this group is distinct, and several differ from their constant names, so trace a task
        /// by its value rather than by its name.
        /// </summary>
        public const string c_TaskRemoveRasters = "Remove Rasters";
        public const string c_TaskSetFilterImages = "Filter Images";
        public const string c_TaskSetRasterProperties = "Set Raster Properties";
        public const string c_TaskCalculateStatistics = "Calculate Statistics";
        public const string c_TaskSynchronizeControl = "Synchronize Control";
        public const string c_TaskDetectControl = "Detect Control";
        public const string c_TaskPersistProcessingInformation = "Persist Processing Information";
        public const string c_TaskAutoAddToCatalogDataset = "Auto Add To Catalog Dataset";
        public const string c_TaskPostProcessingCleanup = "Post-Processing Cleanup";
        /// <summary>
        /// The name is spelled "PreProcesing", while the value is "Pre-Processing". Refer to it by
        /// the constant name as it stands.
        /// </summary>
        public const string c_TaskPreProcesing = "Pre-Processing";
        public const string c_TaskCreateMosaicDataset = "Create Mosaic Dataset";
        public const string c_TaskAddRasters = "Add Rasters";
        public const string c_TaskEstimateCameraModel = "Estimate Camera Model";
        public const string c_TaskRefineCameraModel = "Refine Camera Model";
        public const string c_TaskComputeBlockAdjustment = "Compute Block Adjustment";
        /// <summary>
        /// The value leaves out the "Z" found in the name and reads "Generate LAS Point Cloud
        /// Output".
        /// </summary>
        public const string c_TaskGenerateZLASPointCloudOutput = "Generate LAS Point Cloud Output";
        public const string c_TaskResetBlockAdjustment = "Reset Block Adjustment";
        public const string c_TaskApplyBlockAdjustment = "Apply Block Adjustment";
        public const string c_TaskBuildStereoModel = "Build Stereo Model";
        public const string c_TaskComputeDepthMap = "Compute Depth Map";
        public const string c_TaskGenerateThumbnails = "Generate Thumbnails";
        public const string c_TaskGenerateBlockAdjustmentReportHTML = "Generate Block Adjustment Report HTML";
        public const string c_TaskUpdateBlockAdjustmentReportHTML = "Update Block Adjustment Report HTML";
        public const string c_TaskGenerateBlockAdjustmentReportPDF = "Generate Block Adjustment Report PDF";
        public const string c_GenerateDtmFromInterpolatedPointCloud = "Generate DTM From Interpolated Point Cloud";
        /// <summary>
        /// Although the name says "Interpolate", the value begins with "Generate", like the
        /// neighbouring DSM and DTM entries.
        /// </summary>
        public const string c_InterpolateDSMFromSolutionPoints = "Generate DSM From Solution Points";
        public const string c_ApplyDSM = "Apply DSM To Mosaic Dataset";
        public const string c_GenerateSparsePointCloudFromDynamicMosaic = "Generate Sparse Point Cloud From Dynamic Mosaic";
        public const string c_GenerateDSMPointCloudFromDynamicMosaic = "Generate DSM Point Cloud From Dynamic Mosaic";
        public const string c_GenerateAndApplySparsePointCloudToMosaicDataset = "Apply Sparse Point Cloud To Mosaic Dataset";
        /// <summary>
        /// Differs from c_ProcessImageCollection only by the trailing " Task", so the two strings
        /// are never equal.
        /// </summary>
        public const string c_ProcessImageCollectionTask = "Process Image Collection Task";
        public const string c_ReconstructSurface = "Reconstruct Surface";
        public const string c_GenerateOrthoFromDynamicMosaic = "Generate Ortho From Dynamic Mosaic";
        public const string c_ExportOrthoFromDynamicMosaic = "Export Ortho From Dynamic Mosaic";
        public const string c_GenerateDsmFromDynamicMosaic = "Generate DSM From Dynamic Mosaic";
        public const string c_GenerateDtmFromDynamicMosaic = "Generate DTM From Dynamic Mosaic";
        public const string c_GenerateDsmFromBlockAdjustment = "Generate DSM From Block Adjustment";
        public const string c_ProcessImageCollection = "Process Image Collection";
        public const string c_SynchronizeCorrectionFeature = "Synchronize Correction Feature";
        public const string c_SynchronizeWaterbody = "Synchronize Waterbody";
        public const string c_ProcessTiles = "Process Tiles";
        public const string c_ExportMosaicDatasetItems = "Export Mosaic Dataset Items";
        public const string c_CreateElevationSource = "Create Elevation Source";
        public const string c_DynamicMosaic = "Dynamic Mosaic";
        #endregion Task Specific Constants

        #region GP Parameter Values
        /// <summary>
        /// Keyword values come in plain and NO_-prefixed pairs: APPLY/NO_APPLY,
        /// ESTIMATE/NO_ESTIMATE and REFINE/NO_REFINE. All of them are upper case.
        /// </summary>
        public const string c_ApplyAdjustmentGpValue = "APPLY";
        public const string c_NoApplyAdjustmentGpValue = "NO_APPLY";
        /// <summary>
        /// "Type" and "Tag" equal c_Type and c_Tag in the points table region. A value alone
        /// therefore cannot show which constant produced it.
        /// </summary>
        public const string c_ControlTableTypeFieldName = "Type";
        public const string c_ControlTableTagFieldName = "Tag";
        /// <summary>
        /// Both tag values share the lower-case "d2m_" prefix.
        /// </summary>
        public const string c_ControlTag_Id = "d2m_id";
        public const string c_ControlTag_Path = "d2m_path";
        public const string c_Control_ObjectId = "OBJECTID";
        public const string c_NoEstimateAdjustmentGpValue = "NO_ESTIMATE";
        public const string c_EstimateAdjustmentGpValue = "ESTIMATE";
        public const string c_NoRefineCameraModelGpValue = "NO_REFINE";
        public const string c_RefineCameraModelGpValue = "REFINE";
        public const string c_DefaultAdjustOptions = "# batch true";
        #endregion

        #region Catalog Field Constants

        /// <summary>
        /// Declared as long, not int. The values 1 and 5 leave a gap between them, so they are
        /// specific codes rather than the ends of a range.
        /// </summary>
        public const long c_esriRasterCatalogItemCatagoryPrimary = 1;
        public const long c_esriRasterCatalogItemCatagoryInactive = 5;

        /// <summary>
        /// These two change flags use lower snake case, unlike the Pascal case property names that
        /// follow.
        /// </summary>
        public const string c_GroundControlChangesMade = "gcp_changes_made";
        public const string c_ImageLinksChangesMade = "image_links_changes_made";

        /// <summary>
        /// Property names mix Pascal case with lower camel case ("bandCount", "pixelType").
        /// c_propName_FrameAndCameraFile holds "FrameAndCameraTable", not a file name.
        /// </summary>
        public const string c_propName_FrameAndCameraFile = "FrameAndCameraTable";
        public const string c_propName_ImagesFile = "ImagesFile";
        public const string c_propName_SrsFile = "SRSFile";
        public const string c_propName_ImageGSD = "ImageGSD";
        public const string c_propName_BandCount = "bandCount";
        public const string c_propName_PixelType = "pixelType";

        public const string c_DensePointCloud     = "DensePointCloud";    // Raster Processing (Sparse + Dense)
        public const string c_SparsePointCloud    = "SparsePointCloud";   // Raster Processing (Sparse)
        public const string c_DenseDSM   = "DenseDSM";          // Raster Processing Depth map
        public const string c_ProductSource   = "ProductSource";      // Raster Processing
        /// <summary>
        /// The value is the short "ProcId", which also ends the values of c_CloudSource and
        /// c_ElevationSourceProcId.
        /// </summary>
        public const string c_ProcessingId    = "ProcId";             // Raster Processing
        /// <summary>
        /// A JSON object stored verbatim; the doubled quotes come from the verbatim string syntax.
        /// Each wkid and vcsWkid repeats the same number in its matching "latest" field.
        /// </summary>
        public const string c_DefaultSourceImageSpatialReference = @"{""wkid"":4326,""latestWkid"":4326,""vcsWkid"":115700,""latestVcsWkid"":115700}"; 
        /// <summary>
        /// Camera keys keep mixed spellings: "distortion" is lower case while the rest are Pascal
        /// case, and the values "Make" and "Model" drop the Camera prefix that their constant names
        /// carry.
        /// </summary>
        public const string c_RasterType_UAVUAS_CameraFilePath = "CameraFilePath";
        public const string c_RasterType_UAVUAS_CameraProperties = "CameraProperties";
        public const string c_RasterType_UAVUAS_AllCameraMakes = "AllCameraMakes";
        public const string c_RasterType_UAVUAS_AllCameraModels = "AllCameraModels";
        public const string c_RasterType_UAVUAS_CameraID = "CameraID";
        public const string c_RasterType_UAVUAS_CameraMake = "Make";
        public const string c_RasterType_UAVUAS_CameraModel = "Model";
        public const string c_RasterType_UAVUAS_FocalLength = "FocalLength";
        public const string c_RasterType_UAVUAS_Pixelsize = "PixelSize";
        public const string c_RasterType_UAVUAS_RollingShutter = "RollingShutter";
        public const string c_RasterType_UAVUAS_Distortion = "distortion";
        public const string c_RasterType_UAVUAS_X0 = "X0";
        public const string c_RasterType_UAVUAS_Y0 = "Y0";
        public const string c_RasterType_UAVUAS_K0 = "K0";
        public const string c_RasterType_UAVUAS_K1 = "K1";
        public const string c_RasterType_UAVUAS_K2 = "K2";
        public const string c_RasterType_UAVUAS_K3 = "K3";
        public const string c_RasterType_UAVUAS_P1 = "P1";
        public const string c_RasterType_UAVUAS_P2 = "P2";
        public const string c_RasterType_UAVUAS_P3 = "P3";
        public const string c_RasterType_UAVUAS_Columns = "Columns";
        public const string c_RasterType_UAVUAS_Rows = "Rows";
        public const string c_FieldNameCategory = "Category";

        public const string c_CloudSource = "CloudSourceProcId";

        public const string c_ElevationSourceType = "ESrcT";
        public const string c_ElevationSourceProcId = "ESrcProcId";

        public const string c_RequiresSync = "RequiresSync";
        public const string c_ResidualsCleared = "ResidualsCleared";

        /// <summary>
        /// Method and operator names are single Pascal case words with no spaces. The method list
        /// begins with "None" and the operator list ends with "Custom".
        /// </summary>
        public const string c_MosaicMethod_None = "None";
        public const string c_MosaicMethod_Center = "Center";
        public const string c_MosaicMethod_Nadir = "Nadir";
        public const string c_MosaicMethod_Viewpoint = "Viewpoint";
        public const string c_MosaicMethod_Attribute = "Attribute";
        public const string c_MosaicMethod_LockRaster = "LockRaster";
        public const string c_MosaicMethod_NorthWest = "NorthWest";
        public const string c_MosaicMethod_Seamline = "Seamline";

        public const string c_MosaicOperator_First = "First";
        public const string c_MosaicOperator_Last = "Last";
        public const string c_MosaicOperator_Minimum = "Minimum";
        public const string c_MosaicOperator_Maximum = "Maximum";
        public const string c_MosaicOperator_Mean = "Mean";
        public const string c_MosaicOperator_Blend = "Blend";
        public const string c_MosaicOperator_Sum = "Sum";
        public const string c_MosaicOperator_Custom = "Custom";
        #endregion

        #region Points Table Constants
        /// <summary>
        /// Points table field names. c_Residual sits beside separate X and Y residual names, and V1
        /// and V2 are plain two-character values.
        /// </summary>
        public const string c_PointID = "PointID";
        public const string c_Tag = "Tag";
        public const string c_Residual = "Residual";
        public const string c_XResidual = "XResidual";
        public const string c_YResidual = "YResidual";
        public const string c_ImageID = "ImageID";
        public const string c_Type = "Type";
        public const string c_V1 = "V1";
        public const string c_V2 = "V2";
        public const string c_Score = "Score";
        #endregion

        #region Elevation Source Constants
        /// <summary>
        /// The three mode names are Pascal case words, distinct from each other and from every
        /// other value in this class.
        /// </summary>
        public const string c_InterpolateFromPointCloudDefaultMode = "Default";
        public const string c_InterpolateFromPointCloudAggressiveMode = "Aggressive";
        public const string c_InterpolateFromPointCloudConservativeMode = "Conservative";
        #endregion

        #region Kelvin Temperature Unit Conversion Constants
        /// <summary>
        /// Declared as long with the consecutive values 200 and 201. Nothing else in this class
        /// refers to them.
        /// </summary>
        public const long c_esriCelsius = 200;
        public const long c_esriFahrenheit = 201;
        #endregion
    }
}

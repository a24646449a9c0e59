/*
 * Holds the shared names and values the add-in looks things up by: geoprocessing tool ids, file
 * extensions, folder, feature class and field names, JSON keys, vertical WKIDs, default processing
 * keywords, and the ids of ArcGIS Pro dock panes, tools, buttons, galleries, browse filters and
 * condition states. Every member except the default sharing tag list is a compile-time const, so
 * its value is copied into each piece of code that uses it when that code is compiled. The type
 * has no behaviour and needs no call order. Many members share one value with another member, and
 * editing one leaves the others as they were.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows;

namespace ArcGIS.Desktop.Drone2Map
{
    /// <summary>
    /// Members are reached through the class name, as in Constants.c_ShpExtension; since consts are
    /// inlined at compile time, a changed value only reaches callers once they are rebuilt.
    /// </summary>
    internal class Constants
    {
        /// <summary>
        /// A const of a flags enum holds one fixed combination, here RefreshProjectItems alone;
        /// without AddOutputsToMap or AddToHistory, a tool run with only this flag neither adds its
        /// outputs to the map nor enters the geoprocessing history. Combine flags with the |
        /// operator where a caller needs more.
        /// </summary>
        public const GPExecuteToolFlags DefaultD2MGPExecuteFlags =
            GPExecuteToolFlags.RefreshProjectItems;

        ///////////////
        // Ribbon Keys - Used in both the .adtx config and in various ViewModels and Commands
        ///////////////
        // Should be synced with the new .pro.addin icon
        public const string c_32pxGaussianSplatIcon = "GaussianSplats32";
        public const int c_MaxFileGeodatabasePathLength = 215;

        // Region of interest shapefile name
        public const string c_RE_ProjectAreaShapefileName = "region_of_interest.shp";
        /// <summary>
        /// Status values are lowercase, so an ordinal comparison only matches text with the same
        /// casing; the shapefile name above already ends in .shp, so appending c_ShpExtension to it
        /// would give two extensions.
        /// </summary>
        public const string c_RE_StatusExecuting = "executing";
        public const string c_RE_StatusWaiting = "waiting";

        /// <summary>
        /// ArcGIS Pro's own mapping module id, distinct from the add-in's module ids further down;
        /// its value is fixed by Pro and must match exactly.
        /// </summary>
        public const string c_MappingModule = "esri_mapping";

        /// <summary>
        /// GPU and CPU are uppercase while Engine is mixed case; compare each with the exact text.
        /// </summary>
        public const string c_GPU = "GPU";
        public const string c_CPU = "CPU";
        public const string c_Engine = "Engine";
        /// <summary>
        /// Includes its .log extension, unlike the bare project file names further down, and is
        /// separate from the c_FolderLogs folder name.
        /// </summary>
        public const string c_ProjectLogFileName = "ProjectLog.log";

        // Product types
        public const string c_TrueOrtho32PxIconName = "TrueOrtho32";
        public const string c_Ortho32PxIconName = "RasterOrthoPPOrthoWorkflowMap32";

        // UAS
        public const string c_TrueOrtho = "True Ortho";
        /// <summary>
        /// The same product name with a space and with an underscore; the two never compare equal,
        /// so use the form the target text actually holds.
        /// </summary>
        public const string c_TrueOrthoUnderscore = "True_Ortho";
        public const string c_Orthomosaic = "Orthomosaic";

        // UAV AIP
        public const string c_Inspections = "Inspections";
        /// <summary>
        /// Singular and plural are separate values; c_FolderInspection further down holds the same
        /// singular text but is its own constant.
        /// </summary>
        public const string c_Inspection = "Inspection";

        // Remote Sensing
        public const string c_Tileset = "tileset";

        /// <summary>
        /// An int, unlike the dotted version strings that follow, so it compares numerically
        /// without parsing.
        /// </summary>
        public const int c_CurrentDrone2MapExportedTemplateVersion = 2;

        /// <summary>
        /// Dotted major.minor text. Ordinal string comparison goes character by character, so parse
        /// before ordering, for example with System.Version: "3.9" against "2.4" orders the same
        /// either way, but as text "10.0" would sort before "2.4".
        /// </summary>
        public const string c_CurrentDrone2MapProjectFileVersionString = "3.9";
        /// <summary>
        /// Both minimum versions currently hold the same text; they are separate constants, so
        /// raising one leaves the other unchanged.
        /// </summary>
        public const string c_MinVersionOnOrthomappingEngine = "2.4";
        public const string c_MinVersionToLoadBatchProjects = "2.4";
        /// <summary>
        /// Extension for the 1.x project format; it is kept apart from c_D2mxExtension, and both
        /// carry the leading dot.
        /// </summary>
        public const string c_Drone2Map1xFileExtension = ".d2m";

        /// <summary>
        /// The base ends in a slash and the start page has none, so joining the two by plain
        /// concatenation gives exactly one separator.
        /// </summary>
        public const string c_Drone2MapWebHelpURL = "https://doc.arcgis.com/";
        public const string c_Drone2MapHelpStartPage = "drone2map/latest/get-started/what-is-drone2map.htm";

        // Project Types
        public const string c_Fisheye = "Fisheye";
        public const string c_Perspective = "Perspective";
        public const string c_Spherical = "Spherical";

        ///////////
        // Constants in only code
        ///////////
        public const string c_UserGcpFromMap_ContextID = "drone2Map_UserGcpFromMapTool";

        public const string c_ClipAreaTool_ContextID = "drone2Map_ClipAreaTool";
        /// <summary>
        /// Tool ids must match their DAML ids exactly; this one spells drone2map with a lowercase
        /// m, unlike the two above, so copy the value as it stands rather than retyping it by
        /// pattern.
        /// </summary>
        public const string c_ElevationProfileTool_ContextID = "drone2map_ElevationProfileTool";

        // Saved project m_project names
        public const string c_ProjectFileName = "project";

        /// <summary>
        /// Bare names with neither folder nor extension.
        /// </summary>
        public const string c_BatchProjectFileName = "batch_project";
        public const string c_ProjectSyncFileName = "project_sync";
        public const string c_ImportedTemplateFileName = "imported_template";

        // GP Tools used
        // Management
        public const string c_RepairGeometry_management = "management.RepairGeometry";

        /// <summary>
        /// Tool ids in toolbox-alias.tool form, the form Geoprocessing.ExecuteToolAsync takes; the
        /// text before the dot is the toolbox alias, so it is the prefix, not the section heading
        /// above an entry, that decides which toolbox a tool comes from.
        /// </summary>
        public const string c_AppendControlPoints_management = "management.AppendControlPoints";
        /// <summary>
        /// Staging turns a service definition draft (.sddraft) into a service definition (.sd),
        /// which the upload tool then publishes; the matching extensions are c_SdDraftExtension and
        /// c_SdExtension.
        /// </summary>
        public const string c_StageService = "server.StageService";
        public const string c_UploadServiceDefinition = "server.UploadServiceDefinition";
        public const string c_BuildLasDatasetPyramid_management = "management.BuildLasDatasetPyramid";
        public const string c_BuildPyramids_management = "management.BuildPyramids";
        public const string c_BuildPyramidsAndStatistics_management = "management.BuildPyramidsAndStatistics";
        public const string c_BuildOverviews_management = "management.BuildOverviews";
        /// <summary>
        /// Tile cache tools; the export type values TILE_PACKAGE and TILE_PACKAGE_TPKX further down
        /// are keywords of the tile cache export.
        /// </summary>
        public const string c_CreateMapTilePackage_management = "management.CreateMapTilePackage";
        public const string c_ExportTileCache_management = "management.ExportTileCache";
        public const string c_ManageTileCache_management = "management.ManageTileCache";
        public const string c_MosaicToNewRaster_management = "management.MosaicToNewRaster";
        public const string c_CopyRaster_management = "management.CopyRaster";

        // 3d
        public const string c_Contour_3d = "3d.Contour";

        public const string c_ClassifyLasGround_3d = "3d.ClassifyLasGround";

        // management
        public const string c_Project_management = "management.Project";

        public const string c_ProjectRaster_management = "management.ProjectRaster";
        public const string c_GeneratePointCloud_management = "management.GeneratePointCloud";
        public const string c_ComputeCameraModel_management = "management.ComputeCameraModel";
        public const string c_ComputeBlockAdjustment_management = "management.ComputeBlockAdjustment";
        public const string c_ApplyBlockAdjustment_management = "ApplyBlockAdjustment_management";
        public const string c_InterpolateFromPointCloud_management = "management.InterpolateFromPointCloud";
        public const string c_ComputeMosaicCandidates_management = "management.ComputeMosaicCandidates";
        public const string c_ColorBalanceMosaicDataset_management = "management.ColorBalanceMosaicDataset";
        public const string c_AddField_management = "management.AddField";
        public const string c_BuildSeamlines_management = "management.BuildSeamlines";
        public const string c_SetMosaicDatasetProperties_management = "management.SetMosaicDatasetProperties";
        public const string c_CreatePointCloudSceneLayerPackage_management = "management.CreatePointCloudSceneLayerPackage";
        public const string c_Clip_management = "management.Clip";

        /// <summary>
        /// Hillshade sits among management entries but its id carries the 3d prefix.
        /// </summary>
        public const string c_Hillshade_3d = "3d.Hillshade";

        // Converstion
        public const string c_CreateLasDataset_management = "management.CreateLasDataset";

        public const string c_ConvertLas_conversion = "conversion.ConvertLas";
        public const string c_AddRastersToMosaicDataset_management = "management.AddRastersToMosaicDataset";
        /// <summary>
        /// Delete removes any dataset as a whole, while the two mosaic dataset tools act on mosaic
        /// datasets only; the ids are not interchangeable.
        /// </summary>
        public const string c_Delete_management = "management.Delete";
        public const string c_RemoveRastersFromMosaicDataset_management = "management.RemoveRastersFromMosaicDataset";
        public const string c_DeleteMosaicDataset_management = "management.DeleteMosaicDataset";
        public const string c_CopyFeatures_management = "management.CopyFeatures";
        public const string c_Copy_management = "management.Copy";
        public const string c_EnableAttachments_management = "management.EnableAttachments";
        public const string c_DeleteField_management = "management.DeleteField";
        public const string c_DisableAttachments_management = "management.DisableAttachments";
        public const string c_RepairMosaicDatasetPaths_management = "management.RepairMosaicDatasetPaths";

        // Analysis
        public const string c_Clip_analysis = "analysis.Clip";

        /// <summary>
        /// analysis.Clip just above clips features, while c_Clip_management clips rasters, so the
        /// two Clip ids take different inputs.
        /// </summary>
        public const string c_SymDiff_analysis = "analysis.SymDiff";

        /// <summary>
        /// The constant name reads LASTile but the tool in its value is TileLas; the value is what
        /// the geoprocessing call resolves.
        /// </summary>
        public const string c_LASTile_3d = "3d.TileLas";

        public const string c_ExtractLAS_3d = "3d.ExtractLas";

        /// <summary>
        /// Interpolate Shape takes Z values for features from a surface.
        /// </summary>
        public const string c_InterpolateShape = "3d.InterpolateShape";

        // Image Analyst
        public const string c_CreateMosaicDataset_management = "management.CreateMosaicDataset";

        /// <summary>
        /// Prefixes in this group include ia and rm as well as management, and the suffix of a
        /// constant's name does not always match its prefix; go by the value.
        /// </summary>
        public const string c_DetectControl_analysis = "ia.DetectControlPoints";
        public const string c_ReconstructSurface_rm = "rm.ReconstructSurface";
        public const string c_Package3DTiles_management = "management.Package3DTiles";
        public const string c_ComputeDepthMap_management = "management.ComputeDepthMap";
        public const string c_BuildStereoModel_management = "management.BuildStereoModel";
        public const string c_ExportMosaicDatasetItems_management = "management.ExportMosaicDatasetItems";

        // Processing Resource Product Types
        public const string c_Gcp = "GCP";

        public const string c_Mtp = "MTP";
        /// <summary>
        /// Control point type codes are short uppercase text: CP for check points and PTSet for
        /// point sets, alongside GCP and MTP, so a lookup needs these exact strings.
        /// </summary>
        public const string c_CheckPoint = "CP";
        public const string c_PointSet = "PTSet";

        /// <summary>
        /// Contains a slash, so it cannot serve unchanged as a file or folder name.
        /// </summary>
        public const string c_UAV_UAS = "UAV/UAS";

        ////// Product Types
        public const string c_Html = "Html";

        /// <summary>
        /// Product type names mix casing (Html, PDF), while the matching extensions c_HtmlExtension
        /// and c_PdfExtension are lowercase with a dot.
        /// </summary>
        public const string c_Pdf = "PDF";

        /// <summary>
        /// Contains a space, like several display values further down.
        /// </summary>
        public const string c_MosaicDataset = "Mosaic Dataset";

        /// <summary>
        /// WPF pack URIs into resource assemblies; each ends in a slash so an image file name can
        /// be appended directly.
        /// </summary>
        public const string c_IconImagePath =
            @"pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/";

        /// <summary>
        /// Same resource assembly as the light path but its DarkImages folder, so one icon name
        /// appended to each path resolves only where an image of that name exists in both folders.
        /// </summary>
        public const string c_DarkIconImagePath =
            @"pack://application:,,,/ArcGIS.Desktop.Resources;component/DarkImages/";

        /// <summary>
        /// Points at the add-in's own resource assembly rather than the ArcGIS Pro one above; only
        /// a dark-image path is defined for it.
        /// </summary>
        public const string c_D2MResourceDarkIconImagePath =
           @"pack://application:,,,/ArcGIS.Desktop.Drone2Map.Resources;component/DarkImages/";

        /// <summary>
        /// Every extension is lowercase with a leading dot, the form Path.GetExtension returns;
        /// that method keeps the file's own casing, so compare with
        /// StringComparison.OrdinalIgnoreCase so that .TIF matches c_TiffExtension. A .tiff file
        /// does not match, because the value is .tif.
        /// </summary>
        public const string c_VrtExtension = ".vrt";
        public const string c_PrjExtension = ".prj";
        public const string c_LockExtension = ".lock";
        public const string c_D2mxExtension = ".d2mx";
        public const string c_XmlExtension = ".xml";
        public const string c_CrfExtension = ".crf";
        public const string c_TiffExtension = ".tif";
        public const string c_ShpExtension = ".shp";
        public const string c_SlpkExtension = ".slpk";
        /// <summary>
        /// Point cloud files (.las), their auxiliary files (.lasx) and LAS datasets (.lasd) are
        /// three different extensions; the compressed .zlas and .laz forms follow separately.
        /// </summary>
        public const string c_LasExtension = ".las";
        public const string c_LasxExtension = ".lasx";
        public const string c_LasdExtension = ".lasd";

        /// <summary>
        /// The LAS dataset extension under the name the point cloud outputs use.
        /// </summary>
        public const string EXTENSION_LASD = c_LasdExtension;
        /// <summary>
        /// EXTENSION_LASD is defined from c_LasdExtension, so the two always hold the same text.
        /// </summary>
        public const string c_ZLasExtension = ".zlas";
        public const string c_LazExtension = ".laz";
        public const string c_XyzExtension = ".xyz";
        public const string c_PdfExtension = ".pdf";
        public const string c_PlyExtension = ".ply";
        public const string c_FbxExtension = ".fbx";
        public const string c_ObjExtension = ".obj";
        public const string c_JpgExtension = ".jpg";
        /// <summary>
        /// Both JPEG spellings are listed, so a JPEG check has to test both .jpg and .jpeg.
        /// </summary>
        public const string c_JpegExtension = ".jpeg";
        public const string c_PngExtension = ".png";
        public const string c_BmpExtension = ".bmp";
        public const string c_MtlExtension = ".mtl";
        public const string c_OsgbExtension = ".osgb";
        public const string c_DaeExtension = ".dae";
        public const string c_HtmlExtension = ".html";
        public const string c_JsonExtension = ".json";
        /// <summary>
        /// .bjson and .d2mjson differ from .json, so a test against c_JsonExtension alone matches
        /// neither.
        /// </summary>
        public const string c_BriefJsonExtension = ".bjson";
        public const string c_D2MJsonExtension = ".d2mjson";
        public const string c_CsvExtension = ".csv";
        public const string c_TxtExtension = ".txt";
        public const string c_DxfExtension = ".dxf";
        public const string c_TpkExtension = ".tpk";
        /// <summary>
        /// c_TpkxExtension pairs by name with the TILE_PACKAGE_TPKX export type further down.
        /// </summary>
        public const string c_TpkxExtension = ".tpkx";
        public const string c_SdDraftExtension = ".sddraft";
        public const string c_SdExtension = ".sd";
        public const string c_ZipExtension = ".zip";
        /// <summary>
        /// A file geodatabase is a folder whose name ends in .gdb, so directory APIs rather than
        /// file APIs see it.
        /// </summary>
        public const string c_GdbExtension = ".gdb";
        public const string c_TbxExtension = ".tbx";
        public const string c_MrfExtension = ".mrf";
        public const string c_MrkExtension = ".mrk";
        /// <summary>
        /// Parsed MRK text ends in .mrktxt, so neither a .mrk nor a .txt test picks it up.
        /// </summary>
        public const string c_ParsedMrkExtension = ".mrktxt";
        /// <summary>
        /// c_KmlExtensions holds a single extension despite its plural name, and c_FbxExtensions
        /// holds the same .fbx as c_FbxExtension; changing one of that pair leaves the other as it
        /// was.
        /// </summary>
        public const string c_KmlExtensions = ".kml";
        public const string c_FbxExtensions = ".fbx";
        public const string c_AfrExtension = ".afr";
        public const string c_ReconExtention = ".recon";
        /// <summary>
        /// .3tz is the 3D tile package output, which matches the management.Package3DTiles tool id
        /// above.
        /// </summary>
        public const string c_TilePackage3DExtension = ".3tz";

        // Long file folder endings
        public const string c_PointCloudPartialName = "point_cloud";

        /// <summary>
        /// These are folder name endings; point_cloud is also the ending of dsm_point_cloud, so an
        /// EndsWith test for c_PointCloudPartialName matches both kinds of folder. Test the longer
        /// name first to tell them apart.
        /// </summary>
        public const string c_DSMPointCloudPartialName = "dsm_point_cloud";
        public const string c_3d_MeshOutputPartialName = "3d_mesh";
        /// <summary>
        /// 3d_mesh and dsm_mesh share the ending _mesh, but neither ends with the other, so each
        /// EndsWith test is exact.
        /// </summary>
        public const string c_DSM_MeshOutputPartialName = "dsm_mesh";
        /// <summary>
        /// Singular gaussian_splat here, while the folder name c_FolderGaussianSplats is
        /// Gaussian_Splats.
        /// </summary>
        public const string c_GaussianSplatsOutputPartialName = "gaussian_splat";

        // Export type values
        public const string c_TilePackageExportType = "TILE_PACKAGE";

        /// <summary>
        /// TILE_PACKAGE is a prefix of TILE_PACKAGE_TPKX, so check these by equality, not
        /// StartsWith.
        /// </summary>
        public const string c_TilePackageXExportType = "TILE_PACKAGE_TPKX";

        public const string c_User = "User";
        public const string c_Internal = "Internal";
        /// <summary>
        /// Source labels mix casing (User, EXIF, Edited, P4D, OM, SURE); compare with the exact
        /// text.
        /// </summary>
        public const string c_Exif = "EXIF";
        public const string c_Edited = "Edited";
        public const string c_P4D = "P4D";
        public const string c_OM = "OM";
        public const string c_SURE = "SURE";

        // Maintaining esri_core_module for backward compatibility 
        public const string c_CoreModuleId = "esri_core_module";
        /// <summary>
        /// ArcGIS Pro finds a module by this id, for example through
        /// FrameworkApplication.FindModule, so it must equal the module id in DAML exactly.
        /// </summary>
        public const string c_ModuleId = "esri_drone2map";

        // Elevation source constants
        public const string c_DEM = "DEM";
        public const string c_DSM = "DSM";
        public const string c_DTM = "DTM";
        /// <summary>
        /// Unlike DEM, DSM and DTM, this elevation source value contains spaces; c_RasterType_DEM
        /// and c_FolderDem hold the same DEM text as c_DEM but are separate constants.
        /// </summary>
        public const string c_CameraModelDSM = "Camera Model DSM";

        // D2M Dock Pane ContextIds
        public const string c_LoggingPane = "esri_drone2map_loggingPane";

        /// <summary>
        /// Dock pane ids are passed to FrameworkApplication.DockPaneManager.Find, which returns
        /// null when no dockPane element in DAML carries that exact id.
        /// </summary>
        public const string c_SelectByAttributesGpDockPane = "esri_drone2map_selectByAttributesGpDockPane";
        public const string c_ProjectManagementDockPane = "esri_drone2map_projectManagementDockPane";
        public const string c_ShareAsFeatureLayerDockPane = "esri_drone2map_shareFeatureLayerDockPane";
        public const string c_ShareAsTileLayerDockPane = "esri_drone2map_shareTileLayerDockPane";
        public const string c_ShareAsSceneLayerDockPane = "esri_drone2map_shareSceneLayerDockPane";
        public const string c_ShareAsImageryLayerDockPane = "esri_drone2map_shareImageryLayerDockPane";
        public const string c_ShareAsElevationLayerDockPane = "esri_drone2map_shareElevationLayerDockPane";
        public const string c_ShareAsWebMapDockPane = "esri_drone2map_shareWebMapDockPane";
        /// <summary>
        /// This constant's name drops Dock, but its value still ends in DockPane like its siblings.
        /// </summary>
        public const string c_ShareAsWebScenePane = "esri_drone2map_shareWebSceneDockPane";
        public const string c_ControlManagerDockPane = "esri_drone2map_controlManagerDockPane";
        public const string c_ElevationProfileDockPane = "esri_drone2map_elevationProfileDockPane";

        // Core D2M Dockpane ContextIds
        public const string c_ChartsDockPane = "esri_charts_ChartsDockPane";

        /// <summary>
        /// These ids belong to ArcGIS Pro's mapping and editing modules, so their values are fixed
        /// by Pro and cannot be renamed to suit local naming.
        /// </summary>
        public const string c_MappingMapPane = "esri_mapping_mapPane";
        public const string c_CreateFeaturesDockPane = "esri_editing_CreateFeaturesDockPane";
        public const string c_EditFeaturesDockPane = "esri_editing_EditFeaturesDockPane";
        /// <summary>
        /// Unlike its neighbours this value carries the add-in's prefix, not a Pro module's.
        /// </summary>
        public const string c_CameraEditorDockPane = "esri_drone2map_cameraEditorDockPane";

        // Core Dockpane ContextIds
        public const string c_AnimationDockPane = "esri_mapping_animationDockPane";

        public const string c_AnimationEditorDockPane = "esri_mapping_animationEditorDockPane";
        public const string c_AnimationPreviewDockPane = "esri_mapping_animationPreviewDockPane";
        public const string c_AnimationTimelineDockPane = "esri_mapping_animationTimelineDockPane";
        /// <summary>
        /// c_ExportRasterDockPane and c_CatalogDatasetDockPane carry add-in prefixes, while the
        /// other ids in this group are Pro's mapping, layouts and raster ids.
        /// </summary>
        public const string c_ExportRasterDockPane = "esri_d2m_exportRasterData";
        public const string c_ExportMapDockPane = "esri_layouts_exportDockPane";
        public const string c_PrintMapDockPane = "esri_layouts_printDockPane";
        public const string c_CatalogDatasetDockPane = "esri_drone2map_catalogDatasetDockPane";
        public const string c_ImageMetadataPane = "esri_datasourcesraster_imageMetadataViewerPane";
        public const string c_MeasurementResultsDockPane = "esri_datasourcesraster_measurementResults";

        /// <summary>
        /// A tool id rather than a pane id; ArcGIS Pro activates tools through
        /// FrameworkApplication.SetCurrentToolAsync with such an id.
        /// </summary>
        public const string c_dsRasterPixelEditorSelectRegionTool = "esri_datasourcesraster_pixelEditorSelectRegionTool";

        ///////////
        // Gallery Contexts
        ///////////
        public const string c_d2mRasterIndicesGallery = "esri_d2m_rasterIndicesGallery";

        /// <summary>
        /// Gallery ids must equal the gallery ids declared in DAML.
        /// </summary>
        public const string c_d2mRasterProfilesGallery = "esri_d2m_rasterProfilesGallery";

        // Button Contexts
        public const string c_d2mStartProcessingButton = "esri_d2m_startProcessingButton";

        public const string c_d2mRadiometricCalibrationButton = "esri_d2m_showRadiometricCalibrationButton";
        public const string c_d2mShareAsImageryLayerButton = "esri_d2m_ShareAsImageryLayerButton";
        /// <summary>
        /// ArcGIS Pro's own About tab id; unlike its neighbours the constant has no c_ prefix, so
        /// search for it by its plain name.
        /// </summary>
        public const string esri_core_aboutTab = "esri_core_aboutTab";

        // Backstage Tab Contexts
        // New
        public const string c_esri_d2m_newProjectBackStageTab = "esri_d2m_newProjectBackStageTab";

        // Open
        public const string c_esri_d2m_openProjectBackStageTab = "esri_d2m_openProjectBackStageTab";
        /// <summary>
        /// Browse filter ids. Several constants share a value:
        /// c_BrowseDialogAddImagesByFolderFilter, c_BrowseDialogFilters_D2mNoSaveLocationFolder and
        /// c_BrowseDialogFolderFilter all hold the same folder filter id, so a dialog behaves the
        /// same whichever of them is passed.
        /// </summary>
        public const string c_BrowseDialogAddImagesByFolderFilter = "esri_browseDialogFilters_folders";
        public const string c_BrowseDialogFilter_ZIP = "esri_browseDialogFilters_zip_files";
        public const string c_BrowseDialogFilter_TilePackages = "esri_browseDialogFilters_packages_tile";

        public const string c_BrowseDialogFilter_CommonImages = "esri_browseDialogFilters_commonImages";

        public const string c_BrowseDialogFilter_MultipatchFeatureClasses = "esri_browseDialogFilters_featureClasses_multipatch";

        public const string c_BrowseDialogFilter_D2mExportGraphics = "esri_browseDialogFilters_d2mExportGraphics";
        public const string c_BrowseDialogFilter_D2mPointFeatureClasses = "esri_browseDialogFilters_featureClasses_point";
        public const string c_BrowseDialogFilter_D2mPolygonFeatureClasses = "esri_browseDialogFilters_featureClasses_polygon";
        public const string c_BrowseDialogFilter_D2mPolylineFeatureClasses = "esri_browseDialogFilters_featureClasses_polyline";
        public const string c_BrowseDialogFilter_D2mTextFiles = "esri_browseDialogFilters_d2mTextFiles";

        public const string c_BrowseDialogFilter_CsvFiles = "esri_browseDialogFilters_textFiles_csv";
        public const string c_BrowseDialogFilter_D2mControlImportTextFiles = "esri_browseDialogFilters_d2mControlImport_text";
        public const string c_BrowseDialogFilter_D2mControlImportAllTypes = "esri_browseDialogFilters_d2mControlImport_all";
        public const string c_BrowseDialogFilters_D2mProjectsD2mx = "esri_browseDialogFilters_d2mProjectsD2mx";
        public const string c_BrowseDialogFilters_D2mNoSaveLocationFolder = "esri_browseDialogFilters_folders";

        public const string c_BrowseDialogFilter_D2mTemplates = "esri_browseDialogFilters_d2mTemplate";
        public const string c_BrowseDialogFilter_D2mFeatureDataset = "esri_browseDialogFilters_featureDatasets_all";
        /// <summary>
        /// Holds the same point feature class filter id as
        /// c_BrowseDialogFilter_D2mPointFeatureClasses.
        /// </summary>
        public const string c_BrowseDialogFilter_D2mControlFeatureClasses = "esri_browseDialogFilters_featureClasses_point";
        public const string c_BrowseDialogFilter_D2mControlExports = "esri_browseDialogFilters_d2mControlExports";
        public const string c_BrowseDialogFilter_D2mControlFilesCsv = "esri_browseDialogFilters_d2mControlFileCsv";
        public const string c_BrowseDialogFilter_ElevationSourceComposite = "esri_browseDialogFilters_composite_elevationSource";
        public const string c_BrowseDialogFilter_ElevationService = "esri_browseDialogFilters_services_elevation";

        /// <summary>
        /// Holds the same elevation service filter id as c_BrowseDialogFilter_ElevationService; the
        /// constant chosen is the only difference between them.
        /// </summary>
        public const string c_BrowseDialogFilter_D2mAdjustAlitudeServiceSource = "esri_browseDialogFilters_services_elevation";

        public const string c_BrowseDialogFilter_D2mCameraSource = "esri_browseDialogFilters_d2mCameraSource";
        public const string c_BrowseDialogFilter_D2mCameraExport = "esri_browseDialogFilters_d2mCameraExport";
        public const string c_BrowseDialogFilter_Rasters = "esri_browseDialogFilters_rasters";
        public const string c_BrowseDialogFolderFilter = "esri_browseDialogFilters_folders";
        public const string c_BrowseDialogFilter_UAV_CameraFiles = "esri_browseDialogFilters_uav_camera_files";
        public const string c_BrowseDialogFilter_ACS = "esri_browseDialogFilters_acsFiles";
        public const string c_BrowseDialogFilter_FileGeodatabase = "esri_browseDialogFilters_geodatabases_file";

        // Should be synced with the D2M Catalog src.
        public const string c_BrowseDialogFilter_CatalogDataset = "esri_browseDialogFilters_catalogdataset";

        ///////////
        // State contexts
        ///////////
        public const string c_AdvancedLicenseState = "esri_drone2map_AdvancedLicenseState";

        /// <summary>
        /// In ArcGIS Pro a state is switched on and off with FrameworkApplication.State.Activate
        /// and Deactivate, and DAML conditions that name the id enable or hide controls, so each
        /// value must match its DAML state name exactly.
        /// </summary>
        public const string c_ProjectRasterTypeIsUASUAVState = "esri_drone2map_ProjectRasterTypeIsUASUAVState";
        public const string c_ProjectRasterTypeSupportsRadiometricCalibration = "esri_drone2map_ProjectRasterTypeSupportsRadiometricCalibration";
        public const string c_ProjectRasterTypeIsThermal = "esri_drone2map_ProjectRasterTypeIsThermal";
        public const string c_ProjectRasterTypeSupportsSURE = "esri_drone2map_ProjectRasterTypeSupportsSURE";
        public const string c_SyncingProcessingState = "esri_drone2map_SyncingProcessingState";

        public const string c_ProjectHasControlPointState = "esri_drone2map_ProjectHasControlPointState";
        /// <summary>
        /// Not every value ends in State; this one ends in ImportingControl, and
        /// c_BlockProcessingState's in BlockProcessing, so copy values rather than build them from
        /// a pattern.
        /// </summary>
        public const string c_ImportingControlState = "esri_drone2map_ImportingControl";
        // When set, the Image Links editor window is opened.
        public const string c_ImageLinksEditorWindowOpenedState = "esri_drone2map_ImageLinksEditorWindowOpenedState";

        // When set, the project has at least one image with editable camera parameters.
        public const string c_Drone2MapProjectHasEditableCameraInfo = "esri_drone2map_Drone2MapProjectHasEditableCameraInfo";

        public const string c_BlockProcessingState = "esri_drone2map_BlockProcessing";
        public const string c_HasDrone2MapProjectState = "esri_drone2map_HasDrone2MapProjectState";

        public const string c_FlightLayersExistsState = "esri_drone2map_HasFlightLayersState";

        // set while the project is open in D2M-SURE mode, readonly else.
        public const string c_ProjectReadOnlyState = "esri_drone2map_ProjectReadOnly";

        public const string c_ProcessingStoppedState = "esri_drone2map_ProcessingStoppedState";
        public const string c_GeneratingProductState = "esri_drone2map_GeneratingProductState";
        /// <summary>
        /// Single and batch cancelling are separate ids, so deactivating one leaves the other as it
        /// was.
        /// </summary>
        public const string c_ProcessingCancellingState = "esri_drone2map_processingCancelling";
        public const string c_BatchProcessingCancellingState = "esri_drone2map_batchProcessingCancelling";

        public const string c_ProcessingButtonDelayState = "esri_drone2map_processingButtonDelay";
        public const string c_IsProcessingInSURE = "esri_drone2map_IsProcessingInSURE";
        /// <summary>
        /// This value uses the shorter d2m prefix, as do a few other states here, so a search for
        /// states by prefix needs both prefixes.
        /// </summary>
        public const string c_ProjectHasCorrectionFeatureClassState = "esri_d2m_projectHasCorrectionFeatureClassState";

        public const string c_DynamicMosaicProductExistsState = "esri_drone2map_DynamicMosaicProductExistsState";

        // Product Contexts
        public const string c_ZLasProductExistsState = "esri_drone2map_ZLasProductExistsState";

        /// <summary>
        /// Product states and layer states are distinct ids, for example c_LasProductExistsState
        /// and c_LasLayerExistsState, so each has to be activated on its own.
        /// </summary>
        public const string c_LasProductExistsState = "esri_drone2map_LasProductExistsState";
        public const string c_DSMProductExistsState = "esri_drone2map_DSMProductExistsState";
        public const string c_DTMProductExistsState = "esri_drone2map_DTMProductExistsState";
        public const string c_MapNoteProductExistsState = "esri_drone2map_MapNoteProductExistsState";
        public const string c_RasterProductExistsState = "esri_drone2map_RasterProductExistsState";
        public const string c_SceneLayerProductExistsState = "esri_drone2map_SceneLayerProductExistsState";
        public const string c_VectorProductExistsState = "esri_drone2map_VectorProductExistsState";
        public const string c_QualityReportProductExistsState = "esri_drone2map_QualityReportProductExistsState";

        public const string c_ClippingStoppedState = "esri_drone2map_ClippingStoppedState";
        public const string c_OrthomosaicOutputState = "esri_d2m_OrthomosaicOutputState";
        public const string c_OrthomosaicIsMultibandState = "esri_d2m_OrthomosaicIsMultibandState";

        /// <summary>
        /// The constant says ProductsExist while the value ends in ProductsExistsState, as with the
        /// raster analytics, raster and web map sharing states further down; DAML must use the
        /// value.
        /// </summary>
        public const string c_HostedImageryShareableProductsExistState = "esri_drone2map_HostedImageryShareableProductsExistsState";
        public const string c_WaterBodyExistsState = "esri_drone2map_WaterBodyExistsState";
        public const string c_ProjectAreaExistsState = "esri_drone2map_ProjectAreaExistsState";
        public const string c_IsClippingProductsState = "esri_drone2map_IsClippingProductsState";
        public const string c_ClipAreaExistsState = "esri_drone2map_ClipAreaExistsState";
        /// <summary>
        /// This value ends in HasClippableProduct, with no State suffix.
        /// </summary>
        public const string c_HasClippableProductState = "esri_drone2map_HasClippableProduct";

        // Tile package ouput only exists when cloud storage is enabled
        public const string c_HasTilePackageSourceOutput = "esri_drone2map_HasTilePackageSourceOutput";

        public const string c_RasterAnalyticsShareableProductsExistState = "esri_drone2map_RasterAnalyticsShareableProductsExistsState";
        public const string c_RasterShareableProductsExistState = "esri_drone2map_RasterShareableProductsExistsState";
        /// <summary>
        /// The value spells WebMap with a capital M, while the constant spells Webmap.
        /// </summary>
        public const string c_WebmapShareableProductsExistState = "esri_drone2map_WebMapShareableProductsExistsState";

        /// <summary>
        /// The value reads DynamicMosaicLayerExistsState whatever the constant's spelling, and it
        /// is a separate id from c_DynamicMosaicProductExistsState, so one can be active without
        /// the other.
        /// </summary>
        public const string c_DyanamicMosaicLayerExistsState = "esri_drone2map_DynamicMosaicLayerExistsState";

        public const string c_LasLayerExistsState = "esri_drone2map_LasLayerExistsState";
        public const string c_DSMLayerExistsState = "esri_drone2map_DSMLayerExistsState";
        public const string c_DTMLayerExistsState = "esri_drone2map_DTMLayerExistsState";
        public const string c_OrthomosaicLayerExistsState = "esri_drone2map_OrthomosaicLayerExistsState";
        /// <summary>
        /// The constant says SLPK, but the value says SceneLayer.
        /// </summary>
        public const string c_SLPKLayerExistsState = "esri_drone2map_SceneLayerExistsState";
        public const string c_GaussianSplatsLayerExistsState = "esri_drone2map_GaussianSplatsLayerExistsState";

        // In Elevation Profile Dock pane, Sets when only dem layers are selected in the map TOC
        public const string c_DEMLayerSelectedState = "esri_drone2map_DEMLayerSelectedState";

        // Base Map Layer States
        public const string c_D2MGroupLayerState = "esri_drone2map_d2mGroupLayerState";

        public const string c_ChangingSpatialReferenceState = "esri_drone2map_ChangingSpatialReferenceState";

        public const string c_IsSharingState = "esri_drone2map_IsSharingState";
        public const string c_IsGeneratingTilePackageState = "esri_drone2map_IsGeneratingTilePackage";

        // Block Adjustment States
        public const string c_OMProjectBlockAdjustedState = "esri_drone2map_OMBlockAdjustedState";
        public const string c_OMGeneratingBlockAdjustmentReportState = "esri_drone2map_OMGeneratingBlockAdjustmentReportState";
        public const string c_OMImageCollectionExistsState = "esri_drone2map_OMImageCollectionExistsState";
        /// <summary>
        /// The thermal and multispectral state values end in Project, with no State suffix.
        /// </summary>
        public const string c_OMThermalProjectState = "esri_drone2map_OMThermalProject";
        public const string c_OMMultispectralProjectState = "esri_drone2map_OMMultispectralProject";

        // Drone2Map Batch Project states
        public const string c_HasDrone2MapBatchProjectState = "esri_drone2map_HasDrone2MapBatchProjectState";

        public const string c_HasSelectedProjectInBatchJobState = "esri_drone2map_HasSelectedProjectInBatchJob";

        /// <summary>
        /// Any selection and a single selection are separate state ids, so DAML can tell one
        /// selected batch project from several.
        /// </summary>
        public const string c_HasSingleSelectedProjectInBatchJob = "esri_drone2map_HasSingleSelectedProjectInBatchJob";

        public const string c_BatchProjectHasNoProjects = "esri_drone2map_BatchProjectHasNoProjects";
        public const string c_Drone2MapProjectResettingState = "esri_drone2map_Drone2MapProjectResetting";

        public const string c_ElraVoInstalledState = "esri_d2m_elraVoInstalledState";

        ///////////
        // Constants used in both
        ///////////
        // Currently this is the fastest way to check if the hostedImagery feature is enabled on the user's portal
        public const string c_HostedImageryEnabledOnPortal = "esri_drone2map_HostedImageryEnabledOnPortal";

        // When set, only atmospheric correction and radiance options will be enabled on the D2M radiometric calibration page.
        public const string c_RadiometricQuantityChangedState = "esri_drone2map_RadiometricQuantityChangedState";

        /// <summary>
        /// Follows the naming of the states above, but its value has no State suffix.
        /// </summary>
        public const string c_PreparingInspectionSnapshotsForSharing = "esri_drone2map_PreparingInspectionSnapshotsForSharing";

        // Hard coded constants
        public const string c_WorldElevation_Terrain_Service_URL =
            "http://elevation3d.arcgis.com/arcgis/rest/services/WorldElevation3D/Terrain3D/ImageServer";

        /// <summary>
        /// A list cannot be const in C#, so the default tags live in a static field set during the
        /// type's static initialization; it holds three tags, and the IReadOnlyList type offers
        /// callers no Add or Remove.
        /// </summary>
        public static IReadOnlyList<string> c_DefaultSharingTags = new List<string>()
        {
            "Drone2Map",
            "D2M",
            "Imagery"
        };

        // DSR Named Constants
        // These are all "pro drone2map running on a cloud instance" scoped constants
        public const string c_MosaicDatasetBoundary = "Boundary";

        /// <summary>
        /// c_MosaicDatasetImage and c_FieldNameImage both hold Image but are separate constants.
        /// </summary>
        public const string c_MosaicDatasetFootprint = "Footprint";
        public const string c_MosaicDatasetSeamline = "Seamline";
        public const string c_MosaicDatasetImage = "Image";
        public const string c_Contours = "Contours";
        public const string c_Clip = "Clip";
        public const string c_Unknown = "Unknown";
        public const string c_Full = "Full";
        /// <summary>
        /// c_Thermal and c_Multispectral hold the same text as c_Product_Thermal and
        /// c_Product_Multispectral, whereas c_Pansharpened differs from c_Product_Pansharpen by its
        /// ending.
        /// </summary>
        public const string c_Rapid = "Rapid";
        public const string c_Thermal = "Thermal";
        public const string c_Multispectral = "Multispectral";
        public const string c_Panchromatic = "Panchromatic";
        public const string c_Pansharpened = "Pansharpened";
        public const string c_Mapping3D = "Mapping3D";
        public const string c_BatchProcessing = "BatchProcessing";
        public const string c_Imported = "Imported";
        public const string c_Custom = "Custom";
        /// <summary>
        /// Color ramp names include everything after the underscores, so a lookup needs the whole
        /// string.
        /// </summary>
        public const string c_DefaultDsmColorRamp = "Elevation #1_Analytical_2";
        public const string c_DefaultThermalColorRamp = "Inferno_Sequential_2";

        // GDB Rasters and attributes used
        public const string c_RasterType_GeometricFunctionParameters = "GeometricFunctionParameters";

        /// <summary>
        /// Raster type property keys. lon, lat, alt, omega, phi and kappa are lowercase, while the
        /// image field names further down start with a capital (Omega, Phi, Kappa), so each set
        /// keeps its own constants.
        /// </summary>
        public const string c_RasterType_DEM = "DEM";
        public const string c_RasterType_ConstantZ = "ConstantZ";
        public const string c_RasterType_OrientationParameters = "OrientationParameters";
        public const string c_RasterType_CameraProperties = "CameraProperties";
        public const string c_RasterType_CameraID = "CameraID";
        public const string c_RasterType_Lon = "lon";
        public const string c_RasterType_Lat = "lat";
        public const string c_RasterType_Alt = "alt";
        public const string c_RasterType_Omega = "omega";
        public const string c_RasterType_Phi = "phi";
        public const string c_RasterType_Kappa = "kappa";
        public const string c_RasterType_PerImageParams = "PerImageParams";
        public const string c_RasterType_EstimatedFlightHeight = "EstimatedFlightHeight";
        public const string c_RasterType_IsAltitudeFlightHeight = "IsAltitudeFlightHeight";

        public const string c_RasterType_Make = "Make";
        public const string c_RasterType_Model = "Model";
        public const string c_RasterType_CurrentParameters = "CurrentParameters";
        public const string c_RasterType_GPSSRS = "GPSSRS";
        public const string c_RasterType_ActiveItemTemplate = "ActiveItemTemplate";
        public const string c_RasterType_RadiometricQuantityType = "RadiometricQuantityType";
        public const string c_RasterType_PanelReflectanceFactors = "PanelReflectanceFactors";

        // Folder Conventions
        public const string c_FolderInspection = "Inspection";

        public const string c_FolderResults = "Results";
        public const string c_FolderControlSwatches = "ControlSwatches";
        public const string c_FolderCameraModelData = "CameraModel";
        public const string c_FolderBlockAdjustmentInfo = "BlockAdjustment";

        public const string c_FolderSurfaceReconstruction = "SurfaceRecon";
        public const string c_FolderVirtualRasters = "VirtualRasters";
        public const string c_FolderImageFilters = "ImageFilters";
        /// <summary>
        /// Each folder name is a single path segment with no separator, so Path.Combine joins them;
        /// for instance Path.Combine(root, c_FolderProducts, c_FolderDsm) ends in Products\DSM on
        /// Windows.
        /// </summary>
        public const string c_FolderProject = "Project";
        public const string c_FolderProcess = "Process";
        public const string c_FolderProducts = "Products";
        public const string c_FolderReality = "Reality";
        public const string c_FolderReport = "Report";
        public const string c_FolderThumbnails = "Thumbnails";
        public const string c_FolderAnnotations = "Annotations";
        public const string c_FolderData = "Data";

        public const string c_FolderImport = "Import";
        /// <summary>
        /// reference is lowercase, unlike most folder names here.
        /// </summary>
        public const string c_FolderReference = "reference";

        /// <summary>
        /// Same DEM text as c_DEM and c_RasterType_DEM.
        /// </summary>
        public const string c_FolderDem = "DEM";

        public const string c_FolderMosaicItemImagesExport = "MDItems";

        // Log Folder for the Logging Pane
        public const string c_FolderLogs = "Logs";

        /// <summary>
        /// 3D Mesh and DSM Mesh contain spaces; c_FolderDSMMeshUnderscore gives the underscore
        /// form, and c_3d_MeshOutputPartialName the lowercase form, 3d_mesh.
        /// </summary>
        public const string c_Folder3DMesh = "3D Mesh";
        public const string c_FolderDSMMesh = "DSM Mesh";
        public const string c_FolderDSMMeshUnderscore = "DSM_Mesh";
        public const string c_FolderContours = "contours";
        public const string c_FolderMesh = "Mesh";
        public const string c_FolderSlpk = "SLPK";
        /// <summary>
        /// On Windows' default case-insensitive file system, SLPK and slpk name the same folder; as
        /// text they are different and compare equal only under a case-insensitive comparison.
        /// </summary>
        public const string c_FolderSlpkLower = "slpk";
        public const string c_Folder3DTiles = "3d_tiles";
        public const string c_FolderOSGB = "OSGB";
        public const string c_FolderOBJ = "OBJ";
        public const string c_FolderDAE = "DAE";

        public const string c_FolderPointCloud = "PointCloud";
        /// <summary>
        /// PointCloud and Point_Cloud differ by an underscore, so they are different folders even
        /// on a case-insensitive file system.
        /// </summary>
        public const string c_FolderPointCloudUnderscore = "Point_Cloud";
        public const string c_FolderLAS = "LAS";
        public const string c_FolderMergedLAS = "las_merged";
        public const string c_FolderZLAS = "ZLAS";

        public const string c_FolderLASLower = "las";
        public const string c_FolderTifLower = "tif";
        public const string c_FolderOBJLower = "obj";
        public const string c_FolderOSGBLower = "osgb";
        public const string c_ClipLower = "clip";

        public const string c_FolderDSMShadedRelief = "DSMShadedRelief";
        public const string c_FolderDTMShadedRelief = "DTMShadedRelief";
        public const string c_FolderTilePackages = "TilePackages";

        public const string c_FolderHillshade = "Hillshade";
        public const string c_FolderDsm = "DSM";
        /// <summary>
        /// shaded_relief is lowercase with an underscore, unlike DSMShadedRelief and
        /// DTMShadedRelief above.
        /// </summary>
        public const string c_FolderShadedRelief = "shaded_relief";
        public const string c_FolderDtm = "DTM";
        public const string c_FolderNDVI = "NDVI";

        // Orthomosaic
        public const string c_FolderDynamicMosaic = "DynamicMosaic";

        // Elevation source Folder for the Copied composite elevation
        public const string c_FolderElevationSource = "ElevationSource";

        public const string c_FolderBackup = "backup";
        public const string c_ImageCollection = "ImageCollection";
        public const string c_FolderTiles = "Tiles";
        public const string c_FolderGaussianSplats = "Gaussian_Splats";

        // Names of objects used in code
        public const string c_ProjectAreaFCName = "ProjectArea";

        /// <summary>
        /// In a regular C# string, \\ is one backslash, so each value is the feature dataset
        /// Image_Mensuration, one backslash, then the feature class inside it; the NoFD variants
        /// below hold only the part after the backslash.
        /// </summary>
        public const string c_MensurationPointsFCName = "Image_Mensuration\\Point_Measurements";
        public const string c_MensurationLinesFCName = "Image_Mensuration\\Line_Measurements";
        public const string c_MensurationPolygonsFCName = "Image_Mensuration\\Polygon_Measurements";

        public const string c_MensurationPointsFCNameNoFD = "Point_Measurements";
        public const string c_MensurationLinesFCNameNoFD = "Line_Measurements";
        public const string c_MensurationPolygonsFCNameNoFD = "Polygon_Measurements";

        /// <summary>
        /// The temporary point and line names hold the same text as the NoFD names above, while the
        /// area and volume names have no counterpart there.
        /// </summary>
        public const string c_TempMensurationPointsFCName = "Point_Measurements";
        public const string c_TempMensurationLinesFCName = "Line_Measurements";
        public const string c_TempMensurationAreasFCName = "Area_Measurements";
        public const string c_TempMensurationVolumesFCName = "Volume_Measurements";

        // Elevation Sources
        public const string c_EGM_84_GEOID_NAME = "EGM 84 Geoid";
        public const string c_EGM_96_GEOID_NAME = "EGM 96 Geoid";
        public const string c_EGM_2008_GEOID_NAME = "EGM 2008 Geoid";
        public const string c_WGS_84_GEOID_NAME = "WGS 84";

        /// <summary>
        /// Matches the WorldElevation3D/Terrain3D part of the terrain service address above; keep
        /// the two in step if either changes.
        /// </summary>
        public const string c_Default_Elevation_Source_Name = "WorldElevation3D/Terrain3D";

        // Raster type properties
        public const string c_RasterType_RedEdge = "RedEdge";

        public const string c_RasterType_FrameCameraBuilder = "FrameCameraBuilder";
        public const string c_RasterType_CameraTable = "CameraTable";
        public const string c_RasterType_Frame_Camera = "Frame Camera";
        public const string c_RasterType_FrameCameraTablePath = "FrameCameraTablePath";
        /// <summary>
        /// Both art.xml values already include their suffix, so no extension should be appended to
        /// them.
        /// </summary>
        public const string c_RasterType_Frame_Camera_ART = "Frame Camera.art.xml";
        public const string c_RasterType_Drone_ART = "Drone.art.xml";
        public const string c_RasterType_CameraFile = "CameraFile";
        public const string c_RasterType_UseDEM = "UseDEM";

        // Color ramps
        public const string c_ColorRamp_Style_Key = "ArcGIS Colors";

        public const string c_ColorBrewer_StyleProjecItemName = "ColorBrewer Schemes (RGB)";
        public const string c_Red_to_Green_ColorRamp = "Red to Green_Diverging_2";
        public const string c_Plasma_ColorRamp = "Plasma_Sequential_2";

        // Layer types
        public const string c_OpenStreetMap = "OpenStreetMap";

        public const string c_ArcGISTiledMapServiceLayer = "ArcGISTiledMapServiceLayer";
        public const string c_IntegratedMeshLayer = "IntegratedMeshLayer";
        public const string c_PointCloudLayer = "PointCloudLayer";
        /// <summary>
        /// The value is singular, GaussianSplatLayer.
        /// </summary>
        public const string c_GaussianSplatsLayer = "GaussianSplatLayer";
        /// <summary>
        /// Unlike the other layer type values, this one contains a space: Tile Layer.
        /// </summary>
        public const string c_DisplayTyleTileLayer = "Tile Layer";
        public const string c_ArcGISTiledImageServiceLayer = "ArcGISTiledImageServiceLayer";
        public const string c_ArcGISImageServiceLayer = "ArcGISImageServiceLayer";
        public const string c_ArcGISDynamicMapServiceLayer = "ArcGISDynamicMapServiceLayer";
        public const string c_ArcGISFeatureLayer = "ArcGISFeatureLayer";
        public const string c_VectorTileLayer = "VectorTileLayer";

        // GCP XML Values
        // sync red/green flag counts in PM dock pane
        public const string c_RE_FieldNameProgress = "Progress";

        /// <summary>
        /// Three constants hold Status (c_RE_FieldNameStatus, c_FieldNameStatus and
        /// c_FieldNameGcpStatus), and c_FieldNameGcpType shares Type with c_FieldNameType further
        /// down.
        /// </summary>
        public const string c_RE_FieldNameStatus = "Status";

        // GCP XML Values
        public const string c_FieldNameAccX = "AccX";

        public const string c_FieldNameAccY = "AccY";
        public const string c_FieldNameAccZ = "AccZ";
        public const string c_FieldNameV1 = "V1";
        public const string c_FieldNameV2 = "V2";

        public const string c_FieldNameStatus = "Status";
        /// <summary>
        /// OBJECTID is uppercase, the name geodatabases give the object id field by default.
        /// </summary>
        public const string c_FieldNameObjectID = "OBJECTID";

        /// <summary>
        /// Data is also the text of the folder constant c_FolderData; the two are separate
        /// constants.
        /// </summary>
        public const string c_FieldNameData = "Data";

        public const string c_FieldNameLatitude = "Latitude";
        public const string c_FieldNameLongitude = "Longitude";
        public const string c_FieldNameAltitude = "Altitude";
        public const string c_FieldNameElevation = "Elevation";
        public const string c_FieldNameImage = "Image";
        public const string c_FieldNameDateTaken = "DateTaken";
        public const string c_FieldNameFile = "File";
        public const string c_FieldNameFromImage = "FromImage";
        public const string c_FieldNameToImage = "ToImage";
        public const string c_FieldNameAdjusted = "Adjusted";
        public const string c_FieldNameEnabled = "Enabled";
        public const string c_FieldNameGroupName = "GroupName";
        public const string c_FieldNameCalibrated = "Calibrated";

        /// <summary>
        /// ProjectId and ImageCount have no space, unlike c_BatchProjectID (Project Id) and
        /// c_ImageCount (Image Count) further down, which are separate values.
        /// </summary>
        public const string c_FieldNameProjectId = "ProjectId";
        public const string c_FieldNameGcpId = "GcpId";
        public const string c_FieldNameImageCount = "ImageCount";
        public const string c_FieldNameProjectName = "ProjectName";
        public const string c_FieldNameGcpStatus = "Status";
        public const string c_FieldNameImageLinks = "ImageLinks";
        public const string c_FieldNameGcpType = "Type";

        // GCP_MTP XML Values
        public const string c_FieldNameLabel = "Label";

        // Map Note xml values
        public const string c_FieldNameNoteText = "TextString";

        public const string c_FieldNameNoteName = "Name";
        public const string c_FieldNameNoteNotes = "Notes";
        public const string c_FieldNameTag = "Tag";

        // Measurement XML Values
        public const string c_FieldNameCoordinateX = "CoordinateX";

        public const string c_FieldNameCoordinateY = "CoordinateY";
        public const string c_FieldNameCoordinateZ = "CoordinateZ";
        public const string c_FieldNameMeasurement = "Measurement";
        public const string c_FieldNameSegmentID = "SegmentID";
        public const string c_FieldNameLinearUnit = "LinearUnit";
        public const string c_FieldNameArea = "Area";
        public const string c_FieldNamePerimeter = "Perimeter";

        /// <summary>
        /// Cut and fill volumes are separate fields, while both share a single volume unit field.
        /// </summary>
        public const string c_FieldNameCutVolume = "CutVolume";
        public const string c_FieldNameFillVolume = "FillVolume";
        public const string c_FieldNameVolumeUnit = "VolumeUnit";
        public const string c_FieldNameProfile = "Profile";
        public const string c_FieldNameType = "Type";

        public const string c_FieldNameMinZ = "MinZ";
        public const string c_FieldNameMaxZ = "MaxZ";
        public const string c_FieldNameAveZ = "AveZ";
        public const string c_FieldNameDistance = "Distance";
        public const string c_FieldNameSource = "Source";
        public const string c_FieldNameColor = "Color";

        public const string c_BatchProjectID = "Project Id";
        public const string c_ImageCount = "Image Count";

        // Image collection constants (Includes Image Templates on Image summary tables)
        // Including oragnization here, used in regular processing and remote sensing template processing
        public const string c_FieldNameObliquenessAngle = "ObliquenessAngle";

        /// <summary>
        /// ImageID uses a capital ID, whereas c_FieldNameProjectId and c_FieldNameGcpId use Id.
        /// </summary>
        public const string c_FieldNameImageId = "ImageID";
        public const string c_FieldNameCategory = "Category";
        public const string c_FieldNameVersion = "Version"; // this "Version" field is an "0/1/2" number column
        public const string c_FieldNameTimestamp = "Timestamp"; // Not in the image summary or template for NDI, and PM XML storage bumps off the Z
        /// <summary>
        /// The trailing underscore is part of the field name.
        /// </summary>
        public const string c_FieldNameCount_ = "COUNT_";
        /// <summary>
        /// HasOPK, like HasYPR below, is a flag column beside the angle fields; these flag
        /// constants have no c_FieldName prefix.
        /// </summary>
        public const string c_HasOPK = "HasOPK";
        public const string c_FieldNameOmega = "Omega";
        public const string c_FieldNamePhi = "Phi";
        public const string c_FieldNameKappa = "Kappa";

        public const string c_HasYPR = "HasYPR";
        /// <summary>
        /// The yaw, pitch and roll values carry a YPR prefix (YPRYaw, YPRPitch, YPRRoll), which the
        /// constant names leave out.
        /// </summary>
        public const string c_FieldNameYaw = "YPRYaw";
        public const string c_FieldNamePitch = "YPRPitch";
        public const string c_FieldNameRoll = "YPRRoll";

        /// <summary>
        /// By the rule beside each flag, an accuracy of 0 still gives 1; only a negative one, such
        /// as -1, gives 0.
        /// </summary>
        public const string c_HasXYAccuracy = "HasXYAcc"; // (XYAccuracy >= 0 ? 1 : 0)
        public const string c_HasRTKAccuracy = "HasRTKAcc"; // (RTKAccuracy >= 0 ? 1 : 0)
        public const string c_HasZAccuracy = "HasZAcc"; // (ZAccuracy >= 0 ? 1 : 0)

        // Catalog Dataset constants
        public const string c_FieldCatalogDatasetDate = "cd_date";

        // In the D2M data model, yes/no fields are stored as a string and should be parsed for initialization and set as string values
        public const string c_FieldValueTrue = "True";

        /// <summary>
        /// These match what bool.ToString() returns in .NET, so true.ToString() equals
        /// c_FieldValueTrue; bool.Parse accepts either text whatever its casing and throws on
        /// anything else, such as Yes or 1.
        /// </summary>
        public const string c_FieldValueFalse = "False";
        public const string c_FieldStatusDefaultValue = "StatusDefault";
        public const string c_NoteTextDefaultText = "Text";

        // Raster Indices
        public const string c_RI_NDVI = "esri_rasterIndex_NDVI";
        /// <summary>
        /// Raster index ids share one prefix and end in the index abbreviation; NDVI is a prefix of
        /// NDVIre, so a StartsWith test for the first also matches the second.
        /// </summary>
        public const string c_RI_SAVI = "esri_rasterIndex_SAVI";
        public const string c_RI_TSAVI = "esri_rasterIndex_TSAVI";
        public const string c_RI_MSAVI = "esri_rasterIndex_MSAVI";
        public const string c_RI_GNDVI = "esri_rasterIndex_GNDVI";
        public const string c_RI_NDVIre = "esri_rasterIndex_NDVIre";

        // Content types supported when retrieved via other APIs
        public const string c_PortalTypeImageService = "portal_url_imageservice";

        public const string c_LayerCustomDataTag_RemovedInternal = "layer_removed_internal";

        public const string c_CellSize = "CellSize";

        // Product Generation
        public const string c_AllowedMosaicMethod = "None;Center;NorthWest;LockRaster;ByAttribute;Nadir;Viewpoint;Seamline";

        /// <summary>
        /// The default must be one of the methods listed just above; splitting that list on ';'
        /// gives eight: None, Center, NorthWest, LockRaster, ByAttribute, Nadir, Viewpoint and
        /// Seamline, the last of which is the default.
        /// </summary>
        public const string c_DefaultMosaicMethod = "Seamline";
        public const string c_DefaultMosaicOperation = "BLEND";
        public const string c_DefaultApplyCC = "APPLY";
        /// <summary>
        /// The only double in the class; the code does not state its unit.
        /// </summary>
        public const double c_DefaultBlendWidth = 10.0;
        /// <summary>
        /// Tiles default to FIRST while the ordinary mosaic defaults to BLEND.
        /// </summary>
        public const string c_DefaultTileMosaicOperation = "FIRST";

        /// <summary>
        /// Three constants hold 5773 (the source image and project vertical WKIDs and
        /// c_EGM96_WKID), and the RTK source WKID and c_WGS1984_WKID both hold 115700; each is
        /// separate, so changing the project default leaves the source image value as it was.
        /// </summary>
        public const int c_SOURCE_IMAGE_VERTICAL_WKID = 5773;  // EGM96
        public const int c_SOURCE_IMAGE_RTK_VERTICAL_WKID = 115700; // WGS84 Ellipsoidal Height
        public const int c_PROJECT_VERTICAL_WKID = 5773;  // EGM96
        public const int c_EGM96_WKID = 5773;  // EGM96
        public const int c_EGM2008_WKID = 3855;  // EGM2008

        public const int c_WGS1984_WKID = 115700;  // WGS 1984 Ellipsoid Height

        public const string c_LZ77 = "LZ77"; // not used
        /// <summary>
        /// Compression, resampling and overwrite keywords are uppercase text as geoprocessing tools
        /// take them.
        /// </summary>
        public const string c_LZW = "LZW";
        public const string c_JPEG = "JPEG";
        public const string c_JPEG_YCbCr = "JPEG_YCbCr";

        public const string c_DefaultRasterCompression = c_LZW;

        public const string c_BILINEAR = "BILINEAR";
        public const string c_OVERWRITE = "OVERWRITE";
        public const string c_SKIP_FIRST = "SKIP_FIRST";

        /// <summary>
        /// c_DefaultRasterCompression is defined from c_LZW and follows it, but this default
        /// repeats the text BILINEAR and does not follow c_BILINEAR.
        /// </summary>
        public const string c_DefaultResamplingMethod = "BILINEAR";

        // Mesh names;
        public const string c_Mesh_SLPK = "slpk";

        /// <summary>
        /// c_Mesh_SLPK equals c_FolderSlpkLower and c_Mesh_3DTiles equals c_Folder3DTiles, while
        /// c_Mesh_DAE is lod_dae rather than dae.
        /// </summary>
        public const string c_Mesh_3DTiles = "3d_tiles";
        public const string c_Mesh_DAE = "lod_dae";
        public const string c_Mesh_OBJ = "obj";
        public const string c_Mesh_OSGB = "osgb";
        public const string c_Mesh_PLy = "ply";

        // Sketch Tool
        public const string c_esri_editing_SketchPolygonTool = "esri_editing_SketchPolygonTool";

        // Explore tool
        public const string c_esri_mapping_exploreTool = "esri_mapping_exploreTool";

        public const string c_ExportSoureMapName = "exportsource";

        // OMWP JSON Outputs
        public const string c_MessageLabelWarning = "Warning";

        public const string c_MessageLabelError = "Error";
        public const string c_MessageLabelInformation = "Information";

        /// <summary>
        /// Short JSON keys looked up by exact text; Newtonsoft's JObject indexer is case-sensitive
        /// and returns null for a missing key, so after a value changes, JSON written with the old
        /// key reads as absent rather than failing.
        /// </summary>
        public const string c_OutputTypesJsonAttribute = "oTypes";
        public const string c_TypeJsonAttribute = "type";
        public const string c_OutputsJsonAttribute = "outputs";
        public const string c_OutputSettingsJsonAttribute = "oSettings";
        public const string c_AdvancedParamsJsonAttribute = "aParams";
        public const string c_DataTypeJsonAttribute = "dType";
        public const string c_UnknownJsonAttribute = "unk";
        public const string c_ProcessingStateJsonAttribute = "procState";
        public const string c_AuxJsonAttribute = "aux";
        public const string c_PathJsonAttribute = "path";
        public const string c_IdJsonAttribute = "id";
        /// <summary>
        /// o_path is the only key here with an underscore.
        /// </summary>
        public const string c_OriginatingPathJsonAttribute = "o_path";

        public const string c_FC_Metadata_SharedStorage = "SharedStorage";
        public const string c_FC_Metadata_CatalogType = "CatalogType";
        /// <summary>
        /// The value is abbreviated to CreaDate, while the constant says CreateDate.
        /// </summary>
        public const string c_FC_Metadata_CreateDate = "CreaDate";

        // Product types
        public const string c_Product_RGB = "RGB";

        public const string c_Product_Multispectral = "Multispectral";
        public const string c_Product_Thermal = "Thermal";
        public const string c_Product_Panchromatic = "Panchromatic";
        /// <summary>
        /// Pansharpen here, while c_Pansharpened above ends in -ed; they are different values.
        /// </summary>
        public const string c_Product_Pansharpen = "Pansharpen";

        // From Common for Sharing with sanity check
        public const string c_Portal_DisplayType_Feature_Layer = "feature layer";

        /// <summary>
        /// Portal display types are lowercase with spaces; a Contains test for tile layer does not
        /// match tiled imagery layer, since the words differ.
        /// </summary>
        public const string c_Portal_DisplayType_Tiled_Imagery_Layer = "tiled imagery layer";
        public const string c_Portal_DisplayType_Tile_Layer = "tile layer";
        public const string c_Portal_DisplayType_Scene_Layer = "scene layer";
        public const string c_Portal_DisplayType_Elevation_Layer = "elevation layer";

        //Window Ids
        public const string c_Window_ID_Image_Links_Editor = "d2m_image_links_editor_win"; // Must match config.daml
    }
}

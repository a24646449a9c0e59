/*
 * Declares the enums that classify a drone project: its type, kinds of stored data, folders,
 * views, log line sources, and map note and measurement shapes. IDroneProject, the main contract,
 * extends IDroneProjectCore. It gathers a project's file and folder paths, coordinate systems,
 * images, control points, image links, camera parameters, and outputs with their settings.
 * Parameters and output settings follow Get/Set/Remove patterns, and their boolean flags choose
 * whether each change is saved right away. Folder lookups go through GetProjectFolderPath with a
 * ProjectFolderType.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Camera.Model;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.Geolocation.Model;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project.Templates;
using ServiceContracts;
using ArcGIS.Desktop.Drone2Map.Util;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Project
{
  /// <summary>
  /// BatchProject is set to 0, so an unset ProjectType field reads as BatchProject; Project is 1.
  /// </summary>
  internal enum ProjectType
  {
    BatchProject = 0,
    Project
  }

  /// <summary>
  /// Kinds of data a project keeps. Values are implicit from 0 in declaration order, so inserting a
  /// member shifts every later value.
  /// </summary>
  internal enum ProjectDataType
  { 
    ProcessingPIDFile,
    MTP,
    ImageLinks,
    EstimateImageLinks,
    Images,
    Control,
    ProcessingOptions,
    OutputSettings,
    ProjectSync,
    ProjectFile,
    BatchProjectFile,
    ImportedTemplate,
    CameraCalibration,
    RFT,
    Data
  }

  /// <summary>
  /// Folder kinds that GetProjectFolderPath resolves to paths. Values are implicit, so adding a
  /// member anywhere but the end renumbers every member after it, including the 3D-specific group.
  /// </summary>
  internal enum ProjectFolderType
  {
    SurfaceReconstruction,
    BlockAdjustmentDSM,
    BlockAdjustmentInfo,
    CameraModelData,

    VirtualRasters,
    Thumbnails,
    InternalLogs,
    GcpSwatches,
    ReferenceDem,

    //product folders
    Ortho,
    OrthoClip,
    Dem,
    Dsm,
    DsmClip,
    DsmContoursShp,
    DtmContoursShp,
    DsmContoursShpClip,
    DtmContoursShpClip,
    Dtm,
    DtmClip,
    DynamicMosaic,
    Mesh,
    ThreeDTilesMesh3D,
    OSGBMesh3D,
    OBJMesh3D,
    DAEMesh3D,
    MeshDSM,
    ThreeDTilesMeshDSM,
    OSGBMeshDSM,
    OBJMeshDSM,
    DAEMeshDSM,

    Hillshade,
    DsmHillshade,
    DtmHillshade,
    Ndvi,

    //Report
    ReportHTML,
    ReportPDF,
    ReportContents,

    Config,

    //base
    Project,
    Process,
    Product,

    //3d specific
    Product3D,
    Product2D,
    Pdf3D,
    PlyPointCloud,
    PlyMesh,
    Dxf,
    Osgb,
    Obj,
    PointCloud,
    PointCloudLas,
    MergedPointCloudLas,
    OsgbDSM,
    Fbx,
    Xyz,
    Logs,
    Process2D,
    Process3D,
    DynamicMosaicPointCloud,
    MeshClip,
    MeshDSMClip,
    PointCloudClip,
    ImageFilters,
    ElevationSource,
    SURETileMosaicDataset,
    DsmShadedRelief,
    DtmShadedRelief,
    DsmShadedReliefClip,
    DtmShadedReliefClip,
    TilePackages,
    InspectionData,
    InspectionReport,
    DsmPointCloud,
    MergedDSMPointCloudLas,
    DsmPointCloudClip,
    DsmPointCloudLAS,
    PointCloudLASClip,
    DsmPointCloudLASClip
  }

  /// <summary>
  /// View2D is 0 and so the default view.
  /// </summary>
  internal enum ProjectView
  {
    View2D = 0,  
    View3D
  }

  /// <summary>
  /// Processing through Inspection take 0 to 10 in order. LIDAR is pinned at 2401, so members added
  /// before it leave its value unchanged.
  /// </summary>
  internal enum ProjectWorkflowCategory
  { 
    Processing,
    Product,
    Import,
    Sharing,
    Clipping,
    Misc,
    Control,
    GP,
    Project,
    Batch,
    Inspection,
    /// <summary>Lines of the point cloud (LAS) work, which the batch project keeps out of its running job's log (no number is given in the code).</summary>
    LIDAR = 2401
  }
  /// <summary>
  /// Point, Line and Polygon hold 0 to 2 here and in MensurationType; Text at 3 has no
  /// MensurationType match.
  /// </summary>
  internal enum MapNotesType
  { 
    Point,
    Line,
    Polygon,
    Text
  }

  internal enum MensurationType
  {
    Point,
    Line,
    Polygon
  }

  /// <summary>
  /// Through IDroneProjectCore an implementation must also supply InitializeProjectFolders.
  /// </summary>
  internal interface IDroneProject : IDroneProjectCore
  {
    DroneProjectRasterTypeConfiguration RasterTypeConfiguration { get; set; }

    string ProcessingOptionsTemplatePath { get; }

    void ReloadTemplate();

    Task SynchronizeImageAccuracyProcessingOptionsAsync();

    /// <summary>
    /// The advanced parameter methods work as a set: Set takes any object, Get returns the value as
    /// a string, Has checks presence and Remove drops it. saveProject, true by default, chooses
    /// whether the change is saved at once.
    /// </summary>
    void RemoveAdvancedProjectParameter(AdvancedProjectParametersEnum param, bool saveProject = true);

    void SetAdvancedProjectParameter(AdvancedProjectParametersEnum param, object value, bool saveProject = true);

    bool HasAdvancedProjectParameter(AdvancedProjectParametersEnum param);

    string GetAdvancedProjectParameter(AdvancedProjectParametersEnum param);

    Task<bool> SetStateForImagesAsync(IEnumerable<IImageInfo> images, ImageStatusEnum statusEnum);

    event EventHandler<ProjectImagesCollectionChangedEventArgs> ProjectImagesCollectionChanged;
    
    string ProjectSyncFilePath { get; }

    Task OnBeforeSharingStartAsync();

    Task OnSharingEnd();

    ProcessingEngineEnum ProcessingEngine { get; } 

    bool BlockSave { get; set; }
    
    bool IsCreating { get; set; }

    /// <summary>
    /// True while the mosaic dataset's items are being exported; the export tasks run only then.
    /// </summary>
    bool IsMosaicDatasetItemsExportProcessing { get; set; }

    string Version { get; }

    /// <summary>
    /// Both coordinate system setters take an optional SpatialReference that defaults to null and
    /// report success as a bool. WillProjectCoordinateSystemChangeClearProjectData is a separate
    /// check a caller can make before changing the project one.
    /// </summary>
    Task<bool> SetProjectCoordinateSystemAsync(SpatialReference sr = null, bool showLoadingDialog = true); 

    Task<bool> SetSourceImageCoordinateSystemAsync(SpatialReference sr = null, bool allowRecreateFlightData = true);

    bool HasOutputClippedProduct { get; }

    bool IsGPSSourceAltered { get; } 

    Task LoadAuxProjectDataFromFileAsync();
       
    Task<Envelope> GetProjectExtentAsync();

    bool HasFlightFeatureClasses { get; }

    string AnnotationPath { get; }

    string ThumbnailPath { get; }

    string GroundControlJsonPath { get; }

    string ImageLinksEstimatesJsonPath { get;  }

    string ImageLinksJsonPath { get; }

    ProductOutputFormatsEnum OutputRasterFormat { get; }

    string ImagesJsonPath { get; }

    string ProjectDataPath { get; }

    string VirtualRasterFolder { get; }

    string InspectionFolder { get; }

    string InspectionDataFolder { get; }

    string ReferenceDemFolder { get; }

    Task InitializeProjectAsync();

    string QualityReportFolder { get; }
     
    /// <summary>
    /// Same Get/Set/Remove pattern as the advanced parameters, but keyed by ProjectParametersEnum,
    /// and with no Has counterpart.
    /// </summary>
    string GetProjectParameter(ProjectParametersEnum param);

    void RemoveProjectParameter(ProjectParametersEnum param, bool saveProject = true);

    void SetProjectParameter(ProjectParametersEnum param, object value, bool saveProject = true);

    SpatialReference ProjectSpatialReference { get; }

    Drone2MapTemplate Template { get; set; }

    IReadOnlyList<ProjectImageInfo> ProjectImages { get; }

    string GetProductExtension(IProjectOutput projectOutput);

    SpatialReference SourceImageSpatialReference { get; }

    string Name { get; }

    string ProductsFolder { get; }

    string ProjectFolder { get; set; }

    string ProjectFilePath { get; }

    string ProjectDataGdbPath { get; set; }

    string ProcessingLogFolder { get; }

    string DisplayLogPath { get; }

    string GcpSwatchesFolder { get; }

    string ProcessingFilePath { get; }

    bool SaveProjectFile();

    /// <summary>
    /// flags takes a single SaveDroneProjectFlags value, either None or SkipAllControl.
    /// </summary>
    bool Save(SaveDroneProjectFlags flags = SaveDroneProjectFlags.None);

    /// <summary>
    /// linkType selects which image link set is saved. The project keeps two, ImageLinksCollection
    /// and EstimateImageLinksCollection.
    /// </summary>
    bool SaveImageLinks(ImageLinksType linkType, bool force = false);

    bool SaveGroundControl();

    bool SaveImageInformation();

    Polygon ProcessingArea { get; set; }

    /// <summary>
    /// Three separate settable camera parameter lists: current, initial and reset.
    /// </summary>
    List<CameraParameters> CameraParameters { get; set; }

    List<CameraParameters> InitialCameraParameters { get; set; }

    List<CameraParameters> ResetCameraParameters { get; set; }

    IReadOnlyList<OutputProductInfo> EnabledOutputProductTypes { get; }

    /// <summary>
    /// Add takes a full OutputProductInfo while Remove takes only the product type, so removal is
    /// by type alone. Neither saves unless save is passed as true.
    /// </summary>
    void AddEnabledOutputProductType(OutputProductInfo info, bool save = false);

    void RemoveEnabledOutputProductType(ProjectProductTypeEnum type, bool save = false);
    
    Task<bool> RemoveProjectImagesAsync(IEnumerable<ProjectImageInfo> removeImages);

    Task<bool> AddProjectImagesAsync(IEnumerable<ProjectImageInfo> projectImages);

    //Logging methods of project.
    void Log(object msg, ProjectWorkflowCategory lineSource, ProjectLogLevel level, MessageType messageType = MessageType.Info);

    string GetOutputProductRelativePath(IProjectOutput output);

    /// <summary>
    /// A temporary file of the project with the extension: disposing it deletes the file.
    /// </summary>
    ArcGIS.Desktop.Drone2Map.FileSystem.TempFile GetTempFile(string extension);

    string GetOutputProductPath(IProjectOutput output);

    IProjectOutput GetOutputProduct(ProjectProductTypeEnum type);

    Task<AddOutputResponse> AddOutputAsync(IProjectOutput output, bool overwrite = true, bool save = true, bool useSourceFileLocation = false, bool backupBeforeOverwrite = true);

    /// <summary>
    /// Unlike AddOutputAsync, which backs up before overwriting by default, removal by default
    /// keeps files on disk and takes no backup. RemoveDependentOutputsForOutputAsync takes the same
    /// options.
    /// </summary>
    Task<bool> RemoveOutputAsync(IProjectOutput output, bool save = true, bool deleteFromDisk = false, bool backupBeforeRemove = false, string backupFolderName = null);

    Task RemoveDependentOutputsForOutputAsync(IProjectOutput output, bool save = true, bool deleteFromDisk = false, bool backupBeforeRemove = false, string backupFolderName = null);

    /// <summary>
    /// Settings are kept per product type as name-to-value maps. SetOutputProductSetting writes one
    /// entry and GetOutputProductSetting&lt;T&gt; reads it back as T. SaveOutputProductSettings
    /// saves them when saveOutputSettings was false.
    /// </summary>
    IReadOnlyDictionary<ProjectProductTypeEnum, IReadOnlyDictionary<string,object>> ReadonlyOutputProductSettings { get; }

    IList<IProjectOutput> FindOutputsByDataType(ProjectProductDataTypeEnum dataType);

    IProjectOutput FindOutput(OutputSearchParameters searchParameters);

    IReadOnlyList<IProjectOutput> ProjectOutputs { get; }

    void SetOutputProductSetting(ProjectProductTypeEnum productType, string setting, object value, bool saveOutputSettings = true);

    /// <summary>
    /// Keyed by ProjectProductDataTypeEnum rather than ProjectProductTypeEnum, even though the
    /// parameter is named productType.
    /// </summary>
    T GetOutputProductDataTypeDefaultSetting<T>(ProjectProductDataTypeEnum productType, string setting);

    T GetOutputProductSetting<T>(ProjectProductTypeEnum productType, string setting);

    void SaveOutputProductSettings();

    void SetOutputProductFormat(OutputProductInfo productInfo, ProductOutputFormatsEnum outputFormat);

    ControlPointCollection ControlPointCollection { get; }

    Task SyncControlPointDataAsync(IReadOnlyList<ControlPoint> addGcps = null, IReadOnlyList<ControlPoint> removeGcps = null);

    ImageLinkCollection ImageLinksCollection { get; }

    ImageLinkCollection EstimateImageLinksCollection { get; }

    void PruneOrphanedOutputs();

    Task ResetProjectProjectionsAsync();

    void RemoveImageLinks(IList<ImageLink> removeLinks, ImageLinksType linkType);

    void SetImportingOutputsMode(bool isImportMode);

    //Project Type Checks
    bool IsRtkProject { get; }
    bool IsRGBProject { get; }
    bool IsThermalProject { get; }
    bool IsPanchromaticProject { get; }
    bool IsMultispectralProject { get; }
    bool IsPansharpenedProject { get; }
    bool IsFishEyeProject { get; }

    Task<bool> ResetInitialProcessingStepAsync();

    IReadOnlyList<ProjectCameraOverride> CameraOverrides { get; }

    Task AddOrUpdateCameraOverrideAsync(ProjectCameraOverride cameraOverride);

    Task RemoveCameraOverrideAsync(ProjectCameraOverride cameraOverride);

    ProjectImageTagConfiguration ProjectImageTagConfiguration { get; }

    void ApplyProjectImageTagConfiguration(ProjectImageTagConfiguration configuration);

    Task<bool> WillProjectCoordinateSystemChangeClearProjectData();

    ProjectImageTagConfiguration ApplyImageTagConfigurationFromImage(ImageInfo sampleImage);

    /// <summary>
    /// Resolves a ProjectFolderType to a path. IProductAndFolderUtils declares the same lookup with
    /// the project passed as an argument.
    /// </summary>
    string GetProjectFolderPath(ProjectFolderType type);

    Task<SpatialReference> GetProjectDefaultSpatialReferenceAsync();

    void OnControlPointTypeUpdated(IList<ControlPoint> updatedControl);
    int ProjectImagesTotalGigapixels { get; }
    bool BlockDEMOutputs { get; }
  }
}

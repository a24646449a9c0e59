using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.BatchProject;
using ArcGIS.Desktop.Drone2Map.Camera.Model;
using ArcGIS.Desktop.Drone2Map.ControlPoints;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.Project.Management.Model;
using ArcGIS.Desktop.Drone2Map.Project.Model;
using ArcGIS.Desktop.Drone2Map.Project.NewProject;
using ArcGIS.Desktop.Drone2Map.Project.Options.Base;
using ArcGIS.Desktop.Drone2Map.Project.Options.Model;
using ArcGIS.Desktop.Drone2Map.Project.Templates;
using ArcGIS.Desktop.Drone2Map.Project.Templates.Export;
using ArcGIS.Desktop.Drone2Map.Processing;
using ArcGIS.Desktop.Framework.Threading.Tasks;

using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Services;

namespace ArcGIS.Desktop.Drone2Map.Workspace
{
    /// <summary>
    /// Workspace services: limits, camera models, project load and save, outputs and engine checks.
    /// </summary>
    internal interface IWorkspaceInterface
    {
        /// <summary>
        /// Returns true if a SURE .sprj file exists in the project work directory. SURE projects 
        /// are not supported in D2M.
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        bool IsProjectSUREProcessing(IDroneProject project);

        #region Properties

        /// <summary>
        /// Upper limit on a project's total size in gigapixels.
        /// </summary>
        int MaxProjectGigapixels { get; }

        /// <summary>
        /// Returns the maximum image resolution allowed (before or without downsampling used in processing). 
        /// Typically this is returned in gigapixels..
        /// </summary>
        long MaxImageResolution { get; }

        /// <summary>
        /// The maximum megapixel value for the input images in a project. 
        /// </summary>
        int MaxImageMegapixels { get; }

        /// <summary>
        /// The service reference to the control point service, friend accessible only.
        /// </summary>
        Drone2Map.ControlPoints.Utils.ControlPointService ControlPointService { get; }

        /// <summary>
        /// This can be set to allow default project product types to always be used,
        /// overriding any asset files (legacy, D2M 2.9, GC LIDAR)
        /// </summary>
        IReadOnlyList<ProjectProductTypeEnum> AlwaysAllowEnabledTypes { get; }

        #endregion

        /// <summary>
        /// Tells whether a processing step has its own options page; check this before
        /// GetOptionsCategoryForProcessingStep.
        /// </summary>
        bool ProcessingStepHasOptionsCategory(ProcessingStep processingStep);

        ProjectOptionsCategoryEnum GetOptionsCategoryForProcessingStep(ProcessingStep processingStep);
        
        /// <summary>
        /// Called before the active drone project is replaced.
        /// </summary>
        void OnDroneProjectChanging();

        /// <summary>
        /// Called before the active batch project is replaced.
        /// </summary>
        void OnDroneBatchProjectChanging();
        

        #region Properties

        /// <summary>
        /// Decides whether this camera model may be edited by the user.
        /// </summary>
        bool IsCameraModelEditable(CameraModel cameraModel);

        /// <summary>
        /// Returns false when the camera model is not removed.
        /// </summary>
        bool RemoveUserCameraModel(CameraModel cameraModel);

        #endregion

        /// <summary>
        /// Checks before opening that the engine can handle the project file.
        /// </summary>
        ProjectValidationBeforeOpenResponse IsProjectSupportedByEngine(string projectFilePath);

        /// <summary>
        /// Reads the project summary details from the file.
        /// </summary>
        DroneProjectDetails GetDroneProjectDetails(string droneProjectFilePath);

        /// <summary>
        /// Makes a fresh coordinate system parameter set for the engine.
        /// </summary>
        CoordinateSystemParameters CreateEngineCoordinateSystemParameters();

        /// <summary>
        /// Builds coordinate system parameters from their JSON form.
        /// </summary>
        CoordinateSystemParameters CreateEngineCoordinateSystemParametersFromJson(string json);

        /// <summary>
        /// Gets an unselected camera based on the image's dimensions
        /// </summary>
        /// <param name="image">Image to retrieve camera model based on height and width of dims.</param>
        /// <param name="allowCache">Forces load from asset file when true</param>
        CameraModel CameraModelFromImage(DroneProjectImage image, bool allowCache = true);

        /// <summary>
        /// Looks a camera up by id; passing allowCache as false reads it from the asset file
        /// instead.
        /// </summary>
        CameraModel CameraModelFromId(string cameraId, bool allowCache = true);

        /// <summary>
        /// Loads the selected camera for image height and width, and then the correct lens for that camera.
        /// We prompt the user to select which camera to use if more than one camera exists with
        /// those dimensions, but the same lens.
        /// 
        /// The user has the option to cancel and continue project creation, but not getting the correct
        /// selection can cause issues.
        /// </summary>
        /// <param name="height"></param>
        /// <param name="width"></param>
        /// <param name="lensType"></param>
        /// <returns></returns>
        IReadOnlyList<CameraModel> LoadCamerasForImageDimension(int height, int width, LensType lensType = LensType.Perspective);

        /// <summary>
        /// Builds an image entry from its path; when loadTags is false the image tags are not read.
        /// </summary>
        DroneProjectImage CreateProjectImage(string path, bool loadTags = true);

        /// <summary>
        /// Project name reduced to characters that are valid in a file name.
        /// </summary>
        string GetFileSafeProjectName(IDroneProject project);

        /// <summary>
        /// Projects with fewer images than this are not processed.
        /// </summary>
        int MinNumberOfImagesForProcessing { get; }

        /// <summary>
        /// Default file name for an output product of the project.
        /// </summary>
        string GetDefaultOutputProductFileName(IDroneProject project, IProjectOutput output);

        /// <summary>
        /// Returns false when the image information is not saved.
        /// </summary>
        bool SaveProjectImageInformation(IDroneProject project);

        /// <summary>
        /// True when the project is being processed elsewhere, so it must not be started here.
        /// </summary>
        bool IsProjectProcessingElsewhere(IProcessingProject project);

        /// <summary>
        /// Checks an output type string against the known types.
        /// </summary>
        bool IsValidOutputType(string outputType);

        /// <summary>
        /// Checks the application defaults at startup.
        /// </summary>
        void ValidateApplicationDefaults();

        /// <summary>
        /// Reads flight data from a file path.
        /// </summary>
        DroneProjectFlightData LoadFlightImageInfo(string flightDataPath);
        /// <summary>
        /// Reads the flight data belonging to a project.
        /// </summary>
        DroneProjectFlightData LoadProjectFlightData(IDroneProject project);

        /// <summary>
        /// Same data as LoadProjectFlightData, wrapped so the UI can bind to changes.
        /// </summary>
        ObservableDroneProjectFlightData LoadObservableProjectFlightData(IDroneProject project);

        /// <summary>
        /// Async load the control points for a project.
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        Task<ControlPointCollection> LoadProjectControlAsync(IDroneProject project);

        /// <summary>
        /// When outputFile is null, the project's default location is used.
        /// </summary>
        bool SaveGroundControl(IDroneProject project, string outputFile = null);

        /// <summary>
        /// Saves image links, Linked by default; force writes them even if nothing changed.
        /// </summary>
        bool SaveImageLinks(IDroneProject project, ImageLinksType linkType = ImageLinksType.Linked, bool force = false);

        /// <summary>
        /// Saves a batch project to the given path.
        /// </summary>
        bool SaveBatchProject(string filePath, DroneBatchProject batchProject);

        /// <summary>
        /// Saves a drone project to the given path.
        /// </summary>
        bool SaveProject(string filePath, IDroneProject project);

        /// <summary>
        /// Reads the project file as a string, upgrading its format when attemptUpgrade is true.
        /// </summary>
        string GenerateDroneProjectLoadString(string filePath, bool attemptUpgrade = true);

        /// <summary>
        /// Map layer name for an output; GetProductForLayerName maps it back.
        /// </summary>
        string GetLayerNameForProduct(IProjectOutput output);

        /// <summary>
        /// Reverse lookup of GetLayerNameForProduct.
        /// </summary>
        ProjectProductTypeEnum GetProductForLayerName(string layerName);

        /// <summary>
        /// Creates an empty output for the product type.
        /// </summary>
        ProjectOutput CreateOutput(ProjectProductTypeEnum projectType);

        /// <summary>
        /// Synchronous load with optional upgrade of the file format.
        /// </summary>
        IDroneProject LoadDroneProjectObject(string filePath, bool attemptUpgrade = true);

        /// <summary>
        /// Synchronous load of a batch project.
        /// </summary>
        IDroneBatchProject LoadDroneBatchProjectObject(string filePath);

        /// <summary>
        /// Load the base project object; in the UI client context where it is called perhaps 
        /// notifying that the project is changed externally, so do forced notifications.
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        Task<IDroneProject> LoadDroneProjectAsync(string filePath);

        /// <summary>
        /// Loads the drone Batch project asynchronously.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>DroneBatchProject.</returns>
        Task<IDroneBatchProject> LoadBatchProjectAsync(string filePath);

        /// <summary>
        /// Performs the heavyweight operation of creating a new drone to map project.
        /// </summary>
        /// <param name="param">The CreateProjectParameters object passed in from UI.</param>
        /// <param name="proProject">Reference to the current Pro Project.
        /// This is necessary because when this is called from UI the WorkspaceInterface may not be able to determine the correct
        /// project to operate upon.</param>
        /// <param name="progSource">The progress source.</param>
        /// <returns>IDroneProject.</returns>
        Task<IDroneProject> CreateDroneProjectAsync(CreateDrone2MapProjectParameters param,
                                                    ArcGIS.Desktop.Core.Project proProject, ProgressorSource progSource);

        /// <summary>
        /// Performs the primary action of creating an asynchronous drone batch project.
        /// </summary>
        /// <param name="param">The CreateBatchProjectParameters object passed in from the UI.</param>
        /// <param name="progSource">The progress source.</param>
        /// <returns>DroneBatchProject.</returns>
        Task<IDroneBatchProject> CreateBatchProjectAsync(CreateDrone2MapBatchProjectParameters param,
                ArcGIS.Desktop.Core.Project proProject, ProgressorSource progSource);

        /// <summary>
        /// Handle any updates or changes to cameras.json before loading in other areas.
        /// </summary>
        /// <param name="project"></param>
        /// <param name="saveObject"></param>
        void OnBeforeSaveSerialize(IDroneProject project, JObject saveObject);

        /// <summary>
        /// Batch project version of the hook that adjusts JSON before it is saved.
        /// </summary>
        void OnBeforeSaveSerialize(IDroneBatchProject batchProject, JObject saveObject);

        /// <summary>
        /// Parses an output token; allowUnknownInference lets an unrecognized type be inferred
        /// instead of rejected.
        /// </summary>
        IProjectOutput ParseProjectOutputJson(JToken tok, JsonSerializer serializer, 
                                              bool allowUnknownInference = true);

        /// <summary>
        /// Template applied to new projects.
        /// </summary>
        Drone2MapTemplateEnum DefaultTemplate { get; }

        /// <summary>
        /// Check if "this" image is supported by "this" engine - the core processing instance.
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        ImageValidationResponse CheckImagesForEngineSupport(IEnumerable<ProjectImageInfo> images);

        /// <summary>
        /// This method allows the workspace's ITemplateImporterExporter 
        /// instance to be added too. The interface can add null, so check for
        /// null before using.
        /// </summary>
        TemplateImporterExporter TemplateImporterExporter { get; }

        /// <summary>
        /// Releases workspace resources at application exit.
        /// </summary>
        void Shutdown();

        /// <summary>
        /// Decides whether a dynamic mosaic can be built for the project.
        /// </summary>
        bool CanCreateDynamicMosaicForProject(IDroneProject project);

        /// <summary>
        /// Restores the project's settings from its template and reports success.
        /// </summary>
        Task<bool> ResetProjectToProjectTemplateAsync(IDroneProject project);
        
        /// <summary>
        /// Runs upgrade steps after the application version changes.
        /// </summary>
        void HandleApplicationVersionUpdate();

        /// <summary>
        /// Called once the services are available.
        /// </summary>
        void OnServicesReady();
        
        /// <summary>
        /// Builds the default processing steps for the project.
        /// </summary>
        IReadOnlyList<ProcessingStepInfo> CreateDefaultProcessingStepInfos(IDroneProject project);
        
        /// <summary>
        /// Task that creates a derived output.
        /// </summary>
        IDrone2MapProcessingTask GetTaskForDerivedOutput(IProjectOutput output);

        /// <summary>
        /// 2D product models available for the project.
        /// </summary>
        IReadOnlyList<ProductModel> Get2DProductsModels(IDroneProject project);
        
        /// <summary>
        /// 3D product models available for the project.
        /// </summary>
        IReadOnlyList<ProductModel> Get3DProductsModels(IDroneProject project);
    }
}

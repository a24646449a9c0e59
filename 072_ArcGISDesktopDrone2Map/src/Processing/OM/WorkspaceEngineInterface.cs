/*
 * Supplies the ortho mapping engine's side of the workspace. It covers the limits and
 * always-enabled product types, the templates it registers, and how its projects, images and batch
 * projects are made or read. It also covers which output object stands for each product type and
 * which processing steps a project runs. Project creation builds an OMDroneProject, makes its
 * folders, and sets its coordinate systems, images and control points. It then applies the
 * template, saves, and only then publishes the created event. CreateOutput builds a new object on
 * every call, and null marks a product type it has no case for. The enabled processing steps
 * follow the data types of the project's enabled outputs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.BatchProject;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Utils;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Utils.OM;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Image.Model.OM;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Product.OM;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Management.Model;
using ArcGIS.Desktop.Drone2Map.Project.Management.Model.Product;
using ArcGIS.Desktop.Drone2Map.Project.Management.Model.Product.OM;
using ArcGIS.Desktop.Drone2Map.Project.Model;
using ArcGIS.Desktop.Drone2Map.Project.NewProject;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.Base;
using ArcGIS.Desktop.Drone2Map.Project.Options.Model;
using ArcGIS.Desktop.Drone2Map.Project.Templates;
using ArcGIS.Desktop.Drone2Map.Project.Templates.OM;
using ArcGIS.Desktop.Drone2Map.Workspace;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM
{
    /// <summary>
    /// The workspace engine of the ortho mapping engine: its projects (OMDroneProject), its
    /// templates, its outputs, its processing steps and the making of new projects from their images.
    /// </summary>
    internal class WorkspaceEngineInterface : WorkspaceInterface
    {
        /// <summary>
        /// Exposed through AlwaysAllowEnabledTypes and built once as a static list, so every read
        /// returns the same instance. It holds the project's layers, working datasets, adjustment
        /// tables and reports, map notes, measurement features and detected control. It holds no
        /// processed imagery or 3D products.
        /// </summary>
        private static readonly IReadOnlyList<ProjectProductTypeEnum> _alwaysAllowEnabledTypes = new List<ProjectProductTypeEnum>()
        {
            ProjectProductTypeEnum.ImageCenters, ProjectProductTypeEnum.FlightLines, ProjectProductTypeEnum.Gcp,
            ProjectProductTypeEnum.ProjectArea, ProjectProductTypeEnum.ClipArea, ProjectProductTypeEnum.ElevationProfile,
            ProjectProductTypeEnum.OMWorkspaceMosaicDataset, ProjectProductTypeEnum.OMSurfaceReconstruction,
            ProjectProductTypeEnum.OMBlockAdjustmentInfoOutput, ProjectProductTypeEnum.SolutionPointTable,
            ProjectProductTypeEnum.SolutionTable, ProjectProductTypeEnum.TiepointTable, ProjectProductTypeEnum.Cameras,
            ProjectProductTypeEnum.Frame, ProjectProductTypeEnum.AdjustmentReport, ProjectProductTypeEnum.AdjustmentReportPDF,
            ProjectProductTypeEnum.AdjustmentReportContents, ProjectProductTypeEnum.CorrectionFeature, ProjectProductTypeEnum.Waterbody,
            ProjectProductTypeEnum.MapNotesText, ProjectProductTypeEnum.MapNotesPoint, ProjectProductTypeEnum.MapNotesPolygon,
            ProjectProductTypeEnum.MapNotesLine, ProjectProductTypeEnum.MensurationPoint, ProjectProductTypeEnum.MensurationPolygon,
            ProjectProductTypeEnum.MensurationLine, ProjectProductTypeEnum.DetectedControl
        };

        #region Limits

        /// <summary>The engine sets no limit of its own to a project's size.</summary>
        public override int MaxProjectGigapixels => int.MaxValue;

        /// <summary>
        /// As with the gigapixels, the type's maximum value leaves image resolution, and on the
        /// next line megapixels, with no bound from the engine.
        /// </summary>
        public override long MaxImageResolution => long.MaxValue;

        public override int MaxImageMegapixels => int.MaxValue;

        /// <summary>Images are matched with each other, so it takes two at least.</summary>
        public override int MinNumberOfImagesForProcessing => 2;

        /// <summary>
        /// CreateDroneProjectAsync falls back to this template through FromTemplateEnum when the
        /// parameters carry none.
        /// </summary>
        public override Drone2MapTemplateEnum DefaultTemplate => Drone2MapTemplateEnum.Mapping2d;

        /// <summary>
        /// Returns the shared static list, not a copy, so it must not be cast back and changed.
        /// </summary>
        public override IReadOnlyList<ProjectProductTypeEnum> AlwaysAllowEnabledTypes => _alwaysAllowEnabledTypes;

        /// <summary>The engine's control point work.</summary>
        public override ControlPointService ControlPointService => OMControlPointService.Instance;

        #endregion

        #region Start

        /// <summary>
        /// Registers the engine's templates.
        /// </summary>
        public override void OnServicesReady()
        {
            // The six templates are registered through their shared Instance objects, one Register
            // call each, in this order.
            Drone2MapTemplate.Register(OMRapidTemplate.Instance);
            Drone2MapTemplate.Register(OM2DProductsTemplate.Instance);
            Drone2MapTemplate.Register(OM3DProductsTemplate.Instance);
            Drone2MapTemplate.Register(OmThermalTemplate.Instance);
            Drone2MapTemplate.Register(OmMultispectralTemplate.Instance);
            Drone2MapTemplate.Register(OMInspectionTemplate.Instance);
        }

        #endregion

        #region Projects

        /// <summary>
        /// Factory hook for the base workspace. It returns the engine's project type, the same type
        /// that ProjectType reports.
        /// </summary>
        protected override DroneProject CreateEmptyProject() => new OMDroneProject();

        /// <summary>
        /// The engine's images carry their orientation and the accuracies of their positions.
        /// </summary>
        protected override ProjectImageInfo NewProjectImage() => new OMDroneProjectImage();

        /// <summary>
        /// Reads the project's image list from JSON. A missing file gives an empty list, never
        /// null.
        /// </summary>
        protected override List<ProjectImageInfo> ReadProjectImages(string imagesJsonPath)
        {
            if (!File.Exists(imagesJsonPath))
                return new List<ProjectImageInfo>();
            // Deserializing into the concrete OMDroneProjectImage type, not the base type, lets
            // JSON.NET fill the OM image properties as well. The workspace's shared
            // DefaultJsonSerializerSettings is used.
            var images = Newtonsoft.Json.JsonConvert.DeserializeObject<List<OMDroneProjectImage>>(File.ReadAllText(imagesJsonPath), DefaultJsonSerializerSettings);
            // A file holding JSON null makes DeserializeObject return null, which the ?? turns
            // into an empty list. Cast only changes the static type, and the items stay
            // OMDroneProjectImage objects.
            return images?.Cast<ProjectImageInfo>().ToList() ?? new List<ProjectImageInfo>();
        }

        /// <summary>
        /// Must name the same type that CreateEmptyProject builds.
        /// </summary>
        protected override Type ProjectType => typeof(OMDroneProject);

        /// <summary>
        /// Makes a drone project: its folder (named after the project in the location), its template,
        /// its coordinate systems where given, the images, and the template's products and options.
        /// </summary>
        public override async Task<IDroneProject> CreateDroneProjectAsync(CreateDrone2MapProjectParameters param, ArcGIS.Desktop.Core.Project proProject, ProgressorSource progSource)
        {
            // Invalid or incomplete parameters return null before anything is made or logged, so
            // callers have to treat null as failure.
            if (param == null || !param.Valid() || string.IsNullOrWhiteSpace(param.FullProjectPath))
                return null;
            // A null template falls back to DefaultTemplate, which is Mapping2d.
            var template = param.Template ?? Drone2MapTemplate.FromTemplateEnum(DefaultTemplate);
            // The folder is the location joined with the name: location Projects and name Site1
            // give Projects\Site1. IsCreating stays true until every step below has run.
            var project = new OMDroneProject(template, null)
            {
                Name = param.ProjectName,
                ProjectFolder = Path.Combine(param.FullProjectPath, param.ProjectName),
                IsCreating = true,
                RasterTypeConfiguration = param.DroneProjectRasterTypeConfiguration
            };
            try
            {
                // Made first and inside the try, so a failure here is logged and ends in null like
                // any later step.
                project.InitializeProjectFolders();
                // Each optional setting is applied only when given. A blank product name, or a
                // missing horizontal coordinate system, leaves that setting as the new project has
                // it.
                if (!string.IsNullOrWhiteSpace(param.Product))
                    project.SetProjectParameter(ProjectParametersEnum.Product, param.Product, false);
                if (param.SourceImageryCoordinateSystemInfo?.HorizontalCoordinateSystem != null)
                    await project.SetSourceImageCoordinateSystemAsync(param.SourceImageryCoordinateSystemInfo.HorizontalCoordinateSystem, false);
                if (param.ProjectCoordinateSystemInfo?.HorizontalCoordinateSystem != null)
                    await project.SetProjectCoordinateSystemAsync(param.ProjectCoordinateSystemInfo.HorizontalCoordinateSystem, false);

                // The images are added through QueuedTask.Run, ArcGIS Pro's worker queue for its
                // data and map work, and creation waits on it before going on.
                await QueuedTask.Run(() => project.AddProjectImagesAsync(param.ProjectImages));

                // Syncs control points only when the imported list has at least one point. ToList
                // hands over a new list, not the imported collection.
                if (param.ControlPoints?.ImportedData?.GroundControlPoints?.Points?.Any() == true)
                    await project.SyncControlPointDataAsync(param.ControlPoints.ImportedData.GroundControlPoints.Points.ToList());

                // An OM template sets the project's products and options itself. With any other
                // template, only the project's current processing options are saved.
                if (template is OMTemplate omTemplate)
                    await omTemplate.ApplyToProjectAsync(project);
                else
                    await project.SaveProcessingOptionsAsync(project.ProcessingOptions);

                // IsCreating is cleared before the save and before the created event is published,
                // so both see a finished project.
                project.IsCreating = false;
                project.Save();
                D2MProjectCreatedEvent.Publish(proProject, project);
                return project;
            }
            catch (Exception ex)
            {
                // Any exception after the folders are started is logged and turns into null with
                // IsCreating reset. Nothing made up to that point is removed here.
                Drone2MapLogger.Error(ex, nameof(WorkspaceEngineInterface), nameof(CreateDroneProjectAsync));
                project.IsCreating = false;
                return null;
            }
        }

        /// <summary>
        /// A project file of a project that SURE (the surface reconstruction engine) processes lies
        /// in the project's working folder; such projects are not supported.
        /// </summary>
        public override bool IsProjectSUREProcessing(IDroneProject project)
        {
            // Projects that aren't OM projects, and projects with no folder, never count as
            // SURE-processing.
            if (project is not IOMDroneProject omProject || string.IsNullOrWhiteSpace(project.ProjectFolder))
                return false;
            // Both the process folder and the surface reconstruction folder are checked, and one
            // .sprj file in either is enough. Directory.Exists is false for a null or missing
            // folder, so that folder is skipped.
            foreach (var folder in new[] { omProject.ProcessFolder, omProject.SurfaceReconProjectDirectory })
            {
                if (Directory.Exists(folder) && Directory.EnumerateFiles(folder, "*.sprj").Any())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Needs the workspace mosaic dataset among the outputs. A null project or outputs list
        /// gives null, which the == true comparison turns into false.
        /// </summary>
        public override bool CanCreateDynamicMosaicForProject(IDroneProject project) =>
            project?.ProjectOutputs?.Any(x => x.Type == ProjectProductTypeEnum.OMWorkspaceMosaicDataset) == true;

        /// <summary>
        /// Gives the project its template's products and options again.
        /// </summary>
        public override async Task<bool> ResetProjectToProjectTemplateAsync(IDroneProject project)
        {
            // Only an OM project with an OM template can be reset. Anything else returns false
            // with nothing changed.
            if (project is not IOMDroneProject omProject || project.Template is not OMTemplate template)
                return false;
            return await template.ApplyToProjectAsync(omProject);
        }

        /// <summary>
        /// The engine takes images of the formats it reads that have a GPS position.
        /// </summary>
        public override ImageValidationResponse CheckImagesForEngineSupport(IEnumerable<ProjectImageInfo> images)
        {
            // Each non-null image goes into exactly one list, decided by its IsSupportedImage and
            // IsValidImage flags. Null entries are dropped, and a null sequence gives an empty
            // response.
            var response = new ImageValidationResponse();
            foreach (var image in images ?? Enumerable.Empty<ProjectImageInfo>())
            {
                if (image != null && image.IsSupportedImage && image.IsValidImage)
                    response.SupportedImages.Add(image);
                else if (image != null)
                    response.UnsupportedImages.Add(image);
            }
            return response;
        }

        #endregion

        #region Batch projects

        /// <summary>
        /// No batch project is made here: nothing hands the engine's batch project its drone projects
        /// (it only reads them from its file) and no file names a new batch project's folder.
        /// </summary>
        public override Task<IDroneBatchProject> CreateBatchProjectAsync(CreateDrone2MapBatchProjectParameters param, ArcGIS.Desktop.Core.Project proProject, ProgressorSource progSource) =>
            Task.FromResult<IDroneBatchProject>(null);

        /// <summary>
        /// Reads the batch project file into the engine's batch project; null when there is no file
        /// or it can't be read.
        /// </summary>
        public override IDroneBatchProject LoadDroneBatchProjectObject(string filePath)
        {
            try
            {
                // A blank or missing path returns null before any batch project is made.
                if (string.IsNullOrWhiteSpace(filePath) || !File.Exists(filePath))
                    return null;
                var batchProject = new BatchProject.OM.OMDroneBatchProject();
                // PopulateObject fills the new object in place, so values its constructor sets
                // stay unless the file gives them.
                Newtonsoft.Json.JsonConvert.PopulateObject(File.ReadAllText(filePath), batchProject, DefaultJsonSerializerSettings);
                // Set after populating, so a path read from the file can't replace the file's
                // actual location.
                batchProject.ProjectFilePath = filePath;
                return batchProject;
            }
            catch (Exception ex)
            {
                // A failed read or malformed JSON is logged and gives null, the same result as a
                // missing file.
                Drone2MapLogger.Error(ex, nameof(WorkspaceEngineInterface), nameof(LoadDroneBatchProjectObject));
                return null;
            }
        }

        #endregion

        #region Outputs

        /// <summary>
        /// A new output of the product type, of the engine's own kind where it has one (null for a
        /// type whose output the engine doesn't make: the other vector products, the DEM tile mosaic datasets and
        /// the terrain shaded relief wait for their outputs).
        /// </summary>
        public override ProjectOutput CreateOutput(ProjectProductTypeEnum projectType)
        {
            // Each call builds a new, unattached output object. Callers may set it up, as the
            // tasks do with SourceProductPath, before adding it to a project.
            switch (projectType)
            {
                // Imagery and elevation
                case ProjectProductTypeEnum.Orthomosaic: return new OMOrthomosaicOutput();
                case ProjectProductTypeEnum.ClippedOrthomosaic: return new ClippedOrthomosaicOutput();
                case ProjectProductTypeEnum.OrthomosaicTiles: return new OMTrueOrthomosaicTilesOutput();
                case ProjectProductTypeEnum.Dsm: return new OMDsmOutput();
                case ProjectProductTypeEnum.Dtm: return new OMDtmOutput();
                case ProjectProductTypeEnum.ClippedDsm: return new ClippedOMDsmOutput();
                case ProjectProductTypeEnum.ClippedDtm: return new ClippedOMDtmOutput();
                case ProjectProductTypeEnum.OrthorectificationDsm: return new OrthorectificationDsmOutput();
                case ProjectProductTypeEnum.Ndvi: return new NdviOutput();
                // Spectral index layers share one output class, told apart by their own type, the
                // clipped type they pair with and their display name. For example, NDVIIndexLayer
                // pairs with ClippedNDVIIndexLayer.
                case ProjectProductTypeEnum.NDVIIndexLayer: return new SpectralIndexOutput(projectType, ProjectProductTypeEnum.ClippedNDVIIndexLayer, Properties.OutputProductNames.Ndvi);
                case ProjectProductTypeEnum.GreenNDVIIndexLayer: return new SpectralIndexOutput(projectType, ProjectProductTypeEnum.ClippedGreenNDVIIndexLayer, Properties.OutputProductNames.GreenNdvi);
                case ProjectProductTypeEnum.RedEdgeNDVIIndexLayer: return new SpectralIndexOutput(projectType, ProjectProductTypeEnum.ClippedRedEdgeNDVIIndexLayer, Properties.OutputProductNames.RedEdgeNdvi);
                case ProjectProductTypeEnum.SAVIIndexLayer: return new SpectralIndexOutput(projectType, ProjectProductTypeEnum.ClippedSAVIIndexLayer, Properties.OutputProductNames.SAVI);
                case ProjectProductTypeEnum.TSAVIIndexLayer: return new SpectralIndexOutput(projectType, ProjectProductTypeEnum.ClippedTSAVIIndexLayer, Properties.OutputProductNames.TSAVI);
                case ProjectProductTypeEnum.MSAVIIndexLayer: return new SpectralIndexOutput(projectType, ProjectProductTypeEnum.ClippedMSAVIIndexLayer, Properties.OutputProductNames.Msavi);
                // Clipped index layers share one class too, keyed by their type and a product
                // constant.
                case ProjectProductTypeEnum.ClippedNDVIIndexLayer: return new ClippedSpectralIndexOutput(projectType, ProductConstants.c_ClippedNdviIndexLayer);
                case ProjectProductTypeEnum.ClippedGreenNDVIIndexLayer: return new ClippedSpectralIndexOutput(projectType, ProductConstants.c_ClippedGreenNdviIndexLayer);
                case ProjectProductTypeEnum.ClippedRedEdgeNDVIIndexLayer: return new ClippedSpectralIndexOutput(projectType, ProductConstants.c_ClippedRedEdgeNdviIndexLayer);
                case ProjectProductTypeEnum.ClippedSAVIIndexLayer: return new ClippedSpectralIndexOutput(projectType, ProductConstants.c_ClippedSaviIndexLayer);
                case ProjectProductTypeEnum.ClippedTSAVIIndexLayer: return new ClippedSpectralIndexOutput(projectType, ProductConstants.c_ClippedTSaviIndexLayer);
                case ProjectProductTypeEnum.ClippedMSAVIIndexLayer: return new ClippedSpectralIndexOutput(projectType, ProductConstants.c_ClippedMSaviIndexLayer);
                case ProjectProductTypeEnum.DsmShadedRelief: return new OMDsmShadedReliefOutput();
                case ProjectProductTypeEnum.ClippedDsmShadedRelief: return new ClippedDsmShadedReliefOutput();
                case ProjectProductTypeEnum.UserAddedOrthomosaic: return new UserAddedOrthomosaicOutput();
                case ProjectProductTypeEnum.UserAddedDsm: return new UserAddedDsmOutput();
                case ProjectProductTypeEnum.UserAddedDtm: return new UserAddedDtmOutput();
                case ProjectProductTypeEnum.UserAddedOMWorkspaceMosaicDataset: return new UserAddedOMWorkspaceMosaicDatasetOutput();
                case ProjectProductTypeEnum.OMWorkspaceMosaicDataset: return new OMWorkspaceMosaicDatasetOutput();

                // Point clouds
                case ProjectProductTypeEnum.LasPointCloud: return new OM3DLasPointCloudOutput();
                case ProjectProductTypeEnum.ClippedLasPointCloud: return new OMClippedLasPointCloudOutput();
                case ProjectProductTypeEnum.ClippedDSMPointCloud: return new ClippedLASDSMPointCloudOutput();
                case ProjectProductTypeEnum.ClippedSlpkPointCloud: return new ClippedSlpkPointCloudOutput();
                case ProjectProductTypeEnum.ClippedSlpkDSMPointCloud: return new ClippedSlpkDSMPointCloudOutput();
                case ProjectProductTypeEnum.MergedLasPointCloud: return new OMMergedLasOutput();
                case ProjectProductTypeEnum.MergedDSMLasPointCloud: return new OMMergedDSMLasOutput();
                case ProjectProductTypeEnum.SlpkPointCloud: return new OMSlpkPointCloudOutput();
                case ProjectProductTypeEnum.SlpkDSMPointCloud: return new OMSlpkDSMPointCloudOutput();
                case ProjectProductTypeEnum.ZLasPointCloud: return new OMZLasPointCloudOutput();
                case ProjectProductTypeEnum.PlyPointCloud: return new PlyPointCloudProjectOutput();
                // The sparse point cloud uses the dynamic mosaic's point cloud output class, not
                // one of the LAS output classes.
                case ProjectProductTypeEnum.SparsePointCloud: return new OMDynamicMosaicPointCloud();
                case ProjectProductTypeEnum.RawPointCloud: return new OMRawPointCloudOutput();
                // The processing clouds for 3D and DSM have separate classes, and
                // GenerateProcessingLasPointCloudTask requires them to be OMLasOutput objects.
                case ProjectProductTypeEnum.ProcessingLasPointCloud3D: return new OMProcessing3DPointCloudOutput();
                case ProjectProductTypeEnum.ProcessingLasPointCloudDSM: return new OMProcessingDSMPointCloudOutput();
                case ProjectProductTypeEnum.DSMPointCloud: return new DSMPointCloudOutput();

                // Meshes and other 3D products
                case ProjectProductTypeEnum.SlpkMesh3D: return new OMSlpkMesh3D();
                case ProjectProductTypeEnum.SlpkMeshDSM: return new OMSlpkMeshDSM();
                case ProjectProductTypeEnum.ClippedSlpkMesh3D: return new ClippedSlpkMesh3DOutput();
                case ProjectProductTypeEnum.ClippedSlpkMeshDSM: return new ClippedSlpkMeshDSMOutput();
                case ProjectProductTypeEnum.ThreeDTilesMesh: return new OM3DTilesMesh3D();
                case ProjectProductTypeEnum.ThreeDTilesMeshDSM: return new OM3DTilesMeshDSM();
                case ProjectProductTypeEnum.DAEMesh3D: return new OMDAEMesh3D();
                case ProjectProductTypeEnum.DAEMeshDSM: return new OMDAEMeshDSM();
                case ProjectProductTypeEnum.OBJMesh3D: return new OMOBJMesh3D();
                case ProjectProductTypeEnum.OBJMeshDSM: return new OMOBJMeshDSM();
                case ProjectProductTypeEnum.OSGBMesh3D: return new OMOSGBMesh3D();
                case ProjectProductTypeEnum.OSGBMeshDSM: return new OMOSGBMeshDSM();
                case ProjectProductTypeEnum.ObjMesh: return new ObjOutput();
                case ProjectProductTypeEnum.PlyMesh: return new PlyMeshProjectOutput();
                case ProjectProductTypeEnum.Osgb: return new OsgbOutput();
                case ProjectProductTypeEnum.Osgb3D: return new OMOsgbOutput3D();
                case ProjectProductTypeEnum.OsgbDSM: return new OMOsgbOutputDSM();
                case ProjectProductTypeEnum.Pdf3D: return new Pdf3DOutput();
                case ProjectProductTypeEnum.Ply3DGaussianSplats: return new Ply3DGaussianSplatProjectOutput();

                // Reports and processing
                case ProjectProductTypeEnum.AdjustmentReport: return new OMQualityReportOutput();
                case ProjectProductTypeEnum.AdjustmentReportPDF: return new OMQualityReportPDFOutput();
                case ProjectProductTypeEnum.AdjustmentReportContents: return new OMQualityReportContentsOutput();
                case ProjectProductTypeEnum.ExternalCameraCalibration: return new OMExternalCameraCalibrationOutput();
                case ProjectProductTypeEnum.OMBlockAdjustmentInfoOutput: return new OMBlockAdjustmentInfoOutput();
                case ProjectProductTypeEnum.OMSurfaceReconstruction: return new OMSurfaceReconstructionOutput();
                case ProjectProductTypeEnum.MosaicItemImages: return new OMMosaicItemImagesExportOutput();
                case ProjectProductTypeEnum.ElevationProfile: return new ElevationProfileOutput();

                // Vector products
                case ProjectProductTypeEnum.DsmContours: return new OMDsmContoursOutput();
                case ProjectProductTypeEnum.SolutionPointTable: return new OMSolutionPointTableOutput();
                case ProjectProductTypeEnum.TiepointTable: return new OMTiepointTableOutput();
                case ProjectProductTypeEnum.Gcp: return new OMControlOutput();
                case ProjectProductTypeEnum.DetectedControl: return new DetectedControlOutput();
                case ProjectProductTypeEnum.ImageCenters: return new OMImageCentersOutput();
                case ProjectProductTypeEnum.FlightLines: return new FlightLinesOutput();
                case ProjectProductTypeEnum.CatalogDataset: return new CatalogDatasetOutput();
                case ProjectProductTypeEnum.ClipArea: return new ClipAreaOutput();
                case ProjectProductTypeEnum.ProjectArea: return new ProjectAreaOutput();
                case ProjectProductTypeEnum.CorrectionFeature: return new CorrectionFeatureOutput();
                case ProjectProductTypeEnum.Waterbody: return new WaterbodyOutput();
                case ProjectProductTypeEnum.MultipatchCorrectionFeature: return new MultipatchCorrectionFeatureOutput();
                case ProjectProductTypeEnum.InspectionPoints: return new InspectionViewerEntryPointsOutput();
                case ProjectProductTypeEnum.InspectionLines: return new InspectionViewerEntryLinesOutput();
                case ProjectProductTypeEnum.InspectionAOIs: return new InspectionViewerEntryAOIsOutput();
                // Unknown gets an output object of its own, unlike the types with no case.
                case ProjectProductTypeEnum.Unknown: return new UnknownOutput();
                // Every type with no case gives null, so callers must check the result before
                // using it.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns null for every output: no task is looked up for a derived output here.
        /// </summary>
        public override IDrone2MapProcessingTask GetTaskForDerivedOutput(IProjectOutput output) => null;

        /// <summary>
        /// One 2D product model, built fresh for the given project on each call.
        /// </summary>
        public override IReadOnlyList<ProductModel> Get2DProductsModels(IDroneProject project) => new List<ProductModel> { new OrthoProductModel(project) };

        /// <summary>
        /// One 3D product model, the mesh model, also built fresh on each call.
        /// </summary>
        public override IReadOnlyList<ProductModel> Get3DProductsModels(IDroneProject project) => new List<ProductModel> { new OM3DMeshProductModel(project) };

        #endregion

        #region Processing steps

        /// <summary>
        /// Pairs each step with its display name. Any step other than the first three, Products3d
        /// included, gets the 3D products name.
        /// </summary>
        private static ProcessingStep Step(OMProcessingStepEnum step) => step switch
        {
            OMProcessingStepEnum.AdjustImages => new ProcessingStep(step, Properties.OMProcessingTasks.AdjustImages),
            OMProcessingStepEnum.DenseMatching => new ProcessingStep(step, Properties.OMProcessingOptionsResource.DenseMatching),
            OMProcessingStepEnum.Products2d => new ProcessingStep(step, Properties.Strings.Products2D),
            _ => new ProcessingStep(step, Properties.Strings.Products3D)
        };

        /// <summary>
        /// Every non-null step reports an options category, and null gives false.
        /// </summary>
        public override bool ProcessingStepHasOptionsCategory(ProcessingStep processingStep) => processingStep != null;

        /// <summary>
        /// A null step or an unlisted step falls through to General.
        /// </summary>
        public override ProjectOptionsCategoryEnum GetOptionsCategoryForProcessingStep(ProcessingStep processingStep) => processingStep?.Step switch
        {
            OMProcessingStepEnum.AdjustImages => ProjectOptionsCategoryEnum.Initial,
            OMProcessingStepEnum.DenseMatching => ProjectOptionsCategoryEnum.Dense,
            OMProcessingStepEnum.Products2d => ProjectOptionsCategoryEnum.Products2d,
            OMProcessingStepEnum.Products3d => ProjectOptionsCategoryEnum.Products3d,
            _ => ProjectOptionsCategoryEnum.General
        };

        /// <summary>
        /// The processing steps of the project: the images are always adjusted; the 2D and 3D steps
        /// (and the dense matching they need) run when the project makes such products.
        /// </summary>
        public override IReadOnlyList<ProcessingStepInfo> CreateDefaultProcessingStepInfos(IDroneProject project)
        {
            // A null project or outputs list gives an empty list, which leaves only image
            // adjustment enabled.
            var dataTypes = project?.EnabledOutputProductTypes?.Select(x => x.DataType).ToList() ?? new List<ProjectProductDataTypeEnum>();
            // Raster, vector and shapefile outputs count as 2D, while point cloud, mesh and
            // Gaussian splat outputs count as 3D. A project whose enabled outputs are all rasters
            // gets adjustment, dense matching and 2D on, and 3D off.
            bool has2D = dataTypes.Any(x => x == ProjectProductDataTypeEnum.Raster || x == ProjectProductDataTypeEnum.Vector || x == ProjectProductDataTypeEnum.Shapefile);
            bool has3D = dataTypes.Any(x => x == ProjectProductDataTypeEnum.PointCloud || x == ProjectProductDataTypeEnum.Mesh || x == ProjectProductDataTypeEnum.GaussianSplats);
            // All four steps are always listed, in processing order, and the bool marks whether
            // each runs. Dense matching runs whenever either product step does.
            return new List<ProcessingStepInfo>()
            {
                new ProcessingStepInfo(Step(OMProcessingStepEnum.AdjustImages), true),
                new ProcessingStepInfo(Step(OMProcessingStepEnum.DenseMatching), has2D || has3D),
                new ProcessingStepInfo(Step(OMProcessingStepEnum.Products2d), has2D),
                new ProcessingStepInfo(Step(OMProcessingStepEnum.Products3d), has3D)
            };
        }

        #endregion
    }
}

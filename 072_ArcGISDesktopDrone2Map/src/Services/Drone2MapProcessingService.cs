using System.Collections.Generic;
using System.IO;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ServiceContracts;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Services
{
    /// <summary>
    /// The processing jobs of the drone projects' data: the feature classes that hold the
    /// geometries drawn for processing.
    /// </summary>
    internal class Drone2MapProcessingService
    {
        public static Drone2MapProcessingService Instance { get; } = new Drone2MapProcessingService();

        /// <summary>
        /// The machine's processor count, the most that processing may use.
        /// </summary>
        public int SystemProcessors => System.Environment.ProcessorCount;

        private IDrone2MapProcessingService _nativeService;

        /// <summary>
        /// The engine's processing service (none when the engine doesn't run).
        /// </summary>
        private IDrone2MapProcessingService NativeService => _nativeService ??= ServiceManager.Find<IDrone2MapProcessingService>();

        /// <summary>
        /// Makes the mosaic dataset's images take their heights from the surface model.
        /// </summary>
        public Task ApplyDSMToMosaicDatasetAsync(IDroneProject project, IProjectOutput mosaicDatasetOutput, IProjectOutput dsmOutput) =>
            QueuedTask.Run(() => NativeService.ApplyDSMToMosaicDataset(mosaicDatasetOutput.OutputPath, dsmOutput.OutputPath));

        /// <summary>
        /// Takes the surface model off the mosaic dataset's images again.
        /// </summary>
        public Task ClearDSMFromMosaicDatasetAsync(IDroneProject project, IProjectOutput mosaicDatasetOutput) =>
            QueuedTask.Run(() => NativeService.ClearMosaicDatasetDSM(mosaicDatasetOutput.OutputPath));

        /// <summary>
        /// Makes the terrain model <paramref name="outDtmPath"/> of the surface model; false when the
        /// engine fails (logged) or makes no file.
        /// </summary>
        public Task<bool> DSMTToDTM(IDroneProject project, string dsmPath, string outDtmPath) =>
            QueuedTask.Run(() =>
            {
                try
                {
                    NativeService.DSMToDTM(dsmPath, outDtmPath);
                    return File.Exists(outDtmPath);
                }
                catch (System.Exception ex)
                {
                    Drone2MapLogger.Error(ex, nameof(Drone2MapProcessingService), nameof(DSMTToDTM));
                    return false;
                }
            });

        /// <summary>
        /// Merges the raster tiles of the folder into one raster, with its pyramids and statistics.
        /// </summary>
        public void MergeTiles(string tilesFolder, string outFilePath, MergeRasterTilesParameters mergeParameters, BuildPyramidAndStatisticsParameters pyramidsAndStatistics) =>
            NativeService.MergeTiles(tilesFolder, outFilePath, mergeParameters, pyramidsAndStatistics);

        /// <summary>
        /// Writes the shaded relief function raster of the elevation raster to <paramref name="outAfr"/>.
        /// </summary>
        public Task GenerateShadedReliefRasterFxn(string demPath, CreateShadedReliefParameters parameters, string outAfr) =>
            QueuedTask.Run(() => NativeService.GenerateShadedReliefRasterFxn(demPath, parameters, outAfr));

        /// <summary>
        /// The ground sample distances of the mosaic dataset's images that its solution points give.
        /// </summary>
        public INativePropertySet GetProcessingGSDInfo(string mosaicDatasetPath, string solutionPointsPath) =>
            NativeService.GetProcessingGSDInfo(mosaicDatasetPath, solutionPointsPath);

        /// <summary>
        /// Whether the mosaic dataset has a stereo model (made by the build stereo model step);
        /// false for no path.
        /// </summary>
        public bool MosaicDatasetHasStereoModel(string mosaicDatasetPath) =>
            !string.IsNullOrWhiteSpace(mosaicDatasetPath) && Drone2MapModule.Instance.D2MService.Drone2MapNativeService.MosaicDatasetHasStereoModel(mosaicDatasetPath);

        /// <summary>
        /// Creates a polygon feature class <paramref name="name"/> in the file geodatabase
        /// <paramref name="gdbPath"/>, with a text field of the name given to hold each geometry's
        /// JSON where one is given.
        /// </summary>
        public bool CreatePolygonProcessingFeatureClass(string gdbPath, string name, SpatialReference spatialReference, bool zAware, string dataFieldName) =>
            CreateProcessingFeatureClass(gdbPath, name, GeometryType.Polygon, spatialReference, zAware, dataFieldName);

        /// <summary>
        /// Creates a multipatch feature class as <see cref="CreatePolygonProcessingFeatureClass"/>
        /// does a polygon one.
        /// </summary>
        public bool CreateMultipatchProcessingFeatureClass(string gdbPath, string name, SpatialReference spatialReference, bool zAware, string dataFieldName) =>
            CreateProcessingFeatureClass(gdbPath, name, GeometryType.Multipatch, spatialReference, zAware, dataFieldName);

        private static bool CreateProcessingFeatureClass(string gdbPath, string name, GeometryType geometryType, SpatialReference spatialReference, bool zAware, string dataFieldName)
        {
            if (string.IsNullOrWhiteSpace(gdbPath) || string.IsNullOrWhiteSpace(name) || !Directory.Exists(gdbPath))
                return false;

            var fields = new List<FieldDescription>();
            if (!string.IsNullOrWhiteSpace(dataFieldName))
                fields.Add(FieldDescription.CreateStringField(dataFieldName, int.MaxValue));
            var shape = new ShapeDescription(geometryType, spatialReference) { HasZ = zAware };

            using (var gdb = new Geodatabase(new FileGeodatabaseConnectionPath(new System.Uri(gdbPath))))
            {
                var builder = new SchemaBuilder(gdb);
                builder.Create(new FeatureClassDescription(name, fields, shape));
                if (builder.Build())
                    return true;
                Drone2MapLogger.Error(string.Join(System.Environment.NewLine, builder.ErrorMessages), nameof(Drone2MapProcessingService), nameof(CreateProcessingFeatureClass));
                return false;
            }
        }

        /// <summary>
        /// Makes the terrain model <paramref name="outDtmPath"/> of the surface model's tiles in the
        /// folder: the tiles are joined into one function raster (in a temp folder of its own), whose
        /// terrain the engine then makes; false when the engine fails (logged) or makes no file.
        /// </summary>
        public Task<bool> DSMTilesToDTM(IDroneProject project, string dsmTilesFolder, string outDtmPath) =>
            QueuedTask.Run(() =>
            {
                try
                {
                    var functionRaster = Path.Combine(Drone2MapModule.Instance.GetEmptyTempDirectory(true), "dsm.afr");
                    NativeService.TilesToFunctionRaster(dsmTilesFolder, functionRaster);
                    NativeService.DSMToDTM(functionRaster, outDtmPath);
                    return File.Exists(outDtmPath);
                }
                catch (System.Exception ex)
                {
                    Drone2MapLogger.Error(ex, nameof(Drone2MapProcessingService), nameof(DSMTilesToDTM));
                    return false;
                }
            });

        /// <summary>
        /// Hands the waterbody shapefile of the folder to the project's surface reconstruction.
        /// </summary>
        public void ApplySUREWaterbody(Project.OM.IOMDroneProject project, string waterbodyShpFolder) =>
            NativeService.ApplySUREWaterbody(project.SurfaceReconProjectDirectory, waterbodyShpFolder);

        /// <summary>
        /// Takes the waterbody off the project's surface reconstruction.
        /// </summary>
        public void ClearSUREWaterbody(Project.OM.IOMDroneProject project) =>
            NativeService.ClearSUREWaterbody(project.SurfaceReconProjectDirectory);

        /// <summary>
        /// Hands the correction features shapefile of the folder to the project's surface reconstruction.
        /// </summary>
        public void ApplySURECorrectionFeatures(Project.OM.IOMDroneProject project, string correctionFeatureShpFolder) =>
            NativeService.ApplySURECorrectionFeatures(project.SurfaceReconProjectDirectory, correctionFeatureShpFolder);

        /// <summary>
        /// Takes the correction features off the project's surface reconstruction.
        /// </summary>
        public void ClearSURECorrectionFeatures(Project.OM.IOMDroneProject project) =>
            NativeService.ClearSURECorrectionFeatures(project.SurfaceReconProjectDirectory);

        /// <summary>
        /// Makes the integrated mesh of the point cloud in the formats asked for; a task that listens
        /// for the reconstruction's steps hears of each as it starts. Null when the engine fails (logged).
        /// </summary>
        public ISureProcessingResult GenerateSUREIntegratedMesh(Processing.OM.Tasks.IOMProcessingTask task, SureProcessingParameters processingParameters, SureMeshGenerationParameters meshParameters)
        {
            try
            {
                return NativeService.GenerateSUREIntegratedMesh(processingParameters, meshParameters, new SureStepCallback(task as Processing.OM.Tasks.IListenForSUREStepChange));
            }
            catch (System.Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(Drone2MapProcessingService), nameof(GenerateSUREIntegratedMesh));
                return null;
            }
        }

        /// <summary>
        /// Makes the point cloud of the parameters' cloud type; a task that listens for the
        /// reconstruction's steps hears of each as it starts. Null when the engine fails (logged).
        /// </summary>
        public ISureProcessingResult GenerateSUREPointCloud(Processing.OM.Tasks.IOMProcessingTask task, SureProcessingParameters processingParameters)
        {
            try
            {
                return NativeService.GenerateSUREPointCloud(processingParameters, new SureStepCallback(task as Processing.OM.Tasks.IListenForSUREStepChange));
            }
            catch (System.Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(Drone2MapProcessingService), nameof(GenerateSUREPointCloud));
                return null;
            }
        }

        /// <summary>
        /// Classifies the point cloud's points in place (by the engine, with the project's
        /// classification options); the cloud is then marked classified and clean and the project
        /// file saved. A failure is logged and leaves the cloud unclassified.
        /// </summary>
        public Task ClassifyPointCloudAsync(Project.OM.IOMDroneProject project, IProjectOutput pointCloud) =>
            QueuedTask.Run(() =>
            {
                var lasFolder = string.IsNullOrWhiteSpace(pointCloud.OriginatingProductPath) ? pointCloud.OutputPath : pointCloud.OriginatingProductPath;
                try
                {
                    NativeService.ClassifyPointCloud(lasFolder, Product.OM.DSMPointCloudOutput.BuildClassifyPropertyString(project));
                }
                catch (System.Exception ex)
                {
                    Drone2MapLogger.Error(ex, nameof(Drone2MapProcessingService), nameof(ClassifyPointCloudAsync));
                    return;
                }
                pointCloud.AddProperty(Product.OM.OMLasOutput.Classified, true);
                pointCloud.AddProperty(Product.OM.OMLasOutput.ClassificationDirty, false);
                project.SaveProjectFile();
            });

        /// <summary>
        /// Hands the steps that the engine reports to the task while it still listens.
        /// </summary>
        private sealed class SureStepCallback : IDrone2MapProcessingCallback
        {
            private readonly Processing.OM.Tasks.IListenForSUREStepChange _listener;

            public SureStepCallback(Processing.OM.Tasks.IListenForSUREStepChange listener) => _listener = listener;

            public void OnMessage(string message)
            {
                if (_listener?.ListenForStepChanges == true)
                    _listener.OnStep(-1, message);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks;
using ArcGIS.Desktop.Drone2Map.Product;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM
{
    /// <summary>
    /// Helpers of the engine's processing tasks.
    /// </summary>
    internal partial class OMTaskUtils
    {
        public static OMTaskUtils Instance { get; } = new OMTaskUtils();

        /// <summary>
        /// The type of each task id: the first of this assembly's ortho mapping tasks (with a
        /// constructor without parameters) that reports the id, read once.
        /// </summary>
        private static readonly Lazy<IReadOnlyDictionary<OMProcessingTaskId, Type>> _taskTypes = new(() =>
        {
            var types = new Dictionary<OMProcessingTaskId, Type>();
            Type[] assemblyTypes;
            try
            {
                assemblyTypes = typeof(OMProcessingTask).Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // Types whose references can't be loaded (the screens, without their framework)
                // are no tasks; the others are still read.
                assemblyTypes = e.Types.Where(x => x != null).ToArray();
            }
            foreach (var type in assemblyTypes
                .Where(x => !x.IsAbstract && typeof(OMProcessingTask).IsAssignableFrom(x) && x.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null)
                .OrderBy(x => x.FullName, StringComparer.Ordinal))
            {
                var task = (OMProcessingTask)Activator.CreateInstance(type, true);
                types.TryAdd(task.TaskId, type);
            }
            return types;
        });

        /// <summary>
        /// Whether the processing runs on a graphics card: the machine has a CUDA card (the first
        /// one is used).
        /// </summary>
        public bool UseGPU(Project.IDroneProject project = null) => Util.CudaUtils.GetGPUInfo().Count > 0;

        /// <summary>
        /// The ground sample distance that the product is processed at: the image collection's GSD
        /// that the block adjustment found (kept as its ATGsd property) times the factor; null before
        /// the images are adjusted.
        /// </summary>
        public double? GetProcessingGsdForProjectOutput(Project.IDroneProject project, ProjectProductTypeEnum productType, double factor = 1.0)
        {
            var imageCollection = project?.ProjectOutputs?.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OMWorkspaceMosaicDataset);
            if (imageCollection == null || !imageCollection.Properties.TryGetValue(Product.OM.OMWorkspaceMosaicDatasetOutput.ATGsd, out var value) || value == null)
                return null;
            return double.TryParse(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out var gsd) && gsd > 0 ? gsd * factor : null;
        }

        /// <summary>
        /// A new task of the id, to run on its own (outside a processing run); null when no task of
        /// this assembly has the id.
        /// </summary>
        public OMProcessingTask FromTaskId(OMProcessingTaskId taskId)
        {
            return _taskTypes.Value.TryGetValue(taskId, out var type) ? (OMProcessingTask)Activator.CreateInstance(type, true) : null;
        }

        /// <summary>
        /// Adds the files of the folder (not those listed, the product itself) to the output's
        /// auxiliary source files, so that they come into the project with it.
        /// </summary>
        public void AddFilesInFolderToSourceAuxProductOutput(IProjectOutput output, string folder, IList<string> excludedFiles = null)
        {
            if (output == null || string.IsNullOrWhiteSpace(folder) || !System.IO.Directory.Exists(folder))
                return;
            foreach (var file in System.IO.Directory.GetFiles(folder))
            {
                if (excludedFiles == null || !excludedFiles.Any(x => string.Equals(System.IO.Path.GetFullPath(x), System.IO.Path.GetFullPath(file), StringComparison.OrdinalIgnoreCase)))
                    output.AddSourceAuxFile(file);
            }
        }

        /// <summary>
        /// The task id that a processing state stores under the name (the task's stored name, or its
        /// member name); null for a name that is no task id (blank, a number, or a task of another
        /// version).
        /// </summary>
        public OMProcessingTaskId? ToProcessingStateEnum(string taskId)
        {
            if (string.IsNullOrWhiteSpace(taskId) || !char.IsLetter(taskId.Trim()[0]))
                return null;
            var field = typeof(OMProcessingTaskId).GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(x => string.Equals(x.GetCustomAttribute<EnumMemberAttribute>()?.Value, taskId.Trim(), StringComparison.OrdinalIgnoreCase));
            if (field != null)
                return (OMProcessingTaskId)field.GetValue(null);
            if (Enum.TryParse(taskId.Trim(), true, out OMProcessingTaskId result) && Enum.IsDefined(typeof(OMProcessingTaskId), result))
                return result;
            return null;
        }

        // The order of the tasks within the steps that place their tasks by position.
        private static readonly IReadOnlyList<OMProcessingTaskId> _adjustImagesOrder = new List<OMProcessingTaskId>
        {
            OMProcessingTaskId.CreateMosaicDataset,
            OMProcessingTaskId.AddRasters,
            OMProcessingTaskId.RemoveRasters,
            OMProcessingTaskId.FilterImages,
            OMProcessingTaskId.CalculateStatistics,
            OMProcessingTaskId.EstimateCameraModel,
            OMProcessingTaskId.SynchronizeControl,
            OMProcessingTaskId.DetectControl,
            OMProcessingTaskId.RefineCameraModel,
            OMProcessingTaskId.ComputeBlockAdjustment,
            OMProcessingTaskId.ApplyBlockAdjustment,
            OMProcessingTaskId.BuildStereoModel,
            OMProcessingTaskId.GenerateAndApplySparsePointCloudToMosaicDataset,
            OMProcessingTaskId.GenerateAndApplySolutionPointsDSMToMosaicDataset,
            OMProcessingTaskId.GenerateAndApplyRapidDSMToMosaicDataset,
            OMProcessingTaskId.GenerateAndApplyDSMToMosaicDataset,
            OMProcessingTaskId.ApplyDSMToMosaicDataset,
            OMProcessingTaskId.ExportMosaicDatasetItems
        };

        private static readonly IReadOnlyList<OMProcessingTaskId> _surfaceReconstructionOrder = new List<OMProcessingTaskId>
        {
            OMProcessingTaskId.GenerateAndApplySparsePointCloudToMosaicDataset,
            OMProcessingTaskId.DsmFromBlockAdjustedDSM,
            OMProcessingTaskId.SparsePointCloudFromDynamicMosaic,
            OMProcessingTaskId.DSMPointCloudFromDynamicMosaic,
            OMProcessingTaskId.DtmFromDenseMatchingInterpolatedPointCloud
        };

        private static readonly IReadOnlyList<OMProcessingTaskId> _analysisOrder = new List<OMProcessingTaskId>
        {
            OMProcessingTaskId.SynchronizeWaterbody,
            OMProcessingTaskId.SynchronizeCorrectionFeature
        };

        private static readonly IReadOnlyList<OMProcessingTaskId> _finalizationOrder = new List<OMProcessingTaskId>
        {
            OMProcessingTaskId.ProcessImageCollection,
            OMProcessingTaskId.PersistProcessingInformation,
            OMProcessingTaskId.PostProcessingCleanup
        };

        /// <summary>
        /// The step of a task, from the step interface it implements; tasks of no step run with the
        /// adjust images step.
        /// </summary>
        public OMProcessingStepEnum GetProcessingStepFromTask(IOMProcessingTask task)
        {
            return task switch
            {
                IOMAdjustImagesProcessingTask => OMProcessingStepEnum.AdjustImages,
                IDenseMatchingTask => OMProcessingStepEnum.DenseMatching,
                IOM2DProductProcessingTask => OMProcessingStepEnum.Products2d,
                IOM3DProductProcessingTask => OMProcessingStepEnum.Products3d,
                _ => OMProcessingStepEnum.AdjustImages
            };
        }

        public int GetAdjustImagesPosition(IOMProcessingTask task) => GetPosition(_adjustImagesOrder, task);

        public int GetSurfaceReconstructionProcessingPosition(IOMProcessingTask task) => GetPosition(_surfaceReconstructionOrder, task);

        public int GetAnalysisProcessingPosition(IOMProcessingTask task) => GetPosition(_analysisOrder, task);

        public int GetFinalizationProcessingPosition(IOMProcessingTask task) => GetPosition(_finalizationOrder, task);

        /// <summary>
        /// The task's place (from 1) in the order; a task that the order doesn't name comes last.
        /// </summary>
        private static int GetPosition(IReadOnlyList<OMProcessingTaskId> order, IOMProcessingTask task)
        {
            for (int i = 0; i < order.Count; i++)
            {
                if (order[i] == task.TaskId)
                    return i + 1;
            }
            return order.Count + 1;
        }

        /// <summary>
        /// The folder, under the processing folder's shapefiles, that keeps an output type's features.
        /// </summary>
        public string GetPersistedShapeFolderName(ProjectProductTypeEnum type)
        {
            return type.ToString().ToLowerInvariant();
        }

        /// <summary>
        /// How a raster product is written: the resampling of its pyramids, their compression (the
        /// product's own, lossless for elevation), the compression quality and the tile size; the
        /// cell size is the processing GSD times the factor (0 before the images are adjusted).
        /// </summary>
        public RasterGenerationInfo GetRasterGenerationInfo(Project.IDroneProject project, ProjectProductTypeEnum productType, double gsdFactor = 1.0)
        {
            var output = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(productType) as RasterOutput;
            return new RasterGenerationInfo
            {
                ResampleMethod = "BILINEAR",
                Compression = output?.GetPyramidCompression(project) ?? "DEFAULT",
                CompressionQuality = 75,
                TileSize = 256,
                CellSize = GetProcessingGsdForProjectOutput(project, productType, gsdFactor) ?? 0
            };
        }

        /// <summary>
        /// The writing settings of a raster product (see GetRasterGenerationInfo).
        /// </summary>
        internal class RasterGenerationInfo
        {
            public string ResampleMethod { get; set; }
            public string Compression { get; set; }
            public int CompressionQuality { get; set; }
            public int TileSize { get; set; }
            public double CellSize { get; set; }
        }

        /// <summary>
        /// The products made from the image collection's sparse point cloud (the block adjustment's):
        /// a rerun of the collection or of the adjustment removes them.
        /// </summary>
        public IReadOnlyList<ProjectProductTypeEnum> MosaicDatasetCloudProducts { get; } = new List<ProjectProductTypeEnum>
        {
            ProjectProductTypeEnum.SparsePointCloud, ProjectProductTypeEnum.OrthorectificationDsm
        };

        /// <summary>
        /// The tables that the camera model's computation (the adjustment) writes.
        /// </summary>
        public IReadOnlyList<ProjectProductTypeEnum> ComputeCameraModelProducts { get; } = new List<ProjectProductTypeEnum>
        {
            ProjectProductTypeEnum.SolutionTable, ProjectProductTypeEnum.SolutionPointTable, ProjectProductTypeEnum.TiepointTable
        };

        /// <summary>
        /// The dense matching's point clouds, made from the adjusted images.
        /// </summary>
        public IReadOnlyList<ProjectProductTypeEnum> DenseProducts { get; } = new List<ProjectProductTypeEnum>
        {
            ProjectProductTypeEnum.DSMPointCloud, ProjectProductTypeEnum.RawPointCloud, ProjectProductTypeEnum.ProcessingLasPointCloud3D,
            ProjectProductTypeEnum.ProcessingLasPointCloudDSM
        };
    }
}

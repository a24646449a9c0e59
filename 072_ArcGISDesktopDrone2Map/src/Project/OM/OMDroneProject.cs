/*
 * Keeps the data of an ortho mapping drone project that its base class doesn't keep. The
 * processing options are read lazily from their file in the project folder.
 * SaveProcessingOptionsAsync writes them back and reports whether the change undoes the camera
 * model. The list of processed tasks is serialized with the project and trimmed by the clear and
 * reset methods, which save the project file unless told not to. A processing run is bracketed by
 * OnBeforeProcessingStartAsync, which starts the clock and writes this process's id to the
 * processing file, and OnPostProcessingEndAsync, which stops the clock and deletes that file.
 * Folder paths, output paths and control point queries are all derived from the project folder and
 * its outputs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Json.Converters;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Project.Templates;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Newtonsoft.Json;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Project.OM
{
    /// <summary>
    /// A drone project of the ortho mapping engine: its processing options (kept beside the project
    /// file), the processing tasks that have run on it (its processing state), its log and the
    /// working folders of its processing.
    /// </summary>
    internal class OMDroneProject : MapSupportDroneProject, IOMDroneProject
    {
        /// <summary>
        /// Cached options: null until first read, and replaced on load or on save.
        /// </summary>
        private OMProcessingOptions _processingOptions;
        /// <summary>
        /// Created on first read of ImageLinksCollection unless a collection was set.
        /// </summary>
        private ImageLinkCollection _imageLinks;

        /// <summary>
        /// The processing tasks that have run on the project.
        /// </summary>
        [JsonProperty(PropertyName = Constants.c_ProcessingStateJsonAttribute, ItemConverterType = typeof(ProcessedTaskArrayJsonConverter))]
        private List<ProcessedTask> _processingState = new List<ProcessedTask>();

        /// <summary>
        /// Newtonsoft.Json can build the project through this constructor when it reads the project
        /// file.
        /// </summary>
        public OMDroneProject() : base()
        {
        }

        /// <summary>
        /// The processing file path given here takes precedence over the one derived from the
        /// project folder.
        /// </summary>
        internal OMDroneProject(Drone2MapTemplate template, string processingFilePath) : this()
        {
            Template = template;
            _processingFilePath = processingFilePath;
        }

        private string _processingFilePath;

        /// <summary>
        /// Derived from the project folder on first read and then kept, so a later change of folder
        /// does not change it.
        /// </summary>
        [JsonIgnore]
        public override string ProcessingFilePath => _processingFilePath ??= ProductAndFolderUtils.GetDataPathFromProjectRoot(ProjectFolder, ProjectDataType.ProcessingPIDFile);

        [JsonIgnore]
        public override ProcessingEngineEnum ProcessingEngine => ProcessingEngineEnum.OM;

        [JsonIgnore]
        public override ImageLinkCollection ImageLinksCollection
        {
            get => _imageLinks ??= new ImageLinkCollection();
            protected set => _imageLinks = value;
        }

        #region Processing options

        /// <summary>
        /// Derived on each read, so it always follows the current project folder.
        /// </summary>
        [JsonIgnore]
        public string ProcessingOptionsPath => ProductAndFolderUtils.GetDataPathFromProjectRoot(ProjectFolder, ProjectDataType.ProcessingOptions);

        /// <summary>
        /// The project's processing options (read from their file, else the defaults).
        /// </summary>
        [JsonIgnore]
        public OMProcessingOptions ProcessingOptions => _processingOptions ??= ReadProcessingOptions();

        /// <summary>
        /// A missing folder or file, or a file that deserializes to null, gives default options.
        /// Malformed JSON is logged and also gives defaults, but other exceptions, such as an IO
        /// failure, propagate to the caller.
        /// </summary>
        private OMProcessingOptions ReadProcessingOptions()
        {
            try
            {
                if (ProjectFolder != null && File.Exists(ProcessingOptionsPath))
                    return JsonConvert.DeserializeObject<OMProcessingOptions>(File.ReadAllText(ProcessingOptionsPath), Workspace.WorkspaceInterface.DefaultJsonSerializerSettings) ?? new OMProcessingOptions();
            }
            catch (JsonException ex)
            {
                Drone2MapLogger.Error(ex, nameof(OMDroneProject), nameof(ReadProcessingOptions));
            }
            return new OMProcessingOptions();
        }

        /// <summary>
        /// Keeps the options as the project's and writes them; the processing state that they undo
        /// is returned (the camera model is computed again when its options or the block
        /// adjustment's changed).
        /// </summary>
        public Task<ProcessingResetState> SaveProcessingOptionsAsync(OMProcessingOptions processingOptions)
        {
            // A null argument changes nothing and resets nothing.
            if (processingOptions == null)
                return Task.FromResult(ProcessingResetState.None);
            // Reading ProcessingOptions loads the file first when nothing is cached, so the
            // comparison is made against the saved options.
            var previous = ProcessingOptions;
            var resetState = ProcessingResetState.None;
            // Each parameter set is compared by its serialized JSON, so separate instances with
            // equal values count as the same. Changing only the block adjustment settings still
            // gives ComputeCameraModel.
            if (!SameJson(previous?.ComputeCameraModelParameters, processingOptions.ComputeCameraModelParameters) ||
                !SameJson(previous?.ComputeBlockAdjustmentParameters, processingOptions.ComputeBlockAdjustmentParameters))
            {
                resetState = ProcessingResetState.ComputeCameraModel;
            }
            // Kept in memory even when BlockSave prevents the write.
            _processingOptions = processingOptions;
            if (!BlockSave)
            {
                // The folder is created first, because File.WriteAllText does not create missing
                // folders.
                FileUtils.Instance.EnsureFilePathParentExists(ProcessingOptionsPath);
                File.WriteAllText(ProcessingOptionsPath, JsonConvert.SerializeObject(processingOptions, Formatting.Indented, Workspace.WorkspaceInterface.DefaultJsonSerializerSettings));
            }
            return Task.FromResult(resetState);
        }

        /// <summary>
        /// Uses Newtonsoft's default settings, not the workspace's; two nulls serialize alike and
        /// compare equal.
        /// </summary>
        private static bool SameJson(object a, object b) =>
            JsonConvert.SerializeObject(a) == JsonConvert.SerializeObject(b);

        /// <summary>
        /// Example: with the option at 16 on an 8-core machine this gives 8; with 0 or less it
        /// gives all 8.
        /// </summary>
        [JsonIgnore]
        public int ResourceCPUs => ProcessingOptions.ResourcesCPUs > 0 ? Math.Min(ProcessingOptions.ResourcesCPUs, Environment.ProcessorCount) : Environment.ProcessorCount;

        [JsonProperty("wbCoarse")]
        public bool IsWaterbodyFeaturesCoarse { get; set; }

        [JsonProperty("cf2D")]
        public bool IsCorrectionFeature2D { get; set; }

        #endregion

        #region Processing state

        [JsonIgnore]
        public IReadOnlyList<ProcessedTask> ProcessingState => _processingState;

        /// <summary>
        /// Each task id is recorded at most once; adding one that is already there neither
        /// duplicates it nor saves.
        /// </summary>
        public void AddToProcessingState(OMProcessingTaskId taskId, bool save = true)
        {
            if (_processingState.Any(x => x.ProcessedTaskId == taskId))
                return;
            _processingState.Add(ProcessedTask.Create(taskId));
            if (save)
                SaveProjectFile();
        }

        public void ClearProcessingState(OMProcessingTaskId taskId, bool save = true)
        {
            // Saves only when an entry was actually removed.
            if (_processingState.RemoveAll(x => x.ProcessedTaskId == taskId) > 0 && save)
                SaveProjectFile();
        }

        /// <summary>
        /// Forgets the processed tasks except those given (and tasks of other versions, which this
        /// version can't rerun).
        /// </summary>
        public void ClearProcessingStatesExcept(IList<OMProcessingTaskId> except = null, bool save = true)
        {
            // Example: with the state [PreProcessing, AddRasters, ComputeBlockAdjustment, an
            // unknown task] and except [PreProcessing], two entries are removed, and PreProcessing
            // and the unknown task stay. A null except removes every known task.
            int removed = _processingState.RemoveAll(x => x is not UnknownProcessedTask && (except == null || !except.Contains(x.ProcessedTaskId)));
            if (removed > 0 && save)
                SaveProjectFile();
        }

        /// <summary>
        /// Both the compute step and the apply step of the block adjustment must have run; either
        /// one alone gives false.
        /// </summary>
        public bool IsBlockAdjusted() =>
            _processingState.Any(x => x.ProcessedTaskId == OMProcessingTaskId.ComputeBlockAdjustment) &&
            _processingState.Any(x => x.ProcessedTaskId == OMProcessingTaskId.ApplyBlockAdjustment);

        /// <summary>
        /// The tasks that each reset keeps: the mosaic dataset is made anew from nothing, the camera
        /// model computed anew on the images that are in the mosaic dataset, and a project made by a
        /// reality engine keeps only the images it was made from.
        /// </summary>
        internal static IList<OMProcessingTaskId> TasksKeptByReset(ProcessingResetState state) => state switch
        {
            ProcessingResetState.MosaicDataset => new List<OMProcessingTaskId>(),
            ProcessingResetState.ComputeCameraModel => new List<OMProcessingTaskId>() { OMProcessingTaskId.PreProcessing, OMProcessingTaskId.CreateMosaicDataset, OMProcessingTaskId.AddRasters, OMProcessingTaskId.CalculateStatistics },
            ProcessingResetState.RealityProjectCreation => new List<OMProcessingTaskId>() { OMProcessingTaskId.PreProcessing },
            _ => null
        };

        /// <summary>
        /// Takes the project back to the processing state: the tasks after it are forgotten, and the
        /// products are deleted when asked.
        /// </summary>
        public async Task ResetProjectToProcessingStateAsync(ProcessingResetState state, bool showProgressor = true, bool deleteProducts = false)
        {
            // A state with no kept list, such as None, leaves the project untouched and unsaved.
            var kept = TasksKeptByReset(state);
            if (kept == null)
                return;
            // Passes save: false because the file is saved once at the end.
            ClearProcessingStatesExcept(kept, false);
            RunInitial = true;
            if (deleteProducts)
            {
                // Outputs flagged ManagedInternalOutput are kept. Each removal passes save: false,
                // so the single save below writes the result.
                foreach (var output in ProjectOutputs.Where(x => !x.HasFlag(ProjectOutputFlags.ManagedInternalOutput)).ToList())
                    await RemoveOutputAsync(output, save: false, deleteFromDisk: true);
            }
            // Saved even when no output was removed, so the cleared tasks and RunInitial are
            // written.
            SaveProjectFile();
        }

        /// <summary>
        /// This reset shows no progressor and keeps only PreProcessing.
        /// </summary>
        public Task ResetProjectToRealityEngineCreationAsync(bool deleteOutputs = false) =>
            ResetProjectToProcessingStateAsync(ProcessingResetState.RealityProjectCreation, false, deleteOutputs);

        [JsonIgnore]
        public Stopwatch ProcessingTimer { get; } = new Stopwatch();

        #endregion

        #region Folders

        [JsonIgnore]
        public string ProcessFolder => GetProjectFolderPath(ProjectFolderType.Process);

        [JsonIgnore]
        public string CameraModelDataDirectory => GetProjectFolderPath(ProjectFolderType.CameraModelData);

        [JsonIgnore]
        public string SurfaceReconProjectDirectory => GetProjectFolderPath(ProjectFolderType.SurfaceReconstruction);

        [JsonIgnore]
        public string SurfaceReconProcessingDirectory => Path.Combine(SurfaceReconProjectDirectory, Constants.c_FolderProcess);

        [JsonIgnore]
        public string SurfaceReconResultsDirectory => Path.Combine(SurfaceReconProjectDirectory, Constants.c_FolderResults);

        /// <summary>
        /// Empties the surface reconstruction folder (the folder of the output, else the project's).
        /// </summary>
        public Task ClearSurfaceReconFolderAsync(OMSurfaceReconstructionOutput surfaceReconOutput)
        {
            return Task.Run(() =>
            {
                // An output that is null or has no path falls back to the project's surface
                // reconstruction folder.
                var folder = string.IsNullOrWhiteSpace(surfaceReconOutput?.OutputPath) ? SurfaceReconProjectDirectory : surfaceReconOutput.OutputPath;
                if (!Directory.Exists(folder))
                    return;
                // Files and subfolders are deleted but the folder itself stays; a missing folder
                // is left alone.
                foreach (var file in Directory.GetFiles(folder))
                    File.Delete(file);
                foreach (var directory in Directory.GetDirectories(folder))
                    Directory.Delete(directory, true);
            });
        }

        /// <summary>
        /// The path of an output: its file name in its product folder.
        /// </summary>
        public override string GetOutputProductPath(IProjectOutput output)
        {
            if (output == null)
                return null;
            // Example: a relative path Products/2D, the name ortho and the extension .tif give the
            // project folder's Products/2D/ortho.tif. A null relative path or extension adds
            // nothing.
            var folder = Path.Combine(ProjectFolder, GetOutputProductRelativePath(output) ?? string.Empty);
            var name = Drone2MapModule.Instance.WorkspaceEngineInterface.GetDefaultOutputProductFileName(this, output);
            return Path.Combine(folder, name + (GetProductExtension(output) ?? string.Empty));
        }

        #endregion

        #region Control

        private Task<bool> ControlFcHasTypeAsync(params ControlPointOMType[] types)
        {
            // Without a GCP output path, every query answers false without opening the
            // geodatabase.
            var controlPath = GetOutputProduct(ProjectProductTypeEnum.Gcp)?.OutputPath;
            if (string.IsNullOrWhiteSpace(controlPath))
                return Task.FromResult(false);
            // The feature class is read inside QueuedTask.Run, where ArcGIS Pro requires
            // geodatabase access to happen.
            return QueuedTask.Run(() =>
            {
                using (var featureClass = DatasetUtils.Instance.GetFeatureClass(controlPath, true))
                {
                    if (featureClass == null)
                        return false;
                    // The enum values are written as invariant-culture integers in a Type IN
                    // clause, so several types are matched in one count.
                    var filter = new QueryFilter() { WhereClause = $"Type IN ({string.Join(",", types.Select(x => ((int)x).ToString(CultureInfo.InvariantCulture)))})" };
                    return featureClass.GetCount(filter) > 0;
                }
            });
        }

        public Task<bool> ControlFcHasTiePointsAsync() => ControlFcHasTypeAsync(ControlPointOMType.TiePoint);

        public Task<bool> ControlFcHasManualTiePointsAsync() => ControlFcHasTypeAsync(ControlPointOMType.ManualTiePoint);

        /// <summary>
        /// User-added control counts GCPs, check points and manual tie points, but not automatic
        /// tie points.
        /// </summary>
        public Task<bool> ControlFcHasUserAddedControlAsync() => ControlFcHasTypeAsync(ControlPointOMType.GCP, ControlPointOMType.CheckPoint, ControlPointOMType.ManualTiePoint);

        #endregion

        #region Loading, settings and log

        public override async Task LoadAuxProjectDataFromFileAsync()
        {
            await base.LoadAuxProjectDataFromFileAsync();
            // The options are read again from file after the base data loads, replacing any cached
            // ones.
            _processingOptions = ReadProcessingOptions();
        }

        /// <summary>
        /// The product settings anew: each enabled product type with its defaults.
        /// </summary>
        internal override void ResetOutputSettings()
        {
            // Made anew, so settings of product types that are no longer enabled are dropped
            // before saving.
            OutputSettings = new OutputSettings();
            foreach (var info in EnabledOutputProductTypes)
                OutputSettings.SetDefaultProductSetting(info.Type);
            SaveOutputProductSettings();
        }

        #endregion

        #region Processing

        /// <summary>
        /// Starts the processing clock and marks the project as processed by this process.
        /// </summary>
        public Task OnBeforeProcessingStartAsync()
        {
            // Restart zeroes the clock, so the time of one run does not include earlier runs.
            ProcessingTimer.Restart();
            FileUtils.Instance.EnsureFilePathParentExists(ProcessingFilePath);
            // The file holds this process's id in invariant digits, such as 12345.
            File.WriteAllText(ProcessingFilePath, Environment.ProcessId.ToString(CultureInfo.InvariantCulture));
            return Task.CompletedTask;
        }

        public override async Task OnPostProcessingEndAsync()
        {
            ProcessingTimer.Stop();
            // The file is deleted, when it exists, before the base class finishes its own
            // end-of-processing work.
            if (File.Exists(ProcessingFilePath))
                File.Delete(ProcessingFilePath);
            await base.OnPostProcessingEndAsync();
        }

        #endregion
    }
}

/*
 * Sets up a new project's collections and defaults, resolves folder and data-file paths under
 * ProjectFolder, loads the image list, output settings, control points and image links, keeps
 * advanced parameters as strings, computes the image extent and tracks temporary files. Path
 * properties are worked out on first read and cached in backing fields. The flight data object
 * raises image collection changes, which the project forwards through its own event. The image add
 * and remove hooks keep the image centers output in step, save the image list and publish events.
 * Control and image link saves are skipped while BlockSave is set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Camera.Model;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project.Templates;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Newtonsoft.Json;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Project
{
    /// <summary>
    /// The project's set-up, its folders and data files, its advanced parameters, its image list,
    /// control and image links, and the temporary files it made.
    /// </summary>
    internal abstract partial class DroneProject : PropertyChangedBase, IDroneProject, IDroneProjectCore
    {
        /// <summary>
        /// Name-to-string pairs keyed by the enum member's name; the accessors recreate the
        /// dictionary when it is null.
        /// </summary>
        [JsonProperty(Constants.c_AdvancedParamsJsonAttribute)]
        private Dictionary<string, string> _advancedParameters { get; set; }

        /// <summary>
        /// Set to local time by the constructor; nullable in the type.
        /// </summary>
        [JsonProperty(CreatedJsonString)]
        public DateTime? Created { get; protected set; }

        /// <summary>
        /// Every collection is created here so a new project starts with no null lists.
        /// </summary>
        protected DroneProject()
        {
            _tempDirectories = new List<string>();
            _tempFilesList = new List<string>();
            DirtyProjectSaveStates = new List<DroneProjectSaveAlertStates>();
            _projectOutputLock = new object();
            // A count of one lets only one caller hold the semaphore at a time.
            _addOutputSemaphoreSlim = new System.Threading.SemaphoreSlim(1, 1);
            _alwaysAddDerivedTypes = new List<ProjectProductDataTypeEnum>()
            {
                ProjectProductDataTypeEnum.ClippedRaster,
                ProjectProductDataTypeEnum.ClippedVector,
                ProjectProductDataTypeEnum.ClippedMesh,
                ProjectProductDataTypeEnum.ClippedPointCloud,
                ProjectProductDataTypeEnum.ClippedVirtualRaster
            };
            _projectOutputs = new List<IProjectOutput>();
            _enabledOutputProductTypes = new List<OutputProductInfo>();
            // A new project's products get their default settings as they are enabled; an opened
            // project reads its settings from its file.
            OutputSettings = new OutputSettings();
            _parameters = new Dictionary<string, string>();
            _advancedParameters = new Dictionary<string, string>();
            _cameraOverrides = new List<ProjectCameraOverride>();
            // A new project is stamped with the current project file version string.
            Version = Constants.c_CurrentDrone2MapProjectFileVersionString;
            Created = DateTime.Now;
            // Assigned through the property, so the image collection listener is attached to this
            // instance.
            ObservableDroneProjectFlightData = new ObservableDroneProjectFlightData();
        }

        #region Engine

        [JsonIgnore]
        public abstract ProcessingEngineEnum ProcessingEngine { get; }

        /// <summary>
        /// The engine's product and folder layout of the project.
        /// </summary>
        [JsonIgnore]
        protected IProductAndFolderUtils ProductAndFolderUtilities
        {
            get => _productAndFolderUtils;
            set => _productAndFolderUtils = value;
        }

        #endregion

        #region Folders and data files

        /// <summary>
        /// ProjectDataPath is cached from ProjectFolder on first read, so ProjectFolder must be set
        /// before this runs.
        /// </summary>
        public virtual void InitializeProjectFolders()
        {
            foreach (var type in new[] { ProjectFolderType.Project, ProjectFolderType.Product, ProjectFolderType.Logs })
                FileUtils.Instance.EnsureDirectoryExists(GetProjectFolderPath(type));
            FileUtils.Instance.EnsureDirectoryExists(ProjectDataPath);
        }

        public string GetProjectFolderPath(ProjectFolderType type)
        {
            // An engine layout, when set and returning non-null, decides the relative folder;
            // otherwise the shared folder-type mapping is used. A null relative path resolves to
            // ProjectFolder itself, and GetFullPath gives an absolute, normalized path.
            var relative = _productAndFolderUtils?.GetProjectFolderPath(this, type) ?? ProductAndFolderUtils.GetRelativeFolderPathForFolderType(this, type);
            return Path.GetFullPath(Path.Combine(ProjectFolder, relative ?? string.Empty));
        }

        public string GetOutputProductRelativePath(IProjectOutput output)
        {
            // No output, no path.
            if (output == null)
                return null;
            // Falls back to the Product folder's relative path when there is no engine layout or
            // it returns null.
            return _productAndFolderUtils?.GetOutputFolderRelativePath(this, output)
                ?? ProductAndFolderUtils.GetRelativeFolderPathForFolderType(this, ProjectFolderType.Product);
        }

        /// <summary>
        /// Cached on first read; a later change of ProjectFolder or of the engine layout is not
        /// reflected.
        /// </summary>
        [JsonIgnore]
        public string ProcessingLogFolder => _processingLogFolder ??= GetProjectFolderPath(ProjectFolderType.Logs);

        [JsonIgnore]
        public string DisplayLogPath => _displayLogPath ??= Path.Combine(ProcessingLogFolder, Constants.c_ProjectLogFileName);

        [JsonIgnore]
        public string GcpSwatchesFolder => _gcpSwatchFolder ??= GetProjectFolderPath(ProjectFolderType.GcpSwatches);

        /// <summary>
        /// These data-file paths come from ProjectFolder alone, not from the engine layout, and are
        /// cached the same way.
        /// </summary>
        [JsonIgnore]
        public string GroundControlJsonPath => _gcpJsonPath ??= ProductAndFolderUtils.GetDataPathFromProjectRoot(ProjectFolder, ProjectDataType.Control);

        [JsonIgnore]
        public string ImageLinksJsonPath => _imageLinksJsonPath ??= ProductAndFolderUtils.GetDataPathFromProjectRoot(ProjectFolder, ProjectDataType.ImageLinks);

        [JsonIgnore]
        public string ImageLinksEstimatesJsonPath => _imageLinksEstimatesJsonPath ??= ProductAndFolderUtils.GetDataPathFromProjectRoot(ProjectFolder, ProjectDataType.EstimateImageLinks);

        [JsonIgnore]
        public string ProcessingOptionsTemplatePath => _processingOptionsTemplatePath ??= ProductAndFolderUtils.GetDataPathFromProjectRoot(ProjectFolder, ProjectDataType.ImportedTemplate);

        #endregion

        #region Set-up and loading

        /// <summary>
        /// Makes the project's folders and reads the data kept beside the project file.
        /// </summary>
        public virtual async Task InitializeProjectAsync()
        {
            // Folders are made before the data files are read.
            InitializeProjectFolders();
            await LoadAuxProjectDataFromFileAsync();
        }

        /// <summary>
        /// Reads the image list, the output settings, the control points and the image links of the
        /// project from their files.
        /// </summary>
        public virtual async Task LoadAuxProjectDataFromFileAsync()
        {
            var workspace = Drone2MapModule.Instance.WorkspaceEngineInterface;
            // Each loader falls back to an empty object when it returns null. Assigning through
            // the property moves the image listener from the old flight data to the new one.
            ObservableDroneProjectFlightData = workspace.LoadObservableProjectFlightData(this) ?? new ObservableDroneProjectFlightData();
            // Replaces the default settings made by the constructor with those read from the
            // settings file.
            OutputSettings = OutputSettings.Load(OutputSettingsFilePath);
            _controlPoints = await workspace.LoadProjectControlAsync(this) ?? new ControlPointCollection();
            // A missing or unparsable links file gives an empty collection.
            ImageLinksCollection = ReadImageLinks(ImageLinksJsonPath);
            _estimateImageLinks = ReadImageLinks(ImageLinksEstimatesJsonPath);
        }

        private static ImageLinkCollection ReadImageLinks(string path)
        {
            try
            {
                // Only JsonException is caught, so an IO failure while reading the file
                // propagates. A body that deserializes to null is replaced by an empty collection.
                if (File.Exists(path))
                    return JsonConvert.DeserializeObject<ImageLinkCollection>(File.ReadAllText(path)) ?? new ImageLinkCollection();
            }
            catch (JsonException ex)
            {
                Drone2MapLogger.Error(ex, nameof(DroneProject), nameof(ReadImageLinks));
            }
            return new ImageLinkCollection();
        }

        /// <summary>
        /// Reads the project's template again by its id (after the templates were registered anew).
        /// </summary>
        public void ReloadTemplate()
        {
            // The current template is kept when no template matches the id.
            var template = Drone2MapTemplate.FromId(Template?.Id);
            if (template != null)
                Template = template;
        }

        public void SetImportingOutputsMode(bool isImportMode) => this.isImportMode = isImportMode;

        #endregion

        #region Advanced parameters

        public string GetAdvancedProjectParameter(AdvancedProjectParametersEnum param)
        {
            // Recreated when null so the lookup below cannot fail on a missing dictionary.
            _advancedParameters ??= new Dictionary<string, string>();
            // An absent key gives null.
            return _advancedParameters.TryGetValue(param.ToString(), out var value) ? value : null;
        }

        /// <summary>
        /// Because the setter never stores blank text, present here means a non-blank stored value.
        /// </summary>
        public bool HasAdvancedProjectParameter(AdvancedProjectParametersEnum param) => GetAdvancedProjectParameter(param) != null;

        public void SetAdvancedProjectParameter(AdvancedProjectParametersEnum param, object value, bool saveProject = true)
        {
            _advancedParameters ??= new Dictionary<string, string>();
            var key = param.ToString();
            // The old value is removed first, so a null or blank value leaves the key absent; that
            // is how removal works.
            _advancedParameters.Remove(key);
            // IFormattable values use the invariant culture, so 1.5 is stored as "1.5" whatever
            // the user's locale.
            var strValue = value is IFormattable formattable ? formattable.ToString(null, CultureInfo.InvariantCulture) : value?.ToString();
            if (!string.IsNullOrWhiteSpace(strValue))
                _advancedParameters[key] = strValue;
            // Each call saves by default; pass false to batch several changes before one save.
            if (saveProject)
                SaveProjectFile();
        }

        public void RemoveAdvancedProjectParameter(AdvancedProjectParametersEnum param, bool saveProject = true) =>
            SetAdvancedProjectParameter(param, null, saveProject);

        /// <summary>
        /// True only when the stored text parses as true (bool.TryParse ignores case); a missing or
        /// other value gives false.
        /// </summary>
        [JsonIgnore]
        public bool IsGPSSourceAltered => bool.TryParse(GetAdvancedProjectParameter(AdvancedProjectParametersEnum.GPSSourceAltered), out var altered) && altered;

        #endregion

        #region Coordinate systems and extent

        public virtual Task<SpatialReference> GetProjectDefaultSpatialReferenceAsync() =>
            Task.FromResult(Drone2MapSettings.DefaultProjectSpatialReference);

        /// <summary>
        /// Sets the coordinate system of the source images (the default one when none is given);
        /// true when it changed. A project shown in maps makes its flight data again when
        /// allowRecreateFlightData is set (MapSupportDroneProject).
        /// </summary>
        public virtual Task<bool> SetSourceImageCoordinateSystemAsync(SpatialReference sr = null, bool allowRecreateFlightData = true)
        {
            // A null reference means the default source image reference.
            sr ??= Drone2MapSettings.DefaultSourceImageSpatialReference;
            bool changed = !SpatialReference.AreEqual(SourceImageSpatialReference, sr, false, false);
            if (changed)
            {
                SourceImageSpatialReference = sr;
                // The cached extent depends on the source reference, so it is cleared before the
                // save.
                _projectExtent = null;
                // Nothing is saved when the reference is unchanged.
                Save();
            }
            return Task.FromResult(changed);
        }

        /// <summary>
        /// Gives the project and its images back their default coordinate systems.
        /// </summary>
        public virtual async Task ResetProjectProjectionsAsync()
        {
            // The source image reference is reset before the project reference; both calls pass
            // false as their second argument.
            await SetSourceImageCoordinateSystemAsync(Drone2MapSettings.DefaultSourceImageSpatialReference, false);
            await SetProjectCoordinateSystemAsync(await GetProjectDefaultSpatialReferenceAsync(), false);
        }

        /// <summary>
        /// The extent of the project's enabled images in the project's coordinate system.
        /// </summary>
        public virtual Task<Envelope> GetProjectExtentAsync()
        {
            // A cached extent is returned without queuing work; image adds and removes and source
            // reference changes clear it.
            if (_projectExtent != null)
                return Task.FromResult(_projectExtent);
            return QueuedTask.Run(() =>
            {
                // Only enabled images with both coordinates set take part.
                var points = ProjectImages?.Where(x => x.IsEnabled && !double.IsNaN(x.X) && !double.IsNaN(x.Y)).ToList();
                // No usable images gives null, which is not cached, so the next call computes
                // again.
                if (points == null || points.Count == 0)
                    return null;
                // Images at (10, 20) and (30, 5) give xmin 10, ymin 5, xmax 30, ymax 20, in the
                // source image reference.
                var envelope = EnvelopeBuilderEx.CreateEnvelope(points.Min(x => x.X), points.Min(x => x.Y), points.Max(x => x.X), points.Max(x => x.Y), SourceImageSpatialReference);
                // Projected only when a project reference exists and differs from the source
                // reference.
                if (ProjectSpatialReference != null && !SpatialReference.AreEqual(ProjectSpatialReference, SourceImageSpatialReference, false, false))
                    envelope = GeometryEngine.Instance.Project(envelope, ProjectSpatialReference) as Envelope;
                return _projectExtent = envelope;
            });
        }

        #endregion

        #region Outputs

        /// <summary>
        /// True only when both an image centers output and a flight lines output exist.
        /// </summary>
        [JsonIgnore]
        public bool HasFlightFeatureClasses =>
            ProjectOutputs.Any(x => x.Type == ProjectProductTypeEnum.ImageCenters) && ProjectOutputs.Any(x => x.Type == ProjectProductTypeEnum.FlightLines);

        /// <summary>
        /// Projects of the inspection template make no elevation models.
        /// </summary>
        [JsonIgnore]
        public bool BlockDEMOutputs => _blockDEMProducts ??= Template?.IsInspectionTemplate == true;

        /// <summary>
        /// The products that an added output is the source of: each enabled product type that is
        /// derived from the output's type is made from it and added to the project.
        /// </summary>
        private async Task<List<IProjectOutput>> PostProcessOutputAsync(IProjectOutput output, bool save)
        {
            var created = new List<IProjectOutput>();
            // An output that cannot create derived outputs yields an empty list.
            if (output is not IDerivedOutputCreator creator)
                return created;
            // A copy is iterated, so changes to the enabled list during the awaited calls do not
            // break the loop.
            foreach (var info in EnabledOutputProductTypes.ToList())
            {
                // A type qualifies when its reference output is derived, its source dependency set
                // names this output's type, and it is not the same type, so an output never
                // derives itself. If the output is of type X and enabled type Y's source set
                // contains X, a Y is made.
                if (info.ReferenceOutput is IDerivedOutput derived && derived.SourceDependencySet?.Dependencies?.Contains(output.Type) == true
                    && info.Type != output.Type)
                {
                    var derivedOutput = await creator.CreateDerivedOutputAsync(this, info.Type, save);
                    // An output is listed only when creation returned one and adding it succeeded;
                    // other cases are dropped without a log.
                    if (derivedOutput != null && (await AddOutputAsync(derivedOutput, save: save))?.IsSuccess == true)
                        created.Add(derivedOutput);
                }
            }
            return created;
        }

        /// <summary>
        /// Removes an output in the form the add path asks for it (intermediary files are its files
        /// on disk).
        /// </summary>
        private Task<bool> RemoveOutputAsync(IProjectOutput output, bool save, bool deleteIntermediaryFiles, bool backup) =>
            RemoveOutputAsync(output, save, deleteIntermediaryFiles, backup, null);

        #endregion

        #region Sharing

        public virtual Task OnBeforeSharingStartAsync() => Task.CompletedTask;

        public virtual Task OnSharingEnd() => Task.CompletedTask;

        #endregion

        #region Control

        [JsonIgnore]
        public ControlPointCollection ControlPointCollection => _controlPoints ??= new ControlPointCollection();

        [JsonIgnore]
        public ImageLinkCollection EstimateImageLinksCollection => _estimateImageLinks ??= new ImageLinkCollection();

        /// <summary>
        /// Short-circuits to false without writing while BlockSave is set.
        /// </summary>
        public bool SaveGroundControl() => !BlockSave && Drone2MapModule.Instance.WorkspaceEngineInterface.SaveGroundControl(this);

        public bool SaveImageLinks(ImageLinksType linkType, bool force = false) =>
            !BlockSave && Drone2MapModule.Instance.WorkspaceEngineInterface.SaveImageLinks(this, linkType, force);

        public void RemoveImageLinks(IList<ImageLink> removeLinks, ImageLinksType linkType)
        {
            // Estimates use the estimate collection; every other link type uses
            // ImageLinksCollection.
            var collection = linkType == ImageLinksType.Estimates ? EstimateImageLinksCollection : ImageLinksCollection;
            // The dirty flag is cleared only when something was removed and the save succeeded; a
            // failed save leaves the collection dirty.
            if (collection != null && collection.Remove(removeLinks) && SaveImageLinks(linkType))
                collection.ClearDirtyFlag();
        }

        /// <summary>
        /// Adds and removes control points and saves the
        /// control when it changed.
        /// </summary>
        public virtual Task SyncControlPointDataAsync(IReadOnlyList<ControlPoint> addGcps = null, IReadOnlyList<ControlPoint> removeGcps = null)
        {
            // Removals run before additions, so a point passed in both lists is removed and then
            // added; null entries in the add list are skipped.
            if (removeGcps?.Any() == true)
                ControlPointCollection.Remove(removeGcps);
            foreach (var gcp in addGcps?.Where(x => x != null) ?? Enumerable.Empty<ControlPoint>())
                ControlPointCollection.Add(gcp);
            // Saves only when something changed, and clears the flag only on a successful save.
            if (ControlPointCollection.IsCollectionDirty && SaveGroundControl())
                ControlPointCollection.ClearDirtyFlag();
            return Task.CompletedTask;
        }

        public virtual void OnControlPointTypeUpdated(IList<ControlPoint> updatedControl)
        {
            // Saves whenever the list is non-empty, without checking the dirty flag.
            if (updatedControl?.Any() == true && SaveGroundControl())
                ControlPointCollection.ClearDirtyFlag();
        }

        public virtual Task SynchronizeImageAccuracyProcessingOptionsAsync() => Task.CompletedTask;

        #endregion

        #region Images

        private void SetupProjectImagesListeners()
        {
            if (_doneProjectFlightData != null)
                _doneProjectFlightData.ProjectImagesCollectionChanged += OnFlightDataImagesCollectionChanged;
        }

        private void ClearProjectImagesListeners()
        {
            if (_doneProjectFlightData != null)
                _doneProjectFlightData.ProjectImagesCollectionChanged -= OnFlightDataImagesCollectionChanged;
        }

        /// <summary>
        /// Re-raised with the project as sender, so subscribers to the project need not follow
        /// flight data swaps.
        /// </summary>
        private void OnFlightDataImagesCollectionChanged(object sender, ProjectImagesCollectionChangedEventArgs e) =>
            ProjectImagesCollectionChanged?.Invoke(this, e);

        protected virtual Task OnProjectImagesAddRemovedAsync() => Task.CompletedTask;

        /// <summary>
        /// Tells of the images whose status changed.
        /// </summary>
        protected virtual Task OnProjectImagesStatusChangesAsync(IEnumerable<IImageInfo> images, ImageStatusEnum status)
        {
            // Publishes the whole list given, not just the images whose status changed.
            D2MProjectImagesStausChangedEvent.Publish(this, images);
            return Task.CompletedTask;
        }

        /// <summary>
        /// The image centers follow the added images, the image list is saved and the addition told.
        /// </summary>
        private async Task InternalOnProjectImagesAdded(List<ProjectImageInfo> addedImages)
        {
            // An empty add does nothing: no save and no event.
            if (addedImages == null || addedImages.Count == 0)
                return;
            // Only the first image centers output is updated.
            if (ProjectOutputs.FirstOrDefault(x => x is ImageCentersOutput) is ImageCentersOutput imageCenters)
                await imageCenters.AddImagesAsync(this, addedImages);
            // The save result is not checked, so the event is published even when BlockSave stops
            // the write.
            SaveImageInformation();
            D2MProjectImagesAddedEvent.Publish(this, addedImages);
        }

        /// <summary>
        /// The image centers follow the removed images, the image list is saved and the removal told.
        /// </summary>
        private async Task InternalOnProjectImagesRemovedAsync(List<ProjectImageInfo> removedImages)
        {
            if (removedImages == null || removedImages.Count == 0)
                return;
            if (ProjectOutputs.FirstOrDefault(x => x is ImageCentersOutput) is ImageCentersOutput imageCenters)
                await imageCenters.RemoveImagesAsync(this, removedImages);
            SaveImageInformation();
            // The removal path calls the add/remove hook itself; on the add path the caller runs
            // it only when the count grew.
            await OnProjectImagesAddRemovedAsync();
            D2MProjectImagesRemovedEvent.Publish(this, removedImages);
        }

        #endregion

        #region Temporary files

        /// <summary>
        /// A new empty folder for the project's temporary files, deleted with them; an existing
        /// folder of the name is emptied when forced.
        /// </summary>
        public string GetEmptyTempDirectory(bool forceDeleteIfExists = false)
        {
            // A fresh GUID in the name makes each call target a new folder under a Drone2Map
            // folder in the system temp path; the forced delete only matters if that folder
            // already exists.
            var directory = Path.Combine(Path.GetTempPath(), "Drone2Map", Guid.NewGuid().ToString("N"));
            if (Directory.Exists(directory) && forceDeleteIfExists)
                Directory.Delete(directory, true);
            Directory.CreateDirectory(directory);
            // Additions and ClearTempFiles lock the same list.
            lock (_tempDirectories)
                _tempDirectories.Add(directory);
            return directory;
        }

        /// <summary>
        /// A new temporary file name with the extension, deleted with the project's temporary files.
        /// </summary>
        public TempFile GetTempFile(string extension)
        {
            // Only the path is made and recorded; no file is created here.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
            lock (_tempFilesList)
                _tempFilesList.Add(file);
            return new TempFile(file);
        }

        /// <summary>
        /// Deletes the temporary folders and files the project made; those still in use stay.
        /// </summary>
        public void ClearTempFiles()
        {
            if (_tempDirectories != null)
            {
                lock (_tempDirectories)
                {
                    // A copy is iterated so entries can be removed inside the loop.
                    foreach (var directory in _tempDirectories.ToList())
                    {
                        try
                        {
                            if (Directory.Exists(directory))
                                Directory.Delete(directory, true);
                            // An entry leaves the list only after its delete succeeds; IO or
                            // access errors keep it listed for a later call, and other exceptions
                            // propagate.
                            _tempDirectories.Remove(directory);
                        }
                        catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                        {
                        }
                    }
                }
            }
            if (_tempFilesList != null)
            {
                lock (_tempFilesList)
                {
                    foreach (var file in _tempFilesList.ToList())
                    {
                        try
                        {
                            if (File.Exists(file))
                                File.Delete(file);
                            // Same rule as for folders: a file that cannot be deleted stays
                            // listed.
                            _tempFilesList.Remove(file);
                        }
                        catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                        {
                        }
                    }
                }
            }
        }

        #endregion
    }
}

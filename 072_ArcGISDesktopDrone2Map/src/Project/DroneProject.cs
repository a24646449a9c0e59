/*
 * Part of an abstract drone project model that Newtonsoft.Json persists through the property names
 * declared below. Enabling an output product type adds it to a list, applies default settings and
 * recursively enables the types it depends on. Save writes the project file through the workspace
 * engine, then any dirty image, control point and image link data, then publishes the queued save
 * alert states. Project parameters are strings in a dictionary keyed by enum name; setting one
 * publishes an event and saves by default, and the image tag configuration is stored there as
 * JSON. The path properties are built from ProjectFolder, so it must be set before any of them is
 * read.
 */
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Drone2Map.Camera.Model;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Geolocation.Model;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Json.Converters;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project.Templates;
using ArcGIS.Desktop.Drone2Map.Workspace;
using Newtonsoft.Json;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Project
{
    internal abstract partial class DroneProject : PropertyChangedBase, IDroneProject, IDroneProjectCore
    {
    #region Consts

        /// <summary>
        /// Several of these values are used as JsonProperty names below, so changing a value
        /// changes the keys written to and expected in project files.
        /// </summary>
        public const string PointsJsonName = "points";

        public const string SwatchesJsonName = "swatches";

        public const string EngineJsonName = "engine";

        public const string RasterTypeName = "rft";

        public const string TemplateJsonName = "tmpl";

        public const string ProjectGdbJsonName = "pGdb";

        public const string VersionJsonName = "version";

        public const string PostFixJsonString = "postFix";

        public const string CreatedJsonString = "created";

        public const string StretchTypeJsonString = "sType";

        public const string PropertiesJsonName = "props";

        public const string NameJsonName = "name";

        public const string ProjectFileJsonName = "projectFile";
        
        public const string CameraModelJsonName = "camera";

        public const string InitialCameraModelJsonName = "initialCamera";

        public const string ResetCameraModelJsonName = "resetCamera";
    #endregion
        #region privates
 
        private string _processingLogFolder = null;
        private readonly IList<string> _tempDirectories;
        private readonly IList<string> _tempFilesList;
        /// <summary>
        /// These path fields are filled on first read of their properties and reused afterwards; a
        /// null or blank value makes the property compute it again from ProjectFolder.
        /// </summary>
        private string _projectFilePath;
        private string _projectSyncFilePath;
        private string _outputProductSettingsPath;
        private string _processingOptionsTemplatePath;

        /// <summary>
        /// Filled with alert states that AlertDirtyProjectStates reads and then clears after each
        /// successful Save.
        /// </summary>
        protected List<DroneProjectSaveAlertStates> DirtyProjectSaveStates;
        private ProjectImageTagConfiguration _projectImageTagConfiguration;

        private DroneProjectRasterTypeConfiguration _rasterTypeConfiguration;
        private string _virtualRasterDirectory;
        private string _projectFolder;
        private string _annotationPath = null;
        private string _thumbnailDirectory;
        private string _imagesJsonPath;

        private string _projectDataPath;
        private ObservableDroneProjectFlightData _doneProjectFlightData;
        private bool _runInitial;


        /// <summary>
        /// The finalizer takes this lock while clearing _projectOutputs, so it does not clear the
        /// list while other code holds the lock.
        /// </summary>
        private readonly object _projectOutputLock;
        private readonly IList<ProjectProductDataTypeEnum> _alwaysAddDerivedTypes;
        private readonly System.Threading.SemaphoreSlim _addOutputSemaphoreSlim;

        #endregion

        #region Statics

        /// <summary>
        /// The output formats grouped as raster formats; being static, the one list is shared by
        /// every project instance.
        /// </summary>
        [JsonIgnore]
        public static readonly IList<ProductOutputFormatsEnum> RasterOutputFormats =
            new List<ProductOutputFormatsEnum>()
            {
                ProductOutputFormatsEnum.Tiff, ProductOutputFormatsEnum.Tiff5Cog, ProductOutputFormatsEnum.Jpeg,
                ProductOutputFormatsEnum.Png
            };

        #endregion

        #region Source Images / SpatialReference Calcs

        private SpatialReference _sourceImageSpatialReference;
        private SpatialReference _projectSpatialReference;

        #endregion

        #region Cached Project Extent

        protected Envelope _projectExtent;

        #endregion

        #region log, toggles

        private string _displayLogPath;

        #endregion

        #region gcp collection

        private string _gcpSwatchFolder;
        private string _gcpJsonPath;
        private ControlPointCollection _controlPoints;

        #endregion

        #region ImageLinkCollection

        private string _imageLinksEstimatesJsonPath;
        private string _imageLinksJsonPath;
        private ImageLinkCollection _estimateImageLinks;

        #endregion

        #region List of Image Infos

        /// <summary>
        /// subscribe to these events this allows us to listen or know about images being added or removed from the collection,
        /// and then update anything that needs refreshing for readout
        /// </summary>
        private SubscriptionToken _projectImagesUpdatedSubscriptionToken;

        #endregion

        #region ProductAndFolderUtils
        private IProductAndFolderUtils _productAndFolderUtils;

        #endregion

        #region Imagery Processing

        /// <summary>
        /// Indicates that we are importing an already created project
        /// </summary>
        protected bool isImportMode = false;

        #endregion

        #region DEM

        private bool? _blockDEMProducts;

        #endregion

        #region Abstract Members and Properties

        internal abstract void ResetOutputSettings();

        public abstract void Log(object msg, ProjectWorkflowCategory lineSource, ProjectLogLevel level, MessageType messageType = MessageType.Info);

        /// <summary>
        /// Serialized under "outputs". The element type is an interface, so each item goes through
        /// ProjectOutputArrayJsonConverter.
        /// </summary>
        [JsonProperty(PropertyName = "outputs",
             ItemConverterType = typeof(ProjectOutputArrayJsonConverter))]
        protected List<IProjectOutput> _projectOutputs { get; set; }

        [JsonProperty(PropertyName = "oTypes",
             ItemConverterType = typeof(ProjectEnabledOutputsArrayJsonConverter))]
        protected List<OutputProductInfo> _enabledOutputProductTypes{ get; set; }

        /// <summary>
        /// Returns the backing list itself, not a copy, so readers see types added later by
        /// AddEnabledOutputProductType.
        /// </summary>
        [JsonIgnore] 
        public IReadOnlyList<OutputProductInfo>  EnabledOutputProductTypes => _enabledOutputProductTypes;

        public abstract string GetOutputProductPath(IProjectOutput output);

        /// <summary>
        /// Null is ignored, and an info whose Type and DataType are both already present is a
        /// no-op. The new info is added before its dependencies are processed, so a cycle stops:
        /// with A depending on B and B on A, enabling A adds A, then B, and B's check finds A
        /// already present. Recursive calls use save = false, so only the outermost call can save.
        /// </summary>
        public virtual void AddEnabledOutputProductType(OutputProductInfo info, bool save = false)
        {
            if (info == null)
                return;
            //protect
            if (_enabledOutputProductTypes.FirstOrDefault(x => x.Type == info.Type && x.DataType == info.DataType) == null)
            {
                _enabledOutputProductTypes.Add(info);
                // Defaults are applied before trigger outputs apply their own settings, so the
                // trigger's values are not overwritten by the defaults.
                OutputSettings.SetDefaultProductSetting(info.Type);

                if (info.ReferenceOutput is IOutputSettingsTriggerOutput triggerOutput)
                triggerOutput.ApplySettingsOnProductEnabled(this);

                //additional dependencies that are assumed, not really checked anywhere and usually need to be manually enabled by the user in the UI
                if (info.ReferenceOutput is IDependencyOutput referenceOutput)
                {
                    bool check = true;
                    // A conditional dependency output whose ProjectSupportsDependencies returns
                    // false enables none of its creation dependencies.
                    if (referenceOutput is IConditionalDependencyOutput conditionalDependencyOutput && !conditionalDependencyOutput.ProjectSupportsDependencies(this))
                    {
                        check = false;
                    }

                    if (check)
                    {
                        // Only the first non-null dependency set is used; the break ends the loop
                        // after it. For sets [null, {X, Y}, {Z}], X and Y are enabled and Z is
                        // not.
                        foreach (ProductDependencySet productDependency in referenceOutput.CreationDependencies)
                        {
                            if (productDependency != null)
                            {
                                foreach (ProjectProductTypeEnum dep in productDependency.Dependencies)
                                {
                                    // This check compares Type only, unlike the Type and DataType
                                    // check at the top, so any existing entry of that type counts
                                    // as satisfying the dependency.
                                    if (_enabledOutputProductTypes.FirstOrDefault(x => x.Type == dep) == null)
                                    {
                                        // Creates a fresh output for the missing type and enables
                                        // it through the same method, which in turn enables that
                                        // type's own dependencies.
                                        var newProductOutput = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(dep);
                                        AddEnabledOutputProductType(newProductOutput.AsInfo());
                                    }
                                }
                                break;
                            }
                        }
                    }
                }

                //Derived products can also have dependencies which need to be enabled in the UI - really should only be DEMs.
                if (info.ReferenceOutput is IProcessingHost processingHostReferenceOutput)
                {
                    // A null or empty list of host enable types skips this block.
                    if (processingHostReferenceOutput.ProcessingHostEnableTypes?.Any() == true)
                    {
                        foreach (ProjectProductTypeEnum dep in processingHostReferenceOutput.ProcessingHostEnableTypes)
                        {
                            if (_enabledOutputProductTypes.FirstOrDefault(x => x.Type == dep) == null)
                            {
                                var newProductOutput = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(dep);
                                AddEnabledOutputProductType(newProductOutput.AsInfo());
                            }
                        }
                    }
                }

                // The save happens before this info's UI event is published. Dependencies enabled
                // by recursion have already published their own events by then.
                if (save)
                    SaveProjectFile();

                //alert UI
                EnabledOutputProductTypeAddedEvent.Publish(this, info);
            }
        }
        /// <summary>
        /// Save checks this collection's dirty flag and saves linked image links when it is set.
        /// </summary>
        public abstract ImageLinkCollection ImageLinksCollection{ get; protected set; }

        public event System.EventHandler<ProjectImagesCollectionChangedEventArgs> ProjectImagesCollectionChanged;

        /// <summary>
        /// Major.minor.buildNumber
        /// </summary>
        [JsonProperty(VersionJsonName)]
        public string Version { get; protected set; }

        [JsonIgnore]
        public bool IsCreating { get; set; }

        [JsonIgnore]
        public bool IsMosaicDatasetItemsExportProcessing { get; set; }

        /// <summary>
        /// While true, Save returns false at once and writes nothing.
        /// </summary>
        [JsonIgnore]
        public bool BlockSave { get; set; }
        #endregion

        #region Ctor / Dtor

        /// <summary>
        /// Chains through the processing-path constructor to the parameterless one, so Template is
        /// assigned after both have run.
        /// </summary>
        internal DroneProject(Drone2MapTemplate template, string processingFilePath) : this(processingFilePath)
        {
            Template = template;
        }

        internal DroneProject(string processingFilePath) : this()
        {
            ProcessingFilePath = processingFilePath;
        }

        /// <summary>
        /// Runs during garbage collection. The output list is cleared under _projectOutputLock when
        /// the lock exists, and any exception from that clear is swallowed. After that the
        /// parameters are cleared and the flight data reference is dropped.
        /// </summary>
        ~DroneProject()
        {
            // to make sure we clean up temp files on dispose
            ClearTempFiles();

            try
            {
                if (_projectOutputs != null)
                {
                    if (_projectOutputLock != null)
                    {
                        lock (_projectOutputLock)
                            _projectOutputs.Clear();
                    }
                    else
                        _projectOutputs.Clear();

                }
            }
            catch
            {
            }

            _parameters?.Clear();
            ObservableDroneProjectFlightData = null;
        }
        #endregion

        #region project support

        /// <summary>
        /// Default does nothing and returns a completed task; derived projects can override it to
        /// run work when the project closes.
        /// </summary>
        internal virtual Task OnProjectClosingAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Builds a tag configuration from the signs of one image's coordinates. Zero counts as
        /// North, East and AboveSeaLevel. For example, lat -33.9, lon 18.4 and alt 25 give South,
        /// East and AboveSeaLevel. A null image still produces a default configuration, which is
        /// stored as well.
        /// </summary>
        public ProjectImageTagConfiguration ApplyImageTagConfigurationFromImage(ImageInfo sampleImage)
        {
            var config = new ProjectImageTagConfiguration();

            if (sampleImage != null)
            {
                var lat = sampleImage.Latitude;
                var lon = sampleImage.Longitude;
                var alt = sampleImage.Altitude;

                if (lat >= 0)
                {
                    config.LatitudeReference = new LatitudeReference(LatitudeReferenceEnum.North);
                }
                else if (lat < 0)
                {
                    config.LatitudeReference = new LatitudeReference(LatitudeReferenceEnum.South);
                }

                if (lon >= 0)
                {
                    config.LongitudeReference = new LongitudeReference(LongitudeReferenceEnum.East);
                }
                else if (lon < 0)
                {
                    config.LongitudeReference = new LongitudeReference(LongitudeReferenceEnum.West);
                }

                // The altitude source is copied whatever the altitude's sign.
                config.GpsZFileSource.Value = sampleImage.AltitudeSource;

                if (alt >= 0)
                {
                    config.AltitudeReference = new AltitudeReference(AltitudeReferenceEnum.AboveSeaLevel);
                }
                else if (alt < 0)
                {
                    config.AltitudeReference = new AltitudeReference(AltitudeReferenceEnum.BelowSeaLevel);
                }
            }

            // Stores the result as the TagConfig parameter, which by default also saves the
            // project file.
            ApplyProjectImageTagConfiguration(config);

            return config;
        }


        /// <summary>
        /// Null is ignored. Otherwise the configuration replaces the cached one and is written as
        /// JSON into the TagConfig parameter, which publishes a parameter event and saves the
        /// project.
        /// </summary>
        public void ApplyProjectImageTagConfiguration(ProjectImageTagConfiguration configuration)
        {
            if (configuration != null)
            {
                _projectImageTagConfiguration = configuration;
                string strConfig = JsonConvert.SerializeObject(_projectImageTagConfiguration, WorkspaceInterface.DefaultJsonSerializerSettings);
                SetProjectParameter(ProjectParametersEnum.TagConfig, strConfig);
            }
        }

        [JsonIgnore]
        public ProjectImageTagConfiguration ProjectImageTagConfiguration
        {
            // Resolution order: the cached value, then JSON from the TagConfig parameter, then a
            // configuration derived from the first valid project image. That last step also
            // persists and saves, so reading this property can write the project file. A
            // deserialization error is logged and null is returned, and the next read tries again.
            get
            {
                if (_projectImageTagConfiguration == null)
                {
                    string strConfig = GetProjectParameter(ProjectParametersEnum.TagConfig);
                    try
                    {
                        if (!string.IsNullOrWhiteSpace(strConfig))
                        {
                            _projectImageTagConfiguration = JsonConvert.DeserializeObject<ProjectImageTagConfiguration>(strConfig);
                        }
                        else
                        {
                            _projectImageTagConfiguration = ApplyImageTagConfigurationFromImage(ProjectImages.FirstOrDefault(x => x.IsValidImage));
                        }
                    }
                    catch (Exception ex)
                    {
                        Drone2MapLogger.Error(ex, nameof(DroneProject), nameof(ProjectImageTagConfiguration), ApplicationLoggerType.Main);
                    }
                }

                return _projectImageTagConfiguration;
            }
        }

        /// <summary>
        /// Deletes only *.log files directly inside ProcessingLogFolder, not in subfolders. A file
        /// that cannot be deleted is skipped silently, and a missing folder does nothing.
        /// </summary>
        public virtual void DeleteLogFiles()
        {
            if (Directory.Exists(ProcessingLogFolder))
            {
                var logFiles = Directory.GetFiles(ProcessingLogFolder, "*.log");
                foreach (var file in logFiles)
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// the current project file
        /// </summary>
        public bool SaveProjectFile() => Save(SaveDroneProjectFlags.SkipAllControl);

        /// <summary>
        /// Manual save method that allows flags for skipping certain saves - except for the actual project file itself, this is expected to be saved
        /// </summary>
        /// <param name="flags"></param>
        /// <returns></returns>
        public bool Save(SaveDroneProjectFlags flags = SaveDroneProjectFlags.None)
        {
            if (BlockSave)
                return false;

            // The project file is written first. If the engine reports failure, nothing else is
            // saved, the alert states are not published and false is returned.
            if (Drone2MapModule.Instance.WorkspaceEngineInterface.SaveProject(ProjectFilePath, this))
            {
                // Image information is saved whenever the list is dirty; no flag is consulted for
                // it.
                if (ImageListDirty)
                    SaveImageInformation();

                // HasFlag on a combined value requires every bit in it. SaveProjectFile passes
                // SkipAllControl and so skips all three collections, but passing only
                // SkipControlPointsSave fails this test and saves all three.
                if (!flags.HasFlag(SaveDroneProjectFlags.SkipAllControl))
                {
                    // A dirty flag is cleared only when its save returns true, so a failed save
                    // leaves the collection dirty for the next Save.
                    if (ControlPointCollection?.IsCollectionDirty == true && SaveGroundControl())
                    {
                        ControlPointCollection.ClearDirtyFlag();
                    }

                    if (ImageLinksCollection?.IsCollectionDirty == true && SaveImageLinks(ImageLinksType.Linked))
                    {
                        ImageLinksCollection.ClearDirtyFlag();
                    }

                    if (EstimateImageLinksCollection?.IsCollectionDirty == true && SaveImageLinks(ImageLinksType.Estimates))
                    {
                        EstimateImageLinksCollection.ClearDirtyFlag();
                    }
                }
                // Runs only after the project file was written successfully.
                AlertDirtyProjectStates();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Publishes D2MProjectInitialStepStateChangedEvent once for each InitialSteps entry, so
        /// duplicate entries publish more than once. Other states are ignored, errors are logged,
        /// and the finally block always empties the list.
        /// </summary>
        private void AlertDirtyProjectStates()
        {
            try
            {
                if (DirtyProjectSaveStates.Any())
                {
                    foreach (var projSaveState in DirtyProjectSaveStates)
                    {
                        if (projSaveState == DroneProjectSaveAlertStates.InitialSteps)
                            D2MProjectInitialStepStateChangedEvent.Publish(this);
                    }
                }
            }

            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(DroneProject), nameof(AlertDirtyProjectStates), ApplicationLoggerType.Main);
            }
            finally
            {
                DirtyProjectSaveStates.Clear();
            }

        }

        [JsonProperty(PropertyName = NameJsonName)]
        public string Name { get; set; }

        [JsonIgnore]
        public string ProjectSyncFilePath
        {
            // Computed from ProjectFolder only once. After it is cached, a later change to
            // ProjectFolder is not reflected here. The parent folder is created on each read if
            // missing.
            get
            {
                if (string.IsNullOrWhiteSpace(_projectSyncFilePath))
                {
                    _projectSyncFilePath = global::ArcGIS.Desktop.Drone2Map.Project.ProductAndFolderUtils.GetDataPathFromProjectRoot(ProjectFolder, ProjectDataType.ProjectSync);
                }

                FileUtils.Instance.EnsureFilePathParentExists(_projectSyncFilePath);
                return _projectSyncFilePath;
            }
        }

        [JsonIgnore]
        public string OutputSettingsFilePath
        {
            // Same lazy rule as ProjectSyncFilePath: the path is resolved once from ProjectFolder,
            // and its parent folder is ensured on each read.
            get
            {
                if (string.IsNullOrWhiteSpace(_outputProductSettingsPath))
                {
                    _outputProductSettingsPath = global::ArcGIS.Desktop.Drone2Map.Project.ProductAndFolderUtils.GetDataPathFromProjectRoot(ProjectFolder, ProjectDataType.OutputSettings);
                }

                FileUtils.Instance.EnsureFilePathParentExists(_outputProductSettingsPath);
                return _outputProductSettingsPath;
            }
        }

        [JsonIgnore]
        public string ProjectFilePath
        {
            // Same lazy rule as ProjectSyncFilePath. Save passes this path to the workspace engine
            // as the file to write.
            get
            {
                if (string.IsNullOrWhiteSpace(_projectFilePath))
                {
                    _projectFilePath = global::ArcGIS.Desktop.Drone2Map.Project.ProductAndFolderUtils.GetDataPathFromProjectRoot(ProjectFolder, ProjectDataType.ProjectFile);
                }

                FileUtils.Instance.EnsureFilePathParentExists(_projectFilePath);
                return _projectFilePath;
            }
        }

        /// <summary>
        /// path to drone2map 2 library file
        /// </summary>
        public virtual string ProcessingFilePath { get; }
        #endregion

        #region data

        /// <summary>
        /// associated raster type configuration
        /// </summary>
        [JsonProperty(PropertyName = RasterTypeName)]
        public DroneProjectRasterTypeConfiguration RasterTypeConfiguration
        {
            get => _rasterTypeConfiguration;
            set => _rasterTypeConfiguration = value;

        }

        [JsonProperty(PropertyName = TemplateJsonName)]
        public Drone2MapTemplate Template { get; set; }

        /// <summary>
        /// How we track the dynamic project parameters.
        /// This way they are easy to add and remove from project files. (Not manifest tied)
        /// </summary>
        [JsonProperty(PropertyName = "params")]
        private Dictionary<string, string> _parameters { get; set; }

        /// <summary>
        /// Works by setting the value to null, which removes the key. It still publishes the
        /// modification event and saves unless saveProject is false.
        /// </summary>
        public void RemoveProjectParameter(ProjectParametersEnum param, bool saveProject = true)
        {
            SetProjectParameter(param, null, saveProject);
        }

        /// <summary>
        /// The key is the enum member's name. Null is returned when the key is absent, and the
        /// dictionary is created on first use, for example after deserializing a file that has no
        /// "params".
        /// </summary>
        public string GetProjectParameter(ProjectParametersEnum param)
        {
            string key = param.ToString();
            if (_parameters == null)
                _parameters = new Dictionary<string, string>();

            if (_parameters.TryGetValue(key, out var strValue))
            {
                return strValue;
            }
            return null;
        }

        /// <summary>
        /// The old entry is always removed first, and only a non-blank string is stored. So a value
        /// of 3.5 is stored as "3.5", while "", whitespace or null leaves the key absent. Keys come
        /// from enum names, so renaming an enum member orphans values already saved under the old
        /// name.
        /// </summary>
        public void SetProjectParameter(ProjectParametersEnum param, object value, bool saveProject = true)
        {
            string key = param.ToString();
            if (_parameters == null)
                _parameters = new Dictionary<string, string>();
            _parameters.Remove(key);

            string strValue = value?.ToString();
            if (!string.IsNullOrWhiteSpace(strValue))
                _parameters[key] = strValue;

            // Published even when the value did not change, and before the optional save.
            Drone2MapProjectParameterModifiedEvent.Publish(this, param, strValue);
            if (saveProject)
                SaveProjectFile();
        }

        public Polygon ProcessingArea { get; set; }

        [JsonProperty(PropertyName = DroneProject.CameraModelJsonName)]
        public List<CameraParameters> CameraParameters { get; set; }

        [JsonProperty(PropertyName = DroneProject.InitialCameraModelJsonName)]
        public List<CameraParameters> InitialCameraParameters { get; set; }

        [JsonProperty(PropertyName = DroneProject.ResetCameraModelJsonName)]
        public List<CameraParameters> ResetCameraParameters { get; set; }

        [JsonIgnore] 
        public bool HasOutputClippedProduct { get; protected set; }

        public Task<ArcGIS.Core.Geometry.Geometry> ClipAreaAsync => null;

        [JsonProperty(ProjectGdbJsonName)]
        public string ProjectDataGdbPath { get; set; }

        #endregion


        #region file structure / paths

        [JsonIgnore]
        public string VirtualRasterFolder
        {
            get
            {
                // Built from ProjectFolder plus the folder-type relative path and normalized with
                // GetFullPath. It is cached on first read, and the directory is created on every
                // read.
                if (string.IsNullOrWhiteSpace(_virtualRasterDirectory))
                {
                    _virtualRasterDirectory = Path.Combine(ProjectFolder, ProductAndFolderUtils.GetRelativeFolderPathForFolderType(this, ProjectFolderType.VirtualRasters));
                    _virtualRasterDirectory = Path.GetFullPath(_virtualRasterDirectory);
                }

                FileUtils.Instance.EnsureDirectoryExists(_virtualRasterDirectory);
                return _virtualRasterDirectory;
            }
        }

        /// <summary>
        /// These folders are recomputed on each read, end with a separator, and are not created.
        /// For ProjectFolder "C:\P\" this gives "C:\P\reference\DEM\".
        /// </summary>
        [JsonIgnore]
        public string ReferenceDemFolder => Path.Combine(ProjectFolder, "reference", "DEM") + Path.DirectorySeparatorChar;

        [JsonIgnore]
        public string QualityReportFolder => Path.Combine(ProjectFolder, "Report","Html") + Path.DirectorySeparatorChar;

        [JsonIgnore]
        public virtual string ProductsFolder => Path.Combine(ProjectFolder, "Products") + Path.DirectorySeparatorChar;

        [JsonIgnore]
        public string InspectionFolder => Path.Combine(ProjectFolder, "Results", "Inspection") + Path.DirectorySeparatorChar;

        [JsonIgnore]
        public string InspectionDataFolder => Path.Combine(InspectionFolder, "Data") + Path.DirectorySeparatorChar;

        [JsonIgnore]
        public string ProjectFolder
        {
            get { return _projectFolder; }
            // A relative value is resolved against the current directory, and a trailing backslash
            // is ensured. A null value makes GetFullPath throw. Paths already cached from the old
            // folder are not reset.
            set
            {
                _projectFolder = System.IO.Path.GetFullPath(value);
                _projectFolder = FileUtils.Instance.VerifyEndingBackslash(_projectFolder);
            }
        }

        [JsonIgnore]
        public string AnnotationPath
        {
            get
            {
                // Cached on first read as an absolute path ending with a separator, and the
                // directory is created on every read.
                if (string.IsNullOrWhiteSpace(_annotationPath))
                {
                    _annotationPath = Path.Combine(ProjectFolder, "Annotations") + Path.DirectorySeparatorChar;
                    _annotationPath = System.IO.Path.GetFullPath(_annotationPath);
                }

                FileUtils.Instance.EnsureDirectoryExists(_annotationPath);
                return _annotationPath;
            }
        }

        [JsonIgnore]
        public string ThumbnailPath
        {
            get
            {
                // Same pattern as VirtualRasterFolder, using the Thumbnails folder type.
                if (string.IsNullOrWhiteSpace(_thumbnailDirectory))
                {
                    _thumbnailDirectory = Path.Combine(ProjectFolder, ProductAndFolderUtils.GetRelativeFolderPathForFolderType(this, ProjectFolderType.Thumbnails));
                    _thumbnailDirectory = Path.GetFullPath(_thumbnailDirectory);
                }

                FileUtils.Instance.EnsureDirectoryExists(_thumbnailDirectory);
                return _thumbnailDirectory;
            }
        }

        #endregion
    }

    /// <summary>
    /// The values are distinct bits, so they can be combined. SkipAllControl covers image links and
    /// control points but not SkipImageSave.
    /// </summary>
    [Flags]
    public enum SaveDroneProjectFlags
    {
        None = 0x0,

        SkipImageSave = 2,
        SkipImageLinksSave = 4,
        SkipControlPointsSave = 8,


        SkipAllControl = SkipImageLinksSave | SkipControlPointsSave
    }

[Flags]
public enum DroneProjectSaveAlertStates
{
    /// <summary>
    /// InitialSteps is zero, so AlertDirtyProjectStates compares entries with == rather than
    /// testing bits. It is the only state that method acts on.
    /// </summary>
    InitialSteps = 0,
    StorageState = 2

}
}

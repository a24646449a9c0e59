/*
 * Holds the engine-independent work of a drone workspace; subclasses supply the limits, the empty
 * project, the outputs and the processing through the abstract members. Projects are saved by
 * serializing to a JObject, letting OnBeforeSaveSerialize edit it, and writing through
 * WriteAllTextSafely. Loading goes the other way: GenerateDroneProjectLoadString reads the file
 * and upgrades older JSON, LoadDroneProjectObject fills the engine's empty project, and
 * LoadDroneProjectAsync then loads the data files beside it. Images pass through
 * CreateProjectImage, ReadImageMetadata and GetCameraIdentifier, and that identifier links them to
 * camera models. Outputs read from the file are created by CreateOutput, while types that are not
 * recognised are kept as UnknownOutput.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.BatchProject;
using ArcGIS.Desktop.Drone2Map.Camera.Model;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.Project.Model;
using ArcGIS.Desktop.Drone2Map.Project.Options.Model;
using ArcGIS.Desktop.Drone2Map.Project.Templates.Export;
using MetadataExtractor;
using MetadataExtractor.Formats.Exif;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Directory = System.IO.Directory;

namespace ArcGIS.Desktop.Drone2Map.Workspace
{
    /// <summary>
    /// The work of a workspace engine that does not depend on the engine: the project files and the
    /// data files beside them (read and written as JSON), the images' metadata, the cameras, the
    /// names of products and the rules of the project folders. An engine adds its projects, its
    /// outputs and its processing.
    /// </summary>
    internal abstract class WorkspaceInterface : IWorkspaceInterface
    {
        /// <summary>
        /// The JSON settings of the project files and the files beside them: a project keeps its
        /// template by id.
        /// </summary>
        public static JsonSerializerSettings DefaultJsonSerializerSettings { get; } = new JsonSerializerSettings()
        {
            NullValueHandling = NullValueHandling.Ignore,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            Culture = CultureInfo.InvariantCulture,
            Converters = { new Json.Converters.ProjectTemplateJsonConverter() }
        };

        /// <summary>
        /// The product types that are scene layer packages.
        /// </summary>
        public static IReadOnlyList<ProjectProductTypeEnum> SlpkTypes { get; } = new List<ProjectProductTypeEnum>()
        {
            ProjectProductTypeEnum.SlpkMesh3D, ProjectProductTypeEnum.SlpkMeshDSM, ProjectProductTypeEnum.SlpkMesh,
            ProjectProductTypeEnum.SlpkPointCloud, ProjectProductTypeEnum.SlpkDSMPointCloud,
            ProjectProductTypeEnum.ClippedSlpkMesh3D, ProjectProductTypeEnum.ClippedSlpkMeshDSM,
            ProjectProductTypeEnum.ClippedSlpkPointCloud, ProjectProductTypeEnum.ClippedSlpkDSMPointCloud
        };

        /// <summary>
        /// One instance per workspace object, created with it and handed out unchanged by the
        /// TemplateImporterExporter property.
        /// </summary>
        private readonly TemplateImporterExporter _templateImporterExporter = new TemplateImporterExporter();

        #region Limits and settings of the engine

        public abstract int MaxProjectGigapixels { get; }

        public abstract long MaxImageResolution { get; }

        public abstract int MaxImageMegapixels { get; }

        public abstract int MinNumberOfImagesForProcessing { get; }

        public abstract Drone2Map.Project.Templates.Drone2MapTemplateEnum DefaultTemplate { get; }

        /// <summary>
        /// Empty by default; an engine overrides it to list product types that stay enabled.
        /// </summary>
        public virtual IReadOnlyList<ProjectProductTypeEnum> AlwaysAllowEnabledTypes { get; } = new List<ProjectProductTypeEnum>();

        public abstract Drone2Map.ControlPoints.Utils.ControlPointService ControlPointService { get; }

        public TemplateImporterExporter TemplateImporterExporter => _templateImporterExporter;

        #endregion

        #region Engine's projects and outputs

        /// <summary>
        /// A new, empty drone project of the engine.
        /// </summary>
        protected abstract DroneProject CreateEmptyProject();

        /// <summary>
        /// The engine's project type, which its project files are read as.
        /// </summary>
        protected abstract Type ProjectType { get; }

        /// <summary>
        /// ParseProjectOutputJson and GetProductForLayerName depend on this. Returning null makes
        /// the parser keep the token as an UnknownOutput and makes the layer lookup skip the type.
        /// </summary>
        public abstract ProjectOutput CreateOutput(ProjectProductTypeEnum projectType);

        public abstract Task<IDroneProject> CreateDroneProjectAsync(Drone2Map.Project.NewProject.CreateDrone2MapProjectParameters param, ArcGIS.Desktop.Core.Project proProject, ArcGIS.Desktop.Framework.Threading.Tasks.ProgressorSource progSource);

        public abstract Task<IDroneBatchProject> CreateBatchProjectAsync(Drone2Map.Project.NewProject.CreateDrone2MapBatchProjectParameters param, ArcGIS.Desktop.Core.Project proProject, ArcGIS.Desktop.Framework.Threading.Tasks.ProgressorSource progSource);

        public abstract IDroneBatchProject LoadDroneBatchProjectObject(string filePath);

        public abstract bool IsProjectSUREProcessing(IDroneProject project);

        public abstract bool ProcessingStepHasOptionsCategory(Processing.ProcessingStep processingStep);

        public abstract Drone2Map.Project.Options.Base.ProjectOptionsCategoryEnum GetOptionsCategoryForProcessingStep(Processing.ProcessingStep processingStep);

        public abstract IReadOnlyList<Processing.ProcessingStepInfo> CreateDefaultProcessingStepInfos(IDroneProject project);

        public abstract Processing.IDrone2MapProcessingTask GetTaskForDerivedOutput(IProjectOutput output);

        public abstract IReadOnlyList<Drone2Map.Project.Management.Model.ProductModel> Get2DProductsModels(IDroneProject project);

        public abstract IReadOnlyList<Drone2Map.Project.Management.Model.ProductModel> Get3DProductsModels(IDroneProject project);

        public abstract bool CanCreateDynamicMosaicForProject(IDroneProject project);

        public abstract Task<bool> ResetProjectToProjectTemplateAsync(IDroneProject project);

        public abstract ImageValidationResponse CheckImagesForEngineSupport(IEnumerable<ProjectImageInfo> images);

        /// <summary>
        /// Reads an output of the project file: a known type is made by the engine and filled from
        /// the JSON; an output of a type that this version doesn't know is kept as it was.
        /// </summary>
        public virtual IProjectOutput ParseProjectOutputJson(JToken tok, JsonSerializer serializer, bool allowUnknownInference = true)
        {
            // Arrays, plain values and JSON null produce null rather than an UnknownOutput.
            if (tok is not JObject obj)
                return null;
            // A missing type attribute gives null, which TryParseOutputType rejects, so the token
            // ends at the UnknownOutput at the bottom.
            var typeName = obj.Value<string>(Constants.c_TypeJsonAttribute);
            if (TryParseOutputType(typeName, out ProjectProductTypeEnum type))
            {
                // An Unknown-typed output can carry another output's JSON under the unknown
                // attribute. When a newer type was wrapped this way, a reader that recognises it
                // recovers the real output from the inner object.
                if (type == ProjectProductTypeEnum.Unknown)
                {
                    var unknownRep = obj[Constants.c_UnknownJsonAttribute] as JObject;
                    if (allowUnknownInference && unknownRep != null)
                    {
                        // Inference is switched off for the inner pass, so at most one level of
                        // wrapping is unwrapped. An inner object that is also Unknown becomes an
                        // UnknownOutput rather than being searched further.
                        var inner = ParseProjectOutputJson(unknownRep, serializer, false);
                        if (inner != null)
                            return inner;
                    }
                    // UnknownRep holds the inner object when the file has one, and otherwise this
                    // whole token.
                    return new UnknownOutput() { UnknownRep = unknownRep ?? obj };
                }
                // The engine builds the output with its own defaults. Populate then overwrites
                // only the members present in the JSON, so members absent from the file keep those
                // defaults.
                var output = CreateOutput(type);
                if (output != null)
                {
                    // The caller's serializer is used, so its settings and converters apply while
                    // the output is filled.
                    using (var reader = obj.CreateReader())
                        serializer.Populate(reader, output);
                    return output;
                }
            }
            // Reached when the type string is not a valid type, or when the engine returns no
            // output for it; the token is kept as it was.
            return new UnknownOutput() { UnknownRep = obj };
        }

        /// <summary>
        /// Valid means the string converts to a known type or is exactly the serialized form of
        /// Unknown.
        /// </summary>
        public bool IsValidOutputType(string outputType) => TryParseOutputType(outputType, out _);

        /// <summary>
        /// An output's type as the project file stores it: the type's EnumMember string (for example
        /// "Flight Lines"), which the enum's converter reads; a string that it doesn't know reads as
        /// Unknown and is no valid type.
        /// </summary>
        private static bool TryParseOutputType(string outputType, out ProjectProductTypeEnum type)
        {
            // Set first so the out value is Unknown on every false return.
            type = ProjectProductTypeEnum.Unknown;
            // Blank strings and strings that start with a non-letter are refused before
            // conversion, so a numeric string such as "5" cannot be read as an enum value by its
            // number.
            if (string.IsNullOrWhiteSpace(outputType) || !char.IsLetter(outputType[0]))
                return false;
            // Conversion goes through Json.NET's enum handling, so the string is matched the same
            // way it would be in a project file, EnumMember names included.
            type = new JValue(outputType).ToObject<ProjectProductTypeEnum>();
            // A result of Unknown counts only when the text is Unknown's own serialized string,
            // compared with ordinal case. Any other string that converted to Unknown returns
            // false.
            return type != ProjectProductTypeEnum.Unknown || outputType == JToken.FromObject(ProjectProductTypeEnum.Unknown).Value<string>();
        }

        #endregion

        #region Project files

        /// <summary>
        /// These hooks have empty bodies here; an engine overrides only the ones it needs.
        /// </summary>
        public virtual void OnDroneProjectChanging()
        {
        }

        public virtual void OnDroneBatchProjectChanging()
        {
        }

        public virtual void OnServicesReady()
        {
        }

        public virtual void HandleApplicationVersionUpdate()
        {
        }

        public virtual void Shutdown()
        {
        }

        /// <summary>
        /// Lets the engine change a project's JSON before it is written.
        /// </summary>
        public virtual void OnBeforeSaveSerialize(IDroneProject project, JObject saveObject)
        {
        }

        /// <summary>
        /// The batch counterpart, called by SaveBatchProject between serialization and writing.
        /// </summary>
        public virtual void OnBeforeSaveSerialize(IDroneBatchProject batchProject, JObject saveObject)
        {
        }

        /// <summary>
        /// Writes the project file (through a temporary file, so that a failed write leaves the last
        /// project file as it was).
        /// </summary>
        public bool SaveProject(string filePath, IDroneProject project)
        {
            // A blank path or a null project returns false without touching the disk.
            if (string.IsNullOrWhiteSpace(filePath) || project == null)
                return false;
            try
            {
                // A serializer is built from the shared settings on each save, so null members are
                // left out and the template converter writes the template by id.
                var serializer = JsonSerializer.Create(DefaultJsonSerializerSettings);
                // The object is serialized to a tree before writing so the hook can change it.
                // Those edits reach the file but not the project object.
                var saveObject = JObject.FromObject(project, serializer);
                OnBeforeSaveSerialize(project, saveObject);
                WriteAllTextSafely(filePath, saveObject.ToString(Formatting.Indented));
                return true;
            }
            catch (Exception ex)
            {
                // Any failure, including one thrown by the hook, is logged and reported as false.
                // If it happens before the move, the previous project file is left as it was.
                Drone2MapLogger.Error(ex, nameof(WorkspaceInterface), nameof(SaveProject));
                return false;
            }
        }

        /// <summary>
        /// Takes the concrete batch project and follows the same serialize, hook, write steps as
        /// SaveProject.
        /// </summary>
        public bool SaveBatchProject(string filePath, DroneBatchProject batchProject)
        {
            if (string.IsNullOrWhiteSpace(filePath) || batchProject == null)
                return false;
            try
            {
                var serializer = JsonSerializer.Create(DefaultJsonSerializerSettings);
                var saveObject = JObject.FromObject(batchProject, serializer);
                OnBeforeSaveSerialize(batchProject, saveObject);
                WriteAllTextSafely(filePath, saveObject.ToString(Formatting.Indented));
                return true;
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(WorkspaceInterface), nameof(SaveBatchProject));
                return false;
            }
        }

        /// <summary>
        /// Creates the parent folder, writes the text to the path plus ".tmp" (for example x.json
        /// to x.json.tmp), then moves that file over the target. A failed write therefore never
        /// leaves a half-written target.
        /// </summary>
        protected static void WriteAllTextSafely(string filePath, string text)
        {
            FileUtils.Instance.EnsureFilePathParentExists(filePath);
            var temp = filePath + ".tmp";
            File.WriteAllText(temp, text);
            // The overwrite flag lets the move replace an existing project file in one step.
            File.Move(temp, filePath, true);
        }

        /// <summary>
        /// The text of a project file, brought to the current project file version where it is older.
        /// </summary>
        public virtual string GenerateDroneProjectLoadString(string filePath, bool attemptUpgrade = true)
        {
            // A blank or missing path gives null, which LoadDroneProjectObject reads as no
            // project.
            if (string.IsNullOrWhiteSpace(filePath) || !File.Exists(filePath))
                return null;
            var text = File.ReadAllText(filePath);
            // Without an upgrade the raw text is returned unparsed.
            if (!attemptUpgrade)
                return text;
            var obj = JObject.Parse(text);
            // A missing or malformed version counts as old, so the upgrade hook runs. For example,
            // if the current version were 3.0, a file stamped 2.1 is upgraded and restamped, while
            // 3.0 or 3.1 is left alone.
            var version = obj.Value<string>(DroneProject.VersionJsonName);
            if (!IsCurrentVersion(version))
            {
                UpgradeProjectJson(obj, version);
                // The version is stamped after the hook, so a hook need not set it. The upgraded
                // text exists only in memory; the file on disk is not rewritten here.
                obj[DroneProject.VersionJsonName] = Constants.c_CurrentDrone2MapProjectFileVersionString;
                text = obj.ToString(Formatting.Indented);
            }
            return text;
        }

        /// <summary>
        /// Lets the engine change an older project's JSON to the current version's form.
        /// </summary>
        protected virtual void UpgradeProjectJson(JObject project, string fromVersion)
        {
        }

        /// <summary>
        /// Both strings must parse as System.Version, which needs at least major.minor, so a
        /// version of "1" alone or a null version is treated as older than current.
        /// </summary>
        private static bool IsCurrentVersion(string version) =>
            System.Version.TryParse(version, out var parsed) && System.Version.TryParse(Constants.c_CurrentDrone2MapProjectFileVersionString, out var current) && parsed >= current;

        /// <summary>
        /// Reads the project file; its folder is the folder above the file's Project folder.
        /// </summary>
        public IDroneProject LoadDroneProjectObject(string filePath, bool attemptUpgrade = true)
        {
            try
            {
                // The whole load runs in the try, so read, parse and upgrade errors are logged and
                // give null.
                var text = GenerateDroneProjectLoadString(filePath, attemptUpgrade);
                if (text == null)
                    return null;
                // The engine's empty project is filled in place with the shared settings, so
                // members absent from the file keep the project's constructed defaults.
                var project = CreateEmptyProject();
                JsonConvert.PopulateObject(text, project, DefaultJsonSerializerSettings);
                // Set after populating, so the folder comes from where the file lies and not from
                // anything in the file.
                project.ProjectFolder = ProjectRootOfProjectFile(filePath);
                return project;
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(WorkspaceInterface), nameof(LoadDroneProjectObject));
                return null;
            }
        }

        /// <summary>
        /// The project folder of a project file (the file lies in the folder's Project folder).
        /// </summary>
        internal static string ProjectRootOfProjectFile(string projectFilePath)
        {
            // When the file's folder is named like c_FolderProject (in any case), its parent is
            // returned; otherwise the file's own folder is. So both root/<that folder>/p.json and
            // root/p.json give root.
            var folder = Path.GetDirectoryName(Path.GetFullPath(projectFilePath));
            if (string.Equals(Path.GetFileName(folder), Constants.c_FolderProject, StringComparison.OrdinalIgnoreCase))
                folder = Path.GetDirectoryName(folder);
            return folder;
        }

        /// <summary>
        /// Reads the project file and the data files beside it.
        /// </summary>
        public async Task<IDroneProject> LoadDroneProjectAsync(string filePath)
        {
            // Loads with the default upgrade; the data files beside the project are read only when
            // the project file itself loaded.
            var project = LoadDroneProjectObject(filePath);
            if (project != null)
                await project.LoadAuxProjectDataFromFileAsync();
            return project;
        }

        /// <summary>
        /// Runs the engine's synchronous batch loader on the thread pool.
        /// </summary>
        public Task<IDroneBatchProject> LoadBatchProjectAsync(string filePath) => Task.Run(() => LoadDroneBatchProjectObject(filePath));

        /// <summary>
        /// What the project file tells of a project without opening it.
        /// </summary>
        public DroneProjectDetails GetDroneProjectDetails(string droneProjectFilePath)
        {
            try
            {
                // A missing file gives null. Any other failure is logged and also gives null for
                // the whole details object.
                if (!File.Exists(droneProjectFilePath))
                    return null;
                // Only reads the JSON tree, with no upgrade and no project object, so it can list
                // projects cheaply.
                var obj = JObject.Parse(File.ReadAllText(droneProjectFilePath));
                var root = ProjectRootOfProjectFile(droneProjectFilePath);
                // The image count is the length of the images JSON array beside the project, or 0
                // when that file does not exist; content that is not an array fails the whole
                // call.
                var imagesPath = ProductAndFolderUtils.GetDataPathFromProjectRoot(root, ProjectDataType.Images);
                return new DroneProjectDetails()
                {
                    Name = obj.Value<string>(DroneProject.NameJsonName),
                    Version = obj.Value<string>(DroneProject.VersionJsonName),
                    Created = obj.Value<DateTime?>(DroneProject.CreatedJsonString),
                    ProjectFilePath = droneProjectFilePath,
                    ImageCount = File.Exists(imagesPath) ? JArray.Parse(File.ReadAllText(imagesPath)).Count : 0
                };
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(WorkspaceInterface), nameof(GetDroneProjectDetails));
                return null;
            }
        }

        /// <summary>
        /// A project file of a newer version than this one, or of another engine, can't be opened.
        /// </summary>
        public virtual ProjectValidationBeforeOpenResponse IsProjectSupportedByEngine(string projectFilePath)
        {
            // A blank or missing path is refused and reports no version.
            if (string.IsNullOrWhiteSpace(projectFilePath) || !File.Exists(projectFilePath))
                return new ProjectValidationBeforeOpenResponse(false);
            try
            {
                var obj = JObject.Parse(File.ReadAllText(projectFilePath));
                var version = obj.Value<string>(DroneProject.VersionJsonName);
                // Only a version strictly newer than the current one is refused, and that version
                // is reported. An equal, older, missing or unparsable version is accepted here.
                if (System.Version.TryParse(version, out var parsed) && System.Version.TryParse(Constants.c_CurrentDrone2MapProjectFileVersionString, out var current) && parsed > current)
                    return new ProjectValidationBeforeOpenResponse(false, version);
                return new ProjectValidationBeforeOpenResponse(true);
            }
            catch (JsonException ex)
            {
                // Only JSON parse errors are caught; their message is returned with the refusal.
                // Other exceptions reach the caller.
                return new ProjectValidationBeforeOpenResponse(false, ex.Message);
            }
        }

        /// <summary>
        /// True when another running process holds the project's processing lock.
        /// </summary>
        public bool IsProjectProcessingElsewhere(IProcessingProject project)
        {
            if (project == null)
                return false;
            // The lock file beside the project holds the id of the process that is processing it.
            var lockFile = ProductAndFolderUtils.GetDataPathFromProjectRoot(project.ProjectFolder, ProjectDataType.ProcessingPIDFile);
            if (!File.Exists(lockFile))
                return false;
            // Text that is not a number, or this process's own id, returns false, so a project
            // this process is processing never counts as processing elsewhere.
            if (!int.TryParse(File.ReadAllText(lockFile).Trim(), out var processId) || processId == Environment.ProcessId)
                return false;
            try
            {
                // GetProcessById throws ArgumentException when no process has the id, which means
                // no other process holds the lock. Otherwise the result is whether that process is
                // still running.
                using (var process = Process.GetProcessById(processId))
                    return !process.HasExited;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        public CoordinateSystemParameters CreateEngineCoordinateSystemParameters() => new CoordinateSystemParameters();

        public CoordinateSystemParameters CreateEngineCoordinateSystemParametersFromJson(string json) => CoordinateSystemParameters.FromJson(json);

        public virtual void ValidateApplicationDefaults()
        {
            // A saved default folder for new projects that no longer exists is cleared and the
            // setting saved; a blank setting is left alone.
            var folder = Properties.Settings.Default.NewProjectFolder;
            if (!string.IsNullOrWhiteSpace(folder) && !Directory.Exists(folder))
            {
                Properties.Settings.Default.NewProjectFolder = string.Empty;
                Properties.Settings.Default.Save();
            }
        }

        #endregion

        #region Images

        /// <summary>
        /// An image of the file with what its metadata tells (the GPS position, the capture time, the
        /// camera and the image size); without tags only its file is known.
        /// </summary>
        public virtual DroneProjectImage CreateProjectImage(string path, bool loadTags = true)
        {
            // The engine decides the image type. Tags are read only when asked for and when the
            // file exists; otherwise only the path is set. The camera identifier is computed in
            // both cases.
            var image = NewProjectImage();
            image.Path = path;
            if (loadTags && File.Exists(path))
                ReadImageMetadata(image);
            image.CameraIdentifier = GetCameraIdentifier(image);
            return image;
        }

        /// <summary>
        /// A new image of the engine's kind.
        /// </summary>
        protected virtual ProjectImageInfo NewProjectImage() => new ProjectImageInfo();

        /// <summary>
        /// The camera of an image: its make and model with the image size.
        /// </summary>
        internal static string GetCameraIdentifier(ImageInfo image) =>
            string.Join("_", new[] { image?.CameraMake, image?.CameraModel, $"{image?.Width}x{image?.Height}" }
                .Where(x => !string.IsNullOrWhiteSpace(x))).Replace(' ', '_');

        /// <summary>
        /// Reads the image's EXIF tags (GPS position and altitude, capture time, camera, size).
        /// </summary>
        internal static void ReadImageMetadata(ImageInfo image)
        {
            try
            {
                // All metadata directories of the file are read, and the first directory of each
                // EXIF kind is used.
                var directories = ImageMetadataReader.ReadMetadata(image.Path);
                var ifd0 = directories.OfType<ExifIfd0Directory>().FirstOrDefault();
                var subIfd = directories.OfType<ExifSubIfdDirectory>().FirstOrDefault();
                var gps = directories.OfType<GpsDirectory>().FirstOrDefault();

                // Make and model are trimmed, and each is null when its tag or IFD0 is missing.
                image.CameraMake = ifd0?.GetDescription(ExifDirectoryBase.TagMake)?.Trim();
                image.CameraModel = ifd0?.GetDescription(ExifDirectoryBase.TagModel)?.Trim();

                // DateTaken keeps its earlier value when the original capture time is absent.
                if (subIfd != null && subIfd.TryGetDateTime(ExifDirectoryBase.TagDateTimeOriginal, out var taken))
                    image.DateTaken = taken;

                int width = 0, height = 0;
                // The EXIF sub-IFD size is used only when both width and height read as integers.
                if (subIfd != null && subIfd.TryGetInt32(ExifDirectoryBase.TagExifImageWidth, out var w) && subIfd.TryGetInt32(ExifDirectoryBase.TagExifImageHeight, out var h))
                {
                    width = w;
                    height = h;
                }
                else
                {
                    // Otherwise the first directory that has readable "Image Width" and "Image
                    // Height" tags is used, such as a file-format header directory.
                    foreach (var directory in directories)
                    {
                        var widthTag = directory.Tags.FirstOrDefault(x => x.Name == "Image Width");
                        var heightTag = directory.Tags.FirstOrDefault(x => x.Name == "Image Height");
                        if (widthTag != null && heightTag != null && directory.TryGetInt32(widthTag.Type, out w) && directory.TryGetInt32(heightTag.Type, out h))
                        {
                            width = w;
                            height = h;
                            break;
                        }
                    }
                }
                // Both are written even when no source was found, so the size becomes 0 by 0
                // rather than keeping earlier values.
                image.Width = width;
                image.Height = height;

                var location = gps?.GetGeoLocation();
                // A location of exactly zero is treated as no fix, and the position fields are
                // then left unset.
                if (location != null && !location.IsZero)
                {
                    image.HasGps = true;
                    image.Latitude = location.Latitude;
                    image.Longitude = location.Longitude;
                    // Altitude is read only with a fix, and the reference tag gives its sign:
                    // 120.5 with reference 1 becomes -120.5, and with reference 0 or no reference
                    // it stays 120.5.
                    if (gps.TryGetRational(GpsDirectory.TagAltitude, out var altitude))
                    {
                        // altitude reference 1: below sea level
                        image.Altitude = gps.TryGetInt32(GpsDirectory.TagAltitudeRef, out var altitudeRef) && altitudeRef == 1 ? -altitude.ToDouble() : altitude.ToDouble();
                        image.AltitudeSource = "GPS:GPSAltitude";
                    }
                }
            }
            catch (Exception ex) when (ex is ImageProcessingException || ex is IOException || ex is MetadataException)
            {
                // Only image, IO and metadata errors are caught and logged as a warning; fields
                // set before the failure keep their values. Other exceptions reach the caller.
                Drone2MapLogger.Warn($"Could not read the metadata of {image.Path}: {ex.Message}", nameof(WorkspaceInterface), nameof(ReadImageMetadata));
            }
        }

        /// <summary>
        /// Writes the project's image list beside the project file.
        /// </summary>
        public bool SaveProjectImageInformation(IDroneProject project)
        {
            if (project == null)
                return false;
            try
            {
                // A null image list is written as an empty array, so the file always holds a JSON
                // array.
                WriteAllTextSafely(project.ImagesJsonPath, JsonConvert.SerializeObject(project.ProjectImages ?? new List<ProjectImageInfo>(), Formatting.Indented, DefaultJsonSerializerSettings));
                return true;
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(WorkspaceInterface), nameof(SaveProjectImageInformation));
                return false;
            }
        }

        /// <summary>
        /// A missing file, or a file holding JSON null, gives an empty list. Parse errors are left
        /// to callers, and each caller here catches them.
        /// </summary>
        protected virtual List<ProjectImageInfo> ReadProjectImages(string imagesJsonPath)
        {
            if (!File.Exists(imagesJsonPath))
                return new List<ProjectImageInfo>();
            return JsonConvert.DeserializeObject<List<ProjectImageInfo>>(File.ReadAllText(imagesJsonPath), DefaultJsonSerializerSettings) ?? new List<ProjectImageInfo>();
        }

        public DroneProjectFlightData LoadFlightImageInfo(string flightDataPath)
        {
            try
            {
                // A file that cannot be read is logged and gives flight data with no images.
                return new DroneProjectFlightData(ReadProjectImages(flightDataPath));
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(WorkspaceInterface), nameof(LoadFlightImageInfo));
                return new DroneProjectFlightData(Enumerable.Empty<ImageInfo>());
            }
        }

        /// <summary>
        /// Built from the project's in-memory images with no file read; a null project gives no
        /// images.
        /// </summary>
        public DroneProjectFlightData LoadProjectFlightData(IDroneProject project) =>
            new DroneProjectFlightData(project?.ProjectImages ?? (IEnumerable<ImageInfo>)Enumerable.Empty<ImageInfo>());

        public ObservableDroneProjectFlightData LoadObservableProjectFlightData(IDroneProject project)
        {
            try
            {
                // Reads the images file rather than the in-memory list. A null project gives a
                // null path, File.Exists returns false, and the result is empty.
                return new ObservableDroneProjectFlightData(ReadProjectImages(project?.ImagesJsonPath));
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(WorkspaceInterface), nameof(LoadObservableProjectFlightData));
                return new ObservableDroneProjectFlightData();
            }
        }

        #endregion

        #region Cameras

        public virtual CameraModel CameraModelFromImage(DroneProjectImage image, bool allowCache = true)
        {
            if (image == null)
                return null;
            // Built only from the image's own fields. The stored identifier is preferred and
            // recomputed when blank, and the parameters are marked as coming from the image.
            return new CameraModel(new CameraParameters()
            {
                CameraID = string.IsNullOrWhiteSpace(image.CameraIdentifier) ? GetCameraIdentifier(image) : image.CameraIdentifier,
                CameraMake = image.CameraMake,
                CameraModel = image.CameraModel,
                Columns = image.Width,
                Rows = image.Height,
                CameraParameterSource = CameraParameterSourceEnum.Image
            });
        }

        /// <summary>
        /// The camera of the id: the user's camera database's default profile of it, else the open
        /// project's camera of the id.
        /// </summary>
        public virtual CameraModel CameraModelFromId(string cameraId, bool allowCache = true)
        {
            // A default profile of the id in the user's camera database wins and is marked as a
            // user camera; otherwise the open project's camera of the id is used, and null is
            // returned when neither exists.
            var userCamera = Camera.UserCameraDatabase.Instance.FindDefaultCamera(cameraId);
            if (userCamera != null)
                return new CameraModel(userCamera, true);
            var parameters = Drone2MapModule.Instance?.D2MService.CurrentD2MProject?.CameraParameters?.FirstOrDefault(x => x.CameraID == cameraId);
            return parameters == null ? null : new CameraModel(parameters);
        }

        /// <summary>
        /// The cameras of the image size and lens: for each of the open project's cameras of them, the
        /// user's camera database's profiles of its id (of the same size and lens), then the project's camera.
        /// </summary>
        public virtual IReadOnlyList<CameraModel> LoadCamerasForImageDimension(int height, int width, LensType lensType = LensType.Perspective)
        {
            // With no open project or no cameras the loop has nothing to do, and the list is
            // empty.
            var cameras = Drone2MapModule.Instance?.D2MService.CurrentD2MProject?.CameraParameters ?? new List<CameraParameters>();
            var result = new List<CameraModel>();
            // For each matching project camera, its database profiles come first and then the
            // camera itself. For example, two matching cameras with one profile each give four
            // models: profile, camera, profile, camera.
            foreach (var camera in cameras.Where(x => x.Rows == height && x.Columns == width && x.LensType == lensType))
            {
                result.AddRange(Camera.UserCameraDatabase.Instance.FindCameras(camera.CameraID)
                    .Where(x => x.Rows == height && x.Columns == width && x.LensType == lensType)
                    .Select(x => new CameraModel(x, true)));
                result.Add(new CameraModel(camera));
            }
            return result;
        }

        /// <summary>
        /// A profile of the user's camera database (by its alias) may be edited.
        /// </summary>
        public bool IsCameraModelEditable(CameraModel cameraModel) =>
            !string.IsNullOrEmpty(cameraModel?.Parameters?.Alias) && Camera.UserCameraDatabase.Instance.ContainsCameraAlias(cameraModel.Parameters.Alias);

        /// <summary>
        /// Removes the profile (by its alias) from the user's camera database.
        /// </summary>
        public virtual bool RemoveUserCameraModel(CameraModel cameraModel) => Camera.UserCameraDatabase.Instance.RemoveCamera(cameraModel?.Parameters?.Alias);

        #endregion

        #region Control

        public async Task<ControlPointCollection> LoadProjectControlAsync(IDroneProject project)
        {
            // A missing path or file gives an empty collection rather than null, and so does a
            // read or parse error after it is logged.
            var path = project?.GroundControlJsonPath;
            if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
                return new ControlPointCollection();
            try
            {
                var text = await File.ReadAllTextAsync(path);
                return JsonConvert.DeserializeObject<ControlPointCollection>(text, DefaultJsonSerializerSettings) ?? new ControlPointCollection();
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(WorkspaceInterface), nameof(LoadProjectControlAsync));
                return new ControlPointCollection();
            }
        }

        public bool SaveGroundControl(IDroneProject project, string outputFile = null)
        {
            if (project == null)
                return false;
            try
            {
                // An explicit output file replaces the project's ground control path, so the
                // control can be written elsewhere.
                WriteAllTextSafely(outputFile ?? project.GroundControlJsonPath, JsonConvert.SerializeObject(project.ControlPointCollection, Formatting.Indented, DefaultJsonSerializerSettings));
                return true;
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(WorkspaceInterface), nameof(SaveGroundControl));
                return false;
            }
        }

        public bool SaveImageLinks(IDroneProject project, ImageLinksType linkType = ImageLinksType.Linked, bool force = false)
        {
            if (project == null)
                return false;
            // Estimates selects the estimates collection and its file; every other link type uses
            // the linked collection and file.
            var collection = linkType == ImageLinksType.Estimates ? project.EstimateImageLinksCollection : project.ImageLinksCollection;
            // A null collection, or a clean one without force, has nothing to write and counts as
            // success. The dirty flag is not cleared here.
            if (collection == null || (!force && !collection.IsCollectionDirty))
                return true;
            try
            {
                var path = linkType == ImageLinksType.Estimates ? project.ImageLinksEstimatesJsonPath : project.ImageLinksJsonPath;
                WriteAllTextSafely(path, JsonConvert.SerializeObject(collection, Formatting.Indented, DefaultJsonSerializerSettings));
                return true;
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(WorkspaceInterface), nameof(SaveImageLinks));
                return false;
            }
        }

        #endregion

        #region Names

        /// <summary>
        /// The project's name with what a file name can't hold (and blanks) as underscores.
        /// </summary>
        public string GetFileSafeProjectName(IDroneProject project)
        {
            // A null project or name gives an empty string. The name is trimmed and every
            // whitespace character becomes an underscore, so " My Site " becomes "My_Site".
            var name = project?.Name ?? string.Empty;
            var invalid = Path.GetInvalidFileNameChars();
            return new string(name.Trim().Select(c => invalid.Contains(c) || char.IsWhiteSpace(c) ? '_' : c).ToArray());
        }

        /// <summary>
        /// The file name of an output in the project: the output's name, after the project's name
        /// where the output asks for it; blanks become underscores unless the output allows them.
        /// </summary>
        public string GetDefaultOutputProductFileName(IDroneProject project, IProjectOutput output)
        {
            if (output == null)
                return null;
            // The output's name falls back to its type's enum name. Only spaces are replaced here;
            // the project part is made file-safe through GetFileSafeProjectName. For example,
            // project "My Site" with output "Ortho Tiles", prepended and without spaces, gives
            // "My_Site_Ortho_Tiles".
            var name = output.OutputName ?? output.Type.ToString();
            if (!output.AllowSpacesInOutputName)
                name = name.Replace(' ', '_');
            if (output.PrependProjectNameToOutput && project != null)
                name = GetFileSafeProjectName(project) + "_" + name;
            return name;
        }

        /// <summary>
        /// The label is preferred, then the output name; a null output gives null.
        /// </summary>
        public virtual string GetLayerNameForProduct(IProjectOutput output) => output?.Label ?? output?.OutputName;

        /// <summary>
        /// The product type whose layer has the name (the engine's reference output of each type).
        /// </summary>
        public virtual ProjectProductTypeEnum GetProductForLayerName(string layerName)
        {
            // A blank layer name matches no product.
            if (string.IsNullOrWhiteSpace(layerName))
                return ProjectProductTypeEnum.Unknown;
            // A fresh engine output is made for each type except Unknown on every call and
            // compared case-insensitively. The first type in enum order whose layer name matches
            // wins.
            foreach (ProjectProductTypeEnum type in Enum.GetValues(typeof(ProjectProductTypeEnum)))
            {
                var output = type == ProjectProductTypeEnum.Unknown ? null : CreateOutput(type);
                if (output != null && string.Equals(GetLayerNameForProduct(output), layerName, StringComparison.OrdinalIgnoreCase))
                    return type;
            }
            // No type's layer name matched.
            return ProjectProductTypeEnum.Unknown;
        }

        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.Properties;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// A product of a project: where it was made (the source product and its auxiliary files),
    /// where the project keeps it (the output path and its auxiliary files), its type and its
    /// properties. An output is copied into the project's product folder (or kept where it was made)
    /// by CopyToAsync; the project file stores it as JSON.
    /// </summary>
    internal abstract class ProjectOutput : IProjectOutput
    {
        [JsonProperty("srcAux")]
        private List<string> _sourceAuxFiles = new List<string>();

        /// <summary>
        /// The auxiliary files the project keeps with the output; the copy hooks of the derived
        /// outputs add theirs here.
        /// </summary>
        [JsonProperty(Constants.c_AuxJsonAttribute)]
        protected List<string> _auxFiles = new List<string>();

        [JsonProperty("props")]
        private Dictionary<string, object> _properties = new Dictionary<string, object>();

        protected ProjectOutput()
        {
            CreatedTime = DateTime.Now;
        }

        #region Type

        [JsonProperty(Constants.c_TypeJsonAttribute)]
        public ProjectProductTypeEnum Type { get; protected set; } = ProjectProductTypeEnum.Unknown;

        [JsonProperty(Constants.c_DataTypeJsonAttribute)]
        public ProjectProductDataTypeEnum DataType { get; protected set; } = ProjectProductDataTypeEnum.Unknown;

        [JsonIgnore]
        public ProjectOutputFlags Flags { get; protected set; }

        public bool HasFlag(ProjectOutputFlags flag) => (Flags & flag) == flag;

        [JsonIgnore]
        public virtual string Label { get; protected set; }

        [JsonIgnore]
        private string _outputName;

        /// <summary>
        /// The output's name in the project (its file name without the project's name); the type's
        /// name unless the output names itself.
        /// </summary>
        [JsonIgnore]
        public virtual string OutputName
        {
            get => _outputName ?? Type.ToString();
            protected set => _outputName = value;
        }

        [JsonIgnore]
        public bool PrependProjectNameToOutput { get; protected set; } = true;

        [JsonIgnore]
        public virtual bool AllowSpacesInOutputName { get; protected set; }

        [JsonIgnore]
        public string DefaultExtension { get; protected set; } = string.Empty;

        [JsonIgnore]
        public virtual Drone2MapLicenseLevelEnum MinimumLicenseLevel => Drone2MapLicenseLevelEnum.Standard;

        [JsonIgnore]
        public bool AreDuplicatesAllowed { get; protected set; }

        [JsonProperty("created")]
        public DateTime CreatedTime { get; protected set; }

        /// <summary>
        /// Whether the product is backed up before it is removed or replaced (a product the user
        /// added from elsewhere is not).
        /// </summary>
        [JsonIgnore]
        public BackupType BackupType { get; protected set; } = BackupType.Default;

        /// <summary>
        /// The order of the product's layer among the project's layers (0 is below everything).
        /// </summary>
        [JsonIgnore]
        public int LayerOrderDefault { get; protected set; } = 2;

        /// <summary>
        /// Set when the product is not to be added to maps.
        /// </summary>
        [JsonIgnore]
        public bool BlockAddToMap { get; set; }

        /// <summary>
        /// Set when the source is not a file to copy: the output makes its product at its own
        /// path (a table or a mosaic dataset of the project's geodatabase).
        /// </summary>
        [JsonIgnore]
        protected bool IsVirtualSourceFile { get; set; }

        /// <summary>
        /// The message shown while the product is removed from the project.
        /// </summary>
        [JsonIgnore]
        public virtual string RemoveMessage => string.Format(System.Globalization.CultureInfo.CurrentCulture, "Removing {0}", Label ?? OutputName);

        public OutputProductInfo AsInfo() => new OutputProductInfo(this);

        #endregion

        #region Paths

        [JsonProperty(Constants.c_PathJsonAttribute)]
        public string OutputPath { get; protected set; }

        [JsonProperty(Constants.c_OriginatingPathJsonAttribute)]
        public string OriginatingProductPath { get; protected set; }

        [JsonProperty("src")]
        public string SourceProductPath { get; set; }

        [JsonIgnore]
        public IReadOnlyList<string> SourceAuxFiles => _sourceAuxFiles;

        [JsonIgnore]
        public IReadOnlyList<string> AuxFiles => _auxFiles;

        public void AddSourceAuxFiles(IList<string> auxFilePaths)
        {
            foreach (var path in auxFilePaths ?? Enumerable.Empty<string>())
                AddSourceAuxFile(path);
        }

        public void AddSourceAuxFile(string auxFilePath)
        {
            if (!string.IsNullOrWhiteSpace(auxFilePath) && !_sourceAuxFiles.Contains(auxFilePath, StringComparer.OrdinalIgnoreCase))
                _sourceAuxFiles.Add(auxFilePath);
        }

        /// <summary>
        /// The folder of the project that holds the output (the product folder of its type).
        /// </summary>
        public virtual Task<string> GetProjectOutputContainingFolderAsync(IDroneProject project)
        {
            return Task.FromResult(Path.Combine(project.ProjectFolder, project.GetOutputProductRelativePath(this) ?? string.Empty));
        }

        /// <summary>
        /// The path the project gives the output (its name and extension in its product folder).
        /// </summary>
        public virtual Task<string> GetProjectOutputTargetPathAsync(IDroneProject droneProject)
        {
            return Task.FromResult(droneProject.GetOutputProductPath(this));
        }

        public virtual Task<bool> OutputExistsAsync()
        {
            if (string.IsNullOrWhiteSpace(OutputPath))
                return Task.FromResult(false);
            return Task.FromResult(File.Exists(OutputPath) || Directory.Exists(OutputPath));
        }

        #endregion

        #region Copy / remove

        public Task<bool> CopyToAsync(IDroneProject droneProject, CreateProjectOutputFlags flags = CreateProjectOutputFlags.None)
        {
            if (flags.HasFlag(CreateProjectOutputFlags.CreateInPlace) && !HasFlag(ProjectOutputFlags.BlockCreateInPlace)
                || HasFlag(ProjectOutputFlags.AlwaysCreateInPlace))
            {
                // The output stays where it was made.
                OriginatingProductPath = SourceProductPath;
                OutputPath = SourceProductPath;
                _auxFiles = _sourceAuxFiles.ToList();
                return Task.FromResult(!string.IsNullOrWhiteSpace(OutputPath));
            }
            return CopyToAsync(droneProject, flags.HasFlag(CreateProjectOutputFlags.Overwrite), flags.HasFlag(CreateProjectOutputFlags.DeleteSource));
        }

        /// <summary>
        /// Copies the source product and its auxiliary files to the output's path in the project; an
        /// existing product there is replaced only when <paramref name="overwrite"/> is set. The
        /// steps are hooks: <see cref="OnBeforeCopyFilesAsync"/> (a clipped output clips its source
        /// first), <see cref="CopySourceOutputFileAsync"/> (the product itself),
        /// <see cref="GetProjectAuxOutputTargetPathAsync"/> and <see cref="OnBeforeCopyAuxFile"/>
        /// (where each auxiliary file goes) and <see cref="OnAfterCopyFilesAsync"/> (pyramids,
        /// statistics).
        /// </summary>
        protected virtual async Task<bool> CopyToAsync(IDroneProject droneProject, bool overwrite = true, bool deleteSource = false)
        {
            if (droneProject == null)
                return false;
            try
            {
                await OnBeforeCopyFilesAsync(droneProject);
                if (string.IsNullOrWhiteSpace(SourceProductPath) && !HasFlag(ProjectOutputFlags.AuxFilesOnlyOutput) && !IsVirtualSourceFile)
                    return false;

                var target = await GetProjectOutputTargetPathAsync(droneProject);
                if (!HasFlag(ProjectOutputFlags.AuxFilesOnlyOutput))
                {
                    if (!overwrite && !IsSamePath(SourceProductPath, target) && (File.Exists(target) || Directory.Exists(target)))
                        return false;
                    if (!await CopySourceOutputFileAsync(droneProject, target))
                        return false;
                }
                OriginatingProductPath = SourceProductPath;

                _auxFiles.Clear();
                var auxFolder = await GetProjectAuxOutputTargetPathAsync(droneProject);
                foreach (var aux in _sourceAuxFiles)
                {
                    var auxTarget = OnBeforeCopyAuxFile(droneProject, aux);
                    if (string.IsNullOrWhiteSpace(auxTarget))
                        auxTarget = Path.Combine(auxFolder ?? string.Empty, Path.GetFileName(aux));
                    if (CopyPath(aux, auxTarget, overwrite, false) && !_auxFiles.Contains(auxTarget, StringComparer.OrdinalIgnoreCase))
                        _auxFiles.Add(auxTarget);
                }

                await OnAfterCopyFilesAsync(droneProject);

                if (deleteSource)
                {
                    foreach (var path in new[] { SourceProductPath }.Concat(_sourceAuxFiles))
                    {
                        if (!string.IsNullOrWhiteSpace(path) && !IsSamePath(path, OutputPath) && !_auxFiles.Any(x => IsSamePath(x, path)))
                            DeletePath(path);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(ProjectOutput), nameof(CopyToAsync));
                return false;
            }
            finally
            {
                // The clipped product made for the copy is in the project now (or failed).
                if (_clipTempFolder != null)
                {
                    try
                    {
                        if (Directory.Exists(_clipTempFolder))
                            Directory.Delete(_clipTempFolder, true);
                    }
                    catch (Exception ex)
                    {
                        Drone2MapLogger.Warn(ex, nameof(ProjectOutput), nameof(CopyToAsync));
                    }
                    _clipTempFolder = null;
                    // The output keeps the product it was clipped from as its source.
                    SourceProductPath = _clipOriginalSource;
                    if (OriginatingProductPath != null)
                        OriginatingProductPath = _clipOriginalSource;
                }
            }
        }

        /// <summary>
        /// Runs before anything is copied (a clipped output makes its source here).
        /// </summary>
        protected virtual Task OnBeforeCopyFilesAsync(IDroneProject project) => Task.CompletedTask;

        /// <summary>
        /// Copies the source product (a file or a folder) to <paramref name="outputFile"/> and
        /// makes it the output's path.
        /// </summary>
        protected virtual Task<bool> CopySourceOutputFileAsync(IDroneProject project, string outputFile)
        {
            if (IsVirtualSourceFile)
            {
                OutputPath = outputFile;
                return Task.FromResult(true);
            }
            if (!CopyPath(SourceProductPath, outputFile, true, IsMoveSourceFile))
                return Task.FromResult(false);
            OutputPath = outputFile;
            return Task.FromResult(true);
        }

        /// <summary>
        /// Set when the source is moved into the project rather than copied (a large product the
        /// engine made for the project alone).
        /// </summary>
        [JsonIgnore]
        protected virtual bool IsMoveSourceFile => false;

        #region Clipping

        /// <summary>
        /// The geoprocessing tool that clips the product to the project's clip area.
        /// </summary>
        [JsonIgnore]
        protected virtual ClipGpToolEnum GpTool => ClipGpToolEnum.None;

        /// <summary>
        /// The clip area of the project (its feature class), or null when it has none.
        /// </summary>
        protected static string GetClipAreaPath(IDroneProject project)
        {
            var clipArea = project?.ProjectOutputs?.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.ClipArea);
            return string.IsNullOrWhiteSpace(clipArea?.OutputPath) ? null : clipArea.OutputPath;
        }

        /// <summary>
        /// Clips <paramref name="sourcePath"/> to the project's clip area into
        /// <paramref name="outputFile"/> with the output's clip tool; null when the project cannot
        /// run geoprocessing, has no clip area or the output has no clip tool.
        /// </summary>
        protected async Task<GeoprocessingResponse> ClipToOutputFileAsync(IDroneProject project, string sourcePath, string outputFile)
        {
            var clipArea = GetClipAreaPath(project);
            if (project is not IGeoprocessingProject gpProject || clipArea == null || string.IsNullOrWhiteSpace(sourcePath) || string.IsNullOrWhiteSpace(outputFile))
                return null;
            var toolInfo = GetClipToolInfo(sourcePath, clipArea, outputFile);
            if (toolInfo == null)
                return null;
            FileUtils.Instance.EnsureFilePathParentExists(outputFile);
            return await gpProject.ExecuteGPToolAsync(toolInfo);
        }

        private GPToolInfo GetClipToolInfo(string sourcePath, string clipArea, string outputFile)
        {
            switch (GpTool)
            {
                case ClipGpToolEnum.AnalysisClip:
                    return new GPToolInfo(GeoprocessingLabels.ClippingFeatures, "analysis.Clip", ProjectWorkflowCategory.Clipping,
                        Geoprocessing.MakeValueArray(sourcePath, clipArea, outputFile));
                case ClipGpToolEnum.ManagementClip:
                    return new GPToolInfo(GeoprocessingLabels.ClipRaster, "management.Clip", ProjectWorkflowCategory.Clipping,
                        Geoprocessing.MakeValueArray(sourcePath, "#", outputFile, clipArea, "#", "ClippingGeometry", "NO_MAINTAIN_EXTENT"));
                case ClipGpToolEnum.ExtractLAS:
                    return new GPToolInfo(GeoprocessingLabels.ClippingLAS, "3d.ExtractLas", ProjectWorkflowCategory.Clipping,
                        Geoprocessing.MakeValueArray(sourcePath, Path.GetDirectoryName(outputFile), "#", clipArea, "PROCESS_EXTENT", "#",
                            "MAINTAIN_VLR", "REARRANGE_POINTS", "COMPUTE_STATS", outputFile));
                default:
                    return null;
            }
        }

        /// <summary>
        /// Clips the source to the project's clip area into a temporary product beside the output
        /// and makes the clipped product the source, so that the copy that follows brings the
        /// clipped product into the project. The source stays as it was when the clip fails.
        /// </summary>
        [JsonIgnore]
        private string _clipTempFolder;

        [JsonIgnore]
        private string _clipOriginalSource;

        protected async Task ExecuteClipReplaceOnSourcePathAsync(IDroneProject project)
        {
            if (project == null || string.IsNullOrWhiteSpace(SourceProductPath))
                return;
            try
            {
                var target = await GetProjectOutputTargetPathAsync(project);
                var folder = Path.Combine(Path.GetDirectoryName(target) ?? project.ProjectFolder, "clip_" + Guid.NewGuid().ToString("N").Substring(0, 8));
                var clipped = Path.Combine(folder, Path.GetFileName(target));
                var response = await ClipToOutputFileAsync(project, SourceProductPath, clipped);
                if (response?.Success == true && (File.Exists(clipped) || Directory.Exists(clipped)))
                {
                    _clipOriginalSource = SourceProductPath;
                    SourceProductPath = clipped;
                    _clipTempFolder = folder;
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(ProjectOutput), nameof(ExecuteClipReplaceOnSourcePathAsync));
            }
        }

        #endregion

        /// <summary>
        /// The folder the auxiliary files go to: the folder of the output.
        /// </summary>
        protected virtual async Task<string> GetProjectAuxOutputTargetPathAsync(IDroneProject droneProject)
        {
            var target = string.IsNullOrWhiteSpace(OutputPath) ? await GetProjectOutputTargetPathAsync(droneProject) : OutputPath;
            return Path.GetDirectoryName(target);
        }

        /// <summary>
        /// The path an auxiliary file is copied to; null or empty puts it in the auxiliary folder
        /// under its own name.
        /// </summary>
        protected virtual string OnBeforeCopyAuxFile(IDroneProject project, string sourceAuxPath) => null;

        /// <summary>
        /// Runs after the product and its auxiliary files are in the project.
        /// </summary>
        protected virtual Task OnAfterCopyFilesAsync(IDroneProject project) => Task.CompletedTask;

        private static bool IsSamePath(string a, string b)
        {
            if (string.IsNullOrWhiteSpace(a) || string.IsNullOrWhiteSpace(b))
                return false;
            return string.Equals(Path.GetFullPath(a), Path.GetFullPath(b), StringComparison.OrdinalIgnoreCase);
        }

        private static void DeletePath(string path)
        {
            if (File.Exists(path))
                File.Delete(path);
            else if (Directory.Exists(path))
                Directory.Delete(path, true);
        }

        /// <summary>
        /// Copies a file or a folder (replacing what is there only when <paramref name="overwrite"/>
        /// is set); a path copied onto itself is left as it is.
        /// </summary>
        protected static bool CopyPath(string source, string target, bool overwrite, bool deleteSource)
        {
            if (string.IsNullOrWhiteSpace(source) || string.IsNullOrWhiteSpace(target))
                return false;
            if (IsSamePath(source, target))
                return File.Exists(source) || Directory.Exists(source);
            FileUtils.Instance.EnsureFilePathParentExists(target);
            if (File.Exists(source))
            {
                if (File.Exists(target) && !overwrite)
                    return false;
                File.Copy(source, target, overwrite);
                if (deleteSource)
                    File.Delete(source);
                return true;
            }
            if (Directory.Exists(source))
            {
                if (Directory.Exists(target))
                {
                    if (!overwrite)
                        return false;
                    Directory.Delete(target, true);
                }
                CopyDirectory(source, target);
                if (deleteSource)
                    Directory.Delete(source, true);
                return true;
            }
            return false;
        }

        private static void CopyDirectory(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (var file in Directory.GetFiles(source))
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            foreach (var directory in Directory.GetDirectories(source))
                CopyDirectory(directory, Path.Combine(target, Path.GetFileName(directory)));
        }

        /// <summary>
        /// Deletes the output and its auxiliary files from disk.
        /// </summary>
        public virtual Task DeleteFromDiskAsync(IDroneProject project)
        {
            foreach (var path in new[] { OutputPath }.Concat(_auxFiles))
            {
                try
                {
                    if (string.IsNullOrWhiteSpace(path))
                        continue;
                    if (File.Exists(path))
                        File.Delete(path);
                    else if (Directory.Exists(path))
                        Directory.Delete(path, true);
                }
                catch (Exception ex)
                {
                    Drone2MapLogger.Warn(ex, nameof(ProjectOutput), nameof(DeleteFromDiskAsync));
                }
            }
            return Task.CompletedTask;
        }

        public virtual Task OnRemovedAsync(IDroneProject project) => Task.CompletedTask;

        /// <summary>
        /// Whether a folder may be deleted with the output: it lies inside the project's folder and
        /// is none of the project's own folders (the project folder, its products folder, its
        /// project data folder).
        /// </summary>
        protected static bool IsDirectoryDeleteSafe(IDroneProject project, string directory)
        {
            if (project == null || string.IsNullOrWhiteSpace(directory) || string.IsNullOrWhiteSpace(project.ProjectFolder) || !Directory.Exists(directory))
                return false;
            var folder = Path.TrimEndingDirectorySeparator(Path.GetFullPath(directory));
            var root = Path.TrimEndingDirectorySeparator(Path.GetFullPath(project.ProjectFolder));
            if (!folder.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                return false;
            var protectedFolders = new[] { project.ProjectFolder, project.ProductsFolder }
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .Select(x => Path.TrimEndingDirectorySeparator(Path.GetFullPath(x)));
            return !protectedFolders.Any(x => string.Equals(x, folder, StringComparison.OrdinalIgnoreCase));
        }

        #endregion

        #region Properties

        /// <summary>
        /// The output's properties, through <see cref="IProjectOutput"/> only: inside the outputs
        /// the name Properties is the resource namespace (Properties.OutputProductNames, ...).
        /// </summary>
        [JsonIgnore]
        IReadOnlyDictionary<string, object> IProjectOutput.Properties => _properties;

        public void AddProperty(string name, object value)
        {
            if (string.IsNullOrWhiteSpace(name))
                return;
            _properties[name] = value;
        }

        public void RemoveProperty(string name)
        {
            if (!string.IsNullOrWhiteSpace(name))
                _properties.Remove(name);
        }

        /// <summary>
        /// Keeps the public properties of the options object (the options the output was made with)
        /// as the output's properties.
        /// </summary>
        public void SaveOptions(object value)
        {
            if (value == null)
                return;
            foreach (var property in value.GetType().GetProperties().Where(x => x.CanRead && x.GetIndexParameters().Length == 0))
                AddProperty(property.Name, ToPropertyString(property.GetValue(value)));
        }

        public string ToPropertyString(object obj)
        {
            return obj switch
            {
                null => null,
                string s => s,
                IFormattable f => f.ToString(null, System.Globalization.CultureInfo.InvariantCulture),
                _ => JsonConvert.SerializeObject(obj)
            };
        }

        public bool OutputParameterIsTrue(string propertyName)
        {
            if (!_properties.TryGetValue(propertyName ?? string.Empty, out var value) || value == null)
                return false;
            if (value is bool b)
                return b;
            return bool.TryParse(value.ToString(), out var parsed) && parsed;
        }

        #endregion
    }
}

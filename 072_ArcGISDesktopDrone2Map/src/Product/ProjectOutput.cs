using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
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

        [JsonProperty(Constants.c_AuxJsonAttribute)]
        private List<string> _auxFiles = new List<string>();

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
        public virtual string OutputName => Type.ToString();

        [JsonIgnore]
        public bool PrependProjectNameToOutput { get; protected set; } = true;

        [JsonIgnore]
        public virtual bool AllowSpacesInOutputName => false;

        [JsonIgnore]
        public string DefaultExtension { get; protected set; } = string.Empty;

        [JsonIgnore]
        public virtual Drone2MapLicenseLevelEnum MinimumLicenseLevel => Drone2MapLicenseLevelEnum.Standard;

        [JsonIgnore]
        public virtual bool AreDuplicatesAllowed => false;

        [JsonProperty("created")]
        public DateTime CreatedTime { get; protected set; }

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
        /// existing product there is replaced only when <paramref name="overwrite"/> is set.
        /// </summary>
        public virtual async Task<bool> CopyToAsync(IDroneProject droneProject, bool overwrite = true, bool deleteSource = false)
        {
            if (droneProject == null || string.IsNullOrWhiteSpace(SourceProductPath))
                return false;
            try
            {
                var target = await GetProjectOutputTargetPathAsync(droneProject);
                if (!CopyPath(SourceProductPath, target, overwrite, deleteSource))
                    return false;
                OriginatingProductPath = SourceProductPath;
                OutputPath = target;

                _auxFiles.Clear();
                var folder = Path.GetDirectoryName(target);
                foreach (var aux in _sourceAuxFiles)
                {
                    var auxTarget = Path.Combine(folder, Path.GetFileName(aux));
                    if (CopyPath(aux, auxTarget, overwrite, deleteSource))
                        _auxFiles.Add(auxTarget);
                }
                return true;
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(ProjectOutput), nameof(CopyToAsync));
                return false;
            }
        }

        private static bool CopyPath(string source, string target, bool overwrite, bool deleteSource)
        {
            if (string.Equals(Path.GetFullPath(source), Path.GetFullPath(target), StringComparison.OrdinalIgnoreCase))
                return true;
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

        #endregion

        #region Properties

        [JsonIgnore]
        public IReadOnlyDictionary<string, object> Properties => _properties;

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

using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Model;
using ArcGIS.Desktop.Framework.Contracts;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.BatchProject
{
    /// <summary>
    /// The saved part of a batch project: its name and the drone projects it holds.
    /// </summary>
    internal abstract class DroneBatchProject : PropertyChangedBase, IDroneBatchProject
    {
        [JsonProperty("projects")]
        protected List<DroneProjectDetails> _projects = new List<DroneProjectDetails>();

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonIgnore]
        public string ProjectFilePath { get; set; }

        [JsonIgnore]
        public IReadOnlyList<DroneProjectDetails> Projects => _projects;

        /// <summary>
        /// The logs folder beside the batch project's file, as a drone project keeps its own.
        /// </summary>
        [JsonIgnore]
        public string ProcessingLogFolder => Path.Combine(Path.GetDirectoryName(ProjectFilePath) ?? string.Empty, Constants.c_FolderLogs);

        [JsonIgnore]
        public string DisplayLogPath => Path.Combine(ProcessingLogFolder, Constants.c_ProjectLogFileName);

        public abstract void Log(object msg, ProjectWorkflowCategory lineSource, ProjectLogLevel level, MessageType messageType = MessageType.Info);

        public virtual Task OnBeforePostProcessingStart()
        {
            return Task.CompletedTask;
        }

        public virtual Task OnPostProcessingEnd()
        {
            return Task.CompletedTask;
        }

        public virtual void DeleteLogFiles()
        {
            // As a drone project does: only top-level .log files, and one that cannot be deleted is skipped.
            if (Directory.Exists(ProcessingLogFolder))
            {
                foreach (var file in Directory.GetFiles(ProcessingLogFolder, "*.log"))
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
    }
}

using System.Collections.Generic;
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
    }
}

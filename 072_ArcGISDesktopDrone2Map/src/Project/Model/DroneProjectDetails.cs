using System;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Project.Model
{
    /// <summary>
    /// What the start page and the batch projects show of a drone project without opening it: its
    /// name, file, version, creation time and image count.
    /// </summary>
    internal class DroneProjectDetails
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("projectFile")]
        public string ProjectFilePath { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("created")]
        public DateTime? Created { get; set; }

        [JsonProperty("images")]
        public int ImageCount { get; set; }

        [JsonIgnore]
        public string ProjectFolder => string.IsNullOrWhiteSpace(ProjectFilePath) ? null : System.IO.Path.GetDirectoryName(ProjectFilePath);
    }
}

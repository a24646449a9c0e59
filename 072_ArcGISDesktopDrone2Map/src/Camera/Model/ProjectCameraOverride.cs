using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Camera.Model
{
    /// <summary>
    /// The camera the project uses instead of the one that its images name.
    /// </summary>
    internal class ProjectCameraOverride
    {
        [JsonProperty("src")]
        public string SourceCameraId { get; set; }

        [JsonProperty("ovrd")]
        public string OverrideCameraId { get; set; }
    }
}

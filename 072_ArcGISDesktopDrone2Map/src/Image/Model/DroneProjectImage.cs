using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Image.Model
{
    /// <summary>
    /// An image as the workspace engine reads it for a project, with the camera it was taken
    /// with.
    /// </summary>
    internal class DroneProjectImage : ImageInfo
    {
        /// <summary>
        /// The camera the image belongs to (make, model and image size).
        /// </summary>
        [JsonProperty("camId")]
        public string CameraIdentifier { get; set; }
    }
}

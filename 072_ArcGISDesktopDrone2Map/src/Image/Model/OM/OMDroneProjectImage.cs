using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Image.Model.OM
{
    /// <summary>
    /// A project image of the ortho mapping engine: with the camera's orientation (the drone's yaw,
    /// pitch and roll and the photogrammetric omega, phi and kappa), the accuracies of its GPS
    /// position, its height above the take-off point and the altitude it was adjusted to.
    /// </summary>
    internal class OMDroneProjectImage : ProjectImageInfo
    {
        [JsonProperty("omega")]
        public double? Omega { get; set; }

        [JsonProperty("phi")]
        public double? Phi { get; set; }

        [JsonProperty("kappa")]
        public double? Kappa { get; set; }

        [JsonProperty("yaw")]
        public double? Yaw { get; set; }

        [JsonProperty("pitch")]
        public double? Pitch { get; set; }

        [JsonProperty("roll")]
        public double? Roll { get; set; }

        [JsonProperty("xAcc")]
        public double? XAccuracy { get; set; }

        [JsonProperty("yAcc")]
        public double? YAccuracy { get; set; }

        [JsonProperty("xyAcc")]
        public double? XYAccuracy { get; set; }

        [JsonProperty("zAcc")]
        public double? ZAccuracy { get; set; }

        [JsonProperty("relAlt")]
        public double? RelativeAltitude { get; set; }

        /// <summary>
        /// The altitude the image was given by an altitude adjustment (null when it wasn't).
        /// </summary>
        [JsonProperty("adjAlt")]
        public double? AdjustedAltitude { get; set; }
    }
}

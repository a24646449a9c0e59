using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ArcGIS.Desktop.Drone2Map.Camera.Model
{
    /// <summary>
    /// The interior parameters of a camera as a project keeps them: the camera's id, make and model,
    /// its lens and sensor (focal length in millimetres, pixel size in microns, image size in
    /// pixels).
    /// </summary>
    internal class CameraParameters
    {
        [JsonProperty("id")]
        public string CameraID { get; set; }

        [JsonProperty("make")]
        public string CameraMake { get; set; }

        [JsonProperty("model")]
        public string CameraModel { get; set; }

        [JsonProperty("lens")]
        public LensType LensType { get; set; } = LensType.Perspective;

        [JsonProperty("focal")]
        public double? FocalLength { get; set; }

        [JsonProperty("pixelSize")]
        public double PixelSize { get; set; }

        [JsonProperty("cols")]
        public int Columns { get; set; }

        [JsonProperty("rows")]
        public int Rows { get; set; }

        /// <summary>
        /// Where the parameters come from (the system camera database, the user's, the image).
        /// </summary>
        [JsonProperty("src")]
        [JsonConverter(typeof(StringEnumConverter))]
        public CameraParameterSourceEnum CameraParameterSource { get; set; }

        /// <summary>
        /// The unique key of a profile in the user's camera database (a GUID given when it is added).
        /// </summary>
        [JsonProperty("alias")]
        public string Alias { get; set; }

        /// <summary>
        /// The camera body's serial number, where the images give one.
        /// </summary>
        [JsonProperty("serial", NullValueHandling = NullValueHandling.Ignore)]
        public string SerialNumber { get; set; }

        /// <summary>
        /// The principal point's offsets from the image centre (millimetres); null when not
        /// calibrated.
        /// </summary>
        [JsonProperty("x0", NullValueHandling = NullValueHandling.Ignore)]
        public float? X0 { get; set; }

        [JsonProperty("y0", NullValueHandling = NullValueHandling.Ignore)]
        public float? Y0 { get; set; }

        /// <summary>
        /// The radial (K1 to K3) and tangential (P1, P2) distortion coefficients; null when not
        /// calibrated.
        /// </summary>
        [JsonProperty("k1", NullValueHandling = NullValueHandling.Ignore)]
        public double? K1 { get; set; }

        [JsonProperty("k2", NullValueHandling = NullValueHandling.Ignore)]
        public double? K2 { get; set; }

        [JsonProperty("k3", NullValueHandling = NullValueHandling.Ignore)]
        public double? K3 { get; set; }

        [JsonProperty("p1", NullValueHandling = NullValueHandling.Ignore)]
        public double? P1 { get; set; }

        [JsonProperty("p2", NullValueHandling = NullValueHandling.Ignore)]
        public double? P2 { get; set; }

        /// <summary>
        /// 1 when the camera has a rolling shutter (its images are corrected for it), 0 for a
        /// global shutter; null when unknown.
        /// </summary>
        [JsonProperty("rollingShutter", NullValueHandling = NullValueHandling.Ignore)]
        public int? RollingShutter { get; set; }

        public CameraParameters Clone() => (CameraParameters)MemberwiseClone();
    }
}

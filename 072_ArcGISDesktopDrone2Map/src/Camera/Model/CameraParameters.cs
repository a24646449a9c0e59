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
        public double FocalLength { get; set; }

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

        public CameraParameters Clone() => (CameraParameters)MemberwiseClone();
    }
}

using System;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Image.Model
{
    /// <summary>
    /// An image file and what its metadata tells of where and when it was taken: the GPS position
    /// (decimal degrees, altitude in metres), the capture time, the camera and the image size.
    /// </summary>
    internal class ImageInfo : IImageInfo
    {
        [JsonProperty("path")]
        public string Path { get; set; }

        [JsonIgnore]
        public string Name => string.IsNullOrEmpty(Path) ? string.Empty : System.IO.Path.GetFileName(Path);

        [JsonProperty("lat")]
        public double Latitude { get; set; }

        [JsonProperty("lon")]
        public double Longitude { get; set; }

        [JsonProperty("alt")]
        public double Altitude { get; set; }

        /// <summary>
        /// The metadata tag that the altitude was read from.
        /// </summary>
        [JsonProperty("altSrc")]
        public string AltitudeSource { get; set; }

        /// <summary>
        /// When the image was taken; DateTime's default (MinValue) when its metadata gives no date.
        /// </summary>
        [JsonProperty("date")]
        public DateTime DateTaken { get; set; }

        [JsonProperty("make")]
        public string CameraMake { get; set; }

        [JsonProperty("model")]
        public string CameraModel { get; set; }

        [JsonProperty("width")]
        public int Width { get; set; }

        [JsonProperty("height")]
        public int Height { get; set; }

        [JsonProperty("gps")]
        public bool HasGps { get; set; }

        /// <summary>
        /// An image with a GPS position and a size can be placed and processed.
        /// </summary>
        [JsonIgnore]
        public bool IsValidImage => HasGps && Width > 0 && Height > 0 && !double.IsNaN(Latitude) && !double.IsNaN(Longitude);
    }
}

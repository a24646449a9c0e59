using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Model
{
    /// <summary>
    /// Where a control point lies in one image: the image, the pixel position and scale, and the
    /// position on the ground where the engine has it.
    /// </summary>
    internal class ImageLink
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("cId")]
        public string ControlId { get; set; }

        [JsonProperty("path")]
        public string ImagePath { get; set; }

        [JsonProperty("x")]
        public double X { get; set; }

        [JsonProperty("y")]
        public double Y { get; set; }

        [JsonProperty("scale")]
        public double Scale { get; set; }

        /// <summary>
        /// The engine's residual of the link after the adjustment; -1 where it gave none.
        /// </summary>
        [JsonProperty("residual")]
        public double? Residual { get; set; }

        [JsonProperty("geo")]
        public ImageLinkGeolocation Geolocation { get; set; }
    }

    /// <summary>
    /// A ground position of an image link.
    /// </summary>
    internal class ImageLinkGeolocation
    {
        public ImageLinkGeolocation()
        {
        }

        public ImageLinkGeolocation(double x, double y)
        {
            X = x;
            Y = y;
        }

        [JsonProperty("x")]
        public double X { get; set; }

        [JsonProperty("y")]
        public double Y { get; set; }
    }

    /// <summary>
    /// The links a user measured and the ones the engine estimated are kept apart.
    /// </summary>
    internal enum ImageLinksType
    {
        Linked,
        Estimates
    }
}

using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Model
{
    /// <summary>
    /// The difference between a control point's given position and its adjusted one, as the
    /// native service's control differences list it (type 2 ground control, 3 check points).
    /// </summary>
    internal class ControlPointDiff
    {
        [JsonProperty("type")]
        public int Type { get; set; }

        [JsonProperty("dx")]
        public double DX { get; set; }

        [JsonProperty("dy")]
        public double DY { get; set; }

        [JsonProperty("dz")]
        public double DZ { get; set; }
    }
}

using System.Globalization;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Project
{
    /// <summary>
    /// The reflectance of the calibration panel in one band of a multispectral camera, as the raster
    /// type takes it.
    /// </summary>
    internal class PanelReflectanceFactor
    {
        [JsonProperty("band")]
        public string Band { get; set; }

        [JsonProperty("factor")]
        public double Factor { get; set; }

        public override string ToString() => Factor.ToString(CultureInfo.InvariantCulture);
    }
}

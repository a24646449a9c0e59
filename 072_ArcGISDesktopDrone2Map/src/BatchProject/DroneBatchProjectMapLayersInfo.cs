using ArcGIS.Desktop.Drone2Map.Project;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.BatchProject
{
    /// <summary>
    /// The layer URIs that a batch project keeps for one of its views: the view's map and the
    /// project areas layer in it.
    /// </summary>
    internal class DroneBatchProjectMapLayersInfo : IMapLayersInfo
    {
        [JsonProperty("map")]
        public string MapUri { get; set; } = string.Empty;

        /// <summary>
        /// The layer that shows the areas of the batch project's drone projects.
        /// </summary>
        [JsonProperty("projectAreas")]
        public string ProjectAreasLayerUri { get; set; } = string.Empty;
    }
}

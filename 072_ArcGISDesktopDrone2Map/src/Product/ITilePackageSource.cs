/*
 * Exposes an integer priority as a tile package source, left out of JSON.
 */
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    internal interface ITilePackageSource : IProjectOutput
    {
        [JsonIgnore]
        int TilePackagePriority { get; }
    }
}

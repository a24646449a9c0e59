/*
 * Exposes an engine name string, left out of JSON serialization.
 */
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    internal interface IEngineAware : IProjectOutput
    {
        [JsonIgnore]
        string Engine { get; }
    }
}

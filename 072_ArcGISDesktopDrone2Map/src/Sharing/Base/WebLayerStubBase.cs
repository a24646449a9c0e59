using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Base
{
    /// <summary>
    /// What every layer entry of a web map or scene carries: its id in the map, its title and its
    /// layer type.
    /// </summary>
    internal abstract class WebLayerStubBase
    {
        [JsonProperty("id")] public string Id;

        [JsonProperty("title")] public string Title;

        [JsonProperty("layerType")] public string LayerType;
    }
}

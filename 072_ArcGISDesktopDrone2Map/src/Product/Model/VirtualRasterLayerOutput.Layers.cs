using System.Collections.Generic;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    internal abstract partial class VirtualRasterLayerOutput
    {
        /// <summary>
        /// The layers this output has on the project's maps, kept with the output so that a later
        /// open can remove them (the project sync's pending map cleanup).
        /// </summary>
        [JsonProperty("layers")]
        public List<LayerInfo> LayerInfos { get; set; } = new List<LayerInfo>();
    }

    /// <summary>
    /// One layer of an output on a map: the map's URI and the layer's URI.
    /// </summary>
    internal class LayerInfo
    {
        [JsonProperty("map")]
        public string MapUri { get; set; }

        [JsonProperty("layer")]
        public string LayerUri { get; set; }
    }
}

using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// Interface denoting a <see cref="IRasterOutput"/> is capable of being a source
    /// for a <see cref="SpectralIndexRasterLayerOutput"/>
    /// </summary>
    internal interface IRasterIndicesSource
    {
        /// <summary>
        /// Rank of this raster among sources of spectral index layers; not serialized.
        /// </summary>
        [JsonIgnore]
        int RasterIndicesSourcePriority { get; }
    }
}

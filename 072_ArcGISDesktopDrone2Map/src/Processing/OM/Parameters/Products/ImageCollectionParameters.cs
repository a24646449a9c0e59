using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products
{
    /// <summary>
    /// The options of the project's image collection (its workspace mosaic dataset).
    /// </summary>
    internal class ImageCollectionParameters : IOrthoMappingProcessingParameters
    {
        /// <summary>
        /// How overlapping images are mosaicked; null keeps the defaults.
        /// </summary>
        [JsonProperty("mosaicOperation")]
        public MosaicOperationParameters MosaicOperationParameters { get; set; }
    }

    /// <summary>
    /// The mosaic operator of the image collection (BLEND, FIRST, ...) and the blend width that BLEND
    /// uses.
    /// </summary>
    internal class MosaicOperationParameters
    {
        [JsonProperty("operation")]
        public string MosaicOperation { get; set; } = Constants.c_DefaultMosaicOperation;

        [JsonProperty("blendWidth")]
        public double? BlendWidth { get; set; }
    }
}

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

        [JsonProperty("computeMosaicCandidates")]
        public ComputeMosaicCandidateParameters ComputeMosaicCandidateParameters { get; set; } = new ComputeMosaicCandidateParameters();

        [JsonProperty("buildPyramidsAndStatistics")]
        public BuildPyramidsAndCalculateStatisticsParameters BuildPyramidsAndCalculateStatisticsParameters { get; set; } = new BuildPyramidsAndCalculateStatisticsParameters();

        [JsonProperty("colorBalancing")]
        public ColorBalancingParameters ColorBalancingParameters { get; set; } = new ColorBalancingParameters();

        [JsonProperty("buildSeamlines")]
        public BuildSeamlinesParameters BuildSeamlinesParameters { get; set; } = new BuildSeamlinesParameters();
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

using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products
{
    /// <summary>
    /// The options of the LAS point cloud product: those of its sparse point cloud from the dynamic mosaic.
    /// </summary>
    internal class GenerateLasPointCloudParameters : IOrthoMappingProcessingParameters
    {
        [JsonProperty("sparse")]
        public GenerateDynamicMosaicLasPointCloudParameters SparsePointCloudParameters { get; set; } = new GenerateDynamicMosaicLasPointCloudParameters();
    }

    /// <summary>
    /// The sparse point cloud's options: the method that matches the images (empty for the tool's default).
    /// </summary>
    internal class GenerateDynamicMosaicLasPointCloudParameters : DynamicMosaic.IDynamicMosaicProductParameters
    {
        /// <summary>
        /// The method used when the options name none: semi-global matching (the multispectral and
        /// thermal templates choose extended terrain matching instead).
        /// </summary>
        public const string DefaultMatchingMethod = "SGM";

        [JsonProperty("matchingMethod")]
        public string MatchingMethod { get; set; }
    }
}

using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products
{
    /// <summary>
    /// The integrated mesh's options: the dense point cloud it is made from.
    /// </summary>
    internal class GenerateIntegratedMeshParameters : IOrthoMappingProcessingParameters
    {
        /// <summary>
        /// The dense point cloud's options; null until they are set.
        /// </summary>
        [JsonProperty("densePointCloud", NullValueHandling = NullValueHandling.Ignore)]
        public DensePointCloudParameters DensePointCloudParameters { get; set; }
    }
}

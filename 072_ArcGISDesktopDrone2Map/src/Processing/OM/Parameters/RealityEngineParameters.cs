using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters
{
    /// <summary>
    /// The options of the reality engine's (dense matching) products.
    /// </summary>
    internal class RealityEngineParameters
    {
        /// <summary>
        /// The dense point cloud's options; null until they are set.
        /// </summary>
        [JsonProperty("densePointCloud", NullValueHandling = NullValueHandling.Ignore)]
        public DensePointCloudParameters DensePointCloudParameters { get; set; }
    }

    /// <summary>
    /// How dense the reality engine's point cloud is.
    /// </summary>
    internal class DensePointCloudParameters
    {
        [JsonProperty("quality")]
        public Project.Options.OM.Model.DenseMatchingQualityEnum ProductQuality { get; set; } = Project.Options.OM.Model.DenseMatchingQualityEnum.MEDIUM;
    }
}

using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model
{
    internal partial class OMProcessingOptions
    {
        /// <summary>
        /// The options of the digital surface model.
        /// </summary>
        [JsonProperty("generateDsm")]
        public GenerateDsmParameters GenerateDsmParameters { get; set; } = new GenerateDsmParameters();

        /// <summary>
        /// The options of the digital terrain model.
        /// </summary>
        [JsonProperty("generateDtm")]
        public GenerateDtmParameters GenerateDtmParameters { get; set; } = new GenerateDtmParameters();

        /// <summary>
        /// The options of the image collection's creation.
        /// </summary>
        [JsonProperty("createMosaicDataset")]
        public Processing.OM.Parameters.CreateMosaicDatasetParameters CreateMosaicDatasetParameters { get; set; } = new Processing.OM.Parameters.CreateMosaicDatasetParameters();

        /// <summary>
        /// The images that the next processing takes out of the image collection.
        /// </summary>
        [JsonProperty("removeRasters")]
        public Processing.OM.Parameters.RemoveRastersParameters RemoveRastersParameters { get; set; } = new Processing.OM.Parameters.RemoveRastersParameters();

        /// <summary>
        /// The options of the integrated mesh; null until they are set.
        /// </summary>
        [JsonProperty("generateIntegratedMesh", NullValueHandling = NullValueHandling.Ignore)]
        public GenerateIntegratedMeshParameters GenerateIntegratedMeshParameters { get; set; }

        /// <summary>
        /// The options of the dense matching's raw point cloud and of the DSM and 3D processing point
        /// clouds made from it.
        /// </summary>
        [JsonProperty("generateRawPointCloud")]
        public Processing.OM.Parameters.Products.DenseMatching.GenerateProcessingLasPointCloudParameters GenerateRawPointCloudParameters { get; set; } = new();

        [JsonProperty("generateDSMPointCloud")]
        public Processing.OM.Parameters.Products.DenseMatching.GenerateProcessingLasPointCloudParameters GenerateDSMPointCloudParameters { get; set; } = new();

        [JsonProperty("generate3DPointCloud")]
        public Processing.OM.Parameters.Products.DenseMatching.GenerateProcessingLasPointCloudParameters Generate3DPointCloudParameters { get; set; } = new();
    }
}

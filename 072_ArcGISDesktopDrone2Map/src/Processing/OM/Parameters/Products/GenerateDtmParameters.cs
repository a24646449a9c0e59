using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products.DenseMatching;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products
{
    /// <summary>
    /// The options of the digital terrain model: from the sparse point cloud (dynamic mosaic) or from
    /// the ground points of the dense one.
    /// </summary>
    internal class GenerateDtmParameters : InterpolateFromPointCloudDemParameters
    {
        [JsonProperty("sparse")]
        public new InterpolateFromDynamicMosaicPointCloudDemParameters SparsePointCloudParameters
        {
            get => base.SparsePointCloudParameters as InterpolateFromDynamicMosaicPointCloudDemParameters;
            set => base.SparsePointCloudParameters = value;
        }

        [JsonProperty("dense")]
        public new GenerateDenseMatchingDtmParameters DensePointCloudParameters
        {
            get => base.DensePointCloudParameters as GenerateDenseMatchingDtmParameters;
            set => base.DensePointCloudParameters = value;
        }

        public GenerateDtmParameters()
        {
            SparsePointCloudParameters = new InterpolateFromDynamicMosaicPointCloudDemParameters { SurfaceType = "DTM" };
            DensePointCloudParameters = new GenerateDenseMatchingDtmParameters();
        }
    }

    /// <summary>
    /// The DTM from the dense point cloud's ground points.
    /// </summary>
    internal class GenerateDenseMatchingDtmParameters : DenseMatchingProductsBaseParameters
    {
        [JsonIgnore]
        public string SurfaceType => "DTM";
    }
}

using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products.DenseMatching;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products.DynamicMosaic;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products
{
    /// <summary>
    /// An elevation model interpolated from a point cloud: holds the two point clouds' parameters
    /// that the typed parameters of the DSM and DTM hand out.
    /// </summary>
    internal abstract class InterpolateFromPointCloudDemParameters : InterpolateFromPointCloudParameters
    {
        [JsonIgnore]
        public override IDynamicMosaicProductParameters SparsePointCloudParameters { get; set; }

        [JsonIgnore]
        public override IDenseMatchingProductParameters DensePointCloudParameters { get; set; }
    }

    /// <summary>
    /// The options of the digital surface model: from the sparse point cloud (dynamic mosaic) or from
    /// the dense one.
    /// </summary>
    internal class GenerateDsmParameters : InterpolateFromPointCloudDemParameters
    {
        [JsonProperty("sparse")]
        public new InterpolateFromDynamicMosaicPointCloudDemParameters SparsePointCloudParameters
        {
            get => base.SparsePointCloudParameters as InterpolateFromDynamicMosaicPointCloudDemParameters;
            set => base.SparsePointCloudParameters = value;
        }

        [JsonProperty("dense")]
        public new GenerateDenseMatchingDsmParameters DensePointCloudParameters
        {
            get => base.DensePointCloudParameters as GenerateDenseMatchingDsmParameters;
            set => base.DensePointCloudParameters = value;
        }

        public GenerateDsmParameters()
        {
            SparsePointCloudParameters = new InterpolateFromDynamicMosaicPointCloudDemParameters { SurfaceType = "DSM" };
            DensePointCloudParameters = new GenerateDenseMatchingDsmParameters();
        }
    }

    /// <summary>
    /// An elevation model from the sparse point cloud of the dynamic mosaic: the Interpolate From
    /// Point Cloud tool's interpolation, smoothing and surface (DSM or DTM).
    /// </summary>
    internal class InterpolateFromDynamicMosaicPointCloudDemParameters : IDynamicMosaicProductParameters
    {
        [JsonProperty("interpolationMethod")]
        public DEMInterpolationMethodEnum InterpolationMethod { get; set; } = DEMInterpolationMethodEnum.IDW;

        [JsonProperty("smoothingMethod")]
        public DEMSmoothingMethodEnum SmoothingMethod { get; set; } = DEMSmoothingMethodEnum.GAUSS5x5;

        [JsonProperty("surfaceType")]
        public string SurfaceType { get; set; } = "DSM";
    }

    /// <summary>
    /// The DSM from the dense point cloud; ForceGeneration makes it when the project does not list
    /// the DSM among its products (the products made from it need it).
    /// </summary>
    internal class GenerateDenseMatchingDsmParameters : DenseMatchingProductsBaseParameters
    {
        [JsonProperty("forceGeneration")]
        public bool ForceGeneration { get; set; }

        [JsonIgnore]
        public string SurfaceType => "DSM";
    }
}

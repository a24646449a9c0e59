using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products.DenseMatching;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products.DynamicMosaic;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products
{
    /// <summary>
    /// The parameters of a product: those of the sparse point cloud it may be made from and those of
    /// the dense one.
    /// </summary>
    internal interface IGenerateProductParameters
    {
        IDynamicMosaicProductParameters SparsePointCloudParameters { get; set; }

        IDenseMatchingProductParameters DensePointCloudParameters { get; set; }
    }
}

using ArcGIS.Desktop.Drone2Map.Product;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products.DynamicMosaic
{
    /// <summary>
    /// Generates the sparse point cloud of the adjusted mosaic dataset's stereo model.
    /// </summary>
    internal class SparsePointCloudFromDynamicMosaicTask : GeneratePointCloudFromDynamicMosaicTask
    {
        public override OMProcessingTaskId TaskId => OMProcessingTaskId.SparsePointCloudFromDynamicMosaic;

        protected override ProjectProductTypeEnum PointCloudProduct => ProjectProductTypeEnum.SparsePointCloud;
    }
}

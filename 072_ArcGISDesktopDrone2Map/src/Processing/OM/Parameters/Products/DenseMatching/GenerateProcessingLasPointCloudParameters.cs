namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products.DenseMatching
{
    /// <summary>
    /// The options of a dense matching LAS point cloud run (the raw and 3D processing clouds).
    /// </summary>
    internal class GenerateProcessingLasPointCloudParameters : DenseMatchingProductsBaseParameters, IOrthoMappingProcessingParameters
    {
    }
}

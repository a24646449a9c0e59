namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products.DynamicMosaic
{
    /// <summary>
    /// The parameters of a product made from the dynamic mosaic (the sparse point cloud).
    /// </summary>
    internal interface IDynamicMosaicProductParameters
    {
    }
}

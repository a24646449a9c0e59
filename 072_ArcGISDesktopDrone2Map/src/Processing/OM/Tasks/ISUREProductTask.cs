namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// A task that makes a product from the surface reconstruction.
    /// </summary>
    internal interface ISUREProductTask : IOMProcessingTask
    {
    }
}

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// A task after which the mosaic dataset's images are synchronized.
    /// </summary>
    internal interface ITriggerMosaicDatasetImageSync : IOMProcessingTask
    {
    }
}

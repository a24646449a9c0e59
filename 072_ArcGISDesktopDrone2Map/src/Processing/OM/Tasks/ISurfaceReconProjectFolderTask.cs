namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// A task that works in the project's surface reconstruction folder.
    /// </summary>
    internal interface ISurfaceReconProjectFolderTask : IOMProcessingTask
    {
    }
}

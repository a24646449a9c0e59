namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// A task that is not recorded in the project's processing history.
    /// </summary>
    internal interface IOMDoNotAddToProjectProcessingHistoryTask : IOMProcessingTask
    {
    }
}

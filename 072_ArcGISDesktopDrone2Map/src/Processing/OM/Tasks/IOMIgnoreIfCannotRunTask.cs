namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// A task that is left out, without an error, where it cannot run.
    /// </summary>
    internal interface IOMIgnoreIfCannotRunTask : IOMProcessingTask
    {
    }
}

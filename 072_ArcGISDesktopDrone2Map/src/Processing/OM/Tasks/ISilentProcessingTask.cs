namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// A task whose start, failure and completion are not announced to the user.
    /// </summary>
    internal interface ISilentProcessingTask : IOMProcessingTask
    {
    }
}

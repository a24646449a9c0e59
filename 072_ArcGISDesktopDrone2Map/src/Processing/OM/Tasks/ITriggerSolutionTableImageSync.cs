namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// A task after which the solution table's images are synchronized.
    /// </summary>
    internal interface ITriggerSolutionTableImageSync : IOMProcessingTask
    {
    }
}

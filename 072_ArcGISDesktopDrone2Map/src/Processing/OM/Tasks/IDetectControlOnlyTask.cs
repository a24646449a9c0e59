namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// A task that also runs when only control is detected.
    /// </summary>
    internal interface IDetectControlOnlyTask : IOMProcessingTask
    {
    }
}

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// A task that finishes a processing run, in its finalization order.
    /// </summary>
    internal interface IOMFinalizationProcessingTask : IOMProcessingTask
    {
        int FinalizationStepOrder { get; }
    }
}

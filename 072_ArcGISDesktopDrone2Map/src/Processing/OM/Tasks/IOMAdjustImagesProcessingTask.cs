namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// A task of the adjust images step, run in its order in that step.
    /// </summary>
    internal interface IOMAdjustImagesProcessingTask : IOMProcessingTask
    {
        int AdjustImagesStepOrder { get; }
    }
}

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// A task of the 2D products step, run in its order in that step.
    /// </summary>
    internal interface IOM2DProductProcessingTask : IOMProcessingTask
    {
        int Product2DStepOrder { get; }
    }
}

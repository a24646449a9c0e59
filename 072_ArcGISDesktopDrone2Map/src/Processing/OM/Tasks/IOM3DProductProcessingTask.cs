namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// A task of the 3D products step, run in its order in that step.
    /// </summary>
    internal interface IOM3DProductProcessingTask : IOMProcessingTask
    {
        int Product3DStepOrder { get; }
    }
}

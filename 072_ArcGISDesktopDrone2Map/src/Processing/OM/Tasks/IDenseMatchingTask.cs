namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// A task of the dense matching step, run in its order in that step.
    /// </summary>
    internal interface IDenseMatchingTask : IOMProcessingTask
    {
        int DenseMatchingStepOrder { get; }
    }
}

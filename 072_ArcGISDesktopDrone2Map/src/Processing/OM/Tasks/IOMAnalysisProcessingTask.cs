namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// A task of the analysis of a processing run, run in its order there.
    /// </summary>
    internal interface IOMAnalysisProcessingTask : IOMProcessingTask
    {
        int AnalysisStepOrder { get; }
    }
}

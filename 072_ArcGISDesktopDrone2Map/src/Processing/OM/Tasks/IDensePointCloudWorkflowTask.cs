namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// A task of the dense point cloud workflow.
    /// </summary>
    internal interface IDensePointCloudWorkflowTask : IOMProcessingTask
    {
    }
}

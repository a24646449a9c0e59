namespace ArcGIS.Desktop.Workflow
{
    /// <summary>A pane of the workflow part (the job pane, the workflow pane).</summary>
    internal interface IWorkflowPaneViewModel
    {
        uint InstanceID { get; }
    }
}

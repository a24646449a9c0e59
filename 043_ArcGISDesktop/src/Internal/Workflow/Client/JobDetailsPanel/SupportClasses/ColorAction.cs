namespace ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel.SupportClasses
{
    /// <summary>
    /// How the job diagram draws a step and its links: in their own colours, or highlighted.
    /// </summary>
    internal enum ColorAction { Default, Highlight }
}

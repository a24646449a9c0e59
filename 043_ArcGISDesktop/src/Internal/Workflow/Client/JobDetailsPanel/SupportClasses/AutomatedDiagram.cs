using MindFusion.Diagramming.Wpf;

namespace ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel.SupportClasses
{
    /// <summary>
    /// The job diagram's drawing: a diagram whose nodes and links the job diagram view model lays out in code.
    /// </summary>
    internal class AutomatedDiagram : Diagram
    {
    }
}

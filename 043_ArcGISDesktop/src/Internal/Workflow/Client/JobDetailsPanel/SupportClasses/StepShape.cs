namespace ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel.SupportClasses
{
    /// <summary>
    /// The shape codes of a job diagram's steps (the diagram's node Shape); any other code draws a rounded rectangle.
    /// The server's numbers are not in the first commit: they are numbered in the order the diagram view model lists them.
    /// </summary>
    internal enum StepShape { Rectangle = 0, Alternative, Ellipse, Decision, LoopStart, StartEnd, Diamond }
}

namespace ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane
{
    /// <summary>
    /// How a card's step is to be run: not at all, through another step or directly, and after the location
    /// buttons, on to the next step or again.
    /// </summary>
    internal enum StepExecutionMode { None = 1, Indirect, Direct, Next, Retry }
}

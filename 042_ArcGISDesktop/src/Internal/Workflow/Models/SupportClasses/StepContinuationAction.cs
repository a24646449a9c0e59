namespace ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses
{
    /// <summary>What to do with the current step when its map is closed (the map closing dialog's answer).</summary>
    internal enum StepContinuationAction
    {
        None,
        MarkStepComplete,
        FinishStep
    }
}

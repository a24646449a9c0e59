namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
  /// <summary>How a step runs: by hand, run on entry, proceed once done, or both (Step.AutoRun/AutoProceed).</summary>
  internal enum StepBehavior
  {
    Manual,
    AutoRun,
    AutoProceed,
    Automatic
  }
}

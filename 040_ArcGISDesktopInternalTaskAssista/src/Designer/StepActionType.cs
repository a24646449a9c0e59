namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
  /// <summary>
  /// What a step action is and when it runs: on entering the step (Pre), while it runs (Exec, and the
  /// step's command) or on leaving it (Post).
  /// </summary>
  internal enum StepActionType
  {
    Command,
    PreSelection,
    ExecSelection,
    PostSelection,
    PreCopyAttribute,
    ExecCopyAttribute,
    PostCopyAttribute,
    PreCalcAttribute,
    ExecCalcAttribute,
    PostCalcAttribute,
    ExecQA,
    PostQA
  }
}

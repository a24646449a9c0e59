namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// How a task execution operation moves the task on: skip the step, run it, or proceed past it.
  /// </summary>
  internal enum enumExecutionMode
  {
    Skip,
    Run,
    Proceed
  }
}

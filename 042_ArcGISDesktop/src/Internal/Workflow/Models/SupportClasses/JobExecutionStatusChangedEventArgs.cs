using ArcGIS.Desktop.Workflow.Models.JobModels;

namespace ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses
{
  /// <summary>
  /// Raised when the execution status of a job step has changed
  /// </summary>
  internal class JobExecutionStatusChangedEventArgs : System.EventArgs
  {
    /// <summary>
    /// ID of the updated job
    /// </summary>
    public string JobID { get; private set; }

    /// <summary>
    /// ID of the step to update
    /// </summary>
    public string StepID { get; private set; }

    /// <summary>
    /// New execution status
    /// </summary>
    public ExecutionStatus ExecutionStatus { get; private set; }

    /// <summary>
    /// Proceed to next execution step
    /// </summary>
    public bool ProceedToNext { get; private set; }

    /// <summary>
    /// ProceedToNext tells the handler whether to move on to the next step after applying the new
    /// status.
    /// </summary>
    public JobExecutionStatusChangedEventArgs(string jobID, string stepID, ExecutionStatus status, bool proceedToNext)
    {
      this.JobID = jobID;
      this.StepID = stepID;
      this.ExecutionStatus = status;
      this.ProceedToNext = proceedToNext;
    }
  }
}

using ArcGIS.Desktop.Workflow.Models.JobModels;

namespace ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses
{
  /// <summary>
  /// Raised when a job has been updated
  /// </summary>
  internal class JobUpdatedEventArgs : System.EventArgs
  {
    /// <summary>
    /// ID of the updated job
    /// </summary>
    public string JobID { get; private set; }

    /// <summary>
    /// Updated job - can be a null if the job was deleted
    /// </summary>
    public Job Job { get; private set; }

    /// <summary>
    /// Trigger a refresh of the step-based UI even if the job's current step was unchanged
    /// </summary>
    internal bool ForceRefresh { get; private set; }

    /// <summary>
    /// Job may be null when the job was deleted, so handlers must check it before use; forceRefresh
    /// defaults to false, so the step UI refreshes only on a step change unless asked.
    /// </summary>
    public JobUpdatedEventArgs(string jobID, Job newJob, bool forceRefresh = false)
    {
      this.JobID = jobID;
      this.Job = newJob;
      this.ForceRefresh = forceRefresh;
    }
  }
}

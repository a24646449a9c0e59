using ArcGIS.Desktop.Workflow.Models.JobModels;

namespace ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses
{
  /// <summary>
  /// Raised when a step of a job should be resolved
  /// </summary>
  internal class JobExecutionStepResolveEventArgs : System.EventArgs
  {
    /// <summary>
    /// ID of the updated job
    /// </summary>
    public string JobID { get; private set; }

    /// <summary>
    /// Id of the step to resolve
    /// </summary>
    public string StepID { get; private set; }

    /// <summary>
    /// Carries only the identifiers; the handler looks up the job and step itself.
    /// </summary>
    public JobExecutionStepResolveEventArgs(string jobID, string stepID)
    {
      this.JobID = jobID;
      this.StepID = stepID;
    }
  }
}

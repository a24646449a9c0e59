namespace ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses
{
  /// <summary>
  /// Raised when a job should be refreshed
  /// </summary>
  internal class JobEventArgs : System.EventArgs
  {
    /// <summary>
    /// ID of the job to refresh
    /// </summary>
    public string JobID { get; set; }
  }
}

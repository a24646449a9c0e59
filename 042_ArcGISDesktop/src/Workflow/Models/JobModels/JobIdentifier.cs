/*
 * Identifies a job by two IDs and a name, and reports whether it can be used based on who holds
 * it.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Workflow.Models.JobModels
{
  public sealed class JobIdentifier
  {
    internal JobIdentifier()
    {
    }

    public string ID { get; internal set; }
    public string ID2 { get; internal set; }
    public string Name { get; internal set; }
    internal string UnavailableBy { get; set; }
    internal List<string> AssignedTo { get; set; }

    public bool IsUnavailable
    {
      get
      {
        // Offline the test is reversed: a blank UnavailableBy makes the job unavailable, while
        // online a set UnavailableBy does.
        if (WorkflowModule.IsOffline)
          return string.IsNullOrWhiteSpace(this.UnavailableBy);
        return !string.IsNullOrWhiteSpace(this.UnavailableBy);
      }
    }
  }
}

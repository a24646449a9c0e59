using System;

namespace ArcGIS.Desktop.Workflow.Models.JobModels
{
  /// <summary>
  /// One entry of a job's history: when, by whom, of which activity type, and its message.
  /// </summary>
  public sealed class ActivityRecord
  {
    internal ActivityRecord()
    {
    }

    public DateTime Date { get; internal set; }
    public string User { get; internal set; }
    public string Message { get; internal set; }
    public int TypeID { get; internal set; }
    public string Type { get; internal set; }
  }
}

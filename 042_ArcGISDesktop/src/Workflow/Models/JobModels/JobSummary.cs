/*
 * Holds the summary data for one job; its setters and constructor are internal, so only this
 * assembly can create or fill it.
 */
using System;

namespace ArcGIS.Desktop.Workflow.Models.JobModels
{
  internal class JobSummary
  {
    internal JobSummary()
    {
    }

    public string ID { get; internal set; }
    public string Name { get; internal set; }
    public string JobTypeName { get; internal set; }
    public string AssignedTo { get; internal set; }
    public string CreatedBy { get; internal set; }
    public DateTime CreatedDate { get; internal set; }
    public string Status { get; internal set; }
    public double PercentageComplete { get; internal set; }
  }
}

/*
 * Defines the ways a job can be selected: none, by job ID, or from a job list.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Workflow.Models.JobModels;

namespace ArcGIS.Desktop.Workflow.Dialogs
{
  internal enum JobSelectionType
  {
    None,
    ByJobID,
    ByJobList
  };
}

/*
 * Contract for one panel in the job pane: it is initialized with its parent job view model, given
 * a job, activated, and told about workflow and execution-status changes.
 */
using ArcGIS.Desktop.Workflow.Models.JobModels;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Workflow.JobPane.JobPanels
{
  internal interface IJobPanelViewModel : INotifyPropertyChanged
  {
    string Name { get; }
    bool IsDirty { get; }
    bool IsVisible { get; }

    Task InitializeAsync(IJobViewModel parent);
    Task SetJobAsync(Job job, bool forcedRefresh = false);
    Task ActivateAsync();
    Task WorkflowUpdatedAsync();
    Task JobExecutionStatusUpdatedAsync();
  }
}

/*
 * Contract for the job pane's parent view model, which gives its panels the current job, the
 * loading, execution and offline state, and the selected tab.
 */
using ArcGIS.Desktop.Workflow.Models.JobModels;
using System.ComponentModel;

namespace ArcGIS.Desktop.Workflow.JobPane.JobPanels
{
  internal interface IJobViewModel : INotifyPropertyChanged
  {
    string Path { get; set; }
    bool IsLoading { get; set; }
    bool IsExecuting { get; set; }
    string ExecutingText { get; set; }
    bool IsOffline { get; set; }
    bool ProceedToNext { get; set; }
    Job Job { get; }

    JobPanelTabItem SelectedTab { get; set; }
    bool Closed { get; }
  }
}

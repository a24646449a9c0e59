using ArcGIS.Desktop.Workflow.Models.JobModels;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Workflow.WorkerPane
{
  /// <summary>
  /// How the worker dock pane finds its jobs: by saved queries on a file connection
  /// (WorkerDockPaneQueryViewModel) or by searches on a server connection (WorkerDockPaneSearchViewModel).
  /// </summary>
  internal interface IWorkerDockpaneSearchViewModel
  {
    bool IsSignedOut { get; }

    Task InitializeEvents();

    void RefreshGrid(bool clearFilter = true);

    void SelectMyJobsTab(string selJob);

    bool AssignedToCurrentUser(Job job);

    Task UpdateButtonsAsync();

    void AddExecutingPaneJob(string jobId);

    void RemoveExecutingPaneJob(string jobId);
  }
}

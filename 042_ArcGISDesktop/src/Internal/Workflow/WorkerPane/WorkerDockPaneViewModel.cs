/*
 * Backs a dock pane that lists the jobs of the project's workflow connection and drives the run
 * and complete buttons for the selected job's current step. InitializeInternal reads the
 * connection path and picks a search strategy: a server path gets the search view model, any other
 * path gets the query view model. InitializeEvents attaches handlers to that path's jobs manager
 * and lets the strategy fill QueryRows. Choosing a row loads that job and its step metadata
 * without blocking. Changes to the step or to the execution state are passed to the strategy to
 * refresh the buttons.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ArcGIS.Desktop.Workflow.Models.Queries;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Workflow.WorkerPane
{
  /// <summary>
  /// The worker dock pane (esri_workflow_workerDockPane): the jobs of the project's workflow
  /// connection, found by saved queries on a file connection and by searches on a server connection,
  /// and the current job whose step is run or completed from the pane's buttons.
  /// </summary>
  internal class WorkerDockPaneViewModel : DockPane
  {
    /// <summary>
    /// Set by InitializeEvents from Path and cleared by UninitializeEvents; LoadCurrentJobAsync
    /// treats null as having no job to load.
    /// </summary>
    private JobsManager jobsManager;
    /// <summary>
    /// The handlers are kept in fields so that UninitializeEvents can detach the same delegate
    /// instances it attached, since a newly built lambda would not match.
    /// </summary>
    private EventHandler<JobUpdatedEventArgs> jobUpdated;
    private EventHandler<JobExecutionStatusChangedEventArgs> jobExecutionStatusChanged;

    /// <summary>
    /// Finds the jobs; chosen by the kind of connection when the pane is initialized.
    /// </summary>
    internal IWorkerDockpaneSearchViewModel SearchViewModel { get; private set; }

    private string path;
    public string Path
    {
      get => path;
      private set => SetProperty(ref path, value, () => Path);
    }

    /// <summary>
    /// Computed on each read, so the view only sees a change when NotifyPropertyChanged is raised
    /// for it, as the initialize and uninitialize methods do.
    /// </summary>
    public bool IsDisconnected => !WorkflowModule.IsConnected;

    private bool viewEnabled;
    public bool ViewEnabled
    {
      get => viewEnabled;
      set => SetProperty(ref viewEnabled, value, () => ViewEnabled);
    }

    private ReadOnlyObservableCollection<WorkerPaneItem> queryRows;
    public ReadOnlyObservableCollection<WorkerPaneItem> QueryRows
    {
      get => queryRows;
      set
      {
        SetProperty(ref queryRows, value, () => QueryRows);
        // NumJobs is derived from QueryRows and has no setter of its own, so its change is
        // announced here.
        NotifyPropertyChanged(() => NumJobs);
        // The selection is kept only while its job is still among the rows.
        if (SelectedItem != null && FindWorkerPaneItem(SelectedItem.JobID) == null)
          SelectedItem = null;
      }
    }

    /// <summary>
    /// Reads 0 when QueryRows is null, for example after UninitializeEvents.
    /// </summary>
    public int NumJobs => QueryRows?.Count ?? 0;

    private WorkerPaneItem selectedItem;
    public WorkerPaneItem SelectedItem
    {
      get => selectedItem;
      set
      {
        // SetProperty returns true only on a real change, so choosing the same row again does not
        // reload it; the load is not awaited here.
        if (SetProperty(ref selectedItem, value, () => SelectedItem))
          _ = LoadCurrentJobAsync(value);
      }
    }

    private Job curJob;
    public Job CurJob
    {
      get => curJob;
      private set => SetProperty(ref curJob, value, () => CurJob);
    }

    private CurrentStep selectedStep;
    public CurrentStep SelectedStep
    {
      get => selectedStep;
      set
      {
        // Each new step selection recomputes the buttons through the search strategy, without
        // awaiting.
        if (SetProperty(ref selectedStep, value, () => SelectedStep))
          _ = UpdateButtonsAsync();
      }
    }

    /// <summary>
    /// Step metadata for CurJob, loaded together with it, and null when no row is selected.
    /// </summary>
    internal IReadOnlyDictionary<string, WorkflowStepDetails> StepInfo { get; private set; }

    private bool isExecuting;
    public bool IsExecuting
    {
      get => isExecuting;
      set => SetProperty(ref isExecuting, value, () => IsExecuting);
    }

    private bool canPause;
    public bool CanPause
    {
      get => canPause;
      set => SetProperty(ref canPause, value, () => CanPause);
    }

    private bool proceedToNext;
    public bool ProceedToNext
    {
      get => proceedToNext;
      set => SetProperty(ref proceedToNext, value, () => ProceedToNext);
    }

    private bool canExecute;
    public bool CanExecute
    {
      get => canExecute;
      set => SetProperty(ref canExecute, value, () => CanExecute);
    }

    private bool canComplete;
    public bool CanComplete
    {
      get => canComplete;
      set => SetProperty(ref canComplete, value, () => CanComplete);
    }

    private bool canOpenStepHelp;
    public bool CanOpenStepHelp
    {
      get => canOpenStepHelp;
      set => SetProperty(ref canOpenStepHelp, value, () => CanOpenStepHelp);
    }

    private bool showSuspend;
    public bool ShowSuspend
    {
      get => showSuspend;
      set => SetProperty(ref showSuspend, value, () => ShowSuspend);
    }

    private string executeToolTip;
    public string ExecuteToolTip
    {
      get => executeToolTip;
      set => SetProperty(ref executeToolTip, value, () => ExecuteToolTip);
    }

    private string completeToolTip;
    public string CompleteToolTip
    {
      get => completeToolTip;
      set => SetProperty(ref completeToolTip, value, () => CompleteToolTip);
    }

    private string notificationLabel;
    public string NotificationLabel
    {
      get => notificationLabel;
      set => SetProperty(ref notificationLabel, value, () => NotificationLabel);
    }

    private bool hasWarning;
    public bool HasWarning
    {
      get => hasWarning;
      set => SetProperty(ref hasWarning, value, () => HasWarning);
    }

    protected override Task InitializeAsync()
    {
      InitializeInternal();
      return Task.CompletedTask;
    }

    protected override Task UninitializeAsync()
    {
      UninitializeEvents();
      return Task.CompletedTask;
    }

    /// <summary>
    /// Takes the project's workflow connection and the way its jobs are found; the jobs are read once
    /// the connection is made (InitializeEvents).
    /// </summary>
    internal void InitializeInternal()
    {
      // Path is null when the project has no connection item; ConnectInternal then returns without
      // connecting.
      Path = WorkflowModule.GetConnectionItem()?.Path;
      if (WorkflowModule.IsServerPath(Path))
        SearchViewModel = new WorkerDockPaneSearchViewModel(this);
      else
        SearchViewModel = new WorkerDockPaneQueryViewModel(this);
      NotifyPropertyChanged(() => IsDisconnected);
      // The view is enabled only when connected and the strategy does not report a signed-out
      // state.
      ViewEnabled = !IsDisconnected && !SearchViewModel.IsSignedOut;
      if (WorkflowModule.IsConnected)
        _ = InitializeEvents();
    }

    /// <summary>
    /// Connects to the project's workflow connection; the module calls InitializeEvents once connected.
    /// </summary>
    internal async Task ConnectInternal()
    {
      if (SearchViewModel == null || Path == null)
        InitializeInternal();
      if (Path == null)
        return;
      await WorkflowModule.ConnectAsync(Path);
    }

    /// <summary>
    /// Follows the connection's jobs (reloads, workflow changes and step runs) and fills the list.
    /// </summary>
    internal async Task InitializeEvents()
    {
      if (SearchViewModel == null || Path == null)
        InitializeInternal();
      // Detaching first means a repeated call does not leave a second pair of handlers attached.
      // It also clears the rows and disables the view, which the next lines enable again.
      UninitializeEvents();
      jobsManager = WorkflowModule.GetManager<JobsManager>(Path);
      NotifyPropertyChanged(() => IsDisconnected);
      ViewEnabled = !IsDisconnected && !SearchViewModel.IsSignedOut;
      // Without a manager the rows stay cleared and no handlers are attached.
      if (jobsManager == null)
        return;
      jobUpdated = async (sender, args) =>
      {
        // Updates to jobs other than the current one are ignored by this handler.
        if (CurJob != null && CurJob.ID == args.JobID)
        {
          CurJob = args.Job;
          // CurJob is replaced in every case, but the step and the buttons are refreshed only for
          // a job assigned to the current user.
          if (!SearchViewModel.AssignedToCurrentUser(args.Job))
            return;
          SelectedStep = args.Job.CurrentStepInfo?.FirstOrDefault();
          await UpdateButtonsAsync();
        }
      };
      jobExecutionStatusChanged = async (sender, args) =>
      {
        // For WaitingForResponse both executing and paused are true; for NotExecuting both are
        // false.
        bool executing = args.ExecutionStatus != ExecutionStatus.NotExecuting;
        bool paused = args.ExecutionStatus == ExecutionStatus.WaitingForResponse;
        // When the job is not among the rows its item is null, and only the pane-level state below
        // can still change.
        WorkerPaneItem item = FindWorkerPaneItem(args.JobID);
        if (item != null)
        {
          item.IsExecuting = executing;
          item.CanPause = paused;
          item.CanProceedToNext = args.ProceedToNext;
          // A step can be suspended only while it waits for a response and may not go on by itself.
          item.IsSuspendable = executing && paused && !args.ProceedToNext;
        }
        // A job that has stopped executing is dropped from the strategy's executing set.
        if (!executing)
          SearchViewModel.RemoveExecutingPaneJob(args.JobID);
        if (CurJob != null && CurJob.ID == args.JobID)
        {
          IsExecuting = executing;
          CanPause = paused;
          ProceedToNext = args.ProceedToNext;
          await UpdateButtonsAsync();
        }
      };
      jobsManager.JobUpdated += jobUpdated;
      jobsManager.JobExecutionStatusChanged += jobExecutionStatusChanged;
      await SearchViewModel.InitializeEvents();
    }

    /// <summary>
    /// Called on pane uninitialize and at the start of every InitializeEvents.
    /// </summary>
    internal void UninitializeEvents()
    {
      if (jobsManager != null)
      {
        jobsManager.JobUpdated -= jobUpdated;
        jobsManager.JobExecutionStatusChanged -= jobExecutionStatusChanged;
        jobsManager = null;
      }
      CurJob = null;
      // Going through the setter also clears SelectedItem, which starts LoadCurrentJobAsync(null)
      // and so resets the step and execution state.
      QueryRows = null;
      NotifyPropertyChanged(() => IsDisconnected);
      ViewEnabled = false;
    }

    /// <summary>
    /// Returns a completed task before a strategy exists, so callers can always await it.
    /// </summary>
    internal Task UpdateButtonsAsync() => SearchViewModel?.UpdateButtonsAsync() ?? Task.CompletedTask;

    internal void SelectMyJobsTab(string jobID) => SearchViewModel?.SelectMyJobsTab(jobID);

    internal void AddExecutingPaneJob(string jobID) => SearchViewModel?.AddExecutingPaneJob(jobID);

    /// <summary>
    /// Linear search by JobID; the first match wins, and the result is null when QueryRows is null.
    /// </summary>
    internal WorkerPaneItem FindWorkerPaneItem(string jobID) => QueryRows?.FirstOrDefault(item => item.JobID == jobID);

    internal void SelectJob(string jobID)
    {
      WorkerPaneItem item = FindWorkerPaneItem(jobID);
      // An id that is not among the rows leaves the selection unchanged.
      if (item != null)
        SelectedItem = item;
    }

    /// <summary>
    /// One row a job: the first column is the job's id, the others are the row's values in the order
    /// the pane's columns read them (name, due date, priority, unavailable by, sorting).
    /// </summary>
    internal ObservableCollection<WorkerPaneItem> ParseQueryResults(QueryResult queryResult)
    {
      ObservableCollection<WorkerPaneItem> items = new ObservableCollection<WorkerPaneItem>();
      // A null result gives an empty collection rather than null.
      if (queryResult == null)
        return items;
      foreach (JobQueryRow row in queryResult.Rows)
      {
        // Skip(1) drops the id column, which the row also carries as JobID; values [id, name, due]
        // become [name, due].
        var values = new ReadOnlyObservableCollection<object>(new ObservableCollection<object>(row.Values.Skip(1)));
        items.Add(new WorkerPaneItem(row.JobID, values));
      }
      return items;
    }

    private async Task LoadCurrentJobAsync(WorkerPaneItem item)
    {
      // Any warning from an earlier load is cleared before each new one.
      HasWarning = false;
      NotificationLabel = null;
      // With no row or no manager, all job and step state is reset and the buttons are refreshed
      // to match.
      if (item == null || jobsManager == null)
      {
        CurJob = null;
        StepInfo = null;
        IsExecuting = CanPause = ProceedToNext = false;
        SelectedStep = null;
        await UpdateButtonsAsync();
        return;
      }
      try
      {
        // Both fetches finish before CurJob is assigned, so a failure in either goes to the catch
        // and leaves CurJob null.
        Job job = await jobsManager.GetJobAsync(item.JobID);
        StepInfo = await jobsManager.GetWorkflowStepMetadataAsync(item.JobID);
        CurJob = job;
        // The execution flags come from the row, which the execution-status handler keeps current,
        // not from the fetched job.
        IsExecuting = item.IsExecuting;
        CanPause = item.CanPause;
        ProceedToNext = item.CanProceedToNext;
        // Null when the job has no current step information.
        SelectedStep = job?.CurrentStepInfo?.FirstOrDefault();
      }
      catch (Exception ex)
      {
        CurJob = null;
        // The exception message is shown in the pane as a warning instead of propagating to the
        // fire-and-forget caller.
        NotificationLabel = ex.Message;
        HasWarning = true;
      }
      // Runs after both success and failure, so the buttons always reflect the final CurJob and
      // SelectedStep.
      await UpdateButtonsAsync();
    }
  }
}

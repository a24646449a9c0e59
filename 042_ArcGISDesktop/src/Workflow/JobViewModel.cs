/*
 * Drives a job pane in the Workflow add-in. The constructor reads the job identifiers and
 * connection paths from a saved CIM view and builds six tab panels. InitializeAsync then connects
 * to the workflow connection, loads the job, initializes each tab, copies job fields into bindable
 * properties and subscribes to the jobs manager's update events. The Job, the two job identifiers
 * and the dirty-tab counter are shared by every handler, and the Closed flag is checked after each
 * await because the pane can be closed while a load is pending. Closing the pane or the project
 * prompts to save when any tab reports unsaved edits.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Workflow;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Internal.Workflow.Utilities;
using ArcGIS.Desktop.Workflow.Utilities;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Exceptions;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ArcGIS.Desktop.Workflow.JobPane.JobPanels;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Core.CIM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using ArcGIS.Desktop.Workflow.Models.Exceptions;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Models.ConfigurationManager;

namespace ArcGIS.Desktop.Workflow
{
  /// <summary>
  /// Pane view-model for one job. It keeps its ViewState round-trippable with the constructor, so a
  /// restored pane reopens the same job on the same connection.
  /// </summary>
  internal class JobViewModel : ViewStatePane, IJobViewModel, IWorkflowPaneViewModel
  {
    #region Constructors

    // if we need to supply a pane view-model from an ICIMView use this constructor.
    public JobViewModel(CIMView view)
      : base(view)
    {
      // Any view that is not a CIMGenericView throws ArgumentException before anything else is
      // read.
      if (!(view is CIMGenericView))
        throw new ArgumentException("Only CIMGenericView is supported by the JobViewModel");

      // A generic view of any other ViewType returns here, leaving JobID, Path, Tabs and the
      // sign-on subscription unset.
      if (view.ViewType != "esri_workflow_jobView")
        return;

      string jobid = null;

      // Fills jobid and the jobID2 field by reference, plus the connection path and portal path
      // that InitializeAsync needs for connecting and for every manager lookup.
      CIMViewFactory.ParseJobCIMView(view, ref jobid, ref jobID2, out string path, out string portalPath);
      JobID = jobid;
      Path = path;
      PortalPath = portalPath;

      // The insertion order fixes the tab indices, so Tabs[0] is the workflow panel that is
      // selected first.
      Tabs.Add(new JobPanelTabItem(new WorkflowViewModel()));
      Tabs.Add(new JobPanelTabItem(new DescriptiveInfoViewModel()));
      Tabs.Add(new JobPanelTabItem(new HistoryViewModel()));
      Tabs.Add(new JobPanelTabItem(new ExtPropertiesViewModel()));
      Tabs.Add(new JobPanelTabItem(new LinkedPropertiesViewModel()));
			Tabs.Add(new JobPanelTabItem(new HoldsViewModel()));
			// Assigning through the property runs the SelectedTab setter, so the workflow tab
			// state is activated here, before any job has been loaded.
			SelectedTab = Tabs[0];

      // Removed again in OnClosed.
      AGOLSignOnEvent.Subscribe(OnSignOn);

      // Eleven items from 0 to 100 in steps of ten: x = 0 gives 0, x = 5 gives 50, x = 10 gives
      // 100.
      StepPercentItems = Enumerable.Range(0, 11)
        .Select(x => new StepPercentComboBoxItem(x * 10))
        .ToArray();
    }
    #endregion
    #region Virtual functions
    /// <summary>
    /// Connects, resolves the job, initializes the tabs, reads the job, wires the manager events
    /// and commands, then announces the view. Every await is followed by a Closed check so that a
    /// pane closed mid-load stops without touching the UI further.
    /// </summary>
    protected override async Task InitializeAsync()
    {
      // Subscribed before the first await so that an activation during loading still reaches
      // OnPaneChanged, which then defers its notice through activatedOnce.
      ActivePaneChangedEvent.Subscribe(OnPaneChanged);

      await base.InitializeAsync();
      if (Closed)
        return;
      bool bConn = false;
      // first connect, then read the job
      try
      {
        // Connects only when Path has no live connection. bConn is true only if this call made the
        // connection, so the offline warning appears once, for a new connection.
        if (!WorkflowModule.GetIsConnected(Path))
          bConn = await WorkflowModule.ConnectAsync(Path, PortalPath);
        if (Closed)
          return;
        if (bConn && WorkflowModule.IsOffline)
          DialogHelper.ShowDialog(Resources.Warning, Resources.OfflineWarning, MessageType.Warning);
      }
      catch (ConnectionException cEx)
      {
        // A failed connection closes the pane. A DuplicateConnectionException closes it without an
        // error dialog.
        FrameworkApplication.Panes.ClosePane(InstanceID);
        if (!(cEx is DuplicateConnectionException))
          DialogHelper.ShowDialog(Resources.Error, cEx.Message, MessageType.Error);
        return;
      }

      // resolve the job.
      Job = await GetJobInternalAsync(JobID, jobID2);
      if (Closed)
        return;
      if (Job == null)
      {
        // The notification shows JobID, falling back to jobID2 when JobID is null.
        string jobMissingID = JobID ?? jobID2;
        Logger.Log(() => "Closing invalid job with ID=" + jobMissingID);
        FrameworkApplication.Panes.ClosePane(this.InstanceID);
        NotificationManager.AddNotification(new NotificationItem(Guid.NewGuid().ToString(), false,
          String.Format(Resources.JobNoLongerExists, jobMissingID), NotificationType.Normal));
        return;
      }

      // Reads the current portal's sign-in state once so that ViewEnabled is right before the
      // first sign-on event arrives.
      SignOn module = ((IInternalCoreModule)FrameworkApplication.FindModule("esri_core_module")).GetSignOn();
      SignOn signOn = module;
      string activePortalAsync = await SignOn.GetActivePortalAsync();
      await UpdateLoginState(signOn, activePortalAsync);
      // Tabs are initialized one at a time in tab order. Each one gets a handler that keeps
      // dirtyCount as a count of dirty notifications.
      foreach (IJobPanelViewModel vm in TabVMs)
      {
        await vm.InitializeAsync(this);
        if (Closed)
          return;
        vm.PropertyChanged += (s, e) =>
        {
          // Each IsDirty notification from a tab adds one when the tab is dirty and subtracts one
          // when it is clean, never going below zero. For example, two tabs turning dirty give 2,
          // and one turning clean gives 1, so the pane is still dirty. The caption and IsDirty
          // notification change only when the count crosses between 0 and non-zero.
          if (e.PropertyName == nameof(IsDirty))
          {
            bool wasDirty = IsDirty;
            if (vm.IsDirty)
              dirtyCount++;
            else
              if (dirtyCount > 0)
              dirtyCount--;
            if (wasDirty != IsDirty)
            {
              // An asterisk marks unsaved edits in the pane caption. ReadJobAsync resets the
              // caption without it.
              Caption = Job.Name + (IsDirty ? "*" : "");
              NotifyPropertyChanged(() => IsDirty);
            }
          }
        };
      }

      // Controls whether the days-active value is shown. It is read once per initialization.
      var pendingDays = await WorkflowModule.GetManager<ConfigurationManager>(Path).GetConfigurationPropertyAsync("SHOW_PENDING_DAYS", true);
      ShowDaysActive = pendingDays;
      if (Closed)
        return;
      // Requires Job to be non-null, which the check above guarantees.
      await ReadJobAsync();
      if (Closed)
        return;

      JobsManager jobsManager = WorkflowModule.GetManager<JobsManager>(Path);

      // Reloads only when the update is for this pane's JobID. When the pane is idle, it swaps in
      // the reloading text and sets IsLoading. The finally block restores both even if
      // ReadJobAsync throws. For example, idle and "Executing": IsLoading goes true and the text
      // changes to reloading, then afterwards IsLoading is false and the text is "Executing"
      // again.
      jobUpdated = async (sender, args) =>
      {
        bool wasLoading = IsLoading;
        string executingString = null;
        try
        {
          // Returning inside the try still runs the finally block, but nothing is restored because
          // IsLoading equals wasLoading and executingString is null.
          if (JobID != args.JobID)
            return;

          if (!IsExecuting && !IsLoading)
          {
            executingString = ExecutingText;
            ExecutingText = Resources.ReloadingJob;
          }
          IsLoading = true;
          Job = args.Job;
          await ReadJobAsync(args.ForceRefresh);
        }
        finally
        {
          if (IsLoading != wasLoading)
            IsLoading = wasLoading;
          if (executingString != null)
            ExecutingText = executingString;
        }
      };
      // IsExecuting is true for every status except NotExecuting, and CanPause only while waiting
      // for a response. Only the selected tab is told, and its call is not awaited.
      jobExecutionStatusChanged = (sender, args) =>
      {
        if (args.JobID == JobID)
        {
          IsExecuting = args.ExecutionStatus != ExecutionStatus.NotExecuting;
          CanPause = args.ExecutionStatus == ExecutionStatus.WaitingForResponse;
          ProceedToNext = args.ProceedToNext;
          if (SelectedTab != null)
            SelectedTab.ViewModel.JobExecutionStatusUpdatedAsync();
        }
      };
      // The lambdas are kept in fields so that UninitializeAsync can detach the same delegate
      // instances.
      jobsManager.JobUpdated += jobUpdated;
      jobsManager.JobExecutionStatusChanged += jobExecutionStatusChanged;
      jobsManager.WorkflowUpdated += OnWorkflowUpdated;

      // Opens notes for the job held in the backing field, on this pane's connection.
      ShowJobNotesCommand = new RelayCommand(() =>
      {
        if (Job != null)
          NotesViewModel.Show(job, this.Path);
      });

      // Sends the chosen percentage for every current step of the job, and does nothing when the
      // job has no current steps. A failure restores the displayed value, logs the step IDs and
      // shows a notification instead of a dialog.
      UpdateStepPercentCommand = new RelayCommand(async () =>
      {
        if (Job != null)
        {
          string[] stepIds = new string[] { };
          var currentSteps = Job.CurrentStepInfo;
          try
          {
            if (currentSteps != null && currentSteps.Count > 0)
            {
              stepIds = currentSteps.Select(s => s.StepID).ToArray();
              await jobsManager.UpdateStepPercentCompleteAsync(
              Job.ID,
              stepIds,
              this.StepPercentSelectedItem.StepPercent);
            }
          }
          catch (Exception ex)
          {
            // The catch can only be reached from inside the non-empty branch, so currentSteps[0]
            // exists here. The display falls back to that step's stored percentage.
            StepPercentComplete = PercentageUtilities.GetLocalizedPercentage(currentSteps[0].PercentComplete);
            Logger.Log(() => String.Format("Unable to update percentage complete on a job {0}, stepIds ({1}) : {2}",
              this.jobID2, string.Join(",", stepIds), ex.Message));
            WorkflowModule.Current.ShowNotification(Resources.StepPercentage, Resources.ErrorUpdatingStepPercentComplete, "GenericErrorStop32");
          }
        }
      });

      // Registers the view with the module only after commands and handlers exist.
      WorkflowModule.Current.JobViewCreated(JobID, this);

      // activatedOnce is set when OnPaneChanged saw the pane activated before Initialized was
      // true. The deferred activation notice is sent here, and newPane is cleared so that it is
      // sent only once.
      if (activatedOnce)
      {
        try
        {
          WorkflowModule.Current.JobViewActivated(JobID, this);
        }
        catch (Exception ex)
        {
          Logger.Log(() => "Failed to notify of job view created: " + ex.ToString());
        }
        finally { newPane = false; }
      }
      // Lets an executing job block project closing and lets a dirty job prompt for a save.
      ProjectClosingEvent.Subscribe(OnProjectClosingAsync);

      ActivePaneInitializedEvent.Publish(new ActivePaneInitializedEventArgs());
    }

    /// <summary>
    /// Disposes each tab view-model that implements IDisposable, runs the base teardown, then
    /// detaches every handler attached during initialization. Path must still name a connection so
    /// that the same JobsManager is found.
    /// </summary>
    protected override async Task UninitializeAsync()
    {
      foreach (JobPanelTabItem tab in Tabs)
      {
        if (tab.ViewModel != null && tab.ViewModel is IDisposable)
          ((IDisposable)tab.ViewModel).Dispose();
      }
      await base.UninitializeAsync();
      JobsManager jobsManager = WorkflowModule.GetManager<JobsManager>(Path);
      jobsManager.JobExecutionStatusChanged -= jobExecutionStatusChanged;
      jobsManager.JobUpdated -= jobUpdated;
      jobsManager.WorkflowUpdated -= OnWorkflowUpdated;
      ProjectClosingEvent.Unsubscribe(OnProjectClosingAsync);
      ActivePaneChangedEvent.Unsubscribe(OnPaneChanged);
    }

    /// <summary>
    /// Runs only the base teardown, so tab disposal and handler detaching from UninitializeAsync do
    /// not happen on this path.
    /// </summary>
    internal Task UninitializeInternalAsync()
    {
      return base.UninitializeAsync();
    }

    /// <summary>
    /// An executing job cancels the close. A dirty, editable job asks Yes/No/Cancel. Yes starts the
    /// save without awaiting it and lets the pane close, No closes without saving, and Cancel keeps
    /// the pane open.
    /// </summary>
    protected override void OnClosing(CancelRoutedEventArgs e)
    {
      if (IsExecuting)
      {
        DialogHelper.ShowDialog(Resources.Executing, Resources.JobExecutingNoCloseView, MessageType.Question);
        e.Cancel = true;
      }
      else if (Job != null && IsDirty && CanUpdateJobProperties)
      {
        var result = GetUserSaveResponse(true);
        if (result == MessageBoxResult.Yes)
          SaveJobPropertiesAsync();
        else if (result == MessageBoxResult.Cancel)
          e.Cancel = true;
      }
    }

    protected override void OnClosed()
    {
      base.OnClosed();
      // Read after every await in InitializeAsync to abandon work for a closed pane.
      Closed = true;
      AGOLSignOnEvent.Unsubscribe(OnSignOn);
    }
    #endregion

    #region Event handlers
    // handle internal event to to update login credentials

    private async void OnSignOn(AGOLSignOnEventArgs e)
    {
      // The event can arrive for any portal, and UpdateLoginState filters out the ones that do not
      // match.
      await UpdateLoginState(e.SignOn, e.PortalURL);
    }

    /// <summary>
    /// Reacts only to the job shown here. It drops the cached workflow, copies the new current
    /// steps, refreshes the header labels, then lets each tab refresh in order. Errors are only
    /// logged.
    /// </summary>
    private async void OnWorkflowUpdated(object sender, Job newJob)
    {
      if (JobID == newJob.ID)
      {
        try
        {
          Job.InvalidateWorkflow();
          Job.CurrentStepInfo = newJob.CurrentStepInfo;
          IReadOnlyList<string> steps = Job.GetCurrentStepNames();
          PercentComplete = newJob.PercentageComplete;
          CurrentStepLabel = String.Join(",", steps);
          // Shows the first current step's percentage, or null when there is no current step.
          StepPercentComplete = newJob.CurrentStepInfo != null && newJob.CurrentStepInfo.Count > 0 ?
              PercentageUtilities.GetLocalizedPercentage(newJob.CurrentStepInfo[0].PercentComplete) :
              null;
          foreach (IJobPanelViewModel vm in TabVMs)
            await vm.WorkflowUpdatedAsync();
        }
        catch (Exception ex)
        {
          Logger.Log(() => String.Format("Unable to refresh job {0} : {1}", this.jobID2, ex.Message));
        }
      }
    }

    private async Task UpdateLoginState(SignOn signOn, string URL)
    {
      if (URL == null || PortalPath == null)
        return;
      var JobURI = new Uri(URL.Replace("https://", "http://"));
      var PathURI = new Uri(PortalPath.Replace("https://", "http://"));
      if (!JobURI.Equals(PathURI))
        return; // only care if login state is for the current portal.
      if (!await signOn.GetIsSignedInAsync(URL, true) && WorkflowModule.IsServerConnection)
        ViewEnabled = false; // user needs to log in and controls are disabled.
      else
        ViewEnabled = true;
    }

    /// <summary>
    /// Stores both identifiers on the pane first. The lookup uses id2 when it has non-blank text,
    /// otherwise id, and returns null when both are absent.
    /// </summary>
    private async Task<Job> GetJobInternalAsync(string id, string id2)
    {
      JobID = id;
      jobID2 = id2;

      JobsManager jobsManager = WorkflowModule.GetManager<JobsManager>(Path);
      Job job = null;
      if (!string.IsNullOrWhiteSpace(id2))
        job = await jobsManager.GetJobAsync(id2);
      else if (id != null)
        job = await jobsManager.GetJobAsync(id);
      return job;
    }

    /// <summary>
    /// Copies the current Job into every bindable header property and the privilege flags, then
    /// refreshes the selected tab. Job must be non-null.
    /// </summary>
    private async Task ReadJobAsync(bool forcedRefresh = false)
    {
      JobID = Job.ID;
      jobID2 = Job.ID2;
      IsJobClosed = Job.IsJobClosed();

      var user = WorkflowModule.GetUser(Path);
      CanAssignJob = Job.CanUserAssignJob(user);
      CanUpdateJobProperties = Job.CanUpdateJobProperties(user);
      CanTakeJobOffline = Job.CanTakeJobOffline(user);
      CanBringJobOnline = Job.CanBringJobOnline(user);
      // Step percentages are editable only for an open job that is not unavailable.
      CanUpdateStepPercentage = !Job.IsJobClosed() && !Job.IsUnavailable;

      SmallImage = Job.IsUnavailable ? Application.Current.Resources["JobOffline16"] : Application.Current.Resources["Job16"];

      Caption = Job.Name;
      // A reload discards the dirty count, so the pane is clean after every read.
      dirtyCount = 0;

      JobTypeName = Job.JobTypeName;
      var createdBy = await WorkflowModule.GetWorkflowConfiguration(Path).GetUserFullNameAsync(Job.CreatedBy);
      CreatedBy = createdBy ?? Resources.UnknownUser;
      // The stored creation time is treated as UTC and shown in local time.
      CreatedDate = DateTime.SpecifyKind(Job.CreatedDate, DateTimeKind.Utc).ToLocalTime();
      JobStatus = Job.Status;
      PercentComplete = Job.PercentageComplete;
      LOIDefined = Job.IsAOIDefined;
      DaysActiveLabel = Job.DaysActive.ToString();
      HasJobNotes = !String.IsNullOrWhiteSpace(Job.Notes);
      StepPercentComplete = !Job.IsJobClosed() && Job.CurrentStepInfo != null && Job.CurrentStepInfo.Count > 0 ?
                PercentageUtilities.GetLocalizedPercentage(Job.CurrentStepInfo.First().PercentComplete) :
                null;

      IReadOnlyList<string> steps = Job.GetCurrentStepNames();
      CurrentStepLabel = String.Join(",", steps);

      string assignedTo = Job.AssignedTo;

      // True when the job is not assigned to a user, or is assigned to another user name, compared
      // case-insensitively. For example, an assignee "userA" and a login "USERA" give false, so
      // the assign-to-self state is deactivated. With a user assignment, AssignedTo must be
      // non-null.
      bool bIsDifferentAssign = Job.AssignedType != JobAssignmentType.AssignedToUser || (user != null &&
        !assignedTo.Equals(user.UserName, StringComparison.CurrentCultureIgnoreCase));
      if (bIsDifferentAssign && CanAssignJob)
        State.Activate("esri_workflow_assignJobToSelfState");
      else
        State.Deactivate("esri_workflow_assignJobToSelfState");

      // User assignments show the full name, or the unknown-user text. Unassigned jobs show the
      // unassigned text, and any other assignment type shows AssignedTo as stored.
      if (Job.AssignedType == JobAssignmentType.AssignedToUser)
      {
        assignedTo = await WorkflowModule.GetWorkflowConfiguration(Path).GetUserFullNameAsync(assignedTo);
        if (assignedTo == null)
          assignedTo = Resources.UnknownUser;
      }
      else if (Job.AssignedType == JobAssignmentType.Unassigned)
      {
        assignedTo = Resources.AssignUnassigned;
      }
      AssignedTo = assignedTo;
      // The job is shown offline when it is unavailable and either held by someone else or the
      // connection is live.
      IsOffline = Job.IsUnavailable && (bIsDifferentAssign || WorkflowModule.GetIsConnected(Path));

      // A forced refresh marks every tab. Each flag stays set until that tab is next loaded
      // through UpdateTabVM.
      Tabs.ForEach((tab) =>
      {
        tab.NeedsRefresh |= forcedRefresh;
      });
      // Only the selected tab is reloaded now. Other tabs load when they are selected.
      if (this.selectedTab != null && this.selectedTab.ViewModel != null)
        await this.UpdateTabVM();  
    }

    /// <summary>
    /// Passes the tab's refresh flag to its view-model and clears the flag afterwards. selectedTab
    /// must be non-null.
    /// </summary>
    private async Task UpdateTabVM()
    {
      await this.selectedTab.ViewModel.SetJobAsync(Job, this.selectedTab.NeedsRefresh);
      this.selectedTab.NeedsRefresh = false;
    }

    internal async Task AssignCurrentJobToUserAsync()
    {
      UserDetails user = WorkflowModule.GetUser(Path);
      // Does nothing when the job is already assigned to the signed-in user name, compared
      // case-insensitively.
      if (Job == null || string.Equals(Job.AssignedTo, user.UserName, StringComparison.CurrentCultureIgnoreCase))
        return;
      if (Job.CanUserAssignJob(user))
      {
        if (IsDirty)
        {
          // A Yes answer starts the save without awaiting it, so the assignment call below is not
          // ordered after the save finishes.
          var result = GetUserSaveResponse(true);
          if (result == MessageBoxResult.Yes)
            SaveJobPropertiesAsync();
        }
        // assign job to user.
        await WorkflowModule.GetManager<JobsManager>(Path).AssignJobsAsync(new string[] { Job.ID }, (int)JobAssignmentType.AssignedToUser, user.UserName);
      }
      else
      {
        DialogHelper.ShowDialog(Resources.Error, Resources.AssignCantAssignJobToUser, MessageType.Error);
      }
    }

    /// <summary>
    /// Fire-and-forget wrapper for callers that cannot await. Failures are caught and reported
    /// inside SaveJobPropertiesTaskAsync.
    /// </summary>
    internal async void SaveJobPropertiesAsync()
    {
      await SaveJobPropertiesTaskAsync();
    }

    /// <summary>
    /// Saves each tab that supports saving, in tab order. The first failure stops the remaining
    /// tabs and produces a single error dialog.
    /// </summary>
    private async Task SaveJobPropertiesTaskAsync()
    {
      try
      {
        foreach (JobPanelTabItem tab in Tabs)
        {
          if (tab.ViewModel is ISaveJobPaneViewModel)
            await ((ISaveJobPaneViewModel)tab.ViewModel).SaveAsync();
        }
      }
      catch (Exception ex)
      {
        Logger.Log(() => "Failed to save job: " + ex.Message);
        DialogHelper.ShowDialog(Resources.Error, Resources.FailedToSaveJob, MessageType.Error);
      }
    }

    /// <summary>
    /// canCancel adds a Cancel button. Callers treat Yes as save, No as discard and Cancel as
    /// abort.
    /// </summary>
    private MessageBoxResult GetUserSaveResponse(bool canCancel)
    {
      return MessageBox.Show(String.Format(Resources.SaveJobPrompt, Job.Name), Resources.SaveJob,
        canCancel ? MessageBoxButton.YesNoCancel : MessageBoxButton.YesNo);
    }

    /// <summary>
    /// Returns true only when the user picked Cancel. Yes starts an unawaited save and returns
    /// false.
    /// </summary>
    internal bool PromptAndSave()
    {
      var result = GetUserSaveResponse(true);
      if (result == MessageBoxResult.Yes)
        SaveJobPropertiesAsync();
      return result == MessageBoxResult.Cancel;
    }
    /// <summary>
    /// Unlike the closing paths, this one awaits the save so that the reload sees the saved data.
    /// Cancel aborts the refresh. The reload itself is handed to the jobs manager's OnJobUpdated
    /// with the job's ID2.
    /// </summary>
    internal async void RefreshJob(bool promptUserToSave = true, bool bForceRefresh = false)
    {
      if (Job == null)
        return;
      if (IsDirty && promptUserToSave && CanUpdateJobProperties)
      {
        var result = GetUserSaveResponse(true);
        if (result == MessageBoxResult.Yes)
          await SaveJobPropertiesTaskAsync();
        else if (result == MessageBoxResult.Cancel)
          return;
      }

      JobsManager jobsManager = WorkflowModule.GetManager<JobsManager>(Path);
      jobsManager.OnJobUpdated(this, Job.ID2, true, bForceRefresh);
    }

    /// <summary>
    /// Skips jobs that are already unavailable. An empty or null result, as well as an exception,
    /// ends in an error dialog.
    /// </summary>
    internal async Task TakeJobOfflineAsync()
    {
      try
      {
        if (Job == null || Job.IsUnavailable)
          return;
        string[] jobIDs = await WorkflowModule.GetManager<JobsManager>(Path).TakeJobsOfflineAsync(
            new string[] { Job.ID }, WorkflowModule.OfflinePath);
        if (jobIDs == null || jobIDs.Length == 0)
          DialogHelper.ShowDialog(Resources.Error, Resources.ErrorTakingJobOffline, MessageType.Error);
      }
      catch (Exception ex)
      {
        string strError = String.Format(Resources.ErrorTakingJobsOfflineWithMessage, ex.Message);
        DialogHelper.ShowDialog(Resources.Error, strError, MessageType.Error);
      }
    }

    /// <summary>
    /// The reverse of TakeJobOfflineAsync. It runs only for unavailable jobs and identifies the job
    /// by ID2.
    /// </summary>
    internal async Task BringJobOnlineAsync()
    {
      try
      {
        if (Job == null || !Job.IsUnavailable)
          return;
        IList<string> jobIDs2 = await WorkflowModule.GetManager<JobsManager>(Path).BringJobsOnlineByJobID2Async(
            new string[] { Job.ID2 }, WorkflowModule.OfflinePath);
        if (jobIDs2 == null || jobIDs2.Count() < 1)
          DialogHelper.ShowDialog(Resources.Error, Resources.ErrorBringingJobOnline, MessageType.Error);
      }
      catch (Exception ex)
      {
        string strError = String.Format(Resources.ErrorBringingJobsOnlineWithMessage, ex.Message);
        DialogHelper.ShowDialog(Resources.Error, strError, MessageType.Error);
      }
    }

    #endregion

    #region Event Subscriptions
    /// <summary>
    /// An executing job cancels the project close. A dirty, editable job gets a Yes/No prompt with
    /// no Cancel. dirtyCount is then zeroed so that the pane no longer reports unsaved edits.
    /// </summary>
    private Task OnProjectClosingAsync(ProjectClosingEventArgs args)
    {
      if (IsExecuting)
      {
        DialogHelper.ShowDialog(Resources.Executing, Resources.JobExecutingNoCloseProject, MessageType.Question);
        args.Cancel = true;
      }
      else if (Job != null && IsDirty && CanUpdateJobProperties)
      {
        var result = GetUserSaveResponse(false);
        if (result == MessageBoxResult.Yes)
          SaveJobPropertiesAsync();
        dirtyCount = 0;
      }
      return Task.FromResult(0);
    }
    #endregion
    /// <summary>
    /// When this pane becomes active, it shows step help on the workflow tab, activates the
    /// selected tab and sends the first activation notice. When another pane becomes active, it
    /// hides step help.
    /// </summary>
    private async void OnPaneChanged(PaneEventArgs obj)
    {
      // Case : The current job pane is activated.
      if (obj.IncomingPane == this)
      {
        if (SelectedTab != null && SelectedTab.ViewModel != null)
        {
          IJobPanelViewModel current = SelectedTab.ViewModel;
          if (current is WorkflowViewModel)
            ((WorkflowViewModel)SelectedTab.ViewModel).ShowStepHelp();
          await current.ActivateAsync();

          // notify of view creation
          if (newPane)
          {
            // Before initialization has finished, the notice is deferred: activatedOnce tells
            // InitializeAsync to send it once setup is done.
            if (Initialized) // we're not initializing yet when job view is created externally
            {
              try
              {
                WorkflowModule.Current.JobViewActivated(JobID, this);
              }
              catch (Exception ex)
              {
                Logger.Log(() => "Failed to notify of job view created: " + ex.ToString());
              }
              finally { newPane = false; }
            }
            else
              activatedOnce = true; // let InitializedAsync() notify us
          }
        }
      }
      else
      {
        // Step help belongs only to the active workflow pane, so it is hidden when any other pane
        // takes focus.
        if (SelectedTab != null && SelectedTab.ViewModel is WorkflowViewModel)
          ((WorkflowViewModel)SelectedTab.ViewModel).HideStepHelp();
      }
    }
    #region Variables / members
    bool isLoading;
    bool activatedOnce;
    bool isExecuting;
    /// <summary>
    /// Starts true until the first execution-status event sets it.
    /// </summary>
    bool canPause = true;
    bool proceedToNext;
    string executingText = Resources.Executing;
    bool viewEnabled = true;

    /// <summary>
    /// Stays true until the first activation notice has been sent, from OnPaneChanged or
    /// InitializeAsync.
    /// </summary>
    bool newPane = true;
    /// <summary>
    /// Counts dirty notifications from tabs. It is zeroed by ReadJobAsync and
    /// OnProjectClosingAsync.
    /// </summary>
    uint dirtyCount;
    string jobID;
    /// <summary>
    /// The second job identifier. It is preferred for lookups and written into ViewState.
    /// </summary>
    string jobID2;
    Job job;
    bool isJobClosed;
    string jobTypeName;
    string createdBy;
    /// <summary>
    /// Holds the calendar's minimum supported date until ReadJobAsync sets the real creation date.
    /// </summary>
    DateTime createdDate = Thread.CurrentThread.CurrentCulture.Calendar.MinSupportedDateTime;
    string jobStatus;
    double percentComplete;
    bool loiDefined;
    string currentStepLabel;
    string daysActiveLabel;
    string assignedTo;
    bool hasJobNotes;
    string stepPercentComplete;

    /// <summary>
    /// Set only in OnClosed.
    /// </summary>
    public bool Closed { get; private set; }
    #endregion
    #region Properties
    public bool IsLoading
    {
      get => isLoading;
      set
      {
        SetProperty(ref isLoading, value, () => IsLoading);
      }
    }

    public bool IsExecuting
    {
      get
      {
        return isExecuting;
      }
      set
      {
        SetProperty(ref isExecuting, value, () => IsExecuting);
      }
    }

    public bool CanPause
    {
      get
      {
        return canPause;
      }
      set
      {
        SetProperty(ref canPause, value, () => CanPause);
      }
    }

    public bool ProceedToNext
    {
      get
      {
        return proceedToNext;
      }
      set
      {
        SetProperty(ref proceedToNext, value, () => ProceedToNext);
      }
    }

    public string ExecutingText
    {
      get
      {
        return executingText;
      }
      set
      {
        SetProperty(ref executingText, value, () => ExecutingText);
      }
    }

    /// <summary>
    /// Derived from dirtyCount and has no setter. Change notifications are raised by the tab
    /// handler in InitializeAsync.
    /// </summary>
    public bool IsDirty
    {
      get
      {
        // 0 - not dirty, non-0 - dirty
        return (dirtyCount > 0);
      }
    }

    public bool ViewEnabled
    {
      get
      {
        return viewEnabled;
      }
      set
      {
        SetProperty(ref viewEnabled, value, () => ViewEnabled);
      }
    }

    public string JobID
    {
      get { return jobID; }
      set { SetProperty(ref jobID, value, () => JobID); }
    }

    /// <summary>
    /// Keys the connection and every WorkflowModule manager lookup made by this pane.
    /// </summary>
    public string Path { get; set; }

    public string PortalPath { get; set; }

    public Job Job
    {
      get { return job; }
      set { SetProperty(ref job, value, () => Job ); }
    }

    public bool IsJobClosed
    {
      get { return isJobClosed; }
      set { SetProperty(ref isJobClosed, value, () => IsJobClosed); }
    }

    public string JobTypeName
    {
      get { return jobTypeName; }
      private set { SetProperty(ref jobTypeName, value, () => JobTypeName); }
    }

    public string CreatedBy
    {
      get { return createdBy; }
      private set { SetProperty(ref createdBy, value, () => CreatedBy); }
    }

    public DateTime CreatedDate
    {
      get { return createdDate; }
      set { SetProperty(ref createdDate, value, () => CreatedDate); }
    }

    public string JobStatus
    {
      get { return jobStatus; }
      private set { SetProperty(ref jobStatus, value, () => JobStatus); }
    }

    public double PercentComplete
    {
      get { return percentComplete; }
      set { SetProperty(ref percentComplete, value, () => PercentComplete); }
    }

    public bool LOIDefined
    {
      get { return loiDefined; }
      private set { SetProperty(ref loiDefined, value, () => LOIDefined); }
    }

    public string CurrentStepLabel
    {
      get { return currentStepLabel; }
      private set { SetProperty(ref currentStepLabel, value, () => CurrentStepLabel); }
    }

    public string DaysActiveLabel
    {
      get { return daysActiveLabel; }
      private set { SetProperty(ref daysActiveLabel, value, () => DaysActiveLabel); }
    }

    public string AssignedTo
    {
      get { return assignedTo; }
      private set { SetProperty(ref assignedTo, value, () => AssignedTo); }
    }

    public bool HasJobNotes
    {
      get { return hasJobNotes; }
      private set { SetProperty(ref hasJobNotes, value, () => HasJobNotes); }
    }

    public string StepPercentComplete
    {
      get { return stepPercentComplete; }
      private set { SetProperty(ref stepPercentComplete, value, () => StepPercentComplete); }
    }

    private StepPercentComboBoxItem stepPercentSelectedItem;

    public StepPercentComboBoxItem StepPercentSelectedItem
    {
      get => stepPercentSelectedItem;
      set => SetProperty(ref stepPercentSelectedItem, value, () => StepPercentSelectedItem);
    }

    private System.Collections.Generic.IEnumerable<StepPercentComboBoxItem> stepPercentItems;
    public System.Collections.Generic.IEnumerable<StepPercentComboBoxItem> StepPercentItems
    {
      get { return stepPercentItems; }
      set { SetProperty(ref stepPercentItems, value, () => StepPercentItems); }
    }

    //Privileges

    bool canAssignJob;
    public bool CanAssignJob
    {
      get => canAssignJob;
      set => SetProperty(ref canAssignJob, value, () => CanAssignJob);
    }

    bool canUpdateJobProperties;
    public bool CanUpdateJobProperties
    {
      get => canUpdateJobProperties;
      set => SetProperty(ref canUpdateJobProperties, value, () => CanUpdateJobProperties);
    }

    bool canTakeJobOffline;
    public bool CanTakeJobOffline
    {
      get => canTakeJobOffline;
      set => SetProperty(ref canTakeJobOffline, value, () => CanTakeJobOffline);
    }

    bool canBringJobOnline;
    public bool CanBringJobOnline
    {
      get => canBringJobOnline;
      set => SetProperty(ref canBringJobOnline, value, () => CanBringJobOnline);
    }

    bool canUpdateStepPercentage;
    public bool CanUpdateStepPercentage
    {
      get => canUpdateStepPercentage;
      set => SetProperty(ref canUpdateStepPercentage, value, () => CanUpdateStepPercentage);
    }

    bool showDaysActive;
    public bool ShowDaysActive
    {
      get => showDaysActive;
      set => SetProperty(ref showDaysActive, value, () => ShowDaysActive);
    }

    bool isOffline;
    public bool IsOffline
    {
      get => isOffline;
      set => SetProperty(ref isOffline, value, () => IsOffline);
    }

    #region Commands

    RelayCommand showJobNotesCommand;

    public RelayCommand ShowJobNotesCommand
    {
      get => showJobNotesCommand;
      set => SetProperty(ref showJobNotesCommand, value, () => ShowJobNotesCommand);
    }

    RelayCommand updateStepPercentCommand;
    public RelayCommand UpdateStepPercentCommand
    {
      get => updateStepPercentCommand;
      set => SetProperty(ref updateStepPercentCommand, value, () => UpdateStepPercentCommand);
    }

    #endregion

    private EventHandler<JobUpdatedEventArgs> jobUpdated;
    private EventHandler<JobExecutionStatusChangedEventArgs> jobExecutionStatusChanged;
    private ObservableCollection<JobPanelTabItem> tabs = new ObservableCollection<JobPanelTabItem>();
    public ObservableCollection<JobPanelTabItem> Tabs { get { return tabs; } }

    /// <summary>
    /// A live projection of Tabs, re-evaluated on each enumeration.
    /// </summary>
    public IEnumerable<IJobPanelViewModel> TabVMs => tabs.Select(tab => tab.ViewModel);

    private JobPanelTabItem selectedTab = null;
    /// <summary>
    /// On a change, the setter stores the tab, clears a linked-properties tab that is being left,
    /// switches the workflow tab state and step help, then loads and activates the new tab.
    /// </summary>
    public JobPanelTabItem SelectedTab
    {
      get
      {
        return selectedTab;
      }
      set
      {
        if (selectedTab == value)
          return;
        var lastTab = SelectedTab?.ViewModel;
        SetProperty(ref selectedTab, value, () => SelectedTab);
        var vm = SelectedTab.ViewModel;
        // Passing a null job puts the linked-properties tab into its empty state when it is left.
        if (lastTab != null && lastTab is LinkedPropertiesViewModel)
          lastTab.SetJobAsync(null, true); // sets last tab to invalid state and free resources

        // workflow tab needs to be treated special in that it has special "workflow" related "state"
        if (vm is WorkflowViewModel)
        {
          State.Activate("esri_workflow_inWorkflowTabState");
          ((WorkflowViewModel)vm).ShowStepHelp();
        }
        else if (lastTab != null && lastTab is WorkflowViewModel)
        {
          State.Deactivate("esri_workflow_inWorkflowTabState");
          ((WorkflowViewModel)lastTab).HideStepHelp();
        }
        else
          State.Deactivate("esri_workflow_inWorkflowTabState");

        // NOTE: we are not "awaiting" this one to keep the tab activation responsive
        if (SelectedTab != null && SelectedTab.ViewModel != null)
        {
          IJobPanelViewModel toAct = SelectedTab.ViewModel;
          // Not awaited. ContinueWith runs ActivateAsync after the load finishes, whether or not
          // the load faulted.
          UpdateTabVM().ContinueWith(t => toAct.ActivateAsync());
        }
      }
    }
    #endregion
    #region property overrides / abstract functions
    /// <summary>
    /// Serializes jobID2 and both paths, the same values the constructor parses back, tagged with
    /// this pane's instance ID.
    /// </summary>
    public override CIMView ViewState
    {
      get
      {
        CIMView view = CIMViewFactory.CreateJobCIMView(jobID2, Path, PortalPath);
        view.InstanceID = (int)base.InstanceID;
        return view;
      }
    }
    #endregion
    /// <summary>
    /// Stops OnPaneChanged from reacting to activation changes once the pane is about to close.
    /// </summary>
    internal void NotifyOfClosing()
    {
      ActivePaneChangedEvent.Unsubscribe(OnPaneChanged);
    }

    #region IWorkflowPaneViewModel
    /// <summary>
    /// Exposes the framework's InstanceID as a uint for the workflow pane interface.
    /// </summary>
    uint IWorkflowPaneViewModel.InstanceID => (uint)InstanceID;
    #endregion
  }


}

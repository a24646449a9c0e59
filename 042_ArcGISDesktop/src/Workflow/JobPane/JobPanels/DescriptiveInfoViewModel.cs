/*
 * Holds the editable descriptive state of one job for a job pane panel: name, description, parent
 * job, priority, owner, assignment, data workspace, versions and schedule dates. InitializeAsync
 * loads the priority, user, group and data workspace lists and builds the commands; SetJobAsync
 * then copies a job into the bound properties through ReadJobAsync. Any later edit to a bound
 * property marks the panel dirty, which enables the save and revert commands, and SaveAsync writes
 * the values back to the job and saves it. Edit permissions are worked out from the current user,
 * the online state and the parent's execution state, and are recomputed when the parent raises
 * IsExecuting.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Dialogs;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DialogHelper = ArcGIS.Desktop.Internal.Workflow.Dialogs.DialogHelper;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Models.ConfigurationManager;

namespace ArcGIS.Desktop.Workflow.JobPane.JobPanels
{
  internal class DescriptiveInfoViewModel : PropertyChangedBase, IJobPanelViewModel, INotifyPropertyChanged, ISaveJobPaneViewModel
  {
    #region Fields

    /// <summary>
    /// Set once by InitializeAsync; its Path selects the workflow managers, configuration and
    /// current user, and its IsOffline and IsExecuting flags feed the permission checks.
    /// </summary>
    private IJobViewModel parentViewModel;
    private Job _job;

    private bool _isDirty = false;

    /// <summary>
    /// Set by the configuration's UsersAndGroupsUpdated event so that the next ReadJobAsync reloads
    /// the user and assignable lists before matching the job's owner and assignee.
    /// </summary>
    private bool userUpdated = false;

    private string _jobName;
    private string _jobDescription;
    private string _parentJobID; // This is the ID of the parent selected by the user
    private string _parentJob;
    private JobPriority _selectedPriority;
    private IEnumerable<JobPriority> _priorities;
    private UserInfo _jobOwner;
    private IEnumerable<UserInfo> _users;
    private string assignedTo;
    private AssignmentComboBoxItem assignedItem;
    private IEnumerable<AssignmentComboBoxItem> _assignableItems;
    private List<DataWorkspaceInfo>      _dataWorkspaces;
    private DataWorkspaceInfo _selectedDataWorkspace;
    private string _parentVersion;
    private string _version;
    private DateTime? _scheduledStartDate;
    private DateTime? _dueDate;
    private string _actualStartDateLabel;
    private string _endDateLabel;

    private bool _canAssignJob = false;
    private bool _canChangeOwner = false;
    private bool _canUpdateProperties = false;
    private bool _canManageDataWorkspace = false;
    private bool canUpdateVersion = false;
    private bool canUpdateParentVersion = false;

    private RelayCommand _selectJobParentCommand;
    private RelayCommand _selectParentVersionCommand;
    private RelayCommand _selectVersionCommand;
    
    private RelayCommand saveJobCommand;
    private RelayCommand revertJobCommand;

    /// <summary>
    /// While true, SetDirty ignores property changes, so loading lists and a job does not count as
    /// a user edit; it starts true so nothing set during InitializeAsync marks the panel dirty.
    /// </summary>
    private bool _isInitializingProperties = true;

    /// <summary>
    /// Mirrors the parent's offline state; every Can... flag except the version flags requires it
    /// directly, and the version flags depend on CanUpdateProperties.
    /// </summary>
    private bool isOnline = true;

    #endregion

    #region Properties

    /// <summary>
    /// Implements IJobPanelViewModel.
    /// </summary>
    public string Name
    {
      // Returned as the panel's display name, taken from the localized resources.
      get { return Resources.DescriptiveInformation; }
    }

    public bool IsOnline
    {
      get => isOnline;
      set => SetProperty(ref isOnline, value, () => IsOnline);
    }

    public bool IsDirty
    {
      get { return _isDirty; }
      // Only an actual change of value re-queries the save and revert commands, whose can-execute
      // checks read _isDirty; the raise is marshalled to the UI dispatcher because this setter can
      // run after an await on another thread.
      private set
      {
        if (SetProperty(ref _isDirty, value, () => IsDirty))
        {
          // Raise CanExecuteChanged event on save and revert commands
          Application.Current.Dispatcher.Invoke(() =>
          {
            if (SaveJobCommand != null)
              SaveJobCommand.RaiseCanExecuteChanged();

            if (RevertJobCommand != null)
              RevertJobCommand.RaiseCanExecuteChanged();

          });
        }
      }
    }

    /// <summary>
    /// The panel is always shown, whatever job or permissions apply.
    /// </summary>
    public bool IsVisible
    {
      get { return true; }
    }

    #endregion

    #region Job Properties

    //Descriptive Properties
    #region Editable Properties
    public string JobName
    {
      get
      {
        return _jobName;
      }
      set
      {
        if (SetProperty(ref _jobName, value, () => JobName))
          SetDirty();
      }
    }

    public string JobDescription
    {
      get
      {
        return _jobDescription;
      }
      set
      {
        if (SetProperty(ref _jobDescription, value, () => JobDescription))
          SetDirty();
      }
    }

    public string ParentJob
    {
      get { return _parentJob; }
      set
      {
        if (SetProperty(ref _parentJob, value, () => ParentJob))
          SetDirty();
      }
    }

    public JobPriority SelectedPriority
    {
      get { return _selectedPriority; }
      set
      {
        if (SetProperty(ref _selectedPriority, value, () => SelectedPriority))
          SetDirty();
      }
    }

    public IEnumerable<JobPriority> Priorities
    {
      get { return _priorities; }
      set
      {
        SetProperty(ref _priorities, value, () => Priorities);
      }
    }

    public UserInfo JobOwner
    {
      get
      {
        return _jobOwner;
      }

      set
      {
        if (SetProperty(ref _jobOwner, value, () => JobOwner))
        {
          SetDirty();
        }
      }
    }

    public IEnumerable<UserInfo> Users
    {
      get
      {
        return _users;
      }
      set
      {
        SetProperty(ref _users, value, () => Users);
      }
    }
    #endregion

    #region Assignable Properties
    public string AssignedTo
    {
      get
      {
        return assignedTo;
      }
      set
      {
        SetProperty(ref assignedTo, value, () => AssignedTo);
      }
    }

    /// <summary>
    /// Changing the selected combo item marks the panel dirty, but the job's assignment is only
    /// updated in SaveAsync when this item's name or assignment type differs from the job's.
    /// </summary>
    public AssignmentComboBoxItem AssignedItem
    {
      get
      {
        return assignedItem;
      }
      set
      {
        if (SetProperty(ref assignedItem, value, () => AssignedItem))
          SetDirty();
      }
    }

    public IEnumerable<AssignmentComboBoxItem> AssignableItems
    {
      get
      {
        return _assignableItems;
      }
      set
      {
        SetProperty(ref _assignableItems, value, () => AssignableItems);
      }
    }
    #endregion

    #region Data Version Properties

    /// <summary>
    /// Filled from the jobs manager on each ReadJobAsync, before SetUserPermissions, so that
    /// RefreshCanManageDataWorkspace sees the value for the current job.
    /// </summary>
    public bool CanDataWorkspaceChange { get; private set; }

    public List<DataWorkspaceInfo> DataWorkspaces
    {
      get { return _dataWorkspaces; }
      set { SetProperty(ref _dataWorkspaces, value, () => DataWorkspaces); }
    }

    public DataWorkspaceInfo SelectedDataWorkspace
    {
      get { return _selectedDataWorkspace; }
      // UpdateVersions and RefreshCanUpdateVersions run on every assignment, even when the value
      // is unchanged, so reselecting a workspace also resets the version fields from the job or
      // the workspace.
      set
      {
        if (SetProperty(ref _selectedDataWorkspace, value, () => SelectedDataWorkspace))
          SetDirty();

        UpdateVersions();
        RefreshCanUpdateVersions();
      }
    }

    public string ParentVersion
    {
      get { return _parentVersion; }
      set
      {
        if (SetProperty(ref _parentVersion, value, () => ParentVersion))
          SetDirty();
      }
    }

    public string Version
    {
      get { return _version; }
      set
      {
        if (SetProperty(ref _version, value, () => Version))
          SetDirty();
      }
    }


    #endregion

    #region Schedule Properties
    public DateTime? ScheduledStartDate
    {
      get { return _scheduledStartDate; }
      set
      {
        // Keeps the start no later than the due date by moving the due date up first; for example,
        // with a due date of the 10th, setting the start to the 12th sets DueDate to the 12th and
        // then stores the start.
        if (value.HasValue)
        {
          if (DueDate.HasValue)
          {
            if (DateTime.Compare(value.Value, DueDate.Value) > 0)
              DueDate = value;
          }
        }
        if (SetProperty(ref _scheduledStartDate, value, () => ScheduledStartDate))
          SetDirty();
      }
    }

    public DateTime? DueDate
    {
      get { return _dueDate; }
      set
      {
        // The mirror rule of ScheduledStartDate: with a start of the 8th, setting the due date to
        // the 5th moves the start back to the 5th before the due date is stored, so both fields
        // end up dirty.
        if (value.HasValue)
        {
          if (ScheduledStartDate.HasValue)
          {
            if (DateTime.Compare(value.Value, ScheduledStartDate.Value) < 0)
              ScheduledStartDate = value;
          }
        }
        if (SetProperty(ref _dueDate, value, () => DueDate))
          SetDirty();
      }
    }

    public string ActualStartDateLabel
    {
      get { return _actualStartDateLabel; }
      set
      {
        if (SetProperty(ref _actualStartDateLabel, value, () => ActualStartDateLabel))
          SetDirty();
      }
    }

    public string EndDateLabel
    {
      get { return _endDateLabel; }
      set
      {
        if (SetProperty(ref _endDateLabel, value, () => EndDateLabel))
          SetDirty();
      }
    }
    #endregion

    public bool CanAssignJob
    {
      get { return _canAssignJob; }
      set
      {
        SetProperty(ref _canAssignJob, value, () => CanAssignJob);
      }
    }

    public bool CanChangeOwner
    {
      get { return _canChangeOwner; }
      set
      {
        SetProperty(ref _canChangeOwner, value, () => CanChangeOwner);
      }
    }

    /// <summary>
    /// Each assignment also recomputes the data workspace and version flags, which depend on this
    /// value, so SetUserPermissions needs no separate refresh for them.
    /// </summary>
    public bool CanUpdateProperties
    {
      get { return _canUpdateProperties; }
      set
      {
        SetProperty(ref _canUpdateProperties, value, () => CanUpdateProperties);
        RefreshCanManageDataWorkspace();
        RefreshCanUpdateVersions();
      }
    }

    public bool CanManageDataWorkspace
    {
      get { return _canManageDataWorkspace; }
      set
      {
        SetProperty(ref _canManageDataWorkspace, value, () => CanManageDataWorkspace);
      }
    }

    public bool CanUpdateVersion
    {
      get => canUpdateVersion;
      set => SetProperty(ref canUpdateVersion, value, () => CanUpdateVersion);
    }

    public bool CanUpdateParentVersion
    {
      get => canUpdateParentVersion;
      set => SetProperty(ref canUpdateParentVersion, value, () => CanUpdateParentVersion);
    }

    public RelayCommand SelectJobParentCommand
    {
      get
      {
        return _selectJobParentCommand;
      }
      set
      {
        SetProperty(ref _selectJobParentCommand, value, () => SelectJobParentCommand);
      }
    }

    public RelayCommand SelectParentVersionCommand
    {
      get
      {
        return _selectParentVersionCommand;
      }
      set
      {
        SetProperty(ref _selectParentVersionCommand, value, () => SelectParentVersionCommand);
      }
    }

    public RelayCommand SelectVersionCommand
    {
      get
      {
        return _selectVersionCommand;
      }
      set
      {
        SetProperty(ref _selectVersionCommand, value, () => SelectVersionCommand);
      }
    }

    public RelayCommand SaveJobCommand
    {
      get
      {
        return saveJobCommand;
      }
      set
      {
        SetProperty(ref saveJobCommand, value, () => SaveJobCommand);
      }
    }

    public RelayCommand RevertJobCommand
    {
      get
      {
        return revertJobCommand;
      }
      set
      {
        SetProperty(ref revertJobCommand, value, () => RevertJobCommand);
      }
    }

    #endregion

    #region IJobPanelViewModel Conformance

    /// <summary>
    /// Must complete before SetJobAsync, because ReadJobAsync iterates Users, Priorities,
    /// AssignableItems and DataWorkspaces and would find them unset otherwise.
    /// </summary>
    public async Task InitializeAsync(IJobViewModel parent)
    {
      parentViewModel = parent;
      // Listens for the parent's IsExecuting changes so the assign, data workspace and version
      // permissions can be recomputed while a job runs.
      parentViewModel.PropertyChanged += parentViewModel_PropertyChanged;

      ConfigurationManager configManager = WorkflowModule.GetManager<ConfigurationManager>(parentViewModel.Path);

      // The lists load one after another; users must be loaded before the assignable items, which
      // InitializeUsersAndGroupsAsync builds next.
      await InitializeJobPrioritiesAsync(configManager);

      await InitializeUsersAndGroupsAsync(configManager);

      await InitializeDataWorkspacesAsync(configManager);

      //Set Up Commands 
      SelectJobParentCommand = new RelayCommand(() => OpenSelectParentDialogAsync());
      SelectParentVersionCommand = new RelayCommand(() => OpenSelectVersionDialogAsync(false));
      SelectVersionCommand = new RelayCommand(() => OpenSelectVersionDialogAsync(true));

      // Save failures are caught here, logged as warnings and shown in an error dialog; because
      // SaveAsync clears IsDirty only after the job saves, a failed save leaves the panel dirty
      // and the save command enabled.
      SaveJobCommand = new RelayCommand(async () => 
      {
        try
        {
          await SaveAsync();
        }
        catch (Exception ex)
        {
          Logger.Log(() => $"Failed to save job: {ex.Message}", LogLevel.Warning);
          DialogHelper.ShowDialog(Resources.Error, Resources.FailedToSaveJob);
        }
      },
      () => _isDirty);
      // Revert rereads the job while _isInitializingProperties is false, so the reloaded values
      // mark the panel dirty again; clearing IsDirty afterwards restores the clean state.
      RevertJobCommand = new RelayCommand(async () => { await ReadJobAsync(); IsDirty = false; }, () => _isDirty);
      WorkflowModule.GetWorkflowConfiguration(parent.Path).UsersAndGroupsUpdated += (s, e) => userUpdated = true;
    }

    /// <summary>
    /// Set a Job for the panel to view.
    /// </summary>
    public async Task SetJobAsync(Job job, bool bForceRefresh = false)
    {
      // Setting the same job again does nothing, so unsaved edits are kept, unless a refresh is
      // forced.
      if (_job == job && !bForceRefresh)
        return;

      // The flag is raised around the read so the values copied from the job do not mark the panel
      // dirty, and IsDirty is cleared before the flag is lowered again.
      _isInitializingProperties = true;
      _job = job;
      await ReadJobAsync();
      IsDirty = false;
      _isInitializingProperties = false;
    }

    public Task ActivateAsync()
    {
      return Task.FromResult(0);
    }

    public Task WorkflowUpdatedAsync()
    {
      return Task.CompletedTask;
    }


    public Task JobExecutionStatusUpdatedAsync()
    {
      return Task.CompletedTask;
    }

    /// <summary>
    /// Does nothing unless there are unsaved edits, and shows an error dialog instead of saving
    /// when no job is set or the job is closed.
    /// </summary>
    public async Task SaveAsync()
    {
      if (!_isDirty)
        return;

      UserDetails userDetails = WorkflowModule.GetUser(parentViewModel.Path);

      if (_job != null && !_job.IsJobClosed())
      {
        bool assignmentChanged = false;
        bool ownerChanged = false;

        // The parent ID is copied even when no new parent was chosen, so it holds the job's parent
        // unless the dialog set a new one.
        _job.ParentJobID = _parentJobID;
        _job.Name = JobName;
        _job.Description = JobDescription;

        if (AssignedItem != null)
        {
          // The assignee name is compared case-insensitively together with the assignment type, so
          // a change only in letter case with the same type is not treated as a reassignment.
          if (!string.Equals(_job.AssignedTo, AssignedItem.AssignedTo, StringComparison.CurrentCultureIgnoreCase) || _job.AssignedType != AssignedItem.AssignmentType)
          {
            assignmentChanged = true;
            _job.AssignedTo = AssignedItem.AssignedTo;
            _job.AssignedType = AssignedItem.AssignmentType;
          }
        }

        // The owner is only copied when a user is selected and the name differs from the current
        // owner, ignoring case.
        if (JobOwner != null && !_job.OwnedBy.Equals(JobOwner.UserName, StringComparison.CurrentCultureIgnoreCase))
        {
          ownerChanged = true;
          _job.OwnedBy = JobOwner.UserName;
        }

        _job.Priority = SelectedPriority.Value;
        _job.StartDate = ScheduledStartDate;
        _job.DueDate = DueDate;
        _job.DataWorkspaceID = SelectedDataWorkspace.ID;
        _job.ParentVersionName = ParentVersion;

        // A blank version or the localized NoVersion label both mean the job has no version, so
        // the job's version name is cleared.
        if (string.IsNullOrWhiteSpace(Version) || Version.Equals(Resources.NoVersion, StringComparison.InvariantCultureIgnoreCase))
          _job.VersionName = null;
        else
          _job.VersionName = Version;

        await _job.SaveAsync();
        IsDirty = false;
        // Permissions depend on who owns and who is assigned the job, so they are recomputed only
        // when one of those changed.
        if (assignmentChanged | ownerChanged)
        {
          SetUserPermissions();
        }
      }
      else
      {
        DialogHelper.ShowDialog(Resources.Error, Resources.ErrorSavingJob);
      }
    }

    #endregion

    #region Update status methods
    /// <summary>
    /// Runs as an async void command handler, so every failure is caught here, logged and shown in
    /// a dialog rather than left to escape.
    /// </summary>
    private async void OpenSelectParentDialogAsync()
    {
      try
      {
      using (var vm = new SelectParentDialogViewModel())
      {
        await vm.InitializeAsync(_job.ID);
        // The dialog is shown through the UI dispatcher because the awaited initialization can
        // resume on another thread.
        Application.Current.Dispatcher.Invoke(() =>
          { DialogManager.ShowDialog(vm); });
        if (vm.DialogResult.HasValue)
          if (vm.DialogResult.Value)
          {
            // The dialog returns the chosen parent as a pair: Item1 is the job ID stored for
            // SaveAsync and Item2 is the name shown in the panel.
            Tuple<string, string> dlgResult = vm.ParentJob;
            _parentJobID = dlgResult.Item1;
            ParentJob = dlgResult.Item2;
            SetDirty();
          }
      }
      }
      catch (Exception ex)
      {
        Logger.Log(() => $"Error initializing select parent dialog: {ex.Message}", LogLevel.Critical);
        DialogHelper.ShowDialog(Resources.Error, ex.Message);
      }
    }

    /// <summary>
    /// When hasCreateVersion is true the dialog manages the job's own version; when false it only
    /// picks the version used as the parent version.
    /// </summary>
    private async void OpenSelectVersionDialogAsync(bool hasCreateVersion = false)
    {
      // Without a selected data workspace there is nothing to pick versions from, so the command
      // does nothing.
      if (SelectedDataWorkspace == null)
        return;

      try
      {
        using (SelectVersionDialogViewModel vm = new SelectVersionDialogViewModel())
        {
          //if this job has permission to manage the data workspace then this user should also be able to manage versions and child jobs.
          UserDetails user = WorkflowModule.GetUser(parentViewModel.Path);
          // Child versions can be managed only by a user who can update this job's properties and
          // also holds the CreateVersion privilege.
          bool canManageChildVersion = CanUpdateProperties && user.HasPrivilege("CreateVersion");
          await vm.InitializeAsync(_job, SelectedDataWorkspace.ID, hasCreateVersion ? Resources.ManageVersion : Resources.SelectVersion, hasCreateVersion, canManageChildVersion);

          DialogManager.ShowDialog(vm);

          if (vm.DialogResult.HasValue)
          {
            if (vm.DialogResult.Value)
            {
              // After managing the job's version, both values are taken from the dialog and the
              // version flags are recomputed, because the parent version stays editable only while
              // the job has no version; in select mode the chosen version becomes the parent
              // version.
              if (hasCreateVersion)
              {
                Version = vm.JobVersion;
                ParentVersion = vm.ParentVersion;
                RefreshCanUpdateVersions();
              }
              else 
                ParentVersion = vm.JobVersion;
            }
          }
        }
      }
      catch (Exception ex)
      {
        Logger.Log(() => $"Error initializing select version dialog: {ex.Message}", LogLevel.Critical);
        DialogHelper.ShowDialog(Resources.Error, ex.Message);
      }
    }
    #endregion

    /// <summary>
    /// Edits count only after a job is loaded and outside of SetJobAsync's load.
    /// </summary>
    private void SetDirty()
    {
      if (!_isInitializingProperties && _job != null)
        IsDirty = true;
    }

    /// <summary>
    /// Copies the current job into every bound property and ends by recomputing permissions; when
    /// no job is set, only the name is replaced with an error text and the other fields keep their
    /// values.
    /// </summary>
    private async Task ReadJobAsync()
    {
      if (_job == null)
      {
        JobName = Resources.ErrorInvalidJobID;
        return;
      }

      JobName = _job.Name;
      JobDescription = _job.Description;
      // The parent name is cleared first so a job with no parent does not keep the previous job's
      // parent; if the parent lookup finds no job, an empty name is shown.
      ParentJob = null;
      _parentJobID = _job.ParentJobID;

      if (!string.IsNullOrEmpty(_job.ParentJobID2))
      {
        JobsManager jobsManager = WorkflowModule.GetManager<JobsManager>(parentViewModel.Path);
        Job job = await jobsManager.GetJobAsync(_job.ParentJobID2);
        ParentJob = job != null ? job.Name : "";
      }

      if (userUpdated)
      {
        ConfigurationManager config = WorkflowModule.GetManager<ConfigurationManager>(parentViewModel.Path);
        await InitializeUsersAndGroupsAsync(config);
      }

      // The read-only assignee text is a localized label for unassigned jobs, the user's full name
      // for user assignments with a fallback label when the name is not found, and the stored
      // value as it is for group assignments.
      string assignedTo = _job.AssignedTo;
      if (_job.AssignedType == JobAssignmentType.Unassigned)
        assignedTo = Resources.AssignUnassigned;
      else if (_job.AssignedType == JobAssignmentType.AssignedToUser)
      {
        assignedTo = await WorkflowModule.GetWorkflowConfiguration(parentViewModel.Path).GetUserFullNameAsync(_job.AssignedTo);
        if (assignedTo == null)
          assignedTo = Resources.UnknownUser;
      }

      AssignedTo = assignedTo;
      // Unassigned jobs select the first item, the Unassigned entry that is created first; other
      // jobs select the first item whose name matches the job's assignee ignoring case, and if
      // none matches the previous selection is kept.
      if (_job.AssignedType == JobAssignmentType.Unassigned)
      {
        AssignedItem = AssignableItems.FirstOrDefault();
      }
      else
      {
        foreach (AssignmentComboBoxItem item in AssignableItems)
          if (item.AssignedTo.Equals(_job.AssignedTo, StringComparison.CurrentCultureIgnoreCase))
          {
            AssignedItem = item;
            break;
          }
      }

      //Set priority and owner combos
      foreach (UserInfo u in Users)
        if (u.UserName.Equals(_job.OwnedBy, StringComparison.CurrentCultureIgnoreCase))
        {
          // Every matching user is assigned with no break, so the last match wins; the same holds
          // for priorities below, and when nothing matches the previous selection stays in place.
          JobOwner = u;
        }
      foreach (JobPriority i in Priorities)
        if (i.Value == _job.Priority)
        {
          SelectedPriority = i;
        }

      // A job whose workspace ID is not in the list falls back to the first entry, which is the
      // no-workspace placeholder inserted by InitializeDataWorkspacesAsync.
      DataWorkspaceInfo wksp = DataWorkspaces.Find(x => x.ID == _job.DataWorkspaceID);
      SelectedDataWorkspace = wksp != null ? wksp : DataWorkspaces.FirstOrDefault();

      JobsManager jobMgr = WorkflowModule.GetManager<JobsManager>(parentViewModel.Path);

      // This must be set before SetUserPermissions at the end of this method, because the data
      // workspace permission reads it.
      CanDataWorkspaceChange = await jobMgr.CanDataWorkspaceChangeAsync(_job.ID);

      // A stored date equal to this fixed value is shown as no date; any other date is marked as
      // UTC with SpecifyKind, which changes the kind but not the clock value.
      if (!_job.StartDate.HasValue || (_job.StartDate.HasValue && _job.StartDate == new DateTime(1899, 12, 30, 12, 0, 0)))
        ScheduledStartDate = null;
      else
        ScheduledStartDate = DateTime.SpecifyKind(_job.StartDate.Value, DateTimeKind.Utc);

      if (!_job.DueDate.HasValue || (_job.DueDate.HasValue && _job.DueDate == new DateTime(1899, 12, 30, 12, 0, 0)))
        DueDate = null;
      else
        DueDate = DateTime.SpecifyKind(_job.DueDate.Value, DateTimeKind.Utc);

      // The actual start and end labels use the current culture's short date format, or a
      // localized "not started" or "not completed" text when no date is set.
      ActualStartDateLabel = _job.StartedDate.HasValue ? _job.StartedDate.Value.ToShortDateString() : Resources.NotStarted;
      EndDateLabel = _job.EndDate.HasValue ? _job.EndDate.Value.ToShortDateString() : Resources.NotCompleted;

      SetUserPermissions();
    }

    /// <summary>
    /// Resets both version fields on every workspace change: for the job's own workspace the job's
    /// parent version and, if the version exists, its version are restored; for another real
    /// workspace the parent defaults to that workspace's version; for the placeholder both stay
    /// blank and NoVersion.
    /// </summary>
    private void UpdateVersions()
    {
      ParentVersion = "";
      Version = Resources.NoVersion;

      if (SelectedDataWorkspace.ID == _job.DataWorkspaceID)
      {
        ParentVersion = _job.ParentVersionName;
        if (_job.VersionExists)
        {
          Version = _job.VersionName;
        }
      }
      else if (SelectedDataWorkspace.Name != Resources.NoDataWorkspaceSelected)
      {
        ParentVersion = SelectedDataWorkspace.Version;
      }
    }

    /// <summary>
    /// Sets IsOnline first, because the owner, property and assignment flags that follow all
    /// require it.
    /// </summary>
    private void SetUserPermissions()
    {
      // Initialize user permissions
      var u = WorkflowModule.GetUser(parentViewModel.Path);
      var userName = u.UserName;

      IsOnline = !parentViewModel.IsOffline;

      //Who can change owner
      CanChangeOwner = _job != null && _job.CanChangeJobOwner(u) && IsOnline;

      // who can update descriptive properties
      CanUpdateProperties = _job != null && _job.CanUpdateJobProperties(u) && IsOnline;

      //Who can change the assigned to
      RefreshCanAssignJob();
    }

    /// <summary>
    /// Assignment is blocked while the parent is executing, as well as when offline or the user
    /// lacks the assign permission on the job.
    /// </summary>
    private void RefreshCanAssignJob()
    {
      CanAssignJob = _job != null && !parentViewModel.IsExecuting && _job.CanUserAssignJob(WorkflowModule.GetUser(parentViewModel.Path)) && IsOnline;
    }

    /// <summary>
    /// Besides the user's permission, this needs the jobs manager to allow a workspace change for
    /// the job, no running execution and an online parent.
    /// </summary>
    private void RefreshCanManageDataWorkspace()
    {
      CanManageDataWorkspace = _job != null && !parentViewModel.IsExecuting && _job.CanManageDataWorkspace(
                                                                                                           WorkflowModule.GetUser(parentViewModel.Path))
                                                                           && CanDataWorkspaceChange
                                                                           && IsOnline;
    }

    /// <summary>
    /// With no workspace or the placeholder selected, both version flags are cleared regardless of
    /// permissions.
    /// </summary>
    private void RefreshCanUpdateVersions()
    {
      if (SelectedDataWorkspace == null || SelectedDataWorkspace.Name.Equals(Resources.NoDataWorkspaceSelected, StringComparison.InvariantCultureIgnoreCase))
      {
        CanUpdateVersion = false;
        CanUpdateParentVersion = false;
        return;
      }

      CanUpdateVersion = CanUpdateProperties && !parentViewModel.IsExecuting && _job != null && _job.CanManageVersions(WorkflowModule.GetUser(parentViewModel.Path));

      // The parent version can be edited only while the job has no version and the workspace is
      // not a feature service; for example, once a version name is set, CanUpdateParentVersion
      // becomes false even with full permissions.
      CanUpdateParentVersion =  CanUpdateVersion && !SelectedDataWorkspace.IsFeatureService && (Version == null || Version.Equals(Resources.NoVersion, StringComparison.InvariantCultureIgnoreCase));
    }
    #region InitalizingUIPropertyValues
    /// <summary>
    /// Priorities are shown in ascending order of their numeric value.
    /// </summary>
    private async Task InitializeJobPrioritiesAsync(ConfigurationManager configManager)
    {
      IReadOnlyList<JobPriority> priorities = await configManager.GetJobPrioritiesAsync(false);
      Priorities = priorities.OrderBy((i) => i.Value).ToList();
    }

    /// <summary>
    /// Users are sorted by full name, and the assignable list is rebuilt from the configuration
    /// right after.
    /// </summary>
    private async Task InitializeUsersAndGroupsAsync(ConfigurationManager configManager)
    {
      var allUsers = await configManager.GetAllUsersDictAsync(false);
      Users = allUsers.Values.OrderBy((i) => i.FullName).ToList();

      await InitializeAssignableUsersAndGroupsAsync();

    }

    /// <summary>
    /// The list is built with Task.Run, away from the calling thread, and assigned to
    /// AssignableItems after the await.
    /// </summary>
    private async Task InitializeAssignableUsersAndGroupsAsync()
    {
      AssignableItems = await Task.Run(() =>
      {
        // The Unassigned entry is added before any user or group, followed by users sorted by full
        // name and then groups sorted by name; a group uses its name both as the label and as the
        // assignee value.
        HashSet<AssignmentComboBoxItem> assignableItems = new HashSet<AssignmentComboBoxItem>
        {
          new AssignmentComboBoxItem(Resources.AssignUnassigned,
                                     JobAssignmentType.Unassigned, "")
        };

        foreach (UserInfo user in WorkflowModule.GetWorkflowConfiguration(parentViewModel.Path)
                                         .AssignableUsers.Values.OrderBy((i) => i.FullName))
        {
          assignableItems.Add(new AssignmentComboBoxItem(user.FullName,
                                                          JobAssignmentType.AssignedToUser,
                                                          user.UserName));
        }
        foreach (GroupInfo group in WorkflowModule.GetWorkflowConfiguration(parentViewModel.Path)
                                           .AssignableGroups.Values.OrderBy((i) => i.Name))
        {
          assignableItems.Add(new AssignmentComboBoxItem(group.Name,
                                                          JobAssignmentType.AssignedToGroup,
                                                          group.Name));
        }
        return assignableItems;
      });
    }
    private async Task InitializeDataWorkspacesAsync(ConfigurationManager configManager)
    {
      IReadOnlyDictionary<string, DataWorkspaceInfo> workspaces = await configManager.GetDataWorkspacesAsync(false);
      // After sorting by name, a placeholder with an empty ID is inserted at index 0 so the list
      // always offers a "no workspace" choice, even when the configuration returns no workspaces.
      DataWorkspaces = workspaces.Values.OrderBy((x) => x.Name).ToList();
      //Insert the "NoWorkspace" object at the top of the list.
      DataWorkspaces.Insert(0, new DataWorkspaceInfo("", Resources.NoDataWorkspaceSelected, "", false, false));
    }
    #endregion
    /// <summary>
    /// Only IsExecuting triggers a refresh, and only the three flags that read it are recomputed;
    /// owner and property permissions are left unchanged.
    /// </summary>
    private void parentViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if(e.PropertyName == "IsExecuting")
      {
        RefreshCanAssignJob();
        RefreshCanManageDataWorkspace();
        RefreshCanUpdateVersions();
      }
    }
  }
}

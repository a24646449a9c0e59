/*
 * Holds the edits for a dockable panel that applies an assignment, a priority, a start date and a
 * due date to the jobs selected in the active workflow pane. Initialization binds to that pane
 * only when it is connected. It then loads the user's privileges, the assignable users and groups
 * and the sorted priorities, and subscribes to configuration events. Switching to another workflow
 * pane unbinds, clears and rebinds. Each edit marks the panel dirty, which re-evaluates the update
 * command. Running the command sorts the selected jobs into skip categories, writes the values
 * onto eligible jobs, sends them, reports skipped or failed jobs as notifications and resets the
 * fields.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Exceptions;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Workflow.Models.Exceptions;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Models.ConfigurationManager;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane
{
  internal class JobPropertiesDockPaneViewModel : DockPane
  {
    private const string JOB_PROPERTIES_ICON = "ExportWorkflowMap32";
    /// <summary>
    /// The workflow pane this panel is bound to; null until InitializeInternalAsync finds a
    /// connected pane, and set back to null by UninitializeInternal. Its Path keys every
    /// WorkflowModule lookup in this class.
    /// </summary>
    private WorkflowPaneViewModel workflowPane;
    private bool hasWarning;

    public bool HasWarning
    { 
      get { return hasWarning; }
      internal set { SetProperty(ref hasWarning, value, () => HasWarning); }
    }

    private bool isDirty;
    public bool IsDirty
    {
      get { return isDirty; }
      private set
      {
        // SetProperty returns false when the value is unchanged, so the command refresh below is
        // skipped in that case.
        if (!SetProperty(ref isDirty, value, () => IsDirty))
          return;

        // CanExecute is re-evaluated on the UI thread. The null check is needed because the
        // command is only created after InitializeInternalAsync completes inside InitializeAsync.
        Application.Current.Dispatcher.Invoke(() =>
        {
          if (UpdateJobsCommand != null)
            UpdateJobsCommand.RaiseCanExecuteChanged();           
        });
      }
    }

    private bool hasAssignPrivileges;
    public bool HasAssignPrivileges 
    {
      get { return hasAssignPrivileges; }
      set { SetProperty(ref hasAssignPrivileges, value, () => HasAssignPrivileges); }
    }

    private bool canUpdateProperties;
    public bool CanUpdateProperties
    { 
      get { return canUpdateProperties; }    
      set { SetProperty(ref canUpdateProperties, value, () => CanUpdateProperties); }
    }

    private JobAssignmentType assignmentType = JobAssignmentType.None;
    public JobAssignmentType AssignmentType 
    { 
      get { return assignmentType; }

      set 
      { 
        // SetDirty runs even when the type is unchanged. The selected item is cleared because it
        // belonged to the previous list; for example, choosing AssignedToGroup shows the group
        // items, while None sets the list to null, so HasAssignableItems becomes false.
        SetProperty(ref assignmentType, value, () => AssignmentType);
        SetDirty();

        AssignedItem = null;
      
        if (assignmentType == JobAssignmentType.AssignedToUser)
          AssignableItems = assignableUserItems;   
        else if (assignmentType == JobAssignmentType.AssignedToGroup)
          AssignableItems = assignableGroupItems;
        else
          AssignableItems = null;
      }
    }

    private AssignmentComboBoxItem assignedItem;
    public AssignmentComboBoxItem AssignedItem 
    {
      get { return assignedItem; }

      set
      {
        SetProperty(ref assignedItem, value, () => AssignedItem);
        SetDirty();
      } 
    }

    private List<AssignmentComboBoxItem> assignableUserItems;
    private List<AssignmentComboBoxItem> assignableGroupItems;

    private bool hasAssignableItems;
    public bool HasAssignableItems 
    {
      get { return hasAssignableItems; }
      set { SetProperty(ref hasAssignableItems, value, () => HasAssignableItems); }
    }

    private IEnumerable<AssignmentComboBoxItem> assignableItems;
    public IEnumerable<AssignmentComboBoxItem> AssignableItems 
    { 
      get { return assignableItems; }
      
      set 
      { 
        SetProperty(ref assignableItems, value, () => AssignableItems);
        // An empty list counts the same as null here, so HasAssignableItems is false for both.
        HasAssignableItems = assignableItems != null && assignableItems.Count() > 0;
      }
    }

    private JobPriority selectedPriority;
    public JobPriority SelectedPriority 
    {
      get { return selectedPriority; }
      set
      {
        SetProperty(ref selectedPriority, value, () => SelectedPriority);
        SetDirty();
      } 
    }

    private IEnumerable<JobPriority> priorities;
    public IEnumerable<JobPriority> Priorities 
    {
      get { return priorities; }
      set { SetProperty(ref priorities, value, () => Priorities); }
    }

    private DateTime? startDate;
    public DateTime? StartDate 
    {
      get { return startDate; }

      set
      {
        // A start date later than the current due date pushes the due date forward first: due 5th,
        // start set to 10th gives due 10th. DueDate is assigned before startDate is stored, so
        // DueDate's own check compares against the old start date.
        if (value.HasValue)
        {
          if (DueDate.HasValue)
          {
            if (DateTime.Compare(value.Value, DueDate.Value) > 0)
              DueDate = value;
          }
        }

        SetProperty(ref startDate, value, () => StartDate);
        SetDirty();
      } 
    }
    
    private DateTime? dueDate;
    public DateTime? DueDate 
    {
      get { return dueDate; }
  
      set 
      {
        // Mirrors StartDate: a due date earlier than the current start pulls the start date back
        // to it.
        if (value.HasValue)
        {
          if (StartDate.HasValue)
          {
            if (DateTime.Compare(value.Value, StartDate.Value) < 0)
              StartDate = value;
          }
        }

        SetProperty(ref dueDate, value, () => DueDate);
        SetDirty();
      }
    }

    private RelayCommand updateJobsCommand;
    public RelayCommand UpdateJobsCommand
    {
      get { return updateJobsCommand; }
      set { SetProperty(ref updateJobsCommand, value, () => UpdateJobsCommand); }
    }

    public JobPropertiesDockPaneViewModel()
    { }

    protected async override Task InitializeAsync()
    {
      await base.InitializeAsync();
      // Binds to the active pane before the command exists, so the initial privileges and lists
      // are loaded first.
      await InitializeInternalAsync();

      // After the update finishes, ResetValues clears the edits and IsDirty, which disables the
      // command until the next edit.
      UpdateJobsCommand = new RelayCommand( async () => 
      { 
        await UpdateJobsAsync();
        ResetValues();
      }
      , () =>
      {
        return CanUpdateJobs();
      }, false, true);

      // Stays subscribed until UninitializeAsync.
      ActivePaneChangedEvent.Subscribe (OnPaneChanged);
    }

    /// <summary>
    /// A non-workflow pane only raises the warning and keeps the current binding. A different
    /// workflow pane, including any pane while unbound, triggers a full unbind and rebind.
    /// Reactivating the same pane keeps the current edits.
    /// </summary>
    private async void OnPaneChanged(PaneEventArgs obj)
    {
      var incomingPane = obj.IncomingPane as WorkflowPaneViewModel;
      if (incomingPane == null)
      {
        HasWarning = true;
        return;
      }

      if (workflowPane != incomingPane)
      {
        UninitializeInternal();
        await InitializeInternalAsync();
      }

      HasWarning = false;
 
    }
    
    private void JobPropertiesDockPaneViewModel_UsersAndGroupsUpdated(object sender, EventArgs e)
    {
      UpdateUsersAndGroups();
    }

    /// <summary>
    /// Refreshes privileges when the updated user matches the bound pane's user by case-insensitive
    /// user name, or when no user is known for the pane.
    /// </summary>
    private void JobPropertiesDockPaneViewModel_UserUpdated(object sender, UserUpdatedEventArgs e)
    {
      var logUser = e.User;
      if (logUser == null)
        return;

      var selfUser = WorkflowModule.GetUser(workflowPane?.Path);
      if (selfUser == null || selfUser.UserName.Equals(logUser.UserName, StringComparison.InvariantCultureIgnoreCase))
        UpdatePrivileges(logUser);
    }
    protected override void OnHidden()
    {
      base.OnHidden();
      // Hiding clears only the edits; privileges, lists and the binding are kept.
      ResetValues(false);      
    }

    internal async Task InitializeInternalAsync()
    {
      // Binds only when unbound. If the active pane is not a connected workflow pane, workflowPane
      // stays null, so CanUpdateJobs stays false.
      if (workflowPane == null)
      {
        var activePane = FrameworkApplication.Panes.ActivePane as WorkflowPaneViewModel;
        if (activePane == null || !IsWorkflowConnected(activePane.Path))
          return;

        workflowPane = activePane;

        var user = WorkflowModule.GetUser(workflowPane?.Path);
        if (user != null)
          UpdatePrivileges(user);

        UpdateUsersAndGroups();

        var configManager = WorkflowModule.GetManager<ConfigurationManager>(workflowPane.Path);
        var priorities = await configManager.GetJobPrioritiesAsync(false);
        // Priorities are shown in ascending order of Value.
        Priorities = priorities.OrderBy(i => i.Value).ToList();
      
        // Both handlers are removed again in UninitializeInternal.
        configManager.UserUpdated += JobPropertiesDockPaneViewModel_UserUpdated;
        WorkflowModule.GetWorkflowConfiguration(workflowPane.Path).UsersAndGroupsUpdated += JobPropertiesDockPaneViewModel_UsersAndGroupsUpdated;
      }
    }

    /// <summary>
    /// Rebuilds both lists sorted by display name. A user item stores UserName and a group item
    /// stores the group Name as its assignment value. If the configuration or either collection is
    /// null, the previous lists are kept.
    /// </summary>
    private void UpdateUsersAndGroups()
    {
      var config = WorkflowModule.GetWorkflowConfiguration(workflowPane.Path);
      if (config == null || config.AssignableUsers == null || config.AssignableGroups == null)
        return;

      List<AssignmentComboBoxItem> users = new List<AssignmentComboBoxItem>();
      foreach (var user in config.AssignableUsers.Values.OrderBy(i => i.FullName))
        users.Add(new AssignmentComboBoxItem(user.FullName, JobAssignmentType.AssignedToUser, user.UserName));

      List<AssignmentComboBoxItem> groups = new List<AssignmentComboBoxItem>();
      foreach (var group in config.AssignableGroups.Values.OrderBy(i => i.Name))
        groups.Add(new AssignmentComboBoxItem(group.Name, JobAssignmentType.AssignedToGroup, group.Name));

      assignableUserItems = users;
      assignableGroupItems = groups;

      // Only the list for the currently selected type is swapped in. AssignedItem is left as it
      // is.
      if (AssignmentType == JobAssignmentType.AssignedToUser)
        AssignableItems = assignableUserItems;
      else if (AssignmentType == JobAssignmentType.AssignedToGroup)
        AssignableItems = assignableGroupItems;
    }

    private void UpdatePrivileges(UserDetails user)
    {
      var hasAssignAnyJobPrivilege = user.HasPrivilege("AssignAnyJob");
      var hasGroupJobAssignPrivilege = user.HasPrivilege("GroupJobAssign");
      var hasIndividualJobAssignPrivilege = user.HasPrivilege("IndividualJobAssign");

      // Any one of the three assign privileges is enough to enable assignment.
      HasAssignPrivileges = hasAssignAnyJobPrivilege | hasGroupJobAssignPrivilege | hasIndividualJobAssignPrivilege;
      CanUpdateProperties = user.HasPrivilege("UpdateProperties");
    }

    /// <summary>
    /// Any exception from the connection checks is treated as not connected.
    /// </summary>
    internal bool IsWorkflowConnected(string path)
    {
      try
      {
        return WorkflowModule.Current != null &&
          WorkflowModule.GetIsConnected(path) &&
          WorkflowModule.GetWorkflowConfiguration(path) != null;
      }
      catch (Exception) { }
      return false;
    }

    protected override async Task UninitializeAsync()
    {
      await base.UninitializeAsync();
      UninitializeInternal();
      ActivePaneChangedEvent.Unsubscribe(OnPaneChanged);

    }
    
    /// <summary>
    /// A NotConnectedException while unsubscribing is swallowed, so the state is still cleared and
    /// the warning is still raised.
    /// </summary>
    internal void UninitializeInternal()
    {
      try
      {
        if (workflowPane != null && workflowPane.Path != null)
        {
          WorkflowModule.GetManager<ConfigurationManager>(workflowPane.Path).UserUpdated -= JobPropertiesDockPaneViewModel_UserUpdated;
          WorkflowModule.GetWorkflowConfiguration(workflowPane.Path).UsersAndGroupsUpdated -= JobPropertiesDockPaneViewModel_UsersAndGroupsUpdated;
        }
      }
      catch (NotConnectedException)
      { }
      workflowPane = null;
      HasWarning = true;
      ResetValues(true);
    }

    /// <summary>
    /// Each returned pair holds an ID and a job, or null when the job was not found. The checks
    /// below run in order, and the first one that fails decides the job's skip category.
    /// </summary>
    public async Task UpdateJobsAsync()
    {
      List<string> guids = workflowPane.SelectedItems.Select(i => i.JobID).ToList();
      var user = WorkflowModule.GetUser(workflowPane.Path);
      var jobsManager = WorkflowModule.GetManager<JobsManager>(workflowPane.Path);
      var JobsAndIds = await jobsManager.GetJobsAsync(guids);

      List<Job> jobsToUpdate = new List<Job>();
      List<string> JobsNotFound = new List<string>();
      List<string> jobsAreClosed = new List<string>();
      List<string> jobsAreOffline = new List<string>();
      List<string> jobsHaveHolds = new List<string>();
      List<string> userNoPrivileges = new List<string>();
      List<string> jobPropertiesOnlyUpdate = new List<string>();
      List<string> assignmentOnlyUpdate = new List<string>();

      foreach (var jobAndId in JobsAndIds)
      {
        var guid = jobAndId.Item1;
        var job = jobAndId.Item2;
        if (job == null)
        {
          JobsNotFound.Add(guid);
          continue;
        }
        
        if (job.IsJobClosed())
        {
          jobsAreClosed.Add(guid);
          continue;
        }

        // An unavailable job counts as offline only while the pane is connected; otherwise it is
        // still processed.
        if (job.IsUnavailable && WorkflowModule.GetIsConnected(workflowPane.Path))
        {
          jobsAreOffline.Add(guid);
          continue;
        }

        // Jobs with active holds are skipped unless the user has the CanUpdatePropsForHeldJobs
        // privilege.
        if (job.ActiveHolds.Count > 0 && !user.HasPrivilege("CanUpdatePropsForHeldJobs"))
        {
          jobsHaveHolds.Add(guid);
          continue;  
        }

        bool canAssignJob = job.CanUserAssignJob(user);
        bool canUpdateJobProperties = job.CanUpdateJobProperties(user);
        if (!canAssignJob && !canUpdateJobProperties)
        {
          userNoPrivileges.Add(guid);
          continue;
        }

        // Partly permitted jobs are still updated but are listed for the second notification. A
        // job the user may assign but not edit gets only the assignment written and is reported
        // under UpdateAssignmentOnly.
        if (!canAssignJob & canUpdateJobProperties)
          jobPropertiesOnlyUpdate.Add(guid);
        else if (canAssignJob && !canUpdateJobProperties)
          assignmentOnlyUpdate.Add(guid);

        if (canAssignJob && AssignmentType != JobAssignmentType.None)
        {
          // The assignment is written only when an item with a non-null AssignedTo is selected.
          var assignedTo = AssignedItem?.AssignedTo;
          if (assignedTo != null && 
            (AssignmentType == JobAssignmentType.AssignedToUser || AssignmentType == JobAssignmentType.AssignedToGroup))
          {
            job.AssignedType = AssignmentType;
            job.AssignedTo = assignedTo;
          }
          else if (AssignmentType == JobAssignmentType.None)
          {
            job.AssignedType = AssignmentType;
            job.AssignedTo = null;
          }
        }

        // Only fields the panel has set overwrite the job; empty fields leave the job's values
        // unchanged.
        if (canUpdateJobProperties)
        {
          if(SelectedPriority != null)
            job.Priority = SelectedPriority.Value;

          if (StartDate.HasValue)
            job.StartDate = StartDate;

          // The due date is compared with the job's start date, which may have just been set
          // above. Example: the job starts on the 10th, no start date is chosen, and the due date
          // is the 5th, so the due date is not written.
          if (DueDate.HasValue && (!job.StartDate.HasValue || job.StartDate <= DueDate))
            job.DueDate = DueDate;
        }
        // The job is sent even if none of its fields changed.
        jobsToUpdate.Add(job);
      }

      // First notification: one line per skip reason, each formatting the comma-joined IDs and a
      // newline into its resource text.
      var msg = new StringBuilder(); 
      if (JobsNotFound.Count > 0)
        msg.AppendFormat(Properties.Resources.JobsNotFound, string.Join(",", JobsNotFound) + "\n");

      if (jobsAreClosed.Count > 0)
        msg.AppendFormat(Properties.Resources.JobsAreClosed, string.Join(",", jobsAreClosed) + "\n");

      if (jobsAreOffline.Count > 0)
        msg.AppendFormat(Properties.Resources.JobsAreOffline, string.Join(",", jobsAreOffline) + "\n");

      if (jobsHaveHolds.Count > 0)
        msg.AppendFormat(Properties.Resources.JobsHaveHolds, string.Join(",", jobsHaveHolds) + "\n");

      if (userNoPrivileges.Count > 0)
        msg.AppendFormat(Properties.Resources.UserNoUpdateJobsPrivileges, string.Join(",", userNoPrivileges) + "\n");

      if (msg.Length > 0)
      { 
        NotificationManager.AddNotification(new NotificationItem(Guid.NewGuid().ToString(), false, Properties.Resources.ErrorUpdatingJobs, 
          NotificationType.Warning, msg.ToString()));
      }

      // The builder is reused for the partial-update notification.
      msg.Clear();
      if (jobPropertiesOnlyUpdate.Count > 0)
        msg.AppendFormat(Properties.Resources.UpdateJobPropertiesOnly, string.Join(",", jobPropertiesOnlyUpdate) + "\n");

      if (assignmentOnlyUpdate.Count > 0)
        msg.AppendFormat(Properties.Resources.UpdateAssignmentOnly, string.Join(",", assignmentOnlyUpdate) + "\n");

      if (msg.Length > 0)
      {
        NotificationManager.AddNotification(new NotificationItem(Guid.NewGuid().ToString(), false, Properties.Resources.ErrorUpdatingAllJobProperties, 
          NotificationType.Warning, msg.ToString()));
      }

      // When every job was skipped, nothing is sent to the server.
      if (jobsToUpdate.Count == 0)
        return;

      var updatedJobs = await jobsManager.UpdateJobsAsync(jobsToUpdate);
      // Any sent ID missing from the returned IDs is reported as failed. Example: sending A, B and
      // C and getting back A and C reports B.
      var jobsOnlyFound = jobsToUpdate.Select(job => job.ID).ToArray().Except(updatedJobs);
      if (jobsOnlyFound.Count() > 0)
      {
        msg.Clear();
        msg.AppendFormat(Properties.Resources.ErrorUpdatingJobsWithIds, string.Join(",", jobsOnlyFound) + "\n");
        NotificationManager.AddNotification(new NotificationItem(Guid.NewGuid().ToString(), false, msg.ToString(), NotificationType.Warning));
      }       
    }

    /// <summary>
    /// Requires an edit, a bound pane and at least one selected job.
    /// </summary>
    private bool CanUpdateJobs()    
    {
      return IsDirty && workflowPane != null && workflowPane.SelectedItems != null && workflowPane.SelectedItems.Count > 0;
    }
    
    /// <summary>
    /// Setting the fields runs their setters, which mark the panel dirty, so IsDirty = false must
    /// come last. clearAll also removes privileges and empties the cached lists in place.
    /// </summary>
    private void ResetValues(bool clearAll = false)
    {
      AssignmentType = JobAssignmentType.None;
      SelectedPriority = null;
      StartDate = null;
      DueDate = null;

      if (clearAll)
      {
        HasAssignPrivileges = false;
        CanUpdateProperties = false;
        if (assignableUserItems != null)
          assignableUserItems.Clear();
        if (assignableGroupItems != null)
          assignableGroupItems.Clear();
         if (Priorities != null)
          Priorities = new List<JobPriority>();
      }
      IsDirty = false;
    }

    private void SetDirty()
    {
      IsDirty = true;
    }
  }
}

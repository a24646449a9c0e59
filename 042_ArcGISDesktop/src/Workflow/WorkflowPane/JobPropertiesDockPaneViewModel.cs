/*
 * Lets the user edit assignment, priority, start date and due date for the jobs selected in the
 * active workflow pane, then apply those edits to all of them in one batch. The view model binds
 * to the active WorkflowPaneViewModel once its workspace is connected, loads the user's
 * privileges, the assignable users and groups, and the job priorities, and subscribes to
 * configuration events. When a different workflow pane becomes active it unbinds and rebinds.
 * Every edit sets IsDirty, which together with a non-empty selection enables UpdateJobsCommand.
 * Running the command sorts the fetched jobs by why they can't be fully updated, applies the edits
 * the user's privileges allow, posts warning notifications, sends the batch and then resets the
 * edit values.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using ArcGIS.Desktop.Workflow.Models.Exceptions;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ArcGIS.Desktop.Workflow.Models.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Models.ConfigurationManager;

namespace ArcGIS.Desktop.Workflow.WorkflowPane
{
    internal class JobPropertiesDockPaneViewModel : DockPane
    {
        private const string JOB_PROPERTIES_ICON = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/ExportWorkflowMap32.png";

        /// <summary>
        /// The bound workflow pane, or null until InitializeInternalAsync finds a connected active
        /// one and again after UninitializeInternal. Its Path keys every WorkflowModule lookup
        /// here, and its SelectedItems supply the job IDs to update.
        /// </summary>
        private WorkflowPaneViewModel workflowPane = null;

        /// <summary>
        /// True while no workflow pane is active or bound; OnPaneChanged and UninitializeInternal
        /// set it.
        /// </summary>
        private bool hasWarning = false;

        /// <summary>
        /// Set by every edit setter through SetDirty and cleared only at the end of ResetValues; it
        /// gates UpdateJobsCommand.
        /// </summary>
        private bool isDirty = false;

        // Privileges
        private bool hasAssignPrivileges = false;

        /// <summary>
        /// Mirrors the user's UpdateProperties privilege, as read in UpdatePrivileges.
        /// </summary>
        private bool canUpdateProperties = false;

        private JobAssignmentType assignmentType = JobAssignmentType.None;

        private AssignmentComboBoxItem assignedItem = null;

        /// <summary>
        /// Sorted lists built by UpdateUsersAndGroups; AssignmentType decides which one is exposed
        /// through AssignableItems.
        /// </summary>
        private List<AssignmentComboBoxItem> assignableUserItems;

        private List<AssignmentComboBoxItem> assignableGroupItems;

        private bool hasAssignableItems = false;

        /// <summary>
        /// The list currently offered for selection; null when the assignment type is None or
        /// Unassigned.
        /// </summary>
        private IEnumerable<AssignmentComboBoxItem> assignableItems = null;

        private JobPriority selectedPriority = null;

        private IEnumerable<JobPriority> priorities = null;

        /// <summary>
        /// StartDate and DueDate setters keep these ordered so the start never falls after the due
        /// date.
        /// </summary>
        private DateTime? startDate = null;

        private DateTime? dueDate = null;

        private RelayCommand updateJobsCommand;

        public JobPropertiesDockPaneViewModel()
        {
        }

        public bool HasWarning
        {
            get
            {
                return hasWarning;
            }

            internal set
            {
                SetProperty(ref hasWarning, value, () => HasWarning);
            }
        }

        public bool IsDirty
        {
            get
            {
                return isDirty;
            }
            private set
            {
                // SetProperty returns true only when the value actually changed, so the command is
                // re-queried only on a real transition. Dispatcher.Invoke runs
                // RaiseCanExecuteChanged on the UI thread whichever thread changed the flag, and
                // the null check covers changes made before InitializeAsync creates the command.
                if (SetProperty(ref isDirty, value, () => IsDirty))
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        UpdateJobsCommand?.RaiseCanExecuteChanged();
                    });
                }
            }
        }

        public bool HasAssignPrivileges
        {
            get
            {
                return hasAssignPrivileges;
            }

            set
            {
                SetProperty(ref hasAssignPrivileges, value, () => HasAssignPrivileges);
            }
        }

        public bool CanUpdateProperties
        {
            get
            {
                return canUpdateProperties;
            }

            set
            {
                SetProperty(ref canUpdateProperties, value, () => CanUpdateProperties);
            }
        }

        public JobAssignmentType AssignmentType
        {
            get
            {
                return assignmentType;
            }
            set
            {
                // The type is marked dirty and the selected item is cleared even when the same
                // type is set again. Clearing AssignedItem calls SetDirty a second time.
                SetProperty(ref assignmentType, value, () => AssignmentType);
                SetDirty();
                AssignedItem = null;

                // Only user and group assignments have a list to choose from.
                if (assignmentType == JobAssignmentType.AssignedToUser)
                {
                    AssignableItems = assignableUserItems;
                }
                else if (assignmentType == JobAssignmentType.AssignedToGroup)
                {
                    AssignableItems = assignableGroupItems;
                }
                else
                {
                    AssignableItems = null; // The AssignedItem must be explicitly specified
                }
            }
        }

        public AssignmentComboBoxItem AssignedItem
        {
            get
            {
                return assignedItem;
            }
            set
            {
                // The item is marked dirty even when it is being set to null by the AssignmentType
                // setter.
                SetProperty(ref assignedItem, value, () => AssignedItem);
                SetDirty();
            }
        }

        public bool HasAssignableItems
        {
            get
            {
                return hasAssignableItems;
            }
            set
            {
                SetProperty(ref hasAssignableItems, value, () => HasAssignableItems);
            }
        }

        public IEnumerable<AssignmentComboBoxItem> AssignableItems
        {
            get
            {
                return assignableItems;
            }
            set
            {
                SetProperty(ref assignableItems, value, () => AssignableItems);
                // Count() enumerates the sequence, so an empty list gives false just like a null
                // one.
                HasAssignableItems = assignableItems != null && assignableItems.Count() > 0;
            }
        }

        public JobPriority SelectedPriority
        {
            get
            {
                return selectedPriority;
            }
            set
            {
                SetProperty(ref selectedPriority, value, () => SelectedPriority);
                SetDirty();
            }
        }

        public IEnumerable<JobPriority> Priorities
        {
            get
            {
                return priorities;
            }
            set
            {
                SetProperty(ref priorities, value, () => Priorities);
            }
        }

        public DateTime? StartDate
        {
            get
            {
                return startDate;
            }
            set
            {
                // A null value clears the start date without touching the due date.
                if (value.HasValue)
                {
                    // Prevent the start date from being after the due date.
                    if (DueDate.HasValue && DateTime.Compare(value.Value, DueDate.Value) > 0)
                    {
                        // Example: due date is day 10 and the start is set to day 15, so the due
                        // date is first moved to day 15. Because startDate still holds its old
                        // value (at most day 10) at that point, the nested DueDate setter finds no
                        // conflict and does not call back into this setter.
                        DueDate = value;
                    }
                }

                SetProperty(ref startDate, value, () => StartDate);
                SetDirty();
            }
        }

        public DateTime? DueDate
        {
            get
            {
                return dueDate;
            }
            set
            {
                if (value.HasValue)
                {
                    // Prevent the due date from being before the start date.
                    if (StartDate.HasValue && DateTime.Compare(value.Value, StartDate.Value) < 0)
                    {
                        // Example: start date is day 10 and the due date is set to day 5, so the
                        // start date becomes day 5 first. Because dueDate still holds its old
                        // value (at least day 10), the nested StartDate check does not fire, so
                        // the two setters cannot recurse.
                        StartDate = value;
                    }
                }

                SetProperty(ref dueDate, value, () => DueDate);
                SetDirty();
            }
        }

        public RelayCommand UpdateJobsCommand
        {
            get
            {
                return updateJobsCommand;
            }
            set
            {
                SetProperty(ref updateJobsCommand, value, () => UpdateJobsCommand);
            }
        }

        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            await InitializeInternalAsync();

            // The command is created only after InitializeInternalAsync has run. On execution it
            // awaits the batch update and then clears the edit values, which leaves IsDirty false
            // and disables the command until the next edit.
            UpdateJobsCommand = new RelayCommand(async () => { await UpdateJobsAsync(); ResetValues(); },
                () => { return CanUpdateJobs(); },
                false, true);

            // From here on, changes of the active pane rebind the view model through
            // OnPaneChanged.
            ActivePaneChangedEvent.Subscribe(OnPaneChanged);
        }

        private void JobPropertiesDockPaneViewModel_UsersAndGroupsUpdated(object sender, EventArgs e)
        {
            // Rebuilds the user and group lists when the workflow configuration reports new
            // assignable users or groups.
            UpdateUsersAndGroups();
        }

        private void JobPropertiesDockPaneViewModel_UserUpdated(object sender, UserUpdatedEventArgs e)
        {
            UserDetails userUpdated = e.User;
            // Privileges are refreshed only for the logged-in user, or whenever no logged-in user
            // can be found for the bound path.
            if (userUpdated == null) { return; }

            UserDetails loggedInUser = WorkflowModule.GetUser(workflowPane?.Path);

            if (loggedInUser == null || loggedInUser.UserName.Equals(userUpdated.UserName, StringComparison.InvariantCultureIgnoreCase))
            {
                UpdatePrivileges(userUpdated);
            }
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Hiding the pane discards unsaved edits but keeps the binding, privileges and lists.
            ResetValues();
        }

        internal async Task InitializeInternalAsync()
        {
            // Binding happens only when no pane is bound. OnPaneChanged calls UninitializeInternal
            // first so that this runs again for a new pane.
            if (workflowPane == null)
            {
                // Get the workflow pane
                WorkflowPaneViewModel wfPane = FrameworkApplication.Panes.ActivePane as WorkflowPaneViewModel;
                // An inactive, non-workflow or disconnected pane leaves workflowPane null, so a
                // later call can retry the binding.
                if (wfPane == null || !IsWorkflowConnected(wfPane.Path))
                {
                    return;
                }
                workflowPane = wfPane;

                // Get the privileges
                UserDetails user = WorkflowModule.GetUser(workflowPane?.Path);
                if (user != null)
                {
                    UpdatePrivileges(user);
                }

                // UpdateUsersAndGroups reads workflowPane.Path, so it must run after the field is
                // assigned above.
                UpdateUsersAndGroups();

                // Get the job priorities
                ConfigurationManager configManager = WorkflowModule.GetManager<ConfigurationManager>(workflowPane.Path);
                var configPriorities = await configManager.GetJobPrioritiesAsync(false);
                // Priorities are offered in ascending order of their Value.
                Priorities = configPriorities.OrderBy(i => i.Value).ToList();

                // Subscribe to any updates of the assignable users and groups
                configManager.UserUpdated += JobPropertiesDockPaneViewModel_UserUpdated;
                // UninitializeInternal removes these same two handlers.
                WorkflowModule.GetWorkflowConfiguration(workflowPane.Path).UsersAndGroupsUpdated += JobPropertiesDockPaneViewModel_UsersAndGroupsUpdated;
            }
        }

        private void UpdateUsersAndGroups()
        {
            WorkflowConfiguration config = WorkflowModule.GetWorkflowConfiguration(workflowPane.Path);

            // If any of these is missing, the previous lists and the visible selection are left as
            // they were.
            if (config != null && config.AssignableUsers != null && config.AssignableGroups != null)
            {
                // Get the users
                List<AssignmentComboBoxItem> users = new List<AssignmentComboBoxItem>();
                foreach (UserInfo pair in config.AssignableUsers.Values.OrderBy(i => i.FullName))
                {
                    // Each user is shown by full name, but the user name is stored as the
                    // assignment value written to the job.
                    users.Add(new AssignmentComboBoxItem(pair.FullName, JobAssignmentType.AssignedToUser, pair.UserName));
                }

                // Get the groups
                List<AssignmentComboBoxItem> groups = new List<AssignmentComboBoxItem>();
                foreach (GroupInfo pair in config.AssignableGroups.Values.OrderBy(i => i.Name))
                {
                    // Groups use their name both for display and as the assignment value.
                    groups.Add(new AssignmentComboBoxItem(pair.Name, JobAssignmentType.AssignedToGroup, pair.Name));
                }

                // Set them in the view model
                this.assignableUserItems = users;
                this.assignableGroupItems = groups;

                // The visible list is refreshed only for the current user or group type.
                // AssignedItem is left as it is, so it may refer to an item from the previous
                // list.
                if (AssignmentType == JobAssignmentType.AssignedToUser)
                {
                    AssignableItems = assignableUserItems;
                }
                else if (AssignmentType == JobAssignmentType.AssignedToGroup)
                {
                    AssignableItems = assignableGroupItems;
                }
            }
        }

        private void UpdatePrivileges(UserDetails user)
        {
            bool assignAll = user.HasPrivilege("AssignAnyJob");
            bool assignGroups = user.HasPrivilege("GroupJobAssign");
            bool assignUsers = user.HasPrivilege("IndividualJobAssign");

            // Holding any one of the three assignment privileges is enough to show the assignment
            // controls.
            HasAssignPrivileges = assignAll || assignGroups || assignUsers;
            CanUpdateProperties = user.HasPrivilege("UpdateProperties");
        }

        internal bool IsWorkflowConnected(string path)
        {
            try
            {
                // Any exception from these lookups, such as one for an unknown workspace path, is
                // treated as not connected.
                return WorkflowModule.Current != null && WorkflowModule.GetIsConnected(path) && WorkflowModule.GetWorkflowConfiguration(path) != null;
            }
            catch (Exception)
            {
                // Unknown workspace path
            }
            return false;
        }

        protected override async Task UninitializeAsync()
        {
            await base.UninitializeAsync();
            // Handlers are detached and state is reset before the pane-change subscription is
            // dropped.
            UninitializeInternal();
            ActivePaneChangedEvent.Unsubscribe(OnPaneChanged);
        }

        internal void UninitializeInternal()
        {
            try
            {
                // Handlers can only be detached from the workspace they were attached to, which is
                // the bound pane's path.
                if (workflowPane != null)
                {
                    if (workflowPane.Path != null)
                    {
                        WorkflowModule.GetManager<ConfigurationManager>(workflowPane.Path).UserUpdated -= JobPropertiesDockPaneViewModel_UserUpdated;
                        WorkflowModule.GetWorkflowConfiguration(workflowPane.Path).UsersAndGroupsUpdated -= JobPropertiesDockPaneViewModel_UsersAndGroupsUpdated;
                    }
                }
            }
            catch (NotConnectedException)
            {
            }

            workflowPane = null;
            HasWarning = true;
            // Unlike a normal reset, this also clears privileges, the cached user and group lists,
            // and the priorities.
            ResetValues(true);
        }

        public async Task UpdateJobsAsync()
        {
            // Get the user
            var user = WorkflowModule.GetUser(workflowPane.Path);

            var jobsManager = WorkflowModule.GetManager<JobsManager>(workflowPane.Path);
            // The batch covers every job currently selected in the bound workflow pane.
            var jobIDs = workflowPane.SelectedItems.Select(i => i.JobID).ToList();
            // Each result pairs a requested job ID with its job, which is null when the job wasn't
            // found.
            var jobResults = await jobsManager.GetJobsAsync(jobIDs);

            // Get the jobs and verify that they are valid to update
            List<Job> jobsToUpdate = new List<Job>();
            List<string> doesNotExist = new List<string>();
            List<string> jobsClosed = new List<string>();
            List<string> jobsOffline = new List<string>();
            List<string> jobsWithHolds = new List<string>();
            List<string> restrictedJobs = new List<string>();
            List<string> unassignable = new List<string>();
            List<string> nonprioritizable = new List<string>();

            foreach (var result in jobResults)
            {
                string jobId = result.Item1;
                Job job = result.Item2;

                // Verify that the job can be updated
                if (job == null)
                {
                    doesNotExist.Add(jobId);
                    continue; // Can't update jobs that don't exists
                }
                else if (job.IsJobClosed())
                {
                    jobsClosed.Add(jobId);
                    continue; // Can't update jobs that are closed
                }
                else if (job.IsUnavailable && WorkflowModule.GetIsConnected(workflowPane.Path))
                {
                    jobsOffline.Add(jobId);
                    continue; // Can't update offline jobs (not managed by ArcGIS Workflow Manager)
                }
                else if (job.ActiveHolds.Count > 0 && !user.HasPrivilege("CanUpdatePropsForHeldJobs"))
                {
                    jobsWithHolds.Add(jobId);
                    continue; // Can't update jobs that are being held
                }
                else
                {
                    // Verify that the user has privileges to update the job
                    bool canAssign = job.CanUserAssignJob(user);
                    bool canUpdate = job.CanUpdateJobProperties(user);

                    // A job that allows neither assignment nor property updates is rejected
                    // outright.
                    if (!canAssign && !canUpdate)
                    {
                        restrictedJobs.Add(jobId);
                        continue;
                    }

                    // Job updatable, but not assignable
                    if (!canAssign && canUpdate)
                    {
                        nonprioritizable.Add(jobId);
                    }
                    // Job assignable, but not updatable
                    else if (canAssign && !canUpdate)
                    {
                        unassignable.Add(jobId);
                    }

                    if (canAssign)
                    {
                        // A type of None leaves the job's assignment unchanged. So does a user or
                        // group type with no selected item.
                        if (AssignmentType != JobAssignmentType.None)
                        {
                            string newAssignment = AssignedItem?.AssignedTo;
                            if (newAssignment != null && (AssignmentType == JobAssignmentType.AssignedToUser || AssignmentType == JobAssignmentType.AssignedToGroup))
                            {
                                job.AssignedType = this.AssignmentType;
                                job.AssignedTo = newAssignment;
                            }
                            else if (AssignmentType == JobAssignmentType.Unassigned)
                            {
                                job.AssignedType = this.AssignmentType;
                                job.AssignedTo = null;
                            }
                        }
                    }

                    if (canUpdate)
                    {
                        // Any edit left null keeps the job's current value.
                        if (SelectedPriority != null)
                        {
                            job.Priority = SelectedPriority.Value;
                        }

                        if (StartDate != null)
                        {
                            job.StartDate = StartDate;
                        }

                        if (DueDate != null)
                        {
                            // The due date is compared with the job's start date after any new
                            // start date has been applied. Example: the job starts on day 5, no
                            // new start is set and the due date is day 3, so the due date is
                            // skipped and this is not reported.
                            if (job.StartDate == null || job.StartDate <= DueDate)
                            {
                                job.DueDate = DueDate;
                            }
                        }
                    }

                    // The fetched Job objects are changed in place and then sent together in one
                    // UpdateJobsAsync call.
                    jobsToUpdate.Add(job);
                }
            }

            // The first notification gathers the jobs that were rejected outright.
            StringBuilder msg = new StringBuilder();

            if (doesNotExist.Count > 0)
            {
                // Each line formats a resource string with the comma-joined job IDs, and the
                // newline is appended inside the formatted argument.
                msg.AppendFormat(Resources.JobsNotFound, String.Join(",", doesNotExist) + "\n");
            }

            if (jobsClosed.Count > 0)
            {
                msg.AppendFormat(Resources.JobsAreClosed, String.Join(",", jobsClosed) + "\n");
            }

            if (jobsOffline.Count > 0)
            {
                msg.AppendFormat(Resources.JobsAreOffline, String.Join(",", jobsOffline) + "\n");
            }

            if (jobsWithHolds.Count > 0)
            {
                msg.AppendFormat(Resources.JobsHaveHolds, String.Join(",", jobsWithHolds) + "\n");
            }

            if (restrictedJobs.Count > 0)
            {
                msg.AppendFormat(Resources.UserNoUpdateJobsPrivileges, String.Join(",", restrictedJobs) + "\n");
            }

            if (msg.Length > 0)
            {
                // A new Guid gives each notification its own identifier.
                NotificationManager.AddNotification(new NotificationItem(
                System.Guid.NewGuid().ToString(),
                false,
                Resources.ErrorUpdatingJobs,
                NotificationType.Warning,
                msg.ToString()
                ));
            }

            // The same builder is reused for the second notification, which lists jobs that were
            // only partly updated.
            msg.Clear();
            if (nonprioritizable.Count > 0)
            {
                msg.AppendFormat(Resources.UpdateJobPropertiesOnly, String.Join(",", nonprioritizable) + "\n");
            }

            if (unassignable.Count > 0)
            {
                msg.AppendFormat(Resources.UpdateAssignmentOnly, String.Join(",", unassignable) + "\n");
            }

            if (msg.Length > 0)
            {
                NotificationManager.AddNotification(new NotificationItem(
                System.Guid.NewGuid().ToString(),
                false,
                Resources.ErrorUpdatingAllJobProperties,
                NotificationType.Warning,
                msg.ToString()
                ));
            }

            if (jobsToUpdate.Count == 0) 
            { 
                return; // No jobs valid to update
            }

            // Update the jobs
            var invalidIds = (await jobsManager.UpdateJobsAsync(jobsToUpdate));

            // Check if there were any jobs that could not be updated.
            var allJobIds = jobsToUpdate.Select(job => job.ID).ToArray();
            // Example: jobs 101, 102 and 103 are sent and 102 is returned, so updatedIds holds 101
            // and 103. These are posted as one notification formatted with
            // ErrorUpdatingJobsWithIds.
            var updatedIds = allJobIds.Except(invalidIds);
            if (updatedIds.Count() > 0)
            {
                msg.Clear();
                msg.AppendFormat(Resources.ErrorUpdatingJobsWithIds, String.Join(",", updatedIds) + "\n");
                NotificationManager.AddNotification(new NotificationItem(
                    Guid.NewGuid().ToString(),
                    false,
                    msg.ToString(),
                    NotificationType.Warning
                    ));
            }
        }

        private async void OnPaneChanged(PaneEventArgs obj)
        {
            WorkflowPaneViewModel wfPane = obj.IncomingPane as WorkflowPaneViewModel;

            // A non-workflow pane only raises the warning and keeps the current binding, so
            // returning to the same workflow pane does not rebind.
            if (wfPane == null)
            {
                HasWarning = true;
            }
            else 
            {
                // This is a reference comparison: only a different pane instance triggers the full
                // unbind, reset and rebind. HasWarning is cleared afterwards even if the new
                // pane's workspace is not connected and the rebind returned early.
                if (workflowPane != wfPane)
                {
                    // The new one has changed, then initialize
                    UninitializeInternal();
                    await InitializeInternalAsync();
                }

                HasWarning = false;
            }
        }

        private bool CanUpdateJobs()
        {
            // Updating requires unsaved edits, a bound pane and at least one selected job.
            return (IsDirty) && workflowPane != null && workflowPane.SelectedItems != null && workflowPane.SelectedItems.Count > 0;
        }

        private void ResetValues(bool clearAll = false)
        {
            // Each of these setters calls SetDirty. Setting the dates to null skips their
            // cross-adjustment.
            AssignmentType = JobAssignmentType.None;
            SelectedPriority = null;
            StartDate = null;
            DueDate = null;

            if (clearAll)
            {
                HasAssignPrivileges = false;
                CanUpdateProperties = false;

                // Clear the items
                if (assignableUserItems != null) { assignableUserItems.Clear(); }
                if (assignableGroupItems != null) { assignableGroupItems.Clear(); }
                // The user and group lists are emptied in place, while Priorities gets a new empty
                // list so that change notification is raised.
                if (Priorities != null) { Priorities = new List<JobPriority>(); }
            }

            // This must come last because every setter above marks the model dirty again.
            IsDirty = false;
        }

        private void SetDirty()
        {
            IsDirty = true;
        }
    }
}

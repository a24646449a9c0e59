/*
 * Drives the query-based job list of the worker dock pane: two tabs, my jobs and group jobs, each
 * filled by an ad hoc query on the workflow job tables, with the rows written to the parent view
 * model's QueryRows. Assigning SelectedTab reruns the query through RefreshGrid, which awaits
 * ExecuteQuery and then may select a job and clear the filter. SelectTab changes the tab without a
 * reload, so callers can reload once with a job to select. AssignedToCurrentUser checks whether a
 * job shows in either list and may switch tabs to it, and UpdateButtonsAsync pushes execute,
 * complete, help and suspend states to the parent. The constructor runs no query, so
 * InitializeEvents must be called to load the first list.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ArcGIS.Desktop.Workflow.Models.Queries;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Workflow.WorkerPane
{
    internal class WorkerDockPaneQueryViewModel : ViewModelBase, IWorkerDockpaneSearchViewModel
    {
        /// <summary>
        /// Supplies the path, selection, rows and button state used throughout; it must be non-null
        /// before FilterText is set or a query runs.
        /// </summary>
        public WorkerDockPaneViewModel Parent { get; private set; }
        /// <summary>
        /// Filled once in the constructor with exactly one panel per enum value, My Jobs first;
        /// SelectTab relies on this because Single throws on zero or several matches.
        /// </summary>
        private ObservableCollection<WorkerPanePanel> tabs = new ObservableCollection<WorkerPanePanel>();
        private WorkerPanePanel selectedTab;
        private string filterText;

        public ObservableCollection<WorkerPanePanel> Tabs
        {
            get
            {
                return tabs;
            }

        }

        public WorkerPanePanel SelectedTab
        {
            get
            {
                return selectedTab;
            }
            set
            {
                // The query reruns on every assignment, even when the same tab is assigned again.
                // RefreshGrid is async void, so the setter returns before the rows arrive.
                SetProperty(ref selectedTab, value, () => SelectedTab);
                // refresh query
                RefreshGrid();
            }
        }


        public string FilterText
        {
            get
            {
                return filterText;
            }
            set
            {
                // Only an empty string triggers this, and only when nothing is selected but rows
                // exist. RefreshGrid clears the filter to null, which skips this branch.
                if (value == "")
                {
                    if ((Parent.SelectedItem == null) && (Parent.QueryRows != null) && (Parent.QueryRows.Count > 0))
                    {
                        Parent.SelectedItem = Parent.QueryRows[0];
                    }
                }
                SetProperty(ref filterText, value, () => FilterText);
            }
        }

        public bool IsSignedOut
        {
            // Always false for this view model.
            get { return false; }
        }

        public WorkerDockPaneQueryViewModel(WorkerDockPaneViewModel parent)
        {
            Parent = parent;
            tabs.Add(new WorkerPanePanel(Resources.WorkerPaneMyJobs, WorkerPanePanelItem.MyJobs));
            tabs.Add(new WorkerPanePanel(Resources.WorkerPaneGroupJobs, WorkerPanePanelItem.GroupJobs));
            // Sets the backing field, not the property, so building the view model runs no query.
            selectedTab = tabs[0];

        }

        public Task InitializeEvents()
        {
            // select my jobs tab to invoke the actual query
            SelectedTab = Tabs[0];
            return Task.CompletedTask;
        }

        private void SelectTab(WorkerPanePanelItem workerPanelEnum)
        {
            SetProperty(ref selectedTab, tabs.Where((WorkerPanePanel tab) => { return tab.Enum == workerPanelEnum; }).Single(), () => SelectedTab);
        }

        /// <summary>
        /// Returns true when the job belongs to either list, whichever tab is showing. When it
        /// belongs only to the other list, that tab is selected, unless a job is executing.
        /// </summary>
        public bool AssignedToCurrentUser(Job job)
        {
            // The user match ignores case under the current culture, while AssignedToGroup
            // compares group names with exact string equality.
            var assignedToMe = job.AssignedType == JobAssignmentType.AssignedToUser &&
                job.AssignedTo.Equals(WorkflowModule.GetWorkflowUsername(Parent.Path), StringComparison.CurrentCultureIgnoreCase);
            var assignedToMyGroup = AssignedToGroup(job);

            string jobNotFoundFormat = "";
            string jobToSelect = null;
            switch (SelectedTab.Enum)
            {
                case WorkerPanePanelItem.MyJobs:
                    // if we find job in group jobs, switch tab
                    if (!assignedToMe && assignedToMyGroup && !Parent.IsExecuting)
                    {
                        jobToSelect = job.ID;
                        // SelectTab sets the backing field directly, so the SelectedTab setter's
                        // refresh is bypassed here and the grid is reloaded once, selecting the job.
                        SelectTab(WorkerPanePanelItem.GroupJobs);
                        RefreshGrid(jobToSelect);
                    }
                    // The message format is set even when the tab switches, but it is only used
                    // when the job is in neither list.
                    jobNotFoundFormat = Resources.WorkerPaneJobNotAssignedUser;
                    break;
                case WorkerPanePanelItem.GroupJobs:
                    // if we find job in my jobs, switch tab
                    if (!assignedToMyGroup && assignedToMe && !Parent.IsExecuting)
                    {
                        jobToSelect = job.ID;
                        SelectTab(WorkerPanePanelItem.MyJobs);
                        RefreshGrid(jobToSelect);
                    }
                    jobNotFoundFormat = Resources.WorkerPaneJobNotAssignedGroup;
                    break;
                default:
                    break;
            }

            // no job found? refresh grid and show warning label
            var jobFound = assignedToMe || assignedToMyGroup;
            // Example: with My Jobs showing and nothing executing, a job assigned only to the
            // user's group switches to Group Jobs, the grid reloads selecting it, and true is
            // returned. A job in neither list leaves jobToSelect null, so the grid reloads with
            // the filter kept, the warning names the job, and false is returned.
            if (!jobFound)
            {
                RefreshGrid(jobToSelect, false);
                Parent.NotificationLabel = string.Format(jobNotFoundFormat, job.Name);
                Parent.HasWarning = true;
            }
            return jobFound;
        }

        internal bool AssignedToGroup(Job job)
        {
            var mgr = WorkflowModule.GetManager<ConfigurationManager>(Parent.Path);

            var user = WorkflowModule.GetUser(Parent.Path);
            // A missing user or group list counts as not assigned to any group.
            if ((user != null) && (user.Groups != null))
            {
                foreach (var group in user.Groups)
                {
                    if (group == job.AssignedTo)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public async Task UpdateButtonsAsync()
        {
            // These defaults hold when there is no current job: both buttons disabled, with the
            // no-current-job tooltip.
            Tuple<bool, string> canExecuteTuple = new Tuple<bool, string>(false, Resources.NoCurrentJob);
            Tuple<bool, string> canCompleteTuple = new Tuple<bool, string>(false, Resources.NoCurrentJob);
            bool canOpenStepHelpResult = false;
            var job = Parent.CurJob;
            if (job != null)
            {
                if (Parent.IsExecuting)
                {
                    // For a pausable running job, complete stays enabled and execute is enabled
                    // unless ProceedToNext is set.
                    if (Parent.CanPause)
                    {
                        canExecuteTuple = Parent.ProceedToNext ?
                            new Tuple<bool, string>(false, Resources.JobAlreadyExecuting) :
                            new Tuple<bool, string>(true, null);
                        canCompleteTuple = new Tuple<bool, string>(true, null);
                    }
                    else
                    {
                        canCompleteTuple = canExecuteTuple = new Tuple<bool, string>(false, Resources.JobAlreadyExecuting);
                    }
                }
                else if (!String.IsNullOrEmpty(job.UnavailableBy) && !WorkflowModule.IsOffline)
                {
                    canCompleteTuple = canExecuteTuple = new Tuple<bool, string>(false, Resources.JobCurrentlyOffline);
                }
                else
                {
                    // The job decides for the selected step; with no step selected a null step ID
                    // is passed.
                    canExecuteTuple = job.CanExecuteStepInternal(Parent.SelectedStep?.StepID, true);
                    canCompleteTuple = await job.CanCompleteStepAsync(Parent.SelectedStep?.StepID, true);
                }

                if (Parent.SelectedStep != null && Parent.SelectedStep.StepID != null && Parent.StepInfo != null &&
                    Parent.StepInfo.TryGetValue(Parent.SelectedStep.StepID, out var wfDetails))
                {
                    // A null wfDetails yields false, since a lifted comparison with null is false.
                    canOpenStepHelpResult = wfDetails?.StepDescriptionType > 0;
                }
            }

            Parent.CanExecute = canExecuteTuple.Item1;
            Parent.CanComplete = canCompleteTuple.Item1;
            Parent.CanOpenStepHelp = canOpenStepHelpResult;
            Parent.ExecuteToolTip = canExecuteTuple.Item2;
            Parent.CompleteToolTip = canCompleteTuple.Item2;
            // No selected row means suspend is hidden.
            Parent.ShowSuspend = Parent.SelectedItem?.IsSuspendable ?? false;
        }

        /// <summary>
        /// Switches tabs without the setter's reload, then reloads once so the given job can be
        /// selected.
        /// </summary>
        public void SelectMyJobsTab(string selJob)
        {
            SelectTab(WorkerPanePanelItem.MyJobs);
            RefreshGrid(selJob);
        }

        public void RefreshGrid(bool clearFilter = true)
        {
            RefreshGrid(null, clearFilter);
        }

        /// <summary>
        /// Exceptions are caught here because callers cannot await an async void method; any
        /// failure or a lost connection leaves QueryRows null.
        /// </summary>
        private async void RefreshGrid(string jobToSelect, bool clearFilter = true)
        {
            try
            {
                if (WorkflowModule.IsConnected)
                {
                    await ExecuteQuery(SelectedTab.Enum);
                    if (jobToSelect != null)
                    {
                        Parent.SelectJob(jobToSelect);
                    }
                }
                else
                {
                    Parent.QueryRows = null;
                }
            }
            catch (Exception)
            {
                Parent.QueryRows = null;
            }

            // The filter is kept when the list is empty or the caller passes false.
            if ((Parent.NumJobs != 0) && clearFilter)
            {
                // clear filter
                FilterText = null;
            }
        }

        internal async Task ExecuteQuery(WorkerPanePanelItem enumValue)
        {
            JobsManager jobsManager = WorkflowModule.GetManager<JobsManager>(Parent.Path);
            ConfigurationManager configMgr = WorkflowModule.GetManager<ConfigurationManager>(Parent.Path);

            QueryResult queryResult;
            try
            {
                Query adhocQuery = new Query();
                // The descriptions and field names are parallel six-item lists in the same order,
                // so a column must be added to both.
                adhocQuery.FieldDescriptions = "ID,Name,Due Date,Priority,Unavailable By,Sorting";
                adhocQuery.FieldNames = "JTX_JOBS.JOB_ID,JTX_JOBS.JOB_NAME,JTX_JOBS.DUE_DATE,JTX_PRIORITY.NAME,JTX_JOBS.UNAVAILABLE_BY,JTX_JOBS.PRIORITY";
                adhocQuery.Tables = "JTX_JOBS,JTX_PRIORITY";
                var username = WorkflowModule.GetWorkflowUsername(Parent.Path);

                if (enumValue == WorkerPanePanelItem.MyJobs)
                {
                    // Single quotes are doubled so the name stays one SQL literal: a'b becomes
                    // 'a''b'.
                    adhocQuery.WhereClause = "JTX_JOBS.ASSIGNED_TO = '" + username?.Replace("'", "''") + "'";
                }
                else if (enumValue == WorkerPanePanelItem.GroupJobs)
                {
                    var user = await configMgr.GetUserAsync(username);
                    // A user with no groups gets an empty list without a query. A null user throws
                    // here and is handled by the catch below.
                    if (user.Groups.Count < 1)
                    {
                        Parent.QueryRows = new ReadOnlyObservableCollection<WorkerPaneItem>(new ObservableCollection<WorkerPaneItem>());
                        await Parent.UpdateButtonsAsync();
                        return;
                    }
                    // Example: groups A and B'x give IN ('A','B''x').
                    adhocQuery.WhereClause = "JTX_JOBS.ASSIGNED_TO IN ('" + string.Join("','", user.Groups.Select(group => group?.Replace("'", "''")).ToArray()) + "')";
                }
                else
                    return; // one of the tabs must be selected

                // Joins each job to its priority row by level and leaves out jobs whose stage is
                // 5.
                adhocQuery.WhereClause += " AND JTX_JOBS.PRIORITY = JTX_PRIORITY.PRIORITY_LEVEL AND JTX_JOBS.STAGE <> 5";
                queryResult = await jobsManager.ExecuteQueryAsync(adhocQuery);
            }
            catch (Exception ex)
            {
                // On failure the message is shown, the list is emptied and the buttons are
                // recomputed, so stale rows never remain.
                DialogHelper.ShowDialog(Resources.Error, ex.Message, MessageType.Error);
                Parent.QueryRows = new ReadOnlyObservableCollection<WorkerPaneItem>(new ObservableCollection<WorkerPaneItem>());
                await Parent.UpdateButtonsAsync();
                return;
            }

            var fillData = Parent.ParseQueryResults(queryResult);
            if (fillData != null && fillData.Count > 0)
            {
                foreach (var fill in fillData)
                {
                    // A row is marked executing when its job ID is among the executing-jobs map
                    // values; a null map counts as not executing.
                    fill.IsExecuting = WorkflowModule.GetExecutingJobs(Parent.Path)?.ContainsValue(fill.JobID) ?? false;
                }
            }

            Parent.QueryRows = new ReadOnlyObservableCollection<WorkerPaneItem>(fillData);
            await Parent.UpdateButtonsAsync();
        }

        public void AddExecutingPaneJob(string jobId)
        {
        }

        public void RemoveExecutingPaneJob(string jobId)
        {
        }
    }
}

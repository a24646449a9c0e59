/*
 * Supplies the job-search half of the worker dock pane: it builds three default job searches for
 * the signed-in workflow user, runs the selected one and pushes the parsed rows into the parent
 * pane, then works out whether the execute and complete buttons are enabled and what their
 * tooltips say. Selecting a query sets the search text and starts a refresh, and each search ends
 * by updating the buttons. Sign-on events and the initial sign-on check go through
 * UpdateLoginState, which disconnects server connections on sign-out and repopulates or reconnects
 * on sign-in. ExecutingPaneJobs records the job IDs running in this pane, and the button logic
 * uses it to tell them apart from jobs running elsewhere.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Workflow;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ArcGIS.Desktop.Workflow.Models.Queries;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Models.ConfigurationManager;

namespace ArcGIS.Desktop.Internal.Workflow.WorkerPane
{
	/// <summary>
	/// Worker Manager Tools Dock Pane view model.
    /// 
	/// </summary>
	internal class WorkerDockPaneSearchViewModel : ViewModelBase, IWorkerDockpaneSearchViewModel
	{
		#region Properties
		public WorkerDockPaneViewModel Parent { get; private set; }

		private List<SavedSearchItem> defaultSearches = new List<SavedSearchItem>();

		public List<SavedSearchItem> DefaultSearches
		{
			get { return this.defaultSearches; }
		}

		/// <summary>
		/// Jobs that are executing in a pane.
		/// Key is jobID
		/// </summary>
		internal HashSet<string> ExecutingPaneJobs { get; private set; } = new HashSet<string>();

		private SavedSearchItem selectedQuery;
	    public SavedSearchItem SelectedQuery
	    {  
		    get { return this.selectedQuery; } 
		    set
		    {
			    // SetProperty is true only when the value really changes, so choosing the same
			    // query again does not start a second search.
			    if (this.SetProperty(ref selectedQuery, value, () => SelectedQuery))
			    {
				    // Clearing the selection empties the search text but leaves the grid as it
				    // was.
				    if (value == null)
				    {
					    this.SearchText = "";
						return;
				    }

					this.SearchText = value.Q;
				    this.RefreshGrid();
			    }
			}
		}

	    private string searchText;
	    public string SearchText
	    {
		    get { return this.searchText; }
		    set { this.SetProperty(ref searchText, value, () => SearchText); }
	    }

	    private bool isSignedOut;
	    public bool IsSignedOut
	    {
		    get { return this.isSignedOut; }
		    set
		    {
			    this.SetProperty(ref isSignedOut, value, () => IsSignedOut);
			    // Runs even when the value did not change, so the parent's view-enabled flag is
			    // always recomputed from both the connection and the sign-on state.
			    this.Parent.ViewEnabled = !this.Parent.IsDisconnected && !IsSignedOut;
			}
	    }
		#endregion

		public WorkerDockPaneSearchViewModel(WorkerDockPaneViewModel parent)
		{
			this.Parent = parent;
			// Sign-on changes raised after construction go to OnSignOn, which calls the same
			// UpdateLoginState as InitializeEvents.
			AGOLSignOnEvent.Subscribe(OnSignOn, false);
		}

		public async Task InitializeEvents()
		{
			// get signon state
			var sign = (FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule).GetSignOn();
			var activePortal = await SignOn.GetActivePortalAsync();
			await UpdateLoginState(sign, activePortal);

			// create the default searches
			this.PopulateSearchCombo();
			// PopulateSearchCombo always adds three items, so index 0 exists; it is the all-jobs
			// search, and selecting it through the property runs the first RefreshGrid.
			this.SelectedQuery = this.defaultSearches[0];
		}

		/// <summary>
		/// Async void, so callers cannot await it; any exception from the search is caught here and
		/// the grid is cleared by setting QueryRows to null.
		/// </summary>
		public async void RefreshGrid(bool clearFilter = true)
		{
			try
			{
				if (WorkflowModule.IsConnected)
				{
					await ExecuteSearch();
				}
				else
				{
					this.Parent.QueryRows = null;
				}

			}
			catch (Exception)
			{
				this.Parent.QueryRows = null;
			}
		}

		public void SelectMyJobsTab(string selJob)
		{
		}

		// Returns single assigned step to current user, not group
		private bool StepAssignedToUser(CurrentStep step)
		{
			// The username comparison uses the current culture and ignores case, and group
			// assignments never count as a match.
			return step.AssignedType == JobAssignmentType.AssignedToUser && 
			       step.AssignedTo != null && 
			       step.AssignedTo.Equals(WorkflowModule.GetWorkflowUsername(this.Parent.Path), StringComparison.CurrentCultureIgnoreCase);
		}
		
		public bool AssignedToCurrentUser(Job job)
		{
			// The return value is true when any current step is assigned directly to the user,
			// whichever query is selected.
			var singleUser = job.CurrentStepInfo.FirstOrDefault(StepAssignedToUser);
			var group = AssignedToGroup(job);

			string formatMessage = "";
			bool copy = singleUser != null;
			bool doRefresh = false;

			// Only the "my jobs" and "my group jobs" searches refresh and warn. For example, if a
			// job in the "my jobs" list now has no step assigned to the user, the grid is reloaded
			// and the warning label shows the job name.
			if (SelectedQuery.Name.Equals(Properties.Resources.WorkerPaneMyJobsSearch))
			{
				formatMessage = Properties.Resources.WorkerPaneJobNotAssignedUser;
				doRefresh = singleUser == null;
			}
			else if (SelectedQuery.Name.Equals(Properties.Resources.WorkerPaneMyGroupJobsSearch))
			{
				formatMessage = Properties.Resources.WorkerPaneJobNotAssignedGroup;
				doRefresh = !group;
			}
			else
			{
				return copy;
			}

			if (doRefresh)
			{
				this.RefreshGrid(false);
				Parent.NotificationLabel = String.Format(formatMessage, job.Name);
				Parent.HasWarning = true;
			}

			return copy;
		}

		internal bool AssignedToGroup(Job job)
		{
			if (job.AssignedType == JobAssignmentType.AssignedToGroup)
			{
				var configMan = WorkflowModule.GetManager<ConfigurationManager>(this.Parent.Path);
				var user = WorkflowModule.GetUser(this.Parent.Path);
				if (user != null && user.Groups != null)
				{
					foreach ( var group in user.Groups)
					{
						// Group names are matched with string equality, which is case-sensitive,
						// unlike the username check in StepAssignedToUser.
						if (group == job.AssignedTo)
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		public async Task UpdateButtonsAsync()
		{
			// Both results start as disabled with the "no current job" tooltip, which is what
			// stays when the parent has no current job.
			var canExecuteTuple = new Tuple<bool, string>(false, Properties.Resources.NoCurrentJob);
			var canCompleteTuple = new Tuple<bool, string>(false, Properties.Resources.NoCurrentJob);

			var curJob = this.Parent.CurJob;
			if (curJob != null)
			{
				// The checks run in a fixed order and the first match wins. Executing is checked
				// first, then closed, then done-working, then a missing selected step, then the
				// user assignment.
				if (this.Parent.IsExecuting)
				{
					// A job running in this pane can still be completed if its selected step is
					// assigned to the user. A job running anywhere else blocks both buttons.
					if (ExecutingPaneJobs.Contains(curJob.ID))
					{
						canExecuteTuple = new Tuple<bool, string>(false, Properties.Resources.JobAlreadyExecuting);
						
						// Checking for user assignment as additional criteria
						if (this.Parent.SelectedStep == null)
						{
							canCompleteTuple = new Tuple<bool, string>(false, Properties.Resources.NotSingleStep);
						}
						else if (!StepAssignedToUser(this.Parent.SelectedStep))
						{
							canCompleteTuple = new Tuple<bool, string>(false, Properties.Resources.JobNotAssignedToCurrent);
						}
						else
						{
							canCompleteTuple = new Tuple<bool, string>(true, null);
						}
					}
					else
					{
						// executing elsewhere
						canExecuteTuple = new Tuple<bool, string>(false, Properties.Resources.JobExecutingByOther);
						canCompleteTuple = new Tuple<bool, string>(false, Properties.Resources.JobExecutingByOther);
					}
				}
				else if (curJob.Stage == JobStage.Closed)
				{
					canExecuteTuple = canCompleteTuple = new Tuple<bool, string>(false, Properties.Resources.JobIsClosed);
				}
				else if (curJob.Stage == JobStage.DoneWorking)
				{
					canExecuteTuple = canCompleteTuple = new Tuple<bool, string>(false, Properties.Resources.JobIsDoneWorking);
				}
				else if (this.Parent.SelectedStep == null)
				{
					canExecuteTuple = canCompleteTuple = new Tuple<bool, string>(false, Properties.Resources.NotSingleStep);
				}
				else if (!StepAssignedToUser(this.Parent.SelectedStep))
				{
					// Disable if has been reassigned to a different user for selected step (job)
					canExecuteTuple = canCompleteTuple = new Tuple<bool, string>(false, Properties.Resources.JobNotAssignedToCurrent);
				}
				else
				{
					canExecuteTuple = new Tuple<bool, string>(true, null);

					// Execute is enabled at once, but complete waits on the execution manager. If
					// the step cannot be completed yet, complete is disabled with the "step not
					// run" tooltip.
					canCompleteTuple = await WorkflowModule.GetManager<WorkflowExecutionManager>(this.Parent.Path).
						GetStepCanBeCompletedAsync(curJob.ID, this.Parent.SelectedStep.StepID) ? new Tuple<bool, string>(true, null) : new Tuple<bool, string>(false, Properties.Resources.StepNotRun);
				}
			}

			this.Parent.CanExecute = canExecuteTuple.Item1;
			this.Parent.CanComplete = canCompleteTuple.Item1;

			this.Parent.ExecuteToolTip = canExecuteTuple.Item2;
			this.Parent.CompleteToolTip = canCompleteTuple.Item2;
			// Suspend is shown only when an item is selected and that item reports it can be
			// suspended.
			this.Parent.ShowSuspend = this.Parent.SelectedItem != null && this.Parent.SelectedItem.IsSuspendable;
		}

		private async void OnSignOn(AGOLSignOnEventArgs e)
		{
			// Async void because it is an event handler, so exceptions from UpdateLoginState are
			// not returned to whoever raised the event.
			await UpdateLoginState(e.SignOn, e.PortalURL);
		}

		private async Task UpdateLoginState(SignOn signOn, string URL)
		{

			var isSignedIn = await signOn.GetIsSignedInAsync(URL, true);
			WorkflowConnectionItem workflowConnectionItem = null;
			try
			{
				// A failed lookup is swallowed and leaves the item null, and the server-path check
				// below then decides whether anything else runs.
				workflowConnectionItem = WorkflowModule.GetConnectionItem(null);	// get current connection item
			}
			catch
			{

			}

			// Do nothing if not a Server connection
			if (!WorkflowModule.IsServerPath(workflowConnectionItem?.Path))
				return;

			if (!isSignedIn)
			{
				this.IsSignedOut = true;
				// Disconnecting on sign-out stops searches from running with stale credentials,
				// because RefreshGrid then clears the grid instead of searching.
				WorkflowModule.Current.Disconnect(workflowConnectionItem?.Path);
			}
			else
			{
				this.IsSignedOut = false;
				if (WorkflowModule.IsConnected)
				{
					this.PopulateSearchCombo();
				}
				else
				{
					// When signed in but not connected, the parent connects instead, and the
					// search list is not rebuilt here.
					await Parent.ConnectInternal();
				}
			}
		}

		internal void PopulateSearchCombo()
		{
			var user = WorkflowModule.GetUser(this.Parent.Path);

			// For example, user "jdoe" in groups "A" and "B" gets "closed:=false assignedTo:=jdoe"
			// and "closed:=false assignedType:=Group assignedTo:=(A,B)".
			string myJobsSearchString = string.Format("closed:=false assignedTo:={0}", user.UserName);
			string myGroupJobsSearchString = string.Format("closed:=false assignedType:=Group assignedTo:=({0})", 
				string.Join(",", user.Groups));

			// Avoid collection changed error by doing a dispatch to popualte the dropdown
			System.Windows.Application.Current.Dispatcher.Invoke(() =>
				{
					this.defaultSearches.Clear();
				}
			);

			this.defaultSearches.Add(new SavedSearchItem(Properties.Resources.WorkerPaneAllJobsSearch, "closed:=false"));
			this.defaultSearches.Add(new SavedSearchItem(Properties.Resources.WorkerPaneMyJobsSearch, myJobsSearchString));
			this.defaultSearches.Add(new SavedSearchItem(Properties.Resources.WorkerPaneMyGroupJobsSearch, myGroupJobsSearchString, string.IsNullOrEmpty(myGroupJobsSearchString) ? 0 : 1000));
		}

		internal async Task ExecuteSearch()
		{
			var jm = WorkflowModule.GetManager<JobsManager>(this.Parent.Path);
			var cman = WorkflowModule.GetManager<ConfigurationManager>(this.Parent.Path);

			QueryResult qr = null;
			ObservableCollection<WorkerPaneItem> items = null;
			
			try
			{
				// All paging and field settings come from the selected item: Start is 0 unless
				// changed, Num is 1000 by default, and results are sorted by priority ascending.
				qr = await jm.ExecuteJobSearchAsync(this.SelectedQuery.Q, this.SelectedQuery.Fields, this.SelectedQuery.SortFields, this.SelectedQuery.Start, this.SelectedQuery.Num);
			}
			catch (Exception exc)
			{
				DialogHelper.ShowDialog(Properties.Resources.Error, exc.Message, Framework.Controls.MessageType.Error);
				// On a failed search the error is shown, the grid gets an empty collection rather
				// than null, and the buttons are still refreshed.
				this.Parent.QueryRows = new ReadOnlyObservableCollection<WorkerPaneItem>(new ObservableCollection<WorkerPaneItem>());
				await this.Parent.UpdateButtonsAsync();
				return;
			}

			items = this.Parent.ParseQueryResults(qr);
			// update execute status
			if (items != null && items.Count > 0)
			{
				foreach (WorkerPaneItem item in items)
				{
					var jobs = WorkflowModule.GetExecutingJobs(this.Parent.Path);
					// The executing-jobs map is searched by value for the job ID, and a null map
					// leaves every item marked as not executing.
					var isExecuting = (jobs)?.ContainsValue(item.JobID);
					item.IsExecuting = isExecuting == null ? false : (bool)isExecuting;
				}
			}
			this.Parent.QueryRows = new ReadOnlyObservableCollection<WorkerPaneItem>(items);
			// Buttons are recomputed after every grid update, because the current job and the
			// selected step may have changed with the new rows.
			await this.Parent.UpdateButtonsAsync();
		}

		public void AddExecutingPaneJob(string jobId)
		{
			this.ExecutingPaneJobs.Add(jobId);
		}

		public void RemoveExecutingPaneJob(string jobId)
		{
			this.ExecutingPaneJobs.Remove(jobId);
		}
	}

	/// <summary>
	/// A saved search query that holds the query text, the fields to return, the sort order and the
	/// paging used by ExecuteSearch.
	/// </summary>
	internal class SavedSearchItem
	{
		public string Q;
		public List<string> Fields = new List<string> { "jobId", "jobName", "dueDate", "priority", "unavailableBy", "priority", };
		public List<Tuple<string, string>> SortFields = new List<Tuple<string, string>> { new Tuple<string, string>("priority", "Asc") };
		public int Start;
		public int Num;

		private string name;
		public string Name { get { return this.name; } }

		/// <summary>
		/// Only the text, the display name and the page size are set here; Start stays 0 and Fields
		/// and SortFields keep their defaults.
		/// </summary>
		public SavedSearchItem(string name, string searchText, int num = 1000)
		{
			this.Q = searchText;
			this.name = name;
			this.Num = num;
		}
	}
}

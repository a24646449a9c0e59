/*
 * Per-connection object that ties one workflow repository path to its configuration, helpers and
 * open panes. It records the single workflow pane and one job view per job ID through weak
 * references, and confirms each against FrameworkApplication.Panes before returning it. Opening,
 * closing and renaming run under one lock for the workflow pane and another for job views. A
 * JobsManager event keeps ExecutingJobs current. An action passed to OpenJobView is stored and run
 * once, when that job's view reports activation. Dispose removes the event subscription.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Workflow.Models;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Internal.Workflow;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Internal.Workflow.Utilities;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Mapping;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media.Animation;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Workflow.WorkflowPane;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Core;
using System.Collections.Concurrent;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Models.ConfigurationManager;


namespace ArcGIS.Desktop.Workflow
{
	internal sealed class WorkflowConnectionInternal : IDisposable
	{
		public string Path { get; set; }
		public string PortalPath { get; set; }

		private WorkflowConfiguration workflowConfiguration = new WorkflowConfiguration();

		/// <summary>
		/// Weak references keep this registry from holding panes alive, so an entry can outlive its
		/// pane; every lookup re-checks the live pane collection.
		/// </summary>
		private Dictionary<string, WeakReference<JobViewModel>> jobViews = new Dictionary<string, WeakReference<JobViewModel>>();
		/// <summary>
		/// At most one pending action per job ID; creating the view again replaces any action still
		/// waiting.
		/// </summary>
		private ConcurrentDictionary<string, Action> jobsToExecute = new ConcurrentDictionary<string, Action>();

		private object workflowPaneLockObj = new object();
		private object jobPaneLockObj = new object();

		/// <summary>
		/// Maps job ID to the step ID currently executing; entries are removed when a job's status
		/// returns to None.
		/// </summary>
		internal Dictionary<string, string> ExecutingJobs { get; private set; } = new Dictionary<string, string>();

		private TaskLocker taskLocker = new TaskLocker();
		internal TaskLocker TaskLocker
		{
			get { return taskLocker; }
		}

		/// <summary>
		/// The subscription is made on the manager for the constructor's path. Dispose looks up the
		/// manager by the current Path, which UpdatePathsInViews may have changed.
		/// </summary>
		public WorkflowConnectionInternal(string path)
		{
			Path = path;

			defineAOIHelper = new DefineAOIHelper(this);
			editValidator = new EditValidator(this);

			var jobsManager = WorkflowModule.GetManager<JobsManager>(path);
			jobsManager.JobExecutionStatusChanged += UpdateExecutionStatus;
		}

		private void UpdateExecutionStatus(object sender, JobExecutionStatusChangedEventArgs e)
		{
			// Removing an ID that is not present does nothing, and any other status overwrites the
			// recorded step.
			if (e.ExecutionStatus == ArcGIS.Desktop.Workflow.Models.JobModels.ExecutionStatus.None)
				ExecutingJobs.Remove(e.JobID);
			else
				ExecutingJobs[e.JobID] = e.StepID;
		}

		internal WorkflowConfiguration Configuration
		{
			get { return workflowConfiguration; }
		}

		DefineAOIHelper defineAOIHelper;
		internal DefineAOIHelper DefineAOIHelper
		{
			get { return defineAOIHelper; }
		}

		EditValidator editValidator;
		internal EditValidator EditValidator
		{
			get { return editValidator; }
		}

		WeakReference<WorkflowPaneViewModel> workflowPane = null;
		internal WorkflowPaneViewModel WorkflowPane
		{
			// Returns null if no pane was ever set or the pane has been garbage collected.
			get
			{
				WorkflowPaneViewModel val = null;
				workflowPane?.TryGetTarget(out val);
				return val;
			}
			set
			{
				workflowPane = new WeakReference<WorkflowPaneViewModel>(value);
			}
		}

		public void Dispose()
		{
			defineAOIHelper.Dispose();
			var jobsManager = WorkflowModule.GetManager<JobsManager>(Path);
			jobsManager.JobExecutionStatusChanged -= UpdateExecutionStatus;
		}

		/// <summary>
		/// Awaits uninitialization of the workflow pane and of every job view that is still alive
		/// and open, then empties the job view registry.
		/// </summary>
		internal async Task DisposePanesAsync()
		{
			var wPane = FindWorkflowPane();
			if (wPane != null)
				await wPane.UninitializeInternalAsync();

			foreach (var jobView in jobViews.Values)
			{
				if (jobView.TryGetTarget(out var view))
				{
					if (FrameworkApplication.Panes.FindPane(view.InstanceID) is JobViewModel jView)
						await jView.UninitializeInternalAsync();
				}
			}

			jobViews.Clear();
		}

		/// <summary>
		/// Returns the pane only when the weak target is alive and its InstanceID still resolves to
		/// an open pane. If the target has been collected, or the pane has another type, the
		/// resulting exception is logged and null is returned.
		/// </summary>
		internal WorkflowPaneViewModel FindWorkflowPane()
		{
			try
			{
				if (workflowPane != null)
				{
					WorkflowPaneViewModel val = null;
					workflowPane.TryGetTarget(out val);
					var pane = FrameworkApplication.Panes.FindPane(val.InstanceID);
					return (WorkflowPaneViewModel)pane;
				}
			}
			catch (Exception ex)
			{
				Logger.Log(() =>
				{
					return string.Format("Error finding workflow pane : {0}", ex.Message);
				}, Logger.Priority.HIGH);
			}

			return null;
		}

		/// <summary>
		/// The lock stops two callers from creating two panes. An existing pane is activated, while
		/// a new one is not. The new pane is not recorded here, so FindWorkflowPane finds it only
		/// after WorkflowPane has been set.
		/// </summary>
		internal WorkflowPaneViewModel OpenWorkflowPane(string portalPath)
		{
			WorkflowPaneViewModel pane = null;
			bool needsUpdateAfterCreate = false;

			lock (workflowPaneLockObj)
			{
				pane = FindWorkflowPane();
				if (pane == null)
				{
					var view = CIMViewFactory.CreateWorkflowCIMView(Path, portalPath);
					pane = FrameworkApplication.Panes.Create("esri_workflow_workflowPane", new object[] { view }) as WorkflowPaneViewModel;
					needsUpdateAfterCreate = true;
				}
			}
			if (!needsUpdateAfterCreate)
			{
				pane.Activate();
			}

			return pane;
		}

		/// <summary>
		/// Closes the pane and starts its uninitialization without awaiting it. Returns false when
		/// no pane is open.
		/// </summary>
		internal bool CloseWorkflowPane()
		{
			lock (workflowPaneLockObj)
			{
				var pane = FindWorkflowPane();
				if (pane != null)
				{
					FrameworkApplication.Panes.ClosePane(pane.InstanceID);
					pane.UninitializeInternalAsync();
					pane = null;
					return true;
				}
				else
					return false;
			}
		}

		internal void NotifyWorkflowPaneClosing()
		{
			lock (workflowPaneLockObj)
			{
				var pane = FindWorkflowPane();
				if (pane != null)
					pane.NotifyOfClosing();
			}
		}

		/// <summary>
		/// Returns null when there is no entry, the target has been collected, or the pane is no
		/// longer open.
		/// </summary>
		internal JobViewModel FindJobView(string jobID)
		{
			WeakReference<JobViewModel> view = null;
			jobViews.TryGetValue(jobID, out view);

			if (view != null)
			{
				JobViewModel val = null;
				view.TryGetTarget(out val);

				if (val != null)
				{
					var pane = FrameworkApplication.Panes.FindPane(val.InstanceID);
					return (JobViewModel)pane;
				}
			}

			return null;
		}

		/// <summary>
		/// The new view is registered weakly at once, so a repeat call for the same job finds it.
		/// executeAfterCreated is stored only when a view is created; for an existing view it is
		/// ignored and the view is just activated.
		/// </summary>
		internal JobViewModel OpenJobView(string jobID, string path, string portalPath, Action executeAfterCreated = null)
		{
			bool needsUpdateAfterCreate = false;
			JobViewModel pane = null;

			lock (jobPaneLockObj)
			{
				pane = FindJobView(jobID);

				if (pane == null)
				{
					var view = CIMViewFactory.CreateJobCIMView(jobID.ToString(), path, portalPath);
					pane = FrameworkApplication.Panes.Create("esri_workflow_jobView", new object[] { view }) as JobViewModel;
					jobViews[jobID] = new WeakReference<JobViewModel>(pane);
					needsUpdateAfterCreate = true;
					if (executeAfterCreated != null)
						jobsToExecute[jobID] = executeAfterCreated;
				}
			}

			if (!needsUpdateAfterCreate)
			{
				pane.Activate();
			}

			return pane;
		}

		internal void JobViewCreated(string jobID, JobViewModel pane)
		{
			jobViews[jobID] = new WeakReference<JobViewModel>(pane);
		}

		/// <summary>
		/// TryRemove makes the stored action run at most once, even if the view is activated
		/// repeatedly. An exception from the action is logged rather than propagated.
		/// </summary>
		internal void JobViewActivated(string jobID, JobViewModel pane)
		{
			if (jobsToExecute.TryRemove(jobID, out var actionToExecute))
			{
				try
				{
					actionToExecute.Invoke();
				}
				catch (Exception ex)
				{
					Logger.Log(() =>
					{
						return string.Format("Error running action after job view was created for job {0} : {1}", jobID, ex.Message);
					}, Logger.Priority.HIGH);
				}
			}
		}

		/// <summary>
		/// Refuses to close a job view that is executing: it shows a warning and sets HadError.
		/// Otherwise JobPanes lists the closed job ID, and stays empty when no open view exists.
		/// </summary>
		internal ClosedPanes CloseJobView(string jobID)
		{
			var closedPanes = new ClosedPanes();

			lock (jobPaneLockObj)
			{
				var pane = FindJobView(jobID);
				closedPanes.JobPanes = new List<string>();
				if (pane != null)
				{
					if (pane.IsExecuting)
					{
						Internal.Workflow.Dialogs.DialogHelper.ShowDialog(Internal.Workflow.Properties.Resources.Executing, Internal.Workflow.Properties.Resources.JobExecutingNoCloseView, MessageType.Warning);
						closedPanes.HadError = true;
						return closedPanes;
					}

					FrameworkApplication.Panes.ClosePane(pane.InstanceID);

					closedPanes.JobPanes.Add(jobID);
					if (jobViews.ContainsKey(jobID)) jobViews.Remove(jobID);
					pane.UninitializeInternalAsync();
					pane = null;
				}
			}

			return closedPanes;
		}

		/// <summary>
		/// Every live view is notified of closing before any is closed. Each collected view is then
		/// closed and its uninitialization started without awaiting. Returns the job IDs of the
		/// views that were closed.
		/// </summary>
		internal IList<string> DisposeAllJobViews()
		{
			lock (jobPaneLockObj)
			{
				List<string> tmp = new List<string>();
				List<JobViewModel> panes = new List<JobViewModel>();
				foreach (var viewKVP in jobViews)
				{
					var jobID = viewKVP.Key;
					var jobView = FindJobView(jobID);
					if (jobView != null)
					{
						jobView.NotifyOfClosing();
						panes.Add(jobView);
					}

				}

				foreach (var jobView in panes)
				{
					tmp.Add(jobView.JobID);
					FrameworkApplication.Panes.ClosePane(jobView.InstanceID);
					jobView.UninitializeInternalAsync();
				}

				jobViews.Clear();
				return tmp;
			}
		}

		internal void UpdatePathsInViews(string newName, string newPath)
		{
			// Path is updated first so that the configuration manager lookup below uses the new
			// path.
			Path = newPath;
			lock (workflowPaneLockObj)
			{
				var wPane = FindWorkflowPane();
				if (wPane != null)
				{
					// Only the workflow pane takes the new name as its caption; job views receive
					// the new path alone.
					wPane.Path = newPath;
					wPane.Caption = newName;
					var configMgr = WorkflowModule.GetManager<ConfigurationManager>(Path);
					configMgr.OnRepositoryNameUpdated(this, newName);
				}
			}

			lock (jobPaneLockObj)
			{
				foreach (var jobViewKVP in jobViews)
				{
					var jobID = jobViewKVP.Key;
					var jobPane = FindJobView(jobID);
					if (jobPane != null)
					{
						jobPane.Path = newPath;
					}
				}
			}
		}
	}
}

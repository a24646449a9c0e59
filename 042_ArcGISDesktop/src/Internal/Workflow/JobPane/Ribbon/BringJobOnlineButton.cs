/*
 * Controls a ribbon button that brings the active job view's offline job back online. It follows
 * the active job view through pane events and listens to the jobs manager for updates and
 * execution status changes of that job, recomputing availability each time. UpdateButtonState
 * disables the button in four cases: the module is offline; the user is unknown, or is not the one
 * who took the job offline and lacks the OfflineJobOverride privilege; the job is already online;
 * or the job is executing. A click awaits BringJobOnlineAsync on the tracked view.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow;

namespace ArcGIS.Desktop.Internal.Workflow.JobPane.Ribbon
{
	internal class BringJobOnlineButton : Button
	{
		private JobViewModel jobView;

		public BringJobOnlineButton()
		{
			ActivePaneChangedEvent.Subscribe(OnActivePaneChanged);
			ActivePaneInitializedEvent.Subscribe(OnActivePaneInitialized);

			var pane = FrameworkApplication.Panes.ActivePane;
			if (pane is JobViewModel)
			{
				jobView = (JobViewModel)pane;
				UpdateButtonState();
			}

			this.ListenToJobChanges();
			// After a connection change the module path is passed explicitly, so a tracked view's
			// path is not used for the new subscription.
			WorkflowModule.Current.ConnectionChanged += (s, e) =>
			{
				this.ListenToJobChanges(WorkflowModule.Path);
			};
		}

		

		private void ListenToJobChanges(string path = null)
		{
			// A null path falls back to the tracked view's path, then to the module path.
			if (path == null)
			{
				path = jobView != null ? jobView.Path : WorkflowModule.Path;
			}
			var jobsManager = WorkflowModule.GetManager<ArcGIS.Desktop.Workflow.Models.JobsManager>(path);
			jobsManager.JobUpdated += (s, e) =>
			{
				if (this.jobView != null && this.jobView.JobID == e.JobID)
				{
					this.UpdateButtonState(false, e.Job);
				}
			};
			jobsManager.JobExecutionStatusChanged += (s, e) =>
			{
				if (this.jobView != null && this.jobView.JobID == e.JobID)
				{
					// Any status other than None counts as executing; the event's status is used
					// instead of reading IsExecuting from the view.
					this.UpdateButtonState(false, null, e.ExecutionStatus != ArcGIS.Desktop.Workflow.Models.JobModels.ExecutionStatus.None);
				}
			};
		}

		protected override async void OnClick()
		{
			if (jobView != null)
			{
				await jobView.BringJobOnlineAsync();
			}
		}

		private void OnActivePaneChanged(PaneEventArgs args)
		{
			var pane = args.IncomingPane;
			if (pane is JobViewModel)
			{
				jobView = (JobViewModel)pane;
				UpdateButtonState();
			}
		}

		private void OnActivePaneInitialized(ActivePaneInitializedEventArgs args)
		{
			UpdateButtonState(true);
		}

		private void UpdateButtonState(bool ignoreInitialized = false, ArcGIS.Desktop.Workflow.Models.JobModels.Job currentJob = null, bool? isExecuting = null)
		{
			try
			{
				// Checked first, so module offline mode disables the button even when no job view
				// is tracked.
				if (WorkflowModule.IsOffline)
				{
					Enabled = false;
					DisabledTooltip = Properties.Resources.ErrorBringingJobsOnlineInOfflineMode;
					return;
				}

				if (this.jobView != null)
				{
					if (ignoreInitialized || jobView.Initialized)
					{
						var user = WorkflowModule.GetUser(jobView.Path);
						if (currentJob == null)
						{
							currentJob = jobView.Job;
						}

						// Example: a job made unavailable by user "A" passes this check for
						// current user "a", because the comparison ignores case. Any other user
						// passes only with the OfflineJobOverride privilege, and a null user
						// always fails. This check precedes the online check, so a user without
						// these rights sees the privilege tooltip even for an online job.
						if (currentJob != null && (user == null ||
													(!user.UserName.Equals(currentJob.UnavailableBy, System.StringComparison.CurrentCultureIgnoreCase) &&
													!user.HasPrivilege("OfflineJobOverride"))))
						{
							Enabled = false;
							DisabledTooltip = Properties.Resources.NoOverrideBringJobOnlinePrivilege;
							return;
						}

						if (currentJob != null && !currentJob.IsUnavailable)
						{
							Enabled = false;
							DisabledTooltip = Properties.Resources.JobAlreadyOnline;
							return;
						}

						// An explicit isExecuting from the status event wins; only when it is null
						// is the view's IsExecuting consulted.
						if ((isExecuting.HasValue && isExecuting.Value)
							|| (!isExecuting.HasValue && jobView.IsExecuting))
						{
							Enabled = false;
							DisabledTooltip = Properties.Resources.JobAlreadyExecuting;
							return;
						}
					}
				}
				// Also reached with no job view, or with an uninitialized view when
				// ignoreInitialized is false.
				Enabled = true;
			}
			catch
			{
				// Failures are only logged; Enabled keeps its previous value.
				Models.SupportClasses.Logger.Log(() => $"Unable to update Bring Job Online button state", Models.SupportClasses.LogLevel.WARNING, nameof(UpdateButtonState));
			}
		}
	}

}

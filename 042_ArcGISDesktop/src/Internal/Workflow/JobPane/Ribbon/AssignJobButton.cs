/*
 * Keeps a ribbon button that assigns the active job view's job to the signed-in user enabled only
 * when that assignment applies. The constructor subscribes to active-pane change and
 * initialization events and also adopts a job view that is already active, so the button works
 * whether it is created before or after the pane. Each event and each framework OnUpdate call
 * reruns UpdateButtonState, which applies its checks in a fixed order. A click awaits the
 * assignment and shows any exception in a critical dialog.
 */
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Models.JobModels;

namespace ArcGIS.Desktop.Internal.Workflow.JobPane.Ribbon
{
	internal class AssignJobButton : Button
	{
		/// <summary>
		/// Last job view seen as active; it is replaced only when a job view becomes active, so it
		/// keeps the previous view after another kind of pane takes focus.
		/// </summary>
		private JobViewModel jobView;

		public AssignJobButton()
		{
			ActivePaneChangedEvent.Subscribe(OnActivePaneChanged);
			ActivePaneInitializedEvent.Subscribe(OnActivePaneInitialized);

			var pane = FrameworkApplication.Panes.ActivePane;
			if (pane is JobViewModel)
			{
				jobView = (JobViewModel)pane;
				DisabledTooltip = "";
				UpdateButtonState();
			}
		}

		/// <summary>
		/// Any exception from the assignment is reported here, because an exception escaping an
		/// async void handler would reach no caller.
		/// </summary>
		protected override async void OnClick()
		{
			if (jobView != null)
			{
				try
				{
					await jobView.AssignCurrentJobToUserAsync();
				}
				catch (System.Exception ex)
				{
					DialogHelper.ShowDialog(Resources.Error, ex.Message, MessageType.Critical);
				}
			}
		}

		protected override void OnUpdate()
		{
			UpdateButtonState();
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
			// Passes true so the checks run even if the view's Initialized flag is not yet set
			// when this event arrives.
			UpdateButtonState(true);
		}

		/// <summary>
		/// Checks run in order: no job view, missing privilege, offline job, already assigned to
		/// this user, then executing. The first that applies disables the button with its tooltip
		/// and returns. If neither ignoreInitialized nor Initialized is true, every inner check is
		/// skipped and the button ends enabled.
		/// </summary>
		private void UpdateButtonState(bool ignoreInitialized = false)
		{
			if (jobView == null)
			{
				Enabled = false;
				DisabledTooltip = Resources.NoCurrentJob;
				return;
			}

			if (ignoreInitialized || jobView.Initialized)
			{
				if (!jobView.CanAssignJob)
				{
					Enabled = false;
					DisabledTooltip = Resources.NoAssignJobPrivilege;
					return;
				}
				var job = jobView.Job;
				if (job != null)
				{
					if (jobView.IsOffline)
					{
						Enabled = false;
						DisabledTooltip = Resources.JobAlreadyOffline;
						return;
					}
					else if (!job.IsUnavailable)
					{
						string currentUser = WorkflowModule.GetUser(jobView.Path).UserName;
						string assignedTo = job.AssignedTo;
						// Example: AssignedType AssignedToUser with AssignedTo equal to the user
						// name for the view's path disables the button. The string comparison is
						// ordinal and case-sensitive.
						if ((job.AssignedType == JobAssignmentType.AssignedToUser && assignedTo == currentUser) || !jobView.CanAssignJob)
						{
							Enabled = false;
							DisabledTooltip = Resources.AssignToSelf;
							return;
						}
					}
				}
				// This check also runs when Job is null.
				if (jobView.IsExecuting)
				{
					Enabled = false;
					DisabledTooltip = Resources.JobAlreadyExecuting;
					return;
				}
			}

			Enabled = true;
		}
	}

}

/*
 * Ribbon buttons for the workflow job pane: attachments, diagram navigation, bringing a job online
 * or taking it offline, assigning, executing and completing steps, and refreshing. Most buttons
 * keep a reference to the last active job pane, updated from pane-activation events, and recompute
 * Enabled and DisabledTooltip from job state, user privileges, offline mode and execution status.
 * Several also subscribe to the jobs manager's update and execution-status events for the current
 * connection, and subscribe again whenever the module's connection changes. The execute and
 * complete buttons share a base class that re-checks state in the framework's update callback and
 * picks the step to act on from the executing step or the diagram selection.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.IO;
using System.Windows.Media;
using ArcGIS.Desktop.Workflow.JobPane.JobPanels;
using ArcGIS.Desktop.Workflow.Dialogs;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using Properties = ArcGIS.Desktop.Internal.Workflow.Properties;
using System.Windows;
using DialogHelper = ArcGIS.Desktop.Internal.Workflow.Dialogs.DialogHelper;
using WorkflowViewModel = ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels.WorkflowViewModel;

namespace ArcGIS.Desktop.Workflow.JobPane.Ribbon
{
	#region Job Buttons

	/// <summary>
	/// Toolbar button to open the manage attachments dock pane
	/// </summary>
	internal class ManageAttachments : Button
	{
		/// <summary>
		/// Last job pane seen active; it is replaced only when another job pane becomes active, so
		/// it stays set while a non-job pane is active.
		/// </summary>
		JobViewModel jobView;
		public ManageAttachments()
		{
			ArcGIS.Desktop.Framework.Events.ActivePaneChangedEvent.Subscribe(OnActivePaneChanged, false);
			ArcGIS.Desktop.Core.Events.ActivePaneInitializedEvent.Subscribe(OnActivePaneInitialized, false);
			// The button can be created after a job pane is already active, so the current pane is
			// read here instead of waiting for the next activation event.
			Pane currentPane = FrameworkApplication.Panes.ActivePane;
			if (currentPane is JobViewModel)
			{
				jobView = (JobViewModel)currentPane;
				UpdateButtonStateAsync();
			}
			ListenToJobChanges();

			// A new connection means a different jobs manager, so handlers are attached again for
			// the manager resolved after the change.
			WorkflowModule.Current.ConnectionChanged += (s, e) =>
			{
				ListenToJobChanges();
			};
		}

		/// <summary>
		/// Both handlers ignore events for any job other than the tracked pane's; JobUpdated passes
		/// the event's job so the state is computed from the updated job and not from jobView.Job.
		/// </summary>
		void ListenToJobChanges()
		{
			// Uses the path of the current jobView, or the module's path if no job pane was active
			// when the button was built.
			Models.JobsManager manager = WorkflowModule.GetManager<Models.JobsManager>(jobView?.Path ?? WorkflowModule.Path);
			manager.JobUpdated += (s, e) =>
			{
				if (jobView != null && jobView.JobID == e.JobID)
				{
					UpdateButtonStateAsync(false, e.Job);
				}
			};
			manager.JobExecutionStatusChanged += (s, e) =>
			{
				if (jobView != null && jobView.JobID == e.JobID)
				{
					UpdateButtonStateAsync();
				}
			};
		}

		/// <summary>
		/// OnClick handler
		/// </summary>
		protected override void OnClick()
		{
			// Find yields null here when the dock pane is missing or of another type, and the
			// click then does nothing.
			AttachmentsDockPaneViewModel manageAttachmentsPane = FrameworkApplication.DockPaneManager.Find("esri_workflow_attachmentsDockPane") as AttachmentsDockPaneViewModel;
			if (manageAttachmentsPane == null)
				return;

			// The load is not awaited, so the pane is activated while attachments are still
			// loading.
			manageAttachmentsPane.LoadAttachmentsAsync(jobView.Job, true);
			manageAttachmentsPane.Activate();
		}

		void OnActivePaneChanged(ArcGIS.Desktop.Framework.Events.PaneEventArgs args)
		{
			Pane p = args.IncomingPane;
			// Non-job panes leave jobView unchanged.
			if (p is JobViewModel)
			{
				jobView = (JobViewModel)p;
				UpdateButtonStateAsync();
			}

		}


		void OnActivePaneInitialized(ArcGIS.Desktop.Core.Events.ActivePaneInitializedEventArgs args)
		{
			// Passing true runs the checks even if the pane's Initialized flag is not yet set.
			UpdateButtonStateAsync(true);
		}

		/// <summary>
		/// Update button state... mostly used for busy / disabled indicator
		/// </summary>
		async void UpdateButtonStateAsync(bool ignoreInitialized = false, Models.JobModels.Job currentJob = null)
		{
			// With no pane or job the button keeps whatever Enabled state it already had.
			if (jobView == null || jobView.Job == null)
				return;

			// When the pane is not initialized and ignoreInitialized is false, all checks are
			// skipped and the button ends up enabled.
			if (jobView != null && (ignoreInitialized || jobView.Initialized))
			{
				if (currentJob == null) currentJob = jobView.Job;

				// CanCreateAttachment returns (allowed, reason); the reason becomes the tooltip
				// only when allowed is false.
				Enabled = currentJob.CanCreateAttachment().Item1;
				if (!Enabled)
				{
					DisabledTooltip = currentJob.CanCreateAttachment().Item2;
					return;
				}

				// Even when attachments may be created, the button is disabled when the job has
				// none yet.
				if (!(await currentJob.HasAttachmentsAsync()))
				{
					Enabled = false;
					DisabledTooltip = Properties.Resources.NoAttachments;
					return;
				}
			}

			// Reached when every check passes, or when the checks were skipped for an
			// uninitialized pane.
			Enabled = true;
		}
	}

	/// <summary>
	/// Base toolbar button for navigating the workflow diagram.
	/// </summary>
	internal class NavigationButton : Button
	{
		/// <summary>
		/// Internal so the subclasses can reach the pane; this base class only tracks the pane and
		/// never changes Enabled.
		/// </summary>
		internal JobViewModel jobView;
		public NavigationButton()
		{
			ArcGIS.Desktop.Framework.Events.ActivePaneChangedEvent.Subscribe(OnActivePaneChanged, false);

			Pane currentPane = FrameworkApplication.Panes.ActivePane;
			if (currentPane is JobViewModel)
			{
				jobView = (JobViewModel)currentPane;
			}
		}

		void OnActivePaneChanged(ArcGIS.Desktop.Framework.Events.PaneEventArgs args)
		{
			Pane p = args.IncomingPane;
			if (p is JobViewModel)
			{
				jobView = (JobViewModel)p;
			}
		}
	}


	/// <summary>
	/// Each navigation button forwards its click to the workflow diagram view model of the tracked
	/// pane's selected tab.
	/// </summary>
	internal class FitToWindowButton : NavigationButton
	{
		protected override void OnClick()
		{
			((jobView.SelectedTab.ViewModel as WorkflowViewModel)).FitToWindow();
		}
	}

	internal class ZoomInButton : NavigationButton
	{
		protected override void OnClick()
		{
			((jobView.SelectedTab.ViewModel as WorkflowViewModel)).ZoomIn();
		}
	}

	internal class ZoomOutButton : NavigationButton
	{
		protected override void OnClick()
		{
			((jobView.SelectedTab.ViewModel as WorkflowViewModel)).ZoomOut();
		}
	}

	/// <summary>
	/// Moves the diagram view to the job's current step.
	/// </summary>
	internal class ZoomToCurStepButton : NavigationButton
	{
		protected override void OnClick()
		{
			((jobView.SelectedTab.ViewModel as WorkflowViewModel)).ZoomToCurStep();
		}
	} 

	/// <summary>
	/// Unlike the zoom buttons, this switches the diagram into pan mode instead of changing the
	/// view once.
	/// </summary>
	internal class PanButton : NavigationButton
	{
		protected override void OnClick()
		{
			((jobView.SelectedTab.ViewModel as WorkflowViewModel)).SetMode(WorkflowViewModel.NavigationMode.Pan);
		}
	}

	/// <summary>
	/// Button for bringing a job online.
	/// </summary>
	internal class BringJobOnlineButton : Button
	{
		private JobViewModel jobView;

		public BringJobOnlineButton()
		{
			ArcGIS.Desktop.Framework.Events.ActivePaneChangedEvent.Subscribe(OnActivePaneChanged, false);
			ArcGIS.Desktop.Core.Events.ActivePaneInitializedEvent.Subscribe(OnActivePaneInitialized, false);
			
			Pane currentPane = FrameworkApplication.Panes.ActivePane;
			if (currentPane is JobViewModel)
			{
				jobView = (JobViewModel)currentPane;
				UpdateButtonState();
			}
			ListenToJobChanges();

			// The module's path is passed explicitly so the new connection's path is used even
			// when a job pane with its own path is tracked.
			WorkflowModule.Current.ConnectionChanged += (s, e) =>
			{
				ListenToJobChanges(WorkflowModule.Path);
			};
		}

		void ListenToJobChanges(string path = null)
		{
			// Fallback order: explicit path, then the tracked pane's path, then the module's path.
			if (path == null) path = jobView?.Path ?? WorkflowModule.Path;

			Models.JobsManager manager = WorkflowModule.GetManager<Models.JobsManager>(path);
			manager.JobUpdated += (s, e) =>
			{
				if (jobView != null && jobView.JobID == e.JobID)
				{
					UpdateButtonState(false, e.Job);
				}
			};
			manager.JobExecutionStatusChanged += (s, e) =>
			{
				if (jobView != null && jobView.JobID == e.JobID)
				{
					// Any status other than NotExecuting counts as executing; the event's value is
					// passed so it is used instead of jobView.IsExecuting.
					UpdateButtonState(false, null, e.ExecutionStatus != Models.JobModels.ExecutionStatus.NotExecuting);
				}
			};
		}

		/// <summary>
		/// OnClick handler
		/// </summary>
		protected override async void OnClick()
		{
			// jobView is null only if no job pane has been active since the button was built.
			if (jobView != null)
				await jobView.BringJobOnlineAsync();
		}

		void OnActivePaneChanged(ArcGIS.Desktop.Framework.Events.PaneEventArgs args)
		{
			Pane p = args.IncomingPane;
			if (p is JobViewModel)
			{
				jobView = (JobViewModel)p;
				UpdateButtonState();
			}

		}


		void OnActivePaneInitialized(ArcGIS.Desktop.Core.Events.ActivePaneInitializedEventArgs args)
		{
			UpdateButtonState(true);
		}

		/// <summary>
		/// Update button state... mostly used for busy / disabled indicator
		/// </summary>
		private void UpdateButtonState(bool ignoreInitialized = false, Models.JobModels.Job currentJob = null, bool? isExecuting = null)
		{
			// Any exception is logged and leaves Enabled as it was.
			try
			{
				// Offline mode disables the button whatever pane or job is active.
				if (WorkflowModule.IsOffline)
				{
					Enabled = false;
					DisabledTooltip = Properties.Resources.ErrorBringingJobsOnlineInOfflineMode;
					return;
				}


				if (jobView != null && (ignoreInitialized || jobView.Initialized))
				{
					Models.ConfigItems.UserDetails user = WorkflowModule.GetUser(jobView.Path);
					if (currentJob == null)
						currentJob = jobView.Job;

					if (currentJob != null)
					{
						// Only the user who made the job unavailable, compared case-insensitively
						// (for example "ann" matches "ANN"), or a user with the OfflineJobOverride
						// privilege may bring it online; a null user always disables the button.
						if (user == null || (!user.UserName.Equals(currentJob.UnavailableBy, StringComparison.CurrentCultureIgnoreCase) && !user.HasPrivilege("OfflineJobOverride")))
						{
							Enabled = false;
							DisabledTooltip = Properties.Resources.NoOverrideBringJobOnlinePrivilege;
							return;
						}
					}

					// A job that is not unavailable is already online, so there is nothing to
					// bring back.
					if (currentJob != null && !currentJob.IsUnavailable)
					{
						Enabled = false;
						DisabledTooltip = Properties.Resources.JobAlreadyOnline;
						return;
					}

					// An explicit isExecuting from the status event takes priority; when it is
					// null the pane's IsExecuting is used.
					if ((isExecuting.HasValue && isExecuting.Value) || (!isExecuting.HasValue && jobView.IsExecuting))
					{
						Enabled = false;
						DisabledTooltip = Properties.Resources.JobAlreadyExecuting;
						return;
					}
				}
				// Also reached when there is no tracked pane or the pane is not initialized.
				Enabled = true;
			}
			catch
			{
				Logger.Log(() => "Unable to update Bring Job Online button state", 5, "UpdateButtonState");
			}
		}
	}

	/// <summary>
	/// AssignJobButton will assign job to user.  This button allows
	/// Workflow Administrators to assign jobs to underling Operator.
	/// </summary>
	internal class AssignJobButton : Button
	{
		private JobViewModel jobView;

		public AssignJobButton()
		{
			ArcGIS.Desktop.Framework.Events.ActivePaneChangedEvent.Subscribe(OnActivePaneChanged, false);
			ArcGIS.Desktop.Core.Events.ActivePaneInitializedEvent.Subscribe(OnActivePaneInitialized, false);

			Pane currentPane = FrameworkApplication.Panes.ActivePane;
			if (currentPane is JobViewModel)
			{
				jobView = (JobViewModel)currentPane;
				// The tooltip is cleared before the first state check.
				DisabledTooltip = "";
				UpdateButtonState();
			}
		}

		/// <summary>
		/// OnClick handler
		/// </summary>
		protected override async void OnClick()
		{
			if (jobView != null)
			{
				try
				{
					await jobView.AssignCurrentJobToUserAsync();
				}
				catch (Exception ex)
				{
					DialogHelper.ShowDialog(Properties.Resources.Error, ex.Message);
				}
			}
		}

		/// <summary>
		/// The framework calls OnUpdate repeatedly, so this button is re-evaluated beyond pane
		/// events and needs no jobs-manager subscriptions.
		/// </summary>
		protected override void OnUpdate()
		{
			UpdateButtonState();
		}

		void OnActivePaneChanged(ArcGIS.Desktop.Framework.Events.PaneEventArgs args)
		{
			Pane p = args.IncomingPane;
			if (p is JobViewModel)
			{
				jobView = (JobViewModel)p;
				UpdateButtonState();
			}

		}


		void OnActivePaneInitialized(ArcGIS.Desktop.Core.Events.ActivePaneInitializedEventArgs args)
		{
			UpdateButtonState(true);
		}

		/// <summary>
		/// Update button state... mostly used for busy / disabled indicator
		/// </summary>
		private void UpdateButtonState(bool ignoreInitialized = false)
		{
			// Unlike the other buttons, having no job pane disables this one with a tooltip.
			if (jobView == null)
			{
				Enabled = false;
				DisabledTooltip = Properties.Resources.NoCurrentJob;
				return;
			}

			if (jobView != null && (ignoreInitialized || jobView.Initialized))
			{
				// The assign privilege is checked before any job state.
				if (!jobView.CanAssignJob)
				{
					Enabled = false;
					DisabledTooltip = Properties.Resources.NoAssignJobPrivilege;
					return;
				}

				Models.JobModels.Job j = jobView.Job;
				if (j != null)
				{
					// Offline jobs cannot be assigned.
					if (jobView.IsOffline)
					{
						Enabled = false;
						DisabledTooltip = Properties.Resources.JobAlreadyOffline;
						return;
					}

					// For an available job, assigning is blocked when it is already assigned to
					// the current user.
					if (!j.IsUnavailable)
					{
						string user = WorkflowModule.GetUser(jobView.Path).UserName;
						string assignedTo = j.AssignedTo;

						if ((j.AssignedType == Models.JobModels.JobAssignmentType.AssignedToUser && assignedTo == user) || !jobView.CanAssignJob)
						{
							Enabled = false;
							DisabledTooltip = Properties.Resources.AssignToSelf;
							return;
						}
					}
				}

				// Checked even when the job is null, as long as the pane is initialized.
				if (jobView.IsExecuting)
				{
					Enabled = false;
					DisabledTooltip = Properties.Resources.JobAlreadyExecuting;
					return;
				}
			}
			// Reached when all checks pass or when the pane is not initialized.
			Enabled = true;
		}
	}

	/// <summary>
	/// Relies on the base class OnUpdate to keep Enabled current between clicks.
	/// </summary>
	internal sealed class CompleteStepButton : ExecutionButton
	{
		protected override async void OnClick()
		{
			try
			{
				// Reads the module's current job pane, not a tracked field as the other buttons
				// do.
				JobViewModel jobPane = WorkflowModule.CurrentJobPane;
				Models.JobModels.Job job = jobPane.Job;
				// The state is recomputed before acting, so a click made from a stale Enabled
				// state does nothing.
				await OnUpdateInternalAsync();
				if (Enabled)
				{
					// When PromptAndSave returns true, completion is abandoned.
					if (jobPane.IsDirty && jobPane.PromptAndSave())
						return;

					// Both flags are captured before any await, so the decision below uses state
					// from before the split step was finished.
					bool executing = jobPane.IsExecuting;
					bool proceed = jobPane.ProceedToNext;
					// Cases: not executing completes the step; executing and proceeding only
					// finishes the split step; executing and not proceeding finishes it and then
					// completes the step.
					if (executing)
						await job.FinishSplitExecutionStepAsync(GetSelectedStep(), new string[0]);
					if (!executing || !proceed)
					{
						Models.JobModels.Job curJob = WorkflowModule.CurrentJob;
						if (curJob != null)
							await curJob.CompleteStepAsync(GetSelectedStep());
					}
				}
			}
			catch (Models.Exceptions.UnmetDependendencyException depEx)
			{
				// An unmet dependency is shown as a warning rather than an error.
				DialogHelper.ShowDialog(Properties.Resources.UnmetDependency, depEx.Message, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Warning);
			}
			catch (Models.Exceptions.WorkflowExecutionException ex)
			{
				DialogHelper.ShowDialog(Properties.Resources.Error, ex.Message);
			}
		}

		/// <summary>
		/// Computes the (enabled, tooltip) pair from the current pane and applies it to the button.
		/// </summary>
		protected override async Task OnUpdateInternalAsync()
		{
			Tuple<bool, string> tooltip;
			JobViewModel jobPane = WorkflowModule.CurrentJobPane;
			Models.JobModels.Job job = jobPane?.Job;
			if (jobPane == null || (job == null))
			{
				tooltip = EmptyReason;
			}
			else if (jobPane.IsExecuting && jobPane.CanPause)
			{
				// An executing job that can pause keeps the button enabled, so a click finishes
				// the split step.
				tooltip = new Tuple<bool, string>(true, null);
			}
			else if (jobPane.IsExecuting && !jobPane.CanPause)
			{
				// Executing without pause support disables the button as busy.
				tooltip = BusyReason;
			}
			else
			{
				string user = WorkflowModule.GetUser(jobPane.Path).UserName;
				if (jobPane.IsOffline)
				{
					tooltip = new Tuple<bool, string>(false, Properties.Resources.JobCurrentlyOffline);
				}
				else
				{
					tooltip = await job.CanCompleteStepAsync(GetSelectedStep(), false);
				}
			}

			// Item2 is null in the enabled case, which clears the disabled tooltip.
			Enabled = tooltip.Item1;
			DisabledTooltip = tooltip.Item2;
		}
	}

	/// <summary>
	/// Button for taking a job offline.
	/// </summary>
	internal class TakeJobOfflineButton : Button
	{
		private JobViewModel jobView;

		public TakeJobOfflineButton()
		{
			ArcGIS.Desktop.Framework.Events.ActivePaneChangedEvent.Subscribe(OnActivePaneChanged, false);
			ArcGIS.Desktop.Core.Events.ActivePaneInitializedEvent.Subscribe(OnActivePaneInitialized, false);

			Pane currentPane = FrameworkApplication.Panes.ActivePane;
			if (currentPane is JobViewModel)
			{
				jobView = (JobViewModel)currentPane;
				UpdateButtonState();
			}
			ListenToJobChanges();

			WorkflowModule.Current.ConnectionChanged += (s, e) =>
			{
				ListenToJobChanges(WorkflowModule.Path);
			};
		}

		void ListenToJobChanges(string path = null)
		{
			// Same fallback as the bring-online button: explicit path, tracked pane's path, then
			// module path.
			if (path == null) path = jobView?.Path ?? WorkflowModule.Path;

			Models.JobsManager manager = WorkflowModule.GetManager<Models.JobsManager>(path);
			manager.JobUpdated += (s, e) =>
			{
				if (jobView != null && jobView.JobID == e.JobID)
				{
					UpdateButtonState(false, e.Job);
				}
			};
			manager.JobExecutionStatusChanged += (s, e) =>
			{
				if (jobView != null && jobView.JobID == e.JobID)
				{
					UpdateButtonState(false, null, e.ExecutionStatus != Models.JobModels.ExecutionStatus.NotExecuting);
				}
			};
		}

		/// <summary>
		/// OnClick handler
		/// </summary>
		protected override async void OnClick()
		{
			if (jobView != null)
				await jobView.TakeJobOfflineAsync();
		}

		void OnActivePaneChanged(ArcGIS.Desktop.Framework.Events.PaneEventArgs args)
		{
			Pane p = args.IncomingPane;
			if (p is JobViewModel)
			{
				jobView = (JobViewModel)p;
				UpdateButtonState();
			}

		}


		void OnActivePaneInitialized(ArcGIS.Desktop.Core.Events.ActivePaneInitializedEventArgs args)
		{
			UpdateButtonState(true);
		}

		/// <summary>
		/// Update button state... mostly used for busy / disabled indicator
		/// </summary>
		private void UpdateButtonState(bool ignoreInitialized = false, Models.JobModels.Job currentJob = null, bool? isExecuting = null)
		{
			try
			{
				// Already being in offline mode disables taking another job offline.
				if (WorkflowModule.IsOffline)
				{
					Enabled = false;
					DisabledTooltip = Properties.Resources.AlreadyInOfflineMode;
					return;
				}

				if (jobView != null && (ignoreInitialized || jobView.Initialized))
				{
					Models.ConfigItems.UserDetails user = WorkflowModule.GetUser(jobView.Path);

					// A missing user disables the button just as a missing privilege does.
					if (user == null || !user.HasPrivilege("CanTakeJobsOffline"))
					{
						Enabled = false;
						DisabledTooltip = Properties.Resources.NoTakeJobOfflinePrivilege;
						return;
					}

					if (currentJob == null)
						currentJob = jobView.Job;

					// An unavailable job is treated as already offline.
					if (currentJob != null && currentJob.IsUnavailable)
					{
						Enabled = false;
						DisabledTooltip = Properties.Resources.JobAlreadyOffline;
						return;
					}

					// The event's execution flag takes priority over the pane's IsExecuting, as in
					// the bring-online button.
					if ((isExecuting.HasValue && isExecuting.Value) || (!isExecuting.HasValue && jobView.IsExecuting))
					{
						Enabled = false;
						DisabledTooltip = Properties.Resources.JobAlreadyExecuting;
						return;
					}
				}
				// Reached when all checks pass or when there is no initialized pane.
				Enabled = true;
			}
			catch
			{
				Logger.Log(() => "Unable to update Take Job Offline button state", 5, "UpdateButtonState");
			}
		}
	}

	/// <summary>
	/// Base class for the buttons that involve execution (Execute / Pause / Complet etc).
	/// </summary>
	internal abstract class ExecutionButton : Button
	{
		/// <summary>
		/// Reasons for why the buttons might be disabled.
		/// </summary>
		protected static Tuple<bool, string> EmptyReason = new Tuple<bool, string>(false, Properties.Resources.NoCurrentJob);
		/// <summary>
		/// Shared (enabled, tooltip) pairs used by the derived buttons; each has enabled set to
		/// false.
		/// </summary>
		protected static Tuple<bool, string> BusyReason = new Tuple<bool, string>(false, Properties.Resources.JobAlreadyExecuting);
		protected static Tuple<bool, string> HoldReason = new Tuple<bool, string>(false, Properties.Resources.JobHasHolds);

		/// <summary>
		/// Once an update throws, later updates are skipped and the button stays disabled for the
		/// rest of this object's life.
		/// </summary>
		private bool threwException = false;

		/// <summary>
		/// async void lets the framework callback await the derived check; exceptions are caught
		/// here so the callback does not fail.
		/// </summary>
		protected override async void OnUpdate()
		{
			try
			{
				if (!threwException)
					await OnUpdateInternalAsync();
			}
			catch (Exception)
			{
				Enabled = false;
				threwException = true;
			}
		}

		/// <summary>
		/// Common part of OnUpdate.
		/// </summary>
		protected abstract Task OnUpdateInternalAsync();

		/// <summary>
		/// Gets the currently selected step.
		/// </summary>
		protected string GetSelectedStep()
		{
			JobViewModel pane = WorkflowModule.CurrentJobPane;
			if (pane == null)
				return null;

			// A step recorded as executing for this job takes priority; TryGetValue leaves
			// selectedStep null when the job has no entry.
			WorkflowModule.GetExecutingJobs(pane.Path).TryGetValue(pane.JobID, out string selectedStep);
			// Falls back to the diagram's selected step only when the selected tab shows a
			// workflow diagram, otherwise null is returned.
			if ((selectedStep == null) && (pane.SelectedTab != null) && (pane.SelectedTab.ViewModel is WorkflowViewModel))
			{
				selectedStep = ((WorkflowViewModel)pane.SelectedTab.ViewModel).SelectedStep;
			}
			return selectedStep;
		}
	} 

	/// <summary>
	/// Executes the currently selected step.
	/// </summary>
	internal sealed class ExecuteStepButton : ExecutionButton
	{
		private ImageSource runIcon;
		private ImageSource pauseIcon;

		public ExecuteStepButton()
		{
			// The image configured for the button is kept as the run icon so it can be restored
			// after showing the pause icon.
			runIcon = LargeImage as ImageSource;
			// The as-cast yields null when the resource is missing or is not an image.
			pauseIcon = System.Windows.Application.Current.Resources["GenericPause32"] as ImageSource;
		}

		protected override async void OnClick()
		{
			try
			{
				JobViewModel jobPane = WorkflowModule.CurrentJobPane;
				Models.JobModels.Job job = jobPane.Job;
				// Re-checking first means a click made while the button is not actually allowed
				// does nothing.
				await OnUpdateInternalAsync();
				if (Enabled)
				{
					if (jobPane.IsDirty && jobPane.PromptAndSave())
						return;

					// While a step is executing, the click finishes the split execution instead of
					// starting a new run.
					if (jobPane.IsExecuting)
					{
						await job.FinishSplitExecutionStepAsync(GetSelectedStep(), new string[0]);
					}
					else
					{
						await job.ExecuteStepAsync(GetSelectedStep());
					}
				}
			}
			catch (Models.Exceptions.UnmetDependendencyException depEx)
			{
				DialogHelper.ShowDialog(Properties.Resources.UnmetDependency, depEx.Message, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Warning);
			}
			catch (Models.Exceptions.WorkflowExecutionException ex)
			{
				DialogHelper.ShowDialog(Properties.Resources.Error, ex.Message);
			}
		}

		protected override Task OnUpdateInternalAsync()
		{
			Tuple<bool, string> tooltip;
			JobViewModel jobPane = WorkflowModule.CurrentJobPane;
			Models.JobModels.Job job = jobPane?.Job;
			if (jobPane == null || (job == null))
			{
				tooltip = EmptyReason;
			}
			else if (jobPane.IsExecuting)
			{
				// Only an executing, pausable job that is not proceeding to the next step keeps
				// the button enabled; both other executing cases report busy.
				if (jobPane.CanPause && !jobPane.ProceedToNext)
				{
					tooltip = new Tuple<bool, string>(true, null);
				}
				else if (jobPane.CanPause && jobPane.ProceedToNext)
				{
					tooltip = BusyReason;
				}
				else
				{
					tooltip = BusyReason;
				}
			}
			else if (jobPane.IsOffline)
			{
				tooltip = new Tuple<bool, string>(false, Properties.Resources.JobCurrentlyOffline);
			}
			else
			{
				tooltip = job.CanExecuteStep(GetSelectedStep());
			}

			// The pause icon shows while a pausable step executes; the run icon is restored only
			// if the pause icon is showing, so other images are left alone.
			if ((jobPane != null) && jobPane.IsExecuting && jobPane.CanPause)
			{
				LargeImage = pauseIcon;
			}
			else if (LargeImage == pauseIcon)
			{
				LargeImage = runIcon;
			}

			Enabled = tooltip.Item1;
			DisabledTooltip = tooltip.Item2;

			// The check is synchronous, so a completed task is returned.
			return Task.CompletedTask;
		}
	}

	#endregion

	/// <summary>
	/// Refreshes the job in the active job pane.
	/// </summary>
	internal class RefreshJob : Button
	{
		protected override void OnClick()
		{
			// Uses the active pane directly; the click does nothing when it is not a job pane.
			JobViewModel pane = FrameworkApplication.Panes.ActivePane as JobViewModel;
			if (pane != null)
			{
				try
				{
					pane.RefreshJob(true, true);
				}
				catch (Exception ex)
				{
					DialogHelper.ShowDialog(Properties.Resources.Error, ex.Message);
				}
			}
		}

		protected override void OnUpdate()
		{
			// Enabled follows the module's current job rather than the active pane, so it can
			// differ from what the click acts on.
			if (WorkflowModule.CurrentJob == null)
			{
				Enabled = false;
				return;
			}
			Enabled = true;
		}
	}
}

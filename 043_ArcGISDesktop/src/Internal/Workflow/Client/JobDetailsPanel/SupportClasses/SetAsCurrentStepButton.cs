/*
 * A toolbar button that makes the step selected in the job diagram the job's current step.
 * OnUpdate enables it only when the diagram view model reports both the privilege and an
 * assignment. Otherwise it shows the matching disabled tooltip. OnClickInternal asks the jobs
 * manager to change the step on a background task. It then marks and zooms to the new step in the
 * diagram and reports success or failure as a notification.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel.SupportClasses
{
	internal class SetAsCurrentStepButton : Button
	{
		public IProjectHelper projectHelper { get; set; }

		/// <summary>
		/// Set by the first exception during an update. From then on OnUpdate skips all checks and
		/// the button stays disabled.
		/// </summary>
		private bool threwException = false;

		/// <summary>
		/// Checks to see if the 'set as current step' button should be enabled.
		/// </summary>
		protected override async void OnUpdate()
		{
			try
			{
				if (!threwException)
				{
					await OnUpdateInternalAsync();
				}
			}
			catch (Exception)
			{
				Enabled = false;
				threwException = true;
			}
		}

		/// <summary>
		/// Runs synchronously and always returns an already completed task. It also creates the
		/// default project helper that OnClickInternal later uses for notifications.
		/// </summary>
		protected Task OnUpdateInternalAsync()
		{
			if (projectHelper == null)
				projectHelper = new ProjectHelper();

			var jobDetailsPanel = WorkflowClientModule.WorkflowPane.JobDetailsPanel;

			if (jobDetailsPanel == null) return Task.CompletedTask;

			// The privilege check comes first, so a user lacking both the privilege and an
			// assignment sees the privilege tooltip.
			if (!jobDetailsPanel.JobDiagramTabViewModel.HasSetCurrentStepPrivilege)
			{
				DisabledTooltip = Resources.DiagramContextMenuMissingPrivilege;
				Enabled = false;
			}
			else if (!jobDetailsPanel.JobDiagramTabViewModel.IsAssignedToAStep)
			{
				DisabledTooltip = Resources.DiagramContextMenuNotAssigned;
				Enabled = false;
			}
			else
			{
				Enabled = true;
			}
			return Task.CompletedTask;
		}

		protected override void OnClick()
		{
			OnClickInternal();
		}

		internal async Task OnClickInternal()
		{
			try
			{
				var jobCard = WorkflowClientModule.WorkflowPane.JobDetailsPanel?.SelectedJob;
				if (jobCard is null) return;

				var selectedStepId = WorkflowClientModule.WorkflowPane.JobDetailsPanel.JobDiagramTabViewModel.JobDiagramLogic.DiagramSelectedStep;
				// If the selected step is already among the job's current steps, no request is
				// sent and only a warning is shown.
				bool isCurrent = jobCard.CurrentSteps.Any(s => s.StepId == selectedStepId);
				if (isCurrent)
				{
					projectHelper.ShowNotification(Resources.Warning, Resources.SelectedStepIsAlreadyCurrentStep, "GenericWarning32");
					return;
				}

				// The diagram is updated only after the background call returns. A failure skips
				// the marking and goes to the catch block.
				await WorkflowBackgroundTask.Run(() => WorkflowClientModule.JobsManagerInternal.SetCurrentStep(jobCard.Id, selectedStepId));

				WorkflowClientModule.WorkflowPane.JobDetailsPanel.JobDiagramTabViewModel.JobDiagramLogic.MarkCurrentStep(new() { selectedStepId });
				WorkflowClientModule.WorkflowPane.JobDetailsPanel.JobDiagramTabViewModel.JobDiagramLogic.ZoomToCurrentStep();
				projectHelper.ShowNotification(Resources.Success, Resources.SetCurrentStepSuccessfully, "GenericCheckMark32");
			}
			catch (Exception e)
			{
				Logger.Log(() => "Failed to set the current step: " + e.ToString(), 3);
				projectHelper.ShowNotification(Resources.Error, Resources.UnableToSetCurrentStep, "GenericErrorStop32");
			}
		}
	}
}

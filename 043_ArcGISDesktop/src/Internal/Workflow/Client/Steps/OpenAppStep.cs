/*
 * Runs a workflow step that opens a pane showing a URL, asking the user to confirm first when the
 * URL is not in the allowed link collection from roaming settings. RunStep delegates to
 * RunStepInternal, which builds the pane-opening action and either invokes it directly or passes
 * it to a confirmation dialog. An Error result is reported to the caller as Cancel. FinishStep,
 * StopStep and DeactivateStep each close the same pane on a workflow background task. FinishStep
 * then sends a true response, and StopStep asks the jobs manager to stop the step.
 */
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Internal.Workflow.Client.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.Messages;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ResourceStrings = ArcGIS.Desktop.Internal.Workflow.Client.Properties.Resources;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps
{
	internal class OpenAppStepArgs : StepArgs
	{
		public string Url { get; set; }
	}

	internal class OpenAppStep : IStep
	{
		private const string OpenAppPaneId = "esri_workflow_client_openAppPane";

		private IPaneHelper paneHelper;
		/// <summary>
		/// The getter creates a default PaneHelper on first use if none has been assigned, so the
		/// setter can substitute another IPaneHelper before the step runs.
		/// </summary>
		internal IPaneHelper PaneHelper
		{
			get
			{
				if (this.paneHelper == null)
				{
					this.paneHelper = new PaneHelper();
				}
				return this.paneHelper;
			}
			set
			{
				this.paneHelper = value;
			}
		}

		public bool ValidateStepArgs(StepArgs args)
		{
			return args is OpenAppStepArgs;
		}

		public Task<RunStatus> RunStep(StepArgs stepArgs)
		{
			Logger.Log(() => "Running Open App step ...", 5, "RunStep");

			// The args must be an OpenAppStepArgs, which is exactly what ValidateStepArgs checks.
			OpenAppStepArgs args = stepArgs as OpenAppStepArgs;
			RunStatus response = this.RunStepInternal(args);

			string jobId = args.JobId;
			string stepId = args.StepId;

			Logger.Log(() => "Results from running OpenApp step: " + response.ToString(), 5, "RunStep");
			// Error becomes Cancel, so the step is paused rather than failed. Success and Cancel
			// pass through unchanged.
			if (response == RunStatus.Error)
			{
				Logger.Log(() => "Error sending step response to server, pausing step...", 5, "RunStep");

				return Task.FromResult(RunStatus.Cancel);
			}

			return Task.FromResult(response);
		}

		public Task FinishStep(string jobId, string stepId, string comment = "")
		{
			return WorkflowBackgroundTask.Run(() =>
				{
					// The pane is closed before the true response is sent, so a send failure still
					// leaves the pane closed.
					PaneHelper.ClosePane(OpenAppPaneId, jobId, stepId);
					this.SendStepInfoResponseMessage(jobId, stepId, true);
				});
		}

		public Task StopStep(string jobId, string stepId)
		{
			return WorkflowBackgroundTask.Run(() =>
				{
					PaneHelper.ClosePane(OpenAppPaneId, jobId, stepId);
					((IJobsManager)WorkflowClientModule.JobsManagerInternal).StopSteps(jobId, new List<string>() { stepId });
				});
		}

		public Task DeactivateStep(string jobId, string stepId)
		{
			return WorkflowBackgroundTask.Run(() =>
				{
					PaneHelper.ClosePane(OpenAppPaneId, jobId, stepId);
				});
		}

		/// <summary>
		/// Wraps the result in an OpenAppStepInfoResponseMessage. A send failure is logged and
		/// rethrown, which faults the background task that called it.
		/// </summary>
		internal void SendStepInfoResponseMessage(string jobId, string stepId, bool returnVal)
		{
			StepResponse msg = new StepResponse()
			{
				Message = new OpenAppStepInfoResponseMessage()
				{
					JobId = jobId,
					StepId = stepId,
					OpenAppResponse = returnVal
				}
			};

			try
			{
				WorkflowClientModule.NotificationManagerInternal.SendStepResponse(msg);
			}
			catch (Exception ex)
			{
				Logger.Log(() => $"Error sending step response to server: {ex.Message} : {msg.ToString()}", 3, "SendStepInfoResponseMessage");

				throw;
			}
		}

		private RunStatus RunStepInternal(OpenAppStepArgs args)
		{
			try
			{
				// The action is deferred so one piece of code serves both paths: it is handed to
				// the confirmation dialog with the Proceed label, or invoked at once for allowed
				// URLs.
				var openPaneAction = new Action(() =>
				{
					Logger.Log(() => "Creating open app view", 5, "RunStepInternal");
					PaneHelper.OpenPane(OpenAppPaneId, args.JobId, args.StepId, args.Url);
				});

				if (WorkflowClientModule.RoamingSettingsManager.IsInAllowedLinkCollection(args.Url) == false)
				{
					// Only a false dialog result cancels the step. Any other result falls through
					// to Success.
					if (DialogHelper.ShowConfirmationDialog(ResourceStrings.UrlRedirectHeader, args.Url, ResourceStrings.Proceed, openPaneAction, null, null, ConfirmationIconType.Warning, ResourceStrings.UrlRedirectMessage) == false)
					{
						Logger.Log(() => $"User chose to cancel opening the web url in the dialog. Step Failed. Url: {args.Url}", 3, "RunStepInternal");
						return RunStatus.Cancel;
					}
				}
				else
				{
					openPaneAction.Invoke();
				}
				return RunStatus.Success;
			}
			catch (Exception ex)
			{
				// Any exception from the link check, the dialog or opening the pane ends up here
				// as Error, which RunStep then reports as Cancel.
				Logger.Log(() => $"Error opening the web app: {ex.Message}", 3, "RunStepInternal");
				return RunStatus.Error;
			}
		}
	}
}

/*
 * Implements the ribbon button that runs the selected step of the current job or finishes a
 * running split execution, and swaps its large icon between run and pause. OnUpdateInternalAsync
 * computes availability synchronously and also sets the icon. The click handler calls it again
 * before acting, then prompts to save unsaved changes. It then either finishes the executing step
 * or starts the selected one. Unmet dependencies and execution errors are reported in dialogs.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using System.Windows.Media;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Exceptions;
using MessageType = ArcGIS.Desktop.Internal.Framework.Controls.MessageType;
using ArcGIS.Desktop.Workflow.Models.Exceptions;

namespace ArcGIS.Desktop.Internal.Workflow.JobPane.Ribbon
{
	internal sealed class ExecuteStepButton : ExecutionButton
	{
		/// <summary>
		/// Icon captured from LargeImage at construction and restored once the pause icon is no
		/// longer needed.
		/// </summary>
		private ImageSource runIcon;
		/// <summary>
		/// Looked up by resource key; the as cast yields null if the resource is missing or not an
		/// ImageSource.
		/// </summary>
		private ImageSource pauseIcon;

		protected override async void OnClick()
		{
			try
			{
				var currentJobPane = WorkflowModule.CurrentJobPane;
				var job = currentJobPane.Job;

				//in case it isn't up to date
				await OnUpdateInternalAsync();

				if (Enabled)
				{
					if (currentJobPane.IsDirty)
					{
						if (currentJobPane.PromptAndSave())
						{
							return;
						}
					}

					// While executing, a click finishes the split step with an empty argument
					// array instead of starting another run.
					if (currentJobPane.IsExecuting)
					{
						await job.FinishSplitExecutionStepAsync(GetSelectedStep(), new string[0]);
					}
					else
					{
						await job.ExecuteStepAsync(GetSelectedStep());
					}
				}
			}
			catch (UnmetDependendencyException ex)
			{
				DialogHelper.ShowDialog(Resources.UnmetDependency, ex.Message, MessageType.Warning);
			}
			catch (WorkflowExecutionException ex)
			{
				DialogHelper.ShowDialog(Resources.Error, ex.Message, MessageType.Critical);
			}
		}

		public ExecuteStepButton()
		{
			runIcon = LargeImage as ImageSource;
			pauseIcon = Application.Current.Resources["GenericPause32"] as ImageSource;
		}

		protected override Task OnUpdateInternalAsync()
		{
			Tuple<bool, string> reason;
			var job_pane = WorkflowModule.CurrentJobPane;
			var job = job_pane?.Job;
			if (job_pane != null && job != null)
			{
				//we're already executing
				if (job_pane.IsExecuting)
				{
					// Example: executing, pausable and not proceeding to next enables the button;
					// every other executing combination gives the busy reason.
					if (job_pane.CanPause && !job_pane.ProceedToNext)
					{
						reason = new Tuple<bool, string>(true, null);
					}
					else if (job_pane.CanPause && job_pane.ProceedToNext)
					{
						reason = BusyReason;
					}
					else
					{
						reason = BusyReason;
					}
				}
				else if (job_pane.IsOffline)
				{
					reason = new Tuple<bool, string>(false, Resources.JobCurrentlyOffline);
				}
				else
				{
					reason = job.CanExecuteStep(GetSelectedStep());
				}
			}
			else
			{
				reason = EmptyReason;
			}

			// The pause icon shows whenever a pausable execution is running, independent of the
			// enabled result. The run icon is restored only if the pause icon was showing.
			if (job_pane != null && job_pane.IsExecuting && job_pane.CanPause)
			{
				LargeImage = pauseIcon;
			}
			else if (LargeImage == pauseIcon)
			{
				LargeImage = runIcon;
			}

			Enabled = reason.Item1;
			DisabledTooltip = reason.Item2;
			// Nothing is awaited, so a completed task satisfies the base signature.
			return Task.CompletedTask;
		}
	}

}

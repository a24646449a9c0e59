/*
 * Implements the ribbon button that completes the selected or executing step of the current job.
 * OnUpdateInternalAsync computes availability; the base class calls it from OnUpdate, and the
 * click handler calls it again before acting. A click first lets the pane prompt to save unsaved
 * changes, then finishes a running split execution. It then completes the step, unless a running
 * execution is set to proceed to the next step. Unmet dependencies are shown as warnings and
 * execution errors as critical dialogs.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Exceptions;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using MessageType = ArcGIS.Desktop.Internal.Framework.Controls.MessageType;
using ArcGIS.Desktop.Workflow.Models.Exceptions;

namespace ArcGIS.Desktop.Internal.Workflow.JobPane.Ribbon
{
	internal sealed class CompleteStepButton : ExecutionButton
	{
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
						// A true result from PromptAndSave ends the click without completing the
						// step.
						if (currentJobPane.PromptAndSave())
						{
							return;
						}
					}

					bool wasExecuting = currentJobPane.IsExecuting;
					bool proceed = currentJobPane.ProceedToNext;
					if (wasExecuting)
					{
						await job.FinishSplitExecutionStepAsync(GetSelectedStep(), new string[0]);
					}

					// Example: executing with ProceedToNext true only finishes the split step.
					// Executing with ProceedToNext false finishes it and then completes the step.
					// Not executing just completes it.
					if (!wasExecuting || !proceed)
					{
						// Reads WorkflowModule.CurrentJob again instead of reusing the job
						// captured at the start of the click.
						var currentJob = WorkflowModule.CurrentJob;
						if (currentJob != null)
						{
							await currentJob.CompleteStepAsync(GetSelectedStep());
						}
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

		protected override async Task OnUpdateInternalAsync()
		{
			Tuple<bool, string> reason;
			var job_pane = WorkflowModule.CurrentJobPane;
			var job = job_pane?.Job;
			if (job_pane != null && job != null)
			{
				// While executing, the button stays enabled only if the execution can pause;
				// otherwise the busy reason applies.
				if (job_pane.IsExecuting && job_pane.CanPause)
				{
					reason = new Tuple<bool, string>(true, null);
				}
				else if (job_pane.IsExecuting && !job_pane.CanPause)
				{
					reason = BusyReason;
				}
				else
				{
					var username = WorkflowModule.GetUser(job_pane.Path)?.UserName;
					if (job_pane.IsOffline)
					{
						reason = new Tuple<bool, string>(false, Resources.JobCurrentlyOffline);
					}
					else
					{
						// CanCompleteStepAsync supplies the enabled flag and the tooltip together
						// in one tuple.
						reason = await job.CanCompleteStepAsync(GetSelectedStep(), false);
					}
				}
			}
			else
			{
				reason = EmptyReason;
			}

			Enabled = reason.Item1;
			DisabledTooltip = reason.Item2;
		}
	}

}

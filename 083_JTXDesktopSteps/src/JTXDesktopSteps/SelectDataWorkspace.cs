/*
 * Runs a workflow step that lets the user choose a data workspace for a job, then records the
 * choice and finishes the step. Execute reads the job ID and the current workspace ID and stores
 * that ID in a field. It then queues a dialog on the UI thread and returns null without waiting
 * for it. After the dialog closes, CompleteExecutionAsync compares the choice with the stored ID
 * and updates the job's active database only when the two differ. It then finishes the split step
 * with ReturnCode 1, or with 0 on cancel or failure.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Models;
using JTXDesktopSteps.Properties;
using System;
using System.Windows;
using SelectDataWorkspaceDialogViewModel = ArcGIS.Desktop.Workflow.Dialogs.SelectDataWorkspaceDialogViewModel;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace JTXDesktopSteps
{
	/// <summary>
	/// Step to show a list of data workspaces loaded on the current MapView and set the active/default data workspace
	/// </summary>
	internal class SelectDataWorkspace
	{
		/// <summary>
		/// Set by Execute and read later by CompleteExecutionAsync to decide whether the workspace
		/// really changed.
		/// </summary>
		private string currentWorkspaceID;

		public string[] Execute(string[] args)
		{
			if (!int.TryParse(args[0], out int result))
				throw new ArgumentException(Resources.InvalidJobID);

			currentWorkspaceID = !string.IsNullOrEmpty(args[1]) ? args[1] : "";

			try
			{
				string dataWorkspaceID;
				bool cancelled = false;
				// Outside test mode this is queued on the dispatcher, so the outer catch sees only
				// errors from queuing the work.
				RunOnUIThread(async () =>
				{
					try
					{
						using (var model = new SelectDataWorkspaceDialogViewModel())
						{
							await model.InitializeAsync(WorkflowModule.Path, currentWorkspaceID);
							DialogManager.ShowDialog(model, null, null);
							cancelled = model.Response == SelectDataWorkspaceDialogViewModel.UserResponse.Cancel;
							dataWorkspaceID = model.SelectedDataWorkspace.ID;
						}
					}
					catch (Exception innerEx)
					{
						Logger.Log(() => string.Format("Failed to select data workspace (jobID = {0}) : {1}", result, innerEx.ToString()), 3, "Execute");
						// A dialog failure is treated as a cancel: the workspace stays unchanged
						// and the step ends with ReturnCode 0.
						CompleteExecutionAsync(result, currentWorkspaceID, true);
						return;
					}

					CompleteExecutionAsync(result, dataWorkspaceID, cancelled);
				});
			}
			catch (Exception ex)
			{
				Logger.Log(() => string.Format("Failed to select data workspace (jobID = {0}) : {1}", result, ex.ToString()), 3, "Execute");
				throw;
			}

			return null;
		}

		private async void CompleteExecutionAsync(int jobID, string selectedWorkspaceID, bool cancelled)
		{
			var success = !cancelled;
			var mgr = WorkflowModule.GetManager<JobsManager>(WorkflowModule.Path);
			try
			{
				// With current "A" and choice "B" the database is updated and the step returns 1;
				// choosing "A" skips the update and still returns 1.
				if (!cancelled && currentWorkspaceID != selectedWorkspaceID)
				{
					Logger.Log(() => string.Format("Updating data workspace for jobID={0}, dataWorkspace={1}", jobID, selectedWorkspaceID), 5, "CompleteExecutionAsync");
					await mgr.SetActiveDatabaseAsync(jobID.ToString(), selectedWorkspaceID);
				}
			}
			catch (Exception outerex)
			{
				Logger.Log(() => string.Format("Failed to update data workspace for jobID={0} : {1}", jobID, outerex.ToString()), 5, "CompleteExecutionAsync");
				// if data workspace update fails, set success to false
				success = false;
			}

			try
			{
				Logger.Log(() => "Finishing step execution", 5, "CompleteExecutionAsync");
				await (await mgr.GetJobAsync(jobID.ToString())).FinishSplitExecutionStepAsync(new[] { success ? "/ReturnCode:1" : "/ReturnCode:0" });
				Logger.Log(() => "Finished step execution", 5, "CompleteExecutionAsync");
			}
			catch (Exception ex)
			{
				Logger.Log(() => "Failed to finished step execution: " + ex.ToString(), 5, "CompleteExecutionAsync"); 
				
				DialogHelper.ShowDialog(Resources.Error, ex.Message, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error_OK);
			}
		}

		/// <summary>
		/// Runs the specified action on the UI thread
		/// </summary>
		/// <param name="action">action to run on UI thread</param>
		private static void RunOnUIThread(Action action)
		{
			// In test mode the action runs at once on the calling thread instead of being queued.
			if (FrameworkApplication.TestMode)
			{
				action();
			}
			else
			{
				Application.Current.Dispatcher.BeginInvoke(action);
			}
		}
	}
}

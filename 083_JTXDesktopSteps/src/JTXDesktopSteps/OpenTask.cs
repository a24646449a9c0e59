/*
 * Runs a workflow step that opens a task file from local disk and reports the result back to the
 * job. Execute checks the arguments and hands off to LoadTaskFile, which queues the work on the UI
 * thread and returns at once. So Execute returns null before the task is open. The queued work
 * opens the file through ProjectHelper and then calls CompleteExecutionAsync. That call finishes
 * the split step with a return code and deletes the task file. CloseTask uses the same helper to
 * close a task by its ID.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Models;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Utilities;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Models;
using JTXDesktopSteps.Properties;
using System;
using System.IO;
using System.Threading.Tasks;

namespace JTXDesktopSteps
{
	/// <summary>
	/// Step to open a task defined in the project (i.e. *.pnta/pntx)
	/// </summary>
	internal class OpenTask
	{
		/// <summary>
		/// Created on first read of ProjectHelper; assigning the property replaces the helper for
		/// all later calls.
		/// </summary>
		private IProjectHelper projectHelper;
		internal IProjectHelper ProjectHelper
		{
			get
			{
				if (projectHelper == null)
					projectHelper = new ProjectHelper();

				return projectHelper;
			}
			set
			{
				projectHelper = value;
			}
		}

		public void CanExecute()
		{
			// While the task designer is enabled the step must not run, so the user sees a dialog
			// and the exception stops execution.
			if (ProjectHelper.IsTaskDesignerEnabled())
			{
				DialogHelper.ShowDialog(Resources.Error, Resources.ErrorTaskDesignerOpen, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error_OK);
				throw new Exception(Resources.ErrorTaskDesignerOpen);
			}
		}

		public string[] Execute(string[] args)
		{
			// Expected arguments: job ID, task file name, task file path, optional task name; for
			// example { "12", "a.pntx", "C:\\t\\a.pntx" } opens the default task of job 12.
			if (!int.TryParse(args[0], out int result))
				throw new ArgumentException(Resources.InvalidJobID);

			string taskFileName = args.Length > 1 ? args[1] : null;
			string taskFilePath = args.Length > 2 ? args[2] : null;
			string taskName = args.Length > 3 ? args[3] : null;

			if (string.IsNullOrEmpty(taskFileName))
				throw new ArgumentNullException("taskFileName");
			if (string.IsNullOrEmpty(taskFilePath))
				throw new ArgumentNullException("taskFilePath");

			// The load runs later on the UI thread, so the step's outcome is reported by
			// CompleteExecutionAsync and not through this return value.
			LoadTaskFile(result, taskFileName, taskFilePath, taskName);

			return null;
		}

		internal void CloseTask(string[] args)
		{
			// Arguments here are the job ID and then the task ID, which ProjectHelper.CloseTask
			// parses as a Guid.
			if (args == null || !int.TryParse(args[0], out int jobID))
				throw new ArgumentException(Resources.InvalidJobID);

			string taskID = args.Length > 1 ? args[1] : null;
			if (string.IsNullOrWhiteSpace(taskID))
				throw new ArgumentNullException("taskID");

			ThreadUtilities.BeginExecuteOnUI(async () =>
			{
				// A false result is only logged; nothing is shown to the user and no exception
				// reaches the caller.
				if (!await ProjectHelper.CloseTask(taskID))
					Logger.Log(() => string.Format("Failed to close task from project (job ID = {0}, task ID = {1})", jobID, taskID), 3, "CloseTask");
			});
		}

		/// <summary>
		/// Loads a task file from local disk and completes step execution
		/// </summary>
		internal void LoadTaskFile(int jobID, string taskFileName, string taskFilePath, string taskName)
		{
			ThreadUtilities.BeginExecuteOnUI(async () =>
			{
				bool success = await ProjectHelper.LoadTaskFile(taskFileName, taskFilePath, taskName);
				// Completion waits for the load, so the file is deleted only after the task has
				// been read from it.
				await CompleteExecutionAsync(jobID, taskFilePath, success);
			});
		}

		/// <summary>
		/// Complete execution of the opening of a task by setting the ReturnCode messages and deleting
		/// the temporary task file stored on local disk
		/// </summary>
		private async Task CompleteExecutionAsync(int jobID, string taskFilePath, bool success)
		{
			try
			{
				Logger.Log(() => "Finishing step execution async", 5, "CompleteExecutionAsync");
				// A successful load finishes the job's split step with ReturnCode 1 and a failed
				// load with 0.
				await (await WorkflowModule.GetManager<JobsManager>(WorkflowModule.Path).GetJobAsync(jobID.ToString())).FinishSplitExecutionStepAsync(new[] { success ? "/ReturnCode:1" : "/ReturnCode:0" });
				Logger.Log(() => "Finished step execution async", 5, "CompleteExecutionAsync");
			}
			catch (Exception ex)
			{
				Logger.Log(() => "Failed to finished step execution async: " + ex.ToString(), 5, "CompleteExecutionAsync");

				// The error is shown, but the method goes on, so the file deletion below still
				// runs.
				DialogHelper.ShowDialog(Resources.Error, ex.Message, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error_OK);
			}

			// attempt file deletion for all cases (temp task file stored locally, i.e. %APPDATA%\local\Temp\...)
			try
			{
				// A failed delete is logged and does not change the step result already sent.
				if (File.Exists(taskFilePath))
					File.Delete(taskFilePath);
			}
			catch (Exception ex)
			{
				Logger.Log(() => string.Format("Failed to delete temporary task file job ID = {0}, {1}) : {2}",
					jobID, taskFilePath, ex.ToString()), 3, "CompleteExecutionAsync");
			}
		}
	}
}

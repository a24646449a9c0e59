using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.TaskAssistant;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Utilities;
using ArcGIS.Desktop.TaskAssistant;
using ArcGIS.Desktop.Workflow;
using JTXDesktopSteps.Properties;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace JTXDesktopSteps
{
	/// <summary>
	/// Helper class for project integrations
	/// </summary>
	internal class ProjectHelper : IProjectHelper
	{
		/// <summary>
		/// Gets the current open project's task container (*.pntx and *.pnta files)
		/// </summary>
		/// <returns></returns>
		internal static TaskContainer GetTaskContainer()
		{
			return Project.Current.GetTasks();
		}

		/// <summary>
		/// Check if the project has the Tasks Designer open (i.e. *.pnta/pntx files checked-out for editing)
		/// </summary>
		/// <remarks>If the designers are open, no tasks may be opened this way</remarks>
		public bool IsTaskDesignerEnabled()
		{
			var state = FrameworkApplication.State;
			// This framework state is present while the Tasks Designer is open. Tasks opened
			// during that time are refused.
			return state.Contains("esri_taskassistant_DesignerEnabled");
		}

		/// <summary>
		/// Open a task but opening the correct *.pnta/pntx project file
		/// </summary>
		public bool OpenTask(string taskItem, string taskName)
		{
			// Every early return reports false. Only the UI-thread block below sets it to true.
			bool success = false;

			if (IsTaskDesignerEnabled())
			{
				ShowNotification(string.Format(Resources.FailedToOpenTaskDesignerOpen, taskItem));
				return success;
			}

			var taskContainer = GetTaskContainer();
			if (taskContainer == null)
			{
				Logger.Log(() => string.Format("Unable to locate task project item: {0}, no tasks in the project", taskItem), 5, "OpenTask");
				ShowNotification(string.Format(Resources.FailedToOpenTaskNoTaskProjectItems, taskItem));
				return success;
			}

			// attempt to find the project item by name
			TaskProjectItem projectItem = taskContainer.Where(pi => pi.Name.Equals(taskItem, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
			if (projectItem == null)
			{
				Logger.Log(() => string.Format("Unable to locate task project item: {0}", taskItem), 5, "OpenTask");
				ShowNotification(string.Format(Resources.FailedToOpenTask, taskItem));
				return success;
			}

			try
			{
				// open a task based on the project item's guid
				if (projectItem.GetTaskItemInfoAsync().Result is TaskItemInfo taskItemInfo)
				{
					var taskItemGuid = taskItemInfo.Guid;
					var taskInfo = GetTaskInfoFromTaskItemInfo(taskName, taskItemInfo);
					// The open is started on the UI thread but not awaited, so true here means the
					// open was requested, not that the task finished opening.
					ThreadUtilities.ExecuteOnUI(() =>
					{
						// if there is a task name, open the specific task, otherwise open then main project item (which will use the default task)
						if (taskInfo != null)
						{
							TaskAssistantFactory.Instance.OpenTaskItemAsync(taskItemGuid, taskInfo.Guid);
						}
						else
						{
							TaskAssistantFactory.Instance.OpenTaskItemAsync(taskItemGuid);
						}

						success = true;
					});
				}
			}
			catch (Exception ex)
			{
				Logger.Log(() => string.Format("Unable to open task '{0}' (path={1}) : {2}", taskItem, projectItem.Path, ex.Message), 3, "OpenTask");
				ShowNotification(string.Format(Resources.FailedToOpenTask, taskItem));
			}

			return success;
		}

		/// <summary>
		/// Loads a task project item from a file (i.e. *.pnta or pntx) located on local disk
		/// </summary>
		/// <param name="taskFilePath">file path to task project item (i.e. *.pnta or pntx)</param>
		public async Task<bool> LoadTaskFile(string taskFileName, string taskFilePath, string taskName)
		{
			bool success = false;
			try
			{
				var tii = await TaskAssistantFactory.Instance.GetTaskItemInfoAsync(taskFilePath);
				if (tii == null)
					throw new ArgumentException(Resources.InvalidTaskFilePath);

				var taskInfo = GetTaskInfoFromTaskItemInfo(taskName, tii);
				// Guid.Empty is passed when no task name was given or the name was not found, so
				// the file opens with its default task.
				Guid taskGuid = taskInfo != null ? taskInfo.Guid : Guid.Empty;
				success = await OpenTaskFile(taskFileName, taskFilePath, taskGuid);
			}
			catch (Exception ex)
			{
				Logger.Log(() => string.Format("Failed to open task '{0}' (path={1}) : {2}", taskFileName, taskFilePath, ex.Message), 3, "LoadTaskFile");
				var msg = string.Format(Resources.FailedToOpenTask, taskFileName);
				// Failures are shown both as a dialog and as a notification entry, and false is
				// returned rather than rethrown.
				DialogHelper.ShowDialog(Resources.Error, msg, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error_OK);
				NotificationManager.AddNotification(new NotificationItem(Guid.NewGuid().ToString(), false, msg, NotificationType.Error));
			}

			return success;
		}

		/// <summary>
		/// Closes the task with the specified ID
		/// </summary>
		/// <param name="taskID">ID of the task to close</param>
		public async Task<bool> CloseTask(string taskID)
		{
			bool success = false;
			try
			{
				// A taskID that is not a valid GUID throws here and is reported as false.
				await TaskAssistantFactory.Instance.CloseTaskItemAsync(new Guid(taskID));
				success = true;
			}
			catch (Exception ex)
			{
				Logger.Log(() => string.Format("Failed to close task from project (task ID = {0}) : {1}", taskID, ex.ToString()), 3, "CloseTask");
			}

			return success;
		}

		/// <summary>
		/// Opens a task file as (*.pnta or pntx)
		/// </summary>
		/// <param name="taskFileName">task name</param>
		/// <param name="taskFilePath">physical path to task file</param>
		/// <param name="taskGuid">unique id of task to load (*.pnta can have many task packages embedded)</param>
		private async Task<bool> OpenTaskFile(string taskFileName, string taskFilePath, Guid taskGuid)
		{
			bool success = false;

			// bail out when Task Designer is opened
			if (IsTaskDesignerEnabled())
			{
				ShowNotification(string.Format(Resources.FailedToOpenTaskDesignerOpen, taskFileName));
				return success;
			}

			try
			{
				await TaskAssistantFactory.Instance.OpenTaskFileAsync(taskFilePath, taskGuid);
				success = true;
			}
			catch (Exception ex)
			{
				Logger.Log(() => string.Format("Failed to retrieve task info from task file '{0}' (path={1}) : {2}", taskFileName, taskFilePath, ex.Message), 3, "OpenTaskFile");
				// The resource format supplies {0} as the file name, and " {1}" appends the
				// exception message.
				var msg = string.Format(Resources.FailedToOpenTask + " {1}", taskFileName, ex.Message);
				DialogHelper.ShowDialog(Resources.Error, msg, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error_OK);
				NotificationManager.AddNotification(new NotificationItem(Guid.NewGuid().ToString(), false, msg, NotificationType.Error));
			}

			return success;
		}

		/// <summary>
		/// Gets the task with the specific name from a TaskItemInfo object
		/// </summary>
		/// <param name="taskName">name of task</param>
		/// <param name="taskItemInfo">TaskItemInfo object (from project item or task file)</param>
		private TaskInfo GetTaskInfoFromTaskItemInfo(string taskName, TaskItemInfo taskItemInfo)
		{
			// Returns null for a blank name or no match. Only a blank name skips the notification.
			TaskInfo taskInfo = null;
			if (!string.IsNullOrWhiteSpace(taskName))
			{
				var taskFullName = taskName;
				string taskGroup = null;
				// The name is split only on the first backslash. For "Group\Sub\Task" the group is
				// "Group" and the name is "Sub", and the rest is ignored.
				var split = taskName.Split('\\');
				if (split.Length > 1)
				{
					taskGroup = split[0];
					taskName = split[1];
				}

				// attempt to find a task with the specific name in the optional group hierarchy
				if (!string.IsNullOrWhiteSpace(taskGroup))
				{
					// With a group, both the group path and the name must match exactly, case
					// included.
					taskInfo = taskItemInfo.GetTasks().Where(i => i.GroupPath == taskGroup && i.Name == taskName).FirstOrDefault();
				}
				else
				{
					taskInfo = taskItemInfo.GetTasks().Where(i => i.Name == taskName).FirstOrDefault();
				}

				// not found, show a notification
				if (taskInfo == null)
				{
					ShowNotification(string.Format(Resources.InvalidTaskName, taskFullName));
				}
			}

			return taskInfo;
		}

		public void ShowNotification(string msg)
		{
			ShowNotification(Resources.RunStep, msg, "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/GenericRun32.png");
		}

		public void ShowNotification(string title, string msg, string imageUrl)
		{
			// Notifications are suppressed in test mode so no UI is raised.
			if (!FrameworkApplication.TestMode)
			{
				FrameworkApplication.AddNotification(new ArcGIS.Desktop.Framework.Notification()
				{
					Title = title,
					Message = msg,
					ImageUrl = imageUrl
				});
			}
		}
	}
}

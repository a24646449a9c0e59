
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Internal.Workflow.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.TaskAssistant;
using ArcGIS.Desktop.TaskAssistant.Exceptions;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Exceptions;
using ArcGIS.Desktop.Workflow.Models;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Models.ConfigurationManager;

namespace ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses
{
	internal static class PropertySetHelper
	{
		/// <summary>
		/// Null input gives null. Empty input gives a set with a zero-length array. Items are
		/// copied into new PropertySetProperty objects in enumeration order.
		/// </summary>
		public static PropertySet ToPropertySet(this IEnumerable<PropertySetProperty> props)
		{
			if (props == null)
				return null;

			var propSet = new PropertySet();
			// The sequence is enumerated twice, once to count and once to copy. It must yield the
			// same items both times.
			var count = props.Count();
			propSet.PropertyArray = new PropertySetProperty[count];

			if (count == 0)
				return propSet;

			var i = 0;
			foreach (var prop in props)
			{
				var cProp = new PropertySetProperty()
				{
					Key = prop.Key,
					Value = prop.Value
				};
				propSet.PropertyArray[i] = cProp;
				i++;
			}

			return propSet;
		}
	}

	internal class TaskAssistantHelper
	{
		/// <summary>
		/// Errors are shown to the user as dialogs instead of being thrown. Every failure path
		/// returns without adding anything.
		/// </summary>
		internal static async Task AddWorkflowAsync(Guid taskGUID, string name)
		{
			string taskFilePath = null;
			try
			{
				if (taskGUID == Guid.Empty)
				{
					throw new ArgumentException(Properties.Resources.ErrorInvalidGuid);
				}
				if (String.IsNullOrWhiteSpace(name))
				{
					throw new ArgumentNullException(nameof(name));
				}

				// export the TAT to file -- assume Task Item exported to file does not conform to our naming rules, so make it a temp name

				Logger.Log(() => $"Adding task file to Workflow Manager repository ({name}, {taskGUID})", Category.Debug, nameof(AddWorkflowAsync));

				try
				{
					// Exports into the temp folder under a generated file name. The name passed in
					// is used only inside the repository.
					taskFilePath = await TaskAssistantFactory.Instance.ExportTaskItemAsync(taskGUID, Path.GetTempPath());
				}
				catch (ExportTaskException ex)
				{
					Dialogs.DialogHelper.ShowDialog(Resources.Error, string.Format(Resources.ErrorSavingTaskItemToFile, name, ex.Message), MessageType.Error);
					return;
				}

				// have temp task file, let us check it
				if ((taskFilePath == null) || !File.Exists(taskFilePath))
				{
					Dialogs.DialogHelper.ShowDialog(Resources.Error, string.Format(Resources.ErrorInvalidTaskFilePath, taskFilePath), MessageType.Error);
					return;
				}
				var fileInfo = new FileInfo(taskFilePath);

				//Check for invalid characters.
				if (ContainsInvalidCharacters(name))
				{
					Logger.Log(() => Resources.ErrorInvalidTaskName, Category.Debug, nameof(AddWorkflowAsync));

					Dialogs.DialogHelper.ShowDialog(Resources.Error, Resources.ErrorInvalidTaskName);
					return;
				}

				var mgr = WorkflowModule.GetManager<ConfigurationManager>(WorkflowModule.Path);
				// An existing workflow with this name is replaced only if the user answers Yes.
				// Otherwise nothing changes.
				if (await mgr.TaskAssistantWorkflowExistsAsync(name))
				{
					if (GetUserSaveResponse(name) == MessageBoxResult.Yes)
					{
						await mgr.ReplaceTaskAssistantWorkflowAsync(name, fileInfo.FullName);
					}
					return;
				}

				await mgr.AddTaskAssistantWorkflowAsync(name, fileInfo.FullName);
			}
			catch (Exception ex)
			{
				Dialogs.DialogHelper.ShowDialog(Resources.Error, ex.Message);
			}
			finally
			{
				try
				{
					if (taskFilePath != null && File.Exists(taskFilePath))
						File.Delete(taskFilePath);
				}
				catch (IOException)
				{
				}
				catch (UnauthorizedAccessException)
				{
				}
			}
		}

		private static MessageBoxResult GetUserSaveResponse(string name)
		{
			return ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(string.Format(Resources.SaveTaskPrompt, name),
				Resources.SendToWorkflowManager, MessageBoxButton.YesNo);
		}

		internal static bool ContainsInvalidCharacters(string str)
		{
			// Null or empty names count as invalid, as does any name that contains a single quote.
			return String.IsNullOrEmpty(str) || str.IndexOf("'") > -1;
		}
	}

	internal class TaskLocker : IDisposable
	{
		private object lockObj = new object();

		/// <summary>
		/// A map URI can appear more than once for a task. Each add then needs a matching remove.
		/// </summary>
		private Dictionary<string, List<string>> lockedTasks = new Dictionary<string, List<string>>(); // key == taskID, value == list of maps on which task depends

		/// <summary>
		/// Safely add another map to a given task's dependency list.
		/// </summary>
		public bool AddDependency(string mapURI, string taskID)
		{
			lock (lockObj)
			{
				List<string> dependendMapURIs;
				if ((lockedTasks.TryGetValue(taskID, out dependendMapURIs)))
				{
					dependendMapURIs.Add(mapURI);
				}
				else
				{
					lockedTasks[taskID] = new List<string>() { mapURI };
				}
			}
			return true;
		}

		/// <summary>
		/// Safely remove a map from a task's dependency list.
		/// </summary>
		public bool RemoveDependency(string mapURI, string taskID)
		{
			lock (lockObj)
			{
				List<string> dependendMapURIs;
				if (lockedTasks.TryGetValue(taskID, out dependendMapURIs))
				{
					dependendMapURIs.Remove(mapURI);
					// If this was the last dependent map for the task, remove the task
					if (dependendMapURIs.Count < 1)
					{
						// Returns true only when the task's last dependency is removed. Removing
						// one of several dependencies returns false.
						return lockedTasks.Remove(taskID);
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Determine if a task has at least one dependent map.
		/// </summary>
		public bool HasDependency(string taskID)
		{
			// Reads the dictionary under lockObj.
			lock (lockObj)
			{
				List<string> dependendMapURIs;
				return lockedTasks.TryGetValue(taskID, out dependendMapURIs) && dependendMapURIs.Count > 0;
			}
		}

		/// <summary>
		/// Clear all tasks of all dependencies.
		/// </summary>
		public void Dispose() => lockedTasks.Clear();
	}

	/// <summary>
	/// Class to handle running a function with TaskAssitant.
	/// </summary>
	internal static class TaskHelper
	{
		public static Task<T> Run<T>(Func<T> function, TaskCreationOptions creationOptions = TaskCreationOptions.None)
		{
			// With a server connection, work runs on the thread pool instead of the Pro main CIT
			// queue.
			return (WorkflowModule.IsServerConnection) ? Task.Run(function) : QueuedTask.Run(function, creationOptions);
		}

		public static Task<T> Run<T>(Func<T> function, Progressor progressor,
			TaskCreationOptions creationOptions = TaskCreationOptions.None)
		{
			// The progressor is ignored on the server path.
			return (WorkflowModule.IsServerConnection) ? Task.Run(function) : QueuedTask.Run(function, progressor, creationOptions);
		}

		public static Task Run(Action action, TaskCreationOptions creationOptions = TaskCreationOptions.None)
		{
			return (WorkflowModule.IsServerConnection) ? Task.Run(action) : QueuedTask.Run(action, creationOptions);
		}

		/// <summary>
		/// Throws InvalidOperationException if not being called from the active ArcGIS Pro MCT
		/// </summary>
		/// <remarks>
		/// Should be called by Database, Geodatabase, Geoprocessing, Layouts and Mapping
		/// APIs to validate that the calling thread is the the active ArcGIS Pro MCT
		/// </remarks>
		public static void ThrowOnWrongThread()
		{
			if (!WorkflowModule.IsServerConnection) ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
		}

		/// <summary>
		/// Blocks until the task is complete.
		/// </summary>
		public static T GetResult<T>(this Task<T> task, int timeoutMS = 10000)
		{
			try
			{
				// Throws TimeoutException after the timeout, ten seconds by default. The task
				// itself keeps running.
				task.WaitH(timeoutMS);
				return task.Result;
			}
			catch (AggregateException ex)
			{
				// Unwraps the aggregate so callers see the first inner exception.
				throw ex.GetFirstExecption();
			}
		}

		public static void WaitH(this Task task, int timeoutMS = 10000)
		{
			try
			{
				if (!task.Wait(timeoutMS)) throw new TimeoutException();
			}
			catch (AggregateException ex)
			{
				throw ex.GetFirstExecption();
			}
		}
	}
}

/*
 * View model for a split button that lists project tasks. A static map shared by every instance
 * links each button ID to task GUIDs read from the esri_intel_task_button_filters category.
 * HydrateTaskList keeps only those TaskProjectItems of the current project whose GUID is listed
 * under this control's ID. IsLoading starts true and turns false only when a hydration reaches its
 * filter, and HasEmptyList depends on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.TaskAssistant;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls.Custom.TasksControl
{
	internal class TasksButtonViewModel : CustomControl
	{
		private List<TaskProjectItem> _taskList = new List<TaskProjectItem>();
		private bool _isLoading = true;
		/// <summary>
		/// Filled by the first HydrateTaskList that finds category content and never cleared, so
		/// the category is read only while the map is empty.
		/// </summary>
		private static Dictionary<string, List<Guid>> taskIdDictionary = new Dictionary<string, List<Guid>>();

		internal TasksButtonViewModel()
		{
			NotifyPropertyChanged(() => (HasEmptyList));
			TaskProjectItemClickCommand = new RelayCommand(args =>
			{
				// While the task designer state is active, a click only activates the task
				// assistant pane rather than opening the chosen task.
				if (FrameworkApplication.State.Contains("esri_taskassistant_DesignerEnabled"))
				{
					var dockPane = FrameworkApplication.DockPaneManager.Find("esri_taskassistant_TaskAssistantDockPane");
					dockPane?.Activate();
				}
				else
				{
					TaskAssistantFactory.Instance.OpenTaskItemAsync(((TaskProjectItem)args).TaskItemGuid);
				}
			}, () => true);

			SplitButtonClickCommand = new RelayCommand(args =>
			{
				var dockPane = FrameworkApplication.DockPaneManager.Find("esri_taskassistant_TaskAssistantDockPane");
				dockPane?.Activate();
			}, () => HasTaskProjectItems);
		}

		internal void HydrateTaskList()
		{
			NotifyPropertyChanged(() => (HasEmptyList));
			// Any existing entry means some instance already parsed the category, so only the
			// filter runs here.
			if (taskIdDictionary.Any())
			{
				TaskList = Project.Current.GetItems<TaskProjectItem>().Where(p =>
				p?.TaskItemGuid != null && taskIdDictionary.ContainsKey(ID) && taskIdDictionary[ID].Any(t => t.Equals(p.TaskItemGuid))).ToList();
				IsLoading = false;
				NotifyPropertyChanged(() => (HasEmptyList));
				return;
			}
			var componentElements = Categories.GetComponentElements("esri_intel_task_button_filters");
			// Returning here leaves IsLoading true, so HasEmptyList stays false.
			if (componentElements== null ||(!componentElements.Any()))
			{
				return;
			}

			foreach (var componentElement in componentElements)
			{
				string buttonId = componentElement.ID;
				var taskElements = componentElement.GetContent().Elements();
				foreach (var taskElement in taskElements)
				{
					string taskItemGuidValue = taskElement.Attribute("taskItemGuid")?.Value;
					if (string.IsNullOrWhiteSpace(taskItemGuidValue))
						continue;
					// The Guid constructor throws FormatException on text that is not a GUID,
					// which ends the whole hydration.
					Guid taskGuid = new Guid(taskItemGuidValue);
					if (!taskIdDictionary.ContainsKey(buttonId))
					{
						taskIdDictionary.Add(buttonId, new List<Guid>()
								{ taskGuid });
						continue;
					}

					// A GUID listed twice under one button is added only once.
					if (!taskIdDictionary[buttonId].Any(p=>p.Equals(taskGuid)))
					{
						taskIdDictionary[buttonId].Add(taskGuid);
					}
				}
			}

			TaskList = Project.Current.GetItems<TaskProjectItem>().Where(p =>
				p?.TaskItemGuid != null && taskIdDictionary.ContainsKey(ID) && taskIdDictionary[ID].Any(t => t.Equals(p.TaskItemGuid))).ToList();
			IsLoading = false;
			NotifyPropertyChanged(() => (HasEmptyList));
		}
		
		/// <summary>
		/// Always true, so the split button command is always enabled.
		/// </summary>
		internal bool HasTaskProjectItems => true;
		public List<TaskProjectItem> TaskList
		{
			get => _taskList;
			set => SetProperty(ref _taskList, value, "TaskList");
		}
		public bool IsLoading
		{
			get => _isLoading;
			set => SetProperty(ref _isLoading, value);
		}
		/// <summary>
		/// False while loading, so the empty-list state is not shown before the task list is
		/// hydrated.
		/// </summary>
		public bool HasEmptyList => (TaskList == null || (!TaskList.Any())) && (!IsLoading);

		public RelayCommand TaskProjectItemClickCommand { get; set; }
		public RelayCommand SplitButtonClickCommand { get; set; }
	}
}

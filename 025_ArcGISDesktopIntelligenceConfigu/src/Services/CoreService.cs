/*
 * Static helpers that drive the ArcGIS Pro framework: dock pane lookup and activation, running
 * commands by DAML ID, PNG export of the active map or layout, and resolving dictionary renderer
 * names. They also load bundled style and task files into the current project, confirm layer
 * removal, and read row values together with coded domain names. Failures are reported through the
 * module's EventLogger. The two loaders take the caller's Progressor and ProgressDialog, show the
 * dialog only once there is work to do, and mark the project dirty after changing it.
 */
using QuaneniaSoftware.Windows.Controls.Docking;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Intelligence.Configuration.Helpers;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces;
using ArcGIS.Desktop.Intelligence.Configuration.Properties;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.TaskAssistant;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using CodedValueDomain = ArcGIS.Core.Data.CodedValueDomain;
using IEventLogger = ArcGIS.Desktop.Intelligence.Interfaces.IEventLogger;

namespace ArcGIS.Desktop.Intelligence.Configuration.Services
{
	static class CoreService
	{
		#region Framework

		internal static IEventLogger EventLogger => ModuleICAP.Instance.EventLogger;

		internal static DockPane GetDockPaneByDamlId(string damlId)
		{
			return FrameworkApplication.DockPaneManager.Find(damlId);
		}

		/// <summary>
		/// Returns the pane, or null when no pane matches the ID; activation is skipped for a
		/// missing pane.
		/// </summary>
		internal static DockPane GetDockPaneByDamlIdAndActivate(string damlId)
		{
			var dockPane = GetDockPaneByDamlId(damlId);
			dockPane?.Activate();

			return dockPane;
		}

		internal static void ActivateDockPaneByDamlId(string damlId)
		{
			GetDockPaneByDamlId(damlId)?.Activate();
		}

		internal static void ExecuteCommandByDamlId(string damlId)
		{
			// The command runs only when the wrapper is an ICommand whose CanExecute(null) is
			// true; otherwise nothing happens.
			if (FrameworkApplication.GetPlugInWrapper(damlId, true) is ICommand command && command.CanExecute(null))
			{
				command.Execute(null);
			}
		}

		/// <summary>
		/// Writes a PNG named after the project URI plus .png and makes up to three attempts,
		/// stopping once the file exists and is larger than 6999 bytes. An empty project URI stops
		/// the loop at once. An invalid output path, a missing export target or a logged exception
		/// each uses up one attempt. After three failures the method returns without error.
		/// </summary>
		internal static async Task ExportMap()
		{
			const int maxRetry = 3;

			var tryCount = 0;

			while (tryCount < maxRetry)
			{
				try
				{
					var fileName = Project.Current?.URI;
					if (string.IsNullOrWhiteSpace(fileName))
					{
						break;
					}

					fileName += ".png";

					var pngExportFormat = new PNGFormat
					{
						DoClipToGraphicExtent = true,
						Width = 800,
						Height = 400,
						OutputFileName = fileName
					};

					if (pngExportFormat.ValidateOutputFilePath())
					{
						var mapView = MapView.Active;
						var activePane = FrameworkApplication.Panes?.ActivePane;

						await QueuedTask.Run(() =>
						{
							// A ready active map view is exported first. Otherwise the layout item
							// whose name equals the active pane's caption is exported, and when
							// neither exists no file is written.
							if (mapView != null && mapView.IsReady)
							{
								mapView.Export(pngExportFormat);
							}
							else if (activePane != null)
							{
								var found = Project.Current.GetItems<LayoutProjectItem>().FirstOrDefault(p => p.Name.Equals(activePane.Caption));
								found?.GetLayout()?.Export(pngExportFormat);
							}
						});

						var fileInfo = new FileInfo(pngExportFormat.OutputFileName);
						if (fileInfo.Exists && fileInfo.Length > 6999)
						{
							break;
						}
					}
				}
				catch (Exception exception)
				{
					ModuleICAP.Instance.EventLogger.EventLogException(exception, nameof(ExportMap));
				}

				tryCount++;
			}
		}

		/// <summary>
		/// Ignores a null window. Otherwise, on the UI thread, it changes the tab flash mode only
		/// when the pane for dockPaneId is hidden or cannot be found, and leaves a visible pane's
		/// mode alone.
		/// </summary>
		internal static void MakeWindowFlash(string dockPaneId, DockingWindow dockingWindow, bool makeFlash = true)
		{
			if (dockingWindow == null)
			{
				return;
			}

			Utilities.StartOnUIThread(() =>
			{
				if (GetDockPaneByDamlId(dockPaneId)?.IsVisible != true)
				{
					dockingWindow.TabFlashMode = makeFlash ? TabFlashMode.Continue : TabFlashMode.Stop;
				}
			});
		}
		#endregion

		/// <summary>
		/// Returns an empty string for a null renderer or an empty name, and any name other than
		/// mil2525c_b2 (in any case) passes through unchanged. That one name becomes mil2525bc2,
		/// unless the first FieldMap entry keyed legacy_standard has the value mil2525c; that value
		/// is then returned as stored. Example: an entry {legacy_standard: MIL2525C} gives
		/// MIL2525C.
		/// </summary>
		internal static string GetDictionaryName(CIMDictionaryRenderer dictionaryRenderer)
		{
			if (dictionaryRenderer is null || string.IsNullOrEmpty(dictionaryRenderer.DictionaryName))
			{
				return string.Empty;
			}

			var dictionaryName = dictionaryRenderer.DictionaryName;

			// MIL2525B_C2 default to MIL2525B with some exceptions.
			if (!dictionaryRenderer.DictionaryName.Equals("mil2525c_b2", StringComparison.CurrentCultureIgnoreCase))
			{
				return dictionaryName;
			}

			// replace mil2525c_b2 to mil2525bc2 when 'legacy_standard' is not 'mil2525c'.
			dictionaryName = "mil2525bc2";
			if (dictionaryRenderer.FieldMap is null)
			{
				return dictionaryName;
			}

			for (var i = 0; i < dictionaryRenderer.FieldMap.Length; i++)
			{
				var fieldMap = dictionaryRenderer.FieldMap[i];
				if (fieldMap.Key != null && fieldMap.Key.Equals("legacy_standard", StringComparison.CurrentCultureIgnoreCase))
				{
					if (fieldMap.Value != null && fieldMap.Value.Equals("mil2525c", StringComparison.CurrentCultureIgnoreCase))
					{
						dictionaryName = fieldMap.Value;
					}

					break;
				}
			}

			return dictionaryName;
		}

		internal static bool IsIntelConfigurationLoaded => FrameworkApplication.FindModule("ICAPConfiguration_Module") != null;

		internal static string GetStylesInstallFolder()
		{
			return Path.Combine(GDBHelper.GetICAPSupportFilesFolder(), "styles");
		}

		/// <summary>
		/// Returns a completed task and does no work in four cases: there is no project, the
		/// configuration module is not loaded, a style item with that exact, case-sensitive name
		/// already exists, or the .stylx file is missing. Otherwise it shows the dialog and returns
		/// the queued work that adds the style. It never hides the dialog itself.
		/// </summary>
		internal static Task LoadIntelStyleFileIntoCurrentProjectAsync(Progressor progressor, ProgressDialog progressDialog)
		{
			if (Project.Current == null || !IsIntelConfigurationLoaded)
			{
				return Task.CompletedTask;
			}

			if (Project.Current.GetItems<StyleProjectItem>().Any(style => style.Name.Equals("Intel")))
			{
				return Task.CompletedTask;
			}

			var stylesInstallFolder = GetStylesInstallFolder();
			var intelStyleFile = Path.Combine(stylesInstallFolder, "Intel.stylx");

			ModuleICAP.Instance.EventLogger.EventLogWrite(EventLog.EventType.Information, $"Loading style from : {intelStyleFile}", true, nameof(LoadIntelStyleFileIntoCurrentProjectAsync));

			if (!File.Exists(intelStyleFile))
			{
				ModuleICAP.Instance.EventLogger.EventLogWrite(EventLog.EventType.Information, $"File not found : {intelStyleFile}", true, nameof(LoadIntelStyleFileIntoCurrentProjectAsync));
				return Task.CompletedTask;
			}

			//Show a dialog
			progressor.Message = Resources.MsgLoadingIntelStyles;
			progressor.Status = string.Empty;
			progressDialog.Show();

			return QueuedTask.Run(() =>
		  {
			  var project = Project.Current;
			  if (project != null)
			  {
				  StyleHelper.AddStyle(project, intelStyleFile);
			  }

			  Project.Current?.SetDirty(true);
		  });
		}

		/// <summary>
		/// Tries the full UI culture name first, then its two-letter language, then en-US. Example:
		/// for fr-CA with only a fr folder present, it returns the fr folder. With neither folder
		/// present, it returns the en-US folder without checking that it exists.
		/// </summary>
		internal static string GetTasksInstallFolder()
		{
			var defaultLocale = "en-US";
			var tasksInstallFolder = Path.Combine(PythonHelper.GetElraVoInstallFolder(), "Resources", "Intelligence", "tasks");

			var cultureInfo = System.Globalization.CultureInfo.CurrentUICulture;
			var folder = Path.Combine(tasksInstallFolder, cultureInfo.Name);
			if (Directory.Exists(folder))
			{
				return folder;
			}

			folder = Path.Combine(tasksInstallFolder, cultureInfo.TwoLetterISOLanguageName); // 'en' for 'en-US'.
			if (Directory.Exists(folder))
			{
				return folder;
			}

			return Path.Combine(tasksInstallFolder, defaultLocale);
		}
		
		/// <summary>
		/// Imports each task file found under the tasks folder, subfolders included, whose task
		/// name the project does not already have, and then activates the tasks-loaded framework
		/// state. Nothing runs when there is no project, when the configuration module is not
		/// loaded, or in test mode. A missing folder or any logged exception ends the method before
		/// the state is activated.
		/// </summary>
		internal static async Task LoadTaskFilesIntoCurrentProject(Progressor progressor, ProgressDialog progressDialog)
		{
			if (Project.Current == null || !IsIntelConfigurationLoaded || FrameworkApplication.TestMode)
			{
				return;
			}

			try
			{
				var tasksFolder = GetTasksInstallFolder();
				ModuleICAP.Instance.EventLogger.EventLogWrite(EventLog.EventType.Information, $"Loading tasks from : {tasksFolder}", false, nameof(LoadTaskFilesIntoCurrentProject));
				if (!Directory.Exists(tasksFolder))
				{
					ModuleICAP.Instance.EventLogger.EventLogWrite(EventLog.EventType.Information, $"Folder missing : {tasksFolder}", true, nameof(LoadTaskFilesIntoCurrentProject));
					return;
				}

				var taskFiles = Directory.GetFiles(tasksFolder, "*.esriTasks", SearchOption.AllDirectories);

				// Get task names in current project.
				var currentProjectTaskNames = Project.Current.GetItems<TaskProjectItem>().Select(p => p.Name).ToList();

				// Collect all task files absent in current project.
				var notFoundTaskFiles = new List<string>();
				foreach (var taskFile in taskFiles)
				{
					// Each file's task info is awaited in turn only to compare its Name against
					// the project's names, using an exact, case-sensitive match.
					var taskInfo = await TaskAssistantFactory.Instance.GetTaskItemInfoAsync(taskFile);
					if (!currentProjectTaskNames.Contains(taskInfo.Name))
					{
						notFoundTaskFiles.Add(taskFile);
					}
				}

				//Show a dialog
				var hasImportCompleteFirstLoad = false;

				if (notFoundTaskFiles.Any())
				{
					progressor.Message = Resources.MsgLoadingIntelTasks;
					progressor.Status = string.Empty;
					progressDialog.Show();

					// Imports run one at a time. The project is marked dirty only after at least
					// one import returns, and the state is activated even when no import was
					// needed.
					foreach (var taskFile in notFoundTaskFiles)
					{
						var guid = await TaskAssistantFactory.Instance.ImportTaskFileAsync(taskFile);
						hasImportCompleteFirstLoad = true;
						ModuleICAP.Instance.EventLogger.EventLogWrite(EventLog.EventType.Information, $"Loading task file into project : guid = {guid}, {taskFile}", false, nameof(LoadTaskFilesIntoCurrentProject));
					}
				}

				if (hasImportCompleteFirstLoad)
				{
					Project.Current?.SetDirty(true);
				}

				FrameworkApplication.State.Activate(@"esri_intel_tasksLoadedState");
			}
			catch (Exception e)
			{
				ModuleICAP.Instance.EventLogger?.EventLogException(e, nameof(LoadTaskFilesIntoCurrentProject));
			}
		}

		
		/// <summary>
		/// Prompts only when the URI of a layer being removed is used by a condition or a timeline,
		/// and cancels the removal on a No answer. Without an injected messageBox, it builds a
		/// Yes/No prompt that defaults to No from resources, turning any missing string into an
		/// empty one.
		/// </summary>
		internal static void HandleOnLayerRemovingEvent(LayersRemovingEventArgs arg, IMessageBox messageBox = null)
		{
			var hasLayerInConditionCollection = false;
			var hasLayerInTimelineCollection = false;

			var uris = arg.Layers.GetLayerUris().ToList();
			if (!uris.Any())
			{
				return;
			}

			hasLayerInConditionCollection = ConditionService.HasLayerInCondition(uris);
			hasLayerInTimelineCollection = TimelineService.HasLayerInTimeline(uris);

			if (!hasLayerInConditionCollection && !hasLayerInTimelineCollection)
			{
				return;
			}

			if (messageBox == null)
			{
				messageBox = new Proxy.MessageBoxProxy(
					Resources.MsgConfirmLayerRemoving ?? "",
					Resources.LabelRemove ?? "",
					MessageBoxButton.YesNo,
					MessageBoxImage.Asterisk,
					MessageBoxResult.No);
			}
			// Cancel the remove event when the user declines the confirmation prompt
			if (messageBox.Show() == MessageBoxResult.No)
			{
				arg.Cancel = true;
			}
		}

		internal static void SetCheckStateByDamlId(string toolId, bool isChecked)
		{
			var tool = FrameworkApplication.GetPlugInWrapper(toolId, true);

			if (tool != null)
			{
				tool.Checked = isChecked;
			}
		}

		/// <summary>
		/// Should be called on QueuedTask
		/// </summary>
		internal static (object rawValue, string stringValue, string codedDomainValue) GetFieldValueAndCodedDomainValue(IReadOnlyList<Field> fields, int fieldIndex, Row row)
		{
			// Returns the raw value, its Convert.ToString text, and the coded domain name for that
			// value, or the text again when the field has no coded value domain. A negative index,
			// null fields or a null value each yield three nulls.
			if (fieldIndex < 0)
			{
				return (null, null, null);
			}

			if (fields == null)
			{
				return (null, null, null);
			}

			object result = null;

			try
			{
				// row.GetEnumerator() is not safe.
				result = row[fieldIndex];
				if (result == null)
				{
					return (null, null, null);
				}


				// Get field value.
				var fieldValueAsText = Convert.ToString(result);

				// Get domain value.
				var codedDomainValue = fieldValueAsText;
				using (var domain = fields[fieldIndex].GetDomain())
				{
					if (domain is CodedValueDomain cvd)
					{
						codedDomainValue = cvd.GetName(result);
					}
				}

				return (result, fieldValueAsText, codedDomainValue);
			}
			catch (Exception e)
			{
				// Dispose the result.
				if (result != null)
				{
					if (result is MemoryStream)
					{
						(result as MemoryStream).Close();
					}

					if (result is IDisposable)
					{
						(result as IDisposable).Dispose();
					}

					if (Marshal.IsComObject(result))
					{
						Marshal.ReleaseComObject(result);
					}
				}

				ModuleICAP.Instance?.EventLogger?.EventLogWrite(EventLog.EventType.Error, $"Failed to retrieve values. msg: {e.Message}", true, nameof(GetFieldValueAndCodedDomainValue));
				throw;
			}
		}
	}
}

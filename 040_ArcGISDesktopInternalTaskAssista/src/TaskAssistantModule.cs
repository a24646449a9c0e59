using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.TaskAssistant;
using ArcGIS.Desktop.Internal.TaskAssistant.Designer;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.TaskAssistant
{
  /// <summary>
  /// The task assistant's module (esri_taskassistant_TaskAssistantModule in its configuration):
  /// the core and mapping modules that the task steps reach, and the map they act on.
  /// </summary>
  internal sealed partial class TaskAssistantModule : Module
  {
    internal const string ModuleID = "esri_taskassistant_TaskAssistantModule";

    /// <summary>The panels of the task designer.</summary>
    internal enum DesignerPanelTypes
    {
      General,
      Contents,
      Views,
      Actions
    }

    /// <summary>The module, loaded by the framework the first time it is asked for.</summary>
    internal static TaskAssistantModule Current => FrameworkApplication.FindModule(ModuleID) as TaskAssistantModule;

    /// <summary>While set, the commands run are not recorded into a step.</summary>
    internal static bool SuppressRecording { get; set; }

    /// <summary>The XML of the current project's task item at the path, read by the engine's task service.</summary>
    internal static System.Threading.Tasks.Task<string> QueryTask(string taskPath)
    {
      return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
        (ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Find<ServiceContracts.ITaskService>()
          ?? throw new System.InvalidOperationException("The task service is not available.")).QueryTask(ArcGIS.Desktop.Core.Project.Current.GetID(), taskPath));
    }

    /// <summary>The task assistant's dock pane, made the first time it is asked for.</summary>
    internal TaskAssistantViewModel GetTaskAssistantViewModel()
    {
      return FrameworkApplication.DockPaneManager.Find(TaskAssistantViewModel.DockPaneID) as TaskAssistantViewModel;
    }

    /// <summary>Imports a task file into the task assistant's pane (shown when show is set).</summary>
    internal System.Threading.Tasks.Task ImportTaskFile(string taskFile, bool show)
    {
      return GetTaskAssistantViewModel().LoadTaskFile(taskFile, show);
    }

    /// <summary>Adds a new empty task file to the project and shows it in the task assistant's pane with the designer on.</summary>
    internal System.Threading.Tasks.Task NewTaskFile()
    {
      var file = new TaskAssistantFile(null, null) { Guid = TaskUtil.NewGuid.ToString("B"), Title = ArcGIS.Desktop.Internal.TaskAssistant.LocalResources.TaskAssistantViewRes.NewTaskItem };
      var vm = GetTaskAssistantViewModel();
      vm.TaskAssistantModel.AddTaskFile(file, null);
      vm.IsDesignerEnabled = true;
      return vm.OpenTaskItem(TaskUtil.ParseGuid(file.Guid).Value, true);
    }

    /// <summary>The designer's dock pane; null when it is not made yet and create is false.</summary>
    internal static DesignerViewModel FindDesignerDockPane(bool create)
    {
      if (!create && !FrameworkApplication.DockPaneManager.IsDockPaneCreated(DesignerViewModel.DockPaneID))
        return null;
      return FrameworkApplication.DockPaneManager.Find(DesignerViewModel.DockPaneID) as DesignerViewModel;
    }

    /// <summary>Null until the core module's state is active.</summary>
    internal static IInternalCoreModule InternalCoreModule
    {
      get
      {
        if (FrameworkApplication.State.Contains("esri_core_module") == false)
          return null;
        return FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
      }
    }

    /// <summary>Null until mapping is active.</summary>
    internal static IInternalMappingModule MappingInternal
    {
      get
      {
        if (FrameworkApplication.State.Contains("esri_mapping") == false)
          return null;
        return FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
      }
    }

    /// <summary>The map of the active map view, which the steps' attribute actions act on; null without one.</summary>
    internal static Map TheMap => MapView.Active?.Map;
  }
}

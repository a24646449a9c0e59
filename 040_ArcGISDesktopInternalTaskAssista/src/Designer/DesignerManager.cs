using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
  /// <summary>What the designer's view models and operations share.</summary>
  internal static class DesignerManager
  {
    /// <summary>Set while an operation applies a change, so the view models' change handlers do not record it again.</summary>
    internal static bool InUndoRedoOperation { get; set; }

    /// <summary>The designer's edits are undone with the task assistant pane's other edits of the task file.</summary>
    internal static OperationManager OperationManager =>
      (FrameworkApplication.DockPaneManager.Find(TaskAssistantViewModel.DockPaneID) as TaskAssistantViewModel)?.OperationManager;
  }
}

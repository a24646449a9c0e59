using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  internal partial class TaskAssistantViewModel
  {
    /// <summary>The pane's view, which registers itself here.</summary>
    internal TaskAssistantView View { get; set; }

    /// <summary>The view of the control the pane hosts (the task view), kept once located.</summary>
    internal UserControl UserControl { get; set; }

    private string _currentDesc = "";
    /// <summary>The description of the highlighted tree item.</summary>
    public string CurrentDesc
    {
      get { return _currentDesc; }
      set { SetProperty(ref _currentDesc, value ?? "", () => CurrentDesc); }
    }

    /// <summary>Highlights a tree item: its description is shown.</summary>
    internal void HighlightItem(TaskAssistantTreeViewItemViewModel item)
    {
      CurrentDesc = item?.Description;
    }

    /// <summary>No item of the tree or of the shown task stays marked as cut.</summary>
    internal void ClearCutItems()
    {
      foreach (var node in Tasks)
        node.ClearCutItems();
      TaskViewModel.CurrentTask?.ClearCutItems();
    }
  
    /// <summary>Stops the recording of a command into a step in the designer (only one step records at a time).</summary>
    internal System.Threading.Tasks.Task RecordsCommandsStop()
    {
      var actions = ArcGIS.Desktop.TaskAssistant.TaskAssistantModule.FindDesignerDockPane(false)?.ItemVM as Designer.StepActionsViewModel;
      return actions?.StopRecording() ?? System.Threading.Tasks.Task.CompletedTask;
    }
  }
}

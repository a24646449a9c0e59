using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// The results of a task file's validation shown in the pane: the selected one, and moving to the task, palette
  /// or step that it is about.
  /// </summary>
  internal class ValidateResultsViewModel : PropertyChangedBase
  {
    private readonly TaskAssistantViewModel _owner;
    private ValidationItemViewModel _selectedResult;

    internal ValidateResultsViewModel(TaskAssistantViewModel owner)
    {
      _owner = owner;
    }

    public ValidationItemViewModel SelectedResult
    {
      get { return _selectedResult; }
      set { SetProperty(ref _selectedResult, value, () => SelectedResult); }
    }

    /// <summary>
    /// Shows the selected result's item: a step of a palette (its parent) is found through the palette's task (its
    /// grandparent), a step or palette of a task through its task, a task or group by itself.
    /// </summary>
    internal Task MoveToResult()
    {
      var result = SelectedResult;
      if (result == null)
        return Task.CompletedTask;
      if (result.Parent is TaskAssistantPalette)
        return _owner.MoveToItem(result.GrandParent, result.Parent, result.Object);
      if (result.Parent is TaskAssistantTask)
        return _owner.MoveToItem(result.Parent, result.Object);
      return _owner.MoveToItem(result.Object);
    }
  }
}

using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// The view model of the task being shown: the task node, whose children are its step and palette nodes.
  /// </summary>
  internal class TaskAssistantTaskViewModel : ViewModelBase
  {
    private TaskAssistantTreeViewItemViewModel _currentTask;
    public TaskAssistantTreeViewItemViewModel CurrentTask
    {
      get { return _currentTask; }
      set { SetProperty(ref _currentTask, value, () => CurrentTask); }
    }

    /// <summary>Shows the task again and selects its step at the index (nothing when out of range).</summary>
    internal Task RefreshAndMoveToStep(int stepIndex)
    {
      NotifyPropertyChanged(() => CurrentTask);
      Select(CurrentTask, stepIndex);
      return Task.CompletedTask;
    }

    /// <summary>Shows the task again and selects the step at stepIndex in the palette at paletteIndex.</summary>
    internal Task RefreshAndMoveToPaletteStep(int paletteIndex, int stepIndex, bool expandPalette)
    {
      NotifyPropertyChanged(() => CurrentTask);
      var palette = CurrentTask?.Children.ElementAtOrDefault(paletteIndex);
      if (palette != null && expandPalette)
        palette.IsExpanded = true;
      Select(palette, stepIndex);
      return Task.CompletedTask;
    }

    private static void Select(TaskAssistantTreeViewItemViewModel parent, int index)
    {
      var step = parent?.Children.ElementAtOrDefault(index);
      if (step != null)
        step.IsSelected = true;
    }
  }
}

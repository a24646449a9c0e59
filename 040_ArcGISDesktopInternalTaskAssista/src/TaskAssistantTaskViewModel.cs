using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// The view model of the task being shown: the task node, whose children are its step and palette nodes, and the
  /// current step: its index among the task's children and, inside a palette, its index in the palette (the sub-panel).
  /// </summary>
  internal partial class TaskAssistantTaskViewModel : HostDialog
  {
    /// <summary>Whether the task assistant's pane is in designer mode.</summary>
    public bool IsDesignerEnabled => ArcGIS.Desktop.TaskAssistant.TaskAssistantModule.Current?.GetTaskAssistantViewModel()?.IsDesignerEnabled ?? false;

    private TaskAssistantTreeViewItemViewModel _currentTask;
    public TaskAssistantTreeViewItemViewModel CurrentTask
    {
      get { return _currentTask; }
      set
      {
        if (SetProperty(ref _currentTask, value, () => CurrentTask))
          NotifyPropertyChanged(() => TotalSteps);
      }
    }

    private int _currentStepIndex = -1;
    public int CurrentStepIndex
    {
      get { return _currentStepIndex; }
      set { SetProperty(ref _currentStepIndex, value, () => CurrentStepIndex); }
    }

    private int _subPanelIndex = -1;
    public int SubPanelIndex
    {
      get { return _subPanelIndex; }
      set { SetProperty(ref _subPanelIndex, value, () => SubPanelIndex); }
    }

    /// <summary>The task's child at the current index: a step or a palette.</summary>
    public TaskAssistantTreeViewItemViewModel CurrentStep => CurrentTask?.Children.ElementAtOrDefault(CurrentStepIndex);

    /// <summary>The current step; inside a palette, the palette's step at the sub-panel index when there is one.</summary>
    public TaskAssistantTreeViewItemViewModel CurrentStepOrPalette
    {
      get
      {
        var step = CurrentStep;
        if (step?.Model is TaskAssistantPaletteItem)
          return step.Children.ElementAtOrDefault(SubPanelIndex) ?? step;
        return step;
      }
    }

    /// <summary>The number of the task's children (its steps and palettes).</summary>
    public int TotalSteps => CurrentTask?.Children.Count ?? 0;

    private bool _stepsExpanded = true;
    /// <summary>Whether the task view shows its list of steps.</summary>
    public bool StepsExpanded
    {
      get { return _stepsExpanded; }
      set { SetProperty(ref _stepsExpanded, value, () => StepsExpanded); }
    }

    /// <summary>Tells the task view that a palette's steps were changed, so it shows them again.</summary>
    internal void RefreshPaletteSteps()
    {
      NotifyPropertyChanged(nameof(RefreshPaletteSteps));
    }

    /// <summary>In designer mode a step is not run: the designer is told that the current step or palette step changed.</summary>
    internal Task RunForDesigner()
    {
      NotifyPropertyChanged(() => CurrentStepOrPalette);
      return Task.CompletedTask;
    }

    /// <summary>Makes the task's child at the index current and selects it.</summary>
    internal void MoveToStep(int stepIndex)
    {
      CurrentStepIndex = stepIndex;
      SubPanelIndex = -1;
      Select(CurrentStep);
    }

    /// <summary>Makes the step at stepIndex in the palette at paletteIndex current and selects it.</summary>
    internal Task MoveToPaletteStep(int paletteIndex, int stepIndex, bool expandPalette)
    {
      CurrentStepIndex = paletteIndex;
      SubPanelIndex = stepIndex;
      if (CurrentStep != null && expandPalette)
        CurrentStep.IsExpanded = true;
      Select(CurrentStepOrPalette);
      return Task.CompletedTask;
    }

    /// <summary>Shows the task again and moves to its step at the index.</summary>
    internal Task RefreshAndMoveToStep(int stepIndex)
    {
      NotifyPropertyChanged(() => CurrentTask);
      MoveToStep(stepIndex);
      return Task.CompletedTask;
    }

    /// <summary>Shows the task again and moves to the step at stepIndex in the palette at paletteIndex.</summary>
    internal Task RefreshAndMoveToPaletteStep(int paletteIndex, int stepIndex, bool expandPalette)
    {
      NotifyPropertyChanged(() => CurrentTask);
      return MoveToPaletteStep(paletteIndex, stepIndex, expandPalette);
    }

    private static void Select(TaskAssistantTreeViewItemViewModel step)
    {
      if (step != null)
        step.IsSelected = true;
    }
  }
}

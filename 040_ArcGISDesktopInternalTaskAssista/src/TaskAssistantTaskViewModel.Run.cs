using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.TaskAssistant;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// The step runner of the task being shown. Skip, run and proceed are operations of the task session (so they are
  /// undone from the task assistant's pane or from a map or layout that the session tracks): running the current step
  /// runs its command and its exec actions in order; proceeding runs its post actions and moves on; skipping moves on
  /// without running it. Moving to a step runs its pre actions. Undo puts the task back where the operation found it.
  /// </summary>
  internal partial class TaskAssistantTaskViewModel
  {
    /// <summary>Where the task stood before each skip, run or proceed, newest last (undo takes them back in turn).</summary>
    private readonly Stack<(int StepIndex, int SubPanelIndex, TaskAssistantTreeViewItemViewModel Node, bool IsExecuted, bool IsSkipped, bool HasRun, int RunCount)> _undoPositions =
      new Stack<(int, int, TaskAssistantTreeViewItemViewModel, bool, bool, bool, int)>();

    /// <summary>Whether the last skip, run or proceed failed (its step tells why in ErrorMessage); a failed one is not put on the undo stack.</summary>
    internal bool HasError { get; private set; }

    private static TaskAssistantStep StepOf(TaskAssistantTreeViewItemViewModel node) => (node?.Model as TaskAssistantStepItem)?.StepItem;

    private ICommand _skipCommand, _runCommand, _proceedCommand;
    public ICommand SkipCommand => _skipCommand ??= new RelayCommand(() => Execute(enumExecutionMode.Skip), CanStep);
    public ICommand RunCommand => _runCommand ??= new RelayCommand(() => Execute(enumExecutionMode.Run), () => CanStep() && CurrentStepOrPalette.CanRun);
    public ICommand ProceedCommand => _proceedCommand ??= new RelayCommand(() => Execute(enumExecutionMode.Proceed), CanStep);

    /// <summary>A step of the task is current and the pane is not designing the task.</summary>
    private bool CanStep() => !IsDesignerEnabled && StepOf(CurrentStepOrPalette) != null;

    /// <summary>Skips, runs or proceeds past the current step as an operation of the task session, started with the open maps and layouts when none is tracked yet.</summary>
    internal async Task<bool> Execute(enumExecutionMode mode)
    {
      var sessions = TaskAssistantModule.SessionManager;
      if (sessions.CurrentSession == null)
        await sessions.StartTrackingUndoRedo(TaskUtil.GetVisibleMapLayoutPanes());
      var op = new TaskExecutionOperation(this) { ExecutionMode = mode, Name = CurrentStepOrPalette?.Name };
      return await op.ExecuteAsync();
    }

    /// <summary>Moves past the current step without running it.</summary>
    internal async Task DoSkip()
    {
      var node = CurrentStepOrPalette;
      HasError = StepOf(node) == null;
      if (HasError)
        return;
      Remember(node);
      node.IsSkipped = true;
      await MoveToNextStep();
    }

    /// <summary>Runs the current step: its command, then its exec actions in order, stopping at the first that fails.</summary>
    internal async Task DoRun()
    {
      var node = CurrentStepOrPalette;
      var step = StepOf(node);
      HasError = step == null;
      if (HasError)
        return;
      Remember(node);
      node.ClearErrors();
      node.IsExecuting = true;
      bool ran = await step.RunExecActions();
      node.IsExecuting = false;
      node.HasRun = true;
      node.RunCount++;
      node.IsExecuted = ran;
      HasError = !ran;
    }

    /// <summary>Runs the current step's post actions and, when they pass, moves to the next step.</summary>
    internal async Task DoProceed()
    {
      var node = CurrentStepOrPalette;
      var step = StepOf(node);
      HasError = step == null;
      if (HasError)
        return;
      Remember(node);
      HasError = !await step.RunPostActions();
      if (HasError)
        return;
      node.IsExecuted = true;
      await MoveToNextStep();
    }

    /// <summary>Puts the task back where the last skip, run or proceed found it: the current step and its run state.</summary>
    internal Task Undo()
    {
      if (_undoPositions.Count == 0)
        return Task.CompletedTask;
      var position = _undoPositions.Pop();
      position.Node.IsExecuted = position.IsExecuted;
      position.Node.IsSkipped = position.IsSkipped;
      position.Node.HasRun = position.HasRun;
      position.Node.RunCount = position.RunCount;
      if (position.SubPanelIndex >= 0)
        return MoveToPaletteStep(position.StepIndex, position.SubPanelIndex, true);
      MoveToStep(position.StepIndex);
      return Task.CompletedTask;
    }

    private void Remember(TaskAssistantTreeViewItemViewModel node)
    {
      _undoPositions.Push((CurrentStepIndex, SubPanelIndex, node, node.IsExecuted, node.IsSkipped, node.HasRun, node.RunCount));
    }

    /// <summary>Makes the task's next child current (past the last one, no step is current) and runs the pre actions of the step reached.</summary>
    private async Task MoveToNextStep()
    {
      MoveToStep(CurrentStepIndex + 1);
      var step = StepOf(CurrentStep);
      if (step != null)
        await step.RunPreActions();
    }
  }
}

/*
 * Adds a step action's object to, or removes it from, one of a task step's pre, exec or post
 * collections, as one undoable operation. DoAsync picks the collection from the action type and
 * adds the object. UndoAsync picks the same collection and removes the object, so the two switches
 * must map each action type to the same collection. Both methods then reload the resources of the
 * current task file, if one is open, and UndoAsync also awaits FixUI afterwards.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.TaskAssistant;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{

  /// <summary>
  /// Add action to task step
  /// </summary>
  internal class AddStepActionOperation : StepActionOperation
  {
    /// <summary>
    /// All four arguments go straight to the base constructor, and this class declares no state of
    /// its own.
    /// </summary>
    internal AddStepActionOperation(TaskAssistantStep step, TaskAssistantXMLObject parent, TaskAssistantTask parentTask, StepAction stepAction)
      : base(step, parent, parentTask, stepAction)
    {
    }
    protected override async Task DoAsync()
    {
      // Each action type maps to one collection and one expected object type. The as cast yields
      // null when the object is of another type, and that null is what gets added. An action type
      // with no case here changes no collection but still reaches the resource reload below.
      switch (_action.ActionType)
      {
        case StepActionType.PreSelection:
          _step.PreSelections.Add(_action.Object as TaskAssistantSelection);
          break;
        case StepActionType.ExecSelection:
          _step.ExecSelections.Add(_action.Object as TaskAssistantSelection);
          break;
        case StepActionType.PostSelection:
          _step.PostSelections.Add(_action.Object as TaskAssistantSelection);
          break;
        case StepActionType.PreCopyAttribute:
          _step.PreCopyAttributes.Add(_action.Object as TaskAssistantCopyAttribute);
          break;
        case StepActionType.ExecCopyAttribute:
          _step.ExecCopyAttributes.Add(_action.Object as TaskAssistantCopyAttribute);
          break;
        case StepActionType.PostCopyAttribute:
          _step.PostCopyAttributes.Add(_action.Object as TaskAssistantCopyAttribute);
          break;
        case StepActionType.PreCalcAttribute:
          _step.PreCalcAttributes.Add(_action.Object as TaskAssistantCalctAttribute);
          break;
        case StepActionType.ExecCalcAttribute:
          _step.ExecCalcAttributes.Add(_action.Object as TaskAssistantCalctAttribute);
          break;
        case StepActionType.PostCalcAttribute:
          _step.PostCalcAttributes.Add(_action.Object as TaskAssistantCalctAttribute);
          break;
        case StepActionType.ExecQA:
          _step.ExecQA.Add(_action.Object as TaskAssistantQA);
          break;
        case StepActionType.PostQA:
          _step.PostQA.Add(_action.Object as TaskAssistantQA);
          break;
      }

      // The task file is reached through the module's current view model, and the reload is
      // skipped when no file is open. The reload runs only after the collection has changed.
      var currentTaskFile = TaskAssistantModule.Current.GetTaskAssistantViewModel().TaskAssistantModel.CurrentTaskFile;
      if (currentTaskFile != null)
        await currentTaskFile.GetResources(true);
    }

    protected override async Task UndoAsync()
    {
      // Matches the switch in DoAsync case for case. A type handled there but not here would stay
      // in the step after undo.
      switch (_action.ActionType)
      {
        case StepActionType.PreSelection:
          _step.PreSelections.Remove(_action.Object as TaskAssistantSelection);
          break;
        case StepActionType.ExecSelection:
          _step.ExecSelections.Remove(_action.Object as TaskAssistantSelection);
          break;
        case StepActionType.PostSelection:
          _step.PostSelections.Remove(_action.Object as TaskAssistantSelection);
          break;
        case StepActionType.PreCopyAttribute:
          _step.PreCopyAttributes.Remove(_action.Object as TaskAssistantCopyAttribute);
          break;
        case StepActionType.ExecCopyAttribute:
          _step.ExecCopyAttributes.Remove(_action.Object as TaskAssistantCopyAttribute);
          break;
        case StepActionType.PostCopyAttribute:
          _step.PostCopyAttributes.Remove(_action.Object as TaskAssistantCopyAttribute);
          break;
        case StepActionType.PreCalcAttribute:
          _step.PreCalcAttributes.Remove(_action.Object as TaskAssistantCalctAttribute);
          break;
        case StepActionType.ExecCalcAttribute:
          _step.ExecCalcAttributes.Remove(_action.Object as TaskAssistantCalctAttribute);
          break;
        case StepActionType.PostCalcAttribute:
          _step.PostCalcAttributes.Remove(_action.Object as TaskAssistantCalctAttribute);
          break;
        case StepActionType.ExecQA:
          _step.ExecQA.Remove(_action.Object as TaskAssistantQA);
          break;
        case StepActionType.PostQA:
          _step.PostQA.Remove(_action.Object as TaskAssistantQA);
          break;
      }

      var currentTaskFile = TaskAssistantModule.Current.GetTaskAssistantViewModel().TaskAssistantModel.CurrentTaskFile;
      if (currentTaskFile != null)
        await currentTaskFile.GetResources(true);

      // FixUI is awaited only on undo, after the resources have been reloaded.
      await FixUI();
    }
  }
}

/*
 * Removes one action object from a task step and puts it back on undo. DoAsync picks one of the
 * step's lists by the action type, records the object's index in that list and then removes it.
 * UndoAsync reinserts the same object at that recorded index. Both methods then reload the current
 * task file's resources, and UndoAsync also calls FixUI.
 */
using System.Threading.Tasks;
namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
  internal class DeleteStepActionOperation : StepActionOperation
  {
    /// <summary>
    /// Position the object held in its list before DoAsync removed it; -1 means nothing was
    /// recorded, and UndoAsync then does nothing.
    /// </summary>
    private int _idxAction;
    internal DeleteStepActionOperation(TaskAssistantStep step, TaskAssistantXMLObject parent, TaskAssistantTask parentTask, StepAction stepAction)
      : base(step, parent, parentTask, stepAction)
    {
    }

    /// <summary>
    /// Each case reads the index before calling Remove, because after removal the object would no
    /// longer be found and the index would be lost.
    /// </summary>
    protected override async Task DoAsync()
    {
      // Reset on every run so a repeated DoAsync records a fresh position instead of reusing an
      // older one.
      _idxAction = -1;

      switch (_action.ActionType)
      {
        case StepActionType.PreSelection:
          // The same object is cast for both calls, so the recorded index and the removed entry
          // refer to one element; for example, in [A, B, C], deleting B records 1 and leaves [A,
          // C].
          _idxAction = _step.PreSelections.IndexOf(_action.Object as TaskAssistantSelection);
          _step.PreSelections.Remove(_action.Object as TaskAssistantSelection);
          break;
        case StepActionType.ExecSelection:
          _idxAction = _step.ExecSelections.IndexOf(_action.Object as TaskAssistantSelection);
          _step.ExecSelections.Remove(_action.Object as TaskAssistantSelection);
          break;
        case StepActionType.PostSelection:
          _idxAction = _step.PostSelections.IndexOf(_action.Object as TaskAssistantSelection);
          _step.PostSelections.Remove(_action.Object as TaskAssistantSelection);
          break;
        case StepActionType.PreCopyAttribute:
          _idxAction = _step.PreCopyAttributes.IndexOf(_action.Object as TaskAssistantCopyAttribute);
          _step.PreCopyAttributes.Remove(_action.Object as TaskAssistantCopyAttribute);
          break;
        case StepActionType.ExecCopyAttribute:
          _idxAction = _step.ExecCopyAttributes.IndexOf(_action.Object as TaskAssistantCopyAttribute);
          _step.ExecCopyAttributes.Remove(_action.Object as TaskAssistantCopyAttribute);
          break;
        case StepActionType.PostCopyAttribute:
          _idxAction = _step.PostCopyAttributes.IndexOf(_action.Object as TaskAssistantCopyAttribute);
          _step.PostCopyAttributes.Remove(_action.Object as TaskAssistantCopyAttribute);
          break;
        case StepActionType.PreCalcAttribute:
          _idxAction = _step.PreCalcAttributes.IndexOf(_action.Object as TaskAssistantCalctAttribute);
          _step.PreCalcAttributes.Remove(_action.Object as TaskAssistantCalctAttribute);
          break;
        case StepActionType.ExecCalcAttribute:
          _idxAction = _step.ExecCalcAttributes.IndexOf(_action.Object as TaskAssistantCalctAttribute);
          _step.ExecCalcAttributes.Remove(_action.Object as TaskAssistantCalctAttribute);
          break;
        case StepActionType.PostCalcAttribute:
          _idxAction = _step.PostCalcAttributes.IndexOf(_action.Object as TaskAssistantCalctAttribute);
          _step.PostCalcAttributes.Remove(_action.Object as TaskAssistantCalctAttribute);
          break;
        case StepActionType.ExecQA:
          _idxAction = _step.ExecQA.IndexOf(_action.Object as TaskAssistantQA);
          _step.ExecQA.Remove(_action.Object as TaskAssistantQA);
          break;
        case StepActionType.PostQA:
          _idxAction = _step.PostQA.IndexOf(_action.Object as TaskAssistantQA);
          _step.PostQA.Remove(_action.Object as TaskAssistantQA);
          break;
        // Action types without a case change no list and keep the index at -1, so UndoAsync will
        // not touch the step.
        default:
          break;
      }

      // The resource reload runs after any removal, including the default case; it is skipped only
      // when no task file is current.
      var file = ArcGIS.Desktop.TaskAssistant.TaskAssistantModule.Current.GetTaskAssistantViewModel().TaskAssistantModel.CurrentTaskFile;
      if (file is not null)
      {
        await file.GetResources(true);
      }
    }

    /// <summary>
    /// Reinserting at the recorded index restores the original order only if the list is unchanged
    /// since DoAsync; continuing the example, Insert(1, B) on [A, C] gives back [A, B, C].
    /// </summary>
    protected override async Task UndoAsync()
    {
      // Guards against an unknown action type in DoAsync, which left the index at -1.
      if (_idxAction != -1)
      {
        switch (_action.ActionType)
        {
          case StepActionType.PreSelection:
            _step.PreSelections.Insert(_idxAction, _action.Object as TaskAssistantSelection);
            break;
          case StepActionType.ExecSelection:
            _step.ExecSelections.Insert(_idxAction, _action.Object as TaskAssistantSelection);
            break;
          case StepActionType.PostSelection:
            _step.PostSelections.Insert(_idxAction, _action.Object as TaskAssistantSelection);
            break;
          case StepActionType.PreCopyAttribute:
            _step.PreCopyAttributes.Insert(_idxAction, _action.Object as TaskAssistantCopyAttribute);
            break;
          case StepActionType.ExecCopyAttribute:
            _step.ExecCopyAttributes.Insert(_idxAction, _action.Object as TaskAssistantCopyAttribute);
            break;
          case StepActionType.PostCopyAttribute:
            _step.PostCopyAttributes.Insert(_idxAction, _action.Object as TaskAssistantCopyAttribute);
            break;
          case StepActionType.PreCalcAttribute:
            _step.PreCalcAttributes.Insert(_idxAction, _action.Object as TaskAssistantCalctAttribute);
            break;
          case StepActionType.ExecCalcAttribute:
            _step.ExecCalcAttributes.Insert(_idxAction, _action.Object as TaskAssistantCalctAttribute);
            break;
          case StepActionType.PostCalcAttribute:
            _step.PostCalcAttributes.Insert(_idxAction, _action.Object as TaskAssistantCalctAttribute);
            break;
          case StepActionType.ExecQA:
            _step.ExecQA.Insert(_idxAction, _action.Object as TaskAssistantQA);
            break;
          case StepActionType.PostQA:
            _step.PostQA.Insert(_idxAction, _action.Object as TaskAssistantQA);
            break;
          default: break;
        }

        // Reloads resources only after a real reinsertion, matching the refresh DoAsync made after
        // the removal.
        var file = ArcGIS.Desktop.TaskAssistant.TaskAssistantModule.Current.GetTaskAssistantViewModel().TaskAssistantModel.CurrentTaskFile;
        if (file is not null)
        {
          await file.GetResources(true);
        }

        // Called last, after the list and the resources have both been restored.
        await FixUI();
      }

    }
  }
}

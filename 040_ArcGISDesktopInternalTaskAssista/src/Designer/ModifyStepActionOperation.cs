/*
 * Replaces one action object of a task step (a selection, copy-attribute, calc-attribute or QA
 * entry in its pre, exec or post list) with a new one, as an undoable designer operation built on
 * StepActionOperation. DoAsync first clones the current task file into the inherited _clonedFile.
 * It then swaps the object in the list that the action type picks and keeps the index returned.
 * When a selection's output set name changes, the file's named selection set is renamed to match.
 * UndoAsync puts back the steps from the clone instead of reversing the single swap, then reloads
 * resources and refreshes the designer UI.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using ArcGIS.Desktop.TaskAssistant;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
    class ModifyStepActionOperation : StepActionOperation
    {
        /// <summary>
        /// Index returned by ReplaceObject in DoAsync. It stays -1 when the action type matches no
        /// case, and UndoAsync treats -1 as nothing to undo.
        /// </summary>
        private int _idxAction;
        /// <summary>
        /// The action object being replaced; the new one travels in the inherited action passed to
        /// the base constructor.
        /// </summary>
        private TaskAssistantXMLObject _oldObject;

        internal ModifyStepActionOperation(TaskAssistantStep step, TaskAssistantXMLObject parent, TaskAssistantTask parentTask, TaskAssistantXMLObject oldObject, StepAction newStepAction)
            : base(step, parent, parentTask, newStepAction)
        {
            _oldObject = oldObject;
        }

        protected override async Task DoAsync()
        {
            // clone the current file before making any changes.
            TaskAssistantFile taFile = TaskAssistantModule.Current.GetTaskAssistantViewModel().TaskAssistantModel.CurrentTaskFile;
            if (taFile == null)
                return;

            // The clone is taken before any list is touched, so it holds the step lists as they
            // were; UndoAsync hands it to RestoreSteps.
            _clonedFile = taFile.Clone() as TaskAssistantFile;

            string oldSel = "", newSel = "";

            // replace objects check for selections

            _idxAction = -1;
            switch (_action.ActionType)
            {
                // Only the three selection cases fill oldSel and newSel. For copy, calc and QA
                // actions both stay empty, so the rename below is skipped.
                case StepActionType.PreSelection:
                    oldSel = (_oldObject as TaskAssistantSelection).OutputSet;
                    newSel = (_action.Object as TaskAssistantSelection).OutputSet;
                    _idxAction = _step.PreSelections.ReplaceObject(_oldObject as TaskAssistantSelection, _action.Object as TaskAssistantSelection);
                    break;
                case StepActionType.ExecSelection:
                    oldSel = (_oldObject as TaskAssistantSelection).OutputSet;
                    newSel = (_action.Object as TaskAssistantSelection).OutputSet;
                    _idxAction = _step.ExecSelections.ReplaceObject(_oldObject as TaskAssistantSelection, _action.Object as TaskAssistantSelection);
                    break;
                case StepActionType.PostSelection:
                    oldSel = (_oldObject as TaskAssistantSelection).OutputSet;
                    newSel = (_action.Object as TaskAssistantSelection).OutputSet;
                    _idxAction = _step.PostSelections.ReplaceObject(_oldObject as TaskAssistantSelection, _action.Object as TaskAssistantSelection);
                    break;
                case StepActionType.PreCopyAttribute:
                    _idxAction = _step.PreCopyAttributes.ReplaceObject(_oldObject as TaskAssistantCopyAttribute, _action.Object as TaskAssistantCopyAttribute);
                    break;
                case StepActionType.ExecCopyAttribute:
                    _idxAction = _step.ExecCopyAttributes.ReplaceObject(_oldObject as TaskAssistantCopyAttribute, _action.Object as TaskAssistantCopyAttribute);
                    break;
                case StepActionType.PostCopyAttribute:
                    _idxAction = _step.PostCopyAttributes.ReplaceObject(_oldObject as TaskAssistantCopyAttribute, _action.Object as TaskAssistantCopyAttribute);
                    break;
                case StepActionType.PreCalcAttribute:
                    _idxAction = _step.PreCalcAttributes.ReplaceObject(_oldObject as TaskAssistantCalctAttribute, _action.Object as TaskAssistantCalctAttribute);
                    break;
                case StepActionType.ExecCalcAttribute:
                    _idxAction = _step.ExecCalcAttributes.ReplaceObject(_oldObject as TaskAssistantCalctAttribute, _action.Object as TaskAssistantCalctAttribute);
                    break;
                case StepActionType.PostCalcAttribute:
                    _idxAction = _step.PostCalcAttributes.ReplaceObject(_oldObject as TaskAssistantCalctAttribute, _action.Object as TaskAssistantCalctAttribute);
                    break;
                case StepActionType.ExecQA:
                    _idxAction = _step.ExecQA.ReplaceObject(_oldObject as TaskAssistantQA, _action.Object as TaskAssistantQA);
                    break;
                case StepActionType.PostQA:
                    _idxAction = _step.PostQA.ReplaceObject(_oldObject as TaskAssistantQA, _action.Object as TaskAssistantQA);
                    break;
            }

            // handle selection changes

            if ((!string.IsNullOrEmpty(oldSel)) && (string.Compare(oldSel, newSel, true) != 0))
            {
                // Runs only when the old set had a name and the new name differs ignoring case.
                // For example, "Parcels" to "parcels" skips the rename, while "Parcels" to "Lots"
                // renames it.
                taFile.ChangeNamedSelectionSet(oldSel, newSel);
            }

            // Reloads the file's resources once the swap and any rename are in place.
            await taFile.GetResources(true);
        }

        protected override async Task UndoAsync()
        {
            // Nothing was swapped, so neither the file nor the UI is touched.
            if (_idxAction == -1)
                return;

            // if we have a previous version of the file, restore the state with the old sets in place
            TaskAssistantFile taFile = TaskAssistantModule.Current.GetTaskAssistantViewModel().TaskAssistantModel.CurrentTaskFile;
            if (taFile != null)
            {
                // Restores the steps wholesale from the copy taken in DoAsync, rather than calling
                // ReplaceObject in reverse.
                taFile.RestoreSteps(_clonedFile);
                await taFile.GetResources(true);
            }

            // The UI refresh runs even when there is no current file at undo time.
            await FixUI();
        }
    }
}

/*
 * Swaps one map-contents entry of a task step for another, as an undoable designer operation.
 * InternalDo removes one entry, adds the other and reloads the file's resources. It can also
 * repopulate the view model and apply the step's first map to the view. Undo calls it with the two
 * entries swapped. The first Do uses the refresh flags given at construction, while Redo and Undo
 * always refresh both and then refresh the Contents panel.
 */
using System.Linq;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using ArcGIS.Desktop.TaskAssistant;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
    class UpdateStepContentsOperation : BaseOperation
    {
        #region fields

        private StepContentsViewModel _vm;

        private TaskAssistantMapContents _oldValues;
        private TaskAssistantMapContents _newValues;

        private TaskAssistantStep _step;
        private TaskAssistantXMLObject _parent;
        private TaskAssistantTask _task;

        /// <summary>
        /// Refresh flags read only by DoAsync; both default to false.
        /// </summary>
        private bool _updateUI, _updateMap;

        #endregion

        #region ctors

        internal UpdateStepContentsOperation(StepContentsViewModel vm, TaskAssistantMapContents oldValues, TaskAssistantMapContents newValues,
                                             bool updateUI = false, bool updateMap = false)
        {
            _vm = vm;
            _oldValues = oldValues;
            _newValues = newValues;

            // Step, parent and task are read from the view model once, at construction.
            _step = _vm.Step;
            _parent = _vm.Parent;
            _task = _vm.ParentTask;

            _updateUI = updateUI;
            _updateMap = updateMap;
        }

        #endregion

        #region Properties

        public override string Name
        {
            get
            {
                return string.Format(OperationsRes.UpdateStep, _step.Name);
            }
        }

        public override string Category
        {
            get
            {
                return OperationsRes.CategoryTaskDesigning;
            }
        }

        #endregion

        #region Methods

        protected override async Task DoAsync()
        {
            await InternalDo(_oldValues, _newValues, _updateUI, _updateMap);
        }

        protected override async Task RedoAsync()
        {
            await InternalDo(_oldValues, _newValues, true, true);
            await FixUI();
        }

        protected override async Task UndoAsync()
        {
            await InternalDo(_newValues, _oldValues, true, true);
            await FixUI();
        }

        #endregion

        #region Internal Methods
        /// <summary>
        /// Removes removeContents and adds addContents. For example, a do from A to B removes A and
        /// adds B, and the undo passes them swapped, so it removes B and adds A.
        /// </summary>
        private async Task InternalDo(TaskAssistantMapContents removeContents, TaskAssistantMapContents addContents, bool refreshUI, bool refreshMap)
        {
            DesignerManager.InUndoRedoOperation = true;
            // IsBusy and the undo/redo flag are reset in the finally block, so they are cleared
            // even on an early return below or an exception.
            _vm.IsBusy = true;
            try
            {
                _step.Contents.Remove(removeContents);
                _step.Contents.Add(addContents);

                await TaskAssistantModule.Current.GetTaskAssistantViewModel().TaskAssistantModel.CurrentTaskFile.GetResources(true);

                if (refreshUI)
                    _vm.PopulateUIFromMapContents(addContents);

                // The map is applied only when refreshMap is set and the view model's ApplyToView
                // is on.
                if (refreshMap && TaskAssistantModule.Current.GetTaskAssistantViewModel().ApplyToView)
                {
                    // apply map contents to the view
                    TaskAssistantMapContents tac = _step.GetActiveMapContents;
                    // With no active map contents nothing is applied, and the method leaves
                    // through the finally block.
                    if (tac == null)
                        return;

                    // FirstOrDefault yields null on an empty map list, so the null check after it
                    // covers both an empty list and a null first entry.
                    TaskAssistantMap tam = tac.Maps.FirstOrDefault();
                    if (tam == null)
                        return;

                    // Only the first map of the active contents is executed.
                    await tam.Execute();
                }
            }
            finally
            {
                _vm.IsBusy = false;
                DesignerManager.InUndoRedoOperation = false;
            }
        }

        private async Task FixUI()
        {
            await FixUI(_task, _parent, _step, TaskAssistantModule.DesignerPanelTypes.Contents);
        }

        #endregion


    }
}

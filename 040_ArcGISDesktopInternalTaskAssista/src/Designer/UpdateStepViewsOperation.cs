/*
 * Replaces all map-contents entries of a task step, along with its center-views and
 * center-and-scale-views settings, as an undoable designer operation. The caller gives the old and
 * new collections, and the constructor saves the step's current center settings. InternalDo clears
 * the step's contents, adds each entry of the chosen collection, writes the two settings and
 * reloads resources. When the view model applies changes to the view, it also executes every entry
 * and then the linked views. The first Do repopulates the view model only if asked; Redo and Undo
 * always do, then refresh the Views panel.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using ArcGIS.Desktop.TaskAssistant;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
    class UpdateStepViewsOperation : BaseOperation
    {
        #region fields

        private StepViewsViewModel _vm;

        private ObservableCollectionEx<TaskAssistantMapContents> _oldValues;
        private ObservableCollectionEx<TaskAssistantMapContents> _newValues;

        private TaskAssistantStep _step;
        private TaskAssistantXMLObject _parent;
        private TaskAssistantTask _task;

        /// <summary>
        /// The original center values come from the step at construction, or are false when there
        /// is no step.
        /// </summary>
        private bool _origCenterViews, _origCenterAndScaleViews, _newCenterViews, _newCenterAndScaleViews;
        /// <summary>
        /// Read only by DoAsync; Redo and Undo always repopulate the UI.
        /// </summary>
        private bool _updateUI;

        #endregion

        #region ctors

        internal UpdateStepViewsOperation(StepViewsViewModel vm, ObservableCollectionEx<TaskAssistantMapContents> oldValues, 
                                          ObservableCollectionEx<TaskAssistantMapContents> newValues,
                                          bool newCenterViews, bool newCenterAndScaleViews,
                                          bool updateUI = false)
        {
            _vm = vm;
            _oldValues = oldValues;
            _newValues = newValues;

            _step = _vm.Step;
            _parent = _vm.Parent;
            _task = _vm.ParentTask;

            _updateUI = updateUI;

            _newCenterAndScaleViews = newCenterAndScaleViews;
            _newCenterViews = newCenterViews;

            if (_step != null)
            {
                _origCenterViews = _step.CenterViews;
                _origCenterAndScaleViews = _step.CenterAndScaleViews;
            }
            else
            {
                _origCenterViews = false;
                _origCenterAndScaleViews = false;
            }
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
            await InternalDo(_newValues, _newCenterViews, _newCenterAndScaleViews, _updateUI);
        }

        protected override async Task RedoAsync()
        {
            await InternalDo(_newValues, _newCenterViews, _newCenterAndScaleViews, true);
            await FixUI();
        }

        protected override async Task UndoAsync()
        {
            await InternalDo(_oldValues, _origCenterViews, _origCenterAndScaleViews, true);
            await FixUI();
        }

        #endregion

        #region Internal Methods
        /// <summary>
        /// Works on the whole list: contents are cleared and rebuilt from addContents in its order,
        /// so undo passes the old collection. For example, with new {A, B} over old {C}, do leaves
        /// A and B, and undo leaves C.
        /// </summary>
        private async Task InternalDo(ObservableCollectionEx<TaskAssistantMapContents> addContents, 
                                      bool centerViews, bool centerAndScaleViews, bool refreshUI)
        {
            DesignerManager.InUndoRedoOperation = true;
            // The busy and undo/redo flags are reset in the finally block, even if a step below
            // throws.
            _vm.IsBusy = true;
            try
            {
                _step.Contents.Clear();
                foreach (TaskAssistantMapContents tac in addContents)
                    _step.Contents.Add(tac);

                _step.CenterViews = centerViews;
                _step.CenterAndScaleViews = centerAndScaleViews;

                await TaskAssistantModule.Current.GetTaskAssistantViewModel().TaskAssistantModel.CurrentTaskFile.GetResources(true);

                if (refreshUI)
                    _vm.PopulateUIFromMapContents(addContents);

                // Applying to the view depends only on ApplyToView, not on refreshUI.
                if (TaskAssistantModule.Current.GetTaskAssistantViewModel().ApplyToView)
                {
                    // Each entry is executed and awaited in turn, and the linked views run after
                    // all of them.
                    foreach (TaskAssistantMapContents tac in _step.Contents)
                    {
                        await tac.Execute();
                    }

                    _step.ExecuteLinkViews();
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
            await FixUI(_task, _parent, _step, TaskAssistantModule.DesignerPanelTypes.Views);
        }

        #endregion

    }
}

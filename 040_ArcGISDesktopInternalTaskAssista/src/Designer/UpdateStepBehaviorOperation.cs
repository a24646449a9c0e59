/*
 * Switches a step among four run behaviors (manual, auto-run, auto-proceed and automatic) as an
 * undoable designer operation. Each behavior is a fixed mix of the step's AutoRun, AutoProceed,
 * Visible and Optional properties. SetBehavior writes that mix, plus the matching flag on the step
 * properties view model. Do and Redo apply the new behavior and Undo applies the old one; only
 * Redo and Undo refresh the General designer panel afterwards. The designer's InUndoRedoOperation
 * flag is raised around every change.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using ArcGIS.Desktop.TaskAssistant;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
    class UpdateStepBehaviorOperation : BaseOperation
    {
        private StepPropertiesViewModel _vm;
        private TaskAssistantStep _step;
        private TaskAssistantTask _task;

        /// <summary>
        /// Optional and visible values captured at construction. They are passed to SetBehavior for
        /// do, redo and undo alike, so each direction writes the same ones.
        /// </summary>
        private bool? _oldOptional;
        private bool? _oldVisible;

        /// <summary>
        /// Boxed StepBehavior values; SetBehavior casts them, so a value of any other type throws
        /// at the cast.
        /// </summary>
        private object _newValue;
        private object _oldValue;

        internal UpdateStepBehaviorOperation(StepPropertiesViewModel vm, TaskAssistantStep step,
            bool? oldOptional, bool? oldVisible, object oldValue, object newValue)
        {
            _vm = vm;

            _step = step;
            // The owning task comes from the view model's parent; the as-cast gives null when that
            // parent is not a task.
            _task = vm.Parent as TaskAssistantTask;

            _oldOptional = oldOptional;
            _oldVisible = oldVisible;
            _oldValue = oldValue;
            _newValue = newValue;
        }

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

        protected override Task DoAsync()
        {
            DesignerManager.InUndoRedoOperation = true;
            // SetBehavior finishes all its writes before it returns a completed task, so the flag
            // covers every property change before it is cleared.
            Task task = SetBehavior(_newValue, _oldOptional, _oldVisible);
            DesignerManager.InUndoRedoOperation = false;
            return task;
        }

        protected override async Task RedoAsync()
        {
            DesignerManager.InUndoRedoOperation = true;
            await SetBehavior(_newValue, _oldOptional, _oldVisible);
            await FixUI();
            DesignerManager.InUndoRedoOperation = false;
        }

        protected override async Task UndoAsync()
        {
            DesignerManager.InUndoRedoOperation = true;
            await SetBehavior(_oldValue, _oldOptional, _oldVisible);
            await FixUI();
            DesignerManager.InUndoRedoOperation = false;
        }

        #region Internal Methods

        private Task SetBehavior(object value, bool? optional, bool? visible)
        {
            if (_step == null)
                return Task.FromResult(0);

            if (value == null)
                return Task.FromResult(0);

            // Every branch except Automatic forces Visible true and applies the given optional
            // value. Automatic instead forces Optional false and applies the given visible value.
            // A value outside the four cases changes nothing.
            switch ((StepBehavior)value)
            {
                case StepBehavior.Manual:
                    _step.AutoProceed = false;
                    _step.AutoRun = false;
                    _step.Visible = true;
                    _step.Optional = optional;
                    _vm.StepManual = true;
                    break;
                case StepBehavior.AutoRun:
                    _step.AutoProceed = false;
                    _step.AutoRun = true;
                    _step.Visible = true;
                    _step.Optional = optional;
                    _vm.StepAutoRun = true;
                    break;
                case StepBehavior.AutoProceed:
                    _step.AutoProceed = true;
                    _step.AutoRun = false;
                    _step.Visible = true;
                    _step.Optional = optional;
                    _vm.StepAutoProceed = true;
                    break;
                case StepBehavior.Automatic:
                    _step.AutoProceed = true;
                    _step.AutoRun = true;
                    _step.Optional = false;
                    _step.Visible = visible;
                    _vm.StepAutomatic = true;
                    break;
            }
            return Task.FromResult(0);
        }

        private async Task FixUI()
        {
            // Refreshes the General panel, passing the task both as the task and as the parent.
            await FixUI(_task, _task, _step, TaskAssistantModule.DesignerPanelTypes.General);
        }


        #endregion
    }
}

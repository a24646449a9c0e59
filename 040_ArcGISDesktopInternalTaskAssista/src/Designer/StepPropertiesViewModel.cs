/*
 * Edits the properties of one task assistant step in a designer and turns each edit into an
 * undoable operation submitted to DesignerManager.OperationManager. OnItemSet works out the step's
 * current behavior from AutoRun and AutoProceed, snapshots its properties into _origStep, and only
 * then subscribes to the view model's own PropertyChanged. Item_PropertyChanged handles edits to
 * the step itself, while StepPropertiesViewModel_PropertyChanged handles the four mutually
 * exclusive behavior flags. Both take the old value from the snapshot and the new value from the
 * step, then advance the snapshot. During undo or redo no operation is queued, but the snapshot is
 * still advanced so it stays in step with the model.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
    #region Step Properties

    /// <summary>
    /// Backs a properties panel whose four behavior flags act like radio buttons over a single
    /// StepBehavior value.
    /// </summary>
    internal class StepPropertiesViewModel : BaseDesignerItemViewModel
    {
        #region Private Fields

        /// <summary>
        /// Last recorded property values, used as the "old" side of each operation and updated
        /// after every change so it always holds the value before the next edit.
        /// </summary>
        private TaskAssistantStep _origStep;
        /// <summary>
        /// Behavior in effect before the latest selection; passed as the old behavior to
        /// UpdateStepBehaviorOperation.
        /// </summary>
        private StepBehavior _prevBehavior;
        /// <summary>
        /// Current behavior; exactly one of StepManual, StepAutoRun, StepAutoProceed and
        /// StepAutomatic reads true from it.
        /// </summary>
        private StepBehavior _stepBehavior;

        #endregion Private Fields

        #region Public Properties

        public TaskAssistantStep Step
        {
            // Yields null when Item is not a TaskAssistantStep, and OnItemSet dereferences it
            // without a check.
            get { return Item as TaskAssistantStep; }
        }

        #endregion Public Properties

        #region Overridden Methods

        protected override void OnItemCleanup()
        {
            // Unsubscribing here stops behavior notifications from queuing operations against a
            // step no longer being edited.
            _origStep = null;
            PropertyChanged -= StepPropertiesViewModel_PropertyChanged;
        }

        protected override void OnItemSet()
        {
            NotifyPropertyChanged("Step");

            // set step behavior
            if (Step.AutoRun == true && Step.AutoProceed == true)
                _stepBehavior = StepBehavior.Automatic;
            else if (Step.AutoProceed == true)
                _stepBehavior = StepBehavior.AutoProceed;
            else if (Step.AutoRun == true)
                _stepBehavior = StepBehavior.AutoRun;
            else
                _stepBehavior = StepBehavior.Manual;

            _origStep = Step.CloneProperties();
            // Starting _prevBehavior equal to the loaded behavior makes the first selection record
            // a transition away from that loaded value.
            _prevBehavior = _stepBehavior;

            // Subscribed last because the handler reads _origStep and _prevBehavior, which must
            // already be set.
            PropertyChanged += StepPropertiesViewModel_PropertyChanged;
        }

        /// <summary>
        /// Each behavior setter raises all four names, but a case acts only when its flag is now
        /// true, so one selection yields exactly one operation. For example, going from Manual to
        /// AutoRun queues Manual→AutoRun, and the notifications for the flags that read false are
        /// ignored.
        /// </summary>
        private void StepPropertiesViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "StepManual":
                    if (StepManual)
                    {
                        // While an undo or redo is applying this change, queuing another operation
                        // would duplicate history, so only the tracking field is updated.
                        if (!DesignerManager.InUndoRedoOperation)
                        {
                            var op = new UpdateStepBehaviorOperation(this, Step, _origStep.Optional, _origStep.Visible, _prevBehavior, StepBehavior.Manual);
                            DesignerManager.OperationManager.DoAsync(op);
                        }
                        _prevBehavior = StepBehavior.Manual;
                    }
                    break;

                case "StepAutoRun":
                    if (StepAutoRun)
                    {
                        if (!DesignerManager.InUndoRedoOperation)
                        {
                            var op = new UpdateStepBehaviorOperation(this, Step, _origStep.Optional, _origStep.Visible, _prevBehavior, StepBehavior.AutoRun);
                            DesignerManager.OperationManager.DoAsync(op);
                        }
                        _prevBehavior = StepBehavior.AutoRun;
                    }
                    break;

                case "StepAutoProceed":
                    if (StepAutoProceed)
                    {
                        if (!DesignerManager.InUndoRedoOperation)
                        {
                            var op = new UpdateStepBehaviorOperation(this, Step, _origStep.Optional, _origStep.Visible, _prevBehavior, StepBehavior.AutoProceed);
                            DesignerManager.OperationManager.DoAsync(op);
                        }
                        _prevBehavior = StepBehavior.AutoProceed;
                    }
                    break;

                case "StepAutomatic":
                    // Raised on every selection, because each setter also raises StepAutomatic and
                    // the Optional control's enabled state depends on it.
                    NotifyPropertyChanged("IsOptionalEnabled");
                    if (StepAutomatic)
                    {
                        if (!DesignerManager.InUndoRedoOperation)
                        {
                            var op = new UpdateStepBehaviorOperation(this, Step, _origStep.Optional, _origStep.Visible, _prevBehavior, StepBehavior.Automatic);
                            DesignerManager.OperationManager.DoAsync(op);
                        }
                        _prevBehavior = StepBehavior.Automatic;
                    }
                    break;
            }
        }

        /// <summary>
        /// Each case records the snapshot value as old and the step's value as new, then advances
        /// the snapshot. For example, renaming "A" to "B" queues an operation with "A" and "B" and
        /// leaves _origStep.Name equal to "B".
        /// </summary>
        protected override void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Name":
                    if (!DesignerManager.InUndoRedoOperation)
                    {
                        var op = new UpdateItemOperation(Step, Parent, ParentTask, ItemProperty.StepName, _origStep.Name, Step.Name);
                        DesignerManager.OperationManager.DoAsync(op);
                    }
                    _origStep.Name = Step.Name;
                    break;

                case "Tooltip":
                    if (!DesignerManager.InUndoRedoOperation)
                    {
                        var op = new UpdateItemOperation(Step, Parent, ParentTask, ItemProperty.StepTooltip, _origStep.Tooltip, Step.Tooltip);
                        DesignerManager.OperationManager.DoAsync(op);
                    }
                    _origStep.Tooltip = Step.Tooltip;
                    break;

                case "UpperDescription":
                    if (!DesignerManager.InUndoRedoOperation)
                    {
                        var op = new UpdateItemOperation(Step, Parent, ParentTask, ItemProperty.StepUpperDesc, _origStep.UpperDescription, Step.UpperDescription);
                        DesignerManager.OperationManager.DoAsync(op);
                    }
                    _origStep.UpperDescription = Step.UpperDescription;
                    break;

                case "LowerDescription":
                    if (!DesignerManager.InUndoRedoOperation)
                    {
                        var op = new UpdateItemOperation(Step, Parent, ParentTask, ItemProperty.StepLowerDesc, _origStep.LowerDescription, Step.LowerDescription);
                        DesignerManager.OperationManager.DoAsync(op);
                    }
                    _origStep.LowerDescription = Step.LowerDescription;
                    break;

                case "Optional":
                    if (!DesignerManager.InUndoRedoOperation)
                    {
                        var op = new UpdateItemOperation(Step, Parent, ParentTask, ItemProperty.StepOptional, _origStep.Optional, Step.Optional);
                        DesignerManager.OperationManager.DoAsync(op);
                    }
                    _origStep.Optional = Step.Optional;
                    break;

                case "Visible":
                    // Hiding a step that is not Automatic records no StepHidden operation. Instead
                    // the snapshot is set to hidden first, and setting StepAutomatic then queues a
                    // behavior operation that carries Visible = false, so hiding and switching to
                    // automatic form one operation.
                    if (Step.Visible == false && StepAutomatic == false)
                    {
                        _origStep.Visible = Step.Visible;
                        StepAutomatic = true;
                    }
                    else if (!DesignerManager.InUndoRedoOperation)
                    {
                        var op = new UpdateItemOperation(Step, Parent, ParentTask, ItemProperty.StepHidden, _origStep.Visible, Step.Visible);
                        DesignerManager.OperationManager.DoAsync(op);
                    }
                    // Runs on every branch so the snapshot matches the step even when no operation
                    // was queued.
                    _origStep.Visible = Step.Visible;
                    break;
            }
        }

        /// <summary>
        /// Assigning false is ignored; a behavior is cleared only by selecting another. The setter
        /// changes the field before notifying, so the handler reads the new state.
        /// </summary>
        public bool StepManual
        {
            get { return _stepBehavior == StepBehavior.Manual; }
            set
            {
                if (value)
                {
                    _stepBehavior = StepBehavior.Manual;
                    NotifyPropertyChanged("StepManual");
                    NotifyPropertyChanged("StepAutoRun");
                    NotifyPropertyChanged("StepAutoProceed");
                    NotifyPropertyChanged("StepAutomatic");
                }
            }
        }

        public bool StepAutoRun
        {
            get { return _stepBehavior == StepBehavior.AutoRun; }
            set
            {
                if (value)
                {
                    _stepBehavior = StepBehavior.AutoRun;
                    NotifyPropertyChanged("StepAutoRun");
                    NotifyPropertyChanged("StepManual");
                    NotifyPropertyChanged("StepAutoProceed");
                    NotifyPropertyChanged("StepAutomatic");
                }
            }
        }

        public bool StepAutoProceed
        {
            get { return _stepBehavior == StepBehavior.AutoProceed; }
            set
            {
                if (value)
                {
                    _stepBehavior = StepBehavior.AutoProceed;
                    NotifyPropertyChanged("StepAutoProceed");
                    NotifyPropertyChanged("StepManual");
                    NotifyPropertyChanged("StepAutoRun");
                    NotifyPropertyChanged("StepAutomatic");
                }
            }
        }

        public bool StepAutomatic
        {
            get { return _stepBehavior == StepBehavior.Automatic; }
            set
            {
                if (value)
                {
                    _stepBehavior = StepBehavior.Automatic;
                    NotifyPropertyChanged("StepAutomatic");
                    NotifyPropertyChanged("StepManual");
                    NotifyPropertyChanged("StepAutoRun");
                    NotifyPropertyChanged("StepAutoProceed");
                }
            }
        }

        public bool ParentIsPalette
        {
            // Steps under a palette get the palette header and have the behavior, hidden and
            // optional controls disabled.
            get { return Parent is TaskAssistantPalette; }
        }

        public bool IsAutomaticEnabled
        {
            // The palette check comes first; otherwise the step's own CanModifyBehavior decides.
            get
            {
                if (ParentIsPalette)
                    return false;
                return Step.CanModifyBehavior;
            }
        }

        public bool IsHiddenEnabled
        {
            // The palette check comes first; otherwise the step's own CanBeHidden decides.
            get
            {
                if (ParentIsPalette)
                    return false;
                return Step.CanBeHidden;
            }
        }

        public bool IsOptionalEnabled
        {
            // Disabled for Automatic steps; refreshed through the StepAutomatic case of the
            // behavior handler.
            get
            {
                if (ParentIsPalette)
                    return false;
                return !StepAutomatic;
            }
        }

        public string AutomaticHeader
        {
            // Shows the palette header in place of the Automatic label when the step sits under a
            // palette.
            get
            {
                if (ParentIsPalette)
                    return ArcGIS.Desktop.Internal.TaskAssistant.LocalResources.StepPropertiesViewRes.PaletteHeader;
                return ArcGIS.Desktop.Internal.TaskAssistant.LocalResources.StepPropertiesViewRes.AutomaticLabel;
            }
        }

        public string OptionalHeader
        {
            // Shows the palette header in place of the Optional label when the step sits under a
            // palette.
            get
            {
                if (ParentIsPalette)
                    return ArcGIS.Desktop.Internal.TaskAssistant.LocalResources.StepPropertiesViewRes.PaletteHeader;
                return ArcGIS.Desktop.Internal.TaskAssistant.LocalResources.StepPropertiesViewRes.OptionalLabel;
            }
        }

        #endregion Overridden Methods
    }

    #endregion Step Properties
}

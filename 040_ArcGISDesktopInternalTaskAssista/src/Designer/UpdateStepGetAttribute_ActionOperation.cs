/*
 * Sets a get-attribute on a task step, as an undoable designer operation. Doing it resets the
 * step's get-attribute to the new one and resets the command with an empty id. It also makes the
 * step auto-run, not auto-proceed, and visible. Undoing puts back the old get-attribute, rebuilds
 * the old command if there was one, and restores the auto-run, auto-proceed and visible values
 * saved at construction. Both directions go through InternalDo, which reloads the file's
 * resources; Redo and Undo then refresh the Actions panel.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using ArcGIS.Desktop.TaskAssistant;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
    class UpdateStepGetAttribute_ActionOperation : BaseOperation
    {
        #region fields

        private TaskAssistantStep _step;
        private TaskAssistantXMLObject _parent;
        private TaskAssistantTask _task;

        private TaskAssistantGetAttribute _oldGetAttribute, _newGetAttribute;
        /// <summary>
        /// The command the step had before; only the undo path reads it.
        /// </summary>
        private TaskAssistantCommand _oldCommand;

        /// <summary>
        /// Captured from the step at construction; all three stay null when step is null.
        /// </summary>
        private bool? _oldAutoRun, _oldAutoProceed, _oldVisible;

        #endregion

        #region ctors

        internal UpdateStepGetAttribute_ActionOperation(TaskAssistantStep step, TaskAssistantXMLObject parent, TaskAssistantTask parentTask,
                                                        TaskAssistantGetAttribute oldGetAttribute, TaskAssistantGetAttribute newGetAttribute, TaskAssistantCommand origCommand)
        {

            _step = step;
            _parent = parent;
            _task = parentTask;
            _oldGetAttribute = oldGetAttribute;
            _newGetAttribute = newGetAttribute;
            _oldCommand = origCommand;

            // need to deal with these being null
            if (_step != null)
            {
                _oldAutoRun = _step.AutoRun;
                _oldAutoProceed = _step.AutoProceed;
                _oldVisible = _step.Visible;
            }
        }
        #endregion
        #region Properties

        public override string Name
        {
            get
            {
                if (_step != null)
                    return string.Format(OperationsRes.UpdateStep, _step.Name);
                else
                    return string.Format(OperationsRes.UpdateStep, "");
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
            // Do the operation - set the GetAttribute and clear the command and any linked views
            await InternalDo(_newGetAttribute, true);
        }

        protected override async Task RedoAsync()
        {
            await DoAsync();

            await FixUI();
        }

        protected override async Task UndoAsync()
        {
            // Passing false makes InternalDo take the restore branch.
            await InternalDo(_oldGetAttribute, false);
            await FixUI();
        }

        #endregion

        #region Internal Methods
        /// <summary>
        /// isDo picks the direction. True applies the fixed get-attribute setup; false restores the
        /// saved command and flags. When there was no old command, the command left by the forward
        /// change stays in place.
        /// </summary>
        private async Task InternalDo(TaskAssistantGetAttribute addAttribute, bool isDo)
        {
            DesignerManager.InUndoRedoOperation = true;
            try
            {
                // The get-attribute is reset first in both directions, before the command changes.
                _step.ResetGetAttribute(addAttribute);

                if (isDo)
                {
                    // clear the command
                    await _step.ResetCommand("");

                    // set action to getattribute with controls visible
                    _step.AutoRun = true;
                    _step.AutoProceed = false;
                    _step.Visible = true;
                }
                else
                {
                    // restore the command - using the current command settings.
                    if (_oldCommand != null)
                    {
                        if (_oldCommand.IsGPCommand)
                        {
                            // A GP command is rebuilt from its embedded view model's options, and
                            // its embedded and force-edit-session flags are kept.
                            GPItem gpCmd = new GPItem((_oldCommand.ControlViewModel as GpEmbeddedViewModel).GeoPOptions);
                            await _step.ResetCommand(gpCmd, _oldCommand.IsGPEmbedded, _oldCommand.IsGPForceEditSession);
                        }
                        else
                        {

                            await _step.ResetCommand(_oldCommand.Options);
                        }
                    }

                    // restore action settings
                    _step.AutoRun = _oldAutoRun;
                    _step.AutoProceed = _oldAutoProceed;
                    _step.Visible = _oldVisible;
                }

                // Resources are reloaded after either branch. The call sits inside the try, so the
                // flag is still cleared if it throws.
                await TaskAssistantModule.Current.GetTaskAssistantViewModel().TaskAssistantModel.CurrentTaskFile.GetResources(true);
            }
            finally
            {
                DesignerManager.InUndoRedoOperation = false;
            }
        }

        private async Task FixUI()
        {
            await FixUI(_task, _parent, _step, TaskAssistantModule.DesignerPanelTypes.Actions);
        }

        #endregion


    }
}

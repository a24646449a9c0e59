/*
 * Changes which command a task step runs, as an undoable designer operation. The new command can
 * be a command id, a geoprocessing item, or another command's options. Each constructor chooses
 * the source by the field it fills, and DoAsync checks those fields in the order GP item, command,
 * id. DoAsync also clears the step's get-attribute and sets the new name; for the id and GP item
 * sources it also sets the new auto-run and auto-proceed values. UndoAsync rebuilds the old
 * command and restores the saved get-attribute, auto flags and name, then refreshes the Actions
 * panel; RedoAsync repeats DoAsync and refreshes as well.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using ArcGIS.Desktop.TaskAssistant;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
    class UpdateStepCommand_ActionOperation : BaseOperation
    {

        #region fields

        private TaskAssistantStep _step;
        private TaskAssistantXMLObject _parent;
        private TaskAssistantTask _task;

        /// <summary>
        /// The first two constructors read the old name and auto flags from the step; the third
        /// receives the old name as an argument.
        /// </summary>
        private string _oldStepName;
        private TaskAssistantCommand _oldCommand;
        private bool? _oldAutoRun, _oldAutoProceed;

        private string _newCmdID;
        private GPItem _newGPItem;
        private TaskAssistantCommand _newCmd;
        private string _newStepName;
        private bool? _newAutoRun, _newAutoProceed;
        /// <summary>
        /// True only when the first or second constructor saw a non-null step. It guards both
        /// applying the new auto-run and auto-proceed values and restoring the old ones.
        /// </summary>
        private bool _doAutoRunProceed;

        /// <summary>
        /// The get-attribute the step had before; DoAsync clears it and UndoAsync puts it back.
        /// </summary>
        private TaskAssistantGetAttribute _oldGetAttribute;

        #endregion

        #region ctors

        /// <summary>
        /// Builds the change to a command given by its id string. _newGPItem and _newCmd stay null,
        /// so DoAsync takes the id branch.
        /// </summary>
        internal UpdateStepCommand_ActionOperation(TaskAssistantStep step, TaskAssistantXMLObject parent, TaskAssistantTask parentTask,
                                    TaskAssistantCommand oldCommand, string newCmdID, string newStepName, bool? newAutoRun, bool? newAutoProceed, TaskAssistantGetAttribute origGetAttribute)
        {
            _step = step;
            _parent = parent;
            _task = parentTask;
            _oldCommand = oldCommand;
            _oldGetAttribute = origGetAttribute;

            _newCmdID = newCmdID;
            _newGPItem = null;
            _newCmd = null;
            _newStepName = newStepName;
            _newAutoRun = newAutoRun;
            _newAutoProceed = newAutoProceed;

            // need to deal with these being null
            if (_step != null)
            {
                _oldStepName = _step.Name;
                _oldAutoRun = _step.AutoRun;
                _oldAutoProceed = _step.AutoProceed;
                _doAutoRunProceed = true;
            }
        }

        /// <summary>
        /// Builds the change to a geoprocessing item. _newCmdID is set to an empty string, and
        /// DoAsync takes the GP branch as long as the item is not null.
        /// </summary>
        internal UpdateStepCommand_ActionOperation(TaskAssistantStep step, TaskAssistantXMLObject parent, TaskAssistantTask parentTask,
                                    TaskAssistantCommand oldCommand, GPItem newGPItem, string newStepName, bool? newAutoRun, bool? newAutoProceed, TaskAssistantGetAttribute origGetAttribute)
        {
            _step = step;
            _parent = parent;
            _task = parentTask;
            _oldCommand = oldCommand;

            _newGPItem = newGPItem;
            _newCmd = null;
            _newCmdID = "";
            _newStepName = newStepName;
            _newAutoRun = newAutoRun;
            _newAutoProceed = newAutoProceed;
            _oldGetAttribute = origGetAttribute;


            // need to deal with these being null

            if (_step != null)
            {
                _oldStepName = _step.Name;
                _oldAutoRun = _step.AutoRun;
                _oldAutoProceed = _step.AutoProceed;
                _doAutoRunProceed = true;
            }
        }

        /// <summary>
        /// Builds the change to another command's options. The new name is read from step here, so
        /// a null step throws a NullReferenceException. _doAutoRunProceed keeps its default of
        /// false, so the auto flags are left untouched in both directions.
        /// </summary>
        internal UpdateStepCommand_ActionOperation(TaskAssistantStep step, TaskAssistantXMLObject parent, TaskAssistantTask parentTask,
                                    TaskAssistantCommand oldCommand, TaskAssistantCommand newCmd, string oldStepName, TaskAssistantGetAttribute origGetAttribute)
        {
            _step = step;
            _parent = parent;
            _task = parentTask;
            _oldCommand = oldCommand;

            _newStepName = step.Name;
            _newCmd = newCmd;
            _newCmdID = "";
            _newGPItem = null;
            _oldGetAttribute = origGetAttribute;

            _oldStepName = oldStepName;
        }

        #endregion

        #region Properties

        public override string Name
        {
            get
            {
                // Uses an empty name in the title when there is no step.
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
            // Do the operation.
            if (_newGPItem != null)
            {
                // The true and false sit in the positions where UndoAsync passes the old command's
                // embedded and force-edit-session flags.
                await _step.ResetCommand(_newGPItem, true, false);

                // and apply auto run and proceed 
                if (_doAutoRunProceed)
                {
                    _step.AutoRun = _newAutoRun;
                    _step.AutoProceed = _newAutoProceed;
                }
            }
            else if (_newCmd != null)
            {
                // This branch never sets the auto flags, which matches the third constructor, the
                // only one that fills _newCmd.
                await _step.ResetCommand(_newCmd.Options);
            }
            else
            {
                await _step.ResetCommand(_newCmdID);

                // and apply auto run and proceed 
                if (_doAutoRunProceed)
                {
                    _step.AutoRun = _newAutoRun;
                    _step.AutoProceed = _newAutoProceed;
                }
            }

            // finally clear the current getattribute and set the name
            _step.ClearGetAttribute();
            _step.Name = _newStepName;
        }

        protected override async Task RedoAsync()
        {
            // Reruns the whole forward change, then refreshes the Actions panel, which DoAsync
            // itself does not do.
            await DoAsync();

            await FixUI();
        }

        protected override async Task UndoAsync()
        {
            // undo the name, command, getattribute and visibility settings

            // need to handle gp tool
            if (_oldCommand != null)
            {
                if (_oldCommand.IsGPCommand)
                {
                    // A GP command is rebuilt as a new GPItem from the options its embedded view
                    // model holds, and the old embedded and force-edit-session flags are passed
                    // back.
                    GPItem gpCmd = new GPItem((_oldCommand.ControlViewModel as GpEmbeddedViewModel).GeoPOptions);
                    await _step.ResetCommand(gpCmd, _oldCommand.IsGPEmbedded, _oldCommand.IsGPForceEditSession);
                }
                else
                {

                    await _step.ResetCommand(_oldCommand.Options);
                }
            }
            else
            {
                // With no old command, the step is reset with an empty id.
                await _step.ResetCommand("");
            }

            // restore auto run and proceed -- may be null if counter step etc.
            if (_doAutoRunProceed)
            {
                _step.AutoRun = _oldAutoRun;
                _step.AutoProceed = _oldAutoProceed;
            }

            // restore the getattribute
            _step.ResetGetAttribute(_oldGetAttribute);

            // finally the name
            _step.Name = _oldStepName;

            await FixUI();
        }

        #endregion

        private async Task FixUI()
        {
            await FixUI(_task, _parent, _step, TaskAssistantModule.DesignerPanelTypes.Actions);
        }
    }
}

/*
 * Shows a task step's actions in three groups (on entering the step, on executing its command, on
 * exiting it) plus a one-item command list, and lets the designer record, reset, add, edit and
 * delete them. Each group is rebuilt from the step's own collections when the item is set, on
 * Refresh, or when the step raises a change for one of those collections. Recording is driven by
 * the IsRecording property: it creates a OneTimeCommandRecorder that calls back into SetCommand
 * and then, through its own half-second one-shot timer, into StopRecording. Changes to the step
 * are not applied here directly but wrapped in operations and handed to
 * DesignerManager.OperationManager.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using ArcGIS.Desktop.TaskAssistant;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
    using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
    /// <summary>
    /// View model for task step actions view.
    /// </summary>
    internal class StepActionsViewModel : BaseDesignerItemViewModel
    {
        #region Fields
        /// <summary>
        /// Pane that opens the editor for an action; EditAction and AddAction check it for null, so
        /// the view model works without one but then cannot open editors.
        /// </summary>
        private DesignerViewModel _parentPane = null;

        /// <summary>
        /// Snapshot of the step's properties taken in OnItemSet and dropped in OnItemCleanup.
        /// </summary>
        private TaskAssistantStep _origStep = null;

        /// <summary>
        /// The three group collections are replaced, not refilled, by the Build methods, so
        /// read-only wrappers handed out earlier keep pointing at the old instance; every rebuild
        /// therefore has to be followed by a notification for the matching property.
        /// </summary>
        private ObservableCollection<StepAction> _actionsOnEnterStep = null;

        private ObservableCollection<StepAction> _actionsOnExitStep = null;

        private ObservableCollection<StepAction> _actionsOnExecuteCommand = null;

        private RelayCommand _resetActionCmd = null;

        private RelayCommand _stopRecordingCmd = null;

        /// <summary>
        /// Non-null exactly while recording; IsRecording is derived from it and Record uses it to
        /// ignore a second start.
        /// </summary>
        private OneTimeCommandRecorder _recorder = null;

        private RelayCommand _editActionCmd = null;

        private RelayCommand _delActionCmd = null;

        private RelayCommand _addActionCmd = null;
        #endregion Fields

        #region Constructor
        internal StepActionsViewModel(DesignerViewModel parentPane)
        {
            _parentPane = parentPane;
        }

        /// <summary>
        /// Disconnects each relay command that was created lazily and then nulls the group
        /// collections, so the Has and Actions properties must not be read after this point because
        /// they dereference those collections.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            if (_addActionCmd != null) { _addActionCmd.Disconnect(); }
            _addActionCmd = null;
            if (_stopRecordingCmd != null) { _stopRecordingCmd.Disconnect(); }
            _stopRecordingCmd = null;
            if (_resetActionCmd != null) { _resetActionCmd.Disconnect(); }
            _resetActionCmd = null;
            if (_editActionCmd != null) { _editActionCmd.Disconnect(); }
            _editActionCmd = null;
            if (_delActionCmd != null) { _delActionCmd.Disconnect(); }
            _delActionCmd = null;

            _actionsOnEnterStep = null;
            _actionsOnExecuteCommand = null;
            _actionsOnExitStep = null;
        }
        #endregion Constructor

        #region Clean up
        /// <summary>
        /// Unlike Dispose, the collections are cleared in place, so bound wrappers see empty lists;
        /// the handler added in OnItemSet is removed, and recording is stopped so a recorder
        /// started for this step cannot write a command into it after it is cleaned up.
        /// </summary>
        protected override void OnItemCleanup()
        {
            _origStep = null;

            this.PropertyChanged -= StepActionsViewModel_PropertyChanged;

            if (_actionsOnEnterStep != null)
            {
                _actionsOnEnterStep.Clear();
            }
            if (_actionsOnExecuteCommand != null)
            {
                _actionsOnExecuteCommand.Clear();
            }
            if (_actionsOnExitStep != null)
            {
                _actionsOnExitStep.Clear();
            }

            //make sure recording has stopped
            Queue(StopRecording());
        }
        #endregion Clean up

        #region Properties

        /// <summary>
        /// Null when the item is not a TaskAssistantStep; OnItemSet, the Build methods and Commands
        /// dereference it, so they rely on the item being a step.
        /// </summary>
        public TaskAssistantStep Step
        {
            get
            {
                return this.Item as TaskAssistantStep;
            }
        }
        #endregion Properties

        /// <summary>
        /// The snapshot and the subscription come before BuildActions, and Step is notified first
        /// so bindings to it update before the action lists are built.
        /// </summary>
        protected override void OnItemSet()
        {
            this.NotifyPropertyChanged(() => this.Step);
            _origStep = this.Step.CloneProperties();
            this.PropertyChanged += StepActionsViewModel_PropertyChanged;
            BuildActions();
        }

        /// <summary>
        /// The three groups are independent, so their build order does not matter.
        /// </summary>
        private void BuildActions()
        {
            BuildActionsOnEnterStep();
            BuildActionsOnExitStep();
            BuildActionsOnExecuteCommand();
        }

        /// <summary>
        /// Items are added selections first, then copy-attribute, then calc-attribute, which is the
        /// order the list shows; for example two pre-selections and one pre-calc give three items
        /// with both selections ahead of the calc.
        /// </summary>
        private void BuildActionsOnEnterStep()
        {
            if (_actionsOnEnterStep != null)
            {
                _actionsOnEnterStep.Clear();
                _actionsOnEnterStep = null;
            }
            _actionsOnEnterStep = new ObservableCollection<StepAction>();

            foreach (var selXML in this.Step.PreSelections)
            {
                _actionsOnEnterStep.Add(new StepAction(StepActionType.PreSelection, selXML, this.Step));
            }

            foreach (var copyXML in this.Step.PreCopyAttributes)
            {
                _actionsOnEnterStep.Add(new StepAction(StepActionType.PreCopyAttribute, copyXML, this.Step));
            }
            foreach (var calcXML in this.Step.PreCalcAttributes)
            {
                _actionsOnEnterStep.Add(new StepAction(StepActionType.PreCalcAttribute, calcXML, this.Step));
            }
        }

        /// <summary>
        /// Same pattern as the enter group, with QA items added after the calc-attribute items.
        /// </summary>
        private void BuildActionsOnExitStep()
        {
            if (_actionsOnExitStep != null)
            {
                _actionsOnExitStep.Clear();
                _actionsOnExitStep = null;
            }
            _actionsOnExitStep = new ObservableCollection<StepAction>();

            foreach (var selXML in this.Step.PostSelections)
            {
                _actionsOnExitStep.Add(new StepAction(StepActionType.PostSelection, selXML, this.Step));
            }
            foreach (var copyXML in this.Step.PostCopyAttributes)
            {
                _actionsOnExitStep.Add(new StepAction(StepActionType.PostCopyAttribute, copyXML, this.Step));
            }
            foreach (var calcXML in this.Step.PostCalcAttributes)
            {
                _actionsOnExitStep.Add(new StepAction(StepActionType.PostCalcAttribute, calcXML, this.Step));
            }
            foreach (var qaXML in this.Step.PostQA)
            {
                _actionsOnExitStep.Add(new StepAction(StepActionType.PostQA, qaXML, this.Step));
            }
        }

        /// <summary>
        /// Same pattern for the actions run with the command: selections, copy, calc, then QA.
        /// </summary>
        private void BuildActionsOnExecuteCommand()
        {
            if (_actionsOnExecuteCommand != null)
            {
                _actionsOnExecuteCommand.Clear();
                _actionsOnExecuteCommand = null;
            }
            _actionsOnExecuteCommand = new ObservableCollection<StepAction>();

            foreach (var selXML in this.Step.ExecSelections)
            {
                _actionsOnExecuteCommand.Add(new StepAction(StepActionType.ExecSelection, selXML, this.Step));
            }
            foreach (var copyXML in this.Step.ExecCopyAttributes)
            {
                _actionsOnExecuteCommand.Add(new StepAction(StepActionType.ExecCopyAttribute, copyXML, this.Step));
            }
            foreach (var calcXML in this.Step.ExecCalcAttributes)
            {
                _actionsOnExecuteCommand.Add(new StepAction(StepActionType.ExecCalcAttribute, calcXML, this.Step));
            }
            foreach (var qaXML in this.Step.ExecQA)
            {
                _actionsOnExecuteCommand.Add(new StepAction(StepActionType.ExecQA, qaXML, this.Step));
            }
        }

        /// <summary>
        /// Rebuilds all three groups and notifies all seven list properties, including Commands,
        /// which is rebuilt on every read and so only needs the notification.
        /// </summary>
        public void Refresh()
        {
            BuildActions();
            NotifyPropertyChanged(() => Commands);
            NotifyPropertyChanged(() => ActionsOnEnterStep);
            NotifyPropertyChanged(() => HasActionsOnEnterStep);
            NotifyPropertyChanged(() => ActionsOnExitStep);
            NotifyPropertyChanged(() => HasActionsOnExitStep);
            NotifyPropertyChanged(() => ActionsOnExecuteCommand);
            NotifyPropertyChanged(() => HasActionsOnExecuteCommand);
        }

        /// <summary>
        /// False for a step with no pre-actions; the view can use it to show or hide the group.
        /// </summary>
        public bool HasActionsOnEnterStep
        {
            get
            {
                return _actionsOnEnterStep.Count > 0;
            }
        }

        /// <summary>
        /// A new wrapper on every read; it follows later changes to the current collection but not
        /// its replacement by a rebuild.
        /// </summary>
        public ReadOnlyObservableCollection<StepAction> ActionsOnEnterStep
        {
            get
            {
                return new ReadOnlyObservableCollection<StepAction>(_actionsOnEnterStep);
            }
        }

        public bool HasActionsOnExitStep
        {
            get
            {
                return _actionsOnExitStep.Count > 0;
            }
        }

        public ReadOnlyObservableCollection<StepAction> ActionsOnExitStep
        {
            get
            {
                return new ReadOnlyObservableCollection<StepAction>(_actionsOnExitStep);
            }
        }

        public bool HasActionsOnExecuteCommand
        {
            get
            {
                return _actionsOnExecuteCommand.Count > 0;
            }
        }

        public ReadOnlyObservableCollection<StepAction> ActionsOnExecuteCommand
        {
            get
            {
                return new ReadOnlyObservableCollection<StepAction>(_actionsOnExecuteCommand);
            }
        }

        /// <summary>
        /// Always exactly one entry wrapping Step.Command as it stands, built fresh on each read,
        /// so it never goes stale but needs a notification to be re-read.
        /// </summary>
        public ReadOnlyObservableCollection<StepAction> Commands
        {
            get
            {
                var list = new ObservableCollection<StepAction>();
                list.Add(new StepAction(StepActionType.Command, this.Step.Command, this.Step));
                ReadOnlyObservableCollection<StepAction> ro = new ReadOnlyObservableCollection<StepAction>(list);
                return ro;
            }
        }

        /// <summary>
        /// Entry point for the recorder; the work is queued so the caller returns at once, and the
        /// recorder starts its stop timer right after this call.
        /// </summary>
        internal void SetCommand(bool isGP, string command = "", string gpName = "", string gpToolType = "")
        {
            Queue(SetCommandAsync(isGP, command, gpName, gpToolType));
        }

        /// <summary>
        /// Builds an UpdateStepCommand_ActionOperation from the new command and the new step name,
        /// passing clones of the current command and GetAttribute beside them, and runs it through
        /// the operation manager; the step itself is not changed in this method.
        /// </summary>
        private async Task SetCommandAsync(bool isGP, string command = "", string gpName = "", string gpToolType = "")
        {
            UpdateStepCommand_ActionOperation op = null;
            var stepName = this.Step.Name;
            var getAttribute = this.Step.GetAttribute.Clone() as TaskAssistantGetAttribute;

            if (isGP)
            {
                string tooldisplayName = gpName;
                if (string.IsNullOrWhiteSpace(gpName))
                {
                    //gp name
                    int index = command.IndexOf('.');
                    // Without a display name the text after the first dot is used, so
                    // "toolbox.ToolName" gives "ToolName", "a.b.c" gives "b.c", and a command with
                    // no dot is used whole.
                    tooldisplayName = ((index >= 0) ? command.Substring(index + 1) : command);
                }
                // An empty or blank tool type defaults to "function".
                if (string.IsNullOrWhiteSpace(gpToolType))
                {
                    //assume the tool is a function
                    gpToolType = "function";
                }
                GPItem gpItem = new GPItem(command, tooldisplayName, gpToolType);

                //if the user has not yet changed the step name from the default value, use the tool's display name
                if (this.Step.Name.CompareTo(TaskAssistantTaskViewRes.NewStepName) == 0)
                {
                    stepName = tooldisplayName;
                }

                // A step with no command passes null as the previous command instead of a clone.
                var origCommand = this.Step.Command != null ? this.Step.Command.Clone() as TaskAssistantCommand : null;
                op = new UpdateStepCommand_ActionOperation(this.Step, this.Parent, this.ParentTask, origCommand, 
                    gpItem, stepName, this.Step.AutoRun, this.Step.AutoProceed, getAttribute);
            }
            else
            {
                // Auto-run and auto-proceed keep the step's current values unless the command maps
                // to an embedded control below.
                bool? autorun = this.Step.AutoRun;
                bool? autoproceed = this.Step.AutoProceed;

                //get the command labelContent/caption if the user has not changed the step name
                IPlugInWrapper plugin = null;
                // An empty command skips the lookup, so ResetAction's empty command keeps the
                // step's name and flags and only clears the command.
                if (!String.IsNullOrEmpty(command))
                {
                    plugin = FrameworkApplication.GetPlugInWrapper(command, true);
                }
                if (plugin != null)
                {
                    // The tooltip heading is preferred as the step name, with the caption as
                    // fallback when the heading is empty.
                    string cmdName = plugin.TooltipHeading;
                    if (string.IsNullOrEmpty(cmdName))
                    {
                        cmdName = plugin.Caption;
                    }
                    if (this.Step.Name.CompareTo(TaskAssistantTaskViewRes.NewStepName) == 0)
                    {
                        //Get the commands label content to set as the step's name
                        stepName = cmdName;
                    }

                    //if this command is corresponds to a demoted embedded button or tool, replace command id with the embedded id
                    //so the TaskRunner can create and run a generic tool

                    EmbeddedControl ec = TaskUtil.TranslateToEmbeddedControl(command);
                    // For an embedded control the command id is replaced by its embedded id and
                    // both flags are taken from the control, overriding the step's values.
                    if (ec != null)
                    {
                        command = ec.EmbeddedId;
                        bool ar = false;
                        bool ap = false;
                        ec.GetAutoRunAutoProceedValues(ref ar, ref ap);
                        autorun = ar;
                        autoproceed = ap;
                    }
                }

                var origCommand = this.Step.Command != null ? this.Step.Command.Clone() as TaskAssistantCommand : null;
                op = new UpdateStepCommand_ActionOperation(this.Step, this.Parent, this.ParentTask, origCommand,
                    command, stepName, autorun, autoproceed, getAttribute);
            }

            //Handles the processing of the xml for a step command, toggling AutoRun/AutoProceed.
            if (op != null)
            {
                await DesignerManager.OperationManager.DoAsync(op);
            }
        }

        public ICommand ResetActionCommand
        {
            get
            {
                if (_resetActionCmd == null)
                {
                    // ResetAction is async void, so the command returns before the reset
                    // completes.
                    _resetActionCmd = new RelayCommand(action => ResetAction(action), () => true, true, true);
                }
                return _resetActionCmd;
            }
        }

        /// <summary>
        /// Recording is stopped first so a pending recorder cannot set a command after the reset;
        /// the reset itself is a non-geoprocessing SetCommandAsync with an empty command.
        /// </summary>
        private async void ResetAction(object param)
        {
            await StopRecording();
            await SetCommandAsync(false, "", "", "");
        }

        public ICommand StopRecordingCommand
        {
            get
            {
                if (_stopRecordingCmd == null)
                {
                    // The lambda discards the completed task returned by StopRecording.
                    _stopRecordingCmd = new RelayCommand(() => StopRecording(), () => true, true, true);
                }
                return _stopRecordingCmd;
            }
        }

        /// <summary>
        /// Other task assistant instances are told to stop recording before the guard, so a second
        /// Record on this instance still stops the others but creates no second recorder.
        /// </summary>
        private async void Record()
        {
            //stop any other embedded instances from recording
            await TaskAssistantModule.Current.GetTaskAssistantViewModel().RecordsCommandsStop();

            //if already recording, ignore
            if (_recorder != null)
                return;

            _recorder = new OneTimeCommandRecorder(this);


            // Raised by name here, unlike StopRecording, which uses the expression form; both
            // reach the same IsRecording binding.
            NotifyPropertyChanged("IsRecording");

            await TaskUtil.RunOnUIThread(() =>
            {
                // Only the cursor change is marshalled to the UI thread; the recorder and the
                // notification are set up before it.
                FrameworkApplication.SetCursor(TaskUtil.GetCursor(
                    @"/ArcGIS.Desktop.TaskAssistant;component/Cursors/TaskSingleRecord.cur"));
            });
        }

        /// <summary>
        /// Setting true starts Record without awaiting it, so the getter may report true only after
        /// the awaited stop of other instances finishes; setting false stops at once.
        /// </summary>
        public bool IsRecording
        {
            get
            {
                return (_recorder != null);
            }
            set
            {
                if (value)
                {
                    Record();
                    return;
                }

                StopRecording();
            }
        }

        /// <summary>
        /// Works synchronously and returns an already completed task, so callers can await it
        /// uniformly; with no recorder it does nothing. The recorder's timer calls it from a
        /// System.Timers.Timer thread, so only the cursor reset is sent to the UI thread, and that
        /// call is not awaited.
        /// </summary>
        internal Task StopRecording()
        {
            if (_recorder == null)
                return Task.FromResult(0);

            _recorder.StopRecording();
            _recorder = null;

            NotifyPropertyChanged(() => IsRecording);
            TaskUtil.RunOnUIThread(() =>
            {
                FrameworkApplication.SetCursor(null);
            });

            return Task.FromResult(0);
        }

        public ICommand EditActionCommand
        {
            get
            {
                if (_editActionCmd == null)
                {
                    _editActionCmd = new RelayCommand(action => EditAction(action), () => true, true, true);
                }
                return _editActionCmd;
            }
        }

        /// <summary>
        /// Any recording is stopped before editing; a null param is ignored, and a param that is
        /// not a StepAction reaches the pane as null. The false flag marks an existing action, as
        /// opposed to AddAction's new one.
        /// </summary>
        internal void EditAction(object param)
        {
            StopRecording();

            if (_parentPane != null && param != null)
            {
                _parentPane.EditAction(param as StepAction, false);
            }
        }

        public ICommand DeleteActionCommand
        {
            get
            {
                if (_delActionCmd == null)
                {
                    _delActionCmd = new RelayCommand(action => DeleteAction(action), () => true, true, true);
                }
                return _delActionCmd;
            }
        }

        /// <summary>
        /// The command action is the one entry that cannot be deleted; every other action is
        /// removed through a DeleteStepActionOperation run by the operation manager, not by editing
        /// the lists here.
        /// </summary>
        internal async void DeleteAction(object param)
        {
            await StopRecording();

            var sa = param as StepAction;

            //don't delete the command action
            if (sa.IsCommandAction)
            {
                return;
            }

            DeleteStepActionOperation dsop = new DeleteStepActionOperation(this.Step, this.Parent, this.ParentTask, sa);
            await DesignerManager.OperationManager.DoAsync(dsop);
        }

        public ICommand AddActionCommand
        {
            get
            {
                if (_addActionCmd == null)
                {
                    _addActionCmd = new RelayCommand(action => AddAction(action), () => true, true, true);
                }
                return _addActionCmd;
            }
        }

        /// <summary>
        /// Creates an empty action of the requested kind and opens it in the pane with true,
        /// marking it as new; nothing is added to the step here.
        /// </summary>
        internal async void AddAction(object param)
        {
            await StopRecording();

            if (param == null)
            {
                return;
            }

            StepAction sa = null;

            // Keys combine a stage prefix (pre, exec, post) with a kind, where GetAtt maps to
            // copy-attribute and SetAtt to calc-attribute; there is no preQA key, matching the
            // enter group, which has no QA items. Unknown keys leave sa null and nothing opens.
            switch (param.ToString())
            {
                case "preSel":
                    // Only selections receive the step in their constructor; the other kinds are
                    // created without it.
                    sa = new StepAction(StepActionType.PreSelection, new TaskAssistantSelection(this.Step), null);
                    break;
                case "execSel":
                    sa = new StepAction(StepActionType.ExecSelection, new TaskAssistantSelection(this.Step), null);
                    break;
                case "postSel":
                    sa = new StepAction(StepActionType.PostSelection, new TaskAssistantSelection(this.Step), null);
                    break;
                case "preGetAtt":
                    sa = new StepAction(StepActionType.PreCopyAttribute, new TaskAssistantCopyAttribute(), null);
                    break;
                case "execGetAtt":
                    sa = new StepAction(StepActionType.ExecCopyAttribute, new TaskAssistantCopyAttribute(), null);
                    break;
                case "postGetAtt":
                    sa = new StepAction(StepActionType.PostCopyAttribute, new TaskAssistantCopyAttribute(), null);
                    break;
                case "preSetAtt":
                    sa = new StepAction(StepActionType.PreCalcAttribute, new TaskAssistantCalctAttribute(), null);
                    break;
                case "execSetAtt":
                    sa = new StepAction(StepActionType.ExecCalcAttribute, new TaskAssistantCalctAttribute(), null);
                    break;
                case "postSetAtt":
                    sa = new StepAction(StepActionType.PostCalcAttribute, new TaskAssistantCalctAttribute(), null);
                    break;
                case "execQA":
                    sa = new StepAction(StepActionType.ExecQA, new TaskAssistantQA(), null);
                    break;
                case "postQA":
                    sa = new StepAction(StepActionType.PostQA, new TaskAssistantQA(), null);
                    break;
                default:
                    break;
            }

            if (sa != null && _parentPane != null && param != null)
            {
                _parentPane.EditAction(sa, true);
            }
        }

        /// <summary>
        /// Kept subscribed between OnItemSet and OnItemCleanup but has no effect.
        /// </summary>
        private void StepActionsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //do nothing, until if/when other properties are exposed for step actions
        }

        /// <summary>
        /// Only the group whose source collection changed is rebuilt and notified; for example a
        /// PostQA change rebuilds the exit group alone. GetAttribute and CommandView only re-read
        /// Commands, and other property names are ignored.
        /// </summary>
        protected override void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //for all the single actions, NotifyPropertyChange causes too many (redundant) updates which
            //results in a poor user experience. Instead, track the changed properties and only notify for the ones changed.
            switch (e.PropertyName)
            {
                case "GetAttribute":
                    NotifyPropertyChanged(() => Commands);
                    break;
                case "CommandView":
                    NotifyPropertyChanged(() => Commands);
                    break;
                //group actions
                case "PreSelections":
                case "PreCopyAttributes":
                case "PreCalcAttributes":
                    BuildActionsOnEnterStep();
                    NotifyPropertyChanged(() => ActionsOnEnterStep);
                    NotifyPropertyChanged(() => HasActionsOnEnterStep);
                    break;
                case "PostSelections":
                case "PostCopyAttributes":
                case "PostCalcAttributes":
                case "PostQA":
                    BuildActionsOnExitStep();
                    NotifyPropertyChanged(() => ActionsOnExitStep);
                    NotifyPropertyChanged(() => HasActionsOnExitStep);
                    break;
                case "ExecSelections":
                case "ExecCopyAttributes":
                case "ExecCalcAttributes":
                case "ExecQA":
                    BuildActionsOnExecuteCommand();
                    NotifyPropertyChanged(() => ActionsOnExecuteCommand);
                    NotifyPropertyChanged(() => HasActionsOnExecuteCommand);
                    break;
                default:
                    break;
            }
        }

        #region Awaitable
        /// <summary>
        /// Holds the tasks queued by SetCommand and OnItemCleanup so that other code can wait for
        /// them through Await.
        /// </summary>
        private readonly Awaitable _awaitable = new Awaitable("StepActionViewModel", true);
        internal void Queue(Task t)
        {
            _awaitable.Queue(t);
        }
        internal Task Await()
        {
            return _awaitable.Await();
        }
        #endregion Awaitable
    }
}

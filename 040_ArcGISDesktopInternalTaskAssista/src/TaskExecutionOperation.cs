/*
 * Wraps one run of a task view model so that it can be undone and redone through the session
 * manager. ExecuteAsync reads the current session and passes itself to SessionManager.DoOperation.
 * That method captures the environment settings, runs the view model in the chosen execution mode
 * and, when the view model reports no error, records the operation under an ID taken from its hash
 * code. Undo and Redo pass the same object back to the manager.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using ArcGIS.Desktop.TaskAssistant;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
    internal class TaskExecutionOperation
    {
        private EnvironmentsSettings _env;
        private TaskAssistantTaskViewModel _vm;
        private string _name;
        /// <summary>
        /// Stays 0 until ExecuteAsync runs. It becomes -1 when the view model reports an error,
        /// which includes a cancel, and UndoOp and RedoOp refuse an ID of -1.
        /// </summary>
        private int _id;
        private enumExecutionMode _executionMode;

        internal TaskExecutionOperation(TaskAssistantTaskViewModel vm)
        {
            _vm = vm;
            _env = new EnvironmentsSettings();
        }

        internal Session Session { get; set; }

        internal TaskAssistantTaskViewModel ViewModel
        {
            get { return _vm; }
        }

        internal EnvironmentsSettings Environment
        {
            get { return _env; }
        }

        /// <summary>
        /// Returns false unless a session is current and the last entry on its undo list has this
        /// ID. A real undo also restores the environment captured before the run.
        /// </summary>
        internal Task<bool> Undo()
        {
            return TaskAssistantModule.SessionManager.UndoOp(this);
        }

        internal Task<bool> Redo()
        {
            return TaskAssistantModule.SessionManager.RedoOp(this);
        }

        private bool Succeeded { get; set; }

        internal string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        internal int ID
        {
            get { return _id; }
        }

        internal enumExecutionMode ExecutionMode
        {
            get { return _executionMode; }
            set { _executionMode = value; }
        }
        internal async Task<bool> ExecuteAsync()
        {
            // capture the current session being tracked (if any)
            Session = TaskAssistantModule.SessionManager.CurrentSession;
            bool goesOnUndoStack = false;

            // Item1 is true for any non-null operation, so Succeeded is set after every run. Item2
            // and Item3 are false and -1 when the view model has an error.
            var t = await TaskAssistantModule.SessionManager.DoOperation(this, null);
            Succeeded = t.Item1;
            if (Succeeded)
            {
                goesOnUndoStack = t.Item2;
                _id = t.Item3;
            }

            if (Succeeded && (Session != null))
            {
                await Session.OpDone(goesOnUndoStack, null);
            }
            // The session is only read during this run, so the reference is dropped here.
            Session = null;
            return Succeeded;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.TaskAssistant;
using ArcGIS.Core.Events;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
    /// <summary>
    /// Class to manage (track) undo/redo operations within Task Assistant (non static). One instance
    /// per module
    /// </summary>
    internal sealed class SessionManager : PropertyChangedBase
    {
        /// <summary>
        /// Sessions are held both in this list and in _sessionsByID; add and remove must always
        /// touch both so lookups by ID agree with TheSessions.
        /// </summary>
        private List<Session> _sessions = null;
        private IDictionary<int, Session> _sessionsByID = null;
        private SubscriptionToken _projectClosingEventsToken = null;
        private OperationManager _taskOperationManager;
        /// <summary>
        /// Read-only wrapper over _sessions, so it reflects adds and removes without being rebuilt;
        /// callers learn of changes through the TheSessions property notification.
        /// </summary>
        private ReadOnlyCollection<Session> _theSessions;
        internal ReadOnlyCollection<Session> TheSessions
        {
            get {
                return _theSessions;
            }
        }
        private bool _closingProject = false;
        /// <summary>
        /// Last TaskOperation pushed for each tracked map or layout pane, keyed by that map or pane
        /// object.
        /// </summary>
        private Dictionary<object, TaskOperation> _lastOp = new Dictionary<object, TaskOperation>();

        internal SessionManager()
        {
            _sessions = new List<Session>();
            _sessionsByID = new Dictionary<int, Session>();
            _theSessions = new ReadOnlyCollection<Session>(_sessions);
            _projectClosingEventsToken = null;
        }

        internal void Init(OperationManager taskOperationManager)
        {
            _taskOperationManager = taskOperationManager;
        }

        internal Session GetSession(int sessionID)
        {
            // -1 is the "no session" ID used by DoOperation when an op carries no session.
            if (sessionID == -1) return null;
            Session session = null;
            if (_sessionsByID.ContainsKey(sessionID))
                session = _sessionsByID[sessionID];
            return session;
        }

        internal Session CurrentSession
        {
            get
            {
                // Any active session must be the one. (For now, nothing stopping multiple sessions).
                if (_sessions.Count != 1) return null;
                return _sessions[0];
            }
        }

        internal Pane ActiveMapLayoutPane
        {
            get
            {
                // While the project closes, no pane is reported, so ops recorded during shutdown
                // attach to no map or layout.
                if (_closingProject) return null;
                var activePane = FrameworkApplication.Panes.ActivePane;
                if (activePane == null) return null;
                if (activePane is IMapPane) return activePane;
                if (activePane is ILayoutPane) return activePane;
                return null;
            }
        }

        /// <summary>
        /// Start tracking undo/redo operations with this session manager. 
        /// </summary>
        /// <returns>
        /// The session being tracked.
        /// </returns>
        internal async Task<Session> StartTrackingUndoRedo(IEnumerable<object> mapLayoutPanes)
        {
            Session session = null;
            // The session ID is fixed at 1, so repeated calls reuse one session and only add new
            // panes to it.
            int sessionID = 1;

            if (_sessionsByID.ContainsKey(sessionID))
            {
                session = _sessionsByID[sessionID];
            }
            else if (sessionID != -1)
            {
                session = new Session(sessionID, null);
                _sessions.Add(session);
                _sessionsByID.Add(session.ID, session);
            }
            if (session == null) return null;

            // enable session recording for this pane (map or gproject)
            foreach (var p in mapLayoutPanes)
            {
                // AddObject is taken to be false for a pane already in the session, so its ops are
                // not pushed a second time.
                if ((p != null) && (session.AddObject(p)))
                {
                    foreach (var tuple in session._ops)
                    {
                        // undoing this op will undo all associated ops.
                        string opName = tuple.Item2;
                        // Each op already recorded in the session is replayed onto the newly added
                        // pane's undo stack, so that pane can undo earlier steps too.
                        var op = new TaskOperation(sessionID, tuple.Item1, opName);
                        _lastOp[p] = op;
                        if (p is Map)
                        {
                            await (p as Map).OperationManager.DoAsync(op);
                        }
                        else if (p is ILayoutPane)
                        {
                            // appears that ops can come into undo stack for a layout pane.
                            // Remove op added on entry to this routine (if any) and add it again
                            Pane pane = p as Pane;
                            if (pane.OperationManager != null)
                            {
                                // A layout pane may already hold an op with this ID; it is removed
                                // first so exactly one copy ends up on top of the stack.
                                var undo_ops = pane.OperationManager.FindUndoOperations(o =>
                                {
                                    return FindOperation(o, tuple.Item1);
                                });
                                if (undo_ops == null)
                                {
                                    await pane.OperationManager.DoAsync(op);
                                }
                                else if (undo_ops.Count == 0)
                                {
                                    await pane.OperationManager.DoAsync(op);
                                }
                                else
                                {
                                    for (int i = 0; i < undo_ops.Count; i++)
                                    {
                                        pane.OperationManager.RemoveUndoOperation(undo_ops[i]);
                                    }
                                    await pane.OperationManager.DoAsync(op);
                                }
                            }
                        }
                    }
                }
            }

            // note only listen for project closing events at the highest level once during tracking
            if (_projectClosingEventsToken == null)
                _projectClosingEventsToken = ProjectClosingEvent.Subscribe(OnProjectClosing, false);

            NotifyPropertyChanged("TheSessions");
            return session;
        }

        /// <summary>
        /// when project starts to close, stop tracking any undo/redo ops (and remove them from 
        /// application stack).
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private Task OnProjectClosing(ProjectClosingEventArgs e)
        {
            // try to get ahead of rowChanged/GraphicsLayer/CIMGraphic and other worthless events prior to closing out the maps
            _closingProject = true;
            StopTrackingUndoRedo();
            _closingProject = false;
            return Task.FromResult(0);
        }

        /// <summary>
        /// Stop the session tracking
        /// </summary>
        internal void StopTrackingUndoRedo()
        {
            // Each pass removes the first session, so the loop ends once the list is empty; every
            // removal raises a TheSessions notification.
            while (!TaskUtil.IsEmpty(_sessions))
            {
                var session = _sessions.FirstOrDefault();
                if (session != null)
                {
                    // This assumes that the ops left in the session are the ones to remove 
                    // from the app's undo/redo stacks.

                    // remove all remaining ops from the app Undo stack (everything in session._ops
                    // should still be there at the end of the task).
                    ClearAppUndoRedoStack(session);
                    _sessions.Remove(session);
                    _sessionsByID.Remove(session.ID);
                    NotifyPropertyChanged("TheSessions");
                }
            }
            // The closing subscription survives an explicit stop and is dropped only on a project
            // close.
            if (_closingProject)
            {
                if (_projectClosingEventsToken != null)
                    ProjectClosingEvent.Unsubscribe(_projectClosingEventsToken);
                _projectClosingEventsToken = null;
            }
        }

        /// <summary>
        /// Discard all undo/redos within the CURRENT session
        /// </summary>
        internal Task<bool> DiscardUndoRedos()
        {
            if (CurrentSession == null) return Task.FromResult(false);
            DiscardUndoRedos(CurrentSession.ID);
            return Task.FromResult(true);
        }

        /// <summary>
        ///  Remove all undo/redos within the session
        /// </summary>
        /// <param name="sessionID"></param>
        private void DiscardUndoRedos(int sessionID)
        {
            Session session = GetSession(sessionID);
            ClearAppUndoRedoStack(session);
        }

        /// <summary>
        /// remove all operations from an applications undo/redo stack that are in the session
        /// </summary>
        private void ClearAppUndoRedoStack(Session session)
        {
            if (session == null) return;
            // Session stacks are emptied before the app stacks, and every task-category op on each
            // map and layout is cleared, not only this session's.
            session._ops.Clear();
            session._redoOps.Clear();
            if (_taskOperationManager != null)
            {
                _taskOperationManager.ClearUndoCategory(OperationsRes.CategoryTasks);
                _taskOperationManager.ClearRedoCategory(OperationsRes.CategoryTasks);
            }
            foreach (var o in TaskUtil.Safe(session.Objects))
            {
                if (o is Map)
                {
                    // just clear task asst's ops from the undo/redo stack.
                    Map map = o as Map;
                    if (map.OperationManager != null)
                    {
                        map.OperationManager.ClearUndoCategory(OperationsRes.CategoryTasks);
                        map.OperationManager.ClearRedoCategory(OperationsRes.CategoryTasks);
                    }
                }
                else if (o is ILayoutPane)
                {
                    Pane pane = o as Pane;
                    if (pane.OperationManager != null)
                    {
                        pane.OperationManager.ClearUndoCategory(OperationsRes.CategoryTasks);
                        pane.OperationManager.ClearRedoCategory(OperationsRes.CategoryTasks);
                    }
                }
            }
        }

        /// <summary>
        /// This function executes an actual operation on a pane
        /// </summary>
        /// <param name="op"></param>
        /// <param name="progressor"></param>
        /// <returns></returns>
        internal async Task<Tuple<bool, bool, int>> DoOperation(TaskExecutionOperation op, CancelableProgressor progressor)
        {
            bool goesOnUndoStack = false;
            // Result is (ran, goes on undo stack, op ID); a null op reports not run with ID -1.
            if (op == null) return Tuple.Create(false, goesOnUndoStack, -1);

            int sessionID = op.Session == null ? -1 : op.Session.ID;
            int opID = -1;

            // The environment is captured before the step runs so that undo can restore it.
            await op.Environment.CaptureEnvironment();
            if (op.ExecutionMode == enumExecutionMode.Skip)
                await op.ViewModel.DoSkip();
            else if (op.ExecutionMode == enumExecutionMode.Run)
                await op.ViewModel.DoRun();
            else if (op.ExecutionMode == enumExecutionMode.Proceed)
                await op.ViewModel.DoProceed();

            // HasError returns true when cancelled
            if (!op.ViewModel.HasError)
            {
                // Operation completed and succeeded -- add to operations stack for this session
                opID = op.GetHashCode();
                await OnDoOperation(sessionID, op.Name, op, opID);
            }
            goesOnUndoStack = (opID == -1) ? false : true;
            return Tuple.Create(true, goesOnUndoStack, opID);
        }

        /// <summary>
        /// allows tracking of a new current operation (only when user specifies an action)
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="name"></param>
        /// <param name="op"></param>
        /// <param name="opID"></param>
        /// <returns></returns>
        private async Task OnDoOperation(int sessionID, string name, TaskExecutionOperation op, int opID)
        {
            var session = GetSession(sessionID);
            if ((opID != -1) && (session != null))
            {
                // The step is recorded against whichever map or layout pane is active at this
                // moment, or none.
                session.AddOperation(name, opID, ActiveMapLayoutPane, op);

                // doing an operation clears the redo stack.
                session._redoOps.Clear();
                var taskOp = new TaskOperation(sessionID, opID, name);
                // The op goes on the task manager's stack and also on each tracked map and layout,
                // so undo from any of them finds it by opID.
                await _taskOperationManager.DoAsync(taskOp);

                foreach (var p in session.Objects)
                {
                    var opName = name;
                    taskOp = new TaskOperation(sessionID, opID, opName);
                    _lastOp[p] = taskOp;
                    // an operation on a map requires that we add an opertion to the actual 
                    // active map too (assuming the map is patt of the session).
                    if (p is Map)
                    {
                        await (p as Map).OperationManager.DoAsync(taskOp);
                    }
                    else if (p is ILayoutPane)
                    {
                        // appears that ops can enter into undo stack for a layout pane.
                        // Only add the op when it is not already on the undo stack (opID)
                        Pane pane = p as Pane;
                        if (pane.OperationManager != null)
                        {
                            var undo_ops = pane.OperationManager.FindUndoOperations(o =>
                            {
                                return FindOperation(o, opID);
                            });
                            // Layout panes get the op only when no op with this ID is already on
                            // their undo stack, which avoids a duplicate entry.
                            if (undo_ops == null)
                            {
                                await pane.OperationManager.DoAsync(taskOp);
                            }
                            else if (undo_ops.Count == 0)
                            {
                                await pane.OperationManager.DoAsync(taskOp);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// undo the last operation 
        /// </summary>
        /// <returns></returns>
        internal async Task<bool> UndoOp(TaskExecutionOperation op)
        {
            var opLast = CurrentSession?._ops.LastOrDefault();
            if (opLast == null) return false;
            // Only the newest recorded step can be undone; a step with ID -1 or one lower in the
            // stack is refused.
            if ((op.ID == -1) || (opLast.Item1 != op.ID)) return false;
            await UndoOperation(CurrentSession.ID, op);
            return true;
        }

        /// <summary>
        /// Redo the last operation
        /// </summary>
        /// <returns></returns>
        internal async Task<bool> RedoOp(TaskExecutionOperation op)
        {
            var opLast = CurrentSession?._redoOps.FirstOrDefault();
            if (opLast == null) return false;
            // Only the most recently undone step can be redone.
            if ((op.ID == -1) || (opLast.Item1 != op.ID)) return false;
            await RedoOperation(CurrentSession.ID, op);
            return true;
        }

        /// <summary>
        /// Undo a single operation (and all those chained with it)
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="opID"></param>
        /// <returns></returns>
        private async Task UndoOperation(int sessionID, int opID)
        {
            if (CurrentSession == null) return;
            // Looks up the newest executed op with this ID; if none exists the call does nothing.
            var opLast = CurrentSession._myOps.LastOrDefault(o => { return (o.ID == opID); });
            await UndoOperation(sessionID, opLast);
        }

        /// <summary>
        /// Undo operation using an operation object (which allows "pushing" of operations on the redo stack)
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="op"></param>
        /// <returns></returns>
        private async Task UndoOperation(int sessionID, TaskExecutionOperation op)
        {
            if (op == null) return;
            // The step's own undo runs first, then the environment captured before it ran is
            // restored, and last the stacks are updated.
            await op.ViewModel.Undo();
            await op.Environment.RestoreEnvironment();
            await OnUndoOperation(sessionID, op.ID);
        }

        /// <summary>
        /// Redo a single operation (and all those chained with it)
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="opID"></param>
        /// <returns></returns>
        private async Task RedoOperation(int sessionID, int opID)
        {
            if (CurrentSession == null) return;
            var opLast = CurrentSession._myOps.LastOrDefault(o => { return (o.ID == opID); });
            await RedoOperation(sessionID, opLast);
        }

        /// <summary>
        /// Redo operation using an operation object (which allows "popping" of operations off the redo stack)
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="op"></param>
        /// <returns></returns>
        private async Task RedoOperation(int sessionID, TaskExecutionOperation op)
        {
            if (op == null) return;
            // Redo re-runs the step in its recorded mode and recaptures the environment for a
            // later undo.
            await op.Environment.CaptureEnvironment();
            if (op.ExecutionMode == enumExecutionMode.Skip)
                await op.ViewModel.DoSkip();
            else if (op.ExecutionMode == enumExecutionMode.Run)
                await op.ViewModel.DoRun();
            else if (op.ExecutionMode == enumExecutionMode.Proceed)
                await op.ViewModel.DoProceed();
            await OnRedoOperation(sessionID, op.ID);
        }

        /// <summary>
        /// used to find an op within the undo/redo stack that belongs to Task Assistant
        /// </summary>
        /// <param name="op"></param>
        /// <param name="opID"></param>
        /// <returns></returns>
        private bool FindOperation(Operation op, int opID)
        {
            var tOp = op as TaskOperation;
            if (tOp == null) return false;
            return tOp.TestOperation(opID);
        }

        /// <summary>
        /// Undo/Redo a task operation in the main application op manager stack
        /// </summary>
        /// <param name="opManager"></param>
        /// <param name="opID"></param>
        private void ManageAppUndoRedoStack(OperationManager opManager, int opID, bool undo)
        {
            if (opManager == null) return;

            // Only the first matching op is moved; for example, undo on ID 42 moves it from the
            // undo stack onto the redo stack.
            var opsTask = undo ? opManager.FindUndoOperations(op => { return FindOperation(op, opID); })
                               : opManager.FindRedoOperations(op => { return FindOperation(op, opID); });
            if (opsTask.Count < 1) return;
            var taskOp = opsTask.First();
            if (undo)
            {
                opManager.RemoveUndoOperation(taskOp);
                opManager.AddRedoOperation(taskOp);
            }
            else
            {
                opManager.RemoveRedoOperation(taskOp);
                opManager.AddUndoOperation(taskOp);
            }
        }

        /// <summary>
        /// Manage the main application op manager stack to reflect the (un)done status for a session op
        /// </summary>
        /// <param name="session"></param>
        /// <param name="opID"></param>
        /// <param name="undo"></param>
        private void ManageAppUndoRedoStack(Session session, int opID, bool undo)
        {
            if (undo)
            {
                // If opID is not in _ops, FirstOrDefault yields null and null is pushed onto
                // _redoOps.
                var sessionOp = session._ops.FirstOrDefault(t => { return t.Item1 == opID; });
                session._redoOps.Push(sessionOp);
                session._ops.RemoveAll(t => { return (t.Item1 == opID); });
            }
            else
            {
                // Redo restores the top of _redoOps rather than searching for opID, so it relies
                // on redo following the same order as undo.
                if (session._redoOps.Count > 0)
                    session._ops.Add(session._redoOps.Pop());
            }

            // manage the actual application undo/redo stack.
            // have to do EXACTLY what happens when an operation is undone/redone please!
            ManageAppUndoRedoStack(_taskOperationManager, opID, undo);

            // undo/redo available when we have a real (or active?) map
            foreach (var p in session.Objects)
            {
                if (p is Map)
                {
                    Map map = p as Map;
                    ManageAppUndoRedoStack(map.OperationManager, opID, undo);
                }
                else if (p is ILayoutPane)
                {
                    Pane pane = p as Pane;
                    ManageAppUndoRedoStack(pane.OperationManager, opID, undo);
                }
            }
        }

        /// <summary>
        /// Undo the operation and manage the undo/redo session stack accordingly
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="opID"></param>
        /// <remarks>
        ///  NOTE: Called by either the application undo stack (when a single operation was
        ///  done using one of the Task Assistant methods) or by the session undo stack
        ///  (when one asks to UNDO an entire task). Ok either way, 
        /// </remarks>
        /// <returns></returns>
        private async Task OnUndoOperation(int sessionID, int opID)
        {
            var session = GetSession(sessionID);
            if (session == null) return;

            // make application manager undo/redo reflect this op having been undone
            ManageAppUndoRedoStack(session, opID, true);

            // enabled properties that cause notification events (Tasks/Steps enable if they are undone)
            // however, the after undo and after redo methods do not have a parameter to specify that a task
            // was undone (as opposed to a single step).
            await session.OpUndone();
            return;
        }

        /// <summary>
        /// Redo the operation and manage the undo/redo session stack accordingly
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="opID"></param>
        private async Task OnRedoOperation(int sessionID, int opID)
        {
            var session = GetSession(sessionID);
            if (session == null) return;

            // make application manager undo/redo reflect this op having been redone
            ManageAppUndoRedoStack(session, opID, false);

            // enabled properties that cause notification events (Tasks/Steps enable if they are undone)
            // however, the after undo and after redo methods do not have a parameter to specify that a task
            // was undone (as opposed to a single step).
            await session.OpRedone();
            return;
        }

        /// <summary>
        /// Op to represent an undo/redo operation within Task Assistant session manager
        /// </summary>
        private sealed class TaskOperation : Operation
        {
            private int _opID = -1;
            private int _sessionID = -1;
            private string _name = null;
            private List<int> _chainedOps = null;

            internal TaskOperation(int sessionID, int opID, string name)
            {
                _sessionID = sessionID;
                _opID = opID;
                _name = name;
                _chainedOps = null;
            }

            /// <summary>
            /// Matches only the op's own ID; chained IDs do not match here.
            /// </summary>
            internal bool TestOperation(int opID)
            {
                return (_opID == opID);
            }

            internal void ChainOp(int opID)
            {
                if (_chainedOps == null)
                    _chainedOps = new List<int>() { opID };
                else
                    _chainedOps.Add(opID);
            }

            public override string Name
            {
                get { return _name; }
            }
            public override string Category
            {
                get { return OperationsRes.CategoryTasks; }
            }
            public override bool CanUndo
            {
                get { return true; }
            }
            public override bool CanRedo
            {
                get { return true; }
            }

            /// <summary>
            /// The step itself has already run when this op is pushed, so Do does nothing and only
            /// records the entry.
            /// </summary>
            protected override Task DoAsync()
            {
                return Task.FromResult(0);
            }

            protected override async Task RedoAsync()
            {
                // The main op is redone before its chained ops, the reverse of the order used in
                // UndoAsync.
                await TaskAssistantModule.SessionManager.RedoOperation(_sessionID, _opID);

                // chained ops redo in the order of creation
                if (_chainedOps != null)
                {
                    foreach (var opID in _chainedOps)
                    {
                        await TaskAssistantModule.SessionManager.RedoOperation(_sessionID, opID);
                    }
                }
            }

            /// <summary>
            /// Chained ops are undone newest first, and the main op last.
            /// </summary>
            protected override async Task UndoAsync()
            {
                // chained ops should undo in the reverse order of creation
                if (_chainedOps != null)
                {
                    foreach (var opID in Enumerable.Reverse(_chainedOps))
                    {
                        await TaskAssistantModule.SessionManager.UndoOperation(_sessionID, opID);
                    }
                }

                await TaskAssistantModule.SessionManager.UndoOperation(_sessionID, _opID);
            }
        }
    }
}

/*
 * Tracks one undo/redo session. It keeps a set of tracked objects, the operations run under the
 * session with the captions of their panes, and a redo stack. The constructor subscribes to active
 * map view changes and the finalizer unsubscribes. When the incoming view has a map and some
 * visible map or layout pane is not yet tracked, the session asks the session manager to start
 * tracking the current visible panes.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.TaskAssistant;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  internal sealed class Session : PropertyChangedBase
  {
    private readonly int _sessionID;
    private readonly HashSet<object> _objects;
    /// <summary>
    /// Each entry is (operation ID, name, pane caption), with a null caption when no pane was
    /// given. AddOperation appends to _ops and _myOps together, so their indices line up.
    /// </summary>
    internal readonly List<System.Tuple<int, string, string>> _ops;
    internal readonly Stack<System.Tuple<int, string, string>> _redoOps;
    internal readonly List<TaskExecutionOperation> _myOps;
    SubscriptionToken _onArcGISMapChangedToken = null;

    internal Session(int sessionID, object obj)
    {
      _sessionID = sessionID;
      _objects = new HashSet<object>();
      if (obj!=null)
        AddObject(obj);
      _ops = new List<System.Tuple<int, string, string>>();
      _redoOps = new Stack<System.Tuple<int, string, string>>();
      _myOps = new List<TaskExecutionOperation>();
      _onArcGISMapChangedToken = ActiveMapViewChangedEvent.Subscribe(OnArcGISMapChanged, false);
    }

    ~Session()
    {
      ActiveMapViewChangedEvent.Unsubscribe(_onArcGISMapChangedToken); _onArcGISMapChangedToken = null;
    }

    private async void OnArcGISMapChanged(ActiveMapViewChangedEventArgs args)
    {
      // The change is ignored when there is no incoming view or the view has no map.
      if (args == null || args.IncomingView == null || args.IncomingView.Map == null) return;

      var objs = TaskUtil.GetVisibleMapLayoutPanes();
      bool track = false;
      // If the new map is not the same as the old one
      foreach (var mp in objs)
      {
        // One untracked visible object is enough to restart tracking, so the loop stops at the
        // first one.
        if (false == _objects.Contains(mp))
        {
          track = true;
          break;
        }
      }

      if (track)
        await TaskAssistantModule.SessionManager.StartTrackingUndoRedo(objs);
    }

    /// <summary>
    /// Returns false for null or for an object already in the set, and true only when the object is
    /// newly added.
    /// </summary>
    internal bool AddObject(object obj)
    {
      if (obj == null)
        return false;

      if (!_objects.Add(obj))
        return false;

      return true;
    }

    internal void AddOperation(string name, int opID, Pane mapOrLayoutPane, TaskExecutionOperation op)
    {
      _ops.Add(System.Tuple.Create(opID, name, mapOrLayoutPane==null?null:mapOrLayoutPane.Caption));
      _myOps.Add(op);
    }

    internal int ID
    {
      get { return _sessionID; }
    }

    internal IEnumerable<object> Objects
    {
      // Returns a copy, so callers cannot change the set and later additions do not show up in the
      // list they hold.
      get { return _objects.ToList(); }
    }

    internal Task OpDone(bool goesOnUndoStack, Progressor progressor)
    {
      return Task.FromResult(0);
    }
    internal Task OpUndone()
    {
      return Task.FromResult(0);
    }

    internal Task OpRedone()
    {
      return Task.FromResult(0);
    }
  }
}

/*
 * Makes a reorder of swimlanes within one timeline an undoable step on the map's operation stack.
 * The static factory checks its inputs on the worker thread, builds the operation and runs it
 * through the map's OperationManager. The async form does the same inside QueuedTask.Run. Do sends
 * the swimlane ids with their new indices to the timeline service's ReorderTimelineSwimlanes. Undo
 * sends the same ids with the original indices, both reversed. Do also captures the
 * table-of-contents selection and restores it in a finally block.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using Project = ArcGIS.Desktop.Core.Project;
using System.Diagnostics;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.CIM;
using Progressor = ArcGIS.Desktop.Framework.Threading.Tasks.Progressor;

namespace ArcGIS.Desktop.Internal.Mapping.Operations
{
  internal sealed class ReorderTimelineSwimlaneOperation : TimelineOperationBase
  {
    private readonly CIMTimeline[] _cimTimelines;
    private readonly TimelineSwimlane[] _reorderedSwimlanes;
    /// <summary>
    /// Ids are copied out once in the constructor, so Do, Undo and Redo all send the same ids.
    /// </summary>
    private readonly string[] _reorderedSwimlaneIds;
    /// <summary>
    /// Parallel to _reorderedSwimlaneIds: entry i is the destination index of swimlane i.
    /// </summary>
    private readonly int[] _newIndices;
    /// <summary>
    /// Entry i is where swimlane i stood before the move; Undo sends these back.
    /// </summary>
    private readonly int[] _originalIndices;

    private readonly string _operationNameSingle = OperationsRes.MoveTimelineSwimlane;
    private readonly string _operationNameMultiple = OperationsRes.MoveTimelineSwimlanes;

    /// <summary>
    /// The timeline and swimlane array are dereferenced immediately, so both must be non-null and
    /// the array non-empty.
    /// </summary>
    internal ReorderTimelineSwimlaneOperation(Timeline timeline, TimelineSwimlane[] reorderedSwimlanes, int[] newIndices, int[] originalIndices) :
      base(timeline?.Map)
    {
      _timelines = new Timeline[] { timeline };
      _timelinePaths = _timelines.Select(p => p.URI).ToArray();
      _cimTimelines = _timelines.Select(p => p.GetDefinition()).ToArray();

      _reorderedSwimlanes = reorderedSwimlanes;
      _reorderedSwimlaneIds = reorderedSwimlanes.Select(x => x.Id).ToArray();
      _newIndices = newIndices;
      _originalIndices = originalIndices;

      // Several swimlanes put their count into the name; a single one puts its alias, taken from
      // element 0.
      if (reorderedSwimlanes.Length > 1)
        _operationName = string.Format(_operationNameMultiple, reorderedSwimlanes.Length);
      else
        _operationName = string.Format(_operationNameSingle, reorderedSwimlanes[0].Alias);
    }

    #region Override

    protected override bool Do()
    {
      // Wraps InternalDo in the basic service-call helper and returns its result.
      return Utilities.MakeBasicServiceCall(InternalDo);
    }

    protected override Task DoAsync()
    {
      // Overrides the base's QueuedTask.Run(Do) with the async service-call helper, without a
      // progressor.
      return Utilities.MakeBasicServiceCallAsync(Do, Progressor.None);
    }

    protected override Task RedoAsync()
    {
      // Redo repeats Do with the same ids and indices.
      return DoAsync();
    }

    protected override Task UndoAsync()
    {
      return Utilities.MakeBasicServiceCallAsync(InternalUndo, Progressor.None);
    }

    #endregion

    #region Private methods

    private bool InternalDo()
    {
      Utilities.EnsureWorkerThread();
      if (_mapping == null || _map == null || _timelinePaths == null || _reorderedSwimlanes == null || _cimTimelines == null)
        return false;

      // Taken before the reorder so the finally block can reselect the root of the prior selection
      // whatever the outcome.
      var selectionInfo = GetSelectionInformation();
      try
      {
        int projectID = Project.Current.GetID();
        // The service call takes one timeline path, and the constructor always builds a
        // one-element array.
        if (_timelinePaths.Length != 1)
          return false;

        _mapping.TimelineService.ReorderTimelineSwimlanes(projectID, _map.URI, _timelinePaths[0],
          _reorderedSwimlaneIds, _newIndices, false);
      }
      catch
      {
        Trace.WriteLine("--- ReorderTimelineSwimlanesOperation : InternalDo failed ---");
        return false;
      }
      finally
      {
        ResetSelectionInformation(selectionInfo.rootNode, selectionInfo.itemSelection);
      }

      return true;
    }

    private bool InternalUndo()
    {
      Utilities.EnsureWorkerThread();
      if (_mapping == null || _map == null || _cimTimelines == null)
        return false;

      try
      {
        int projectID = Project.Current.GetID();
        // Ids and indices are reversed together, so pairs stay aligned. For example, lanes [X,Y,Z]
        // with original [0,2,1] are sent as [Z,Y,X] with [1,2,0], undoing the moves in the
        // opposite order.
        _mapping.TimelineService.ReorderTimelineSwimlanes(projectID, _map.URI, _timelinePaths[0],
          _reorderedSwimlaneIds.Reverse().ToArray(), _originalIndices.Reverse().ToArray(), false); ;
      }
      catch
      {
        Trace.WriteLine("--- ReorderTimelineSwimlanesOperation : InternalUndo failed ---");
        return false;
      }

      return true;
    }

    #endregion

    #region Internal and Private methods

    /// <summary>
    /// Returns without doing anything on a null timeline, a null or empty swimlane array or a
    /// timeline with no map.
    /// </summary>
    internal static void CreateAndApplyOperation(Timeline timeline, TimelineSwimlane[] timelineSwimlanes, int[] newIndices, int[] originalIndices)
    {
      Utilities.EnsureWorkerThread();
      if (timeline == null || timelineSwimlanes == null)
        return;
      var map = timeline.Map;
      if (map == null)
        return;
      if (timelineSwimlanes.Length == 0)
        return;

      var op = new ReorderTimelineSwimlaneOperation(timeline, timelineSwimlanes, newIndices, originalIndices);

      // Running it through the map's operation manager makes the reorder undoable.
      map.OperationManager.Do(op);
    }

    internal static Task CreateAndApplyOperationAsync(Timeline timeline, TimelineSwimlane[] timelineSwimlanes, int[] newIndices, int[] originalIndices)
    {
      // Queues the synchronous factory on the worker thread that EnsureWorkerThread requires.
      return QueuedTask.Run(() =>
      {
        CreateAndApplyOperation(timeline, timelineSwimlanes, newIndices, originalIndices);
      });
    }
    #endregion
  }
}

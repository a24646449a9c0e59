/*
 * Makes a reorder of layers inside one timeline swimlane an undoable step on the map's operation
 * stack. CreateAndApplyOperation, or its async form that queues it on the worker thread, checks
 * the inputs, builds the operation and passes it to the map's OperationManager, which then drives
 * DoAsync, UndoAsync and RedoAsync. Do and Undo both end in the timeline service's
 * ReorderTimelineLayers call. Do sends the layer ids with the new indices. Undo sends the ids with
 * the original indices, both in reverse order. Do also captures the table-of-contents selection
 * before the call and restores it afterwards.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.Diagnostics;
using ArcGIS.Core.Internal.CIM;
using System.Threading.Tasks;
using Progressor = ArcGIS.Desktop.Framework.Threading.Tasks.Progressor;

namespace ArcGIS.Desktop.Internal.Mapping.Operations
{
  internal sealed class ReorderTimelineLayersOperation : TimelineOperationBase
  {
    /// <summary>
    /// Definitions captured at construction; Do and Undo only null-check them, and the reorder
    /// itself is driven by ids and indices.
    /// </summary>
    private readonly CIMTimeline[] _cimTimelines;
    private readonly TimelineLayer[] _reorderedTimelineLayers;
    /// <summary>
    /// Parallel to _reorderedTimelineLayers: entry i is the target index for layer i.
    /// </summary>
    private readonly int[] _newIndices;
    /// <summary>
    /// Parallel to _reorderedTimelineLayers as well: entry i is where layer i stood before the
    /// move, and Undo uses it to put the layer back.
    /// </summary>
    private readonly int[] _originalIndices;

    private readonly string _operationNameSingle = OperationsRes.MoveTimelineLayer;
    private readonly string _operationNameMultiple = OperationsRes.MoveTimelineLayers;

    /// <summary>
    /// timeline?.Map lets the base constructor fall back to the active map view, but the next lines
    /// dereference timeline and swimlane, so callers must pass both non-null and at least one
    /// layer.
    /// </summary>
    internal ReorderTimelineLayersOperation(Timeline timeline, TimelineSwimlane swimlane, TimelineLayer[] reorderedTimelineLayers, int[] newIndices, int[] originalIndices) :
      base(timeline?.Map)
    {
      _timelines = new Timeline[] { timeline };
      _swimlanePaths = new string[] { swimlane.Id };
      _timelinePaths = _timelines.Select(p => p.URI).ToArray();
      _cimTimelines = _timelines.Select(p => p.GetDefinition()).ToArray();

      _reorderedTimelineLayers = reorderedTimelineLayers;
      _newIndices = newIndices;
      _originalIndices = originalIndices;

      // With more than one layer the name template gets the count (e.g. 3); with exactly one it
      // gets that layer's alias, so an empty array would fail on index 0.
      if (reorderedTimelineLayers.Length > 1)
        _operationName = string.Format(_operationNameMultiple, reorderedTimelineLayers.Length);
      else
        _operationName = string.Format(_operationNameSingle, reorderedTimelineLayers[0].Alias);
    }

    #region Override

    protected override bool Do()
    {
      // Runs InternalDo through the basic service-call helper and returns its success flag.
      return Utilities.MakeBasicServiceCall(InternalDo);
    }

    protected override Task DoAsync()
    {
      // Replaces the base's QueuedTask.Run(Do) with the async service-call helper, with no
      // progress display.
      return Utilities.MakeBasicServiceCallAsync(Do, Progressor.None);
    }

    protected override Task RedoAsync()
    {
      // Redo repeats Do with the same ids and new indices.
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
      // The service calls below must run on the worker thread, so this is checked first.
      Utilities.EnsureWorkerThread();
      if (_mapping == null || _map == null || _timelinePaths == null || _swimlanePaths == null ||
               _reorderedTimelineLayers == null || _cimTimelines == null)
        return false;
      // The selection is captured before the reorder so the finally block can reselect its root,
      // even after a failure or early return.
      var selectionInfo = GetSelectionInformation();
      try
      {
        int projectID = Project.Current.GetID();
        // The constructor builds one-element path arrays, and the service call takes a single
        // timeline and swimlane.
        if (_timelinePaths.Length != 1)
          return false;

        if (_swimlanePaths.Length != 1)
          return false;

        _mapping.TimelineService.ReorderTimelineLayers(projectID, _map.URI, _timelinePaths[0], _swimlanePaths[0],
          _reorderedTimelineLayers.Select(x => x.Id).ToArray(), _newIndices, false);
      }
      catch
      {
        Trace.WriteLine("--- ReorderTimelineLayersOperation : InternalDo failed ---");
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
      // Unlike Do, Undo checks fewer fields and leaves the table-of-contents selection untouched.
      if (_mapping == null || _map == null || _cimTimelines == null)
        return false;
      try
      {
        int projectID = Project.Current.GetID();
        // Reversing ids and indices together keeps each pair intact while applying them in the
        // opposite order. For example, layers [A,B] with original [3,5] are sent as [B,A] with
        // [5,3].
        _mapping.TimelineService.ReorderTimelineLayers(projectID, _map.URI, _timelinePaths[0], _swimlanePaths[0],
          _reorderedTimelineLayers.Select(x => x.Id).Reverse().ToArray(), _originalIndices.Reverse().ToArray(), false); ;
      }
      catch
      {
        Trace.WriteLine("--- ReorderTimelineLayersOperation : InternalUndo failed ---");
        return false;
      }

      return true;
    }

    #endregion

    #region Internal and Private methods
    /// <summary>
    /// Returns silently on a null timeline, a null or empty layer array or a timeline without a
    /// map; swimlane and the index arrays are passed on unchecked.
    /// </summary>
    internal static void CreateAndApplyOperation(Timeline timeline, TimelineSwimlane swimlane, TimelineLayer[] timelineLayers, int[] newIndices, int[] originalIndices)
    {
      Utilities.EnsureWorkerThread();
      if (timeline == null || timelineLayers == null)
        return;
      var map = timeline.Map;
      if (map == null)
        return;
      if (timelineLayers.Length == 0)
        return;

      var op = new ReorderTimelineLayersOperation(timeline, swimlane, timelineLayers, newIndices, originalIndices);
      // Running it through the map's operation manager is what puts the reorder on the undo stack.
      map.OperationManager.Do(op);
    }

    internal static Task CreateAndApplyOperationAsync(Timeline timeline, TimelineSwimlane swimlane, TimelineLayer[] timelineLayers, int[] newIndices, int[] originalIndices)
    {
      // Runs the synchronous factory inside QueuedTask.Run so that its EnsureWorkerThread check
      // holds.
      return QueuedTask.Run(() =>
      {
        CreateAndApplyOperation(timeline, swimlane, timelineLayers, newIndices, originalIndices);
      });
    }

    #endregion
  }
}

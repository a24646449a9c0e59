/*
 * Replaces the whole layer list of one timeline swimlane with a given set of CIM layer
 * definitions, as an undoable operation. The new layers are serialized to an XML payload at
 * construction. The old layers are serialized from the timeline definition snapshot on the first
 * Do, and Undo sends that payload back through the same ReplaceTimelineLayers service call. When
 * the factory gets no swimlane, it does not build this operation. It instead combines an
 * insert-swimlane operation and an insert-layers operation into one composite operation. Both
 * paths end on the map's OperationManager.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.Diagnostics;
using Progressor = ArcGIS.Desktop.Framework.Threading.Tasks.Progressor;

namespace ArcGIS.Desktop.Internal.Mapping.Operations
{
  internal sealed class ReplaceTimelineLayersOperation : TimelineOperationBase
  {
    /// <summary>
    /// Timeline definition captured at construction; PrepareForUndo reads the old swimlane layers
    /// from this snapshot, not from the live timeline.
    /// </summary>
    private CIMTimeline[] _cimTimelines;
    private ICIMPayload _timelineLayerPayload;
    private ICIMPayload _undoTimelineLayerPayload;
    /// <summary>
    /// Position of the swimlane in the timeline's Swimlanes list, used to find the same swimlane in
    /// the definition snapshot.
    /// </summary>
    private int _indexOfSwimlane;

    private readonly string _operationNameSingle = OperationsRes.AddTimelineLayer;
    private readonly string _operationNameMultiple = OperationsRes.AddTimelineLayers;

    /// <summary>
    /// If any argument is null, nothing is initialized and the paths stay null. Do then throws
    /// inside its try block and returns false.
    /// </summary>
    internal ReplaceTimelineLayersOperation(Timeline timelines, TimelineSwimlane swimlanes, CIMTimelineLayer[] timelineLayers)
      : base(timelines?.Map)
    {
      if (timelines == null || swimlanes == null || timelineLayers == null)
        return;
      Initialize(timelines.Map, timelines, swimlanes, timelineLayers);
    }

    private void Initialize(Map map, Timeline timeline, TimelineSwimlane swimlane, CIMTimelineLayer[] timelineLayers)
    {
      // An empty layer array also leaves the operation uninitialized.
      if (map == null || timeline == null || swimlane == null || timelineLayers.Length == 0)
        return;

      _timelinePaths = new string[] { timeline.URI };
      _cimTimelines = new CIMTimeline[] { timeline.GetDefinition() };
      _swimlanePaths = new string[] { swimlane.Id };
      // IndexOf gives -1 when the swimlane is not in its timeline's list. PrepareForUndo would
      // then throw, so the swimlane must belong to the timeline.
      _indexOfSwimlane = swimlane.Timeline.Swimlanes.IndexOf(swimlane);

      // Serialized once, so Do and every Redo send an identical payload.
      _timelineLayerPayload = ArcGIS.Desktop.Mapping.MappingModule.InternalCoreModule.CIMPayloadUtil.SerializeArray(timelineLayers, CIMPayloadFormat.XML);

      // Several layers put their count into the name. A single layer puts the timeline name and
      // that layer's alias.
      if (timelineLayers.Length > 1)
        _operationName = string.Format(_operationNameMultiple, timelineLayers.Length);
      else
        _operationName = string.Format(_operationNameSingle, timeline.Name, timelineLayers[0].Alias);
    }

    #region Override

    protected override bool Do()
    {
      // Runs InternalDo through the basic service-call helper and returns its flag.
      return Utilities.MakeBasicServiceCall(InternalDo);
    }

    protected override Task DoAsync()
    {
      // Replaces the base's QueuedTask.Run(Do) with the async service-call helper, without
      // progress display.
      return Utilities.MakeBasicServiceCallAsync(Do, Progressor.None);
    }

    protected override Task RedoAsync()
    {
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
      if (_mapping == null || _map == null)
        return false;
      try
      {
        // Must run before the replace so the undo payload holds the swimlane's previous layers.
        PrepareForUndo();
        _mapping.TimelineService.ReplaceTimelineLayers(Project.Current.GetID(), _map.URI, _timelinePaths[0], _swimlanePaths[0], _timelineLayerPayload);
      }
      catch
      {
        Trace.WriteLine("--- ReplaceTimelineLayers : InternalDo failed ---");
        return false;
      }

      return true;
    }

    private bool InternalUndo()
    {
      Utilities.EnsureWorkerThread();
      if (_mapping == null || _map == null)
        return false;
      try
      {
        // Puts back the layers captured by PrepareForUndo, using the same timeline path and
        // swimlane id as Do.
        _mapping.TimelineService.ReplaceTimelineLayers(Project.Current.GetID(), _map.URI, _timelinePaths[0], _swimlanePaths[0], _undoTimelineLayerPayload);
      }
      catch
      {
        Trace.WriteLine("--------> ReplaceTimelineLayers : InternalUndo failed");
        return false;
      }

      return true;
    }

    #endregion

    #region Internal and Private methods

    internal static Task CreateAndApplyOperationAsync(Timeline timeline, TimelineSwimlane swimlane, CIMTimelineLayer[] timelineLayers)
    {
      // Runs the synchronous factory on the worker thread its EnsureWorkerThread check expects.
      return QueuedTask.Run(() =>
      {
        CreateAndApplyOperation(timeline, swimlane, timelineLayers);
      });
    }

    internal void PrepareForUndo()
    {
      // Filled only on the first call, so a Redo does not overwrite the original layers.
      if (_undoTimelineLayerPayload == null)
      {
        // Reads from the constructor-time snapshot at _indexOfSwimlane, so the order of Swimlanes
        // in the definition must match the TimelineSwimlane list.
        CIMTimelineLayer[] undoTimelineLayers = _cimTimelines[0].Swimlanes[_indexOfSwimlane].Layers;
        _undoTimelineLayerPayload = ArcGIS.Desktop.Mapping.MappingModule.InternalCoreModule.CIMPayloadUtil.SerializeArray(undoTimelineLayers, CIMPayloadFormat.XML);
      }
    }

    internal static void CreateAndApplyOperation(Timeline timeline, TimelineSwimlane swimlane, CIMTimelineLayer[] timelineLayers)
    {
      Utilities.EnsureWorkerThread();

      // A null timeline, null layers or a timeline without a map ends the call with nothing done.
      if (timeline == null || timelineLayers == null)
        return;

      var map = timeline.Map;
      if (map == null)
        return;

      // No target swimlane: a new one with a fresh GUID id is created and wrapped in a
      // TimelineSwimlane so the layer insert can address it.
      if (swimlane == null)
      {
        CIMTimelineSwimlane cimSwimlane = new CIMTimelineSwimlane() { ID = Guid.NewGuid().ToString() };
        TimelineSwimlane localSwimlane = new TimelineSwimlane(timeline, cimSwimlane);

        List<Operation> operations = new List<Operation>();
        // Listed first so the swimlane is inserted before the layers are added to it.
        operations.Add(new InsertTimelineSwimlanesOperation(new Timeline[] { timeline }, new CIMTimelineSwimlane[] { cimSwimlane }));
        operations.Add(new InsertTimelineLayersOperation(new Timeline[] { timeline }, new TimelineSwimlane[] { localSwimlane }, timelineLayers));

        // The composite puts both inserts on the stack as one operation, so a single undo covers
        // them together.
        map.OperationManager.Do(new ArcGIS.Desktop.Framework.Contracts.CompositeOperation(operations));
      }
      else
      {
        // An existing swimlane gets a plain replace of its layers.
        var op = new ReplaceTimelineLayersOperation(timeline, swimlane, timelineLayers);
        map.OperationManager.Do(op);
      }
    }

    #endregion
  }
}

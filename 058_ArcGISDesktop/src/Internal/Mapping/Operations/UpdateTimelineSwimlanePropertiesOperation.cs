using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using Progressor = ArcGIS.Desktop.Framework.Threading.Tasks.Progressor;
using Project = ArcGIS.Desktop.Core.Project;

namespace ArcGIS.Desktop.Internal.Mapping.Operations
{
  /// <summary>
  /// Undoable change of properties of lanes of one timeline. The arrays run side by side: entry i sets properties[i] of
  /// swimlanes[i] to values[i]. Undo writes back the timeline's definition as it was when the operation was made.
  /// </summary>
  internal sealed class UpdateTimelineSwimlanePropertiesOperation : TimelineOperationBase
  {
    private readonly CIMTimeline _cimTimeline;
    private readonly TimelineSwimlaneProperty[] _properties;
    private readonly object[] _values;

    internal UpdateTimelineSwimlanePropertiesOperation(Timeline timeline, TimelineSwimlane[] swimlanes, TimelineSwimlaneProperty[] properties, object[] values) :
      base(timeline?.Map)
    {
      _timelines = new[] { timeline };
      _timelinePaths = new[] { timeline?.URI };
      _cimTimeline = timeline?.GetDefinition();
      _swimlanes = swimlanes;
      _properties = properties;
      _values = values;
      _operationName = swimlanes?.Length == 1 ? OperationsRes.UpdateTimelineSwimlaneProperty : OperationsRes.UpdateTimelineSwimlaneProperties;
    }

    protected override bool Do() => Utilities.MakeBasicServiceCall(InternalDo);

    protected override Task DoAsync() => Utilities.MakeBasicServiceCallAsync(Do, Progressor.None);

    protected override Task RedoAsync() => DoAsync();

    protected override Task UndoAsync() => Utilities.MakeBasicServiceCallAsync(InternalUndo, Progressor.None);

    private bool InternalDo()
    {
      Utilities.EnsureWorkerThread();
      if (_timelines[0] == null || _swimlanes == null || _properties == null || _values == null)
        return false;
      ((IInternalTimeline)_timelines[0]).UpdateTimelineSwimlaneProperties(_swimlanes, _properties, _values);
      return true;
    }

    private bool InternalUndo()
    {
      Utilities.EnsureWorkerThread();
      if (_mapping == null || _map == null || _cimTimeline == null)
        return false;
      try
      {
        _mapping.TimelineService.UpdateTimelineDefinitions(Project.Current.GetID(), new[] { _map.URI }, _timelinePaths,
          MappingModule.MakePayloads(_cimTimeline, CIMPayloadFormat.XML));
      }
      catch
      {
        Trace.WriteLine("--- UpdateTimelineSwimlanePropertiesOperation : InternalUndo failed ---");
        return false;
      }
      return true;
    }

    /// <summary>
    /// Must run on the worker thread. Nothing happens for a null timeline or arrays, an empty lane list or a timeline
    /// without a map. Without placeOnOperationStack the change is applied directly and is not in the map's undo history.
    /// </summary>
    internal static void CreateAndApplyOperation(Timeline timeline, TimelineSwimlane[] swimlanes, TimelineSwimlaneProperty[] properties, object[] values,
      bool placeOnOperationStack = true)
    {
      Utilities.EnsureWorkerThread();
      if (timeline == null || swimlanes == null || properties == null || values == null || swimlanes.Length == 0)
        return;
      var map = timeline.Map;
      if (map == null)
        return;

      var operation = new UpdateTimelineSwimlanePropertiesOperation(timeline, swimlanes, properties, values);
      if (placeOnOperationStack)
        map.OperationManager.Do(operation);
      else
        operation.Do();
    }

    internal static Task CreateAndApplyOperationAsync(Timeline timeline, TimelineSwimlane[] swimlanes, TimelineSwimlaneProperty[] properties, object[] values,
      bool placeOnOperationStack = true) =>
      QueuedTask.Run(() => CreateAndApplyOperation(timeline, swimlanes, properties, values, placeOnOperationStack));
  }
}

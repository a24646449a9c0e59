/*
 * Sets properties of timeline layers across one or more timelines as one undoable step. The
 * constructor drops null and repeated timelines, then saves each remaining timeline's path and
 * current definition at the same index. Do groups the parallel entries by timeline and makes one
 * internal update call per timeline, and undo writes each saved definition back as XML through the
 * timeline service.
 */
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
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
  /// Undoable change of properties of timeline layers, of one or more timelines. The arrays run side by side: entry i sets
  /// properties[i] of timelineLayers[i] (a layer of timelines[i]) to values[i]. Undo writes back each timeline's definition
  /// as it was when the operation was made.
  /// </summary>
  internal sealed class UpdateTimelineLayerPropertiesOperation : TimelineOperationBase
  {
    private readonly Timeline[] _distinctTimelines;
    private readonly CIMTimeline[] _cimTimelines;
    private readonly TimelineLayerProperty[] _properties;
    private readonly object[] _values;

    internal UpdateTimelineLayerPropertiesOperation(Timeline[] timelines, TimelineLayer[] timelineLayers, TimelineLayerProperty[] properties, object[] values) :
      base(timelines?.FirstOrDefault()?.Map)
    {
      _timelines = timelines;
      _timelineLayers = timelineLayers;
      // This distinct list drives both do and undo, so a timeline named by several entries is
      // updated and restored once.
      _distinctTimelines = timelines?.Where(t => t != null).Distinct().ToArray() ?? new Timeline[0];
      _timelinePaths = _distinctTimelines.Select(t => t.URI).ToArray();
      _cimTimelines = _distinctTimelines.Select(t => t.GetDefinition()).ToArray();
      _properties = properties;
      _values = values;
      _operationName = timelineLayers?.Length == 1 ? OperationsRes.UpdateTimelineLayerProperty : OperationsRes.UpdateTimelineLayerProperties;
    }

    protected override bool Do() => Utilities.MakeBasicServiceCall(InternalDo);

    protected override Task DoAsync() => Utilities.MakeBasicServiceCallAsync(Do, Progressor.None);

    protected override Task RedoAsync() => DoAsync();

    protected override Task UndoAsync() => Utilities.MakeBasicServiceCallAsync(InternalUndo, Progressor.None);

    private bool InternalDo()
    {
      Utilities.EnsureWorkerThread();
      if (_timelines == null || _timelineLayers == null || _properties == null || _values == null)
        return false;
      foreach (var timeline in _distinctTimelines)
      {
        // Scans indices of _timelineLayers, so _timelines, _properties and _values must be at
        // least that long. Example: timelines [A, B, A] with layers [x, y, z] give A the entries 0
        // and 2 and B entry 1.
        var entries = Enumerable.Range(0, _timelineLayers.Length).Where(i => _timelines[i] == timeline).ToArray();
        ((IInternalTimeline)timeline).UpdateTimelineLayerProperties(entries.Select(i => _timelineLayers[i]).ToArray(),
          entries.Select(i => _properties[i]).ToArray(), entries.Select(i => _values[i]).ToArray());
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
        for (var i = 0; i < _distinctTimelines.Length; i++)
        {
          // Timelines with no saved definition are skipped.
          if (_cimTimelines[i] == null)
            continue;
          // Falls back to the operation's map when the timeline reports no map.
          _mapping.TimelineService.UpdateTimelineDefinitions(Project.Current.GetID(), new[] { _distinctTimelines[i].Map?.URI ?? _map.URI },
            new[] { _timelinePaths[i] }, MappingModule.MakePayloads(_cimTimelines[i], CIMPayloadFormat.XML));
        }
      }
      catch
      {
        Trace.WriteLine("--- UpdateTimelineLayerPropertiesOperation : InternalUndo failed ---");
        // The first failure stops the loop; timelines already written stay restored, and false is
        // returned.
        return false;
      }
      return true;
    }
  }
}

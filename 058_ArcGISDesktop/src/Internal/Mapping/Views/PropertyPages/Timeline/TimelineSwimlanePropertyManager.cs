/*
 * Initialization reads one serialized timeline definition per timeline and keeps only the lanes
 * that were selected, in two forms: a working list that the pages edit, and a clone of each lane
 * keyed by ID. On apply, each working lane is compared with its clone, and the differences are
 * grouped by the lane's timeline so that each timeline gets one batched update.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Timeline
{
  /// <summary>
  /// Loads the saved CIM definitions of the selected timeline lanes and keeps an untouched clone of each. On apply, it
  /// sends only the lane properties that differ from the clone (as the layer manager does for layers).
  /// </summary>
  public sealed class TimelineSwimlanePropertyManager : TimelinePropertyManagerBase<TimelineSwimlane, CIMTimelineSwimlane>
  {
    /// <summary>
    /// This is the same list instance as the base class's TimelineItems.
    /// </summary>
    public List<TimelineSwimlane> Swimlanes { get; private set; }

    public TimelineSwimlanePropertyManager(List<Internal.Mapping.Timeline> timelines, List<TimelineSwimlane> swimlanes) : base(timelines, swimlanes)
    {
      Swimlanes = TimelineItems;
    }

    /// <summary>
    /// Returns the manager's own list rather than a copy, so any edits made to these CIM lanes are
    /// what CompareAndUpdateAsync compares against the clones.
    /// </summary>
    public List<CIMTimelineSwimlane> GetSwimlanesToModify()
    {
      return _cimItemsToModify;
    }

    protected override void DoInitialization()
    {
      var activeTimelineURIs = Timelines.Select(p => p.Map.URI).ToArray();
      var timelineIDs = Timelines.Select(s => s.URI).ToArray();

      // When the service returns null, initialization stops and leaves both the working list and
      // the clones empty.
      var payLoad = MappingModule.Current.TimelineService.QueryTimelineDefinitions(Project.Current.GetID(), activeTimelineURIs, timelineIDs, CIMPayloadFormat.Text);
      if (payLoad == null)
        return;

      // A lane ID that appears twice in Swimlanes makes ToDictionary throw.
      _idToTimelineItem = Swimlanes.ToDictionary(s => s.Id);

      for (var i = 0; i < Timelines.Count; i++)
      {
        // payLoad[i] is read as the definition of Timelines[i], so the entries are matched to
        // timelines by position.
        var originalTimeline = MappingModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMTimeline>(payLoad[i]);
        if (originalTimeline?.Swimlanes == null)
          continue;

        var cimSwimlanes = originalTimeline.Swimlanes.Where(cimSwimlane => _idToTimelineItem.ContainsKey(cimSwimlane.ID)).ToList();
        _cimItemsToModify.AddRange(cimSwimlanes);
        foreach (var cimSwimlane in cimSwimlanes)
          _originalItems.TryAdd(cimSwimlane.ID, cimSwimlane.Clone());
      }
    }

    protected override async Task CompareAndUpdateAsync()
    {
      // Nothing is compared or sent until a page sets ItemsModified.
      if (!ItemsModified)
        return;

      // Changes are grouped by timeline so each timeline receives one batched update call.
      var timelineToUpdateProps = new Dictionary<Internal.Mapping.Timeline, List<(TimelineSwimlane swimlane, TimelineSwimlaneProperty prop, object value)>>();
      foreach (var current in _cimItemsToModify)
      {
        // A lane is skipped if it has no clone or no matching TimelineSwimlane.
        if (!_originalItems.TryGetValue(current.ID, out var original) || !_idToTimelineItem.TryGetValue(current.ID, out var swimlane))
          continue;

        // The CIM Alias is sent as the lane's Name property. The comparison is ordinal, so null
        // and "" count as different.
        if (!string.Equals(original.Alias, current.Alias))
          Add(swimlane, TimelineSwimlaneProperty.Name, current.Alias);

        // Cascade rows are compared only when both versions have DrawingInfo, so adding or
        // removing DrawingInfo sends nothing here.
        if (original.DrawingInfo != null && current.DrawingInfo != null && original.DrawingInfo.MaxNumberOfCascadeRows != current.DrawingInfo.MaxNumberOfCascadeRows)
          Add(swimlane, TimelineSwimlaneProperty.DrawingInfo_MaxNumberOfCascadeRows, current.DrawingInfo.MaxNumberOfCascadeRows);

        // The category page replaces the lane's layers (and sets the leftover layer's category field in place).
        if (!(original.Layers ?? []).Select(l => l.ToXml()).SequenceEqual((current.Layers ?? []).Select(l => l.ToXml())))
          Add(swimlane, TimelineSwimlaneProperty.Layers, current.Layers);
      }

      // Updates are awaited one timeline at a time. The three arrays share one order, so index k
      // refers to a single lane, property and value.
      foreach (var keyValue in timelineToUpdateProps)
      {
        var swimlanes = keyValue.Value.Select(x => x.swimlane).ToArray();
        var props = keyValue.Value.Select(x => x.prop).ToArray();
        var values = keyValue.Value.Select(x => x.value).ToArray();
        await ((IInternalTimelineSwimLaneExtension)keyValue.Key).UpdateTimelineSwimlanePropertiesAsync(swimlanes, props, values);
      }

      // Groups each change under its lane's timeline. For example, an alias change on two lanes of
      // timeline A and one on timeline B produce one call to A with two entries and one call to B
      // with one.
      void Add(TimelineSwimlane swimlane, TimelineSwimlaneProperty prop, object value)
      {
        if (!timelineToUpdateProps.TryGetValue(swimlane.Timeline, out var currentProps))
        {
          currentProps = new List<(TimelineSwimlane swimlane, TimelineSwimlaneProperty prop, object value)>();
          timelineToUpdateProps.Add(swimlane.Timeline, currentProps);
        }
        currentProps.Add((swimlane, prop, value));
      }
    }
  }
}

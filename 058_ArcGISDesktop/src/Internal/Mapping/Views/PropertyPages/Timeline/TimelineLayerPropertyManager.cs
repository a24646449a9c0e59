/*
 * Loads the saved CIM definitions of the selected timeline layers, keeps a cloned baseline of
 * each, and later writes only the differences back to their timelines. DoInitialization runs under
 * the base class's lock on a background task and fills three shared collections: the CIM layers
 * the page edits, their clones keyed by ID, and the timeline layers keyed by Id.
 * CompareAndUpdateAsync diffs each edited layer against its clone, applies data source removals
 * and insertions at once, and batches property changes per timeline for one call each at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Timeline
{
  public sealed class TimelineLayerPropertyManager : TimelinePropertyManagerBase<TimelineLayer, CIMTimelineLayer>
  {
    /// <summary>
    /// Same list as the base class's TimelineItems, exposed under a layer-specific name.
    /// </summary>
    public List<TimelineLayer> TimelineLayers { get; private set; }

    public TimelineLayerPropertyManager(List<Internal.Mapping.Timeline> timelines, List<TimelineLayer> timelineLayers) : base(timelines, timelineLayers)
    {
      TimelineLayers = TimelineItems;
    }

    public List<CIMTimelineLayer> GetTimelineLayersToModify()
    {
      // Returns the live list, not a copy, so edits made through it change the objects that
      // CompareAndUpdateAsync later diffs against their clones.
      return _cimItemsToModify;
    }

    protected override void DoInitialization()
    {
      var activeTimelineURIs = Timelines.Select(p => p.Map.URI).ToArray();

      var timelineLayerIDs = Timelines.Select(s => s.URI).ToList();

      // Queries one text payload per timeline, passing each timeline's map URI and the timeline's
      // own URI; a null result leaves every collection empty.
      var payLoad = MappingModule.Current.TimelineService.QueryTimelineDefinitions(Project.Current.GetID(), activeTimelineURIs, timelineLayerIDs.ToArray(), CIMPayloadFormat.Text);
      if (payLoad == null)
        return;

      // Layer Ids must be unique, since ToDictionary throws on a duplicate key.
      _idToTimelineItem = TimelineLayers.ToDictionary(s => s.Id);

      for (var i = 0; i < Timelines.Count; i++)
      {
        // The i-th payload is read as the definition of the i-th timeline; a payload that
        // deserializes to null skips that timeline.
        var originalTimeline = MappingModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMTimeline>(payLoad[i]);
        if (originalTimeline == null)
          continue;

        // Gathers, for every selected layer, each CIM layer in any swimlane of this timeline whose
        // ID matches the layer's Id, compared ordinally.
        var cimTimelineLayers = TimelineLayers.SelectMany(layer => originalTimeline.Swimlanes.SelectMany(s => s.Layers.Where(cimLayer => string.Equals(cimLayer.ID, layer.Id)))).ToList();

        // These uncloned objects are the ones the page edits, while the clones below stay
        // untouched as the baseline.
        _cimItemsToModify.AddRange(cimTimelineLayers);
        for (var j = 0; j < cimTimelineLayers.Count; j++)
        {
          var timelineLayer = cimTimelineLayers[j].Clone();
          // TryAdd keeps the first clone when the same ID appears again, so a repeated match does
          // not throw.
          _originalItems.TryAdd(timelineLayer.ID, timelineLayer);
        }
      }
    }

    protected override async Task CompareAndUpdateAsync()
    {
      // Nothing is compared or written unless the page flagged a change.
      if (!ItemsModified)
        return;

      // Layer property changes grouped by timeline, so each timeline gets a single update call
      // with parallel arrays of layers, properties and values.
      var timelineToUpdateLayerProps = new Dictionary<Internal.Mapping.Timeline, List<(TimelineLayer layer, TimelineLayerProperty prop, object value)>>();
      var timelineToUpdateDataSourceProps = new Dictionary<Internal.Mapping.Timeline, List<(TimelineLaneDataSource, TimelineLaneDataSourceProperty, object value)>>();
      foreach (var currentTimelineCIMLayer in _cimItemsToModify)
      {
        // An edited CIM layer is skipped unless it has both a baseline clone and a matching
        // timeline layer.
        if (_originalItems.TryGetValue(currentTimelineCIMLayer.ID, out var originalTimelineLayer) && _idToTimelineItem.TryGetValue(currentTimelineCIMLayer.ID, out var currentTimelineLayer))
        {
          Internal.Mapping.Timeline timeline = currentTimelineLayer.Timeline;

          if (!string.Equals(originalTimelineLayer.Alias, currentTimelineCIMLayer.Alias))
            AddToUpdateProperties(timeline, currentTimelineLayer, TimelineLayerProperty.Name, currentTimelineCIMLayer.Alias);

          if (!Equals(originalTimelineLayer.Visibility, currentTimelineCIMLayer.Visibility))
            AddToUpdateProperties(timeline, currentTimelineLayer, TimelineLayerProperty.Visibility, currentTimelineCIMLayer.Visibility);

          if (!Equals(originalTimelineLayer.LayerType, currentTimelineCIMLayer.LayerType))
            AddToUpdateProperties(timeline, currentTimelineLayer, TimelineLayerProperty.LayerType, currentTimelineCIMLayer.LayerType);

          // DrawingInfo is compared field by field, so only changes to the cascade row limit and
          // the view type are detected.
          if (originalTimelineLayer.DrawingInfo.MaxNumberOfCascadeRows != currentTimelineCIMLayer.DrawingInfo.MaxNumberOfCascadeRows)
            AddToUpdateProperties(timeline, currentTimelineLayer, TimelineLayerProperty.DrawingInfo_MaxNumberOfCascadeRows, currentTimelineCIMLayer.DrawingInfo.MaxNumberOfCascadeRows);

          if (originalTimelineLayer.DrawingInfo.ViewType != currentTimelineCIMLayer.DrawingInfo.ViewType)
            AddToUpdateProperties(timeline, currentTimelineLayer, TimelineLayerProperty.DrawingInfo_ViewType, currentTimelineCIMLayer.DrawingInfo.ViewType);

          // Handle changes in data sources
          IInternalTimeline timelineSDK = timeline;

          var originalDataSources = originalTimelineLayer.DataSources.ToDictionary(ds => ds.ID);
          var currentDataSources = currentTimelineCIMLayer.DataSources.ToDictionary(ds => ds.ID);

          // Compare data sources
          var allDataSourceIDs = new HashSet<string>(originalDataSources.Keys);
          // The union of old and new data source IDs decides each case; for example, original {a,
          // b} and current {b, c} remove a, add c and compare b.
          allDataSourceIDs.UnionWith(currentDataSources.Keys);

          List<CIMTimelineLaneDataSource> dataSourcesToAdd = new List<CIMTimelineLaneDataSource>();
          var dataSourcesToRemove = new List<TimelineLaneDataSource>();
          var updatedDataSources = new List<(TimelineLaneDataSource, TimelineLaneDataSourceProperty, object value)>();
          foreach (var dsID in allDataSourceIDs)
          {
            var inOriginal = originalDataSources.TryGetValue(dsID, out var originalDataSource);
            var inCurrent = currentDataSources.TryGetValue(dsID, out var currentDataSource);

            if (inOriginal && !inCurrent)
            {
              // Removal needs the live data source object, looked up on the timeline layer by ID;
              // if none is found, that removal is dropped.
              var dataSourceSDK = currentTimelineLayer.DataSources.FirstOrDefault(ds => ds.ID == dsID);
              if (dataSourceSDK != null)
                dataSourcesToRemove.Add(dataSourceSDK);
            }
            else if (inOriginal == false && inCurrent)
              dataSourcesToAdd.Add(currentDataSource);
            else if (inOriginal && inCurrent)
            {
              // Compare data source properties
              if (originalDataSource is CIMTimelineLaneMapMemberDataSource originalMapDS && 
                  currentDataSource is CIMTimelineLaneMapMemberDataSource currentMapDS)
              {
                // Only the display field of map member data sources is compared, ordinally, so a
                // change in letter case alone still counts.
                if (!string.Equals(originalMapDS.DisplayField, currentMapDS.DisplayField, StringComparison.Ordinal))
                {
                  var dataSourceSDK = currentTimelineLayer.DataSources.FirstOrDefault(ds => ds.ID == dsID);
                  if (dataSourceSDK != null)
                  {
                    updatedDataSources.Add((dataSourceSDK, TimelineLaneDataSourceProperty.DisplayField, currentMapDS.DisplayField));
                  }
                }
              }
            }
          }

          // Apply changes to data sources
          if (dataSourcesToRemove.Any())
            await timelineSDK.RemoveTimelineLaneDataSourceAsync(dataSourcesToRemove.ToArray());
          // Removals run before insertions for each layer, and both are awaited inside the loop
          // rather than batched per timeline.
          if (dataSourcesToAdd.Any())
            await timelineSDK.InsertTimelineLaneDataSourceAsync(currentTimelineLayer.Swimlane, currentTimelineLayer, dataSourcesToAdd.ToArray());

          if (updatedDataSources.Any())
          {
            // Data source property changes accumulate per timeline across all layers and are sent
            // after the loop.
            if(!timelineToUpdateDataSourceProps.TryGetValue(timeline, out var currentProps))
            {
              currentProps = new List<(TimelineLaneDataSource, TimelineLaneDataSourceProperty, object value)>();
              timelineToUpdateDataSourceProps.TryAdd(timeline, currentProps);
            }
            currentProps.AddRange(updatedDataSources);
          }
        }    
      }
      foreach (var keyValue in timelineToUpdateLayerProps)
      {
        var timeline = keyValue.Key;
        var layers = keyValue.Value.Select(x => x.layer).ToArray();
        var props = keyValue.Value.Select(x => x.prop).ToArray();
        var values = keyValue.Value.Select(x => x.value).ToArray();
        // Index k in the three arrays describes one change, so their order must stay aligned.
        await ((IInternalTimelineLayerExtension)timeline).UpdateTimelineLayerPropertiesAsync(layers, props, values);
      }
      foreach (var keyValue in timelineToUpdateDataSourceProps)
      {
        var timeline = keyValue.Key;
        var dataSources = keyValue.Value.Select(x => x.Item1).ToArray();
        var props = keyValue.Value.Select(x => x.Item2).ToArray();
        var values = keyValue.Value.Select(x => x.Item3).ToArray();
        await ((IInternalTimelineLaneDataSourceExtension)timeline).UpdateTimelineLaneDataSourcePropertiesAsync(dataSources, props, values);
      }

      // Creates the timeline's list on first use, then appends the change.
      void AddToUpdateProperties(Internal.Mapping.Timeline timeline, TimelineLayer layer, TimelineLayerProperty prop, object value)
      {
        if (!timelineToUpdateLayerProps.TryGetValue(timeline, out var currentProps))
        {
          currentProps = new List<(TimelineLayer layer, TimelineLayerProperty prop, object value)>();
          timelineToUpdateLayerProps.TryAdd(timeline, currentProps);
        }
        currentProps.Add((layer, prop, value));
      }
    }
  }
}

/*
 * Each change runs the same steps: read the timeline's CIM definition, apply one change to it,
 * send the whole definition to the timeline service as XML, then copy its settings into this
 * object's properties. Lanes, layers and data sources are found by ID in the freshly read
 * definition; when an ID matches nothing, that entry is skipped and the rest still apply. The
 * batch updates take parallel arrays, where entry i of each belongs together. Each async form runs
 * its synchronous form on the worker thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The timeline's changes. The timeline service takes whole definitions, so each change reads the
  /// timeline's CIM definition from the engine, changes its lanes, layers or data sources (found by ID)
  /// and writes it back; the synchronous forms run on the worker thread.
  /// </summary>
  public sealed partial class Timeline : IInternalTimeline
  {
    /// <summary>
    /// Runs the read, change, send and copy steps for every change. The definition is sent even
    /// when the change finds nothing to alter. If sending throws, the copy-back step never runs, so
    /// the properties keep their earlier values.
    /// </summary>
    private void ChangeDefinition(Action<CIMTimeline> change)
    {
      var definition = GetDefinition();
      // With no definition there is nothing to change: nothing is sent and no property changes.
      if (definition == null)
        return;
      change(definition);
      // The project ID, one map URI (null when there is no map), one timeline URI and one payload
      // travel together, so the service receives a single definition.
      MappingModule.Current.TimelineService.UpdateTimelineDefinitions(Project.Current.GetID(), new[] { Map?.URI }, new[] { URI },
        MappingModule.MakePayloads(definition, CIMPayloadFormat.XML));
      // The copy-back step keeps the readable settings in step with the definition just sent,
      // including values the change did not touch.
      Units = definition.Units;
      StartTime = definition.StartTime;
      EndTime = definition.EndTime;
      ShowSwimlanes = definition.ShowSwimlanes;
      ShowSwimlaneLabels = definition.ShowSwimlaneLabels;
      HonorTimeSlider = definition.HonorTimeSlider;
      HonorSelection = definition.HonorSelection;
      HonorExtent = definition.HonorExtent;
      HonorRange = definition.HonorRange;
      ViewType = definition.ViewType;
      BinningTimespan = definition.BinningTimespan;
      SelectionSetURI = definition.SelectionSetURI;
    }

    /// <summary>
    /// The whole read, change and send sequence runs on the worker thread inside QueuedTask.Run.
    /// </summary>
    private Task ChangeDefinitionAsync(Action<CIMTimeline> change) => QueuedTask.Run(() => ChangeDefinition(change));

    /// <summary>
    /// A null array counts as empty, and added items go after the existing ones in their given
    /// order; duplicates are not checked. For example, [a, b] with [c] gives [a, b, c], and null
    /// with [c] gives [c].
    /// </summary>
    private static T[] With<T>(T[] items, IEnumerable<T> added) => (items ?? new T[0]).Concat(added).ToArray();

    /// <summary>
    /// Returns the first lane with that ID, or null when there is no lane array or no lane matches.
    /// </summary>
    private static CIMTimelineSwimlane FindLane(CIMTimeline definition, string id) => definition.Swimlanes?.FirstOrDefault(s => s.ID == id);

    /// <summary>
    /// Searches the layers of every lane in lane order and returns the first layer with the ID; a
    /// lane with no layer array counts as empty.
    /// </summary>
    private static CIMTimelineLayer FindLayer(CIMTimeline definition, string id) =>
      definition.Swimlanes?.SelectMany(s => s.Layers ?? new CIMTimelineLayer[0]).FirstOrDefault(l => l.ID == id);

    #region Timeline
    /// <summary>
    /// Each setter wraps one property and one value in arrays, so each call makes its own full
    /// round trip to the service.
    /// </summary>
    public void SetStartTime(TimeInstant startTime) => UpdateTimelineProperties(new[] { TimelineProperty.StartTime }, new object[] { startTime });
    public void SetEndTime(TimeInstant endTime) => UpdateTimelineProperties(new[] { TimelineProperty.EndTime }, new object[] { endTime });
    public void SetUnits(esriTimeUnits units) => UpdateTimelineProperties(new[] { TimelineProperty.Units }, new object[] { units });
    public void SetHonorTimeSlider(bool honorTimeSlider) => UpdateTimelineProperties(new[] { TimelineProperty.HonorTimeSlider }, new object[] { honorTimeSlider });
    public void SetHonorSelection(bool honorSelection) => UpdateTimelineProperties(new[] { TimelineProperty.HonorSelection }, new object[] { honorSelection });
    public void SetHonorExtent(bool honorExtent) => UpdateTimelineProperties(new[] { TimelineProperty.HonorExtent }, new object[] { honorExtent });
    public void SetHonorRange(bool honorRange) => UpdateTimelineProperties(new[] { TimelineProperty.HonorRange }, new object[] { honorRange });
    public void SetViewType(TimelineViewType viewType) => UpdateTimelineProperties(new[] { TimelineProperty.ViewType }, new object[] { viewType });
    public void SetBinningTimespan(esriTimeUnits binningTimespan) => UpdateTimelineProperties(new[] { TimelineProperty.BinningTimespan }, new object[] { binningTimespan });
    public void SetSelectionSetURI(string selectionSetURI) => UpdateTimelineProperties(new[] { TimelineProperty.SelectionSetURI }, new object[] { selectionSetURI });

    /// <summary>
    /// Setting several properties in one call makes a single round trip instead of one per
    /// property.
    /// </summary>
    public void UpdateTimelineProperties(TimelineProperty[] timelineProperties, object[] value) => ChangeDefinition(d => SetProperties(d, timelineProperties, value));
    public Task UpdateTimelinePropertiesAsync(TimelineProperty[] timelineProperties, object[] value) => ChangeDefinitionAsync(d => SetProperties(d, timelineProperties, value));

    /// <summary>
    /// The values array needs at least as many entries as props, and each value must unbox to its
    /// property's type. A property with no case below is left unchanged.
    /// </summary>
    private static void SetProperties(CIMTimeline d, TimelineProperty[] props, object[] values)
    {
      for (var i = 0; i < props.Length; i++)
      {
        var v = values[i];
        switch (props[i])
        {
          case TimelineProperty.Units: d.Units = (esriTimeUnits)v; break;
          case TimelineProperty.StartTime: d.StartTime = (TimeInstant)v; break;
          case TimelineProperty.EndTime: d.EndTime = (TimeInstant)v; break;
          case TimelineProperty.ShowSwimlanes: d.ShowSwimlanes = (bool)v; break;
          case TimelineProperty.ShowSwimlaneLabels: d.ShowSwimlaneLabels = (bool)v; break;
          case TimelineProperty.HonorTimeSlider: d.HonorTimeSlider = (bool)v; break;
          case TimelineProperty.Swimlanes: d.Swimlanes = (CIMTimelineSwimlane[])v; break;
          case TimelineProperty.HonorSelection: d.HonorSelection = (bool)v; break;
          case TimelineProperty.HonorExtent: d.HonorExtent = (bool)v; break;
          case TimelineProperty.HonorRange: d.HonorRange = (bool)v; break;
          case TimelineProperty.ViewType: d.ViewType = (TimelineViewType)v; break;
          case TimelineProperty.BinningTimespan: d.BinningTimespan = (esriTimeUnits)v; break;
          case TimelineProperty.SelectionSetURI: d.SelectionSetURI = (string)v; break;
        }
      }
    }
    #endregion

    #region Swimlanes
    /// <summary>
    /// The new lane goes at the end of the lane list.
    /// </summary>
    public void InsertTimelineSwimlane(CIMTimelineSwimlane cimTimelineSwimlane) => ChangeDefinition(d => d.Swimlanes = With(d.Swimlanes, new[] { cimTimelineSwimlane }));
    public Task InsertTimelineSwimlaneAsync(CIMTimelineSwimlane cimTimelineSwimlane) => QueuedTask.Run(() => InsertTimelineSwimlane(cimTimelineSwimlane));

    /// <summary>
    /// Drops every lane whose ID matches the given lane's. A definition with no lane array keeps
    /// null.
    /// </summary>
    public void RemoveTimelineSwimlane(TimelineSwimlane timelineSwimlane) =>
      ChangeDefinition(d => d.Swimlanes = d.Swimlanes?.Where(s => s.ID != timelineSwimlane.Id).ToArray());
    public Task RemoveTimelineSwimlaneAsync(TimelineSwimlane timelineSwimlane) => QueuedTask.Run(() => RemoveTimelineSwimlane(timelineSwimlane));

    public void InsertTimelineLayers(TimelineSwimlane timelineSwimlane, CIMTimelineLayer[] cimTimelineLayer) => ChangeDefinition(d =>
    {
      // If no lane has the ID, the layers are not added, but the unchanged definition is still
      // sent.
      var lane = FindLane(d, timelineSwimlane.Id);
      if (lane != null)
        lane.Layers = With(lane.Layers, cimTimelineLayer);
    });
    public Task InsertTimelineLayersAsync(TimelineSwimlane timelineSwimlane, CIMTimelineLayer[] cimTimelineLayer) =>
      QueuedTask.Run(() => InsertTimelineLayers(timelineSwimlane, cimTimelineLayer));

    public void RemoveTimelineLayers(TimelineLayer[] timelineLayer) => ChangeDefinition(d =>
    {
      // The IDs go into a set, so each layer is checked once against all of them. A matching ID is
      // removed from every lane that holds it.
      var ids = new HashSet<string>(timelineLayer.Select(l => l.Id));
      foreach (var lane in d.Swimlanes ?? new CIMTimelineSwimlane[0])
        lane.Layers = lane.Layers?.Where(l => !ids.Contains(l.ID)).ToArray();
    });
    public Task RemoveTimelineLayersAsync(TimelineLayer[] timelineLayer) => QueuedTask.Run(() => RemoveTimelineLayers(timelineLayer));

    public void ReplaceTimelineLayers(TimelineSwimlane swimlane, CIMTimelineLayer[] timelineLayers) => ChangeDefinition(d =>
    {
      var lane = FindLane(d, swimlane.Id);
      // The given array becomes the lane's whole layer list, with no merge with the layers already
      // there.
      if (lane != null)
        lane.Layers = timelineLayers;
    });
    public Task ReplaceTimelineLayersAsync(TimelineSwimlane swimlane, CIMTimelineLayer[] timelineLayers) => QueuedTask.Run(() => ReplaceTimelineLayers(swimlane, timelineLayers));

    /// <summary>The arrays run side by side: entry i sets prop[i] of timelineSwimlanes[i] to value[i].</summary>
    public void UpdateTimelineSwimlaneProperties(TimelineSwimlane[] timelineSwimlanes, TimelineSwimlaneProperty[] prop, object[] value) => ChangeDefinition(d =>
    {
      // Props drives the loop, so timelineSwimlanes and value need at least as many entries. Each
      // entry looks its lane up again. If entry 0 changes a lane's Id from "a" to "b", a later
      // entry that names the lane by "a" no longer finds it and is skipped.
      for (var i = 0; i < prop.Length; i++)
      {
        var lane = FindLane(d, timelineSwimlanes[i].Id);
        if (lane == null)
          continue;
        var v = value[i];
        switch (prop[i])
        {
          case TimelineSwimlaneProperty.Id: lane.ID = (string)v; break;
          case TimelineSwimlaneProperty.Name: lane.Alias = (string)v; break;
          case TimelineSwimlaneProperty.Visibility: lane.Visibility = (bool)v; break;
          case TimelineSwimlaneProperty.Expanded: lane.Expanded = (bool)v; break;
          case TimelineSwimlaneProperty.SwimlaneExpanded: lane.SwimlaneExpanded = (bool)v; break;
          case TimelineSwimlaneProperty.Layers: lane.Layers = (CIMTimelineLayer[])v; break;
          // A swimlane property whose name has no counterpart in TimelineLayerProperty changes
          // nothing.
          default:
            // The drawing info members share their names (not their numbers) with the layer's.
            if (Enum.TryParse(prop[i].ToString(), out TimelineLayerProperty layerProp))
              lane.DrawingInfo = SetDrawingInfo(lane.DrawingInfo, layerProp, v);
            break;
        }
      }
    });
    public Task UpdateTimelineSwimlanePropertiesAsync(TimelineSwimlane[] timelineSwimlanes, TimelineSwimlaneProperty[] prop, object[] value) =>
      QueuedTask.Run(() => UpdateTimelineSwimlaneProperties(timelineSwimlanes, prop, value));
    #endregion

    #region Timeline layers
    /// <summary>The arrays run side by side: entry i sets prop[i] of timelineLayers[i] to value[i].</summary>
    public void UpdateTimelineLayerProperties(TimelineLayer[] timelineLayers, TimelineLayerProperty[] prop, object[] value) => ChangeDefinition(d =>
    {
      // FindLayer returns the first match across all lanes, so a layer ID that appears in two
      // lanes only ever updates the one in the earlier lane.
      for (var i = 0; i < prop.Length; i++)
      {
        var layer = FindLayer(d, timelineLayers[i].Id);
        if (layer == null)
          continue;
        var v = value[i];
        switch (prop[i])
        {
          case TimelineLayerProperty.Id: layer.ID = (string)v; break;
          case TimelineLayerProperty.Name: layer.Alias = (string)v; break;
          case TimelineLayerProperty.Visibility: layer.Visibility = (bool)v; break;
          case TimelineLayerProperty.LayerType: layer.LayerType = (TimelineLayerType)v; break;
          case TimelineLayerProperty.DataSources: layer.DataSources = (CIMTimelineLaneDataSource[])v; break;
          // Every remaining layer property goes to the drawing info. A property with no drawing
          // info case there still gives the layer a new, empty drawing info when it had none.
          default: layer.DrawingInfo = SetDrawingInfo(layer.DrawingInfo, prop[i], v); break;
        }
      }
    });
    public Task UpdateTimelineLayerPropertiesAsync(TimelineLayer[] timelineLayers, TimelineLayerProperty[] prop, object[] value) =>
      QueuedTask.Run(() => UpdateTimelineLayerProperties(timelineLayers, prop, value));

    /// <summary>Sets the drawing info member that the property names; the others (caches, thickness, color, transparency) have no CIM member.</summary>
    private static CIMTimelineLaneDrawingInfo SetDrawingInfo(CIMTimelineLaneDrawingInfo info, TimelineLayerProperty prop, object v)
    {
      // Creating a missing drawing info lets the first drawing setting on a lane or layer take
      // effect.
      info ??= new CIMTimelineLaneDrawingInfo();
      switch (prop)
      {
        case TimelineLayerProperty.DrawingInfo_ViewType: info.ViewType = (TimelineLaneViewType)v; break;
        // Convert.ToInt32 takes any convertible number rather than only a boxed int. For example,
        // 3L gives 3, and 2.5 gives 2 because halves round to even.
        case TimelineLayerProperty.DrawingInfo_MaxNumberOfCascadeRows: info.MaxNumberOfCascadeRows = Convert.ToInt32(v); break;
        case TimelineLayerProperty.DrawingInfo_TimespanSymbology_Type: info.SymbolStyleType = (TimelineSymbolStyleType)v; break;
        case TimelineLayerProperty.DrawingInfo_TimespanSymbology_Boundaries: info.TimeSpanSymbolBoundary = (TimeSpanSymbolBoundary)v; break;
        case TimelineLayerProperty.DrawingInfo_TimespanSymbology_ColorRamp: info.ColorRamp = (CIMColorRamp)v; break;
        case TimelineLayerProperty.DrawingInfo_TimespanSymbology_TimespanSymbol: info.TimeSpanSymbol = (CIMLineSymbol)v; break;
      }
      return info;
    }
    #endregion

    #region Lane data sources
    public void InsertTimelineLaneDataSource(TimelineSwimlane timelineSwimlane, TimelineLayer timelineLayer, CIMTimelineLaneDataSource[] cimTimelineLaneDataSources) =>
      ChangeDefinition(d =>
      {
        // The layer is looked up only within the named lane, so a layer with the same ID in
        // another lane is not touched.
        var layer = FindLane(d, timelineSwimlane.Id)?.Layers?.FirstOrDefault(l => l.ID == timelineLayer.Id);
        if (layer != null)
          layer.DataSources = With(layer.DataSources, cimTimelineLaneDataSources);
      });
    public Task InsertTimelineLaneDataSourceAsync(TimelineSwimlane timelineSwimlane, TimelineLayer timelineLayer, CIMTimelineLaneDataSource[] cimTimelineLaneDataSources) =>
      QueuedTask.Run(() => InsertTimelineLaneDataSource(timelineSwimlane, timelineLayer, cimTimelineLaneDataSources));

    public void RemoveTimelineLaneDataSource(TimelineLaneDataSource[] timelineLaneDataSources) => ChangeDefinition(d =>
    {
      foreach (var dataSource in timelineLaneDataSources)
      {
        // Each data source is located through the layer it reports, then removed by its own ID
        // from that layer's list only.
        var layer = FindLayer(d, dataSource.TimelineLayer?.Id);
        if (layer != null)
          layer.DataSources = layer.DataSources?.Where(s => s.ID != dataSource.ID).ToArray();
      }
    });
    public Task RemoveTimelineLaneDataSourceAsync(TimelineLaneDataSource[] timelineLaneDataSources) => QueuedTask.Run(() => RemoveTimelineLaneDataSource(timelineLaneDataSources));

    /// <summary>The arrays run side by side: entry i sets prop[i] of timelineLaneDataSource[i] to value[i].</summary>
    public void UpdateTimelineLaneDataSourceProperties(TimelineLaneDataSource[] timelineLaneDataSource, TimelineLaneDataSourceProperty[] prop, object[] value) =>
      ChangeDefinition(d =>
      {
        for (var i = 0; i < prop.Length; i++)
        {
          // The data source is found in two steps: the layer by the ID its TimelineLayer reports,
          // then the source by its own ID within that layer.
          var source = FindLayer(d, timelineLaneDataSource[i].TimelineLayer?.Id)?.DataSources?.FirstOrDefault(s => s.ID == timelineLaneDataSource[i].ID);
          if (source == null)
            continue;
          var v = value[i];
          // Id applies to every kind of data source. The remaining properties apply only to map
          // member data sources and change nothing on other kinds.
          if (prop[i] == TimelineLaneDataSourceProperty.Id)
            source.ID = (string)v;
          else if (source is CIMTimelineLaneMapMemberDataSource mapMemberSource)
            switch (prop[i])
            {
              case TimelineLaneDataSourceProperty.MapMemberURI: mapMemberSource.MapMemberURI = (string)v; break;
              case TimelineLaneDataSourceProperty.DisplayField: mapMemberSource.DisplayField = (string)v; break;
              case TimelineLaneDataSourceProperty.CategoryField: mapMemberSource.CategoryField = (string)v; break;
              case TimelineLaneDataSourceProperty.CategoryValueType: mapMemberSource.CategoryValueType = (esriFieldType)v; break;
              // The category value is stored as given, with no cast, since its type depends on
              // CategoryValueType.
              case TimelineLaneDataSourceProperty.CategoryValue: mapMemberSource.CategoryValue = v; break;
            }
        }
      });
    public Task UpdateTimelineLaneDataSourcePropertiesAsync(TimelineLaneDataSource[] timelineLaneDataSource, TimelineLaneDataSourceProperty[] prop, object[] value) =>
      QueuedTask.Run(() => UpdateTimelineLaneDataSourceProperties(timelineLaneDataSource, prop, value));
    #endregion
  }
}

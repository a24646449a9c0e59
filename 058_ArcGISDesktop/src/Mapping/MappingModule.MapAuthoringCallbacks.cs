using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The engine's map authoring notifications to the module: the maps of the project and their
  /// members (layers, standalone tables, videos, link charts, timelines) are made, changed, moved
  /// and removed in the engine, and the managed maps follow, found by their paths, then the matching
  /// mapping event is published. The engine's questions about the application (its active map and
  /// view, the colors of the view) are answered from the active map view.
  /// </summary>
  internal sealed partial class MappingModule
  {
    #region Maps

    /// <summary>The map the engine made or opened is kept by its path (in the module's maps).</summary>
    public void OnMapCreated(int repositoryID, string mapPath, IMapPropertySet mapProperties)
    {
      var map = FindMap(mapPath) ?? new Map();
      map.Initialize(mapProperties);
      if (string.IsNullOrEmpty(map.URI))
        map.URI = mapPath;
      lock (_maps)
        _maps[mapPath] = map;
    }

    public void OnMapPropertiesChanged(int repositoryID, string mapPath, IMapPropertySet mapProperties, bool fireAny)
    {
      var map = FindMap(mapPath);
      if (map == null)
        return;
      map.Initialize(mapProperties, fireAny);
      MapPropertyChangedEvent.Publish(new MapPropertyChangedEventArgs(new[] { MapEventHint.Any }, new[] { map }));
    }

    /// <summary>A value of several parts (the map's contexts) comes as an array of strings; one value alone is taken as it is.</summary>
    public void OnMapPropertyChanged(int repositoryID, string mapPath, MapProperty prop, object[] value)
    {
      var map = FindMap(mapPath);
      if (map == null)
        return;
      object newValue = value == null || value.Length != 1 ? value?.OfType<string>().ToArray() : value[0];
      map.SyncProperty(prop, newValue);
      // The hints of the map event carry the numbers of the map's properties.
      var hint = Enum.IsDefined(typeof(MapEventHint), (int)prop) ? (MapEventHint)(int)prop : MapEventHint.Any;
      MapPropertyChangedEvent.Publish(new MapPropertyChangedEventArgs(new[] { hint }, new[] { map }));
    }

    /// <summary>The engine let go of the map: the module forgets it.</summary>
    public void OnMapPurged(int repositoryID, string mapPath) => ForgetMap(mapPath);

    /// <summary>The map left the project (its project item publishes that it was removed): the module forgets it.</summary>
    public void OnRemoveMap(int repositoryID, string mapPath) => ForgetMap(mapPath);

    private void ForgetMap(string mapPath)
    {
      lock (_maps)
        _maps.Remove(mapPath);
    }

    #endregion

    #region Members added

    public void OnLayerOpened(int repositoryID, string mapPath, ILayerPropertySet layerProperties, string parentLayerPath, int position) =>
      AddMapMembers(mapPath, new[] { layerProperties }, parentLayerPath, new[] { position }, false);

    public void OnLayerCreated(int repositoryID, string mapPath, ILayerPropertySet layerProperties, string parentLayerPath, int position) =>
      AddMapMembers(mapPath, new[] { layerProperties }, parentLayerPath, new[] { position }, true);

    public void OnMapMemberOpened(int repositoryID, string mapPath, ILayerPropertySet memberProperties, string parentLayerPath, int index) =>
      AddMapMembers(mapPath, new[] { memberProperties }, parentLayerPath, new[] { index }, false);

    public void OnMapMemberCreated(int repositoryID, string mapPath, ILayerPropertySet memberProperties, string parentLayerPath, int index) =>
      AddMapMembers(mapPath, new[] { memberProperties }, parentLayerPath, new[] { index }, true);

    public void OnMapMembersCreated(int projectID, string mapPath, ILayerPropertySet[] mapMemberProperties, string parentLayerPath, int[] positions) =>
      AddMapMembers(mapPath, mapMemberProperties, parentLayerPath, positions, true);

    /// <summary>
    /// Makes the members of the property sets and puts each at its position under the parent (the
    /// map itself when there is none); members that are made new are announced, opened ones are not.
    /// </summary>
    private void AddMapMembers(string mapPath, ILayerPropertySet[] properties, string parentLayerPath, int[] positions, bool announce)
    {
      var map = FindMap(mapPath);
      if (map == null || properties == null)
        return;
      var parent = string.IsNullOrEmpty(parentLayerPath) ? null : map.FindLayer(parentLayerPath);
      var members = new List<MapMember>();
      for (int i = 0; i < properties.Length; i++)
      {
        var member = CreateMapMember(map, properties[i]);
        PlaceMapMember(map, parent, member, positions != null && i < positions.Length ? positions[i] : -1);
        members.Add(member);
      }
      if (announce)
        PublishMembersAdded(members);
    }

    /// <summary>
    /// The member of the engine's property set: a table, video, link chart or timeline by the set's
    /// member type; a layer of the class named as its CIM type (the CIM prefix left off; the module's own
    /// or a loaded extension's, see FindLayerClass), else a
    /// group layer when it holds sublayers and a feature layer when it does not. Its sublayers and
    /// tables are made with it.
    /// </summary>
    private static MapMember CreateMapMember(Map map, ILayerPropertySet properties)
    {
      MapMember member;
      switch (properties.GetType())
      {
        case MapMemberType.StandaloneTable:
          member = properties.ContainsKey(LayerProperty.ServiceSubLayer_SourceLayerType) ? new ServiceSubTable()
            : properties.GetValue(LayerProperty.IsSubtypeGroupTable) is true ? new SubtypeGroupTable() : new StandaloneTable();
          break;
        case MapMemberType.StandaloneVideo:
          member = new StandaloneVideo();
          break;
        case MapMemberType.LinkChart:
          member = new LinkChart();
          break;
        case MapMemberType.Timeline:
          member = new Timeline();
          break;
        default:
          string cimType = properties.GetValue(LayerProperty.Type) as string;
          var layerType = string.IsNullOrEmpty(cimType) || !cimType.StartsWith("CIM") ? null : FindLayerClass(cimType.Substring(3));
          var sublayers = properties.GetSublayers();
          if (layerType == null || layerType.IsAbstract || !typeof(Layer).IsAssignableFrom(layerType))
            layerType = properties.ContainsKey(LayerProperty.ServiceSubLayer_SourceLayerType) ? typeof(ServiceSubLayer)
              : sublayers?.Length > 0 ? typeof(GroupLayer) : typeof(FeatureLayer);
          member = (Layer)Activator.CreateInstance(layerType, true);
          break;
      }
      member.Map = map;
      member.Initialize(properties, new ManagedLayerProperties(properties));
      if (member is CompositeLayer composite)
      {
        foreach (var sublayer in properties.GetSublayers() ?? new ILayerPropertySet[0])
          PlaceMapMember(map, composite, CreateMapMember(map, sublayer), -1);
        foreach (var table in properties.GetTables() ?? new ILayerPropertySet[0])
          PlaceMapMember(map, composite, CreateMapMember(map, table), -1);
      }
      return member;
    }

    private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, Type> _layerClasses = new System.Collections.Concurrent.ConcurrentDictionary<string, Type>();

    /// <summary>
    /// The layer class of the name: the mapping module's own, else one that a loaded extension assembly holds (the
    /// geostatistical layer of the geostatistics extension); null when none has it.
    /// </summary>
    private static Type FindLayerClass(string name)
    {
      var type = typeof(Layer).Assembly.GetType(typeof(Layer).Namespace + "." + name);
      if (type != null || _layerClasses.TryGetValue(name, out type))
        return type;
      type = AppDomain.CurrentDomain.GetAssemblies()
        .Where(assembly => !assembly.IsDynamic && assembly != typeof(Layer).Assembly)
        .SelectMany(assembly =>
        {
          try { return assembly.GetTypes(); }
          catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        })
        .FirstOrDefault(t => t.Name == name && !t.IsAbstract && typeof(Layer).IsAssignableFrom(t));
      if (type != null)
        _layerClasses[name] = type;
      return type;
    }

    /// <summary>
    /// The list that holds the member in its map: the sublayers (or tables) of its composite layer,
    /// else the map's own layers, tables, videos, link charts or timelines.
    /// </summary>
    private static IList MembersListOf(Map map, Layer parent, MapMember member) => member switch
    {
      Layer => (parent as CompositeLayer)?.InternalLayers ?? (IList)map.InternalLayers,
      StandaloneTable => (parent as CompositeLayerWithTables)?.InternalStandaloneTables ?? (IList)map.InternalStandaloneTables,
      StandaloneVideo => map.InternalStandaloneVideos,
      LinkChart => map.InternalLinkCharts,
      Timeline => map.InternalTimelines,
      _ => null,
    };

    /// <summary>The composite layer that holds the member; null when the map holds it.</summary>
    private static Layer ParentOf(MapMember member) => member switch
    {
      Layer layer => layer.Parent as Layer,
      StandaloneTable table => table.Container as Layer,
      _ => null,
    };

    /// <summary>Puts the member at the index under the parent (the map when null); an index out of range puts it last.</summary>
    private static void PlaceMapMember(Map map, Layer parent, MapMember member, int index)
    {
      var list = MembersListOf(map, parent, member);
      if (list == null)
        return;
      if (member is Layer layer)
        layer.Parent = (ILayerContainer)(parent as CompositeLayer) ?? map;
      else if (member is StandaloneTable table)
        table.Container = (IStandaloneTableContainer)(parent as CompositeLayerWithTables) ?? map;
      if (index < 0 || index > list.Count)
        list.Add(member);
      else
        list.Insert(index, member);
    }

    private static void TakeOutMapMember(Map map, MapMember member) => MembersListOf(map, ParentOf(member), member)?.Remove(member);

    private static void PublishMembersAdded(IEnumerable<MapMember> members)
    {
      var layers = members.OfType<Layer>().ToList();
      var tables = members.OfType<StandaloneTable>().ToList();
      var timelines = members.OfType<Timeline>().ToList();
      var videos = members.OfType<StandaloneVideo>().ToList();
      if (layers.Count > 0)
        LayersAddedEvent.Publish(new LayerEventsArgs(layers));
      if (tables.Count > 0)
        StandaloneTablesAddedEvent.Publish(new StandaloneTableEventArgs(tables));
      if (timelines.Count > 0)
        TimelinesAddedEvent.Publish(new TimelineEventArgs(timelines));
      if (videos.Count > 0)
        StandaloneVideosAddedEvent.Publish(new StandaloneVideoEventArgs(videos));
    }

    private static void PublishMembersRemoved(IEnumerable<MapMember> members)
    {
      var layers = members.OfType<Layer>().ToList();
      var tables = members.OfType<StandaloneTable>().ToList();
      var timelines = members.OfType<Timeline>().ToList();
      var videos = members.OfType<StandaloneVideo>().ToList();
      if (layers.Count > 0)
        LayersRemovedEvent.Publish(new LayerEventsArgs(layers));
      if (tables.Count > 0)
        StandaloneTablesRemovedEvent.Publish(new StandaloneTableEventArgs(tables));
      if (timelines.Count > 0)
        TimelinesRemovedEvent.Publish(new TimelineEventArgs(timelines));
      if (videos.Count > 0)
        StandaloneVideosRemovedEvent.Publish(new StandaloneVideoEventArgs(videos));
    }

    /// <summary>The member of the path in the map: a layer or table at any depth, a video, link chart or timeline.</summary>
    private static MapMember MemberOfPath(Map map, string memberPath)
    {
      if (map == null || string.IsNullOrEmpty(memberPath))
        return null;
      return (MapMember)map.FindLayer(memberPath) ?? map.FindStandaloneTable(memberPath)
        ?? (MapMember)map.InternalStandaloneVideos.FirstOrDefault(m => m.URI == memberPath)
        ?? (MapMember)map.InternalLinkCharts.FirstOrDefault(m => m.URI == memberPath)
        ?? map.InternalTimelines.FirstOrDefault(m => m.URI == memberPath);
    }

    #endregion

    #region Members removed, moved, grouped

    public void OnRemoveLayers(int repositoryID, string mapPath, string[] layerPaths, string[] parentPaths, ILayerInterop[] layerInterops) =>
      RemoveMapMembers(mapPath, layerPaths);

    public void OnRemoveStandaloneTables(int repositoryID, string mapPath, string[] standaloneTablePaths, IMapMemberInterop[] tableInterops) =>
      RemoveMapMembers(mapPath, standaloneTablePaths);

    public void OnRemoveStandaloneVideos(int repositoryID, string mapPath, string[] standaloneVideoPaths, IMapMemberInterop[] videoInterops) =>
      RemoveMapMembers(mapPath, standaloneVideoPaths);

    public void OnRemoveLinkCharts(int repositoryID, string mapPath, string[] linkChartPaths, IMapMemberInterop[] linkChartInterops) =>
      RemoveMapMembers(mapPath, linkChartPaths);

    public void OnRemoveTimelines(int repositoryID, string mapPath, string[] timelinePaths, IMapMemberInterop[] timelineInterops) =>
      RemoveMapMembers(mapPath, timelinePaths);

    private void RemoveMapMembers(string mapPath, string[] memberPaths)
    {
      var map = FindMap(mapPath);
      var members = (memberPaths ?? new string[0]).Select(path => MemberOfPath(map, path)).Where(member => member != null).ToList();
      if (members.Count == 0)
        return;
      foreach (var member in members)
        TakeOutMapMember(map, member);
      PublishMembersRemoved(members);
    }

    public void OnMoveLayers(int repositoryID, string mapPath, string[] layerPaths, string parentLayerPath, int[] insertionIndices)
    {
      var layers = MoveMapMembers(mapPath, layerPaths, parentLayerPath, insertionIndices).OfType<Layer>().ToList();
      if (layers.Count > 0)
        LayersMovedEvent.Publish(new LayerEventsArgs(layers));
    }

    public void OnMoveStandaloneTables(int repositoryID, string mapPath, string[] tablePaths, string parentLayerPath, int[] insertionIndices)
    {
      var members = MoveMapMembers(mapPath, tablePaths, parentLayerPath, insertionIndices);
      if (members.Count > 0)
        MapMemberPropertiesChangedEvent.Publish(new MapMemberPropertiesChangedEventArgs(members.Select(_ => MapMemberEventHint.Any), members));
    }

    /// <summary>Takes each member out of where it is and puts it at its index under the parent (the map when there is none).</summary>
    private List<MapMember> MoveMapMembers(string mapPath, string[] memberPaths, string parentLayerPath, int[] indices)
    {
      var map = FindMap(mapPath);
      var moved = new List<MapMember>();
      var parent = string.IsNullOrEmpty(parentLayerPath) ? null : map?.FindLayer(parentLayerPath);
      for (int i = 0; i < (memberPaths?.Length ?? 0); i++)
      {
        var member = MemberOfPath(map, memberPaths[i]);
        if (member == null)
          continue;
        TakeOutMapMember(map, member);
        PlaceMapMember(map, parent, member, indices != null && i < indices.Length ? indices[i] : -1);
        moved.Add(member);
      }
      return moved;
    }

    /// <summary>The new group layer takes the place of the first grouped layer, and the grouped layers and tables go into it in their order.</summary>
    public void OnGroupLayers(int repositoryID, string mapPath, string parentLayerPath, ILayerPropertySet groupLayerProperties, string[] groupedLayerPaths, string[] groupedTablePaths)
    {
      var map = FindMap(mapPath);
      if (map == null || groupLayerProperties == null)
        return;
      var parent = string.IsNullOrEmpty(parentLayerPath) ? null : map.FindLayer(parentLayerPath);
      var grouped = (groupedLayerPaths ?? new string[0]).Concat(groupedTablePaths ?? new string[0])
        .Select(path => MemberOfPath(map, path)).Where(member => member != null).ToList();
      int index = grouped.OfType<Layer>().Select(layer => MembersListOf(map, parent, layer).IndexOf(layer)).Where(i => i >= 0).DefaultIfEmpty(0).Min();
      var groupLayer = (Layer)CreateMapMember(map, groupLayerProperties);
      foreach (var member in grouped)
      {
        TakeOutMapMember(map, member);
        PlaceMapMember(map, groupLayer, member, -1);
      }
      PlaceMapMember(map, parent, groupLayer, index);
      LayersAddedEvent.Publish(new LayerEventsArgs(new[] { groupLayer }));
    }

    /// <summary>The group layer's sublayers and tables take its place in its parent, in their order, and the group layer goes.</summary>
    public void OnUngroupLayer(int repositoryID, string mapPath, string groupLayerPath)
    {
      var map = FindMap(mapPath);
      if (map?.FindLayer(groupLayerPath) is not CompositeLayer groupLayer)
        return;
      var parent = ParentOf(groupLayer);
      int index = MembersListOf(map, parent, groupLayer).IndexOf(groupLayer);
      TakeOutMapMember(map, groupLayer);
      var members = groupLayer.InternalLayers.Cast<MapMember>()
        .Concat((groupLayer as CompositeLayerWithTables)?.InternalStandaloneTables ?? Enumerable.Empty<MapMember>()).ToList();
      foreach (var member in members)
      {
        TakeOutMapMember(map, member);
        PlaceMapMember(map, parent, member, member is Layer ? index++ : -1);
      }
      LayersRemovedEvent.Publish(new LayerEventsArgs(new[] { groupLayer }));
    }

    /// <summary>The layers take the new scene layer type and go to their indices under the parent it places them in.</summary>
    public void OnChangeSceneLayerType(int repositoryID, string mapPath, string[] layerPaths, SceneLayerType newValue, string parentLayerPath, int[] insertionIndices)
    {
      var members = MoveMapMembers(mapPath, layerPaths, parentLayerPath, insertionIndices);
      foreach (var member in members)
        member.SyncProperty(LayerProperty.SceneLayerType, newValue);
      if (members.Count > 0)
        MapMemberPropertiesChangedEvent.Publish(new MapMemberPropertiesChangedEventArgs(members.Select(_ => MapMemberEventHint.SceneLayerType), members));
    }

    /// <summary>
    /// The subtype layer's sublayers become the layers of the ordered paths: those it holds stay,
    /// the others are made of the property set of the same index; sublayers not named go.
    /// </summary>
    public void OnSyncSubtypeLayerMembers(int repositoryID, string mapPath, string subtypeLayerPath, string[] orderedPathsForNewSubtypeValueLayers, ILayerPropertySet[] arrayOfNewsubtypeValueLayerProperties)
    {
      var map = FindMap(mapPath);
      if (map?.FindLayer(subtypeLayerPath) is not CompositeLayer subtypeLayer)
        return;
      var old = subtypeLayer.InternalLayers.ToList();
      var added = new List<MapMember>();
      for (int i = 0; i < (orderedPathsForNewSubtypeValueLayers?.Length ?? 0); i++)
      {
        var layer = subtypeLayer.FindLayer(orderedPathsForNewSubtypeValueLayers[i], false);
        if (layer == null && arrayOfNewsubtypeValueLayerProperties != null && i < arrayOfNewsubtypeValueLayerProperties.Length && arrayOfNewsubtypeValueLayerProperties[i] != null)
          added.Add(layer = (Layer)CreateMapMember(map, arrayOfNewsubtypeValueLayerProperties[i]));
        if (layer == null)
          continue;
        TakeOutMapMember(map, layer);
        PlaceMapMember(map, subtypeLayer, layer, i);
      }
      var removed = old.Where(layer => orderedPathsForNewSubtypeValueLayers?.Contains(layer.URI) != true).ToList();
      foreach (var layer in removed)
        TakeOutMapMember(map, layer);
      PublishMembersAdded(added);
      PublishMembersRemoved(removed);
    }

    /// <summary>
    /// The subtype value tables of the ordered paths that the map does not hold yet are made of the
    /// property set of the same index and put after the subtype group table, in their order.
    /// </summary>
    public void OnSyncSubtypeGroupTableMembers(int repositoryID, string mapPath, string subtypeGroupTablePath, string[] orderedPathsForNewSubtypeValueTables, ILayerPropertySet[] arrayOfNewsubtypeValueTableProperties)
    {
      var map = FindMap(mapPath);
      var groupTable = map?.FindStandaloneTable(subtypeGroupTablePath);
      if (groupTable == null)
        return;
      var parent = ParentOf(groupTable);
      int index = MembersListOf(map, parent, groupTable).IndexOf(groupTable);
      var added = new List<MapMember>();
      for (int i = 0; i < (orderedPathsForNewSubtypeValueTables?.Length ?? 0); i++)
      {
        if (map.FindStandaloneTable(orderedPathsForNewSubtypeValueTables[i]) != null
            || arrayOfNewsubtypeValueTableProperties == null || i >= arrayOfNewsubtypeValueTableProperties.Length || arrayOfNewsubtypeValueTableProperties[i] == null)
          continue;
        var table = CreateMapMember(map, arrayOfNewsubtypeValueTableProperties[i]);
        PlaceMapMember(map, parent, table, ++index);
        added.Add(table);
      }
      PublishMembersAdded(added);
    }

    #endregion

    #region Member properties

    public void OnMapMemberPropertiesChanged(int projectID, string mapPath, ILayerPropertySet memberProperties, bool fireAny)
    {
      var member = MemberOfPath(FindMap(mapPath), memberProperties?.GetValue(LayerProperty.URI) as string);
      if (member == null)
        return;
      member.Initialize(memberProperties, new ManagedLayerProperties(memberProperties), false, fireAny);
      MapMemberPropertiesChangedEvent.Publish(new MapMemberPropertiesChangedEventArgs(new[] { MapMemberEventHint.Any }, new[] { member }));
    }

    /// <summary>The layer is named by the URI in its property set alone: it is looked for in every map.</summary>
    public void OnLayerPropertiesChanged(int projectID, ILayerPropertySet layerProperties, bool fireAny)
    {
      string uri = layerProperties?.GetValue(LayerProperty.URI) as string;
      var member = GetMapMember(uri);
      if (member == null)
        return;
      member.Initialize(layerProperties, new ManagedLayerProperties(layerProperties), false, fireAny);
      MapMemberPropertiesChangedEvent.Publish(new MapMemberPropertiesChangedEventArgs(new[] { MapMemberEventHint.Any }, new[] { member }));
    }

    /// <summary>Each member takes its property's new value; the event's hints carry the numbers of the members' properties.</summary>
    public void OnMapMemberPropertyChanged(int projectID, string mapPath, string[] memberPaths, LayerProperty[] properties, object[] values)
    {
      var map = FindMap(mapPath);
      var members = new List<MapMember>();
      var hints = new List<MapMemberEventHint>();
      for (int i = 0; i < (memberPaths?.Length ?? 0) && i < (properties?.Length ?? 0); i++)
      {
        var member = MemberOfPath(map, memberPaths[i]);
        if (member == null)
          continue;
        member.SyncProperty(properties[i], values != null && i < values.Length ? values[i] : null);
        members.Add(member);
        hints.Add(MemberHintOf(properties[i]));
      }
      if (members.Count > 0)
        MapMemberPropertiesChangedEvent.Publish(new MapMemberPropertiesChangedEventArgs(hints, members));
    }

    private static MapMemberEventHint MemberHintOf(LayerProperty prop) =>
      Enum.IsDefined(typeof(MapMemberEventHint), (int)prop) ? (MapMemberEventHint)(int)prop : MapMemberEventHint.Any;

    private static void PublishMemberChanged(MapMember member, MapMemberEventHint hint)
    {
      if (member != null)
        MapMemberPropertiesChangedEvent.Publish(new MapMemberPropertiesChangedEventArgs(new[] { hint }, new[] { member }));
    }

    /// <summary>The layer's colorizer is read from its definition: the change is announced as one of its renderer.</summary>
    public void OnLayerColorizerChanged(int projectID, int layerID, ICIMPayload colorizer) =>
      PublishMemberChanged(GetLayer(layerID), MapMemberEventHint.Renderer);

    /// <summary>The field descriptions are read from the engine when asked for: the change is announced.</summary>
    public void OnLayerFieldDescriptionsChanged(int repositoryID, int layerid, string layerPath, ICIMPayload pFieldDescription)
    {
      var member = GetLayer(layerid) ?? GetMapMember(layerPath);
      PublishMemberChanged(member, MapMemberEventHint.Any);
      if (member is Layer layer)
        LayerFieldDescriptionChangedEvents.Publish(new LayerFieldDescriptionChangedEventsArgs(layer));
    }

    public void OnTableFieldDescriptionsChanged(int repositoryID, string mapPath, string tablePath, ICIMPayload pFieldDescription)
    {
      var member = MemberOfPath(FindMap(mapPath), tablePath);
      PublishMemberChanged(member, MapMemberEventHint.Any);
      if (member is StandaloneTable table)
        StandaloneTableFieldDescriptionChangedEvents.Publish(new StandaloneTableFieldDescriptionChangedEventsArgs(table));
    }

    public void OnMapMemberSubtypesChanged(int repositoryID, string mapPath, string mapMemberPath) =>
      PublishMemberChanged(MemberOfPath(FindMap(mapPath), mapMemberPath), MapMemberEventHint.Any);

    public void OnLayerRangeDefinitionChanged(int repositoryID, int layerId)
    {
      var layer = GetLayer(layerId);
      if (layer != null)
        LayerRangeDefinitionChangedEvent.Publish(new LayerRangeDefinitionChangedEventArgs(layer));
    }

    public void OnLayerTimeDefinitionChanged(int repositoryID, int layerId)
    {
      var layer = GetLayer(layerId);
      if (layer != null)
        LayerTimeDefinitionChangedEvent.Publish(new LayerTimeDefinitionChangedEventArgs(layer));
    }

    public void OnLayerFloorDefinitionChanged(int repositoryID, int layerId)
    {
      var layer = GetLayer(layerId);
      if (layer != null)
        LayerFloorDefinitionChangedEvent.Publish(new LayerFloorDefinitionChangedEventArgs(layer));
    }

    public void OnLayerSolverDefinitionChanged(int repositoryID, int layerId)
    {
      var layer = GetLayer(layerId);
      PublishMemberChanged(layer, MapMemberEventHint.Any);
      if (layer != null)
        LayerSolverDefinitionChangedEvent.Publish(new LayerSolverDefinitionChangedEventArgs(layer));
    }

    /// <summary>The layers' label visibility was set back in the engine: it is announced for them.</summary>
    public void OnClearLayerLabelVisibilityOperation(int repositoryID, string mapPath, string[] layerPaths)
    {
      var map = FindMap(mapPath);
      var layers = (layerPaths ?? new string[0]).Select(path => map?.FindLayer(path)).Where(layer => layer != null).ToList();
      if (layers.Count > 0)
        MapMemberPropertiesChangedEvent.Publish(new MapMemberPropertiesChangedEventArgs(layers.Select(_ => MapMemberEventHint.LabelVisibility), layers));
    }

    /// <summary>Each layer takes its display filters (the value of the same index).</summary>
    public void OnBasicFeatureLayerDisplayFiltersChanged(int repositoryID, string mapPath, string[] layerPaths, object[] values, string[] refreshIdentifiers)
    {
      var map = FindMap(mapPath);
      var layers = new List<MapMember>();
      for (int i = 0; i < (layerPaths?.Length ?? 0); i++)
      {
        if (map?.FindLayer(layerPaths[i]) is not BasicFeatureLayer layer)
          continue;
        layer.SyncProperty(LayerProperty.DisplayFilters, values != null && i < values.Length ? values[i] : null);
        layers.Add(layer);
      }
      if (layers.Count > 0)
        MapMemberPropertiesChangedEvent.Publish(new MapMemberPropertiesChangedEventArgs(layers.Select(_ => MapMemberEventHint.DisplayFilter), layers));
    }

    /// <summary>The charts of the member changed: it keeps their count and the change is announced.</summary>
    public void OnMapMemberChartsChanged(int repositoryID, string mapPath, string mapMemberPath, string[] chartIDs, ChartState[] chartStates)
    {
      MemberOfPath(FindMap(mapPath), mapMemberPath)?.SyncProperty(LayerProperty.ChartCount, chartIDs?.Length ?? 0);
      MapMemberChartsChangedEvent.Publish(new MapMemberChartsChangedEventArgs(repositoryID, mapPath, mapMemberPath, chartIDs, chartStates));
    }

    public void FireMapMemberRefreshed(int repositoryID, string mapPath, string mapMemberPath)
    {
      switch (MemberOfPath(FindMap(mapPath), mapMemberPath))
      {
        case Layer layer:
          LayerRefreshedEvent.Publish(new LayerEventArgs(layer));
          break;
        case StandaloneTable table:
          StandaloneTableRefreshedEvent.Publish(new StandaloneTableEventArgs(new[] { table }));
          break;
      }
    }

    /// <summary>The engine reassigned the service IDs of the map's layers and tables: the change is announced for all of them.</summary>
    public void OnLayerAndTableServiceIDsReassigned(int repositoryID, string mapPath)
    {
      var map = FindMap(mapPath);
      if (map == null)
        return;
      var members = map.GetLayersAsFlattenedList().Cast<MapMember>().Concat(map.StandaloneTables).ToList();
      if (members.Count > 0)
        MapMemberPropertiesChangedEvent.Publish(new MapMemberPropertiesChangedEventArgs(members.Select(_ => MapMemberEventHint.Any), members));
    }

    /// <summary>The layer's legend is read again from the engine when it was loaded.</summary>
    public void OnUpdateLayerLegendGroupChanged(int repositoryID, string layerURI, ILegendGroupInterop legendGroup, int legendGroupIndex, SyncHint hint) =>
      ReloadLegend(repositoryID, layerURI);

    public void OnUpdateLayerLegendClassChanged(int repositoryID, string layerURI, ILegendClassInterop legendClass, int symbolIndex, SyncHint hint) =>
      ReloadLegend(repositoryID, layerURI);

    private void ReloadLegend(int repositoryID, string layerURI)
    {
      var layer = GetLayer(layerURI);
      if (layer == null || layer.LegendStatus != LegendStatus.Loaded)
        return;
      layer.SetLegendGroups(MapAuthoringService.LoadLayerLegend(repositoryID, layer.Map?.URI, layer.URI));
      LegendClassChangedEvents.Publish(new LegendClassChangedEventArgs(layer));
      PublishMemberChanged(layer, MapMemberEventHint.Renderer);
    }

    /// <summary>While the engine changes the properties of the members, the lists of their maps hold back their notices; the end announces the members.</summary>
    public void BeginMapMembersPropertiesChanging(int repositoryID, string[] mapPaths, string[] mapMemberPaths)
    {
      foreach (var map in (mapPaths ?? new string[0]).Distinct().Select(FindMap).Where(map => map != null))
        ((ISuspendableObservableCollection)map).IsNotificationSuspended = true;
    }

    public void EndMapMembersPropertiesChanging(int repositoryID, string[] mapPaths, string[] mapMemberPaths)
    {
      var members = new List<MapMember>();
      for (int i = 0; i < (mapPaths?.Length ?? 0); i++)
      {
        var map = FindMap(mapPaths[i]);
        if (map == null)
          continue;
        ((ISuspendableObservableCollection)map).IsNotificationSuspended = false;
        var member = mapMemberPaths != null && i < mapMemberPaths.Length ? MemberOfPath(map, mapMemberPaths[i]) : null;
        if (member != null)
          members.Add(member);
      }
      if (members.Count > 0)
        MapMemberPropertiesChangedEvent.Publish(new MapMemberPropertiesChangedEventArgs(members.Select(_ => MapMemberEventHint.Any), members));
    }

    public void OnGaussianSplatDrawStateChanged(int repositoryID, string mapPath, int layerID, bool invalidRenderingMode)
    {
      if (GetLayer(layerID) is not GaussianSplatLayer layer || layer.InvalidRenderingMode == invalidRenderingMode)
        return;
      layer.InvalidRenderingMode = invalidRenderingMode;
      if (invalidRenderingMode)
        FrameworkApplication.AddNotification(new Notification
        {
          Title = MapSceneDefaultsRes.GaussianSplatDrawingErrorNotificationTitle,
          Message = MapSceneDefaultsRes.GaussianSplatDrawingErrorInvalidRenderingModeNotificationMessage,
        });
      PublishMemberChanged(layer, MapMemberEventHint.Any);
    }

    #endregion

    #region Catalog layers

    /// <summary>The sublayers of the catalog layer that the view shows are those named; the others are hidden.</summary>
    public void OnUpdateVisibleSubLayersToCatalogLayer(int viewerId, string catalogLayerPath, string[] sublayers)
    {
      if (FindMapViewInternal(viewerId)?.Map?.FindLayer(catalogLayerPath) is not CompositeLayer catalogLayer)
        return;
      var visible = new HashSet<string>(sublayers ?? new string[0]);
      foreach (var layer in catalogLayer.InternalLayers)
        layer.IsVisible = visible.Contains(layer.URI);
      PublishMemberChanged(catalogLayer, MapMemberEventHint.Visibility);
    }

    /// <summary>While sublayers are added to the catalog layer, its sublayer list holds back its notices.</summary>
    public void OnBeginAddSubLayersToCatalogLayer(int repositoryID, string catalogLayerPath) => SuspendCatalogLayer(catalogLayerPath, true);

    public void OnEndAddSubLayersToCatalogLayer(int repositoryID, string catalogLayerPath) => SuspendCatalogLayer(catalogLayerPath, false);

    private void SuspendCatalogLayer(string catalogLayerPath, bool suspend)
    {
      if (GetMapMember(catalogLayerPath) is CompositeLayer catalogLayer)
        catalogLayer.InternalLayers.IsNotificationSuspended = suspend;
    }

    #endregion

    #region Selection

    /// <summary>The selection of the map is complete: the map's selection is announced.</summary>
    public void OnSelectionComplete(int repositoryID, string mapPath, bool bPointSelection, int[] selection, string selectionIdentifier) =>
      PublishMapSelection(mapPath, bPointSelection, selectionIdentifier);

    /// <summary>As <see cref="OnSelectionComplete"/>; the engine's selection handle is not read, the map's selection is; the count it gives is announced too.</summary>
    public void OnSelectionCompleteEx(int repositoryID, string mapPath, bool bPointSelection, int selectionCount, IntPtr selectionExHandle, string selectionIdentifier)
    {
      PublishMapSelection(mapPath, bPointSelection, selectionIdentifier);
      var map = FindMap(mapPath);
      if (map != null)
        ArcGIS.Desktop.Internal.Mapping.Events.MapSelectionChangedExEvent.Publish(new ArcGIS.Desktop.Internal.Mapping.Events.MapSelectionChangedExEventArgs(map, selectionCount));
    }

    private void PublishMapSelection(string mapPath, bool isPointSelection, string selectionIdentifier)
    {
      var map = FindMap(mapPath);
      if (map != null)
        MapSelectionChangedEvent.Publish(new MapSelectionChangedEventArgs(map, map.GetSelection(), isPointSelection) { SelectionIdentifier = selectionIdentifier ?? string.Empty });
    }

    #endregion

    #region Engine questions and requests

    /// <summary>The path of the active map view's map; empty without one.</summary>
    public string GetAppActiveMap() => ActiveMapViewInternal?.Map?.URI ?? string.Empty;

    /// <summary>The viewer of the active map view; -1 without one.</summary>
    public int GetAppActiveMapView() => ActiveMapViewInternal?.ViewerID ?? -1;

    /// <summary>No group layer callbacks of the SLD user interface are registered with the module: there is no finder.</summary>
    public ISldUICallbackFinder GetSldUICallbackFinder() => null;

    /// <summary>The color settings of the active map view (RGB without profiles when there is none).</summary>
    public void GetColorManagementSettingsFromView(bool isStyleSearchContext, out ColorModel cIMColorModel, out string rgbColorProfile, out string cmykColorProfile)
    {
      var settings = ActiveMapViewInternal?.GetColorManagementSettings(isStyleSearchContext) ?? new ColorManagementSettings(ColorModel.RGB, string.Empty, string.Empty);
      cIMColorModel = settings.ColorModel;
      rgbColorProfile = settings.RGBColorProfile;
      cmykColorProfile = settings.CMYKColorProfile;
    }

    public void OnColorManagementSettingsChanged(int viewerID, string[] definitionURIsToRefresh, IColorMgmtArgsInterop oldColorMgmtArgsInterop, IColorMgmtArgsInterop newColorMgmtArgsInterop)
    {
      static ColorManagementSettings ToSettings(IColorMgmtArgsInterop args) =>
        args == null ? null : new ColorManagementSettings(args.GetColorModel(), args.GetRgbColorProfile(), args.GetCmykColorProfile());
      ColorManagementPropertiesChangedEvent.Publish(new ColorManagementPropertiesChangedEventArgs(viewerID, definitionURIsToRefresh,
        ToSettings(oldColorMgmtArgsInterop), ToSettings(newColorMgmtArgsInterop)));
    }

    public void ShowMessage(string caption, string messsage) =>
      Utilities.NonAwaitScheduleUIThread(() => ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(messsage, caption));

    /// <summary>The geodatabase module advises the engine's enterprise geodatabase notices.</summary>
    public void AdviseSDE() => (FrameworkApplication.FindModule("esri_geodatabase_module") as IInternalProjectOperationHelper)?.AdviseSDE();

    /// <summary>The engine asks to open a view of the map: a map pane opens on the UI thread. No handle is handed back.</summary>
    public IntPtr BeginOpenMapView(string mapPath)
    {
      Utilities.NonAwaitScheduleUIThread(() => Internal?.OpenMapView(mapPath));
      return IntPtr.Zero;
    }

    /// <summary>The engine asks to close the map panes of the view type (their pane ID): they close on the UI thread. No handle is handed back.</summary>
    public IntPtr BeginCloseViews(string viewType)
    {
      Utilities.NonAwaitScheduleUIThread(() =>
      {
        foreach (var pane in FrameworkApplication.Panes.OfType<IMapPane>().OfType<Pane>().Where(pane => pane.ID == viewType).ToList())
          pane.Close();
      });
      return IntPtr.Zero;
    }

    /// <summary>The engine asks to remove the map: its item leaves the project. No handle is handed back.</summary>
    public IntPtr BeginRemoveMapNative(string mapPath)
    {
      var item = Project.Current?.GetItems<MapProjectItem>().FirstOrDefault(i => i.Path == mapPath);
      if (item != null)
        Project.Current.RemoveItem(item);
      return IntPtr.Zero;
    }

    /// <summary>
    /// Shows the open table pane of the member (the panes are made by the editing part's table
    /// manager); returns the pane's ID, -1 when the member has no open table pane.
    /// </summary>
    public int OpenTableView(string mapMemberPath, bool showSelected)
    {
      var pane = FrameworkApplication.Panes.OfType<ITablePane>().FirstOrDefault(p => p.MapMember?.URI == mapMemberPath) as Pane;
      if (pane == null)
        return -1;
      Utilities.NonAwaitScheduleUIThread(pane.Activate);
      return pane.InstanceID;
    }

    /// <summary>The active view of the map keeps its extent as the map's default extent.</summary>
    public void SaveActiveMapViewProperties(int repositoryID, string mapPath)
    {
      var mapView = ActiveMapViewInternal;
      if (mapView?.Map?.URI != mapPath || mapView.Extent == null)
        return;
      MapAuthoringService.UpdateMapDefaultExtent(repositoryID, mapPath, mapView.Extent.ToXml(), mapView.Camera.Heading, mapView.FieldOfView);
    }

    /// <summary>The state of the feature cache of the map is shown as a notification when the engine asks for it.</summary>
    public void OnNotifyFeatureCacheState(string mapName, int fcState, bool showNotification)
    {
      if (!showNotification)
        return;
      (string title, string message) = (FeatureCacheEventHint)fcState switch
      {
        FeatureCacheEventHint.Started => (FeatureCacheRes.FCStateNotification_Started_Title, FeatureCacheRes.FCStateNotification_Started_Message),
        FeatureCacheEventHint.Completed => (FeatureCacheRes.FCStateNotification_Complete_Title, FeatureCacheRes.FCStateNotification_Complete_Message),
        FeatureCacheEventHint.Clear_Started => (FeatureCacheRes.FCStateNotification_EmptyCache_Started_Title, FeatureCacheRes.FCStateNotification_EmptyCache_Started_Message),
        FeatureCacheEventHint.Clear_Completed => (FeatureCacheRes.FCStateNotification_EmptyCache_Complete_Title, FeatureCacheRes.FCStateNotification_EmptyCache_Complete_Message),
        FeatureCacheEventHint.Error => (FeatureCacheRes.FCStateNotification_ErrorWithFill_Title, FeatureCacheRes.FCStateNotification_ErrorWithFill_Message),
        FeatureCacheEventHint.NoLayers => (FeatureCacheRes.FCStateNotification_NoLayersToCache_Title, FeatureCacheRes.FCStateNotification_NoLayersToCache_Message),
        FeatureCacheEventHint.Canceled => (FeatureCacheRes.FCStateNotification_Canceled_Title, FeatureCacheRes.FCStateNotification_Canceled_Message),
        _ => (null, null),
      };
      if (title != null)
        FrameworkApplication.AddNotification(new Notification { Title = $"{title} ({mapName})", Message = message });
    }

    /// <summary>A style became referenced by the project or not: its item is added to or removed from the project.</summary>
    public void OnSetStyleReferenced(string stylePath, bool referenced)
    {
      var project = Project.Current;
      if (project == null)
        return;
      var item = project.Items.OfType<IProjectItem>().FirstOrDefault(i => string.Equals((i as Item)?.Path, stylePath, StringComparison.OrdinalIgnoreCase));
      if (referenced && item == null && ItemFactory.Instance.Create(stylePath) is IProjectItem styleItem)
        project.AddItem(styleItem);
      else if (!referenced && item != null)
        project.RemoveItem(item);
    }

    /// <summary>The API key of the portal's Google basemaps is disabled: the user is told.</summary>
    public void OnGoogleBasemapAPIKeyDisabledDrawStateChanged(string portalUrl) =>
      FrameworkApplication.AddNotification(new Notification
      {
        Title = Tiles3DLayerRes.GoogleBasemapAPIKeyDisabledNotificationMessage,
        Message = $"{Tiles3DLayerRes.GoogleBasemapAPIKeyDisabledNotificationDetails} ({portalUrl})",
      });

    #endregion
  }
}

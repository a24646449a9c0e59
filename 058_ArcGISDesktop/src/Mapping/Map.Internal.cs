using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The map's internal contract: adding data, the engine's queries about the map (its units,
  /// hash, elevation), its standalone videos, link charts and timelines, and the properties the
  /// engine reports.
  /// </summary>
  public sealed partial class Map : IInternalMap
  {
    private MapSymbolizer _mapSymbolizer;
    private Layer _targetGraphicsLayer;

    private static int ProjectID => Project.Current.GetID();

    int IInternalMap.ID => ID;

    uint IInternalMap.IsOrthoOrRealityMappingWorkflowMap => IsOrthoOrRealityMappingWorkflowMap;

    bool IInternalMap.IncludeMaximumInScaleRanges => _includeMaximumInScaleRanges;

    MapSymbolizer IInternalMap.MapSymbolizer => _mapSymbolizer ??= new MapSymbolizer(this);

    string[] IInternalMap.MapContexts => _mapContexts;

    string IInternalMap.RGBColorProfile => RGBColorProfile;

    string IInternalMap.CMYKColorProfile => CMYKColorProfile;

    ColorModel IInternalMap.ColorModel => ColorModel;

    bool IInternalMap.IsDeviceLocationEnabled => IsDeviceLocationEnabled;

    ElevationSurfaceLayerContainer IInternalMap.ElevationSurfaceLayerContainer => ElevationSurfaceLayerContainer;

    ReadOnlyCollection<StandaloneVideo> IInternalMap.StandaloneVideos => new ReadOnlyCollection<StandaloneVideo>(InternalStandaloneVideos.ToList());

    ErrorMessageDelegate IInternalMap.CustomErrorMessageProvider { get; set; }

    void IInternalMap.SetDefinition(CIMMap deMap, MapUpdateHint updateHint) => SetDefinition(deMap, updateHint);

    IInternalDatasourceCategorization IInternalMap.GetDataSourceCategorization() => new DataSourceCategorization(this);

    ITOCDataSource IInternalMap.GetActiveVersionableDatasourceCategory() => ActiveVersionableDataSourceCategory;

    #region Map members

    /// <summary>Sets a property of the members (the property of the same name of a layer or table) in the engine.</summary>
    internal void UpdateMapMember(IEnumerable<MapMember> mapMembers, LayerProperty prop, object[] values)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      MappingModule.Current.MapAuthoringService.UpdateMapMember(ProjectID, URI, mapMembers.Select(m => m.URI).ToArray(), prop, values);
    }

    Task IInternalMap.UpdateMapMemberAsync(MapMember[] mapMembers, ArcGIS.Desktop.Mapping.Events.MapMemberEventHint prop, object[] values, Progressor progressor)
    {
      if (mapMembers == null || values == null || mapMembers.Length != values.Length)
        throw new ArgumentException("One value is needed for each map member.");
      if (!Enum.TryParse(prop.ToString(), out LayerProperty layerProperty))
        throw new ArgumentException($"{prop} is no property of a map member.", nameof(prop));
      return QueuedTask.Run(() => UpdateMapMember(mapMembers, layerProperty, values), progressor);
    }

    /// <summary>Every layer at any depth but the sublayers of service layers, each composite layer before its own sublayers.</summary>
    public IEnumerable<Layer> GetFlattenedNonServiceSubLayers() => GetLayersAsFlattenedList().Where(layer => !layer.IsServiceSubLayer);

    IEnumerable<Layer> IInternalMap.GetFlattenedNonServiceSubLayers() => GetFlattenedNonServiceSubLayers();

    /// <summary>Whether any data source of the map's layers and tables has edits that are not saved.</summary>
    bool IInternalMap.HasEdits()
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      return GetSelectableMembers().Where(member => member is BasicFeatureLayer || member is StandaloneTable)
        .Select(member => member.GetTableFromEngine()?.GetDatastore())
        .Any(datastore => datastore != null && datastore.HasEdits());
    }

    Task<bool> IInternalMap.HasEditsAsync() => QueuedTask.Run(() => ((IInternalMap)this).HasEdits());

    #endregion

    #region Adding data

    /// <summary>
    /// Adds the items through the map's add-data work horse at the index of the container (the map
    /// itself for -1); returns the URI of the first member added, empty when none was.
    /// </summary>
    async Task<string> IInternalMap.AddItemInfosAsync(ItemInfoValue[] itemInfoValues, int insertIndex, int layerContainerID, SceneLayerType preferredSceneLayerType) =>
      await AddItemInfosAsync(itemInfoValues, insertIndex, layerContainerID, string.Empty, preferredSceneLayerType) ?? string.Empty;

    /// <summary>
    /// Adds the data at the URIs with the placement of the arguments; returns the URIs that were
    /// added and the errors of those that were not.
    /// </summary>
    internal (string[] addedUrls, string[] remaininguris) AddURIData(string[] uris, CreateLayerArgs args)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      IAddDataResultInterop result = MappingModule.Current.MapAuthoringService.AddURIData(ref args, uris);
      return (result?.GetMapMemberPaths() ?? new string[0], result?.GetErrorMessages() ?? new string[0]);
    }

    /// <summary>
    /// Adds the data at the URIs under the parent layer at the index, with the name, kind and drawing given; returns the
    /// URIs that were added.
    /// </summary>
    internal string[] AddURIData(string[] uris, string parentLayerURI, int insertIndex, string layerName, AddDataTypeEnforcement typeEnforcement,
      LayerDrawingDefinition layerDrawingDefinition) =>
      AddURIData(uris, MakeCreateLayerArgs(parentLayerURI, insertIndex, layerName, typeEnforcement, layerDrawingDefinition, null, false)).addedUrls;

    /// <summary>
    /// Adds the data of each connection (its XML) with the placement of the arguments; returns the
    /// URIs of the members added and the connections of which nothing was added.
    /// </summary>
    internal (string[] addedUrls, string[] remainingConnections) AddData(string[] dataConnectionXmls, CreateLayerArgs args)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      var added = new List<string>();
      var remaining = new List<string>();
      foreach (string dataConnectionXml in dataConnectionXmls ?? new string[0])
      {
        string uri = MappingModule.Current.MapAuthoringService.AddData(ref args, dataConnectionXml);
        if (string.IsNullOrEmpty(uri))
          remaining.Add(dataConnectionXml);
        else
          added.Add(uri);
      }
      return (added.ToArray(), remaining.ToArray());
    }

    ValueTuple<string[], string[]> IInternalMap.AddURIData(string[] dataURI) =>
      AddURIData(dataURI, new CreateLayerArgs { repositoryID = ProjectID, mapURI = URI, insertIndex = -1 });

    Task IInternalMap.AddFunctionDataAsync(Progressor progressor, string connectionObjectXml, int insertIndex) =>
      QueuedTask.Run(() =>
      {
        var args = new CreateLayerArgs { repositoryID = ProjectID, mapURI = URI, insertIndex = insertIndex };
        MappingModule.Current.MapAuthoringService.AddData(ref args, connectionObjectXml);
      }, progressor);

    #endregion

    #region Engine queries

    Task IInternalMap.SaveAsWebMapAsync(string webMapFilePath) =>
      QueuedTask.Run(() => MappingModule.Current.MapAuthoringService.SaveMapAsWebMap(ProjectID, URI, webMapFilePath));

    /// <summary>The map's unit (its well-known ID as the engine reports it); null when the map has none.</summary>
    Task<ArcGIS.Core.Internal.CIM.Unit> IInternalMap.QueryMapUnitAsync() =>
      QueuedTask.Run(() => int.TryParse(MappingModule.Current.MapAuthoringService.QueryMapUnit(ProjectID, URI), out int wkid)
        ? new ArcGIS.Core.Internal.CIM.Unit { WKID = wkid } : null);

    Task<string> IInternalMap.GenerateHashAsync(MapViewingMode mode) =>
      QueuedTask.Run(() => MappingModule.Current.MapAuthoringService.GenerateHash(ProjectID, URI, mode));

    SurfaceZsResult IInternalMap.GetZsFromSurface(double x, double y, string surfaceID)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      var zs = new SurfaceZsInterop(SpatialReference);
      MappingModule.Current.MapAuthoringService.QueryElevationSurfaceMapPoint(ProjectID, URI, surfaceID, x, y, zs);
      return zs.Result;
    }

    Task<SurfaceZsResult> IInternalMap.GetZsFromSurfaceAsync(double x, double y, string surfaceID, CancellationToken cancellationToken) =>
      QueuedTask.Run(() =>
      {
        var zs = new SurfaceZsInterop(SpatialReference);
        long request = MappingModule.Current.MapAuthoringService.QueryElevationSurfaceMapPointAsync(ProjectID, URI, surfaceID, x, y, zs);
        cancellationToken.Register(() => MappingModule.Current.MapAuthoringService.CancelElevationSurfaceQuery(request));
        return zs.Completed;
      });

    /// <summary>Takes the engine's answer to an elevation query: the geometry with its Zs and how the query went.</summary>
    private sealed class SurfaceZsInterop : ISurfaceZsInterop
    {
      private readonly SpatialReference _spatialReference;
      private readonly SurfaceZsMissingHandler _missingZHandler;
      private readonly TaskCompletionSource<SurfaceZsResult> _completed = new TaskCompletionSource<SurfaceZsResult>();

      internal SurfaceZsInterop(SpatialReference spatialReference, SurfaceZsMissingHandler missingZHandler = null)
      {
        _spatialReference = spatialReference;
        _missingZHandler = missingZHandler;
      }

      internal SurfaceZsResult Result { get; } = new SurfaceZsResult { Status = SurfaceZsResultStatus.InvalidState };

      internal Task<SurfaceZsResult> Completed => _completed.Task;

      public double GetMissingInputZ() => _missingZHandler?.InputZ ?? double.NaN;

      public double GetMissingOutputZ() => _missingZHandler?.OutputZ ?? double.NaN;

      public bool GetOnlyProcessingMissingInputZs() => _missingZHandler?.OnlyProcessMissingZs ?? false;

      /// <summary>The engine's outcomes are in the order of the result's statuses.</summary>
      public void SetOutcome(SurfaceZsStatusInterop outcome) => Result.Status = (SurfaceZsResultStatus)(int)outcome;

      public void SetGeometry(IntPtr pGeometry) => Result.Geometry = Geometry.GeometryFromAOHandle(pGeometry, _spatialReference);

      public void Commit() => _completed.TrySetResult(Result);
    }

    #endregion

    #region Standalone videos, link charts and timelines

    private static T FindByURI<T>(IEnumerable<T> members, string uri) where T : MapMember
    {
      if (string.IsNullOrEmpty(uri))
        throw new ArgumentException("A URI is needed.", nameof(uri));
      return members.FirstOrDefault(member => member.URI == uri);
    }

    private static IReadOnlyList<T> FindByNameOrURI<T>(IEnumerable<T> members, string name) where T : MapMember =>
      members.Where(member => member.Name == name || member.URI == name).ToList();

    StandaloneVideo IInternalMap.FindStandaloneVideo(string videoURI) => string.IsNullOrEmpty(videoURI) ? null : InternalStandaloneVideos.FirstOrDefault(video => video.URI == videoURI);

    ReadOnlyCollection<LinkChart> IInternalMap.LinkCharts() => new ReadOnlyCollection<LinkChart>(InternalLinkCharts.ToList());

    LinkChart IInternalMap.FindLinkChart(string linkChartURI) => FindByURI(InternalLinkCharts, linkChartURI);

    Timeline IInternalMap.FindTimeline(string timelineURI) => FindByURI(InternalTimelines, timelineURI);

    IReadOnlyList<StandaloneVideo> IInternalMap.FindStandaloneVideos(string name) => FindByNameOrURI(InternalStandaloneVideos, name);

    /// <summary>The map's link charts of the name (or URI); empty when there is none.</summary>
    public IReadOnlyList<LinkChart> FindLinkCharts(string name) => FindByNameOrURI(InternalLinkCharts, name);

    /// <summary>The map's timelines of the name (or URI); empty when there is none.</summary>
    public IReadOnlyList<Timeline> FindTimelines(string name) => FindByNameOrURI(InternalTimelines, name);

    /// <summary>Adds the link chart to the map in the engine, which then reports it; returns its URI.</summary>
    string IInternalMap.AddLinkChart(string mapPath, CIMLinkChart cimLinkChart)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      return MappingModule.Current.LinkChartService.AddLinkChart(ProjectID, mapPath, MappingModule.MakePayloads(cimLinkChart, CIMPayloadFormat.XML).First());
    }

    /// <summary>Adds the timeline to the map in the engine, which then reports it; returns its URI.</summary>
    string IInternalMap.AddTimeline(string mapPath, CIMTimeline cimTimeline)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      return ServiceManager.Find<ITimelineService>().AddTimeline(ProjectID, mapPath, MappingModule.MakePayloads(cimTimeline, CIMPayloadFormat.XML).First());
    }

    Task<string> IInternalMap.AddLinkChartAsync(string mapPath, CIMLinkChart cimLinkChart) => QueuedTask.Run(() => ((IInternalMap)this).AddLinkChart(mapPath, cimLinkChart));

    Task<string> IInternalMap.AddTimelineAsync(string mapPath, CIMTimeline cimTimeline) => QueuedTask.Run(() => ((IInternalMap)this).AddTimeline(mapPath, cimTimeline));

    string IInternalMap.GetLinkChartGraphMLPath(string graphMLCIMPath) => MappingModule.Current.LinkChartService.GetBinaryReferenceForGraphML(ProjectID, graphMLCIMPath);

    string IInternalMap.CreateLinkChartGraphML(string graphMLFilePath) => MappingModule.Current.LinkChartService.CreateBinaryReferenceForGraphML(ProjectID, graphMLFilePath);

    string IInternalMap.GetTimelineSelectionSetPath(string selectionSetCIMPath) => ServiceManager.Find<ITimelineService>().GetBinaryReferenceForSelectionSet(ProjectID, selectionSetCIMPath);

    string IInternalMap.CreateTimelineSelectionSet(string selectionSetFilePath) => ServiceManager.Find<ITimelineService>().CreateBinaryReferenceForSelectionSet(ProjectID, selectionSetFilePath);

    #endregion

    #region Graphics

    /// <summary>
    /// Takes the map's first graphics layer (the top one in drawing order) as the layer that new
    /// graphics go to, unless the one taken before is still in the map; with no graphics layer
    /// there is none.
    /// </summary>
    void IInternalMap.InitTargetGraphicsLayer()
    {
      var graphicsLayers = GetLayersAsFlattenedList().Where(layer => layer is IElementContainer).ToList();
      if (_targetGraphicsLayer == null || !graphicsLayers.Contains(_targetGraphicsLayer))
        _targetGraphicsLayer = graphicsLayers.FirstOrDefault();
    }

    #endregion
  }
}

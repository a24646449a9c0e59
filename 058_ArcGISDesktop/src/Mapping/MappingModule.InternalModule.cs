using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ESRI.ArcGIS.ItemIndex;
using SelectionType = ArcGIS.Desktop.Internal.Mapping.SelectionType;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The module's internal contract, first half: the open maps and their members found by path or
  /// id, the views made and listed for a map, new maps, the selected members, the data connections
  /// of datasets, and the engine calls for symbols, fonts, exports and find providers.
  /// </summary>
  internal sealed partial class MappingModule
  {
    /// <summary>The maps of the project opened so far, by path (the engine reports each one as it makes or opens it: the map authoring callbacks keep them here).</summary>
    private readonly Dictionary<string, Map> _maps = new Dictionary<string, Map>(StringComparer.OrdinalIgnoreCase);

    /// <summary>The map views made outside the map panes (presentation pages and the like), added as they are made.</summary>
    private readonly List<MapViewInternal> _mapViews = new List<MapViewInternal>();

    private IMapFindService _mapFindService;

    #region Maps and their members

    public IList<Map> Maps
    {
      get
      {
        lock (_maps)
          return _maps.Values.ToList();
      }
    }

    public Map FindMap(string mapPath)
    {
      if (string.IsNullOrEmpty(mapPath))
        return null;
      lock (_maps)
        return _maps.TryGetValue(mapPath, out Map map) ? map : null;
    }

    /// <summary>The map of the path; a map not open yet is opened by the engine, which reports it to the module.</summary>
    public Map GetMap(string mapPath) => OpenMap(Project.Current.GetID(), mapPath);

    public Task<Map> GetMapAsync(string mapPath) => QueuedTask.Run(() => GetMap(mapPath));

    private Map OpenMap(int projectId, string mapPath)
    {
      var map = FindMap(mapPath);
      if (map != null || string.IsNullOrEmpty(mapPath))
        return map;
      MapAuthoringService.OpenMap(projectId, mapPath, null);
      return FindMap(mapPath);
    }

    private IEnumerable<Layer> AllLayers() => Maps.SelectMany(map => map.GetLayersAsFlattenedList());

    private static IEnumerable<StandaloneTable> AllStandaloneTables(Map map) =>
      map.StandaloneTables.Concat(map.GetLayersAsFlattenedList().OfType<CompositeLayerWithTables>().SelectMany(layer => layer.StandaloneTables));

    public Layer GetLayer(int layerID) => AllLayers().FirstOrDefault(layer => ((IInternalMapMember)layer).ID == layerID);

    public Layer GetLayer(string layerPath) => Maps.Select(map => map.FindLayer(layerPath)).FirstOrDefault(layer => layer != null);

    public StandaloneTable GetStandaloneTable(int tableID) =>
      Maps.SelectMany(AllStandaloneTables).FirstOrDefault(table => ((IInternalMapMember)table).ID == tableID);

    public StandaloneTable GetStandaloneTable(string tablePath) =>
      Maps.Select(map => map.FindStandaloneTable(tablePath)).FirstOrDefault(table => table != null);

    public StandaloneVideo GetStandaloneVideo(string videoPath) =>
      Maps.SelectMany(map => map.InternalStandaloneVideos).FirstOrDefault(video => string.Equals(video.URI, videoPath, StringComparison.OrdinalIgnoreCase));

    public MapMember GetMapMember(string memberURI)
    {
      if (string.IsNullOrEmpty(memberURI))
        return null;
      return (MapMember)GetLayer(memberURI) ?? GetStandaloneTable(memberURI) ?? (MapMember)GetStandaloneVideo(memberURI)
        ?? Maps.SelectMany(map => map.InternalLinkCharts.Cast<MapMember>().Concat(map.InternalTimelines))
               .FirstOrDefault(member => string.Equals(member.URI, memberURI, StringComparison.OrdinalIgnoreCase));
    }

    public Task<MapMember> GetMapMemberAsync(string memberURI) => QueuedTask.Run(() => GetMapMember(memberURI));

    /// <summary>The member of the URI; one that no map holds is made a transient member of the active view's map.</summary>
    public MapMember GetMapMemberOrTransient(string memberURI)
    {
      var member = GetMapMember(memberURI);
      var map = ActiveMapViewInternal?.Map;
      if (member != null || map == null || string.IsNullOrEmpty(memberURI))
        return member;
      MapAuthoringService.CreateTransientMember(Project.Current.GetID(), map.URI, memberURI);
      return GetMapMember(memberURI);
    }

    public Task<Layer> GetLayerAsync(int projectId, string mapPath, string layerPath, bool loadLayer)
    {
      return QueuedTask.Run(() =>
      {
        var layer = OpenMap(projectId, mapPath)?.FindLayer(layerPath);
        if (layer != null && loadLayer)
          MapAuthoringService.LoadLayer(projectId, layerPath);
        return layer;
      });
    }

    public Task<StandaloneTable> GetStandaloneTableAsync(int projectId, string mapPath, string tablePath) =>
      QueuedTask.Run(() => OpenMap(projectId, mapPath)?.FindStandaloneTable(tablePath));

    public Task<StandaloneVideo> GetStandaloneVideoAsync(int projectId, string mapPath, string videoPath) =>
      QueuedTask.Run(() => OpenMap(projectId, mapPath)?.InternalStandaloneVideos.FirstOrDefault(video => string.Equals(video.URI, videoPath, StringComparison.OrdinalIgnoreCase)));

    public Task<LinkChart> GetLinkChartAsync(int projectId, string mapPath, string linkChartPath) =>
      QueuedTask.Run(() => OpenMap(projectId, mapPath)?.InternalLinkCharts.FirstOrDefault(chart => string.Equals(chart.URI, linkChartPath, StringComparison.OrdinalIgnoreCase)));

    public Task<Timeline> GetTimelineAsync(int projectId, string mapPath, string timelinePath) =>
      QueuedTask.Run(() => OpenMap(projectId, mapPath)?.InternalTimelines.FirstOrDefault(timeline => string.Equals(timeline.URI, timelinePath, StringComparison.OrdinalIgnoreCase)));

    /// <summary>The sublayer of a mosaic layer that holds its selection: the footprints (an image sublayer gives its mosaic's footprints).</summary>
    internal static Layer GetSelectableMosaicSubLayer(Layer layer)
    {
      var mosaic = layer as MosaicLayer ?? layer?.Parent as MosaicLayer;
      return (Layer)mosaic?.GetFootprintLayer() ?? layer;
    }

    Layer IInternalMappingModule.GetSelectableMosaicSubLayer(Layer layer) => GetSelectableMosaicSubLayer(layer);

    public bool DoesMosaicSubLayerHasSelection(Layer layer) => HasSelectedItems(GetSelectableMosaicSubLayer(layer));

    public MosaicLayer GetMosaicSubLayerParent(Layer layer) => layer?.Parent as MosaicLayer;

    public bool HasSelectedItems(MapMember mapMember) => mapMember?.Map != null && mapMember.Map.GetSelection().Contains(mapMember);

    public object GetProperty(MapMember mapMember, LayerProperty prop) => mapMember?.GetProperty(prop);

    public bool IsStandaloneTable(ItemInfoValue iiv) => MapAuthoringService.IsStandaloneTableSource(iiv);

    public MapProjectItem GetProjectItemForMap(Map map) =>
      map == null ? null : Project.Current?.GetItems<MapProjectItem>().FirstOrDefault(item => string.Equals(item.Path, map.URI, StringComparison.OrdinalIgnoreCase));

    public MapMembertItem GetMapMembertItemForLayer(Layer layer) => layer == null ? null : new MapMembertItem(layer);

    #endregion

    #region Views

    public IList<MapViewInternal> GetMapViews(Map map)
    {
      var paneViews = FrameworkApplication.Panes?.OfType<IMapPane>().Select(pane => pane.MapView?.MapViewInternal) ?? Enumerable.Empty<MapViewInternal>();
      lock (_mapViews)
        return paneViews.Concat(_mapViews).Where(view => view != null && view.Map == map).Distinct().ToList();
    }

    public IList<IMapPane> GetMapPanes(Map map) =>
      FrameworkApplication.Panes?.OfType<IMapPane>().Where(pane => pane.MapView?.Map == map).ToList() ?? new List<IMapPane>();

    public void AddMapView(MapViewInternal mapView)
    {
      if (mapView == null)
        return;
      lock (_mapViews)
      {
        if (!_mapViews.Contains(mapView))
          _mapViews.Add(mapView);
      }
    }

    public MapViewInternal CreateMapView(int projectID, Map map, CIMMapView cimMapView) => new MapViewInternal(projectID, map, cimMapView);

    public MapViewInternal CreateMapView(int projectID, Map map, CIMMapView cimMapView, bool isEmbedded) => new MapViewInternal(projectID, map, cimMapView, isEmbedded);

    /// <summary>A view of the map the view definition names, made when the map is of the type asked for.</summary>
    public MapViewInternal CreateMapView(int projectID, CIMMapView cimMapView, MapType mapType)
    {
      var map = OpenMap(projectID, cimMapView?.ViewableObjectPath);
      return map == null || map.MapType != mapType ? null : new MapViewInternal(projectID, map, cimMapView);
    }

    /// <summary>The view of a presentation page: a sub view of the presentation's viewer when it has one (parentViewID not negative), else the presentation's own view.</summary>
    public MapViewInternal CreatePresentationView(int projectID, Map map, CIMMapView cimMapView, int parentViewID, int subViewID) =>
      parentViewID >= 0 ? new PresentationSubView(projectID, map, cimMapView, parentViewID) : new PresentationViewInternal(projectID, map, cimMapView);

    public MapViewInternal CreateTimelineView(int projectID, Map map, CIMMapView cimMapView) => new TimelineViewInternal(projectID, map, cimMapView);

    public SketchGeometryType GetSketchTypeByTool(string id) => SelectTool.GetSketchTypeByTool(id);

    #endregion

    #region New maps

    public Map CreateNewMap(MapViewingMode viewingMode, MapType mapType, bool transient = false, string name = null)
    {
      var existing = Maps;
      MapAuthoringService.CreateNewMap(Project.Current.GetID(), name ?? string.Empty, viewingMode, mapType, Basemap.ProjectDefault, transient: transient);
      // The engine reports the new map to the module while it makes it.
      return Maps.Except(existing).FirstOrDefault();
    }

    public Task<Map> CreateNewMapAsync(Progressor progressor, MapViewingMode viewingMode, MapType mapType, bool transient = false, string name = null) =>
      QueuedTask.Run(() => CreateNewMap(viewingMode, mapType, transient, name), progressor);

    /// <summary>Imports map documents into the project's maps; the three arrays tell, for each document, its container, its item and the map items made.</summary>
    public Task<Tuple<string[], string[], string[][]>> ImportMapDocumentAsync(string[] paths, ImportParameters parameters, CancelableProgressor progressor) =>
      (Project.Current as IInternalProject).ImportProjectItemAsync(paths.Select(path => MapContainer.ContainerType).ToArray(), paths, parameters, progressor);

    public string[] InsertLayers(Map map, string[] layerDefinitionXMLs, int[] insertIndices)
    {
      var payloads = MakePayloads(layerDefinitionXMLs);
      var layerInterops = payloads.Select((payload, i) =>
      {
        var layerInterop = MapAuthoringService.CreateLayerInterop();
        layerInterop.SetPayload(payload);
        layerInterop.SetInsertionIndex(insertIndices[i]);
        return layerInterop;
      }).ToArray();
      return MapAuthoringService.InsertMapLayers(Project.Current.GetID(), map.URI, layerInterops);
    }

    #endregion

    #region Selected members

    public List<MapMember> GetSelectedMapMembers()
    {
      var mapView = MapView.Active;
      if (mapView == null)
        return new List<MapMember>();
      return mapView.GetSelectedLayers().Cast<MapMember>().Concat(mapView.GetSelectedStandaloneTables()).ToList();
    }

    /// <summary>The last selected layer in the active view that holds images and their catalog features (an image service or mosaic layer, or a mosaic's sublayer).</summary>
    public HybridLayerWrapper GetMostRecentlySelectedHybridLayerWrapped()
    {
      var layer = MapView.Active?.GetSelectedLayers().Select(l => (Layer)GetMosaicSubLayerParent(l) ?? l)
        .LastOrDefault(l => l is MosaicLayer || l is ImageServiceLayer);
      return layer == null ? null : new HybridLayerWrapper(layer);
    }

    public Task GroupSelectedLayersAsync() => GroupSelectedAsync(false);

    public Task GroupSelectedItemsAsync() => GroupSelectedAsync(true);

    /// <summary>Groups the layers (and, with the tables, the standalone tables) selected in the active view into a new group layer.</summary>
    private Task GroupSelectedAsync(bool withTables)
    {
      var mapView = MapView.Active;
      if (mapView?.Map == null)
        return Task.CompletedTask;
      var layerPaths = mapView.GetSelectedLayers().Select(layer => layer.URI).ToArray();
      var tablePaths = withTables ? mapView.GetSelectedStandaloneTables().Select(table => table.URI).ToArray() : new string[0];
      if (layerPaths.Length == 0 && tablePaths.Length == 0)
        return Task.CompletedTask;
      if (tablePaths.Length == 0)
        return mapView.Map.OperationManager.DoAsync(new ArcGIS.Desktop.Internal.Mapping.Operations.GroupLayersOperation(mapView.Map, mapView.GetSelectedLayers().ToArray()));
      return QueuedTask.Run(() => MapAuthoringService.GroupLayers(Project.Current.GetID(), mapView.Map.URI, layerPaths, tablePaths, string.Empty, string.Empty));
    }

    /// <summary>The members of the open maps whose data can be edited (the feature layers and standalone tables).</summary>
    public List<MapMember> MembersToNotifyOfEdits() =>
      Maps.SelectMany(map => map.GetLayersAsFlattenedList().OfType<BasicFeatureLayer>().Cast<MapMember>().Concat(AllStandaloneTables(map))).ToList();

    public Task<List<Tuple<int, long, string>>> GetFeatureDisplayNamesTask(List<Tuple<int, long>> LayerAndFeatureIds)
    {
      return QueuedTask.Run(() =>
      {
        var mapView = ActiveMapViewInternal;
        if (mapView == null || LayerAndFeatureIds == null || LayerAndFeatureIds.Count == 0)
          return new List<Tuple<int, long, string>>();
        var names = MapQueryService.GetFeatureDisplayNames(mapView.QuerySessionID, LayerAndFeatureIds.Select(id => id.Item1).ToArray(), LayerAndFeatureIds.Select(id => id.Item2).ToArray());
        return LayerAndFeatureIds.Select((id, i) => Tuple.Create(id.Item1, id.Item2, names != null && i < names.Length ? names[i] : null)).ToList();
      });
    }

    /// <summary>Whether the member's data takes part in a linear referencing system: a route (it has a route id field) or an event table.</summary>
    public bool IsLocationReferencingMember(MapMember member)
    {
      var dataConnectionXml = member?.GetDataConnection()?.ToXml();
      if (string.IsNullOrEmpty(dataConnectionXml))
        return false;
      DesignViewService.GetReviewerLRSRouteTableInfo(dataConnectionXml, out LRSRouteInfo routeInfo);
      if (!string.IsNullOrEmpty(routeInfo.RouteIDFieldName))
        return true;
      DesignViewService.GetReviewerLRSEventTableInfo(dataConnectionXml, out LRSEventInfo eventInfo);
      return !string.IsNullOrEmpty(eventInfo.FromRouteIDFieldName);
    }

    #endregion

    #region Selection tools and the sketch constraints

    public IInternalCatalogFindManager CatalogFindManager => ServiceManager.Find<IInternalCatalogFindManager>();

    public IInternalMapFindManager MapFindManager => ServiceManager.Find<IInternalMapFindManager>();

    public string LastSelectionTool { get; set; } = "esri_mapping_selectByRectangleTool";

    public SelectionType LastSelectionType { get; private set; } = SelectionType.FeatureSelection;

    /// <summary>Keeps the id of the selection tool last used (the select tools call it as they select).</summary>
    internal static void SetLastSelectionTool(string id, SelectionType selectionType = SelectionType.FeatureSelection)
    {
      Current.LastSelectionTool = id;
      Current.LastSelectionType = selectionType;
    }

    public bool ConstraintsOnDefault => true;

    public bool DefaultIsDeflectionConstraints => false;

    public bool DefaultIsDirectionFirstConstraints => true;

    public bool ConstraintsOn { get; set; } = true;

    public bool IsDeflectionConstraints { get; set; }

    public bool IsDirectionFirstConstraints { get; set; } = true;

    #endregion

    #region Find providers

    private IMapFindService MapFindService => FindService(ref _mapFindService);

    public Task<bool> AddRematchFindProvider(int projectID, int viewerID, string mapPath, string tablePath)
    {
      return QueuedTask.Run(() =>
      {
        MapFindService.AddRematchFindProvider(ViewerPaneGUID(viewerID), projectID, viewerID, mapPath, tablePath);
        return true;
      });
    }

    public Task<bool> IsRematchFindProviderCreditConsuming(int projectID, int viewerID, string mapPath, string tablePath) =>
      QueuedTask.Run(() => MapFindService.IsRematchFindProviderCreditConsuming(ViewerPaneGUID(viewerID), projectID, viewerID, mapPath, tablePath));

    /// <summary>The instance id of the map pane that shows the viewer, as the find service keys its sessions.</summary>
    private static string ViewerPaneGUID(int viewerID) =>
      FrameworkApplication.Panes?.OfType<IMapPane>().FirstOrDefault(pane => pane.MapView?.MapViewInternal?.ViewerID == viewerID) is Framework.Contracts.Pane pane
        ? pane.InstanceID.ToString() : string.Empty;

    #endregion

    #region Renderer, symbols and fonts

    public Task<string> AnalyzeRepresentationAsync(int repositoryID, string mapPath, string layerPath, Progressor progressor) =>
      QueuedTask.Run(() => RendererService.AnalyzeRepresentation(repositoryID, mapPath, layerPath), progressor);

    public Task<Tuple<ICIMPayload, ICIMPayload, ICIMPayload>> ConvertRepresentationToUniqueValueAsync(int repositoryID, string mapPath, string layerPath, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        RendererService.ConvertRepresentationToUniqueValue(repositoryID, mapPath, layerPath, out ICIMPayload uvrPayload, out ICIMPayload sldPayload, out ICIMPayload maskingPayload);
        return Tuple.Create(uvrPayload, sldPayload, maskingPayload);
      }, progressor);
    }

    public async Task<CIMSymbolReference> CreateSimpleSymbolAsync(int repositoryID, string mapPath, string layerPath, mitaDorType shapeType, object colorRampOrColor, bool useRealWorldSymbolSize, double scale, PatchShape patchShape, CIMLegendPatch legendPatch, Progressor progressor)
    {
      var created = await InternalCreateSimpleSymbolWithPreviewAsync(repositoryID, mapPath, layerPath, shapeType, colorRampOrColor, useRealWorldSymbolSize, scale, false, patchShape, legendPatch, false, progressor);
      return created?.symbolRef;
    }

    public Task<IPreviewBufferInterop> InternalGeneratePreviewBufferFromSymbol(CIMSymbolReference symbolReference, PatchShapeArgs patchShapeArgs, bool vbRWU, ColorManagementSettings colorMgmt, double transparency, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        var colorMgmtArgs = colorMgmt == null ? null : InternalGetColorMgmtArgs(colorMgmt.ColorModel, colorMgmt.RGBColorProfile, colorMgmt.CMYKColorProfile);
        // A symbol in real world units keeps its size; any other is fitted to the patch.
        return StyleService.GenerateStyleItemPreviewBuffer(symbolReference?.ToXml(), null, ref patchShapeArgs, null, colorMgmtArgs, !vbRWU, transparency);
      }, progressor);
    }

    public IColorMgmtArgsInterop InternalGetColorMgmtArgs(ColorModel colorModel, string rgbColorProfile, string cmykColorProfile) =>
      MapAuthoringService.GetColorMgmtArgsInterop(colorModel, rgbColorProfile, cmykColorProfile);

    public Task<INumberFormatInterop> InternalGetNumberFormatInterop(CIMNumberFormat numberFormat, Progressor progressor) =>
      QueuedTask.Run(() => MapAuthoringService.GetNumberFormatInterop(numberFormat?.ToXml()), progressor);

    /// <summary>The engine's number format of the CIM one, for the pages that call it through the module's name.</summary>
    internal static Task<INumberFormatInterop> GetNumberFormatInterop(CIMNumberFormat numberFormat, Progressor progressor) =>
      Current.InternalGetNumberFormatInterop(numberFormat, progressor);

    private static readonly string[] _fontStyleWords = { "Bold Italic", "Bold", "Italic", "Oblique", "Light", "Medium", "Black", "Regular" };

    /// <summary>The CIM form of a font: its family, its style (Regular unless the name ends in a style) and its variations (none for a named font).</summary>
    public Task<Tuple<string, string, CIMFontVariation[]>> ConvertFontToCIMFormat(string fontName, FontType fontType)
    {
      var style = _fontStyleWords.FirstOrDefault(s => fontName?.EndsWith(" " + s, StringComparison.OrdinalIgnoreCase) == true);
      var family = style == null ? fontName : fontName.Substring(0, fontName.Length - style.Length - 1);
      return Task.FromResult(Tuple.Create(family, style ?? "Regular", new CIMFontVariation[0]));
    }

    /// <summary>The fonts in CIM form, each in the style given (else in its own style).</summary>
    public Task<Tuple<string[], string[], CIMFontVariation[][]>> ConvertFontStyleToCIMFormat(string[] fontFamilyNames, string[] fontStyleNames, FontType[] fontTypes, string fontStyle)
    {
      var styles = fontFamilyNames.Select((family, i) => string.IsNullOrEmpty(fontStyle) ? fontStyleNames[i] : fontStyle).ToArray();
      var variations = fontFamilyNames.Select(family => new CIMFontVariation[0]).ToArray();
      return Task.FromResult(Tuple.Create(fontFamilyNames, styles, variations));
    }

    #endregion

    #region Data connections and workspaces

    /// <summary>The data connection of a dataset, from its path.</summary>
    public CIMDataConnection GetDataConnectionForDataset(Dataset dataset)
    {
      var path = dataset.GetPath();
      if (path == null)
        throw new ArgumentException("The dataset has no database path.", nameof(dataset));
      return GetDataConnectionForURI(path);
    }

    public CIMDataConnection[] GetDataConnectionsForDatasets(IEnumerable<Dataset> datasets) =>
      datasets?.Select(GetDataConnectionForDataset).ToArray();

    /// <summary>The data connection of the item at the URI; null when the URI names no item that can be a data source.</summary>
    public CIMDataConnection GetDataConnectionForURI(Uri uri)
    {
      if (uri == null)
        return null;
      var itemInfoValue = ItemInfoHelper.GetItemInfoValue(uri.IsFile ? uri.LocalPath : uri.OriginalString);
      return itemInfoValue == null ? null : ItemInfoHelper.GetCIMDataConnectionFromItemInfoValue(itemInfoValue);
    }

    public async Task<CIMWorkspaceConnection> GetWorkspaceConnectionFromDataConnectionAsync(CIMDataConnection dataConnection)
    {
      var xml = await ItemInfoHelper.GetWorkspaceConnectionFromDataConnectionAsync(dataConnection?.ToXml());
      return string.IsNullOrEmpty(xml) ? null : XmlUtil.DeserializeXMLEx<CIMWorkspaceConnection>(xml, false);
    }

    public Task<ArcGIS.Core.Internal.CIM.Domain[]> GetWorkspaceDomainsFromConnectionAsync(CIMWorkspaceConnection connection)
    {
      return QueuedTask.Run(() =>
        DesignViewService.GetWorkspaceDomainsFromConnection(connection?.ToXml())?
          .Select(xml => XmlUtil.DeserializeXMLEx<ArcGIS.Core.Internal.CIM.Domain>(xml, false)).ToArray());
    }

    public Task<bool> GetIsCapabilitySupported(MapMember member, esriServerCapability capability) =>
      QueuedTask.Run(() => member != null && DesignViewService.GetIsCapabilitySupported(Project.Current.GetID(), ((IInternalMapMember)member).ID, capability));

    /// <summary>The layer ids of a replica and the layer names they stand for.</summary>
    public Dictionary<int, string> GetReplicaLayerMapping(string replicaPath)
    {
      var mapping = new Dictionary<int, string>();
      var pairs = MapAuthoringService.GetReplicaLayerMapping(replicaPath);
      if (pairs == null)
        return mapping;
      for (int i = pairs.GetLowerBound(0); i <= pairs.GetUpperBound(0); i++)
        mapping[Convert.ToInt32(pairs[i, pairs.GetLowerBound(1)])] = Convert.ToString(pairs[i, pairs.GetLowerBound(1) + 1]);
      return mapping;
    }

    public IReadOnlyList<Item> LayerTemplatePackages =>
      Project.Current?.Items.Where(item => IsLayerPackage(item.ItemInfoValue)).ToList() ?? new List<Item>();

    #endregion

    #region Export, clipboard, video bookmarks, 3D analyst

    public Task ExportMap(ExportFormat exportFormat, IExportEventsCallback exportEventsCallback) => ExportMapViewAsync(exportFormat, exportEventsCallback);

    public void CancelExport() => MapAuthoringService.CancelExport();

    public Task<bool> CanPasteSpecialAsync() => CanPasteAsync();

    /// <summary>A bookmark of the active map view at the elapsed time of the video (an undoable operation of the map).</summary>
    public Task CreateVideoBookmarkAsync(string name, string videoURI, double videoElapsedTime, Progressor progressor)
    {
      var mapView = ActiveMapViewInternal;
      if (mapView?.Map == null)
        return Task.CompletedTask;
      return mapView.Map.OperationManager.DoAsync(new CreateBookmarkOperation(name, mapView.Map.URI, mapView.ViewerID, string.Empty, videoURI, videoElapsedTime, progressor));
    }

    public Task Cleanup3DAnalystResources() => QueuedTask.Run(() => MapAuthoringService.Cleanup3DAnalystResources());

    #endregion
  }
}

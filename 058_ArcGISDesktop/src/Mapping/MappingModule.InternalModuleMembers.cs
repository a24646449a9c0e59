using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping.Events;
using ServiceContracts;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The module's internal contract, second half: the map views the module opens and lets go of,
  /// the properties dialogs, the symbology and raster queries and the layer and map definition
  /// updates. Engine work runs on the queued task through the module's services.
  /// </summary>
  internal sealed partial class MappingModule
  {
    private SelectionSettings _selectionSettings;
    private Notification _snappingNotification;

    #region Selection

    /// <summary>The user's selection options (read from the user's profile on first use).</summary>
    public SelectionSettings SelectionSettings => _selectionSettings ??= SelectionSettings.CreateFromUserProfile();

    /// <summary>Selects every feature of the layers selected in the contents of the active map view.</summary>
    public void SelectAllLayerSelection() => ChangeSelection(ActiveTOC?.SelectedLayers, true, (session, uri) => MapQueryService.SelectAll(session, uri, true));

    /// <summary>Switches the selection of the layers selected in the contents (the unselected features become the selection).</summary>
    public void SwitchLayerSelection() => ChangeSelection(ActiveTOC?.SelectedLayers, true, (session, uri) => MapQueryService.SwitchSelection(session, uri, true));

    /// <summary>Switches the selection of the standalone tables selected in the contents.</summary>
    public void SwitchStandaloneTableSelection() => ChangeSelection(ActiveTOC?.SelectedStandaloneTables, false, (session, uri) => MapQueryService.SwitchSelection(session, uri, false));

    private static void ChangeSelection(IEnumerable<MapMember> members, bool isLayer, Action<int, string> change)
    {
      var mapView = ActiveMapViewInternal;
      var uris = members?.Select(member => member.URI).ToList();
      if (mapView == null || uris == null || uris.Count == 0)
        return;
      QueuedTask.Run(() => uris.ForEach(uri => change(mapView.QuerySessionID, uri)));
    }

    /// <summary>Selects the elements of the graphics layer that have the names.</summary>
    public void SelectElements(GraphicsLayer graphicsLayer, IEnumerable<string> elementNames)
    {
      if (graphicsLayer?.Map == null || elementNames == null)
        return;
      MapAuthoringService.SelectGraphics(Project.Current.GetID(), graphicsLayer.Map.URI, elementNames.ToArray());
    }

    #endregion

    #region Map views and panes

    /// <summary>
    /// Shows the map in a map pane: an open pane of the map in that viewing mode is activated,
    /// else a new pane is opened.
    /// </summary>
    public IMapPane OpenMapView(string mappath, MapViewingMode viewingMode = MapViewingMode.Map)
    {
      if (string.IsNullOrEmpty(mappath))
        return null;
      var mapPane = FrameworkApplication.Panes.OfType<IMapPane>().FirstOrDefault(pane => pane.MapView?.Map?.URI == mappath && pane.MapView.MapViewInternal?.MapViewingMode == viewingMode);
      if (mapPane == null)
        return CreateMapPane(mappath, viewingMode);
      (mapPane as Pane)?.Activate();
      return mapPane;
    }

    /// <summary>Opens a new map pane on the map (the pane becomes the active one).</summary>
    internal IMapPane CreateMapPane(string mapURI, MapViewingMode viewingMode)
    {
      return FrameworkApplication.Panes.Create("esri_mapping_mapPane", new CIMMapView { ViewableObjectPath = mapURI, ViewingMode = viewingMode }) as IMapPane;
    }

    /// <summary>The view of a map pane that has just been initialized becomes the active map view when its pane is the active pane.</summary>
    public void NotifyMapPaneInitialized(IMapPane mapPane)
    {
      var mapView = mapPane?.MapView?.MapViewInternal;
      if (mapView == null || FrameworkApplication.Panes.ActivePane != mapPane || ActiveMapViewInternal == mapView)
        return;
      var outgoing = GetPublicMapView(ActiveMapViewInternal);
      ActiveMapViewInternal = mapView;
      ActiveMapViewChangedEvent.Publish(new ActiveMapViewChangedEventArgs(mapPane.MapView, outgoing));
    }

    /// <summary>The module no longer tracks the view (a view that no pane holds, as the presentation sub views).</summary>
    public void RemoveMapView(MapViewInternal mapView)
    {
      if (mapView == null)
        return;
      lock (_mapViews)
        _mapViews.Remove(mapView);
    }

    /// <summary>The pane that shows the view.</summary>
    public void SetViewerPane(ArcGIS.Desktop.Internal.Mapping.View view, IViewerPaneImpl viewerPane)
    {
      if (view != null)
        view.ViewerPane = viewerPane;
    }

    /// <summary>The view reads the location and elevation units of the map again.</summary>
    public async Task<bool> RefreshLocationUnits(MapViewInternal mapView, string mapURI)
    {
      if (mapView == null)
        return false;
      await mapView.RefreshLocationUnits(mapURI);
      return true;
    }

    /// <summary>The extent and rotation of the view (the active map view when none is given) become the default extent of its map.</summary>
    public Task SaveActiveViewExtentAsMapDefault(MapViewInternal activeView = null)
    {
      var mapView = activeView ?? ActiveMapViewInternal;
      if (mapView?.Map == null || mapView.Extent == null)
        return Task.CompletedTask;
      return QueuedTask.Run(() => MapAuthoringService.UpdateMapDefaultExtent(mapView.ProjectID, mapView.Map.URI, mapView.Extent.ToXml(), mapView.Camera.Heading, mapView.FieldOfView));
    }

    /// <summary>The settings of the active map view become the defaults of its map.</summary>
    public Task SaveActiveViewSettingsAsMapDefaultsAsync() => SaveActiveViewExtentAsMapDefault();

    #endregion

    #region Panes

    public Task ShowSymbologyPane() => InternalShowSymbologyPane();

    public Task ShowDisplayFilters() => InternalShowDisplayFilters();

    /// <summary>Shows the symbology pane of the layer with the symbol picker of the legend class.</summary>
    public async Task ShowSymbolPickerInSymbologyPane(FeatureLayer selectedLayer, LegendClass selectedLegendClass, RendererTarget target = RendererTarget.Default)
    {
      if (selectedLayer == null)
        return;
      await InitSymbologyDockPaneContentProvider(selectedLayer);
      var contentProvider = RetrieveSymbologyDockPane().GetLayerContent(SymbolizerUtils.CreateLayerContentIdentifier(selectedLayer)) as IDockPaneContentsProvider;
      if (contentProvider?.CanShowSymbolPicker == true)
        await contentProvider.ShowSymbolPicker(selectedLayer, selectedLegendClass, -1, target);
    }

    /// <summary>The export pane (it exports the active map view).</summary>
    public void ShowExportPane() => FrameworkApplication.DockPaneManager.Find("esri_layouts_exportDockPane")?.Activate();

    /// <summary>The print pane (it prints the active map view).</summary>
    public void ShowPrintPane() => FrameworkApplication.DockPaneManager.Find("esri_layouts_printDockPane")?.Activate();

    public Task PrintMap(BGLPrinterSettings printProps, IExportEventsCallback exportCallBack) => PrintMapView(printProps, exportCallBack);

    /// <summary>Warns that the stream layers (layers of a stream service) of the active map are not exported; true when the map has any (the warning was shown).</summary>
    public bool ShowStreamLayersExportWarning()
    {
      var map = ActiveMapViewInternal?.Map;
      if (map == null || !map.GetLayersAsFlattenedList().Any(layer => layer.GetDataConnection() is CIMStreamServiceDataConnection))
        return false;
      ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ExportOptionsRes.ExportContainsStreamLayerWarning, ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID, MessageBoxButton.OK, MessageBoxImage.Warning);
      return true;
    }

    /// <summary>Shows the snapping message as a notification (in place of the one shown before); without text or type the message is taken away.</summary>
    public void ShowSnappingMessage(string messageText, string messageType, string messageLink)
    {
      if (_snappingNotification != null)
        FrameworkApplication.RemoveNotification(_snappingNotification);
      _snappingNotification = null;
      if (string.IsNullOrEmpty(messageText) || string.IsNullOrEmpty(messageType))
        return;
      _snappingNotification = new Notification { Title = messageType, Message = messageText, HelpTopic = messageLink };
      FrameworkApplication.AddNotification(_snappingNotification);
    }

    #endregion

    #region Properties dialogs

    public Task<bool> ShowMapProperties(List<Map> maps, object[] customData = null, string defaultPageID = "", bool showApply = true)
    {
      var manager = new ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage.MapPropertiesManager(maps);
      return ShowPropertySheet("esri_mapping_mapPropertySheet", defaultPageID, manager, customData, manager.CommitAsync);
    }

    public Task<bool> ShowLayerProperties(List<Layer> layers, object[] customData = null, string defaultPageID = "", bool showApply = true)
    {
      var manager = new ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage.LayerPropertiesManager(layers);
      return ShowPropertySheet("esri_mapping_featureLayerPropertySheet", defaultPageID, manager, customData, manager.CommitAsync);
    }

    public Task<bool> ShowStandaloneTableProperties(List<StandaloneTable> standaloneTables, object[] customData = null, string defaultPageID = "")
    {
      var manager = new ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage.StandaloneTablePropertiesManager(standaloneTables);
      return ShowPropertySheet("esri_mapping_standaloneTablePropertySheet", defaultPageID, manager, customData, manager.CommitAsync);
    }

    public Task<bool> ShowStandaloneVideoProperties(List<StandaloneVideo> standaloneVideos, object[] customData = null, string pageID = "")
    {
      var manager = new ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage.StandaloneVideoPropertiesManager(standaloneVideos);
      return ShowPropertySheet("esri_mapping_standaloneVideoPropertySheet", pageID, manager, customData, manager.CommitAsync);
    }

    public Task<bool> ShowLinkChartProperties(List<LinkChart> linkCharts, object[] customData = null, string pageID = "")
    {
      var manager = new ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage.LinkChartPropertiesManager(linkCharts);
      return ShowPropertySheet("esri_mapping_linkChartPropertySheet", pageID, manager, customData, manager.CommitAsync);
    }

    public Task<bool> ShowLinkChartEntityProperties(List<LinkChart> linkChart, List<LinkChartEntity> nodeSets, object[] customData = null, string pageID = "") =>
      ShowPropertySheet("esri_mapping_linkChartEntityPropertySheet", pageID, linkChart, Prepend(nodeSets, customData));

    public Task<bool> ShowLinkChartRelationshipProperties(List<LinkChart> linkChart, List<LinkChartRelationship> linkSets, object[] customData = null, string pageID = "") =>
      ShowPropertySheet("esri_mapping_linkChartRelationshipPropertySheet", pageID, linkChart, Prepend(linkSets, customData));

    public Task<bool> ShowTimelineProperties(List<Timeline> timelines, object[] customData = null, string pageID = "")
    {
      var manager = new ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage.TimelinePropertiesManager(timelines);
      return ShowPropertySheet("esri_mapping_timelinePropertySheet", pageID, manager, customData, manager.CommitAsync);
    }

    public Task<bool> ShowTimelineLayerProperties(List<Timeline> timelines, List<TimelineLayer> timelineLayers, object[] customData = null, string pageID = "") =>
      ShowPropertySheet("esri_mapping_timelineLayerPropertySheet", pageID, timelines, Prepend(timelineLayers, customData));

    /// <summary>The lane pages read the lanes at index 1 and find the lane manager among the data; its changes are written when the sheet is closed with OK.</summary>
    public async Task<bool> ShowTimelineSwimlaneProperties(List<Timeline> timelines, List<TimelineSwimlane> timelineSwimlanes, object[] customData = null, string pageID = "")
    {
      var manager = new ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Timeline.TimelineSwimlanePropertyManager(timelines, timelineSwimlanes);
      bool ok = await ShowPropertySheet("esri_mapping_timelineSwimlanePropertySheet", pageID, timelines, Prepend(timelineSwimlanes, (customData ?? new object[0]).Append(manager).ToArray()));
      if (ok)
        await manager.CommitAsync();
      return ok;
    }

    public Task<bool> ShowFindProviderProperties(string itemTypeID, List<FindProvider> findProviders, object[] customData = null, string pageID = "") =>
      ShowPropertySheet("esri_mapping_findProviderPropertySheet", pageID, findProviders, Prepend(itemTypeID, customData));

    public Task<bool> ShowLocatorViewProperties(string itemTypeID, FindProvider findProvider, string pageID = "") =>
      ShowPropertySheet("esri_mapping_locatorViewPropertySheet", pageID, findProvider, new object[] { itemTypeID });

    private static object[] Prepend(object first, object[] customData) =>
      customData == null ? new[] { first } : new[] { first }.Concat(customData).ToArray();

    /// <summary>
    /// Shows the property sheet at the page (its first page when none is named) with what the pages
    /// edit first (the containers, then the items of the containers the pages read at index 1),
    /// followed by the custom data; true when the user closed it with OK.
    /// </summary>
    private static Task<bool> ShowPropertySheet(string sheetID, string pageID, object edited, object[] customData)
    {
      return Task.FromResult(PropertySheet.ShowDialog(sheetID, pageID ?? string.Empty, Prepend(edited, customData)) == true);
    }

    /// <summary>As above, with the manager of what the pages edit in place of the items; its changes are written when the sheet is closed with OK.</summary>
    private static async Task<bool> ShowPropertySheet(string sheetID, string pageID, object manager, object[] customData, Func<Task> commit)
    {
      bool ok = await ShowPropertySheet(sheetID, pageID, manager, customData);
      if (ok)
        await commit();
      return ok;
    }

    #endregion

    #region Renderers and symbols

    public Task UpdateRendererAsync(int repositoryID, string mapPath, string layerPath, ICIMPayload updatedRendererPayload, string identifier, RendererTarget target, Progressor progressor = null)
    {
      return QueuedTask.Run(() => RendererService.UpdateLayerRenderer(RendererService.CreateRendererInterop(repositoryID, mapPath, layerPath, updatedRendererPayload, identifier, target)), progressor);
    }

    public Task<string> QueryLayerSymbolAsync(int repositoryID, string mapPath, string layerPath, int groupIndex, int classIndex, int symbolIndex, RendererTarget target, Progressor progressor = null)
    {
      return QueuedTask.Run(() => MapAuthoringService.QueryLayerSymbol(repositoryID, mapPath, layerPath, groupIndex, classIndex, symbolIndex, target), progressor);
    }

    public Task UpdateLayerSymbolAsync(int repositoryID, string mapPath, string layerPath, int legendGroupIndex, int legendClassIndex, int symbolIndex, string symbolXml, string identifier, RendererTarget target, Progressor progressor = null)
    {
      return QueuedTask.Run(() => MapAuthoringService.UpdateLayerSymbol(repositoryID, mapPath, layerPath, legendGroupIndex, legendClassIndex, symbolIndex, symbolXml, identifier, target), progressor);
    }

    public Task UpdateLayerUniqueValueClassIsVisible(int repositoryID, string mapPath, string layerPath, int[] groupIndices, int[] classIndices, bool[] isVisible, string identifier, RendererTarget target, Progressor progressor)
    {
      return QueuedTask.Run(() => RendererService.UpdateLayerUniqueValueClassIsVisible(repositoryID, mapPath, layerPath, groupIndices, classIndices, isVisible, identifier, target), progressor);
    }

    public Task<IClassBreakResultInterop> QuerySurfaceLayerClassBreaksAsync(int projectID, string mapPath, string layerPath, string method, int suggestedBreakCount, int sampleSize, double intervalSize, double symbolSize, string symbolTemplate, string colorRamp, int rendererIndex, Progressor progressor)
    {
      return QueuedTask.Run(() => RendererService.QuerySurfaceLayerClassBreaks(projectID, mapPath, layerPath, method, suggestedBreakCount, sampleSize, intervalSize, symbolSize, symbolTemplate, colorRamp, rendererIndex), progressor);
    }

    /// <summary>The size, in pixels, of the patch the symbol is drawn in.</summary>
    public Task<(int Width, int Height)> QuerySymbolPatchSizeAsync(string symbolReferenceXML, bool vbRWU, Progressor progressor, PatchShape patchShape = default, CIMLegendPatch customLegendPatch = null)
    {
      return QueuedTask.Run(() => SymbolizerUtils.QuerySymbolPatchSize(symbolReferenceXML, vbRWU, patchShape, customLegendPatch), progressor);
    }

    public Task<string> QueryStringFromNumberFormat(CIMNumberFormat numberFormat, double value, Progressor progressor)
    {
      return QueuedTask.Run(() => MapAuthoringService.QueryFormattedStringFromNumberFormat(numberFormat?.ToXml(), value), progressor);
    }

    #endregion

    #region Layer and map definitions

    public Task UpdateLayerDefinitionsAsync(int repositoryID, string[] mapPaths, string[] layerPaths, CIMBaseLayer[] layers, bool[] redrawLayerFlags, Progressor progressor)
    {
      return QueuedTask.Run(() => MapAuthoringService.UpdateLayerDefinitions(repositoryID, mapPaths, layerPaths,
        layers.Select(layer => InternalCoreModule.CIMPayloadUtil.Serialize(layer, CIMPayloadFormat.XML)).ToArray(), redrawLayerFlags), progressor);
    }

    public Task UpdateLayerDefinitionsAsync(int repositoryID, string[] mapPaths, string[] layerPaths, string[] layerXMLs, bool[] redrawLayerFlags, Progressor progressor)
    {
      return QueuedTask.Run(() => MapAuthoringService.UpdateLayerDefinitions(repositoryID, mapPaths, layerPaths, MakePayloads(layerXMLs), redrawLayerFlags), progressor);
    }

    public Task UpdateMapDefinitionsAsync(int repositoryID, string[] mapPaths, CIMMap[] maps, MapUpdateHint[] mapUpdateHints, Progressor progressor)
    {
      return QueuedTask.Run(() => MapAuthoringService.UpdateMapDefinitions(repositoryID, mapPaths,
        maps.Select(map => InternalCoreModule.CIMPayloadUtil.Serialize(map, CIMPayloadFormat.XML)).ToArray(), mapUpdateHints), progressor);
    }

    /// <summary>Sets the property of the members of the map (on the queued task).</summary>
    public void UpdateMapMember(Map map, MapMember[] mapMembers, LayerProperty prop, object[] values)
    {
      map?.UpdateMapMember(mapMembers, prop, values);
    }

    /// <summary>Ungroups the group layer selected in the contents of the active map view.</summary>
    public Task UngroupSelectedLayerAsync()
    {
      var map = ActiveMapViewInternal?.Map;
      var groupLayer = ActiveTOC?.SelectedLayers.OfType<GroupLayer>().FirstOrDefault();
      if (map == null || groupLayer == null)
        return Task.CompletedTask;
      return map.OperationManager.DoAsync(new ArcGIS.Desktop.Internal.Mapping.Operations.UngroupLayerOperation(map, groupLayer));
    }

    /// <summary>The editable members of the open maps are told that their data was edited (their refreshed events).</summary>
    public Task NotifyOfEdits()
    {
      var members = MembersToNotifyOfEdits();
      foreach (var layer in members.OfType<Layer>())
        LayerRefreshedEvent.Publish(new LayerEventArgs(layer));
      var tables = members.OfType<StandaloneTable>().ToList();
      if (tables.Count > 0)
        StandaloneTableRefreshedEvent.Publish(new StandaloneTableEventArgs(tables));
      return Task.CompletedTask;
    }

    #endregion

    #region Maps

    /// <summary>Adds the map given as JSON to the project; the path of the new map.</summary>
    public string PasteMap(int projectId, string mapAsJSON, bool transient) => MapAuthoringService.PasteMap(projectId, mapAsJSON, transient);

    public Task RemoveMapAsync(string mapPath, Progressor progressor = null)
    {
      return QueuedTask.Run(() => MapAuthoringService.RemoveMap(Project.Current.GetID(), mapPath), progressor);
    }

    /// <summary>Whether the clipboard can be pasted into the module, checked again.</summary>
    public Task<bool> ReComputeCanPasteAsync() => CanPasteAsync();

    public Task<LocationDisplayUnit> QueryMapLocationDisplayUnit(string mapPath, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        var unit = InternalQueryMapLocationUnit(mapPath);
        return DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(unit.GetPECode(), DisplayUnitType.Location) as LocationDisplayUnit
          ?? DisplayUnitEnvironment.GetEnvironment.DefaultLocationUnit;
      }, progressor);
    }

    public Task<LinearDisplayUnit> QueryMapElevationDisplayUnit(string mapPath, Progressor progressor)
    {
      return QueuedTask.Run(() => UnitHelper.GetMapElevationUnit(mapPath), progressor);
    }

    /// <summary>The thumbnail of the bookmark of the video at the elapsed time (the bookmark the engine finds by the two) is the image of the file.</summary>
    public Task UpdateVideoBookmarkThumbnailAsync(string videoURI, double videoElapsedTime, string thumbnailPath, Progressor progressor)
    {
      var mapView = ActiveMapViewInternal;
      if (mapView?.Map == null)
        return Task.CompletedTask;
      return QueuedTask.Run(() =>
      {
        var bookmarkInfo = new BookmarkInfo { mapPath = mapView.Map.URI, videoURI = videoURI, videoElapsedTime = videoElapsedTime, thumbnailPath = thumbnailPath, index = -1 };
        ServiceManager.Find<IBookmarkService>()?.UpdateBookmark(Project.Current.GetID(), mapView.ViewerID, ref bookmarkInfo);
      }, progressor);
    }

    #endregion

    #region Extents and spatial references

    /// <summary>The extent of the layers of the map (of its operational layers only when asked).</summary>
    public Task<EnvelopeN> QueryExtentOfAllLayers(Map map, bool operationalLayersOnly = false)
    {
      if (map == null)
        return Task.FromResult<EnvelopeN>(null);
      var layerPaths = map.GetLayersAsFlattenedList().Where(layer => !operationalLayersOnly || layer.MapLayerType == MapLayerType.Operational).Select(layer => layer.URI).ToArray();
      return QueuedTask.Run(() => XmlUtil.DeserializeXMLEx<EnvelopeN>(MapAuthoringService.QueryLayerExtent(Project.Current.GetID(), -1, map.URI, layerPaths, false), false));
    }

    /// <summary>The extent of the layer's features: all of them, the selected ones, or the ones visible in the active map view.</summary>
    public Task<EnvelopeN> QueryLayerExtent(Layer layer, QueryLayerExtentFilter filter)
    {
      if (layer?.Map == null)
        return Task.FromResult<EnvelopeN>(null);
      var mapView = ActiveMapViewInternal;
      return QueuedTask.Run(() =>
      {
        string xml = filter switch
        {
          QueryLayerExtentFilter.SelectedFeatures when mapView != null => MapQueryService.GetSelectionExtent(mapView.QuerySessionID, new[] { ((IInternalMapMember)layer).ID }),
          QueryLayerExtentFilter.VisibleFeatures when mapView != null => MapAuthoringService.QueryLayerExtent(layer.ProjectID, mapView.ViewerID, layer.Map.URI, new[] { layer.URI }, true),
          _ => MapAuthoringService.QueryLayerExtent(layer.ProjectID, -1, layer.Map.URI, new[] { layer.URI }, false)
        };
        return XmlUtil.DeserializeXMLEx<EnvelopeN>(xml, false);
      });
    }

    public Task<INativePropertySet> QueryLayerExtentAndSpatialReferencePropertiesAsync(int repositoryID, string layerPath, Progressor progressor)
    {
      return QueuedTask.Run(() => MapAuthoringService.QueryLayerExtentAndSpatialReferenceProperties(repositoryID, layerPath), progressor);
    }

    public Task<INativePropertySet> QueryLayerExtentPropertiesAsync(int repositoryID, string layerPath, Progressor progressor)
    {
      return QueuedTask.Run(() => MapAuthoringService.QueryLayerExtentProperties(repositoryID, layerPath), progressor);
    }

    public Task<INativePropertySet> QueryLayerSpatialReferencePropertiesAsync(int repositoryID, string layerPath, Progressor progressor)
    {
      return QueuedTask.Run(() => MapAuthoringService.QueryLayerSpatialReferenceProperties(repositoryID, layerPath), progressor);
    }

    #endregion

    #region Data sources

    public Task<INativePropertySet> QueryLayerDatasourcePropertiesAsync(int repositoryID, string layerPath, Progressor progressor)
    {
      return QueuedTask.Run(() => MapAuthoringService.QueryLayerDatasourceProperties(repositoryID, layerPath), progressor);
    }

    /// <summary>The properties the layer's source would have with the updated data connection (the layer itself is not changed).</summary>
    public Task<INativePropertySet> QueryUpdatedDataConnectionPropertiesAsync(int repositoryID, string mapPath, CIMBaseLayer layer, CIMDataConnection updatedCIMDataConnection, string sourcePortalUrl, string sourceUri, bool returnUpdatedLayerDefintionOnly, bool valid, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        var datasourceArgs = new UpdateDatasourceArgs
        {
          mapPath = mapPath,
          cimPath = layer?.URI,
          newDataConnectionXML = updatedCIMDataConnection?.ToXml(),
          sourcePortalUrl = sourcePortalUrl,
          sourceUri = sourceUri,
          mapMemberXML = layer?.ToXml()
        };
        return MapAuthoringService.QueryVirtualLayerDatasourceProperties(repositoryID, ref datasourceArgs, returnUpdatedLayerDefintionOnly, valid);
      }, progressor);
    }

    public Task<CIMDataConnection> QueryLayerDataConnectionAsync(int repositoryID, string layerPath, Progressor progressor = null)
    {
      return QueuedTask.Run(() => XmlUtil.DeserializeXMLEx<CIMDataConnection>(MapAuthoringService.QueryLayerDataConnection(repositoryID, layerPath), false), progressor);
    }

    public string QueryWorkspaceFromDataConnection(CIMDataConnection dataConnection) => MapAuthoringService.QueryWorkspaceFromDataConnection(dataConnection?.ToXml());

    public Task<string> QueryWorkspaceFromDataConnectionAsync(CIMDataConnection dataConnection, Progressor progressor = null)
    {
      return QueuedTask.Run(() => QueryWorkspaceFromDataConnection(dataConnection), progressor);
    }

    public Task<string> QueryDatasetNameFromDataConnectionAsync(CIMDataConnection dataConnection, Progressor progressor = null)
    {
      return QueuedTask.Run(() => MapAuthoringService.QueryDatasetNameFromDataConnection(dataConnection?.ToXml()), progressor);
    }

    public Task<string> QueryDisplayTableDefinitionFromLayerAsync(int projectID, string layerPath, Progressor progressor)
    {
      return QueuedTask.Run(() => MapAuthoringService.QueryDisplayTableDefinitionFromLayer(projectID, layerPath), progressor);
    }

    public Task<bool> QueryLayerIsRegisteredAsObjectAsync(int repositoryID, string layerPath, Progressor progressor)
    {
      return QueuedTask.Run(() => MapAuthoringService.QueryLayerIsRegisteredAsObject(repositoryID, layerPath), progressor);
    }

    public Task<bool> QueryIsRegisteredAsObjectAsync(string dataConnectionXML, Progressor progressor)
    {
      return QueuedTask.Run(() => MapAuthoringService.QueryIsRegisteredAsObject(dataConnectionXML), progressor);
    }

    #endregion

    #region Relates

    public Task<(CIMRelateInfoBase[], CIMDatabaseRelateInfo[])> QueryRelationshipClassesFromLayerAsync(int projectID, string layerPath, Progressor progressor = null)
    {
      return QueuedTask.Run(() =>
      {
        string relates = MapAuthoringService.QueryRelationshipClassesFromLayer(projectID, layerPath, out string databaseRelates);
        return (XmlUtil.DeserializeCIMArray<CIMRelateInfoBase>(relates), XmlUtil.DeserializeCIMArray<CIMDatabaseRelateInfo>(databaseRelates));
      }, progressor);
    }

    public Task<(CIMRelateInfoBase[], CIMDatabaseRelateInfo[])> QueryRelationshipClassesFromStandaloneTableAsync(int projectID, string tablePath, Progressor progressor = null)
    {
      return QueuedTask.Run(() =>
      {
        string relates = MapAuthoringService.QueryRelationshipClassesFromStandaloneTable(projectID, tablePath, out string databaseRelates);
        return (XmlUtil.DeserializeCIMArray<CIMRelateInfoBase>(relates), XmlUtil.DeserializeCIMArray<CIMDatabaseRelateInfo>(databaseRelates));
      }, progressor);
    }

    public Task<Tuple<CIMDatabaseRelateInfo[], INativePropertySet>> QueryDatabaseRelateInfoFromLayerAsync(int projectID, string layerPath, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        string relates = MapAuthoringService.QueryDatabaseRelateInfoFromLayer(projectID, layerPath, out INativePropertySet targetDataConnections);
        return Tuple.Create(XmlUtil.DeserializeCIMArray<CIMDatabaseRelateInfo>(relates), targetDataConnections);
      }, progressor);
    }

    public Task<Tuple<CIMDatabaseRelateInfo[], INativePropertySet>> QueryDatabaseRelateInfoFromStandaloneTableAsync(int projectID, string tablePath, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        string relates = MapAuthoringService.QueryDatabaseRelateInfoFromStandaloneTable(projectID, tablePath, out INativePropertySet targetDataConnections);
        return Tuple.Create(XmlUtil.DeserializeCIMArray<CIMDatabaseRelateInfo>(relates), targetDataConnections);
      }, progressor);
    }

    #endregion

    #region Rasters

    public Task<bool> QueryHasAttributeTableAsync(int repositoryID, string mapPath, string layerPath, Progressor progressor)
    {
      return QueuedTask.Run(() => RasterLayerService.HasAttributeTable(repositoryID, mapPath, layerPath), progressor);
    }

    public Task<long> QueryRasterBandCountAsync(int repositoryID, string mapPath, string layerPath, Progressor progressor)
    {
      return QueuedTask.Run(() => RasterLayerService.QueryRasterBandCount(repositoryID, mapPath, layerPath), progressor);
    }

    public Task<string[]> QueryRasterBandNamesAsync(int repositoryID, string mapPath, string layerPath, Progressor progressor)
    {
      return QueuedTask.Run(() => RasterLayerService.QueryRasterBandNames(repositoryID, mapPath, layerPath), progressor);
    }

    public Task<string[]> QueryRasterBandWavelengthsAsync(int repositoryID, string mapPath, string layerPath, Progressor progressor)
    {
      return QueuedTask.Run(() => RasterLayerService.QueryRasterBandWavelengths(repositoryID, mapPath, layerPath), progressor);
    }

    Task<string[]> IInternalMappingModule.QueryNitfExtraItemsAsync(int repositoryID, string mapPath, string layerPath, Progressor progressor)
    {
      return QueryNitfExtraItemsAsync(repositoryID, mapPath, layerPath, progressor);
    }

    /// <summary>The extra items (images and data of the file besides the layer's own) of the NITF layer.</summary>
    internal static Task<string[]> QueryNitfExtraItemsAsync(int repositoryID, string mapPath, string layerPath, Progressor progressor)
    {
      return QueuedTask.Run(() => Current.RasterLayerService.QueryNitfExtraItems(repositoryID, mapPath, layerPath), progressor);
    }

    /// <summary>The histogram counts of the band for the color index, with their lookup values.</summary>
    public Task<Tuple<int[], int[]>> QueryRasterHistogramCountsAsync(int repositoryID, string mapPath, string layerPath, int bandID, int colorIndex, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        int[] counts = RasterLayerService.GetRasterHistogramCountByBandIndex(repositoryID, mapPath, layerPath, bandID, colorIndex, out int[] lookups);
        return Tuple.Create(counts, lookups);
      }, progressor);
    }

    public Task<double[]> QueryRasterHistogramMinMaxAsync(int repositoryID, string mapPath, string layerPath, int bandID, Progressor progressor)
    {
      return QueuedTask.Run(() => RasterLayerService.GetRasterHistogramMinMaxByBandIndex(repositoryID, mapPath, layerPath, bandID), progressor);
    }

    public Task SwitchMapFromICSToBaseCSAsync(int repositoryID, string mapPath, Progressor progressor)
    {
      return QueuedTask.Run(() => RasterLayerService.SwitchMapFromICSToBaseCS(repositoryID, mapPath), progressor);
    }

    #endregion
  }
}

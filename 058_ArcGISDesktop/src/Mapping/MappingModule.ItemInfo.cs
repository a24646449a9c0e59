/*
 * Answers the catalog's and the project's requests about map items, and receives the engine's
 * voxel layer callbacks. Public entry points find the target map by id through FindMapByID, by URI
 * through Internal.FindMap, or as the active view's map, then hand off to private helpers; engine
 * work runs inside QueuedTask.Run, and new maps get their views through OpenMapItemView. The
 * metadata members all start from SelectedMetadataMapMember and fall back to the active map when
 * nothing is selected. Every voxel callback ends in OnVoxelLayerChanged, and the isosurface
 * callbacks first pass through the isosurface handlers so the layer's isosurface groups are
 * reloaded before the change is published.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Metadata;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json;
using Properties = ArcGIS.Desktop.Internal.Mapping.Properties;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// What the catalog and the project ask the mapping module about map items: adding items and
  /// layers to a map, opening web maps, map packages, map documents and preplanned map areas, new
  /// maps and styles, the metadata of the selected map member; and the voxel layer callbacks of
  /// the engine.
  /// </summary>
  internal sealed partial class MappingModule
  {
    #region IInternalMappingItemInfo Members

    /// <summary>
    /// False when there is no active view as well as when the view holds no map.
    /// </summary>
    public bool HasActiveMap => ActiveMapView?.Map != null;

    public string ActiveMapURI => ActiveMapView?.Map?.URI;

    public bool CanAddItemInfo(ItemInfoValue itemInfoValue)
    {
      var map = ActiveMapView?.Map;
      // With no active map the answer is false without asking Map.CanAdd; otherwise the item's
      // type id and type are checked against the active map's type and default viewing mode.
      return map != null && Map.CanAdd(itemInfoValue.typeID, map.MapType, map.DefaultViewingMode, itemInfoValue.type);
    }

    /// <summary>
    /// When no project map has the id, FindMapByID gives null and the task completes with null
    /// without adding anything.
    /// </summary>
    public Task<string> AddItemInfoAsync(int mapID, ItemInfoValue itemInfoValue, int insertIndex) =>
      AddItemInfosToMapAsync(FindMapByID(mapID), new[] { itemInfoValue }, insertIndex);

    public Task<string> AddItemInfosAsync(string mapUri, ItemInfoValue[] itemInfoValues, int insertIndex) =>
      AddItemInfosToMapAsync(Internal.FindMap(mapUri), itemInfoValues, insertIndex);

    /// <summary>
    /// These two overloads target the active view's map, so with no active view they also complete
    /// with null.
    /// </summary>
    public Task<string> AddItemInfoAsync(ItemInfoValue itemInfoValue, int insertIndex) =>
      AddItemInfosToMapAsync(ActiveMapView?.Map, new[] { itemInfoValue }, insertIndex);

    public Task<string> AddItemInfosAsync(ItemInfoValue[] itemInfoValues, int insertIndex) =>
      AddItemInfosToMapAsync(ActiveMapView?.Map, itemInfoValues, insertIndex);

    /// <summary>
    /// A map id that matches no map, or a null layer, gives a completed task and adds nothing.
    /// </summary>
    public Task AddLayerAsync(int mapID, CIMBaseLayer layer, int insertIndex) => AddLayerToMapAsync(FindMapByID(mapID), layer, insertIndex);

    public Task AddLayerAsync(CIMBaseLayer layer, int insertIndex) => AddLayerToMapAsync(ActiveMapView?.Map, layer, insertIndex);

    public IEnumerable<MapInfo> AvailableMaps()
    {
      // Each map project item becomes a MapInfo of its name and path; with no current project the
      // result is an empty list, never null.
      return Project.Current?.GetItems<MapProjectItem>().Select(item => new MapInfo() { Name = item.Name, URI = item.Path }).ToList() ?? new List<MapInfo>();
    }

    /// <summary>
    /// Imports the map documents into the project and opens a view of each map imported. The
    /// results are the containers, the maps and the items imported of each document.
    /// </summary>
    public async Task<Tuple<string[], string[], string[][]>> OpenImportMapDocumentAsync(string[] documentPaths, ImportParameters parameters)
    {
      Tuple<string[], string[], string[][]> results;
      // The progress dialog's step count is the number of documents, so a null documentPaths
      // throws here before any import starts.
      using (var progSrc = new CancelableProgressorSource(new ProgressDialog(Properties.Resources.MapImport_Title, Properties.Resources.MapImport_Cancel, (uint)documentPaths.Length, false)))
      {
        // A null parameters argument is replaced by the default import parameters.
        results = await Internal.ImportMapDocumentAsync(documentPaths, parameters ?? ImportParameters.Default(), progSrc.Progressor);
      }
      // Item2 holds the paths of the imported maps; views are opened only when the import returned
      // them, and the source above is already disposed by then.
      if (results?.Item2 != null)
        await QueuedTask.Run(() =>
        {
          foreach (var mapPath in results.Item2)
            OpenMapItemView(mapPath);
        });
      return results;
    }

    public Task<string[]> OpenMapPackageAsync(ItemInfoValue itemInfoValue) => OpenMapPackageAsync(itemInfoValue, ImportParameters.Default());

    /// <summary>
    /// Opens the package's maps in the project: a mobile scene package becomes a new map, any
    /// other map package is imported. Returns the paths of what it added to the project.
    /// </summary>
    public async Task<string[]> OpenMapPackageAsync(ItemInfoValue itemInfoValue, ImportParameters parameters)
    {
      // The extension test ignores case, so a path ending in ".MSPK" also takes the mobile scene
      // branch.
      if (string.Equals(Path.GetExtension(itemInfoValue.catalogPath), ".mspk", StringComparison.OrdinalIgnoreCase))
      {
        var mapUri = await QueuedTask.Run(() => OpenImportMobileScene(itemInfoValue.catalogPath));
        // An empty or null map URI gives an empty array rather than null.
        return string.IsNullOrEmpty(mapUri) ? new string[0] : new[] { mapUri };
      }
      var results = await OpenImportMapDocumentAsync(new[] { itemInfoValue.catalogPath }, parameters);
      // Only one document is imported, so the first entry of Item3 is this package's item list; a
      // null result at any level becomes an empty array.
      return results?.Item3?.FirstOrDefault() ?? new string[0];
    }

    public string[] OpenMapPackage(ItemInfoValue itemInfoValue) => OpenMapPackage(itemInfoValue, ImportParameters.Default());

    /// <summary>
    /// Blocks the calling thread on the async import; an exception from it arrives wrapped in an
    /// AggregateException because of .Result.
    /// </summary>
    public string[] OpenMapPackage(ItemInfoValue itemInfoValue, ImportParameters parameters) => OpenMapPackageAsync(itemInfoValue, parameters).Result;

    public Task OpenWebMapAsync(ItemInfoValue itemInfoValue) => QueuedTask.Run(() => OpenWebMap(itemInfoValue));

    /// <summary>Makes a map of the web map (or mobile map) in the project and opens its view; returns the map's path.</summary>
    public string OpenWebMap(ItemInfoValue itemInfoValue)
    {
      // Project.Current is used without a null check, so a project must be open.
      var mapPath = MapAuthoringService.CreateNewMapFromWebMapOrMMap(Project.Current.GetID(), itemInfoValue);
      // Going through OnOpenWebMap means an empty map path or test mode leaves the new map without
      // an open view.
      OnOpenWebMap(itemInfoValue, mapPath);
      return mapPath;
    }

    public void OnOpenWebMap(ItemInfoValue itemInfoValue, string mapPath) => OpenMapItemView(mapPath);

    public Task<bool> SyncPortalSourceMap(string uri) => SynchronizeMapWithPortalItemMapAsync(uri);

    /// <summary>
    /// Both new-map entry points share one helper and differ only in the flag: true here for the
    /// open variant, false below.
    /// </summary>
    public Task<MapInfo> OpenCreateNewMapAsync(MapType mapType, MapViewingMode mapViewingMode) =>
      InternalOpenCreateNewMapAsync(mapType, true, mapViewingMode);

    public Task<MapInfo> CreateNewMapAsync(MapType mapType, MapViewingMode mapViewingMode) =>
      InternalOpenCreateNewMapAsync(mapType, false, mapViewingMode);

    public string LocalizedStyleName(string styleKey) => StyleService.LocalizedStyleName(styleKey);

    /// <summary>Adds the style files to the project; returns the styles added.</summary>
    public Task<List<Item>> AddFileStyles(IEnumerable<Item> styles)
    {
      return QueuedTask.Run(() =>
      {
        var added = new List<Item>();
        // A null sequence is treated as empty, so the task returns an empty list.
        foreach (var style in styles ?? Enumerable.Empty<Item>())
        {
          // A null answer from the service counts as no styles; each added path is looked up in
          // the project and paths that find no item are dropped, so the list can be shorter than
          // what the service added.
          var stylePaths = StyleService.AddStylesFromFile(Project.Current.GetID(), style.Path) ?? new string[0];
          added.AddRange(stylePaths.Select(stylePath => Project.Current.FindItem(stylePath)).Where(item => item != null));
        }
        return added;
      });
    }

    /// <summary>Creates a new style file; with <paramref name="reference"/> the project references it.</summary>
    public Task<Item> NewFileStyle(string stylePath, bool reference)
    {
      return QueuedTask.Run(() =>
      {
        // The style file is created before the reference choice, so it exists in both branches.
        StyleService.CreateStyle(stylePath);
        // Without a reference the result is an item made from the path alone, not one found in the
        // project.
        if (!reference)
          return ItemFactory.Instance.Create(stylePath);
        StyleService.SetStyleReferenced(Project.Current.GetID(), stylePath, true);
        // Null when the project cannot find the item just referenced.
        return Project.Current.FindItem(stylePath);
      });
    }

    /// <summary>
    /// Null when there is no active view or it holds no map.
    /// </summary>
    public Task<SpatialReference> GetCurrentMapSpatialReferenceAsync() => QueuedTask.Run(() => ActiveMapView?.Map?.SpatialReference);

    /// <summary>The project's map with the id, or null.</summary>
    private Map FindMapByID(int mapID) =>
      Project.Current?.GetItems<MapProjectItem>().Select(item => Internal.FindMap(item.Path)).FirstOrDefault(map => map != null && map.ID == mapID);

    /// <summary>Adds the items to the map; the URI of the first member added, null without a map.</summary>
    private static Task<string> AddItemInfosToMapAsync(Map map, ItemInfoValue[] itemInfoValues, int insertIndex) =>
      map == null ? Task.FromResult<string>(null) : ((IInternalMap)map).AddItemInfosAsync(itemInfoValues, insertIndex);

    /// <summary>
    /// Adds the layer of the definition to the map at the index, the way a layer file is added:
    /// the definition goes in a layer document written to a temporary file.
    /// </summary>
    private Task AddLayerToMapAsync(Map map, CIMBaseLayer layer, int insertIndex)
    {
      // Nothing is queued for a missing map or layer.
      if (map == null || layer == null)
        return Task.CompletedTask;
      return QueuedTask.Run(() =>
      {
        // A new GUID names the file, so each call writes its own temporary file.
        var layerFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".lyrx");
        try
        {
          // The layer is the only entry both in Layers, by its URI, and in LayerDefinitions, by
          // its full definition.
          var layerDocument = new CIMLayerDocument() { Layers = new[] { layer.URI }, LayerDefinitions = new CIMDefinition[] { layer } };
          File.WriteAllText(layerFilePath, layerDocument.ToJson());
          var itemInfoValue = ItemInfoHelper.GetItemInfoValue(layerFilePath, string.Empty);
          // When the written file gives no item info nothing is added, and the finally block still
          // removes the file.
          if (!itemInfoValue.HasValue)
            return;
          // The layer file goes into the current project's map of this URI at the caller's insert
          // index.
          var args = new CreateLayerArgs() { repositoryID = Project.Current.GetID(), mapURI = map.URI, insertIndex = insertIndex, autoZoomOnLayerAdded = 1 };
          MapAuthoringService.AddLayerFile(ref args, itemInfoValue.Value, true);
        }
        finally
        {
          // Runs on every exit, including the early return and an exception from writing or
          // adding, so no temporary file is left behind.
          if (File.Exists(layerFilePath))
            File.Delete(layerFilePath);
        }
      });
    }

    /// <summary>Opens the view of the project's map (no view in test mode).</summary>
    private static void OpenMapItemView(string mapPath)
    {
      // An empty path or test mode opens nothing; a path whose item is missing or is not an
      // IItemInternal also opens nothing.
      if (string.IsNullOrEmpty(mapPath) || FrameworkApplication.TestMode)
        return;
      (Project.Current.FindItem(mapPath) as IItemInternal)?.OpenView();
    }

    #endregion

    #region IPreplannedMapAreasHelper Members

    /// <summary>The preplanned map areas of the web map, each read from the JSON the engine gives.</summary>
    public Task<List<MapAreaInfo>> GetPreplannedMapAreaInfosAsync(string mapURL, string tempDirPath)
    {
      return QueuedTask.Run(() =>
      {
        // A null answer from the engine is read as no areas.
        var mapAreaInfos = MapAuthoringService.GetPreplannedMapAreaInfos(mapURL, tempDirPath) ?? new string[0];
        // Empty strings are skipped; a string that is not valid JSON for MapAreaInfo makes
        // Json.NET throw and faults the task.
        return mapAreaInfos.Where(json => !string.IsNullOrEmpty(json)).Select(json => JsonConvert.DeserializeObject<MapAreaInfo>(json)).ToList();
      });
    }

    public Task<bool> DownloadPreplannedMapAreaAsync(string mapURL, string mapAreaID, string mmpkDownloadPath, string baseMapFilePath, Progressor? progressor = null)
    {
      return QueuedTask.Run(() =>
      {
        // Stays false unless the engine sets it through the ref argument.
        bool isCompleted = false;
        // The engine gets a progress callback only when a progressor was given; it wraps that
        // progressor.
        var callback = progressor == null ? null : new OfflineReplicaProgressor(progressor);
        MapAuthoringService.DownloadPreplannedMapArea(mapURL, mapAreaID, mmpkDownloadPath, baseMapFilePath, callback, ref isCompleted);
        return isCompleted;
      });
    }

    /// <summary>Makes a map of the downloaded map area (a mobile map) in the project and opens its view.</summary>
    public Task OpenPreplannedMapAreaAsync(int repositoryID, string downloadedMapAreaDirectoryPath)
    {
      return QueuedTask.Run(() =>
      {
        var itemInfoValue = ItemInfoHelper.GetItemInfoValue(downloadedMapAreaDirectoryPath, string.Empty);
        // A directory that gives no item info makes no map and opens nothing.
        if (!itemInfoValue.HasValue)
          return;
        OpenMapItemView(MapAuthoringService.CreateNewMapFromWebMapOrMMap(repositoryID, itemInfoValue.Value));
      });
    }

    #endregion

    #region IArcGISModuleMetadata Members

    /// <summary>The layer or standalone table selected last in the active view's contents, or null.</summary>
    private static MapMember SelectedMetadataMapMember =>
      (MapMember)ActiveTOC?.MostRecentlySelectedLayer ?? ActiveTOC?.MostRecentlySelectedStandaloneTable;

    /// <summary>The selected layer or table, else the active map, has metadata to view.</summary>
    public bool GetCanViewMetadata()
    {
      var mapMember = SelectedMetadataMapMember;
      // When a layer or table is selected its own support decides; only with no selection does the
      // active map count.
      return mapMember != null ? mapMember.SupportsMetadata : HasActiveMap;
    }

    public Item GetSelectedItem()
    {
      var mapMember = SelectedMetadataMapMember;
      // A selected member without metadata support gives null even when an active map exists;
      // there is no fall back to the map.
      if (mapMember != null)
        return mapMember.SupportsMetadata ? Project.Current?.FindItem(mapMember.URI) : null;
      return HasActiveMap ? Project.Current?.FindItem(ActiveMapURI) : null;
    }

    /// <summary>The selected item, then the items of the group layers and the map that hold it, innermost first.</summary>
    public IList GetSelectedItemAndAncestors()
    {
      var items = new List<Item>();
      var selectedItem = GetSelectedItem();
      // With nothing selected, or a selected member without metadata, the list is empty.
      if (selectedItem == null)
        return items;
      items.Add(selectedItem);
      var mapMember = SelectedMetadataMapMember;
      // With no selected member the selected item is the active map, so the list holds it alone.
      if (mapMember == null)
        return items;
      var ancestorPaths = new List<string>();
      // Climbs parents while each is a Layer, adding group layer URIs innermost first; a
      // standalone table is not a Layer, so the loop never runs for it. Example: a layer in group
      // B inside group A in map M gives the layer's item, then B, A and M.
      for (var parent = (mapMember as Layer)?.Parent; parent is Layer groupLayer; parent = groupLayer.Parent)
        ancestorPaths.Add(groupLayer.URI);
      ancestorPaths.Add(mapMember.Map?.URI);
      // Null or empty paths and paths the project cannot find are dropped rather than added as
      // nulls.
      items.AddRange(ancestorPaths.Where(path => !string.IsNullOrEmpty(path)).Select(path => Project.Current.FindItem(path)).Where(item => item != null));
      return items;
    }

    #endregion

    #region IInternalDesignView Members

    /// <summary>
    /// The cast reaches the explicit IDesignViewItem implementation; the map member stands in as
    /// the item and false is passed unchanged.
    /// </summary>
    public Task<Pane> OpenFieldsViewFromMapMemberAsync(MapMember mapMember, string[] seletedFields = null) =>
      ((ArcGIS.Desktop.Internal.Catalog.IDesignViewItem)this).OpenFieldsViewFromItemAsync(mapMember, false, seletedFields);

    #endregion

    #region IVoxelLayerSync Members

    public void OnIsosurfacePropertyChanged(int repositoryID, string mapPath, string layerPath, string[] variableNames, int[] itemIndices, VoxelIsosurfaceProperty[] properties, object[] values)
    {
      // The isosurface handler runs first so the layer's isosurfaces are updated before the
      // general change notice is queued.
      OnVoxelIsosurfacePropertiesChanged(repositoryID, layerPath, variableNames, itemIndices, properties, values);
      OnVoxelLayerChanged(repositoryID, layerPath);
    }

    public void OnIsosurfaceCreated(int repositoryID, string mapPath, string layerPath, IIsosurfaceInterop isosurfaceInterop)
    {
      OnVoxelIsosurfaceCreated(repositoryID, layerPath, isosurfaceInterop, true);
      OnVoxelLayerChanged(repositoryID, layerPath);
    }

    public void OnIsosurfaceDefinitionUpdated(int repositoryID, string mapPath, string layerPath, int index, IIsosurfaceInterop isosurfaceInterop)
    {
      // A redefined isosurface reloads the layer's isosurface groups like a new one, but publish
      // is false, so no created event is raised.
      OnVoxelIsosurfaceCreated(repositoryID, layerPath, isosurfaceInterop, false);
      OnVoxelLayerChanged(repositoryID, layerPath);
    }

    public void OnIsosurfaceRemoved(int repositoryID, string mapPath, string layerPath, string[] variableNames, int[] itemIndices)
    {
      // The removed isosurfaces are collected by the handler before the groups reload, so the
      // event can still name them.
      OnVoxelIsosurfacesRemoved(repositoryID, layerPath, variableNames, itemIndices);
      OnVoxelLayerChanged(repositoryID, layerPath);
    }

    /// <summary>
    /// The slice and section callbacks use only the repository id and the layer path; their other
    /// arguments are not read.
    /// </summary>
    public void OnVoxelSliceCreated(int repositoryID, string mapPath, string layerPath, int index, IVoxelPlaneInterop sliceInterop) =>
      OnVoxelLayerChanged(repositoryID, layerPath);

    public void OnVoxelSliceRemoved(int projectID, string mapPath, string layerPath, int[] index) =>
      OnVoxelLayerChanged(projectID, layerPath);

    public void OnVoxelSlicePropertyChanged(int repositoryID, string mapPath, string layerPath, int[] itemIndices, VoxelSliceProperty property, object[] values) =>
      OnVoxelLayerChanged(repositoryID, layerPath);

    public void OnVoxelSliceUpdated(int repositoryID, string mapPath, string layerPath, int index, string voxelLayerSliceXml, bool updateViaGUI, double position, double maxPosition, double orientation, double tilt) =>
      OnVoxelLayerChanged(repositoryID, layerPath);

    public void OnVoxelSliceSelectionChanged(int projectID, string mapPath, string layerPath, int currentSelectedSliceIndex) =>
      OnVoxelLayerChanged(projectID, layerPath);

    public void OnVoxelStaticSectionCreated(int repositoryID, string mapPath, string layerPath, int index, string voxelLayerSectionXML) =>
      OnVoxelLayerChanged(repositoryID, layerPath);

    public void OnVoxelStaticSectionPropertyChanged(int repositoryID, string mapPath, string layerPath, int[] itemIndices, VoxelStaticSectionProperty property, object[] values) =>
      OnVoxelLayerChanged(repositoryID, layerPath);

    public void OnVoxelStaticSectionsRemoved(int projectID, string mapPath, string layerPath, int[] index) =>
      OnVoxelLayerChanged(projectID, layerPath);

    public void OnVoxelStaticSectionsCreatedFromXml(int repositoryID, string mapPath, string layerPath, int[] itemIndices, string[] voxelStaticSectionXMLs) =>
      OnVoxelLayerChanged(repositoryID, layerPath);

    public void OnVoxelDynamicSectionCreated(int repositoryID, string mapPath, string layerPath, int index, IVoxelPlaneInterop voxelDynamicSectionInterop) =>
      OnVoxelLayerChanged(repositoryID, layerPath);

    public void OnVoxelDynamicSectionPropertyChanged(int repositoryID, string mapPath, string layerPath, int[] itemIndices, VoxelDynamicSectionProperty property, object[] values) =>
      OnVoxelLayerChanged(repositoryID, layerPath);

    public void OnVoxelDynamicSectionsRemoved(int projectID, string mapPath, string layerPath, int[] index) =>
      OnVoxelLayerChanged(projectID, layerPath);

    public void OnVoxelDynamicSectionsCreatedFromXml(int repositoryID, string mapPath, string layerPath, int[] itemIndices, string[] voxelDynamicSectionXMLs) =>
      OnVoxelLayerChanged(repositoryID, layerPath);

    public void OnVoxelDynamicSectionSelectionChanged(int projectID, string mapPath, string layerPath, int currentSelectedDynamicSectionIndex) =>
      OnVoxelLayerChanged(projectID, layerPath);

    public void OnVoxelDynamicSectionUpdated(int repositoryID, string mapPath, string layerPath, int index, string voxelDynamicSectionXML, bool updateViaGUI, double position, double maxPosition, double orientation, double tilt) =>
      OnVoxelLayerChanged(repositoryID, layerPath);

    public void OnVoxelStatisticsUpdated(int repositoryID, string mapPath, string layerPath, string variable, IVoxelVariableStatisticsInterop variableStatisticsInterop)
    {
      // The layer keeps the statistics: its variables' symbology pages are made from them.
      Layer layer = Internal.GetLayer(layerPath);
      (layer as VoxelLayer)?.SetVariableStatistics(variable, variableStatisticsInterop);
      // Published with the Renderer hint, while most other callbacks use Any.
      OnVoxelLayerChanged(repositoryID, layer, MapMemberEventHint.Renderer);
    }

    public void OnVoxelUniqueValuesAdded(int repositoryID, string mapPath, string layerPath, string variable, string[] colorXMLs, int[] values) =>
      OnVoxelLayerChanged(repositoryID, layerPath, MapMemberEventHint.Renderer);

    /// <summary>
    /// These callbacks name the layer by id, so the layer is looked up by id instead of by path.
    /// </summary>
    public void OnVoxelSliceEditToolChanged(int repositoryID, string mapPath, int layerID, VoxelEditTool tool) =>
      OnVoxelLayerChanged(repositoryID, Internal.GetLayer(layerID));

    public void OnVoxelDrawStateChanged(int repositoryID, string mapPath, int layerID, bool invalidSpatialReference, bool invalidRenderingMode) =>
      OnVoxelLayerChanged(repositoryID, Internal.GetLayer(layerID));

    public void OnVoxelStaticSectionRasterUpdated(int repositoryID, string mapPath, int layerID, int index, int timeIndex) =>
      OnVoxelLayerChanged(repositoryID, Internal.GetLayer(layerID));

    public void OnVoxelStaticSectionDefinitionUpdated(int repositoryID, string mapPath, string layerPath, int index, string definitionXml) =>
      OnVoxelLayerChanged(repositoryID, layerPath);

    /// <summary>
    /// Resolves the path to a layer; Any is the hint unless the caller chooses another.
    /// </summary>
    private static void OnVoxelLayerChanged(int repositoryID, string layerPath, MapMemberEventHint eventHint = MapMemberEventHint.Any) =>
      OnVoxelLayerChanged(repositoryID, Internal.GetLayer(layerPath), eventHint);

    /// <summary>
    /// A change the engine made to a voxel layer (its isosurfaces, slices, sections, statistics or
    /// drawing) of the current project: the layer's properties changed.
    /// </summary>
    private static void OnVoxelLayerChanged(int repositoryID, Layer layer, MapMemberEventHint eventHint = MapMemberEventHint.Any)
    {
      // A notice for another project, or a layer that is null or not a VoxelLayer, is dropped with
      // no event.
      if (repositoryID != InternalProjectExtensions.GetID(Project.Current) || !(layer is VoxelLayer))
        return;
      // One hint and one layer go into the event, and it is published on the UI thread, not on the
      // engine's calling thread.
      Utilities.RunOnUIThread(() =>
        MapMemberPropertiesChangedEvent.Publish(new MapMemberPropertiesChangedEventArgs(new[] { eventHint }, new List<MapMember>() { layer })));
    }

    #endregion
  }
}

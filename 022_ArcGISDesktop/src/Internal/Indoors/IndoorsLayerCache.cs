using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using System.Text.RegularExpressions;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Indoors;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Internal.Indoors
{
  /// <summary>
  /// Ordered cache of the point and polygon layers in the active map. Entries from map service
  /// sublayers wrap transient feature layers held in a separate scratch map. All access to
  /// _layersCache goes through _lockLayersCache, and each entry's Index is kept equal to its list
  /// position.
  /// </summary>
  internal class IndoorsLayerCache : IDisposable
  {
    // feature layer cache is invalid until confirmed otherwise - after application startup, application closing, 
    // active map changed, and rebuilding the feature layer cache
    public bool IsReady { get; set; }

    private bool _isAppClosing = false;
    private bool _disposed;
    private Map _mapOfFeatureLayersFromMapServiceSublayers;
    public const string ScratchMapName = "indoors_msl_sublayers";
    internal static IInternalMappingModule MappingInternal => FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
    private object _lockLayersCache = new object();
    private List<CategoryLayer> _layersCache = new List<CategoryLayer>();

    // keeps track of the CIM URI given to feature layers created from dynamic map service sublayers (in the scratch Pro map)
    private Dictionary<string, string> _dictSublayerURLtoCIMURI = new Dictionary<string, string>();
    private int LastActiveMapId { get; set; } = -1; // keep track of last MapId from active map view changed events.  these events fire multiple times for the same map

    public IndoorsLayerCache()
    {
      ActiveMapViewChangedEvent.Subscribe(ActiveMapViewChanged);
      ApplicationClosingEvent.Subscribe(OnAppClosing);
      LayersAddedEvent.Subscribe(OnLayerAdded);
      LayersMovedEvent.Subscribe(OnLayersMovedEvent);
      LayersRemovedEvent.Subscribe(OnLayerRemoved);
      MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertyChanged);
    }

    // destructor
    ~IndoorsLayerCache()
    {
      Dispose();
    }

    public void Dispose()
    {
      // The flag makes a second call do nothing, such as a call from the finalizer after an
      // explicit Dispose.
      if (!_disposed)
      {
        _disposed = true;
        ActiveMapViewChangedEvent.Unsubscribe(ActiveMapViewChanged);
        ApplicationClosingEvent.Unsubscribe(OnAppClosing);
        LayersAddedEvent.Unsubscribe(OnLayerAdded);
        LayersMovedEvent.Unsubscribe(OnLayersMovedEvent);
        LayersRemovedEvent.Unsubscribe(OnLayerRemoved);
        MapMemberPropertiesChangedEvent.Unsubscribe(OnMapMemberPropertyChanged);

        // release references.  may have been released elsewhere but do it here as sanity
        _mapOfFeatureLayersFromMapServiceSublayers = null;
        lock (_lockLayersCache)
        {
          _layersCache.Clear();
        }
      }
    }

    /// <summary>
    /// Returns the cache of registered layers as an array.  Order is determined by the order the layers are in the active map
    /// </summary>
    /// <returns></returns>
    internal ObservableCollection<CategoryLayer> GetCachedLayers()
    {
      var layersarray = new ObservableCollection<CategoryLayer>();

      lock (_lockLayersCache)
      {
        // The copy is a snapshot, so later cache changes do not alter it, but its entries are the
        // same objects as in the cache.
        layersarray = _layersCache.ToObservableCollection();
      }

      return layersarray;
    }

    /// <summary>
    /// Find corresponding cache layer
    /// </summary>
    /// <param name="layerUri"></param>
    /// <returns></returns>
    internal CategoryLayer FindCachedLayer(string layerUri)
    {
      CategoryLayer categoryLayer = null;

      lock (_lockLayersCache)
      {
        // Find matching layer
        categoryLayer = _layersCache.Find(cl => cl.GetWorkingURI() == layerUri);
      }

      return categoryLayer;
    }

    /// <summary>
    /// Find corresponding cache layer index
    /// </summary>
    /// <param name="layerUri"></param>
    /// <returns></returns>
    internal int FindCachedLayerIndex(string layerUri)
    {
      int iIndex = -1;

      lock (_lockLayersCache)
      {
        // Find matching layer
        iIndex = _layersCache.FindIndex(cl => cl.GetWorkingURI() == layerUri);
      }

      return iIndex;
    }
    /// <summary>
    /// Returns the number of layers in the cache
    /// </summary>
    /// <returns></returns>
    internal int CachedLayerCount()
    {
      int layerCount = 0;

      lock (_lockLayersCache)
      {
        layerCount = _layersCache.Count;
      }

      return layerCount;
    }

    /// <summary>
    /// Rebuild the cache of layers in the active map that meet the requirements for authoring rendering categories
    /// </summary>
    /// <returns></returns>
    internal async Task<bool> LoadLayersCache()
    {
      bool bOK = true;

      if (IndoorsExtension.IsAppClosing)
        return false;

      // occasionally while shutting down a 3d scene additional feature layer metadata is triggered
      // ignore if you cannot get an active map view
      if (MapUtilities.ActiveMapViewInternal == null)
        return false;

      // -1 means no map id has been seen yet. Only the first caller records it; later changes are
      // handled in ActiveMapViewChanged.
      if (LastActiveMapId == -1)
        LastActiveMapId = MapUtilities.ActiveMapId;

      try
      {
        // make sure we don't have lingering transient layers in the ppkx map - account layer
        await DropScratchMapAsync();

        lock (_lockLayersCache)
        {
          _layersCache.Clear();
        }

        bOK = true;

        // analyze the active map for layers that may need to have their metadata cached
        await QueuedTask.Run(async () =>
        {
          var activeMapLayers = MapUtilities.ActiveMap?.GetLayersAsFlattenedList();
          // No map or no layers leaves the cache empty, and the load still reports success and
          // marks the cache ready.
          if (activeMapLayers == null || activeMapLayers.IsEmpty())
            return;

          if (IndoorsExtension.IsAppClosing)
            return;

          foreach (var iLayer in activeMapLayers)
          {
            // feature layers.  add if they are point and/or polygon feature layers
            if (iLayer is FeatureLayer fLayer)
            {
              if (fLayer.ShapeType == mitaDorType.mitaDorPoint ||
               fLayer.ShapeType == mitaDorType.mitaDorPolygon)
              {
                var parentLayer = fLayer.Parent as GroupLayer;
                string parentGroupLayer = parentLayer != null ? parentLayer.Name : string.Empty;
                // The &= keeps scanning after a failure so other layers are still cached, but any
                // single failure makes the load return false.
                bOK &= await AddFeatureLayerAsync(fLayer, parentGroupLayer);
              }
            }
            // dynamic service layer that is a map service.
            // expect to find point and/or polygon feature layers
            else if (iLayer is DynamicServiceLayer dynamicLayer)
            {
              // Only connected services whose URL ends in mapserver, compared case-insensitively,
              // with at least one sublayer are scanned.
              if (dynamicLayer.ConnectionStatus == ConnectionStatus.Connected &&
                dynamicLayer.URL.ToLower().EndsWith("mapserver") &&
                dynamicLayer.Layers != null && dynamicLayer.Layers.Count > 0)
              {
                // not more than one level of nesting in map services
                for (int i = 0; i < dynamicLayer.Layers.Count; i++)
                {
                  var layer = dynamicLayer.Layers[i];
                  bOK &= await AddServiceSubLayer(dynamicLayer, layer);
                }
              }
            }
          }

          return;
        });

        // On failure the partly filled cache remains, IsReady keeps its previous value and no
        // ready event is published.
        if (!bOK)
        {
          Logger.Error("Error loading categories layer cache");
          return false;
        }

        // isAppClosing check above should cover the following, but just in case...
        IsReady = true;

        //Tell CategoryManager it is OK to make category layers (layer caching is completed)
        IndoorsLayerCacheReadyEvent.Publish(new EventArgs());
      }
      catch (Exception e)
      {
        Logger.Error(e);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Adds a map service sublayer that references a feature class to the list of layers to build cached metadata for
    /// Code ported from Indoors 2.x sourcecode
    /// </summary>
    /// <param name="dynamicLayer"></param>
    /// <param name="layer"></param>
    /// <returns></returns>
    private async Task<bool> AddServiceSubLayer(DynamicServiceLayer dynamicLayer, Layer subLayer)
    {
      bool bOK = true;

      // Composite sublayers are walked recursively, so service sublayers at any depth reach the
      // else branch.
      var compositeLayer = subLayer as ServiceCompositeSubLayer;
      if (compositeLayer != null && compositeLayer.MapLayerType == MapLayerType.Operational)
      {
        for (int j = 0; j < compositeLayer.Layers.Count; j++)
        {
          var nLayer = compositeLayer.Layers[j];
          bOK &= await AddServiceSubLayer(dynamicLayer, nLayer);
        }
      }
      else
      {
        var ssLayer = subLayer as ServiceSubLayer;
        if (ssLayer != null && ssLayer.MapLayerType == MapLayerType.Operational)
        {
          FeatureLayer mapServiceLayerAsFeatureLayer = null;
          string layerUrl = string.Empty;
          Uri layerUri = null;
          int sublayerId = 0;
          try
          {
            string parentGroupLayerName = string.Empty;
            var parentLayer = dynamicLayer.Parent as GroupLayer;
            if (parentLayer != null)
            {
              parentGroupLayerName = parentLayer.Name;
            }

            // sublayerId as a string from layer.URI
            string sids = string.Empty;
            // The text after the last slash of the sublayer URI is taken as its numeric id. With
            // no slash, or one only at index 0, the sublayer is skipped with no entry and no
            // error.
            int islash = ssLayer.URI.LastIndexOf('/');

            // create a scratch project map to create transient feature layers for atomization
            if (islash > 0)
            {
              if (_mapOfFeatureLayersFromMapServiceSublayers == null)
              {
                _mapOfFeatureLayersFromMapServiceSublayers = await QueuedTask.Run(() =>
                {
                  // The GUID suffix gives every scratch map a new name. The name keeps
                  // ScratchMapName so the add and remove handlers can recognise and ignore events
                  // from it.
                  var scratchMapName = string.Format($"{ScratchMapName}__{Guid.NewGuid().ToString().Replace("-", "")}");
                  var internalMap = MappingInternal.CreateNewMap(MapViewingMode.Map, MapType.Map, true, scratchMapName);
                  // Any layers CreateNewMap puts in the new map are removed, so the scratch map
                  // holds only transient layers. The empty checks in DropScratchMapAsync count on
                  // that.
                  if (internalMap != null && internalMap.Layers.Count > 0)
                  {
                    var allLayers = internalMap.GetLayersAsFlattenedList();
                    internalMap.RemoveLayers(allLayers);
                  }
                  return internalMap;
                });
              }

              if (_mapOfFeatureLayersFromMapServiceSublayers != null)
              {
                sids = ssLayer.URI.Substring(islash + 1);
                // Parse throws when the trailing text is not an integer. The catch below logs it
                // and returns false, which makes the whole cache load report failure.
                sublayerId = Int32.Parse(sids);

                // new FeatureLayer().WithMap().WithURI() does not work.
                layerUrl = string.Format("{0}/{1}", dynamicLayer.URL, sids);
                // With a service URL ending in MapServer and sublayer text 3, the layer URL is
                // that URL followed by "/3".
                layerUri = new Uri($"{layerUrl}");

                // create a transient feature layer from the scratch map
                var fLayerCreationParams = new FeatureLayerCreationParams(layerUri)
                {
                  MapMemberPosition = MapMemberPosition.Index,
                  MapMemberIndex = _mapOfFeatureLayersFromMapServiceSublayers.Layers.Count,
                  Name = ssLayer.Name
                };
                mapServiceLayerAsFeatureLayer = LayerFactory.Instance.CreateLayer<FeatureLayer>(fLayerCreationParams, _mapOfFeatureLayersFromMapServiceSublayers);

                // cache a reference for the dynamic service layer to find the transient layer
                if (mapServiceLayerAsFeatureLayer != null)
                {
                  // Keying by sublayer URL lets OnLayerRemoved find the transient layer when its
                  // service layer leaves the TOC.
                  _dictSublayerURLtoCIMURI[layerUrl] = mapServiceLayerAsFeatureLayer.URI;
                }
              }

              if (mapServiceLayerAsFeatureLayer != null)
              {
                // don't add the layer if it isn't the right geometry
                using var featureClass = mapServiceLayerAsFeatureLayer.GetFeatureClass();
                var shapeType = featureClass.GetDefinition().GetShapeType();
                if (shapeType == ArcGIS.Core.Geometry.GeometryType.Point || shapeType == ArcGIS.Core.Geometry.GeometryType.Polygon)
                {
                  bOK = await AddFeatureLayerAsync(mapServiceLayerAsFeatureLayer, parentGroupLayerName, dynamicLayer.URL, dynamicLayer.URI, sublayerId, ssLayer.URI);
                }
                else
                {
                  // Layers of other geometry are not kept. The transient layer and its lookup
                  // entry go, and the scratch map is dropped only if this left it empty.
                  _mapOfFeatureLayersFromMapServiceSublayers.RemoveLayer(mapServiceLayerAsFeatureLayer);

                  // cleanup our reference for the dynamic service layer to find the transient layer
                  _dictSublayerURLtoCIMURI.Remove(layerUrl);

                  // make sure we don't have lingering transient layers in the ppkx map - account layer
                  await DropScratchMapAsync(true);
                }
              }
            }
          }
          catch (Exception ex)
          {
            Logger.Error($"Exception creating feature layer from map service sublayer \"{ssLayer.Name}\" uri=\"{(layerUri == null ? ssLayer.URI : layerUri.ToString())}\".  Message=\"{ex.Message}\"");
            return false;
          }
        }
      }

      return bOK;
    }

    /// <summary>
    /// SDK 3.1 layer caches is empty for 3D scenes
    /// </summary>
    /// <returns></returns>
    internal async Task<bool> EmptyLayersCacheOn3DAsync()
    {
      if (IndoorsExtension.IsAppClosing)
        return false;

      // occasionally while shutting down a 3d scene additional feature layer metadata is triggered
      // ignore if you cannot get an active map view
      if (MapUtilities.ActiveMapViewInternal == null)
        return false;

      if (LastActiveMapId == -1)
        LastActiveMapId = MapUtilities.ActiveMapId;

      try
      {
        // make sure we don't have lingering transient layers in the ppkx map - account layer
        await DropScratchMapAsync();

        lock (_lockLayersCache)
        {
          _layersCache.Clear();
        }

        // isAppClosing check above should cover the following, but just in case...
        IsReady = true;

        //Tell Category Manager that it is OK to find GetLayersRelatedToSelectedFeatures (layer caching is completed)
        IndoorsLayerCacheReadyEvent.Publish(new EventArgs());
      }
      catch (Exception e)
      {
        Logger.Error(e);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Clean up the transient layers created from map service
    /// Remove references so that feature classes can be deleted
    /// </summary>
    /// <param name="onlyDropIfEmpty"></param>
    /// <returns></returns>
    private async Task DropScratchMapAsync(bool onlyDropIfEmpty = false)
    {
      if (_mapOfFeatureLayersFromMapServiceSublayers == null)
        return;

      try
      {
        // With onlyDropIfEmpty, the map stays while any transient layer remains, so cached
        // sublayer entries keep their scratch map.
        if (onlyDropIfEmpty && _mapOfFeatureLayersFromMapServiceSublayers.Layers.Count > 0)
          return;

        if (_mapOfFeatureLayersFromMapServiceSublayers.Layers.Count > 0)
        {
          await QueuedTask.Run(() =>
          {
            var allLayers = _mapOfFeatureLayersFromMapServiceSublayers.GetLayersAsFlattenedList();
            _mapOfFeatureLayersFromMapServiceSublayers.RemoveLayers(allLayers);
          });
        }

        // The lookup entries would point at removed layers, so they are cleared together with the
        // map.
        _dictSublayerURLtoCIMURI.Clear();

        // then we remove the transient project map from the ppkx to release feature classes created from map services
        // i.e. delete the ppkx Indoors_<guid>.xml.<sublayer id>.mapx file
        await ServiceMethods.RemoveTransientMapFromRepositoryDatasets(_mapOfFeatureLayersFromMapServiceSublayers.URI);

        // Null makes the next service sublayer create a fresh scratch map.
        _mapOfFeatureLayersFromMapServiceSublayers = null;
      }
      catch (Exception e)
      {
        Logger.Error(e);
      }
    }

    private Task OnAppClosing(CancelEventArgs arg)
    {
      // release references when app is closing.
      // OnLayerAdded and OnLayerRemoved can fire during this time
      _isAppClosing = true;

      // Only references are dropped here. The scratch map is not removed from the project.
      _mapOfFeatureLayersFromMapServiceSublayers = null;

      lock (_lockLayersCache)
      {
        _layersCache.Clear();
      }

      return Task.CompletedTask;
    }

    /// <summary>
    /// Handler for LayersAddedEvent.
    /// Query layers in event to determine which ones may need to have cached metadata
    /// </summary>
    /// <param name="args"></param>
    private async void OnLayerAdded(LayerEventsArgs args)
    {
      try
      {
        if (args?.Layers == null)
          return;

        if (LastActiveMapId == -1)
          LastActiveMapId = MapUtilities.ActiveMapId;

        // occasionally while shutting down a 3d scene additional feature layer metadata is triggered
        // ignore if you cannot get an active map view
        if (LastActiveMapId == -1)
          return;

        // active map GetLayersAsFlattenedList needs to be on mapping sdk's thread
        IEnumerable<Layer> allLayers = null;
        // The flattened list is read once, with the added layers already in the map, and is shared
        // by every layer processed below.
        await QueuedTask.Run(() => { allLayers = MapUtilities.ActiveMap?.GetLayersAsFlattenedList(); });

        // The event's list is copied before the awaits below.
        var layerListToProcess = new List<Layer>(args.Layers);
        List<CategoryLayerInfo> addedCategoryLayerInfos = new List<CategoryLayerInfo>();

        foreach (var iLayer in layerListToProcess)
        {
          // ignore indoors internal layers
          if (iLayer.Map != null && iLayer.Map.Name.IndexOf(ScratchMapName) != -1)
            continue;

          // add them to the list of additions we need to publish (even if they have been refreshed in place)
          var processedAddedLayers = await ProcessAddedLayer(iLayer, allLayers);
          if (processedAddedLayers.Count > 0)
            addedCategoryLayerInfos.AddRange(processedAddedLayers);
            
        }

        // publish one addedCategoryLayerEvent per result map layer add
        // the code to add category layers into data source membership is not reentrant
        if (addedCategoryLayerInfos.Count > 0)
        {
          // All additions go out in one event, ordered by cache position.
          AddedCategoryLayerEvent.Publish((new AddCategoryLayerEventArgs(addedCategoryLayerInfos.OrderBy(c => c.Index).ToList())));
        }
      }
      catch (Exception ex)
      {
        Logger.Error(ex);
      }
    }

    /// <summary>
    /// Handler for LayersRemovedEvent.
    /// Query layers in the event to determine which cached metadata to remove
    /// </summary>
    /// <param name="args"></param>
    private async void OnLayerRemoved(LayerEventsArgs args)
    {
      try
      {
        if (args?.Layers == null)
          return;
        var layerListToProcess = new List<Layer>(args.Layers);

        var removedLayerUris = new List<string>();
        foreach (var iLayer in layerListToProcess)
        {
          // Removals from the scratch map are skipped because they come from this class's own
          // cleanup.
          if (iLayer.Map == null || iLayer.Map.Name.IndexOf(ScratchMapName) == -1)
          {
            CollectRemovedLayerUris(iLayer, ref removedLayerUris);
          }
        }

        if (removedLayerUris.Count > 0)
        {
          lock (_lockLayersCache)
          {
            // CategoryManager subscribes to LayersRemovedEvent, but messages in the event differ when PRO is doing a save or a selection
            // event publish & process is not reentrant
            // best to work on a copy of the accumulated listo of uris

            // remove the cached entries for a set of layer uris
            foreach (var removedLayerUri in removedLayerUris)
            {
              // RemoveLayer does not take the lock itself, so it must run inside this one.
              RemoveLayer(removedLayerUri);
            }

            // refresh the layer indexes
            int iIndex = 0;
            foreach (var categoryLayer in _layersCache)
            {
              categoryLayer.Index = iIndex++;
            }
          }

          // remove TOC layers that are map service layers
          // event publish & process is not reentrant
          foreach (var iLayer in layerListToProcess)
          {
            int numRemovedSublayers = 0;

            // no layer to remove if the map was closed
            if (_mapOfFeatureLayersFromMapServiceSublayers != null)
            {
              if (iLayer is DynamicServiceLayer dynamicLayer &&
                dynamicLayer.ConnectionStatus == ConnectionStatus.Connected &&
                dynamicLayer.URL.ToLower().EndsWith("mapserver") &&
                dynamicLayer.Layers != null && dynamicLayer.Layers.Count > 0)
              {
                // sublayers nested in composite sublayers are included
                var serviceSubLayers = CollectServiceSubLayers(dynamicLayer.Layers);
                for (int i = 0; i < serviceSubLayers.Count; i++)
                {
                  var layer = serviceSubLayers[i];
                  if (layer is ServiceSubLayer ssLayer && ssLayer.MapLayerType == MapLayerType.Operational)
                  {
                    // sublayerId as a string from layer.URI
                    Uri layerUri = null;
                    string sids = string.Empty;
                    int islash = ssLayer.URI.LastIndexOf('/');
                    try
                    {
                      if (islash > 0)
                      {
                        sids = ssLayer.URI.Substring(islash + 1);

                        // A non-integer id throws here and is logged below. The loop then moves on
                        // to the next sublayer.
                        int.Parse(sids); // ensure valid int

                        // new FeatureLayer().WithMap().WithURI() does not work
                        string layerUrl = string.Format("{0}/{1}", dynamicLayer.URL, sids);

                        string mapMemberURI = string.Empty;
                        if (_dictSublayerURLtoCIMURI.TryGetValue(layerUrl, out mapMemberURI))
                        {
                          var transientLayer = _mapOfFeatureLayersFromMapServiceSublayers.FindLayer(mapMemberURI, true);
                          if (transientLayer != null)
                          {
                            // The removal runs on the mapping thread and is awaited, so the count
                            // is updated before it is read below.
                            await QueuedTask.Run(() => // for continuation below
                            {
                              _mapOfFeatureLayersFromMapServiceSublayers.RemoveLayer(transientLayer);

                              // cleanup our reference for the dynamic service layer to find the transient layer
                              _dictSublayerURLtoCIMURI.Remove(layerUrl);
                              numRemovedSublayers++;
                            });
                          }
                        }
                      }
                    }
                    catch (Exception ex)
                    {
                      Logger.Error($"Exception creating feature layer from map service sublayer \"{ssLayer.Name}\" uri=\"{(layerUri == null ? ssLayer.URI : layerUri.ToString())}\".  Message=\"{ex.Message}\"");
                    }

                    layerUri = null;
                  }
                }
              }
            }

            // removed transient map references so transient layers from scratch project map can be deleted and released
            if (numRemovedSublayers > 0)
            {
              await DropScratchMapAsync(true);
            }
          }

          // which categories layers have actually format changes?
          // publish an event to unhook event handlers (when needed) and drop existing category at the end of the data source table
          RemovedCategoryLayerEvent.Publish((new RemoveCategoryLayerEventArgs(removedLayerUris)));
        }
      }
      catch (Exception ex)
      {
        Logger.Error(ex);
      }
    }

    /// <summary>
    /// Rebuild the cached layer order after event signaling a change in layer order in the TOC
    /// </summary>
    /// <param name="args"></param>
    private async void OnLayersMovedEvent(LayerEventsArgs args)
    {
      try
      {
        // no change to cache if no layers being moved are category layers
        bool bLayerCategoryMoved = false;
        lock (_lockLayersCache)
        {
          foreach (var layer in _layersCache)
          {
            // dynamic service layers are moved at the group layer level
            var workingURI = string.IsNullOrEmpty(layer.DynamicMapServiceSublayerUri) ? layer.Layer.URI : layer.DynamicMapServiceLayerUri;

            foreach (var evtLayer in args.Layers)
            {
              // direct match against map layer or group layer?
              if (evtLayer.URI == workingURI)
              {
                bLayerCategoryMoved = true;
                break;
              }

              // indirect match against sublayers of map service layers under a group layer?
              else if (evtLayer is GroupLayer && (evtLayer as GroupLayer).FindLayer(workingURI, true) != null)
              {
                bLayerCategoryMoved = true;
                break;
              }
            }
            if (bLayerCategoryMoved)
              break;
          }
        }

        if (bLayerCategoryMoved)
        {
          // get an ordered cached layer list from the TOC
          List<string> orderedLayerUris = new List<string>();
          Dictionary<string, string> dynamicMapServiceParentGroupLayerNames = new Dictionary<string, string>();
          await QueuedTask.Run(() =>
          {
            var activeMapLayers = MapUtilities.ActiveMap?.GetLayersAsFlattenedList();
            var orderedAllLayers = new List<OrderedLayerInfo>();
            BuildAllLayersList(activeMapLayers, ref orderedAllLayers);

            // orderedAllLayers includes all feature layers and non-feature layers
            foreach (var iLayer in orderedAllLayers)
            {
              // only process point and area layers
              if (iLayer.ShapeType == mitaDorType.mitaDorPoint ||
                  iLayer.ShapeType == mitaDorType.mitaDorPolygon)
              {
                // Sublayer entries are keyed by their sublayer URI, as filled in by
                // BuildAllLayersList. Uncached sublayers carry no point or polygon shape type and
                // are left out.
                if (string.IsNullOrEmpty(iLayer.DynamicMapServiceSublayerUri))
                {
                  orderedLayerUris.Add(iLayer.URI);
                }
                else
                {
                  orderedLayerUris.Add(iLayer.DynamicMapServiceSublayerUri);
                }
              }
            }

            foreach (var iLayer in activeMapLayers)
            {
              if (iLayer is DynamicServiceLayer dynamicLayer)
              {
                var parentLayer = dynamicLayer.Parent as GroupLayer;
                if (parentLayer != null)
                  dynamicMapServiceParentGroupLayerNames.Add(dynamicLayer.URI, parentLayer.Name);
              }
            }
          });

          // orderedLayerUris will share the same mapsdk thread time as the LayersMovedEvent - no movement has occurred, yet
          // a map redraw (or other layer change) will have to occur before the cache is accurate

          // order category layers to match what is in the current TOC
          // reorder the category layers
          // publish an event to reorder the data source membership at the next existing category
          lock (_lockLayersCache)
          {
            foreach (var catLayer in _layersCache)
            {
              // IndexOf gives -1 for a cached layer whose working URI is not in the TOC list, so
              // that entry sorts ahead of all others before renumbering.
              catLayer.Index = orderedLayerUris.IndexOf(catLayer.GetWorkingURI());

              var parentLayer = catLayer.Layer.Parent as GroupLayer;
              if (parentLayer != null)
              {
                catLayer.ParentGroupLayerName = parentLayer.Name;
              }
              else
              {
                // A sublayer id other than -1 marks an entry built from a map service sublayer.
                // Its Layer is the transient layer in the scratch map, so the group name comes
                // from the service layer's parent in the active map.
                if (catLayer.DynamicMapServiceSublayerId != -1)
                {
                  if (dynamicMapServiceParentGroupLayerNames.ContainsKey(catLayer.DynamicMapServiceLayerUri))
                    catLayer.ParentGroupLayerName = dynamicMapServiceParentGroupLayerNames[catLayer.DynamicMapServiceLayerUri];
                  else
                    catLayer.ParentGroupLayerName = string.Empty;
                }
                else
                {
                  catLayer.ParentGroupLayerName = string.Empty;
                }
              }
            }

            // List.Sort is not stable, so entries with equal Index, such as several -1 values, can
            // come out in any order.
            _layersCache.Sort((a, b) => a.Index.CompareTo(b.Index));

            int iIndex = 0;
            foreach (var categoryLayer in _layersCache)
            {
              categoryLayer.Index = iIndex++;
            }
          }

          ReorderdCategoryLayersEvent.Publish((new ReorderCategoryLayerEventArgs(orderedLayerUris)));
        }
      }
      catch (Exception ex)
      {
        Logger.Error(ex);
      }
    }

    /// <summary>
    /// AuthNameAndLabelChangedEvent doesn't report anything that changed since any feature layer can be different
    /// than the one with this URI in the cache.
    /// Refreshing the whole layercache for any layer property change including refreshing on visibility is way too heavy
    /// </summary>
    /// <param name="args"></param>
    private async void OnMapMemberPropertyChanged(MapMemberPropertiesChangedEventArgs args)
    {
      try
      {
        // don't process multiple selections
        CategoryLayerInfo changedLayer = null;
        // Events with several members skip this lookup. They can still reach the image layer
        // branch below.
        if (args.MapMembers.Count() == 1)
        {
          int index = 0;
          lock (_lockLayersCache)
          {
            foreach (var iLayer in _layersCache)
            {
              // Entries match on Layer.URI here, not on the working URI.
              if (args.MapMembers.First().URI == iLayer.Layer.URI)
              {
                if (args.EventHints.Contains(MapMemberEventHint.Name) ||
                  args.EventHints.Contains(MapMemberEventHint.AddedOrRemoved) || 
                  args.EventHints.Contains(MapMemberEventHint.RenderingPropertyChanged))
                {
                  // The index is the entry's position in the cache at this moment.
                  changedLayer = new CategoryLayerInfo(index, iLayer);
                  break;
                }
              }
              else if (args.MapMembers.First().URI == (iLayer.Layer.Parent as GroupLayer)?.URI)
              {
                // drag/drop layer into a group layer will currently return a layer event, as is, for the group layer URI
                if (args.EventHints.Contains(MapMemberEventHint.AddedOrRemoved))
                {
                  changedLayer = new CategoryLayerInfo(index, iLayer);
                  break;
                }
              }

              ++index;
            }
          }
        }

        // drop map image layer creation inside of a group layer
        // drag/drop layer into a group layer will currently return a layer event, as is, for the group layer URI
        if (changedLayer == null && args.EventHints.Contains(MapMemberEventHint.ImageLayerCreation))
        {
          // Only feature layers are counted, in flattened TOC order.
          var featureLayers = MapUtilities.ActiveMap?.GetLayersAsFlattenedList()?.OfType<FeatureLayer>();

          foreach (var memberChanged in args.MapMembers)
          {
            // the rest of this foreach block can run concurrently, but we need to wait for each of the MapMembers
            // to assemble individually
            CategoryLayer cl = null;
            lock (_lockLayersCache)
            {
              cl = _layersCache.FirstOrDefault(x => x.Layer.URI == memberChanged.URI);
            }

            // Members already cached are left to the update branch.
            if (cl != null)
              continue;

            if (!(memberChanged is FeatureLayer featureLayer))
              continue;

            if (featureLayer.ConnectionStatus != ConnectionStatus.Connected)
              continue;

            if (featureLayer.ShapeType != mitaDorType.mitaDorPoint &&
              featureLayer.ShapeType != mitaDorType.mitaDorPolygon)
              continue;

            var parentGroupLayer = featureLayer.Parent as GroupLayer;
            string parentGroupLayerName = parentGroupLayer != null ? parentGroupLayer.Name : string.Empty;
            var addedLayerCategory = await MakeCategoryLayerAsync(featureLayer, parentGroupLayerName);

            // The index ends at the layer's position among point and polygon feature layers.
            // Example: A point, B line and C polygon (the member) give 0 and then 1, so C goes to
            // 1. If the member is never found, the index ends at the last point or polygon
            // position.
            int index = -1;
            if (featureLayers != null && !featureLayers.IsEmpty())
            {
              foreach (var iFeatureLayer in featureLayers)
              {
                if (iFeatureLayer.ShapeType == mitaDorType.mitaDorPoint ||
                  iFeatureLayer.ShapeType == mitaDorType.mitaDorPolygon)
                {
                  ++index;
                  if (iFeatureLayer.URI.Equals(featureLayer.URI))
                  {
                    break;
                  }
                }
              }

              if (index != -1)
              {
                lock (_lockLayersCache)
                {
                  // An index past the end of the cache appends the layer and uses the cache count
                  // as its Index.
                  if (index > -1 && index < _layersCache.Count)
                  {
                    addedLayerCategory.Index = index;
                    _layersCache.Insert(index, addedLayerCategory);
                  }
                  else
                  {
                    addedLayerCategory.Index = _layersCache.Count();
                    _layersCache.Add(addedLayerCategory);
                  }

                  // Reset the indexes
                  int iIndex = 0;
                  foreach (var categoryLayer in _layersCache)
                  {
                    categoryLayer.Index = iIndex++;
                  }
                }

                changedLayer = new CategoryLayerInfo(index, addedLayerCategory);
              }
            }
          }
        }

        // event has a viable category layer to reattach
        if (changedLayer != null)
        {
          // category layer build and lock is async'ed to its own task
          await QueuedTask.Run(async () =>
          {
            var featureLayer = MapUtilities.ActiveMap?.FindLayer(changedLayer.URI, true) as FeatureLayer;
            if (featureLayer == null)
              return;

            var parentLayer = featureLayer.Parent as GroupLayer;
            string parentGroupLayerName = parentLayer != null ? parentLayer.Name : string.Empty;
            var addedLayerCategory = await MakeCategoryLayerAsync(featureLayer, parentGroupLayerName);

            lock (_lockLayersCache)
            {
              // The cache can shrink while the rebuild runs, so the stored index is checked before
              // the entry is replaced.
              if (changedLayer.Index > -1 && changedLayer.Index < _layersCache.Count)
              {
                addedLayerCategory.Index = changedLayer.Index;
                _layersCache[changedLayer.Index] = addedLayerCategory;
                changedLayer.CategoryLayer = addedLayerCategory;
              }
            }
          });

          // Only a replaced entry is published.
          if (changedLayer.CategoryLayer != null)
            UpdatedCategoryLayerEvent.Publish((new UpdateCategoryLayerEventArgs(changedLayer)));
        }
      }
      catch (Exception ex)
      {
        Logger.Error(ex);
      }
      return;
    }

    /// <summary>
    /// Handler for ActiveMapViewChangedEvent.
    /// Reload layer cache.
    /// Forces all category layer listings to be refreshed
    /// </summary>
    /// <param name="evt"></param>
    private async void ActiveMapViewChanged(ActiveMapViewChangedEventArgs evt)
    {
      try
      {
        // make sure PRO is in reported state before re-scanning metadata
        // 250 ms doesn't always quash the 'Attempted to read or write protected memory. This is often an indication that other memory is corrupt.' exceptions
        System.Threading.Thread.Sleep(250);

        // This checks both the extension-wide flag and the flag set by this instance's closing
        // handler.
        if (IndoorsExtension.IsAppClosing || _isAppClosing)
          return;

        if (evt != null && evt.IncomingView != null && evt.IncomingView.Map != null)
        {
          var iMapId = MapUtilities.GetMapId(evt.IncomingView.Map);
          // Repeated events for the same map do nothing, so the cache is rebuilt once per map
          // change.
          if (LastActiveMapId == iMapId)
            return; // viable but repeated event

          LastActiveMapId = iMapId;

          // Scenes get an empty cache that is still marked ready.
          if (evt.IncomingView.Map.IsScene)
          {
            await EmptyLayersCacheOn3DAsync();
          }
          else
          {
            await LoadLayersCache();
          }

          // Published after either path, including when the load returned false.
          ActiveMapChangedReloadCategoryLayersEvent.Publish(new EventArgs());
        }
      }
      catch (Exception ex)
      {
        Logger.Error(ex);
      }
    }

    /// <summary>
    /// common handling for ProcessLayerAdded and ProcessDynamicServiceSubLayerAdded
    /// </summary>
    /// <param name="iLayer"></param>
    /// <param name="allLayers"></param>
    /// <returns>CategoryLayer - null on failure, the category cache layer on success</returns>
    private async Task<List<CategoryLayerInfo>> ProcessAddedLayer(Layer addedLayer, IEnumerable<Layer> allLayers)
    {
      List<CategoryLayerInfo> addedLayerInfos = new List<CategoryLayerInfo>();
      if (addedLayer is FeatureLayer addedFeatureLayer)
      {
        // add them to the cache if they are point and polygon feature layers
        if (addedFeatureLayer.ShapeType == mitaDorType.mitaDorPoint ||
            addedFeatureLayer.ShapeType == mitaDorType.mitaDorPolygon)
        {
          var parentLayer = addedFeatureLayer.Parent as GroupLayer;
          string parentGroupLayer = parentLayer != null ? parentLayer.Name : string.Empty;
          var addedLayerCategory = await UpdateLayerCacheOnAdd(addedFeatureLayer, parentGroupLayer, allLayers);
          if (addedLayerCategory != null)
            addedLayerInfos.Add(new CategoryLayerInfo(addedLayerCategory.Index, addedLayerCategory));
        }
      }
      // dynamic service layer that is a map service
      // ArcGIS 2.8.0 has only been observed to not use the group layer hierarchy with 2.3 migrate - i.e. 2.3.* > 8.*.* migrations
      // Indoors 3.1 migrate relies on maintaining existing group layer hierarchies
      // group layers are left behind every time a dynamic service layer is converted to an in-memory feature layer
      else if (addedLayer is DynamicServiceLayer dynamicLayer &&
        dynamicLayer.ConnectionStatus == ConnectionStatus.Connected &&
        dynamicLayer.URL.ToLower().EndsWith("mapserver") &&
        dynamicLayer.Layers != null && dynamicLayer.Layers.Count > 0)
      {
        for (int i = 0; i < dynamicLayer.Layers.Count; i++)
        {
          var layer = dynamicLayer.Layers[i];
          var layerInfos = await ProcessAddedDynamicServiceSubLayer(dynamicLayer, layer, allLayers);
          if (layerInfos != null && layerInfos.Count > 0)
            addedLayerInfos.AddRange(layerInfos);
        }
      }
      else if (addedLayer is CompositeLayer cLayer)
      {
        var flat = cLayer.GetLayersAsFlattenedList();
        foreach (var layer in flat)
        {
          var layerInfos = await ProcessAddedLayer(layer, allLayers);
          if (layerInfos != null && layerInfos.Count > 0)
            addedLayerInfos.AddRange(layerInfos);
        }
      }

      return addedLayerInfos;
    }

    private async Task<List<CategoryLayerInfo>> ProcessAddedDynamicServiceSubLayer(DynamicServiceLayer dynamicLayer, Layer subLayer, IEnumerable<Layer> allLayers)
    {
      List<CategoryLayerInfo> addedLayerInfos = new List<CategoryLayerInfo>();
      // A sublayer's group name is taken from the service layer's parent.
      var parentLayer = dynamicLayer.Parent as GroupLayer;
      string parentGroupLayerName = parentLayer != null ? parentLayer.Name : string.Empty;

      int sublayerId;
      var ssLayer = subLayer as ServiceSubLayer;
      if (ssLayer != null && ssLayer.MapLayerType == MapLayerType.Operational)
      {
        FeatureLayer mapServiceLayerAsFeatureLayer = null;

        string layerUrl = string.Empty;

        // not ok to access ssLayer.Layer inside of either an OnLayerAdded event, consensus was to
        // construct a layerURL by concatenating
        Uri layerUri = null;

        // sublayerId as a string
        string newSublayerId = string.Empty;
        int i = ssLayer.URI.LastIndexOf('/');
        if (i > 0)
        {
          newSublayerId = ssLayer.URI.Substring(i + 1);
        }

        // get ssLayer.Id
        // referenced in later Uri work
        sublayerId = 0;
        // Unlike AddServiceSubLayer, a missing or non-integer id here skips the sublayer without
        // logging.
        if (int.TryParse(newSublayerId, out sublayerId))
        {
          // new FeatureLayer().WithMap().WithURI() does not work
          layerUrl = string.Format("{0}/{1}", dynamicLayer.URL, newSublayerId);
          layerUri = new Uri($"{layerUrl}");

          // create a scratch project map to create transient feature layers for atomization
          try
          {
            // create a scratch project map to create transient feature layers for atomization
            if (_mapOfFeatureLayersFromMapServiceSublayers == null)
            {
              _mapOfFeatureLayersFromMapServiceSublayers = await QueuedTask.Run(() =>
              {
                var scratchMapName = string.Format($"{ScratchMapName}__{Guid.NewGuid().ToString().Replace("-", "")}");
                var internalMap = MappingInternal.CreateNewMap(MapViewingMode.Map, MapType.Map, true, scratchMapName);
                if (internalMap != null && internalMap.Layers.Count > 0)
                {
                  var allLayers = internalMap.GetLayersAsFlattenedList();
                  internalMap.RemoveLayers(allLayers);
                }
                return internalMap;
              });
            }

            if (_mapOfFeatureLayersFromMapServiceSublayers != null)
            {
              // create a transient feature layer from the scratch map
              var fLayerCreationParams = new FeatureLayerCreationParams(layerUri)
              {
                MapMemberPosition = MapMemberPosition.Index,
                MapMemberIndex = _mapOfFeatureLayersFromMapServiceSublayers.Layers.Count,
                Name = ssLayer.Name
              };
              mapServiceLayerAsFeatureLayer = LayerFactory.Instance.CreateLayer<FeatureLayer>(fLayerCreationParams, _mapOfFeatureLayersFromMapServiceSublayers);

              // cache a reference for the dynamic service layer to find the transient layer
              if (mapServiceLayerAsFeatureLayer != null)
              {
                _dictSublayerURLtoCIMURI[layerUrl] = mapServiceLayerAsFeatureLayer.URI;
              }
            }
          }
          catch (Exception ex)
          {
            Logger.Error($"Exception creating feature layer from map service sublayer \"{ssLayer.Name}\" uri=\"{(layerUri == null ? ssLayer.URI : layerUri.ToString())}\".  Message=\"{ex.Message}\"");
          }


          // If creation failed, the transient layer is null and nothing is added.
          if (mapServiceLayerAsFeatureLayer != null)
          {
            using var featureClass = mapServiceLayerAsFeatureLayer.GetFeatureClass();
            var shapeType = featureClass.GetDefinition().GetShapeType();
            if (shapeType == ArcGIS.Core.Geometry.GeometryType.Point ||
              shapeType == ArcGIS.Core.Geometry.GeometryType.Polygon)
            {
              var addedLayerCategory = await UpdateLayerCacheOnAdd(mapServiceLayerAsFeatureLayer, parentGroupLayerName, allLayers, dynamicLayer.URL, dynamicLayer.URI, sublayerId, ssLayer.URI);
              if (addedLayerCategory != null)
                addedLayerInfos.Add(new CategoryLayerInfo(addedLayerCategory.Index, addedLayerCategory));
              else
              {
                _mapOfFeatureLayersFromMapServiceSublayers.RemoveLayer(mapServiceLayerAsFeatureLayer);
                _dictSublayerURLtoCIMURI.Remove(layerUrl);

                // make sure we don't have lingering transient layers in the ppkx map - account layer
                await DropScratchMapAsync(true);
              }
            }
            else
            {
              _mapOfFeatureLayersFromMapServiceSublayers.RemoveLayer(mapServiceLayerAsFeatureLayer);
              _dictSublayerURLtoCIMURI.Remove(layerUrl);

              // make sure we don't have lingering transient layers in the ppkx map - account layer
              await DropScratchMapAsync(true);
            }
          }
        }
      }
      else // need to check for nested levels of group layers
      {
        var compositeLayer = subLayer as ServiceCompositeSubLayer;
        if (compositeLayer != null && compositeLayer.MapLayerType == MapLayerType.Operational)
        {
          sublayerId = 0;  // iterator over sublayer id not nec. in order
          while (sublayerId < compositeLayer.Layers.Count)
          {
            var nLayer = compositeLayer.Layers[sublayerId];
            var layerInfos = await ProcessAddedDynamicServiceSubLayer(dynamicLayer, nLayer, allLayers);
            if (layerInfos != null && layerInfos.Count > 0)
              addedLayerInfos.AddRange(layerInfos);

            sublayerId++;
          }
        }
      }

      return addedLayerInfos;
    }

    /// <summary>
    /// call MakeCategoryLayerAsync then update the ordered cache
    /// </summary>
    /// <param name="featureLayer"></param>
    /// <param name="parentGroupLayerName"></param>
    /// <param name="allLayers"></param>
    /// <param name="dynamicMapServiceUrl"></param>
    /// <param name="dynamicMapServiceLayerUri"></param>
    /// <param name="dynamicMapServiceSublayerId"></param>
    /// <param name="dynamicMapServiceSublayerUri"></param>
    /// <returns></returns>
    private async Task<CategoryLayer> UpdateLayerCacheOnAdd(FeatureLayer featureLayer, string parentGroupLayerName, IEnumerable<Layer> allLayers, string dynamicMapServiceUrl = "", string dynamicMapServiceLayerUri = "", int dynamicMapServiceSublayerId = -1, string dynamicMapServiceSublayerUri = "")
    {
      // build an ordered layer list to calc where to put the layer relative to others
      var orderedAllLayers = new List<OrderedLayerInfo>();
      BuildAllLayersList(allLayers, ref orderedAllLayers);


      // The entry is built before the index pass. It is not yet in the cache, so its own URI is
      // treated as uncached above.
      var addedLayerCategory = await MakeCategoryLayerAsync(featureLayer, parentGroupLayerName);
      addedLayerCategory.DynamicMapServiceUrl = dynamicMapServiceUrl;
      addedLayerCategory.DynamicMapServiceSublayerId = dynamicMapServiceSublayerId;
      addedLayerCategory.DynamicMapServiceSublayerUri = dynamicMapServiceSublayerUri;
      addedLayerCategory.DynamicMapServiceLayerUri = dynamicMapServiceLayerUri;

      // The index counts every entry that will sit above the new layer: cached entries always
      // count, uncached point or polygon entries count, and the loop stops at the new layer's own
      // entry. Example: ordered entries A (cached), B (cached) and C (the new point layer) move
      // the index from -1 to 0, 1 and then 2, so C is inserted at 2.
      int index = -1;
      foreach (var orderedLayerInfo in orderedAllLayers)
      {
        // Each call takes the cache lock on its own, so the cache is read entry by entry rather
        // than as one snapshot.
        if (FindCachedLayerIndex(orderedLayerInfo.URI) == -1) // layerInfo not in cache
        {
          // only count point and polygon layers
          if (orderedLayerInfo.ShapeType == mitaDorType.mitaDorPoint ||
              orderedLayerInfo.ShapeType == mitaDorType.mitaDorPolygon)
          {
            ++index;
          }

          // a FeatureLayer cache entry can have two URIs -
          // the typical map member URI and the hierarchy tracking DynamicMapServiceSublayerUri,
          // which internally is just the CIM URI ...
          var subLayerURI = string.IsNullOrEmpty(dynamicMapServiceSublayerUri) ? featureLayer.URI : dynamicMapServiceSublayerUri;
          if (orderedLayerInfo.URI.Equals(subLayerURI)) // record the ordinal the layer was found at
          {
            // sublayers not yet cached carry no shape type
            if (orderedLayerInfo.ShapeType == mitaDorType.mitaDorNull)
            {
              // That entry was not counted by the point or polygon test above, so it is counted
              // here to give the sublayer its own slot.
              ++index;
            }

            break;
          }
        }
        else // layerinfo already in cache
        {
          ++index;
        }
      }

      // Handle adding the layer to the end of the list
      lock (_lockLayersCache)
      {
        // If no entry matched, the index holds the count of all counted entries. Once that reaches
        // the cache size, the layer is appended instead of inserted. An empty ordered list leaves
        // -1, which also appends.
        if (index > -1 && index < _layersCache.Count)
        {
          addedLayerCategory.Index = index;
          _layersCache.Insert(index, addedLayerCategory);
        }
        else
        {
          addedLayerCategory.Index = _layersCache.Count();
          _layersCache.Add(addedLayerCategory);
        }

        // Reset the indexes
        int iIndex = 0;
        foreach (var categoryLayer in _layersCache)
        {
          categoryLayer.Index = iIndex++;
        }
      }

      return addedLayerCategory;
    }

    /// <summary>
    /// build an ordered list of all layers, inc. group layers and map service layers
    /// must be called in a QueuedTask
    /// </summary>
    /// <param name="parentGroupLayerName"></param>
    /// <returns></returns>
    private void BuildAllLayersList(IEnumerable<Layer> layers, ref List<OrderedLayerInfo> orderedAllLayers)
    {
      if (layers == null)
        return;

      foreach (var iLayer in layers)
      {
        if (iLayer is FeatureLayer fLayer)
        {
          if (fLayer.ShapeType == mitaDorType.mitaDorPoint ||
              fLayer.ShapeType == mitaDorType.mitaDorPolygon)
          {
            var layerInfo = new OrderedLayerInfo()
            {
              Name = fLayer.Name,
              URI = fLayer.URI,
              ShapeType = fLayer.ShapeType
            };
            orderedAllLayers.Add(layerInfo);
          }
          else // don't add other feature layers as an ordered layer.
          {
            continue;
          }
        }
        else if (iLayer is DynamicServiceLayer dynamicLayer)
        {
          if (dynamicLayer.ConnectionStatus == ConnectionStatus.Connected &&
            dynamicLayer.URL.ToLower().EndsWith("mapserver") &&
            dynamicLayer.Layers != null && dynamicLayer.Layers.Count > 0)
          {
            // not more than one level of nesting in map services
            for (int i = 0; i < dynamicLayer.Layers.Count; i++)
            {
              // Only direct ServiceSubLayer children are listed. Sublayers inside a
              // ServiceCompositeSubLayer get no entry here.
              var layer = dynamicLayer.Layers[i] as ServiceSubLayer;
              if (layer != null && layer.MapLayerType == MapLayerType.Operational)
              {
                // sublayerId as a string from layer.URI
                string sids = string.Empty;
                int islash = layer.URI.LastIndexOf('/');
                if (islash > 0)
                {
                  sids = layer.URI.Substring(islash + 1);
                }
                int sublayerId = 0;
                if (Int32.TryParse(sids, out sublayerId))
                {
                  var layerInfo = new OrderedLayerInfo()
                  {
                    Name = layer.Name,
                    URI = layer.URI,
                    DynamicMapServiceUrl = dynamicLayer.URL,
                    DynamicMapServiceLayerUri = dynamicLayer.URI,
                    DynamicMapServiceSublayerId = sublayerId,
                    DynamicMapServiceSublayerUri = layer.URI
                  };

                  // A cached sublayer is listed only when its transient layer is point or polygon,
                  // and then it carries that shape type.
                  var categoryLayer = FindCachedLayer(layer.URI);
                  if (categoryLayer != null)
                  {
                    // only include those dynamic map service sublayers we are use informing symbology
                    if (categoryLayer.Layer.ShapeType ==  mitaDorType.mitaDorPoint ||
                      categoryLayer.Layer.ShapeType == mitaDorType.mitaDorPolygon)
                    {
                      layerInfo.ShapeType = categoryLayer.Layer.ShapeType;
                      orderedAllLayers.Add(layerInfo);
                    }
                  }
                  else // category layers not added until later in process, force these as ordered entries
                  {
                    orderedAllLayers.Add(layerInfo);
                  }
                }
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// Create a new CategoryLayer instance and store it in the cache.
    /// layer can be a feature layer within a map service or a standalone fea
    /// </summary>
    /// <param name="parentGroupLayerName"></param>
    /// <param name="layer"></param>
    /// <param name="dynamicMapServiceUrl"></param>
    /// <param name="dynamicMapServiceLayerUri"></param>
    /// <param name="dynamicMapServiceSublayerId"></param>
    /// <param name="dynamicMapServiceSublayerUri"></param>
    /// <returns>true if layer added or refreshed, false on error </returns>
    private async Task<bool> AddFeatureLayerAsync(
      FeatureLayer featureLayer, string parentGroupLayerName,
      string dynamicMapServiceUrl = "", string dynamicMapServiceLayerUri = "", int dynamicMapServiceSublayerId = -1, string dynamicMapServiceSublayerUri = "")
    {
      try
      {
        var addCategoryLayer = await MakeCategoryLayerAsync(featureLayer, parentGroupLayerName);
        lock (_lockLayersCache)
        {
          // Taking the count before Add makes Index equal to the entry's list position.
          addCategoryLayer.Index = _layersCache.Count();

          // config of any use from a dynamic map service?
          addCategoryLayer.DynamicMapServiceUrl = dynamicMapServiceUrl;
          addCategoryLayer.DynamicMapServiceSublayerId = dynamicMapServiceSublayerId;
          addCategoryLayer.DynamicMapServiceSublayerUri = dynamicMapServiceSublayerUri;
          addCategoryLayer.DynamicMapServiceLayerUri = dynamicMapServiceLayerUri;

          _layersCache.Add(addCategoryLayer);
        }
      }
      catch (System.Runtime.InteropServices.COMException ce)
      {
        Logger.Error(ce);
        return false;
      }
      catch (Exception e)
      {
        Logger.Error(e);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Create a new CategoryLayer instance.
    /// layer can be a feature layer within a map service or a standalone fea
    /// </summary>
    /// <param name="featureLayer"></param>
    /// <param name="parentGroupLayerName"></param>
    /// <returns></returns>
    private async Task<CategoryLayer> MakeCategoryLayerAsync(
      FeatureLayer featureLayer, string parentGroupLayerName)
    {
      CategoryLayer categoryLayer = new CategoryLayer();
      categoryLayer.Layer = featureLayer;
      // Characters other than letters and digits are stripped. For example, layer "Unit Names (2)"
      // gives the suffix "UnitNames2".
      categoryLayer.AutomationId = $"{CreateCategoryWizardRes.AutomationId_LayersTreeView}_{Regex.Replace(featureLayer.Name, @"[^\p{L}\p{N}]+", "")}";
      categoryLayer.NarratorText = $"{CreateCategoryWizardRes.Layer}: {featureLayer.Name}";

      // used for CollectionViewSource GroupDescriptions when binding to lv_Tables for propertypage UI
      categoryLayer.ParentGroupLayerName = parentGroupLayerName;

      var renderer = featureLayer.GetRenderer();
      // Check for a SimpleRenderer
      var simpleRenderer = renderer as CIMSimpleRenderer;
      // A simple renderer gives only a layer patch. A unique value renderer gives one
      // RenderingInfo per visible class and no layer patch. Other renderers give neither.
      if (simpleRenderer != null)
      {
        if (simpleRenderer.Symbol?.Symbol != null)
        {
          categoryLayer.SymbolPatch = await GetSymbolPatch(simpleRenderer.Symbol.Symbol);
        }
      }
      else // categoryLayer.SymbolPatch remains null
      {
        // Check for a UniqueValueRenderer
        var uvRenderer = renderer as CIMUniqueValueRenderer;
        if (uvRenderer != null)
        {
          if (uvRenderer.Groups != null)
          {
            using var featureClass = featureLayer.GetFeatureClass();
            var fieldDefs = featureClass.Fields();

            bool hasExpression = uvRenderer.ValueExpressionInfo != null;

            // All fields need to exist to use field renderer, skip if any fields do not exist
            // Check to see if fields are defined, if not then the renderer is based on ValueExpressionInfo
            bool hasFields = true;
            // Null or empty Fields leaves hasFields true. Otherwise every named field must exist,
            // compared case-insensitively.
            if (uvRenderer.Fields != null && uvRenderer.Fields.Length != 0)
            {
              foreach (var uvFieldName in uvRenderer.Fields)
              {
                if (fieldDefs.FirstOrDefault(f => f.Name.Equals(uvFieldName, StringComparison.OrdinalIgnoreCase)) == null)
                {
                  hasFields = false;
                  break;
                }
              }
            }

            // Expression-based renderers, or ones naming a missing field, yield no RenderingInfos.
            if (!hasExpression && hasFields)
            {
              // Only one default symbol expected
              foreach (var uvRendererClassGroup in uvRenderer.Groups)
              {
                if (uvRendererClassGroup.Classes != null)
                {
                  foreach (var uvClass in uvRendererClassGroup.Classes)
                  {
                    if (uvClass.Visible)
                    {
                      if (uvClass.Symbol?.Symbol != null)
                      {
                        var symbolPatch = await GetSymbolPatch(uvClass.Symbol.Symbol);
                        // Classes without a patch are left out.
                        if (symbolPatch != null)
                          categoryLayer.RenderingInfos.Add(new RenderingInfo()
                          {
                            Label = uvClass.Label,
                            Symbol = uvClass.Symbol,
                            SymbolPatch = symbolPatch,
                            Expression = CreateCategoryWizardModel.CreateDefaultExpression(fieldDefs, uvRenderer.Fields, uvClass),
                            AutomationId = $"{CreateCategoryWizardRes.AutomationId_LayersTreeView}_{Regex.Replace(featureLayer.Name, @"[^\p{L}\p{N}]+", "")}_{Regex.Replace(uvClass.Label, @"[^\p{L}\p{N}]+", "")}",
                            NarratorText = $"{CreateCategoryWizardRes.NarratorRendererClass}: {uvClass.Label}"
                          });
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }

      return categoryLayer;
    }

    /// <summary>
    /// UI to visually identify patches associated by layers in the TOC
    /// </summary>
    /// <param name="cimSymbol"></param>
    /// <returns></returns>
    private async Task<ImageSource> GetSymbolPatch(CIMSymbol symbol)
    {
      ImageSource symbolPatch = null;

      var pointSymbol = symbol as CIMPointSymbol;
      if (pointSymbol != null)
      {
        // Only the first symbol layer picks the preview route. A point symbol whose first layer is
        // of another type gets no patch.
        if (pointSymbol.SymbolLayers != null &&
            pointSymbol.SymbolLayers.Length > 0 &&
            pointSymbol.SymbolLayers[0] is CIMVectorMarker)
        {
          symbolPatch = new SymbolStyleItem
          {
            ItemType = StyleItemType.PointSymbol,
            Symbol = symbol,
            PatchHeight = 20,
            PatchWidth = 20
          }.PreviewImage;
        }
        else if (pointSymbol.SymbolLayers != null &&
        pointSymbol.SymbolLayers.Length > 0 &&
        (pointSymbol.SymbolLayers[0] is CIMPictureMarker
        || pointSymbol.SymbolLayers[0] is CIMCharacterMarker))
        {
          // The size matches the 20 by 20 preview.
          pointSymbol.SetSize(20);
          symbolPatch = await CreateCategoryWizardModel.GenerateSymbolPreviewAsync(
            symbol.ToXml(), 20, 20);
        }
      }
      else
      {
        // Symbols that are not point symbols get a circle preview.
        symbolPatch = CreateCategoryWizardModel.GenerateCircleSymbolPreview(
          symbol.ToXml(), 20, 20);
      }
      return symbolPatch;
    }

    /// <summary>
    /// Build a list of layer uris to remove from the IndoorsLayerCache, which is used to establish
    /// order, parent layer groups and layer names (non authoritative to the feature class name)
    /// </summary>
    /// <param name="layer"></param>
    private void CollectRemovedLayerUris(Layer removedLayer, ref List<string> removedLayerUris)
    {
      // These filters mirror the add path, so the URIs collected are the kinds that went into the
      // cache.
      if (removedLayer is FeatureLayer fLayer)
      {
        if (fLayer.ShapeType == mitaDorType.mitaDorPoint ||
          fLayer.ShapeType == mitaDorType.mitaDorPolygon)
        {
          removedLayerUris.Add(fLayer.URI);
        }
      }
      else if (removedLayer is DynamicServiceLayer dynamicLayer &&
        dynamicLayer.ConnectionStatus == ConnectionStatus.Connected &&
        dynamicLayer.URL.ToLower().EndsWith("mapserver") &&
        dynamicLayer.Layers != null && dynamicLayer.Layers.Count > 0)
      {
        // Sublayers nested in composite sublayers are collected too.
        var serviceSubLayers = CollectServiceSubLayers(dynamicLayer.Layers);
        for (int i = 0; i < serviceSubLayers.Count; i++)
        {
          var layer = serviceSubLayers[i];
          if (layer != null && layer.MapLayerType == MapLayerType.Operational)
          {
            removedLayerUris.Add(layer.URI);
          }
        }
      }
      else if (removedLayer is CompositeLayer cLayer)
      {
        // Group and other composite layers are flattened, and each member is checked.
        var flat = cLayer.GetLayersAsFlattenedList();
        foreach (var layer in flat)
        {
          CollectRemovedLayerUris(layer, ref removedLayerUris);
        }
      }
    }

    /// <summary>
    /// Collect the operational service sublayers, walking operational composite sublayers recursively
    /// </summary>
    /// <param name="layers"></param>
    /// <returns></returns>
    private static List<ServiceSubLayer> CollectServiceSubLayers(IEnumerable<Layer> layers)
    {
      var result = new List<ServiceSubLayer>();
      if (layers == null)
        return result;

      foreach (var layer in layers)
      {
        if (layer is ServiceCompositeSubLayer compositeLayer)
        {
          if (compositeLayer.MapLayerType == MapLayerType.Operational)
            result.AddRange(CollectServiceSubLayers(compositeLayer.Layers));
        }
        else if (layer is ServiceSubLayer ssLayer && ssLayer.MapLayerType == MapLayerType.Operational)
        {
          result.Add(ssLayer);
        }
      }

      return result;
    }

    /// <summary>
    /// Remove the cached entry in IndoorsLayerCache
    /// </summary>
    /// <param name="layerUri"></param>
    /// <returns></returns>
    private bool RemoveLayer(string layerUri)
    {
      bool retVal = false;

      // the event handler for removed categories uses the db layer active map layer list to reroute, so this is plenty safe at this point
      var categoryLayer = _layersCache.Find(cl => cl.GetWorkingURI() == layerUri);
      if (categoryLayer != null)
      {
        retVal = _layersCache.Remove(categoryLayer);
      }

      return retVal;
    }

  }

}

/*
 * Configures the active sharing session for the selected web layer type, and builds the lists of
 * layers and tables that may be shared. UpdateConfig takes a manifest and service type from the
 * first service flag that is set. It pushes that configuration into the session, refreshes every
 * existing manifest, saves an SD draft and writes back sharing info such as groups, categories and
 * the sharing operation. UpdateValidLayerList clears and refills the shared layer, table and
 * additional-item lists under _locks. It reads either the whole active map or the pane's chosen
 * items, and recurses through GetValidLayersFromLayer. The _updatingLayers flag makes a second
 * scan wait for, or give up on, one already running.
 */
#nullable enable

using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Portal;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using Version = System.Version;


namespace ArcGIS.Desktop.Sharing
{
  internal partial class WebLayerViewModel : PackageViewModelBase, IMultiSelectTreeViewModel
  {
    #region Utilities

    /// <summary>
    /// Returns false when there is no active sharing session, when no service flag picked a
    /// manifest, or when any step of saving the draft and sharing info throws. It returns true only
    /// after the sharing info has been assigned back to the session.
    /// </summary>
    protected virtual bool UpdateConfig()
    {
      var sharing = SharingModule.GetActiveSharingSession();
      if (sharing == null)
        return false;

      FacadeManifest? manifest = null;
      // If no service flag below is set, this out-of-range value stays and is still passed to
      // SetCurrentConfiguration.
      eSVCServiceType eMapType = (eSVCServiceType)(-1);
      string sSubType = "";
      // These defaults (lightweight online, connection 0) are replaced further down only for
      // service types that go through a full server connection.
      GISClient.esriSVCServerType esriSVCServerType = GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline;
      int iConnectionID = 0;

      // The else-if chain means the first true flag wins; for example, if HostedTileService and
      // FeatureService were both set, the tile manifest and tile map type would be used.
      if (HostedTileService)
      {
        manifest = TileManifest;
        eMapType = eSVCServiceType.eSVCServiceTileMap;
      }
      else if (VectorTileService)
      {
        manifest = VectorTileManifest;
        // Vector tiles by reference use the tile map type; by value they use MapServer.
        eMapType = VectorTileServiceByRef ? eSVCServiceType.eSVCServiceTileMap : eSVCServiceType.MapServer;
        UpdateVectorServerExtensions();
      }
      else if (FeatureService)
      {
        manifest = FeatureManifest;
        eMapType = eSVCServiceType.MapServer;
        UpdateFeatureServiceOGCService();
      }
      else if (SceneService)
      {
        // A scene by reference reuses the dynamic manifest with the tile map type; otherwise it is
        // staged like a feature service, with the feature manifest and MapServer.
        manifest = SceneServiceByRef ? DynamicManifest : FeatureManifest;
        eMapType = SceneServiceByRef ? eSVCServiceType.eSVCServiceTileMap : eSVCServiceType.MapServer; 
        sSubType = ServiceSubType();
        SetSceneServiceProperties();
        UpdateSceneServerExtensions();
      }
      else if (DynamicMapService)
      {
        manifest = DynamicManifest;
        eMapType = eSVCServiceType.eSVCServiceTileMap;
        UpdateDynamicServerExtensions();
        UpdateCacheExtent();
      }
      else if (ImageService)
      {
        manifest = ImageServiceManifest;
        eMapType = eSVCServiceType.ImageServer;
        UpdateExtensions();
        UpdateCacheExtent();
      }
      else if (ElevationService)
      {
        manifest = ElevationServiceManifest;
        eMapType = eSVCServiceType.ImageServer;
        sSubType = "ImageServiceLERC";
        UpdateExtensions();
        // Only in config-only mode does the elevation manifest's by-reference flag follow
        // AvoidCopyingData.
        if (_elevationManifest != null && ConfigOnly)
        {
           _elevationManifest.SetByReferenceFlag(AvoidCopyingData == true);
        }
      }
      else if (SDSFeatureService)
      {
        manifest = SDSFeatureManifest;
        eMapType = eSVCServiceType.MapServer;
      }
      else if (ExtractedCacheService)
      {
        manifest = ExtractedCacheManifest;
        eMapType = eSVCServiceType.ImageServer;
      }
      else if (Tiles3DService)
      {
        // 3D tiles reuse the feature manifest and the MapServer type.
        manifest = FeatureManifest;
        eMapType = eSVCServiceType.MapServer;
      }
      else if (KnowledgeGraphLayerService)
      {
        manifest = KnowledgeGraphLayerManifest;
        eMapType = eSVCServiceType.MapServer;
      }
      else if (VideoService)
      {
        manifest = VideoServiceManifest;
        eMapType = eSVCServiceType.ImageServer;
      }

      // These types, and elevation only when the pane targets a portal, switch to a full server
      // and look up its connection ID; all others keep lightweight online with connection 0.
      if (DynamicMapService || ImageService ||
        (ElevationService && DockPaneVM!.IsPortal) ||
        SceneServiceByRef || VectorTileServiceByRef || SDSFeatureService || ExtractedCacheService || VideoService)
      {
        esriSVCServerType = GISClient.esriSVCServerType.esriSVCServerType_FullServer;
        iConnectionID = GetServerConnectionID();
      }
      // Configuration is applied now so the manifest updates below see it. It is applied again
      // after the manifest path may be renamed from the service name.
      sharing.SetCurrentConfiguration(_manifestPath!, eMapType, sSubType, esriSVCServerType, iConnectionID, VectorTileService);

      if (manifest != null)
      {
        if (!ConfigOnly)
        {
          // When publishing only the selected layers, staging is told to drop tables that they do
          // not reference.
          if (_selectionOnly)
            manifest.SetProperty("DropNonReferencedTables", ePropertySet.ePropertySetStagingSettings, "TRUE", "");
        }
      }

      // Every manifest that exists is refreshed, not only the one chosen above; the two vector
      // tile manifests pass true as the extra argument.
      if (_featureManifest != null)
        UpdateManifestInfo(_featureManifest);
      if (_sdsFeatureManifest != null)
        UpdateManifestInfo(_sdsFeatureManifest);
      if (_vectorTileByValueManifest != null)
        UpdateManifestInfo(_vectorTileByValueManifest, true);
      if (_tileManifest != null)
        UpdateManifestInfo(_tileManifest);
      if (_dynamicManifest != null)
        UpdateManifestInfo(_dynamicManifest);
      if (_vectorTileByRefManifest != null)
        UpdateManifestInfo(_vectorTileByRefManifest, true);
      if (_imageManifest != null)
        UpdateManifestInfo(_imageManifest);
      if (_elevationManifest != null)
        UpdateManifestInfo(_elevationManifest);
      if (_extractedCacheManifest != null)
        UpdateManifestInfo(_extractedCacheManifest);
      if (_knowledgeGraphLayerManifest != null)
        UpdateManifestInfo(_knowledgeGraphLayerManifest);
      if (_videoServiceManifest != null)
        UpdateManifestInfo(_videoServiceManifest);

      // Without a chosen manifest nothing is saved and the method returns false.
      if (manifest != null)
      {
        SetMultiTPKXsFlag(manifest);
        SaveCDWLayerInfo();

        if (SaveServiceDefinition)
          manifest.SetServiceTitle(Name!);

        if (OfflineServiceDefinition && PublishToStandaloneServer)
          manifest.SetProperty("offlineSDToDiscoveryServer", ePropertySet.ePropertySetStagingSettings, "true", "");

        // Offline SD version defaults to the 10x value unless Enterprise 11 or Online is selected.
        // When not offline, a feature service's template editing capability is switched off if it
        // is not supported.
        if (OfflineServiceDefinition)
        {
          string sdVersionNo = "offlineSDVersion10x";
          if (OfflineSDVersionType == OfflineSDVersionTypeOption.OfflineSDVersionEnterprise11)
            sdVersionNo = "offlineSDVersion11";
          else if (OfflineSDVersionType == OfflineSDVersionTypeOption.OfflineSDVersionOnline)
            sdVersionNo = "offlineSDVersionOnline";
          manifest.SetProperty("offlineSDVersion", ePropertySet.ePropertySetStagingSettings, sdVersionNo, "");

          // The functional offline definition type is used only when the overwrite option is both
          // shown and written; otherwise the type is None.
          manifest.SetServiceDefinitionType(ShowOverwriteOfflineSD && WriteOverwriteOfflineSD ?
            GISClient.esriServiceDefinitionType.serviceDefinitionType_FunctionalOffline : GISClient.esriServiceDefinitionType.serviceDefinitionType_None);
        }
        else if (FeatureService && FSTemplateEditingCapability && !IsTemplateEditingCapabilitySupported)
          FSTemplateEditingCapability = false;

        // An exception anywhere in renaming, saving the draft or filling sharing info makes the
        // method return false, but manifest changes made earlier remain.
        try
        {
          // The path may be renamed from the service name, and the manifest reference may be
          // replaced through ref. The new path is stored first so the draft file name,
          // configuration and service key are reapplied with it before the draft is saved.
          string? resultsManifestPath = sharing.UpdateManifestPathFromServiceName((string)_manifestPath!, ref manifest);
          UpdateManifestPath(resultsManifestPath);
          sharing.UpdateServiceSDDraftFileName();
          sharing.SetCurrentConfiguration(_manifestPath!, eMapType, sSubType, esriSVCServerType, iConnectionID, VectorTileService);
          sharing.SetCurrentServiceKey(_manifestPath!);

          sharing.SaveAsSDDraft(_manifestPath!);

          sharing.UpdateSharingInfo(_manifestPath!);
          string sharedGroups = "";
          string sharedGroupsNot = "";

          // Selected group IDs are joined with commas, for example groups A and C selected gives
          // "A,C"; unselected IDs collect the same way in the second string.
          foreach (GroupItem groupItem in DockPaneVM!.GroupItems!)
          {
            if (groupItem.Selected)
            {
              if (sharedGroups != "")
                sharedGroups += ",";
              sharedGroups += groupItem.GroupID;
            }
            else
            {
              if (sharedGroupsNot != "")
                sharedGroupsNot += ",";
              sharedGroupsNot += groupItem.GroupID;
            }
          }

          // validate
          CheckNonOwnedSharedGroupIDs(_overwriteOrigSharedGroupIDs, ref sharedGroups);

          // Fields are set on the value read here, and they reach the session only through the
          // assignment at the end of the block.
          var sharingInfo = sharing.SharingInfo;
          sharingInfo.shareWithEveryone = DockPaneVM.Everyone;
          sharingInfo.shareWithMyOrganization = DockPaneVM.MyOrganization;
          sharingInfo.sharedGroupIDs = sharedGroups;
          sharingInfo.selectedCategories = MyCategories.ToArray();
          sharingInfo.connectionID = iConnectionID.ToString();
          // An offline overwrite forces the flag to 1 regardless of Overwrite; otherwise it is 1
          // only when Overwrite is true.
          if (OfflineServiceDefinition && ShowOverwriteOfflineSD && WriteOverwriteOfflineSD)
            sharingInfo.overwriteFlag = 1;
          else
            sharingInfo.overwriteFlag = Overwrite == true ? 1 : 0;

          // These checks are separate ifs, so if several flags were set the last matching one
          // would decide the operation, the reverse of the first-wins chain above.
          if (FeatureService)
            sharingInfo.sharingOperation = eSharingOperation.eShareFeatureService;
          if (HostedTileService)
          {
            // A hosted tile service with a non-empty target server URL is shared as a cached
            // service to that server; otherwise it is shared as a hosted service.
            if (sharingInfo.targetServerURL.Length > 0)
              sharingInfo.sharingOperation = eSharingOperation.eShareCachedServiceToTargetServerURL;
            else
              sharingInfo.sharingOperation = eSharingOperation.eShareHostedService;
          }
          if (VectorTileService)
            sharingInfo.sharingOperation = eSharingOperation.eShareVectorTileService;

          if (SceneService)
          {
            var mapView = DockPaneVM.CurrentMapView;
            // Only a current map view in global scene mode gives a scene service; a local view or
            // no view gives a local scene service.
            sharingInfo.sharingOperation = (mapView != null && mapView.MapViewingMode == MapViewingMode.SceneGlobal) ? eSharingOperation.eShareSceneService : eSharingOperation.eShareLocalSceneService;
          }
          if (DynamicMapService)
            sharingInfo.sharingOperation = _hostedMapImageLayer ? eSharingOperation.eShareMapImageService : eSharingOperation.eShareHostedService;
          if (ImageService)
            sharingInfo.sharingOperation = eSharingOperation.eShareImageService;
          if (ElevationService)
            sharingInfo.sharingOperation = eSharingOperation.eShareElevationService;
          if (SDSFeatureService)
            sharingInfo.sharingOperation = eSharingOperation.eShareSDSFeatureService;
          if (ExtractedCacheService)
            sharingInfo.sharingOperation = eSharingOperation.eShareExtractedCacheService;
          if (Tiles3DService)
            sharingInfo.sharingOperation = eSharingOperation.eShare3DTilesService;
          if (KnowledgeGraphLayerService)
            sharingInfo.sharingOperation = eSharingOperation.eShareKnowledgeGraphService;
          if (VideoService)
            sharingInfo.sharingOperation = eSharingOperation.eShareVideoService;

          // For scenes with layer configs, per-layer publishing properties are stored as JSON.
          if (IsScene && LayerConfigs != null)
          { 
            sharingInfo.layerPublishingProps = SaveLayerConfigsAsJson();
          }

          sharing.SharingInfo = sharingInfo;
        }
        catch (Exception)
        {
          return false;
        }
        return true;
      }
      return false;
    }

    /// <summary>
    /// Elevation services, and image services that do not show layers, skip the scan. Otherwise it
    /// waits up to 10 polls of 200 ms, about 2 seconds, for a running scan, and returns without
    /// scanning if that scan is still busy.
    /// </summary>
    internal async Task UpdateValidLayerList()
    {
      if ((ImageService && !ShowLayerImageService) || ElevationService)
        return;

      int nCount = 0;
      while (_updatingLayers && nCount < 10)
      {
        nCount++;
        await Task.Delay(200);
      }

      if (_updatingLayers)
        return;

      if (!_updatingLayers)
        _updatingLayers = true;

      try
      {
      // The lists are cleared under _locks, the same lock taken whenever items are added.
      lock (_locks)
      {
        _validLayerList!.Clear();
        _validTableList!.Clear();
        _additionalFSItemList!.Clear();
      }
      // With no config-only, selection-only or table-only mode, the whole active map is scanned.
      // Otherwise only the LayerItems and TableItems chosen in the pane are scanned, plus their
      // dependencies.
      if (!ConfigOnly && !SelectionOnly && !_tableOnly)
      {
        if (_activeMap != null && _activeMap.Layers != null)
        {
          var layers = _activeMap.Layers.ToArray();

          var visibleLayers = layers.Where(layer => layer.IsVisible);
          // Vector tile services consider only visible top-level layers; other services consider
          // all of them.
          var listLayers = VectorTileService ? visibleLayers ?? new List<Layer>() : layers;

          foreach (Layer layer in listLayers)
          {
            // Layers are awaited one at a time, so a group's recursion finishes before the next
            // layer starts.
            await GetValidLayersFromLayer(layer);
          }

        }

        // Tables are not gathered for vector tile or hosted tile services. Tables found inside
        // group layers are added first, then the map's standalone tables.
        if (_activeMap != null && !VectorTileService && !HostedTileService)
        {
          List<StandaloneTable> addingStandaloneTableList = new();
          foreach (Layer layer in _activeMap.Layers)
          {
            SharingUtilities.CheckTablesFromGroupLayer(layer, ref addingStandaloneTableList);
          }

          foreach (StandaloneTable table in addingStandaloneTableList)
          {
            // Tables whose standard data connection points at a feature service are skipped;
            // tables with no standard connection are kept. Each kept table goes into both the
            // table list and the additional-item list.
            var cdc = ((IInternalMapMember)table).DataConnection as CIMStandardDataConnection;
            if (cdc == null || cdc.WorkspaceFactory != WorkspaceFactory.FeatureService)
              lock (_locks)
              {
                _validTableList!.Add(table);
                _additionalFSItemList!.Add(table);
              }
          }

          if (_activeMap.StandaloneTables != null)
          {
            foreach (StandaloneTable table in _activeMap.StandaloneTables)
            {
              var cdc = ((IInternalMapMember)table).DataConnection as CIMStandardDataConnection;
              if (cdc == null || cdc.WorkspaceFactory != WorkspaceFactory.FeatureService)
                lock (_locks)
                {
                  _validTableList!.Add(table);
                  _additionalFSItemList!.Add(table);
                }
            }
          }
        }
      }
      else
      {
        if (LayerItems != null)
        {
          // As with the whole map, vector tile services keep only the chosen layers that are
          // visible.
          var listLayers = VectorTileService ? LayerItems.Where(layer => layer.Layer.IsVisible) : LayerItems;

          foreach (LayerItem item in listLayers)
          {
            await GetValidLayersFromLayer(item.Layer);
          }
        }

        if (TableItems != null && !VectorTileService && !HostedTileService)
        {
          foreach (TableItem item in TableItems)
          {
            var cdc = ((IInternalMapMember)item.Table).DataConnection as CIMStandardDataConnection;
            if (cdc == null || cdc.WorkspaceFactory != WorkspaceFactory.FeatureService)
              lock (_locks)
              {
                _validTableList!.Add(item.Table);
                _additionalFSItemList!.Add(item.Table);
              }
          }

        }
        // Dependent layers and tables are added only in this chosen-items branch, after the chosen
        // ones.
        InsertDependentLayersToList();
        InsertDependentTablesToList();
      }

      }
      finally
      {
        // This flag is cleared when the scan ends, whether it completes or throws.
        _updatingLayers = false;
      }
    }

    /// <summary>
    /// Decides recursively whether a layer joins _validLayerList, with separate rules for the
    /// feature/scene/vector tile family, the hosted tile/dynamic/SDS family and image services.
    /// Composite layers are usually expanded into their children rather than added themselves.
    /// </summary>
    private async Task GetValidLayersFromLayer(Layer? inputLayer)
    {
      if (inputLayer == null)
        return;

      // Same version mapping as in UpdateConfig; the string stays empty when the definition is not
      // offline.
      string sdVersion = "";
      if (OfflineServiceDefinition)
      {
        if (OfflineSDVersionType == OfflineSDVersionTypeOption.OfflineSDVersionEnterprise11)
          sdVersion = "offlineSDVersion11";
        else if (OfflineSDVersionType == OfflineSDVersionTypeOption.OfflineSDVersionOnline)
          sdVersion = "offlineSDVersionOnline";
        else
          sdVersion = "offlineSDVersion10x";
      }
      // Exclusions: network analyst layers are kept only for vector tiles cached on the client;
      // topology and knowledge graph layers are always dropped; subtype group layers are dropped
      // for server-cached vector tiles; catalog layers are dropped for scene and vector tile
      // services.
      if (FeatureService || SceneService || VectorTileService)
      {
        if (inputLayer is NetworkAnalystLayer)
        {
          if (!VectorTileService || !VectorTileCacheOnClient)
            return;
        }

        if (inputLayer is TopologyLayer)
        {
          return;
        }

        if (inputLayer is SubtypeGroupLayer && VectorTileService && VectorTileCacheOnServer)
        {
          return;
        }

        if (inputLayer is CatalogLayer)
        {
          if (SceneService || VectorTileService)
            return;
        }

        if (inputLayer is KnowledgeGraphLayer)
        {
          return;
        }

        var compositeLayer = inputLayer as CompositeLayer;
        // SLPK scene sharing adds the layer as is, composites included, without recursion.
        if (SceneService && IsShareSLPK)
        {
          lock (_locks) { _validLayerList!.Add(inputLayer); }
        }
        else if (compositeLayer != null && !(inputLayer is BuildingLayer) && compositeLayer.Layers != null && 
            !(inputLayer is SubtypeGroupLayer) && !(inputLayer is CatalogLayer) && !(inputLayer is NetworkAnalystLayer))
        {
          // The composite itself is not added, only its children, and only visible ones for vector
          // tiles. An exception in any child stops the remaining children silently and keeps what
          // was already added.
          try
          {
            var visibleLayers = compositeLayer.Layers.Where(layer => layer.IsVisible);
            var listLayers = VectorTileService ? visibleLayers : compositeLayer.Layers;

            foreach (Layer ly in listLayers)
            {
              await GetValidLayersFromLayer(ly);
            }
            return;
          }
          catch { return; }
        }
        else if (SceneService && (IsPointCloud || Is3DBuilding || Is3DVoxel))
        {
          // Point cloud, 3D building and voxel scenes take the layer without asking the sharing
          // module.
          lock (_locks) { _validLayerList!.Add(inputLayer); }
        }
        else
        {
          // Otherwise the sharing module decides, and only Item1 (supported) is used; vector tiles
          // cached on the client are checked as a vector tile layer file, everything else as
          // MapServer.
          ArcGIS.Desktop.Core.Project project = ArcGIS.Desktop.Core.Project.Current;
          if ((await SharingModule.IsSupportedLayerAsync(project.GetID(), _activeMap!.URI!, inputLayer.URI!,
            VectorTileService && VectorTileCacheOnClient ? eSVCServiceType.eSVCServiceVectorTileLayerFile : eSVCServiceType.MapServer,
            ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None, false, sdVersion)).Item1)
            lock (_locks)
            {
              _validLayerList!.Add(inputLayer);
            }
        }
      }
      else if (HostedTileService || DynamicMapService || SDSFeatureService)
      {
        // Group layers are recognized by their CIM type name; their children are recursed and the
        // group itself is never added.
        if (((IInternalLayer)inputLayer).LayerType == typeof(CIMGroupLayer).Name)
        {
          var compositeLayer = inputLayer as CompositeLayer;
          if (compositeLayer != null)
          {
            foreach (Layer ly in compositeLayer.Layers)
            {
              await GetValidLayersFromLayer(ly);
            }
          }
        }
        else
        {
          bool isElasticsearchLayer = false;
          // The check runs on the QueuedTask and treats an exception as not a NoSQL document
          // database; the out argument reports Elasticsearch.
          var result = await QueuedTask.Run(() =>
          {
            try
            {
              return SharingModule.SharingService.IsNoSQLDocDb(Project.Current.GetID(), inputLayer.URI!, out isElasticsearchLayer);
            }
            catch { return false; }
          });

          if (result)
          {
            // Such layers are added only for dynamic services that avoid copying data, or SDS
            // services on Elasticsearch, and only when the portal version is at least 2025.2; a
            // 2025.1 portal adds nothing.
            if (((DynamicMapService && AvoidCopyingData) || (SDSFeatureService && isElasticsearchLayer))
              && DockPaneVM!.PortalVersion >= new Version("2025.2"))
            {
              lock (_locks)
              {
                _validLayerList!.Add(inputLayer);
              }
            }
          }
          else if (await QueuedTask.Run(() =>
          {
            try
            {
              // These datasets are added for dynamic services that avoid copying data, and always
              // for SDS feature services.
              return SharingModule.SharingService.IsBDAWDataset(Project.Current.GetID(), inputLayer.URI!, SDSFeatureService);
            }
            catch { return false; }
          }))
          {
            if ((DynamicMapService && AvoidCopyingData) || SDSFeatureService )
            {
              lock (_locks)
              {
                _validLayerList!.Add(inputLayer);
              }
            }
          }
          else if (!SDSFeatureService)
          {
            ArcGIS.Desktop.Core.Project project = ArcGIS.Desktop.Core.Project.Current;
            // Any other layer is accepted only for tile or dynamic services, checked as a tile
            // map; SDS layers that matched neither check above get nothing. Only dynamic services
            // pass a server connection ID, others pass -1.
            var layerResult = await SharingModule.IsSupportedLayerAsync(project.GetID(), _activeMap!.URI!, inputLayer.URI!, eSVCServiceType.eSVCServiceTileMap,
              ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None, EnableByRefFeature, sdVersion, DynamicMapService ? GetServerConnectionID() : -1);

            bool isSupported = layerResult.Item1;
            bool isReferencedLayer = layerResult.Item2;

            if (isSupported)
            {
              lock (_locks)
              {
                _validLayerList!.Add(inputLayer);
                // Item2 marks a referenced layer; with by-reference enabled, it is also added to
                // the additional-item list.
                if (EnableByRefFeature & isReferencedLayer)
                  _additionalFSItemList!.Add(inputLayer);
              }
            }
          }
        }
      }
      else if (ImageService && ShowLayerImageService)
      {
        // Image services that show layers take every layer passed in, group layers included,
        // without recursion.
        _validLayerList!.Add(inputLayer);
      }
    }

    /// <summary>
    /// True only when the layer's CIM definition derives from CIMGeoFeatureLayerBase; a null layer
    /// or definition gives false.
    /// </summary>
    private async Task<bool> IsGeoFeatureLayer(Layer? inputLayer)
    {
      if (inputLayer == null)
        return false;

      var cimLayer = await ((IInternalLayer)inputLayer).QueryCIMDefinitionAsync();
      if (cimLayer == null)
        return false;

      if (cimLayer is CIMGeoFeatureLayerBase)
        return true;

      return false;
    }

    /// <summary>
    /// Sets at most one subtype flag and never clears any, so flags set by earlier calls persist.
    /// Gaussian splats are detected from the type name without loading the definition. Other 3D
    /// tiles layers are an integrated mesh or otherwise a 3D object, and non-3D-tiles layers set
    /// nothing.
    /// </summary>
    private async Task Check3DTilesSubType(Layer? inputLayer)
    {
      if (inputLayer == null)
        return;

      if (((IInternalLayer)inputLayer).LayerType == typeof(CIMGaussianSplatLayer).Name)
      {
        IsGaussianSplat = true; ;
        return;
      }

      var layer = await ((IInternalLayer)inputLayer).QueryCIMDefinitionAsync() as CIMTiles3DLayer;
      if (layer != null)
      {
        if (layer.Tiles3DLayerType == Tiles3DLayerType.IntegratedMesh)
          IsIntegratedMesh = true;
        else
          Is3DObject = true;
      }
    }

    /// <summary>
    /// Walks descending thresholds and returns the index of the first one the scale exceeds, in the
    /// range 0 to 21. For example, 50000 is not above 59999.999 but is above 29999.9996, giving 11.
    /// Scales above 140000000, and scales of 2 or less, both give 0.
    /// </summary>
    private int GetScaleIndex(double scale)
    {
      int nScaleIndex = 0;

      if (scale > 140000000.0000)
        nScaleIndex = 0;
      else if (scale > 35999996.2000)
        nScaleIndex = 1;
      else if (scale > 17999999.3000)
        nScaleIndex = 2;
      else if (scale > 8999999.7000)
        nScaleIndex = 3;
      else if (scale > 4500000.0000)
        nScaleIndex = 4;
      else if (scale > 2399999.7500)
        nScaleIndex = 5;
      else if (scale > 1124999.9400)
        nScaleIndex = 6;
      else if (scale > 534999.9760)
        nScaleIndex = 7;
      else if (scale > 239999.9950)
        nScaleIndex = 8;
      else if (scale > 119999.9970)
        nScaleIndex = 9;
      else if (scale > 59999.9990)
        nScaleIndex = 10;
      else if (scale > 29999.9996)
        nScaleIndex = 11;
      else if (scale > 14999.9999)
        nScaleIndex = 12;
      else if (scale > 7499.9999)
        nScaleIndex = 13;
      else if (scale > 3749.9999)
        nScaleIndex = 14;
      else if (scale > 1874.9999)
        nScaleIndex = 15;
      else if (scale > 939.9999)
        nScaleIndex = 16;
      else if (scale > 119.9999)
        nScaleIndex = 17;
      else if (scale > 55.0000)
        nScaleIndex = 18;
      else if (scale > 15.0000)
        nScaleIndex = 19;
      else if (scale > 5.0000)
        nScaleIndex = 20;
      else if (scale > 2.0000)
        nScaleIndex = 21;
      return nScaleIndex;
    }

    #endregion
  }
}

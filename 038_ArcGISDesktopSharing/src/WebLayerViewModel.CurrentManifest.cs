/*
 * Builds, caches and configures the service manifests behind the web-layer sharing view model.
 * SetCurrentManifest checks, from the requested service type, server type and the service flags,
 * whether the cached manifest field for that kind of service is still null. If it is, it calls
 * GetManifest, then registers the configuration and the service key with the active sharing
 * session. GetManifest builds pipe-separated layer and table URI lists and asks the session for a
 * service configuration. It records the returned manifest path and stores the returned manifest in
 * one of several per-service fields, applying staging properties and initial configuration.
 * UpdateManifestInfo writes name, folder, item info, layer lists and sharing groups into a given
 * manifest, and the Notify methods raise change notifications for groups of bound properties.
 */
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Sharing.Views;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Mapping;
using static GISClient.SVCManifest;
using System.Data.SqlTypes;
using System.Threading.Channels;
using ArcGIS.Desktop.Sharing.Views;

namespace ArcGIS.Desktop.Sharing
{
  internal partial class WebLayerViewModel : PackageViewModelBase, IMultiSelectTreeViewModel
  {

    /// <summary>
    /// Get a newly created manifest
    /// </summary>
    protected async Task<bool> GetManifest(eSVCServiceType serviceType, string serviceSubType, GISClient.esriSVCServerType serverType = GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline,
       int connectionID = 0, string tilingSchemeFile = "")
    {
      // With no active session the method returns false before CreatingManifest is touched, so no
      // busy state is left set.
      SharingSession sharingSession = SharingModule.GetActiveSharingSession();
      if (sharingSession == null)
        return false;

      // Both lists stay empty unless ConfigOnly, SelectionOnly or one of the raster-type flags is
      // set.
      string layerList = "";
      string tableList = "";
      if (ConfigOnly || SelectionOnly)
      {
        // The separator is added only once the list is no longer empty, so it sits between items.
        // Example: layers with URIs A and B give "A" and then "A|B".
        foreach (var layerItem in LayerItems)
        {
          if (layerList != "")
          {
            layerList += "|";
          }
          layerList += layerItem.Layer.URI;
        }

        foreach (var tableItem in TableItems)
        {
          if (tableList != "")
          {
            tableList += "|";
          }
          tableList += tableItem.Table.URI;
        }
      }
      else if (ImageService || ElevationService || ExtractedCacheService || VideoService)
      {
        // For raster-based services the stored raster data path is passed in place of a layer
        // list.
        layerList = _rasterDataPath;
      }

      // This runs after the branch above, so for an image service shown as a layer image service
      // the path is re-read from the first layer item and replaces the value just set. LayerItems
      // must hold at least one item here.
      if (ImageService && ShowLayerImageService)
      {
        _rasterDataPath = await SharingUtilities.GetRasterDataPath(LayerItems[0].Layer);
        layerList = _rasterDataPath;
      }

      // CreatingManifest stays true while the session is queried and is cleared again on both the
      // success path and the exception path.
      CreatingManifest = true;
      try
      {
        eSVCServiceType inputServiceType = serviceType;
        // 3D tiles, vector tile and scene services are requested as MapServer for a full server
        // and as FeatureServer otherwise. Example: VectorTileServer with FullServer becomes
        // MapServer. The original serviceType still decides below which field receives the result.
        if (serviceType == eSVCServiceType.Tiles3DServer || serviceType == eSVCServiceType.VectorTileServer || serviceType == eSVCServiceType.SceneServer)
        {
          inputServiceType = serverType == GISClient.esriSVCServerType.esriSVCServerType_FullServer ? eSVCServiceType.MapServer : eSVCServiceType.FeatureServer;
        }
        Tuple<FacadeManifest, string, eSVCServiceType, string> result;
        // The two calls differ only in their twelfth argument: true when no manifest path exists
        // yet, false when one is present. An exception from either call, or from reading Length on
        // a null path, lands in the catch and yields false.
        if (_manifestPath.Length <= 0)
        {
          result = await sharingSession.GetServiceConfiguration(_manifestPath, inputServiceType, serviceSubType, serverType, connectionID, _activeMap != null ? _activeMap.URI : "",
                layerList, tableList, "", tilingSchemeFile, true, true, -1, ConfigOnly ? true : false, false, VectorTileService, OfflineServiceDefinition,
                SaveServiceDefinition);
        }
        else
        {
          result = await sharingSession.GetServiceConfiguration(_manifestPath, inputServiceType, serviceSubType, serverType, connectionID, _activeMap != null ? _activeMap.URI : "",
                layerList, tableList, "", tilingSchemeFile, true, false, -1, ConfigOnly ? true : false, false, VectorTileService, OfflineServiceDefinition,
                SaveServiceDefinition);
        }
        // Item2 of the result carries the manifest path. It is handed to UpdateManifestPath before
        // _manifestPath is passed to SetCurrentConfiguration.
        UpdateManifestPath(result.Item2);
        // The session is configured with the mapped inputServiceType, not with the requested
        // serviceType.
        sharingSession.SetCurrentConfiguration(_manifestPath, inputServiceType, serviceSubType, serverType, connectionID, VectorTileService);
        // Item1 is stored in a field chosen by the requested type, server type and flags.
        // SetCurrentManifest later tests these same fields for null to decide whether a new
        // request is needed.
        if (serviceType == eSVCServiceType.FeatureServer)
        {
          // The knowledge graph flag is checked before the server type, so a knowledge graph layer
          // takes this branch even for a full server.
          if (KnowledgeGraphLayerService)
          {
            _knowledgeGraphLayerManifest = result.Item1;
          }
          else if (serverType == GISClient.esriSVCServerType.esriSVCServerType_FullServer)
          {
            // Hosted SDS Feature Layer
            _sdsFeatureManifest = result.Item1;
            if (_sdsFeatureManifest != null)
            {
              // The SDS feature manifest gets both staging flags before InitialFSConfiguration
              // runs. The plain feature manifest below runs InitialFSConfiguration first and then
              // sets only useMapServiceLayerID.
              _sdsFeatureManifest.SetProperty("useMapServiceLayerID", ePropertySet.ePropertySetStagingSettings, "true", "");
              _sdsFeatureManifest.SetProperty("usesSnapshot", ePropertySet.ePropertySetStagingSettings, "false", "");
              InitialFSConfiguration();
            }
          }
          else
          {
            _featureManifest = result.Item1;
            if (_featureManifest != null)
            {
              InitialFSConfiguration();
              _featureManifest.SetProperty("useMapServiceLayerID", ePropertySet.ePropertySetStagingSettings, "true", "");
            }
          }
        }
        else if (serviceType == eSVCServiceType.MapServer)
        {
          if (serverType == GISClient.esriSVCServerType.esriSVCServerType_FullServer)
          {
            // The manifest is stored whatever DynamicMapService is, but configuration and OGC
            // properties are applied only when that flag is set.
            _dynamicManifest = result.Item1;
            if (_dynamicManifest != null && DynamicMapService)
            {
              InitialFSConfiguration();
              InitialOGCProperties();
              _dynamicManifest.SetProperty("useMapServiceLayerID", ePropertySet.ePropertySetStagingSettings, "true", "");
              _dynamicManifest.SetProperty("usesSnapshot", ePropertySet.ePropertySetStagingSettings, "false", "");
            }
          }
          else
          {
            _tileManifest = result.Item1;
          }
        }
        else if (serviceType == eSVCServiceType.VectorTileServer)
        {
          // A null result leaves both vector tile fields unchanged and skips configuration.
          if (result.Item1 != null)
          {
            if (VectorTileServiceByRef)
            {
              _vectorTileByRefManifest = result.Item1;
            }
            else
            {
              _vectorTileByValueManifest = result.Item1;
            }
            // The following statement uses the same VectorTileServiceByRef test to pick the field,
            // so it always refers to the manifest just assigned.
            InitialFSConfiguration();
            (VectorTileServiceByRef ? _vectorTileByRefManifest : _vectorTileByValueManifest).SetProperty("useMapServiceLayerID", ePropertySet.ePropertySetStagingSettings, "true", "");
          }
        }
        else if (serviceType == eSVCServiceType.ImageServer)
        {
          // Checks run in order: extracted cache, then video, then the LERC subtype for elevation,
          // with everything else treated as an image service. Only the plain image manifest gets
          // OGC properties.
          if (ExtractedCacheService)
          {
            _extractedCacheManifest = result.Item1;
          }
          else if (VideoService)
          {
            _videoServiceManifest = result.Item1;
          }
          else if (serviceSubType == Constants.SubTypeImageServiceLERC)
          {
            _elevationManifest = result.Item1;
          }
          else
          {
            _imageManifest = result.Item1;
            if (_imageManifest != null)
            {
              InitialOGCProperties();
            }
          }
        }
        else if (serviceType == eSVCServiceType.Tiles3DServer)
        {
          // A full-server 3D tiles result shares _dynamicManifest with full-server map services
          // and is configured only when SceneService is set. Otherwise it goes to
          // _featureManifest.
          if (serverType == GISClient.esriSVCServerType.esriSVCServerType_FullServer)
          {
            _dynamicManifest = result.Item1;
            if (_dynamicManifest != null && SceneService)
            {
              InitialFSConfiguration();
            }
          }
          else
          {
            _featureManifest = result.Item1;
            if (_featureManifest != null)
            {
              InitialFSConfiguration();
            }
          }
        }
        else if (serviceType == eSVCServiceType.SceneServer)
        {
          // Hosted SDS Scene Layer
          _featureManifest = result.Item1;
        }
      }
      catch
      {
        // Any exception makes the method return false, but fields assigned before the exception
        // keep their new values.
        CreatingManifest = false;
        return false;
      }

      CreatingManifest = false;
      return true;
    }

    /// <summary>
    /// Set the manifest so the user can make changes to the properties ahead of creating the files
    /// </summary>
    protected async Task<bool> SetCurrentManifest(eSVCServiceType serviceType, string serviceSubType, GISClient.esriSVCServerType serverType = GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline, string tilingSchemeFile = "")
    {
      // Without an active session nothing is fetched or registered.
      SharingSession sharingSession = SharingModule.GetActiveSharingSession();
      if (sharingSession == null)
        return false;

      //Recreating the flags for type of service selected
      if (ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
      {
        // Only in test mode are the service flags cleared and one of them set from serviceType and
        // serverType, so the branches below see flags that match the arguments.
        _featureService = false;
        _hostedTileService = false;
        _vectorTileService = false;
        _sceneService = false;
        _dynamicMapService = false;
        _imageService = false;
        _elevationService = false;
        _sdsFeatureService = false;
        // Tiles3DService is cleared through its property, as SDSFeatureService is set through its
        // property below, while the others are written to backing fields directly.
        Tiles3DService = false;

        if (serviceType == eSVCServiceType.FeatureServer)
        {
          if (serverType == GISClient.esriSVCServerType.esriSVCServerType_FullServer)
            SDSFeatureService = true;
          else
            _featureService = true;
        }
        else if (serviceType == eSVCServiceType.MapServer)
        {
          if (serverType == GISClient.esriSVCServerType.esriSVCServerType_FullServer)
            _dynamicMapService = true;
          else
            _hostedTileService = true;
        }
        else if (serviceType == eSVCServiceType.Tiles3DServer)
        {
          // For Tiles3DServer the subtype is recomputed and serviceType is rewritten to MapServer
          // or FeatureServer by SceneServiceByRef, so the fetch branches below never see
          // Tiles3DServer in test mode.
          _sceneService = true;
          serviceSubType = ServiceSubType();
          if (SceneServiceByRef)
          {
            serviceType = eSVCServiceType.MapServer;
          }
          else
          {
            serviceType = eSVCServiceType.FeatureServer;
          }
        }
        else if (serviceType == eSVCServiceType.ImageServer)
        {
          if (serviceSubType == Constants.SubTypeImageServiceLERC)
          {
            _elevationService = true;
          }
          else
          {
            _imageService = true;
          }
        }
        else if (serviceType == eSVCServiceType.VectorTileServer)
        {
          _vectorTileService = true;
        }
      }

      // This branch fetches a lightweight-online manifest with connection 0 when its cached field
      // is null. It covers a feature service, a map server that is neither dynamic nor a
      // by-reference scene, a vector tile service that copies data, and 3D tiles that copy data.
      if (((serviceType == eSVCServiceType.FeatureServer && _featureService && _featureManifest == null) ||
          (serviceType == eSVCServiceType.MapServer && !DynamicMapService && !SceneServiceByRef && _tileManifest == null) ||
          (serviceType == eSVCServiceType.VectorTileServer && !AvoidCopyingData && _vectorTileByValueManifest == null) ||
          (serviceType == eSVCServiceType.Tiles3DServer) && !AvoidCopyingData && _featureManifest == null))
      {
        if (!await GetManifest(serviceType, serviceSubType, GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline, 0, tilingSchemeFile))
          return false;
      }
      else if (serviceType == eSVCServiceType.FeatureServer &&
        SDSFeatureService && _sdsFeatureManifest == null)
      {
        // An SDS feature service needs a full-server manifest tied to the server connection ID.
        if (!await GetManifest(serviceType, serviceSubType, GISClient.esriSVCServerType.esriSVCServerType_FullServer, GetServerConnectionID(), tilingSchemeFile))
          return false;
      }
      else
      {
        // The remaining branches fetch full-server manifests with the server connection ID. When
        // the matching field is already non-null no request is made. Example: a second call for a
        // dynamic map service with _dynamicManifest set goes straight to registration.
        if ((serviceType == eSVCServiceType.MapServer || serviceType == eSVCServiceType.Tiles3DServer) &&
          (DynamicMapService || SceneServiceByRef) &&
          _dynamicManifest == null)
        {
          if (!await GetManifest(serviceType, serviceSubType, GISClient.esriSVCServerType.esriSVCServerType_FullServer, GetServerConnectionID(), tilingSchemeFile))
          {
            return false;
          }
        }
        else if (serviceType == eSVCServiceType.VectorTileServer && VectorTileServiceByRef &&
          _vectorTileByRefManifest == null)
        {
          if (!await GetManifest(serviceType, serviceSubType, GISClient.esriSVCServerType.esriSVCServerType_FullServer, GetServerConnectionID(), tilingSchemeFile))
          {
            return false;
          }
        }
        else if (serviceType == eSVCServiceType.ImageServer && ImageService && _imageManifest == null)
        {
          if (!await GetManifest(serviceType, serviceSubType, GISClient.esriSVCServerType.esriSVCServerType_FullServer, GetServerConnectionID(), tilingSchemeFile))
            return false;
        }
        else if (serviceType == eSVCServiceType.ImageServer && serviceSubType == Constants.SubTypeImageServiceLERC && ElevationService && _elevationManifest == null)
        {
          // An elevation manifest is fetched only when the subtype is LERC and ElevationService is
          // set.
          if (!await GetManifest(serviceType, serviceSubType, GISClient.esriSVCServerType.esriSVCServerType_FullServer, GetServerConnectionID(), tilingSchemeFile))
            return false;
        }
      }
      try 
      {
        // Any of these flags means the configuration is registered as full server with the server
        // connection ID; otherwise it is lightweight online with connection 0.
        bool IsMappedData = DynamicMapService || SceneServiceByRef || ImageService || ElevationService || VectorTileServiceByRef || SDSFeatureService;
        // Vector tile and scene services are registered as MapServer when by reference and
        // FeatureServer otherwise, the same pair of types GetManifest requests for them.
        if (VectorTileService)
        {
          if (VectorTileServiceByRef)
          {
            serviceType = eSVCServiceType.MapServer;
          }
          else
          {
            serviceType = eSVCServiceType.FeatureServer;
          }
        }
        else if(SceneService)
        {
          if (SceneServiceByRef)
          {
            serviceType = eSVCServiceType.MapServer;
          }
          else
          {
            serviceType = eSVCServiceType.FeatureServer;
          }
        }
        sharingSession.SetCurrentConfiguration(_manifestPath, serviceType, serviceSubType,
                                     IsMappedData ? GISClient.esriSVCServerType.esriSVCServerType_FullServer :
                                     GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline,
                                     IsMappedData ? GetServerConnectionID() : 0, VectorTileService);
        // The manifest path doubles as the current service key.
        sharingSession.SetCurrentServiceKey(_manifestPath);
      }
      catch
      {
        // Exceptions from the session calls are reported only as a false return.
        return false;
      }

      return true;
    }

    /// <summary>
    /// Method to ovewrite some properties based on the service selected by user
    /// </summary>
    private void UpdateManifestInfo(FacadeManifest facadeManifest, bool forVectorTileService = false)
    {
      // A null manifest is ignored, so callers can pass any per-service field whether or not it
      // has been fetched.
      if (facadeManifest == null)
        return;

      facadeManifest.SetServiceName(Name);
      // When the federated server list is shown, the service folder comes from ServerFolder and
      // the portal folder from Folder. Otherwise Folder serves as the service folder and, for
      // hosted map image layers or SDS feature services, also as the portal folder.
      if (ShowFederatedServersList)
      {
        //Update the federated server info
        facadeManifest.SetServiceFolder(ServerFolder);
        facadeManifest.SetProperty("PortalFolderName", ePropertySet.ePropertySetStagingSettings, Folder, "");
      }
      else
      {
        facadeManifest.SetServiceFolder(Folder);
        if (_hostedMapImageLayer || _sdsFeatureService)
        {
          facadeManifest.SetProperty("PortalFolderName", ePropertySet.ePropertySetStagingSettings, Folder, "");
        }
      }

      if (SceneService)
      {
        facadeManifest.SetProperty("SceneServiceName", ePropertySet.ePropertySetStagingSettings, Name, "");
        facadeManifest.SetProperty("avoidDataProjection", ePropertySet.ePropertySetStagingSettings, "true", "");
        // CookTilesLocally is the inverse of SceneCacheOnServer: "true" when tiles are not cached
        // on the server.
        facadeManifest.SetProperty("CookTilesLocally", ePropertySet.ePropertySetStagingSettings, SceneCacheOnServer ? "false" : "true", "");
      }

      // This applies when the manifest's own type is VectorTileServer or the caller forces it.
      // CookTilesLocally is "true" only for a by-value service cached on the client, so a
      // by-reference service always gets "false".
      if (facadeManifest.GetServiceType() == eSVCServiceType.VectorTileServer || forVectorTileService)
      {
        facadeManifest.SetProperty("VectorTileServiceName", ePropertySet.ePropertySetStagingSettings, VectorTileService ? Name : "", "");
        facadeManifest.SetProperty("CookTilesLocally", ePropertySet.ePropertySetStagingSettings, !VectorTileServiceByRef && VectorTileCacheOnClient ? "true" : "false", "");
        facadeManifest.SetProperty("Indexed", ePropertySet.ePropertySetStagingSettings, SelectedTilingFormat == SharingPaneViewRes.Indexed ? "true" : "false", "");
      }

      if (ExtractedCacheService)
      {
        facadeManifest.SetProperty("ExtractedCacheServiceType", ePropertySet.ePropertySetStagingSettings, ExtractedCacheServiceType, "");
        facadeManifest.SetProperty("ExtractedDataPath", ePropertySet.ePropertySetStagingSettings, RasterDataPath, "");

        // For 3D tiles extracted caches, the subtype string is "IntegratedMesh" when the
        // integrated mesh option is set and "3DObject" otherwise.
        if (ExtractedCacheServiceType == ExtractedCache3DTilesService)
        {
          facadeManifest.SetProperty("Tiles3DServiceName", ePropertySet.ePropertySetStagingSettings, Name, "");
          facadeManifest.SetProperty("3DTilesSubType", ePropertySet.ePropertySetStagingSettings, ExtractedCache3DTilesIntegratedMesh ? "IntegratedMesh" : "3DObject", "");
        }
      }

      if (Tiles3DService)
      {
        facadeManifest.SetProperty("Tiles3DServiceName", ePropertySet.ePropertySetStagingSettings, Name, "");
        facadeManifest.SetProperty("CookTilesLocally", ePropertySet.ePropertySetStagingSettings, "true", "");
      }

      if (DynamicMapService || ImageService)
      {
        // Endeavour servers get an empty cacheDir in the configuration properties; for other
        // servers cacheStoreId is removed instead.
        if(SelectedFederatedServer != null && SelectedFederatedServer.IsEndeavour)
        {
          facadeManifest.SetProperty("cacheDir", ePropertySet.ePropertySetConfigurationProperties, "", "");
        }
        else
        {
          facadeManifest.RemoveProperty("cacheStoreId", ePropertySet.ePropertySetConfigurationProperties, "");
        }
      }

      if(VideoService)
      {
        facadeManifest.SetProperty("VideoServiceName", ePropertySet.ePropertySetStagingSettings, Name, "");
        facadeManifest.SetProperty("VideoLayerList", ePropertySet.ePropertySetStagingSettings, RasterDataPath, "");
        // A federated server must already be selected for video services, because its URL is read
        // directly here.
        facadeManifest.SetProperty("VideoServerURL", ePropertySet.ePropertySetStagingSettings, _selectedFederatedServer.URL, "");
        facadeManifest.SetProperty("VideoResolutions", ePropertySet.ePropertySetStagingSettings, GetVideoResultions(), "");
      }
      
      // "true" is written only when the avoid option is shown and not chosen. Example:
      // ShowAvoidWriteCIMSymbols false gives "false" whatever the avoid setting is.
      facadeManifest.SetProperty("WriteCIMSymbolsToWebLayer", ePropertySet.ePropertySetStagingSettings, (!ShowAvoidWriteCIMSymbols || AvoidWriteCIMSymbolsToWebLayer) ? "false" : "true", "");

      var svcmanifest = facadeManifest.GetSVCManifest();
      if (svcmanifest != null)
      {
        // Summary, tags and title are written only when the manifest yields an SVC manifest.
        svcmanifest.ItemInfo.Snippet = Summary;
        svcmanifest.ItemInfo.Tags = NewTags.ToArray();
        if (Overwrite)
        {
          // A group prefix is dropped by keeping the segment after the first backslash. Example:
          // "Group\Layer" gives "Layer", while "A\B\C" gives "B".
          string displayName = OverwriteDisplayName;
          // Remove group info if the Title contains a backslash. Don't change the source name.
          if (OverwriteDisplayName.Contains('\\'))
          {
            displayName = OverwriteDisplayName.Split('\\')[1];
          }
          svcmanifest.ItemInfo.Title = displayName;
        }
        // For 3D building scene services the type keywords are replaced outright with the single
        // keyword "Building".
        if (SceneService && Is3DBuilding)
        {
          svcmanifest.ItemInfo.TypeKeywords = new string[] { "Building" };
        }
      }

      // The layer and table lists are rebuilt the same way as in GetManifest and stored as the
      // package lists. Without ConfigOnly or SelectionOnly both are cleared.
      if (ConfigOnly || SelectionOnly)
      {
        string layerList = "";
        foreach (var layerItem in LayerItems)
        {
          if (layerList != "")
          {
            layerList += "|";
          }
          layerList += layerItem.Layer.URI;
        }
        facadeManifest.SetProperty("PackageLayerList", ePropertySet.ePropertySetStagingSettings, layerList, "");

        string tableList = "";
        foreach (var tableItem in TableItems)
        {
          if (tableList != "")
          {
            tableList += "|";
          }
          tableList += tableItem.Table.URI;
        }
        facadeManifest.SetProperty("PackageTableList", ePropertySet.ePropertySetStagingSettings, tableList, "");
      }
      else
      {
        facadeManifest.SetProperty("PackageLayerList", ePropertySet.ePropertySetStagingSettings, "", "");
        facadeManifest.SetProperty("PackageTableList", ePropertySet.ePropertySetStagingSettings, "", "");
      }

      // For scene services outside a portal, the dependant lists are cleared and the package table
      // list written above is cleared again.
      if (SceneService && !DockPaneVM.IsPortal)
      {
        facadeManifest.SetProperty("DependantLayerList", ePropertySet.ePropertySetStagingSettings, "", "");
        facadeManifest.SetProperty("DependantTableList", ePropertySet.ePropertySetStagingSettings, "", "");
        facadeManifest.SetProperty("PackageTableList", ePropertySet.ePropertySetStagingSettings, "", "");
      }

      if (SceneService)
      {
        if (facadeManifest.GetServiceType() == eSVCServiceType.FeatureServer ||
            facadeManifest.GetServiceType() == eSVCServiceType.MapServer)
        {
          // AutoBuildSceneCache is "0" when the cache is built manually and "1" otherwise, and
          // only feature or map server manifests receive it.
          facadeManifest.SetProperty("AutoBuildSceneCache", ePropertySet.ePropertySetConfigurationProperties, ManualBuildSceneCache ? "0" : "1", "");
        }
      }
      if (IsOverwrite())
      {
        facadeManifest.SetProperty("OverwriteItemOwner", ePropertySet.ePropertySetStagingSettings, OverwrittenItemOwner, "");
      }

      // OverwriteServiceName is written only when the extracted service name differs from the
      // item's service name.
      if (IsOverwrite() && _overwriteItem._extractServiceName != _overwriteItem._serviceName)
      {
        facadeManifest.SetProperty("OverwriteServiceName", ePropertySet.ePropertySetStagingSettings, _overwriteItem._extractServiceName, "");
      }

      string sGroups = "";
      string notGroups = "";
      // A non-owner overwrite keeps the original shared group IDs unchanged. Otherwise selected
      // group IDs are joined with commas, and unselected ones are collected in notGroups. Example:
      // g1 and g3 selected with g2 not gives "g1,g3" and "g2". CheckNonOwnedSharedGroupIDs may
      // then amend sGroups through the ref argument.
      if (IsOverwrite() && NonOwnerOverwrite)
      {
        sGroups = _overwriteOrigSharedGroupIDs;
      }
      else
      {
        foreach (GroupItem temp in DockPaneVM.GroupItems)
        {
          if (temp.Selected)
          {
            if (sGroups != "")
            {
              sGroups += ",";
            }
            sGroups += temp.GroupID;
          }
          else
          {
            if (notGroups != "")
            {
              notGroups += ",";
            }
            notGroups += temp.GroupID;
          }
        }
        CheckNonOwnedSharedGroupIDs(_overwriteOrigSharedGroupIDs, ref sGroups);
      }

      // The organization and everyone flags come from the dock pane, and the categories are passed
      // as a fresh array.
      facadeManifest.SetSharingOptions(true,  //share so  the shared as pri option doesn't  get messed  with
                DockPaneVM.MyOrganization,
                DockPaneVM.Everyone,
                sGroups,
                MyCategories.ToArray());
    }


    /// <summary>
    /// Notifications are raised by string name, so each string must match its property exactly. A
    /// mismatch fails silently because the compiler does not check it.
    /// </summary>
    private void NotifyConfigParameter()
    {

      NotifyPropertyChanged("MaxRecordCount");
      NotifyPropertyChanged("DisableIdentifyRelates");
      NotifyPropertyChanged("MaxDomainCodeCount");
      NotifyPropertyChanged("MaxSampleSize");
      NotifyPropertyChanged("MaxImageHeight");
      NotifyPropertyChanged("MaxImageWidth");
      NotifyPropertyChanged("SchemaLockingEnabled");
      NotifyPropertyChanged("TimeZoneId");
      NotifyPropertyChanged("TimeZoneHonorsDaylightSavings");
      NotifyPropertyChanged("IsTimeZoneVisible");
      NotifyPropertyChanged("IsAdvancedConfigParametersVisible");
      NotifyPropertyChanged("IsHostedFeatureServiceOnline");
      NotifyPropertyChanged("IsFeatureOrMap");
      NotifyPropertyChanged("IsMapImageOnPortal");
    }

    /// <summary>
    /// Raises change notifications for the feature-access editing and sync properties, so bound
    /// controls re-read them after the manifest changes.
    /// </summary>
    private void NotifyFeatureProperties()
    {
      NotifyPropertyChanged("AllowGeometryUpdates");
      NotifyPropertyChanged("AllowTrueCurvesUpdates");
      NotifyPropertyChanged("OnlyAllowTrueCurveUpdatesByTrueCurveClients");
      NotifyPropertyChanged("ShowSyncOptions");
      NotifyPropertyChanged("IsAGUCheckedAndAUTCChecked");
      NotifyPropertyChanged("EnableZDefaults");
      NotifyPropertyChanged("ZDefaultValue");
      NotifyPropertyChanged("AllowGeometryUpdateWithoutMValue");
      NotifyPropertyChanged("IsPortal105OrGreater");
      NotifyPropertyChanged("IsZValueEditBoxVisible");
      NotifyPropertyChanged("IsPortal105OrGreaterOrAGO44");
      NotifyPropertyChanged("IsHostedFSOnPortal");
      NotifyPropertyChanged("IsAGOVersion43Portal31");
      NotifyPropertyChanged("IsAOFS");
      NotifyPropertyChanged("IsSyncExtractDisabled");
      NotifyPropertyChanged("IsSupportPreserveEditorTrackingInfo");
      NotifyPropertyChanged("ShowFeatureAccessProperty");
      NotifyPropertyChanged("SupportTopologyLayer");
      NotifyPropertyChanged("IncludeTopologyLayer");
    }
    private void NotifyTileProperties()
    {
      // UpdateExportTilesUI runs before the notifications below are raised for the export and
      // cache directory properties.
      UpdateExportTilesUI();

      NotifyPropertyChanged("ExportTilesAllowed");
      NotifyPropertyChanged("MaxExportTilesCount");
      NotifyPropertyChanged("ServerCacheDirectories");
      NotifyPropertyChanged("SelectedCacheDirectory");
      NotifyPropertyChanged("SelectedCacheDirectoryText");
    }
  }
}

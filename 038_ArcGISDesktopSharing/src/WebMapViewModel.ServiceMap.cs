/*
 * Sorts a map's layer items into named service buckets for sharing as web layers, and runs the
 * checks that must pass before sharing. AddLayerToServiceMap visits layer items recursively and
 * places each one into a keyed list such as "Feature Service 1", "Tile Service 2" or
 * "ReferenceService". Its counters and continuation flags are passed by ref, so the state built up
 * in one call carries into sibling and nested calls, and the visiting order decides which layers
 * share a bucket. ChangeLayerItemType toggles layers in _changedLayers, which the scene path reads
 * to treat editable feature layers as publishable 3D layers. CheckServiceName and
 * CheckServiceFolder validate each valid, new service item and set FailedToShare and
 * FailedToShareMessage on failure, while SetLayerConfigItems fills LayerConfigs from the active
 * sharing session.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Sharing.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using static ArcGIS.Desktop.Sharing.SharingModule;

namespace ArcGIS.Desktop.Sharing
{
  internal partial class WebMapViewModel : PackageViewModelBase, IMultiSelectTreeViewModel
  {
    /// <summary>
    /// Check whether the service layer is a hosted service.
    /// </summary>
    /// <param name="serviceLayer"></param>
    /// <returns></returns>
    private bool IsHosted(ServiceLayer serviceLayer)
    {
      // A null layer or a blank URL counts as not hosted rather than throwing.
      if (serviceLayer == null || string.IsNullOrWhiteSpace(serviceLayer.URL))
        return false;
      // The match ignores case because the URL is lower-cased first, so
      // ".../rest/services/Hosted/Roads/FeatureServer" returns true.
      if (serviceLayer.URL.ToLower().Contains("/rest/services/hosted/"))
        return true;
      return false;
    }

    /// <summary>
    /// Every counter and flag is a ref parameter, so recursive calls for sublayers and the caller's
    /// own loop over layers all share one running state. Each counter holds the highest number used
    /// for its key prefix. continueTile and continueDynamicService record whether the last placed
    /// layer can be merged with the next tile or map image layer. The caller must already have put
    /// a "ReferenceService" list into serviceMap, because several branches add to it through the
    /// indexer. The serviceMap reference itself is never reassigned here.
    /// </summary>
    private void AddLayerToServiceMap(LayerItem layerItem, ref Dictionary<string, List<LayerItem>> serviceMap,
      ref int tileCount, ref bool continueTile, ref MapLayerType lastBasemapLayerType,
      ref int kmlLayerCount, ref int featureCount, ref int currentSubFeature,
      ref int dynamicServiceCount, ref bool continueDynamicService, ref int sceneServiceCount, ref List<string> sceneServiceSubTypes,
      ref int tiles3DServiceCount, ref List<string> tiles3DServiceSubTypes, ref int dynamicService3DCount)
    {
      // Unknown layer types are skipped before any flag is touched, so they do not break a run of
      // tile or dynamic layers.
      if (layerItem.Layer.MapLayerType == MapLayerType.Unknown)
        return;

      // The code needs Layer to implement IInternalLayer. Otherwise layer is null, and the
      // LayerType reads below throw.
      var layer = layerItem.Layer as IInternalLayer;

      // Check for service layer for geodatabase layer types of which server world service option(s) is/are available:
      if (layerItem.LayerServiceType == ServiceType.LayerServiceTypeReferenceService &&
        (layer.LayerType == "CIMMapImageLayer" || layer.LayerType == "CIMWMSLayer" || layer.LayerType == "CIMKnowledgeGraphLayer"))
      {
        // Reference-service map image, WMS and knowledge graph layers go to the shared list ahead
        // of any group or 3D handling. Both flags are cleared so the next tile or map image layer
        // starts a new service.
        serviceMap["ReferenceService"].Add(layerItem);
        continueTile = false;
        continueDynamicService = false;
        return;
      }

      // Graphics layers are never placed in any service.
      if (layer.LayerType == (typeof(CIMGraphicsLayer).Name))
        return;

      // Empty group layers are skipped. Groups that have children fall through to the sublayer
      // recursion below.
      if (layer.LayerType == typeof(CIMGroupLayer).Name && layerItem.SubLayerItems.Count == 0)
        return;

      // The scene path runs only for 3D layers of a web scene. Every other layer, including 2D
      // layers in a scene, takes the else branch further down.
      if (IsScene && layerItem.Is3DLayer)
      {
        // Containers that are not one of the listed types are flattened: their sublayers are
        // visited in order with the shared state, and the parent itself is not placed. The listed
        // types are placed as a single item.
        if (layerItem.SubLayerItems.Count > 0 &&
          layer.LayerType != typeof(CIMMosaicLayer).Name &&
          layer.LayerType != typeof(CIMTiledServiceLayer).Name &&
          layer.LayerType != typeof(CIMIndexedSceneLayer).Name &&
          layer.LayerType != typeof(CIMParcelLayer).Name &&
          layer.LayerType != typeof(CIMCatalogLayer).Name &&
          layer.LayerType != typeof(CIMTiles3DLayer).Name &&
          layer.LayerType != typeof(CIMSubtypeGroupLayer).Name)
        {
          foreach (LayerItem subLayerItem in layerItem.SubLayerItems)
            AddLayerToServiceMap(subLayerItem, ref serviceMap,
              ref tileCount, ref continueTile, ref lastBasemapLayerType,
              ref kmlLayerCount, ref featureCount, ref currentSubFeature,
              ref dynamicServiceCount, ref continueDynamicService, ref sceneServiceCount,
              ref sceneServiceSubTypes, ref tiles3DServiceCount,
              ref tiles3DServiceSubTypes, ref dynamicService3DCount);
          // The return stops the container from also being placed as a layer of its own.
          return;
        }

        // For 3d Layer
        var changedLayer = _changedLayers.Find(x => x == layerItem.Layer);
        // A feature layer counts as a publishable 3D feature layer only when the user has toggled
        // it into _changedLayers and it is editable.
        var is3DFeatureLayer = changedLayer != null && layerItem.IsEditable; // currently only 3D Feature Layer can support "Publish"

        if (layerItem.LayerServiceType == ServiceType.LayerServiceTypeReferenceService)
        {
          // Like the 2D path, this needs the "ReferenceService" key to exist already.
          serviceMap["ReferenceService"].Add(layerItem);
          if (!layerItem.Is3DLayer)
          { 
            continueTile = false;
            return; // nested layer case (nested layer can be configured for Scene Server but portal has to be 10.9.1 or higher, currently to add it to map service)
          }
        }
        else if (layerItem.IsCADAnnotation)
        {
          // In a scene, 3D CAD annotation is always skipped, whatever the configuration mode.
          return;
        }
        else if (layerItem.LayerServiceType == ServiceType.LayerServiceTypeFeatureService &&
          layerItem.UpdatedLayerServiceType == ServiceType.LayerServiceTypeFeatureService)
        {
          // The first feature layer always opens "Feature Service 1" and makes it the current
          // service, even when the layer is split.
          if (featureCount == 0)
          {
            var key = string.Format("Feature Service {0}", ++featureCount);
            serviceMap.Add(key, new List<LayerItem>());
            serviceMap[key].Add(layerItem);
            currentSubFeature = featureCount;
          }
          else if (layerItem.IsSplit && layerItem.CombinedStartLayer != null)
          {
            // A split layer with a start layer joins whichever feature service already holds that
            // start layer, and that service becomes current. If no service holds it, the layer is
            // not placed and currentSubFeature stays unchanged.
            for (int i = 1; i <= featureCount; i++)
            {
              string featureService = string.Format("Feature Service {0}", i);
              foreach (var cataLayItem in serviceMap[featureService])
              {
                if (cataLayItem.Layer == layerItem.CombinedStartLayer)
                {
                  currentSubFeature = i;
                  serviceMap[featureService].Add(layerItem);
                  // The break is needed because adding to the list being enumerated would make the
                  // next step of the foreach throw. It leaves only the inner loop, so the scan
                  // still checks the later services.
                  break;
                }
              }
            }
          }
          else if (layerItem.IsSplit)
          {
            // A split layer without a start layer opens the next service. For example, with
            // featureCount 2 the key "Feature Service 2" exists, so "Feature Service 3" is created
            // and becomes current.
            var key = string.Format("Feature Service {0}", featureCount);
            if (serviceMap.ContainsKey(key))
            {
              key = string.Format("Feature Service {0}", ++featureCount);
              serviceMap.Add(key, new List<LayerItem>());
            }
            serviceMap[key].Add(layerItem);
            currentSubFeature = featureCount;
          }
          else
          {
            // A non-split layer joins the current service. For example, with currentSubFeature 1
            // it goes to "Feature Service 1". The key must exist, which holds once the first
            // feature layer has created it.
            var key = string.Format("Feature Service {0}", currentSubFeature);
            serviceMap[key].Add(layerItem);
          }

          if (!layerItem.Is3DLayer)
          {
            continueTile = false;
            return; // nested layer case (nested layer can be configured for Feature Server as Proxy GP service only)
          }
        }
        else if ((layerItem.LayerServiceType == ServiceType.LayerServiceTypeSceneService ||
          (layerItem.LayerServiceType == ServiceType.LayerServiceTypeFeatureService && is3DFeatureLayer && layerItem.Is3DLayer)))
        {
          // For 3D layer
          string key = string.Format("Scene Service {0}", ++sceneServiceCount);
          // Scene layers, and 3D feature layers that were toggled and are editable, each get a
          // bucket of their own and are never merged. continueTile is left as it was.
          serviceMap.Add(key, new List<LayerItem>());
          serviceMap[key].Add(layerItem);
          // One subtype is appended per bucket, so sceneServiceSubTypes[i - 1] describes "Scene
          // Service i".
          sceneServiceSubTypes.Add(SharingUtilities.Get3DSubLayerType(layerItem.Layer));
          return;
        }
        else if (layerItem.LayerServiceType == ServiceType.LayerServiceType3DTilesService)
        {
          // 3D tiles layers also get one bucket each, with a matching entry in
          // tiles3DServiceSubTypes. Clearing continueTile forces the next tile layer into a new
          // tile service.
          string key = string.Format("3DTiles Service {0}", ++tiles3DServiceCount);
          serviceMap.Add(key, new List<LayerItem>());
          serviceMap[key].Add(layerItem);
          tiles3DServiceSubTypes.Add(SharingUtilities.Get3DSubLayerType(layerItem.Layer));
          continueTile = false;
          return;
        }
        else if (layerItem.LayerServiceType == ServiceType.LayerServiceTypeKMLService)
        {
          // The loop skips names that are already taken. For example, with kmlLayerCount 0 and
          // "KML Service 1" present, the layer goes to "KML Service 2".
          var key = string.Format("KML Service {0}", ++kmlLayerCount);
          while (serviceMap.ContainsKey(key))
          {
            key = string.Format("KML Service {0}", ++kmlLayerCount);
          }
          serviceMap.Add(key, new List<LayerItem>());
          serviceMap[key].Add(layerItem);
          continueTile = false;
          return;
        }
        else if (layerItem.LayerServiceType == ServiceType.LayerServiceTypeTileService || (layerItem.LayerServiceType == ServiceType.LayerServiceTypeFeatureService && is3DFeatureLayer))
        {
          // Because && binds tighter than ||, this reads as (basemap, continuing, same
          // MapLayerType as the last basemap tile service) or (not basemap, continuing). For
          // example, in a basemap a reference layer after a base layer opens a new tile service.
          if (IsBasemap && continueTile && layerItem.Layer.MapLayerType == lastBasemapLayerType || // for base map, reuse the same tile service for layers with same map layer type (base or reference)
            !IsBasemap && continueTile) // for non-basemap, layers can be included in the same tile service as long as the layers are not separated by other service types
          {
            string key = string.Format("Tile Service {0}", tileCount);
            // The bucket is created on demand in case a continuing tile run reaches a key that no
            // earlier call created.
            if (!serviceMap.ContainsKey(key))
            {
              serviceMap.Add(key, new List<LayerItem>());
            }
            serviceMap[key].Add(layerItem);
          }
          else
          {
            // The new tile service takes the next free number, skipping any keys already in use.
            var key = string.Format("Tile Service {0}", ++tileCount);
            while (serviceMap.ContainsKey(key))
            {
              key = string.Format("Tile Service {0}", ++tileCount);
            }
            serviceMap.Add(key, new List<LayerItem>());
            serviceMap[key].Add(layerItem);
            if (IsBasemap)
            {
              // The layer type is recorded so that later basemap tile layers of the same type can
              // merge into this service.
              lastBasemapLayerType = layerItem.Layer.MapLayerType;
            }
          }

          // Setting the flag lets the next tile layer join this service unless another service
          // type comes first.
          continueTile = true;
          return;
        }
        else if (layerItem.UpdatedLayerServiceType == ServiceType.LayerServiceTypeMapImageService)
        {
          // In a scene, a non-split map image layer joins the current "Dynamic Service 3D n" once
          // one exists. continueDynamicService is not consulted here, so other service types in
          // between do not end the run. A split layer, or the first one, opens a new service.
          bool continueServiceSetup = false;
          if (!layerItem.IsSplit && dynamicService3DCount > 0)
          {
            var key = string.Format("Dynamic Service 3D {0}", dynamicService3DCount);
            continueServiceSetup = true;
          }

          string serviceKey;

          if (continueServiceSetup)
          {
            serviceKey = string.Format("Dynamic Service 3D {0}", dynamicService3DCount);
            serviceMap[serviceKey].Add(layerItem);
          }
          else
          {
            // The new key takes the next free number, skipping taken keys. Neither continuation
            // flag is changed on this path.
            serviceKey = string.Format("Dynamic Service 3D {0}", ++dynamicService3DCount);
            while (serviceMap.ContainsKey(serviceKey))
            {
              serviceKey = string.Format("Dynamic Service 3D {0}", ++dynamicService3DCount);
            }
            serviceMap.Add(serviceKey, new List<LayerItem>());
            serviceMap[serviceKey].Add(layerItem);
          }

          return;
        }
      }
      else
      {
        // Include sublayers for some layer types
        if (layerItem.SubLayerItems.Count > 0 &&
          layer.LayerType != typeof(CIMMosaicLayer).Name &&
          layer.LayerType != typeof(CIMTiledServiceLayer).Name &&
          layer.LayerType != typeof(CIMUtilityNetworkLayer).Name &&
          layer.LayerType != typeof(CIMTopologyLayer).Name &&
          layer.LayerType != typeof(CIMSubtypeGroupLayer).Name &&
          layer.LayerType != typeof(CIMCatalogLayer).Name &&
          layer.LayerType != typeof(CIMTraceNetworkLayer).Name &&
          layer.LayerType != typeof(CIMOrientedImageryLayer).Name &&
          layer.LayerType != typeof(CIMParcelFabricLayer).Name &&
          layer.LayerType != typeof(CIMParcelLayer).Name)
        {
            // In 2D, containers other than the listed types are flattened in order, and the
            // container itself is not placed.
            foreach (LayerItem subLayerItem in layerItem.SubLayerItems)
              AddLayerToServiceMap(subLayerItem, ref serviceMap,
                ref tileCount, ref continueTile, ref lastBasemapLayerType,
                ref kmlLayerCount, ref featureCount, ref currentSubFeature,
                ref dynamicServiceCount, ref continueDynamicService, ref sceneServiceCount, ref sceneServiceSubTypes,
                ref tiles3DServiceCount, ref tiles3DServiceSubTypes, ref dynamicService3DCount);
            return;
        }

        // This path tests UpdatedLayerServiceType. The early check near the top tests
        // LayerServiceType.
        if (layerItem.UpdatedLayerServiceType == ServiceType.LayerServiceTypeReferenceService)
        {
          serviceMap["ReferenceService"].Add(layerItem);
          continueTile = false;
          continueDynamicService = false;
          return;
        }
        else if (layerItem.IsCADAnnotation && (SelectedConfigMode?.ConfigMode == ConfigurationMode.ConfigurationCopyEditMode ||
          SelectedConfigMode?.ConfigMode == ConfigurationMode.ConfigurationCopyReadOnlyMode ||
          SelectedConfigMode?.ConfigMode == ConfigurationMode.ConfigurationCopyVisualizationMode))
        {
           // CAD annotation is skipped only in the three copy modes. In other modes, or when
           // SelectedConfigMode is null, it falls through to the checks below.
           return;
        }
        else if (layerItem.UpdatedLayerServiceType == ServiceType.LayerServiceTypeFeatureService)
        {
          // This uses the same bucket rules as the scene feature path: the first layer opens
          // service 1, split layers follow their start layer or open a new service, and other
          // layers join the current one.
          if (featureCount == 0)
          {
            var key = string.Format("Feature Service {0}", ++featureCount);
            serviceMap.Add(key, new List<LayerItem>());
            serviceMap[key].Add(layerItem);
            currentSubFeature = featureCount;
          }
          else if (layerItem.IsSplit && layerItem.CombinedStartLayer != null)
          {
            for (int i = 1; i <= featureCount; i++)
            {
              string featureService = string.Format("Feature Service {0}", i);
              foreach (var cataLayItem in serviceMap[featureService])
              {
                if (cataLayItem.Layer == layerItem.CombinedStartLayer)
                {
                  currentSubFeature = i;
                  serviceMap[featureService].Add(layerItem);
                  break;
                }
              }
            }
          }
          else if (layerItem.IsSplit)
          {
            var key = string.Format("Feature Service {0}", featureCount);
            if (serviceMap.ContainsKey(key))
            {
              key = string.Format("Feature Service {0}", ++featureCount);
              serviceMap.Add(key, new List<LayerItem>());
            }
            serviceMap[key].Add(layerItem);
            currentSubFeature = featureCount;
          }
          else
          {
            var key = string.Format("Feature Service {0}", currentSubFeature);
            serviceMap[key].Add(layerItem);
          }

          // Clearing both flags means a feature layer ends any run of tile or map image layers.
          continueTile = false;
          continueDynamicService = false;
          return;
        }
        else if (layerItem.LayerServiceType == ServiceType.LayerServiceTypeKMLService)
        {
          // As in the scene path, each KML layer gets its own bucket at the next free number.
          var key = string.Format("KML Service {0}", ++kmlLayerCount);
          while (serviceMap.ContainsKey(key))
          {
            key = string.Format("KML Service {0}", ++kmlLayerCount);
          }
          serviceMap.Add(key, new List<LayerItem>());
          serviceMap[key].Add(layerItem);
          continueTile = false;
          continueDynamicService = false;
          return;
        }
        else if (layerItem.UpdatedLayerServiceType == ServiceType.LayerServiceTypeMapImageService)
        {
          bool continueServiceSetup = false;
          // Merging needs three things: the last placed layer was a map image layer, this layer is
          // not split, and a dynamic service already exists. For example, tile, image, image gives
          // one dynamic service, while image, feature, image gives two.
          if (continueDynamicService && !layerItem.IsSplit && dynamicServiceCount > 0)
          {
            var key = string.Format("Dynamic Service {0}", dynamicServiceCount);
            continueServiceSetup = true;
          }
         
          string serviceKey;

          if (continueServiceSetup)
          {
            serviceKey = string.Format("Dynamic Service {0}", dynamicServiceCount);
            serviceMap[serviceKey].Add(layerItem);
          }
          else
          {
            serviceKey = string.Format("Dynamic Service {0}", ++dynamicServiceCount);
            while (serviceMap.ContainsKey(serviceKey))
            {
              serviceKey = string.Format("Dynamic Service {0}", ++dynamicServiceCount);
            }
            serviceMap.Add(serviceKey, new List<LayerItem>());
            serviceMap[serviceKey].Add(layerItem);
          }

          // Marking only the dynamic run as open lets the next map image layer merge, while the
          // next tile layer starts a new service.
          continueTile = false;
          continueDynamicService = true;
          return;
        }
        else if (layerItem.UpdatedLayerServiceType == ServiceType.LayerServiceTypeTileService)
        {
          // The indexer needs "Tile Service n" to exist. Within this method, continueTile is only
          // set to true right after a tile bucket has been filled.
          if (continueTile && !layerItem.IsSplit) // for non-basemap and non reference layers, if current layer can continue tile server setup type as long as not split
          {
            string key = string.Format("Tile Service {0}", tileCount);
            serviceMap[key].Add(layerItem);
          }
          else
          {
            var key = string.Format("Tile Service {0}", ++tileCount);
            while (serviceMap.ContainsKey(key))
            {
              key = string.Format("Tile Service {0}", ++tileCount);
            }
            serviceMap.Add(key, new List<LayerItem>());
            serviceMap[key].Add(layerItem);
          }
          continueTile = true;
          // Unlike the other 2D branches there is no return here, but no code follows in the
          // method.
          continueDynamicService = false;
        }
      }
    }

    /// <summary>
    /// Toggles membership: a layer already in _changedLayers is removed, and any other layer is
    /// added. Calling this twice for the same layer restores the original state.
    /// </summary>
    private void ChangeLayerItemType(Layer layer)
    {
      var changedLayer = _changedLayers.Find(x => x == layer);
      if (changedLayer != null)
        _changedLayers.Remove(layer);
      else
        _changedLayers.Add(layer);
    }

    private ServiceFolderItemViewModel GetExistServiceFolderItem(string folder)
    {
      // This early exit gives the same result as the loop below would for an empty folder list.
      if (_rootFolderItem.Children.Count == 0)
        return null;

      // Only direct children of the root are searched, and names must match exactly with ordinal,
      // case-sensitive string equality. Other kinds of children are ignored.
      foreach (var item in _rootFolderItem.Children)
      {
        if (item is ServiceFolderItemViewModel folderItem && folderItem.Name == folder)
          return folderItem;
      }

      return null;
    }

    /// <summary>
    /// Check whether any service name already exists in online item.
    /// </summary>
    private async Task<bool> CheckServiceName()
    {
      // Report progress
      var progDlg = new ProgressDialog(Resources.CheckingServiceProgress, false);
      // The dialog is shown before any server call, and every return path below hides it again.
      ActiveProgressSource = new ProgressorSource(progDlg);
      progDlg.Show();

      try
      {
        // Only valid items that do not refer to an existing service are checked. The first name
        // conflict ends the whole check.
        foreach (ServiceItemViewModel serviceItem in ServiceItemsVM)
        {
          if (serviceItem.IsValid && !serviceItem.ExistService)
          {
            string fullServiceItemName = string.Empty;
            // Server-side types are qualified by ServerFolder, video services by their bare name,
            // and all other types by PortalFolder. For example, ServerFolder "Ops" and Name
            // "Roads" give "Ops/Roads".
            if (serviceItem.ItemType == ServiceItemType.ServiceItemTypeElevationServiceLayer || serviceItem.ItemType == ServiceItemType.ServiceItemTypeImageService
              || serviceItem.ItemType == ServiceItemType.ServiceItemTypeImageServiceLayer || serviceItem.ItemType == ServiceItemType.ServiceItemTypeMapImageLayer || serviceItem.ItemType == ServiceItemType.ServiceItemTypeMapService)
              fullServiceItemName = serviceItem.ServerFolder == "" ? serviceItem.Name : serviceItem.ServerFolder + "/" + serviceItem.Name;
            else if (serviceItem.ItemType == ServiceItemType.ServiceItemTypeVideoService)
              fullServiceItemName = serviceItem.Name; // to check in all folder for Video service
            else
              fullServiceItemName = serviceItem.PortalFolder == "" ? serviceItem.Name : serviceItem.PortalFolder + "/" + serviceItem.Name;
            // Each whitespace character is replaced by the same single character, so the name
            // keeps its length.
            fullServiceItemName = new string(fullServiceItemName.Select(x => char.IsWhiteSpace(x) ? SharingUtilities.DefaultReplaceChar : x).ToArray());
            // Both flags start false, which leaves an item of any unmatched type treated as free.
            var (nameExist, inRecycleBin) = new Tuple<bool, bool>(false, false);
            // KML layers are checked as server items by their plain Name and PortalFolder rather
            // than by the qualified name, and the recycle-bin flag stays false.
            if (serviceItem.ItemType == ServiceItemType.ServiceItemTypeKMLLayer)
            {
              // check KML existence
              var serverItem = new ServerItem("", serviceItem.Name, serviceItem.PortalFolder, 2048 * 1024, "", "", "", "");
              (nameExist, inRecycleBin) = new Tuple<bool, bool>(await SharingModule.DoesServerItemExistAsync(Project.Current.GetID(), SharingModule.GetServerConnectionID().ToString(), serverItem), false);
            }
            else if (serviceItem.ItemType == ServiceItemType.ServiceItemTypeMapImageLayer)
            {
              (nameExist, inRecycleBin) = await SharingModule.IsServiceNameInUseAsync(Project.Current.GetID(), serviceItem.ConnectionID < 0 ? GetServerConnectionID("").ToString() :
                serviceItem.ConnectionID.ToString(), fullServiceItemName, "Map Service");
            }
            else if (serviceItem.ItemType == ServiceItemType.ServiceItemTypeElevationServiceLayer)
            {
              (nameExist, inRecycleBin) = await SharingModule.IsServiceNameInUseAsync(Project.Current.GetID(), serviceItem.ConnectionID < 0 ? GetServerConnectionID("").ToString() :
                serviceItem.ConnectionID.ToString(), fullServiceItemName, "Image Service");
            }
            else if (serviceItem.ItemType == ServiceItemType.ServiceItemType3DTilesService)
            {
              (nameExist, inRecycleBin) = await SharingModule.IsServiceNameInUseAsync(Project.Current.GetID(), serviceItem.ConnectionID.ToString(), fullServiceItemName, "3DTiles Service");
            }
            else if (serviceItem.ItemType == ServiceItemType.ServiceItemTypeWebSceneLayer)
            {
              (nameExist, inRecycleBin) = await SharingModule.IsServiceNameInUseAsync(Project.Current.GetID(), SharingModule.GetServerConnectionID().ToString(), fullServiceItemName, "Scene Service", serviceItem.IsCached);
            }
            else if (serviceItem.ItemType == ServiceItemType.ServiceItemTypeVideoService)
            {
              (nameExist, inRecycleBin) = await SharingModule.IsServiceNameInUseAsync(Project.Current.GetID(), serviceItem.ConnectionID.ToString(), fullServiceItemName, "Video Service");
            }
            else
            {
              // All remaining item types are checked against both Feature Service and Map Service
              // names. A hit in either one, or a recycle-bin hit in either one, counts as a
              // conflict.
              var isExistingFS = await SharingModule.IsServiceNameInUseAsync(Project.Current.GetID(), SharingModule.GetServerConnectionID().ToString(), fullServiceItemName, "Feature Service");
              var isExistingMS = await SharingModule.IsServiceNameInUseAsync(Project.Current.GetID(), SharingModule.GetServerConnectionID().ToString(), fullServiceItemName, "Map Service");
              (nameExist, inRecycleBin) = new Tuple<bool, bool>(isExistingFS.Item1 || isExistingMS.Item1, isExistingFS.Item2 || isExistingMS.Item2);
            }
            // On a conflict the dialog is hidden and the failure is recorded before the message
            // box. In test mode the box is skipped and the method returns at once.
            if (nameExist)
            {
              progDlg.Hide();
              var errMessage = string.Format(inRecycleBin ? Resources.WebLayerNameExistRecycleBinMessage : Resources.WebLayerNameExistMessage, serviceItem.Name);
              FailedToShare = true;
              FailedToShareMessage = errMessage;
              if (FrameworkApplication.TestMode)
                return false;
              DialogManager.ShowMessageBox(errMessage, Resources.ErrorTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
              return false;
            }
          }
        }

        // When overwriting, the check asks whether the active user can update OverwrittenItemID.
        // Otherwise it asks whether a web item of the matching kind already has this Name in
        // Folder.
        bool exist = false;
        if (Overwrite)
        {
          (exist, _) = await SharingModule.CanActiveUserUpdateServiceItem(OverwrittenItemID);
        }
        else
        {
          exist = await SharingModule.DoesWebItemExistAsync(Name, Folder, IsScene ? "Web Scene" : IsLinkChart ? "Web Link Chart" : "Web Map");
        }

        // Sharing fails when a new item's name is taken or when the item to overwrite is missing.
        // For example, Overwrite true with exist false gives the "not exist" message.
        if ((exist && !Overwrite) || (Overwrite && !exist))
        {
          progDlg.Hide();
          // The message is chosen first by Overwrite and then by IsScene and IsLinkChart, and it
          // is formatted with Name.
          var message = string.Format(Overwrite ? IsScene ? Resources.WebSceneNotExist : IsLinkChart ? Resources.WebLinkChartNotExist : Resources.WebMapNotExist : IsScene ? Resources.WebSceneNameExistMessage : IsLinkChart ? Resources.WebLinkChartNameExistMessage : Resources.WebMapNameExistMessage, Name);
          FailedToShare = true;
          FailedToShareMessage = message;
          if (FrameworkApplication.TestMode)
            return false;
          DialogManager.ShowMessageBox(message, Resources.ErrorTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
          return false;
        }
        progDlg.Hide();
      }
      catch
      {
        // Any exception during the checks is reported as a server failure after the federated
        // server state is refreshed. The box is shown before the failure fields are set, and is
        // skipped in test mode.
        progDlg.Hide();

        await DockPaneVM.UpdateFederatedServer();

        if (!FrameworkApplication.TestMode)
          DialogManager.ShowMessageBox(Resources.FailedCheckServerMessage, Resources.ConnectionError, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        FailedToShare = true;
        FailedToShareMessage = Resources.FailedCheckServerMessage;
        return false;
      }
      
      return true;
    }

    /// <summary>
    /// For each valid, new item with a portal folder, this looks up the folder's online ID and
    /// creates the folder when the lookup comes back empty. Folders already created stay in place
    /// even if a later item fails.
    /// </summary>
    private async Task<bool> CheckServiceFolder()
    {
      try
      {
        foreach (ServiceItemViewModel serviceItem in ServiceItemsVM)
        {
          if (serviceItem.IsValid && !serviceItem.ExistService)
          {
            // Get folder online ID
            if (serviceItem.PortalFolder.Length > 0)
            {
              string folderID = await SharingUtilities.GetOnlineFolderIDAsync(serviceItem.PortalFolder, DockPaneVM);

              // An empty ID means the folder was not found, so creating it is tried once.
              if (folderID.Length <= 0)
              {
                folderID = await SharingModule.CreateFolderAsync(serviceItem.PortalFolder);
              }

              // An ID that is still empty means the folder could not be created, so sharing stops
              // at this item.
              if (folderID.Length <= 0)
              {
                var folderErrMessage = string.Format(Resources.FailedToCreateFolder, serviceItem.PortalFolder);
                FailedToShare = true;
                FailedToShareMessage = folderErrMessage;
                if (FrameworkApplication.TestMode)
                  return false;
                DialogManager.ShowMessageBox(folderErrMessage, Resources.ErrorTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return false;
              }
            }
          }
        }
      }
      catch
      {
        // The exception path reports the web map's own Folder, not the item's PortalFolder. It
        // also clears _isSharing and IsBusy and shows the error, which the non-exception failure
        // path does not do.
        ErrorMessage = string.Format(Resources.FailedToCreateFolder, Folder);
        ShowError = System.Windows.Visibility.Visible;
        _isSharing = false;
        IsBusy = false;
        FailedToShare = true;
        FailedToShareMessage = string.Format(Resources.FailedToCreateFolder, Folder);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Set the LayerConfigs with CreateDefaultLayerPublishingProps()
    /// </summary>
    /// <returns></returns>
    private async Task SetLayerConfigItems()
    {
      // Without an active sharing session nothing is requested, and LayerConfigs keeps its current
      // value.
      var session = SharingModule.GetActiveSharingSession();

      if (session == null)
        return;

      string strNew3DLayers = "";
      string strNew2DLayers = "";

      // Builds a pipe-separated list of the URIs of 3D layers that are not reference services. For
      // example, layers with URIs a and b give "a|b". strNew2DLayers is sent empty.
      foreach (var layerItem in LayerItems)
      {
        if (layerItem.Is3DLayer && layerItem.LayerServiceType != ServiceType.LayerServiceTypeReferenceService)
        {
          if (strNew3DLayers != "")
          {
            strNew3DLayers += "|";
          }
          strNew3DLayers += layerItem.Layer.URI;
        }
      }

      try
      {
        // The props are built for the active map view's map. An empty or whitespace response
        // leaves LayerConfigs unchanged.
        string webLayerConfigStringJson = await session.CreateDefaultLayerPublishingProps(Project.Current.GetID(), MappingInternal.ActiveMapView.MapURI, strNew3DLayers, strNew2DLayers);
        if (!string.IsNullOrWhiteSpace(webLayerConfigStringJson))
          LayerConfigs = JsonSerializer.Deserialize<LayerConfigItems>(webLayerConfigStringJson);
      }
      catch
      {
        // A failure only shows a message outside test mode. LayerConfigs stays as it was and
        // FailedToShare is not set.
        if(!FrameworkApplication.TestMode)
          DialogManager.ShowMessageBox(Resources.CreateLayerPublishingPropsFailMessage, Resources.ErrorTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
      }
    }
  }
}

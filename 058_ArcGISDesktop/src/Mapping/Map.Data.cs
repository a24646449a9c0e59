/*
 * Adds data items to a map and builds query-layer connections for it. AddItemInfosAsync prepares a
 * batch first: it checks the location choice, expands rasters, validates LAS files, swaps CAD
 * items for downloaded point-cloud items and cloud BIM items for downloaded files, parses WFS and
 * OGC API items, and rewrites network and parcel items. It then runs AddItemInfosImpl through
 * QueuedTask.Run with a progressor and reports the outcome in a message box. AddItemInfosImpl
 * sorts each item into a bucket (query table, voxel, 3D tiles, network, locator, parcel, general)
 * and adds each bucket through its own service. It gathers the added map member paths and the
 * error messages, and on a failure either returns partial results to UI callers or throws. The two
 * connection builders wrap a query-table service call and turn its failures into a warning box or
 * an exception.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.Arcade;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Tiles3D;
using ESRI.ArcGIS.ItemIndex;
using LocalResources = ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ServiceCallHelper = ArcGIS.Desktop.Internal.Mapping.Utilities;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The Map object.
  /// </summary>  
  public sealed partial class Map : PropertyChangedBase,
    ILayerContainerInternal, ILayerContainer, IInternalMap, ILayerContainerEdit,
    IStandaloneTableContainerInternal, IStandaloneTableContainer, IStandaloneTableContainerEdit,
    IElementContainer, IElementContainerInternal,
    ISuspendableObservableCollection, IMetadataInfo,
        IArcadeEvaluatorObject
  {
    #region Private functions

    /// <summary>
    /// <para>Work horse for adding new data (layers, tables) to a map object.  A workspace, project item, or IMSDLayer
    /// is converted to MDCS XmlLayer items and then added to the map, if valid.</para>
    /// <para>Note: Adding a project item or workspace requires the project item to be expanded, since they are lazy loaded,
    /// if they have not already.</para>
    /// </summary>
    /// <param name="itemInfoValues">Contains metadata on items to be added</param>
    /// <param name="insertIndex">Position to put the layers at</param>
    /// <param name="createLayerArgs">Preparsed placement information</param>
    /// <returns>The paths of the added map members and the error messages</returns>
    private Tuple<string[], string[]> AddItemInfosImpl(
            [NotNull] ItemInfoValue[] itemInfoValues, // item infos to be added.  assumed to MKItem infos
            int insertIndex, // layer position
            CreateLayerArgs createLayerArgs,
            SceneLayerType preferredSceneLayerType = SceneLayerType.SceneLayer2D,
            bool calledFromApplicationUI = false)
    {
      // Throws when called off the expected thread; AddItemInfosAsync meets this by calling
      // through QueuedTask.Run.
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      // Null or empty input throws here, while AddItemInfosAsync returns null for the same case
      // before reaching this point.
      if (itemInfoValues == null || itemInfoValues.Length < 1)
      {
        throw new Exception(LocalResources.AddDataRes.AddDataFailedInvalidInput);
      }
      // Each supported item goes into exactly one bucket, because the checks in the loop end with
      // continue. Unsupported items are only collected so they can be counted.
      List<ItemInfoValue> unsupportedInfos = new List<ItemInfoValue>();
      List<QueryTableItemInfo> queryTableItemInfos = new List<QueryTableItemInfo>();
      // Functionality for Utility Network layers.
      List<ItemInfoValue> utilityNetworkItemInfos = new List<ItemInfoValue>();
      List<ItemInfoValue> parcelFabricItemInfos = new List<ItemInfoValue>();
      //Voxel layers
      List<ItemInfoValue> voxelItemInfos = new List<ItemInfoValue>();
      // 3D Tiling
      List<ItemInfoValue> tiles3DItemInfos = new List<ItemInfoValue>();
      // locator items
      List<ItemInfoValue> locatorItemInfos = new List<ItemInfoValue>();

      List<ItemInfoValue> generalItemInfos = new List<ItemInfoValue>();
      bool packageDownloaded = false;
      bool topologyDownloaded = false;

      // The first matching check decides the bucket. For example, an item that passes the
      // query-table check never reaches the netCDF, 3D tiles or network checks.
      foreach (ItemInfoValue iInfoValue in itemInfoValues)
      {
        if (!CanAddItemInfo(iInfoValue))
        {
          unsupportedInfos.Add(iInfoValue);
          continue;
        }

        // Functionality to create query layers using a query file to add a layer presented in the Contents pane
        ItemInfoValue checkedInfoValue = iInfoValue;
        // The possibly rewritten copy in checkedInfoValue is used only for this check. The queued
        // entry wraps iInfoValue together with the returned prog ID and XML flag.
        if (_mappingModule.QueryTableService.CheckIsQueryTableItemInfo(ref checkedInfoValue, out string workspaceFactoryProgID, out bool isXmlQueryTableInfo))
        {
          // add if not query file service data or if data connection is valid
          if (string.IsNullOrEmpty(workspaceFactoryProgID)
            || !_mappingModule.QueryTableService.IsCloudDataWarehouse(workspaceFactoryProgID)
            || ContinueAddingToMap(workspaceFactoryProgID))
          {
            // A query-table item from a cloud data warehouse is queued only when
            // ContinueAddingToMap agrees. An empty prog ID or a non-warehouse source is always
            // queued.
            queryTableItemInfos.Add(new QueryTableItemInfo(iInfoValue, workspaceFactoryProgID, isXmlQueryTableInfo));
          }
          // A declined warehouse item is still skipped here, so it is neither added nor reported
          // as unsupported.
          continue;
        }

        // Functionality for adding netCDF files as voxels
        if (DefaultViewingMode == MapViewingMode.SceneGlobal && MapType == MapType.Scene && _mappingModule.VoxelLayerService.IsNetCDFFile(iInfoValue))
        {
          // netCDF files become voxel items only in a global scene. In any other map they fall
          // through to the later checks.
          voxelItemInfos.Add(iInfoValue);
          continue;
        }

        //Functionality for 3d tiles
        if (Tiles3DLayerUtilities.Is3DTilesDataSource(iInfoValue))
        {
          tiles3DItemInfos.Add(iInfoValue);
          continue;
        }

        //Functionality for Utility Network layers.
        if (iInfoValue.typeID.Contains("egdb_utility_network") || iInfoValue.typeID.Contains("portal_sublayer_group_utilitynetwork") ||
        iInfoValue.typeID.Contains("portal_sublayer_feature_trace_network") || iInfoValue.typeID.Contains("fgdb_utility_network") ||
        iInfoValue.typeID.Contains("mgdb_utility_network") || iInfoValue.typeID.Contains("egdb_trace_network") || iInfoValue.typeID.Contains("fgdb_trace_network") || iInfoValue.typeID.Contains("mgdb_trace_network"))
        {
          // Type IDs are matched by substring, so an ID such as
          // "portal_sublayer_group_utilitynetwork_hosted" also lands in this bucket.
          utilityNetworkItemInfos.Add(iInfoValue);
          continue;
        }

        if (iInfoValue.typeID.Contains("locator_file") || iInfoValue.typeID.Contains("service_geocoding") || iInfoValue.typeID.Contains("portal_url_geocodingservice"))
        {
          // Locator files and geocoding service items are collected here and later handed to the
          // catalog find manager instead of becoming layers.
          locatorItemInfos.Add(iInfoValue);
          continue;
        }

        //Functionality for Parcel Fabric layers.
        if (iInfoValue.typeID.Contains("fgdb_parcel_dataset") || iInfoValue.typeID.Contains("egdb_parcel_dataset") || iInfoValue.typeID.Contains("mgdb_parcel_dataset") || iInfoValue.typeID.Contains("portal_sublayer_group_parceldataset"))
        {
          // Parcel dataset items go to AddParcelFabricItemInfos later, after the general and
          // network buckets.
          parcelFabricItemInfos.Add(iInfoValue);
          continue;
        }

        // Anything not claimed above is added in a single batch call through the map authoring
        // service.
        generalItemInfos.Add(iInfoValue);

        // Both flags only latch to true: once any general item is a layer package or a topology,
        // later items cannot reset them.
        if (packageDownloaded == false)
        {
          packageDownloaded = MappingModule.IsLayerPackage(iInfoValue);
        }

        if (topologyDownloaded == false)
        {
          // A topology among the general items makes the authoring call include associated layers,
          // so one input can yield several map members.
          topologyDownloaded = iInfoValue.typeID.Contains("portal_sublayer_group_topology") || iInfoValue.typeID.Contains("fgdb_topology") || iInfoValue.typeID.Contains("egdb_topology") || iInfoValue.typeID.Contains("mgdb_topology");
        }
      }

      // Throws only when every input was unsupported. For example, 3 unsupported out of 3 throws,
      // but 2 out of 3 continues with the one supported item and drops the others without a
      // message.
      if ((unsupportedInfos != null) && (unsupportedInfos.Count() == itemInfoValues.Length))
      {
        // nothing added...
        throw new Exception(LocalResources.AddDataRes.UnsupportedDataType);
      }

      // Read up front because it is both checked before adding and refreshed afterwards when a
      // layer package was added.
      string defaultGDBPath = Project.Current.DefaultGeodatabasePath;

      // A layer package needs a default geodatabase path; without one the method throws before any
      // bucket is added.
      if (packageDownloaded && string.IsNullOrEmpty(defaultGDBPath))
      {
        throw new Exception(LocalResources.AddDataRes.DefaultGDBEmpty);
      }

      // Both lists accumulate across all buckets. An early return therefore hands back whatever
      // earlier buckets had already added, together with the message for the failing one.
      List<string> path = new List<string>();
      List<string> messages = new List<string>();

      if (generalItemInfos != null && generalItemInfos.Count() > 0)
      {
        CreateLayerArgs cla = createLayerArgs;
        // cla is passed by ref to the authoring service, and only this general call sees the
        // topology flag; the later buckets use the createLayerArgs parameter.
        cla.includeAssociatedLayers = topologyDownloaded; // GP Topology Outputs map multiple layers.
        var addDataResult = MappingModule.Current.MapAuthoringService.AddItemInfoData(ref cla,
            generalItemInfos.ToArray(), generalItemInfos.Count, preferredSceneLayerType);
        int hResult = 0;

        // A null result adds nothing and raises no error, so processing continues with the special
        // buckets.
        if (addDataResult is not null)
        {

          string[] paths = addDataResult.GetMapMemberPaths();
          if ((paths != null && paths.Length > 0))
            path.AddRange(paths);

          var errorMsg = addDataResult.GetErrorMessages();
          if ((errorMsg != null && errorMsg.Count() > 0))
            messages.AddRange(errorMsg);

          hResult = addDataResult.GetHRESULT();
          // A nonzero HRESULT stops the whole method. UI callers get the paths and messages
          // gathered so far, skipping all later buckets, while other callers get an exception
          // whose inner exception is built from the HRESULT.
          if (hResult != 0)
          {
            if (calledFromApplicationUI)
            {
              return new Tuple<string[], string[]>(path.ToArray(), messages.ToArray());
            }
            else
            {
              string exceptionMsg = LocalResources.AddDataRes.AddDataFailed;
              throw new Exception(exceptionMsg, Marshal.GetExceptionForHR(hResult));
            }
          }


          // The refresh runs only after a successful general add that included a layer package.
          if (packageDownloaded)
          {
            // The refresh is not awaited, so the container refreshed event is published right away
            // rather than after the refresh completes.
            Project.Current.GetInternal().RefreshProjectItemsAsync(defaultGDBPath);
            ContainerItemRefreshedEvent.Publish(new ContainerItemRefreshedEventArgs(defaultGDBPath));
          }
        }
      }

      // Each special bucket follows the same pattern: UI callers get a bucket-specific message
      // plus the partial results, other callers get an exception wrapping the cause.
      if (queryTableItemInfos.Count > 0)
      {
        try
        {
          AddQueryTableItemInfos(queryTableItemInfos, createLayerArgs);
        }
        catch (Exception ex)
        {
          if (calledFromApplicationUI)
          {
            messages.Add(LocalResources.AddDataRes.AddDataFailedQueryLayer);
            return new Tuple<string[], string[]>(path.ToArray(), messages.ToArray());
          }
          else
          {
            throw new Exception(LocalResources.AddDataRes.AddDataFailedQueryLayer, ex);
          }
        }
      }

      if (utilityNetworkItemInfos.Count > 0)
      {
        try
        {
          // The parent-layer lookup is inside the try, so an exception from it is reported with
          // the network failure message below.
          var eToken = FindLayer(createLayerArgs.parentLayerURI, true);
          if (eToken != null)
          {
            _ = eToken.ID;
          }

          // Network and parcel items receive insertIndex directly, while the general and
          // query-table calls rely on the placement inside createLayerArgs.
          string[] paths = AddNetworkItemInfos(utilityNetworkItemInfos, insertIndex, createLayerArgs, preferredSceneLayerType);
          if (paths != null && paths.Length > 0)
            path.AddRange(paths);
        }
        catch (Exception ex)
        {
          // The message is chosen from the first item only and by exact match, unlike the
          // substring bucketing. For example, a batch starting with "egdb_trace_network" gets the
          // trace network message even if later items are utility networks.
          string typeId = utilityNetworkItemInfos.First().typeID;
          string layerExceptionMsg;

          // utility
          if (typeId is "fgdb_utility_network" or "mgdb_utility_network"
              or "egdb_utility_network" or "portal_sublayer_group_utilitynetwork" or "portal_sublayer_group_utilitynetwork_hosted" or "service_sublayer_utilitynetwork")
          {
            layerExceptionMsg = LocalResources.AddDataRes.AddDataFailedUtilityNetwork;
          }
          else
          {
            layerExceptionMsg = LocalResources.AddDataRes.AddDataFailedTraceNetwork;
          }

          if (calledFromApplicationUI)
          {
            messages.Add(layerExceptionMsg);
            return new Tuple<string[], string[]>(path.ToArray(), messages.ToArray());
          }
          else
          {
            throw new Exception(layerExceptionMsg, ex);
          }
        }
      }

      if (parcelFabricItemInfos.Count > 0)
      {
        try
        {
          // The shared messages list is passed in, so the parcel adder can append its own messages
          // even when it succeeds.
          string[] paths = AddParcelFabricItemInfos(parcelFabricItemInfos, insertIndex, createLayerArgs, messages, preferredSceneLayerType);
          if (paths != null && paths.Length > 0)
            path.AddRange(paths);
        }
        catch (Exception ex)
        {
          if (calledFromApplicationUI)
          {
            messages.Add(LocalResources.AddDataRes.AddDataFailedParcelFabric);
            return new Tuple<string[], string[]>(path.ToArray(), messages.ToArray());
          }
          else
          {
            throw new Exception(LocalResources.AddDataRes.AddDataFailedParcelFabric, ex);
          }
        }
      }

      // Voxel, 3D tiles and locator buckets are skipped in test mode, so those items are neither
      // added nor reported there.
      if ((!FrameworkApplication.TestMode) && voxelItemInfos.Count > 0)
      {
        try
        {
          AddVoxelItemInfos(voxelItemInfos);
        }
        catch (Exception ex)
        {
          if (calledFromApplicationUI)
          {
            messages.Add(LocalResources.VoxelLayerRes.AddDataFailedVoxelLayer);
            return new Tuple<string[], string[]>(path.ToArray(), messages.ToArray());
          }
          else
          {
            throw new Exception(LocalResources.VoxelLayerRes.AddDataFailedVoxelLayer, ex);
          }
        }
      }

      if ((!FrameworkApplication.TestMode) && tiles3DItemInfos.Count > 0)
      {
        try
        {
          AddTiles3DItemInfos(tiles3DItemInfos);
        }
        catch (Exception ex)
        {
          if (calledFromApplicationUI)
          {
            messages.Add(LocalResources.AddDataRes.AddDataFailed);
            return new Tuple<string[], string[]>(path.ToArray(), messages.ToArray());
          }
          else
          {
            throw new Exception(LocalResources.AddDataRes.AddDataFailed, ex);
          }
        }
      }

      if ((!FrameworkApplication.TestMode) && locatorItemInfos.Count > 0)
      {
        try
        {
          // BeginInvoke queues the work on the UI dispatcher and returns at once, so the locators
          // are added after this method has returned and their paths never appear in the result.
          System.Windows.Application.Current.Dispatcher.BeginInvoke(
              new Action(() =>
              {
                var catalogFind = MappingModule.Internal.CatalogFindManager;
                catalogFind.AddLocatorItems(locatorItemInfos);
              }),
              Array.Empty<object>());
        }
        catch (Exception ex)
        {
          if (calledFromApplicationUI)
          {
            messages.Add(LocalResources.MapFindRes.AddDataFailedLocator);
            return new Tuple<string[], string[]>(path.ToArray(), messages.ToArray());
          }
          else
          {
            throw new Exception(LocalResources.MapFindRes.AddDataFailedLocator, ex);
          }
        }
      }

      // Normal completion returns every collected path and message, including any non-fatal
      // messages from the general and parcel adds.
      return new Tuple<string[], string[]>(path.ToArray(), messages.ToArray());
    }

    /// <summary>
    /// Converts a container ID into a layer path and then builds CreateLayerArgs, so callers can
    /// give an ID instead of preparsed placement.
    /// </summary>
    private Tuple<string[], string[]> AddItemInfosImpl(
     [NotNull] ItemInfoValue[] itemInfoValues, // item infos to be added.  assumed to MKItem infos
     string layerCreateHint,
     int insertIndex, // layer position
     int layerContainerID = -1,
     string layerName = "",
     SceneLayerType preferredSceneLayerType = SceneLayerType.SceneLayer2D,
     AddDataTypeEnforcement typeEnforcement = AddDataTypeEnforcement.AcceptAny,
     LayerDrawingDefinition layerDrawingDefintion = null,
     bool calledFromApplicationUI = false)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      string layerPath = string.Empty;
      // With elevation-surface enforcement the target is the elevation surface container for that
      // ID; otherwise it is the layer path of the ID, where -1 is the default.
      if (typeEnforcement == AddDataTypeEnforcement.EnforceElevationSurfaceLayer)
      {
        layerPath = ElevationSurfaceLayerUtil.FindElevationSurfaceLayerPath(this, layerContainerID);
      }
      else
      {
        layerPath = this.FindLayerPath(layerContainerID);
      }

      CreateLayerArgs layerArgs = MakeCreateLayerArgs(layerPath, insertIndex, layerName, typeEnforcement, layerDrawingDefintion, layerCreateHint, true);
      // The UI flag is forwarded unchanged; AddItemInfosAsync is the caller here that passes true.
      return AddItemInfosImpl(itemInfoValues, insertIndex, layerArgs, preferredSceneLayerType, calledFromApplicationUI);
    }

    /// <summary>
    /// Returns only the added paths and drops the messages. Because the UI flag stays false, any
    /// failure throws instead of returning partial results.
    /// </summary>
    internal string[] AddItemInfos(
        [NotNull] ItemInfoValue[] itemInfoValues, // item infos to be added.  assumed to MKItem infos
        string layerCreateHint,
        int insertIndex, // layer position
        int layerContainerID = -1,
        string layerName = "",
        SceneLayerType preferredSceneLayerType = SceneLayerType.SceneLayer2D,
        AddDataTypeEnforcement typeEnforcement = AddDataTypeEnforcement.AcceptAny,
        LayerDrawingDefinition layerDrawingDefintion = null)
    {
      return AddItemInfosImpl(itemInfoValues, layerCreateHint, insertIndex, layerContainerID,
                          layerName, preferredSceneLayerType, typeEnforcement, layerDrawingDefintion).Item1;
    }

    /// <summary>
    /// The same as above for callers that already hold CreateLayerArgs: only paths are returned,
    /// and failures throw.
    /// </summary>
    internal string[] AddItemInfos(
    [NotNull] ItemInfoValue[] itemInfoValues, // item infos to be added.  assumed to MKItem infos
    int insertIndex, // layer position
    CreateLayerArgs args,
    SceneLayerType preferredSceneLayerType = SceneLayerType.SceneLayer2D)
    {
      return AddItemInfosImpl(itemInfoValues, insertIndex, args, preferredSceneLayerType).Item1;
    }

    /// <summary>
    /// Add a data (layer)
    /// </summary>
    /// <param name="itemInfoValues">possible input thats adddable</param>
    /// <param name="insertIndex"></param>
    /// <param name="layerContainerID"></param>
    /// <param name="layerCreateHint"></param>
    /// <param name="preferredSceneLayerType"></param>
    /// <param name="addDataTypeEnforcement"></param>
    /// <param name="progressor"></param>
    /// <returns></returns>
    internal async Task<string> AddItemInfosAsync(
            [NotNull] ItemInfoValue[] itemInfoValues, // item infos to be added.  assumed to MKItem infos
            int insertIndex, // layer position
            int layerContainerID = -1,
            string layerCreateHint = "",
            SceneLayerType preferredSceneLayerType = SceneLayerType.SceneLayer2D,
            AddDataTypeEnforcement addDataTypeEnforcement = AddDataTypeEnforcement.AcceptAny,
            Progressor progressor = null)
    {
      #region Early out

      // Empty input returns null without an exception or a message box.
      if (itemInfoValues == null || itemInfoValues.Length < 1)
        return null;

      #endregion Early out

      // Check the item infos are things the user can choose to load into the local data store for better display performance
      if (!LocationOptionsManager.CheckLocation(itemInfoValues))
        return default;

      // Raster expansion may replace the array, and an empty result ends the add quietly.
      itemInfoValues = await FindDatasourcesRastersAsync(itemInfoValues);

      if (itemInfoValues.Length < 1)
        return default;

      // A false result from the LAS check ends the add with no result.
      if (!await CheckLasFiles(itemInfoValues))
        return default;

      // Shift the Cad items to be added to the las dataset
      var cadLayers = itemInfoValues.Where(p => p.typeID != null && string.Compare(p.typeID, "portal_cad_dataset",
                                           StringComparison.CurrentCultureIgnoreCase) == 0).ToList();
      // CAD items are matched exactly and case-insensitively. For example, [A, cad1] becomes [A,
      // pc1, pc2]: the downloaded point-cloud items are appended first, then the CAD entries are
      // removed.
      if (cadLayers != null && cadLayers.Count > 0)
      {
        //Update iteminfo to remove the cad layers and add new points cloud items
        List<ItemInfoValue> itemInfos = new(itemInfoValues);
        // Download cad item's associated points cloud file item infos
        var cadPclFileItemInfos = await DownloadExtractCADItems(cadLayers);
        // Add point cloud item infos to the item infos list to be added to the map
        if (cadPclFileItemInfos != null && cadPclFileItemInfos.Count > 0)
        {
          itemInfos.AddRange(cadPclFileItemInfos);
        }

        // Remove cad layers
        foreach (var itemInfoValue in cadLayers)
        {
          _ = itemInfos.Remove(itemInfoValue);
        }

        itemInfoValues = itemInfos.ToArray();
      }

      //Shift the bim cloud item's item info to the corresponding real bim item infos
      var bimCloudItems = itemInfoValues.Where(p => p.typeID != null && _bimCloudItemTypeIDs.Contains(p.typeID)).ToList();
      // Each cloud BIM item is removed from the batch. Its downloaded replacement, when one is
      // returned, is appended at the end; otherwise the item simply leaves the batch.
      if (bimCloudItems != null && bimCloudItems.Any())
      {
        List<ItemInfoValue> itemInfos = new(itemInfoValues);
        var bim360ConnManager = FrameworkApplication.FindModule("esri_bim_module") as IInternalBimConnectionModule;

        // Download bim item's associated files and get the bim item's item info
        foreach (var itemInfoValue in bimCloudItems)
        {
          _ = itemInfos.Remove(itemInfoValue);
          ItemInfoValue? resultItemInfoValue = await bim360ConnManager?.DownloadBim360Item(itemInfoValue);
          if (resultItemInfoValue != null)
          {
            itemInfos.Add(resultItemInfoValue.Value);
          }
        }

        itemInfoValues = itemInfos.ToArray();
      }

      // Only progressors created in this method go into progressorToDispose, so a progressor from
      // the caller is never disposed here.
      IDisposable progressorToDispose = null;
      Progressor localProgressor = (progressor == null) ? Progressor.None : progressor;

      //Add WFS layer
      bool? parsedOk = await ParseWFSFeatureDefinerItems(itemInfoValues);
      if ((parsedOk != null) && (!(bool)parsedOk))
        return null;

      //Add OGC API layer
      parsedOk = await ParseOGCAPIFeatureDefinerItems(itemInfoValues);
      if ((parsedOk != null) && (!(bool)parsedOk))
        return null;

      //Add WFS portal/
      parsedOk = await ParseWFSPortalItems(itemInfoValues);
      // The portal parsers also show a warning box on failure, while the feature definer parsers
      // above stop silently.
      if ((parsedOk != null) && (!(bool)parsedOk))
      {
        DialogManager.ShowMessageBox(LocalResources.AddDataRes.ParseWFSFailed, LocalResources.AddDataRes.AddDataWarningCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        return null;
      }

      //Add OGC API portal items
      parsedOk = await ParseOGCAPIPortalItems(itemInfoValues);
      if ((parsedOk != null) && (!(bool)parsedOk))
      {
        DialogManager.ShowMessageBox(LocalResources.AddDataRes.ParseOGCAPIFailed, LocalResources.AddDataRes.AddDataWarningCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        return null;
      }

      // Rebuilds the batch: network items get their name via EnsureItemInfoNameFromCatalog, and
      // parcel items are rewritten, with any parcel error aborting the whole add with null.
      List<ItemInfoValue> modifiedItemInfos = new List<ItemInfoValue>();
      // Keeps the array as it was before the network and parcel rewrites so it can be restored
      // after the add.
      ItemInfoValue[] itemInfoValuesTemp = itemInfoValues;
      foreach (ItemInfoValue itemInfoValue in itemInfoValues)
      {
        //Functionality for Utility Network layers.
        if (itemInfoValue.typeID.Contains("egdb_utility_network") || itemInfoValue.typeID.Contains("portal_sublayer_group_utilitynetwork") ||
            itemInfoValue.typeID.Contains("portal_sublayer_feature_trace_network") || itemInfoValue.typeID.Contains("fgdb_utility_network") ||
            itemInfoValue.typeID.Contains("mgdb_utility_network") || itemInfoValue.typeID.Contains("egdb_trace_network") || itemInfoValue.typeID.Contains("fgdb_trace_network") || itemInfoValue.typeID.Contains("mgdb_trace_network"))
        {
          modifiedItemInfos.Add(EnsureItemInfoNameFromCatalog(itemInfoValue));
        }
        else if (itemInfoValue.typeID.Contains("fgdb_parcel_dataset") || itemInfoValue.typeID.Contains("egdb_parcel_dataset") ||
            itemInfoValue.typeID.Contains("mgdb_parcel_dataset") || itemInfoValue.typeID.Contains("portal_sublayer_group_parceldataset"))
        {
          (var newItemValue, var error) = await itemInfoValue.ModifyParcelFabricItemInfo();
          if (error)
            return null;
          modifiedItemInfos.Add(newItemValue);
        }
        else
        {
          modifiedItemInfos.Add(itemInfoValue);
        }
      }

      itemInfoValues = modifiedItemInfos.ToArray();
      if (itemInfoValues.Length != 0)
      {
        // The first OGC API item switches to a cancelable progressor and stops the search,
        // replacing even a progressor from the caller. If no progressor exists by then, one sized
        // by the item count is created below.
        foreach (ItemInfoValue itemInfoValue in itemInfoValues)
        {
          //Add a progressor for stopping web services getDataMethod if it takes a long time for larger urls
          if (itemInfoValue.typeID.Contains("portal_url_ogcapi") || itemInfoValue.typeID.Contains("service_ogcapi_feature"))
          {
            CancelableProgressorSource cps = new(LocalResources.AddDataRes.AddDataProgressorCaption, string.Empty);
            progressorToDispose = cps;
            localProgressor = cps.Progressor;
            break;
          }
        }
      }
      //Create progress bar for showing addition progress, if needed
      if (localProgressor == Progressor.None)
      {
        (localProgressor, progressorToDispose) = CreateAddDataProgressor(itemInfoValues.Length);
      }

      // These are declared outside the try so the result and any failure are available for
      // reporting after the progressor is disposed.
      Exception exception = null;
      string[] errorMessages = null;
      string[] successfullyAddedMapMemberPaths = null;
      try
      {
        //Run 'AddItemInfosImpl' on MCT
        var result = await QueuedTask.Run(() => AddItemInfosImpl(itemInfoValues, layerCreateHint, insertIndex, layerContainerID, string.Empty, preferredSceneLayerType, addDataTypeEnforcement, null, true),
                                                                FrameworkApplication.TestMode ? Progressor.None : localProgressor);

        // Passing true as the UI flag makes most failures come back as messages. The early guards
        // in the implementation (empty input, all unsupported, missing default geodatabase) still
        // throw and are caught below.
        if (result is not null)
        {
          successfullyAddedMapMemberPaths = result.Item1;
          errorMessages = result.Item2;
        }
      }
      catch (Exception ex)
      {
        // The exception is held rather than thrown so the progressor is disposed first; it is
        // rethrown only in test mode.
        exception = ex;
      }
      finally
      {
        // Disposing in finally closes any progressor created here, whether the add succeeded or
        // failed.
        progressorToDispose?.Dispose();
        progressorToDispose = null;
      }

      // Restores the array as it stood before the network and parcel rewrites.
      itemInfoValues = itemInfoValuesTemp;

      // Do not show UI in Unit Test
      if (!FrameworkApplication.TestMode)
      {
        //Create the message to show in the message box.
        CreateAddDataMessage(exception, errorMessages);
      }
      else if (exception != null)
      {
        //Rethrow to Fail the test case if not handle the exception in unit test
        throw exception;
      }

      //Return the first map member successfully added
      return successfullyAddedMapMemberPaths is null ? null : successfullyAddedMapMemberPaths.FirstOrDefault();
    }

    /// <summary>
    /// Asks the query-table service for a query-layer connection string and a calculate flag,
    /// running the call through MakeBasicServiceCall. When showUI swallows an error, the defaults
    /// set below are returned.
    /// </summary>
    internal Tuple<string, bool> BuildQueryLayerDataConnection(
      string workspaceConnectionXml,
      string name,
      string query,
      string materializedViewQuery,
      string oidFields,
      mitaDorType shapeType,
      int materializedViewExpiration,
      int srid,
      string spatialReferenceXml,
      bool isTableBased,
      bool userDefinedExtent,
      double[] extentVals,
      bool hasM,
      bool hasZ,
      bool showUI = false)
    {
      // These are the values returned if the service call throws and the error is shown instead of
      // rethrown.
      bool calculate = false;
      string connection = string.Empty;
      try
      {
        ServiceCallHelper.MakeBasicServiceCall(() =>
        {
          connection = _mappingModule.QueryTableService.BuildQueryLayerDataConnection(
            workspaceConnectionXml,
            name,
            query,
            materializedViewQuery,
            oidFields,
            shapeType,
            materializedViewExpiration,
            srid,
            spatialReferenceXml,
            isTableBased,
            userDefinedExtent,
            extentVals,
            hasM,
            hasZ,
            out calculate);
        });
      }
        // If data service specifies that a range or coordinates is out of range (lat < -90 or lat > 90)
      // specify that one or more input shapes are bad.
      // hresult reference: https://docs.microsoft.com/en-us/windows/win32/errorcat/how-to-use-facility-codes-in-hresult-values
      catch (Exception ex)
      {
        {
          // This one HRESULT gets its own message, with the code appended in parentheses.
          if (ex.HResult == -2147211249)
          {
            string errorMessage = $"{LocalResources.QueryTableRes.QueryResultNoGeometries} ({-2147211249})";
            if (showUI)
            {
              // Invoke runs the box on the UI thread and waits for it, so the calling thread does
              // not continue until the call completes.
              System.Windows.Application.Current.Dispatcher.Invoke(() =>
              {
                DialogManager.ShowMessageBox(errorMessage, LocalResources.AddDataRes.AddDataWarningCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
              });
            }
            else
            {
              // Without showUI the formatted message becomes a new exception that keeps the
              // original as its inner exception.
              throw new Exception(errorMessage, ex);
            }
          }
          // else this is the generic "invalid query exception" message - 
          // print the exception hresult to give the user more information about what happened
          else
          {
            // Any other failure text carries the HRESULT and the original message, for example
            // "<invalid query text> -5: <message>".
            string errorMessage = $"{LocalResources.QueryTableRes.InvalidQuery} {ex.HResult}: {ex.Message}";
            if (showUI)
            {
              System.Windows.Application.Current.Dispatcher.Invoke(() =>
              {
                DialogManager.ShowMessageBox(errorMessage, LocalResources.AddDataRes.AddDataWarningCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
              });
            }
            else
            {
              throw new Exception(errorMessage, ex);
            }
          }
        }
      }

      return new Tuple<string, bool>(connection, calculate);
    }

    /// <summary>
    /// The same as BuildQueryLayerDataConnection but driven by an item info passed by ref to the
    /// service. It handles errors differently: it checks the inner exception's HRESULT and
    /// otherwise rethrows.
    /// </summary>
    internal Tuple<string, bool> BuildQueryLayerDataConnectionForItemInfo(
      ItemInfoValue iiv,
      string name,
      string query,
      string materializedViewQuery,
      string oidFields,
      mitaDorType shapeType,
      int materializedViewExpiration,
      int srid,
      string spatialReferenceXml,
      bool isTableBased,
      bool userDefinedExtent,
      double[] extentVals,
      bool hasM,
      bool hasZ,
      bool showUI = false)
    {
      bool calculate = false;
      string connection = string.Empty;

      try
      {
        ServiceCallHelper.MakeBasicServiceCall(() =>
        {
          connection = _mappingModule.QueryTableService.BuildQueryLayerDataConnectionForItemInfo(
              ref iiv,
              name,
              query,
              materializedViewQuery,
              oidFields,
              shapeType,
              materializedViewExpiration,
              srid,
              spatialReferenceXml,
              isTableBased,
              userDefinedExtent,
              extentVals,
              hasM,
              hasZ,
              out calculate);
        });
      }
      // If data service specifies that a range or coordinates is out of range (lat < -90 or lat > 90)
      // specify that one or more input shapes are bad.
      catch (Exception ex)
      {
        // Both conditions are needed: the matching inner HRESULT without showUI is still rethrown,
        // and showUI alone does not suppress other errors.
        if ((ex.InnerException != null && ex.InnerException.HResult == -2147220984) && showUI)
        {
          System.Windows.Application.Current.Dispatcher.Invoke(() =>
          {
            // The box shows the exception's own message, unlike the other builder, which composes
            // its text from resources.
            DialogManager.ShowMessageBox(ex.Message, LocalResources.AddDataRes.AddDataWarningCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
          });
        }
        // else this is the generic "invalid query exception" message
        else
        {
          // A bare throw keeps the original exception and its stack trace for the caller.
          throw;
        }
      }

      return new Tuple<string, bool>(connection, calculate);
    }

    #endregion Private functions
  }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ESRI.ArcGIS.ItemIndex;
using LocalResources = ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// What the map's adding of items goes through besides the engine's add: the mapping module the
  /// services are found on, the path of the layer that gets the data and the placement arguments.
  /// </summary>
  public sealed partial class Map
  {
    private static MappingModule _mappingModule => MappingModule.Current;

    /// <summary>The item types of building models in a cloud connection, which are downloaded before they are added.</summary>
    private static readonly HashSet<string> _bimCloudItemTypeIDs = new HashSet<string> { "bimCloud_dwg", "bimCloud_dxf", "bimCloud_dgn", "bimCloud_rvt", "bimCloud_ifc" };

    /// <summary>Whether the item is of a kind this map (its type and viewing mode) takes.</summary>
    private bool CanAddItemInfo(ItemInfoValue itemInfoValue) => CanAdd(itemInfoValue.typeID, MapType, DefaultViewingMode, itemInfoValue.type);

    /// <summary>The item with the name the catalog gives its path when it has none.</summary>
    private static ItemInfoValue EnsureItemInfoNameFromCatalog(ItemInfoValue itemInfoValue)
    {
      if (string.IsNullOrEmpty(itemInfoValue.name) && !string.IsNullOrEmpty(itemInfoValue.catalogPath))
        itemInfoValue.name = ItemInfoHelper.GetItemInfoValue(itemInfoValue.catalogPath)?.name ?? System.IO.Path.GetFileName(itemInfoValue.catalogPath);
      return itemInfoValue;
    }

    /// <summary>Adds the 3D tiles data of the items (files or services) at the top of the map.</summary>
    private void AddTiles3DItemInfos(List<ItemInfoValue> tiles3DItemInfos)
    {
      var args = new CreateLayerArgs { repositoryID = Project.Current.GetID(), mapURI = URI, insertIndex = -1, autoZoomOnLayerAdded = 1 };
      foreach (ItemInfoValue itemInfoValue in tiles3DItemInfos)
        _mappingModule.MapAuthoringService.AddTiles3DData(args, itemInfoValue.catalogPath, ArcGIS.Core.CIM.Tiles3DLayerType.Tiles3D);
    }

    /// <summary>The progress shown while the items are added, and what closes it.</summary>
    private static (Progressor progressor, IDisposable progressorSource) CreateAddDataProgressor(int itemCount)
    {
      var progressorSource = new ProgressorSource(LocalResources.AddDataRes.AddDataProgressorCaption, itemCount < 2);
      return (progressorSource.Progressor, progressorSource);
    }

    /// <summary>Tells the user what went wrong in an add: the failure, else the messages of the items not added.</summary>
    private static void CreateAddDataMessage(Exception exception, string[] errorMessages)
    {
      string message = exception?.Message;
      if (exception == null && errorMessages != null && errorMessages.Any(m => !string.IsNullOrEmpty(m)))
        message = string.Join(Environment.NewLine, errorMessages.Where(m => !string.IsNullOrEmpty(m)));
      if (string.IsNullOrEmpty(message))
        return;
      Utilities.StartOnUIThread(() => DialogManager.ShowMessageBox(message, LocalResources.AddDataRes.AddDataWarningCaption, MessageBoxButton.OK, MessageBoxImage.Warning));
    }

    /// <summary>The URI of the group layer of the ID that takes the data; empty for the map itself (-1) or an ID it has no layer of.</summary>
    internal string FindLayerPath(int layerContainerID) =>
      layerContainerID == -1 ? string.Empty : ((ILayerContainerInternal)this).FindLayer(layerContainerID, true)?.URI ?? string.Empty;

    /// <summary>The placement of data added to the map: the container, index and name, the kind the data must be, its drawing and hint.</summary>
    private CreateLayerArgs MakeCreateLayerArgs(string parentLayerPath, int insertIndex, string layerName, AddDataTypeEnforcement typeEnforcement,
      LayerDrawingDefinition layerDrawingDefinition, string layerCreateHint, bool autoGroup) =>
      new CreateLayerArgs
      {
        repositoryID = Project.Current.GetID(),
        mapURI = URI,
        parentLayerURI = parentLayerPath,
        insertIndex = insertIndex,
        layerName = layerName,
        typeEnforcement = typeEnforcement,
        LayerCreationParameters = layerDrawingDefinition?.GetProperties(),
        layerCreateHint = layerCreateHint,
        autoGroup = autoGroup,
        autoZoomOnLayerAdded = 1
      };

    /// <summary>The file types of point clouds: LAS files, their zipped and optimized forms.</summary>
    private static readonly HashSet<string> _pointCloudFileExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { ".las", ".laz", ".zlas" };

    /// <summary>
    /// Whether a query layer of a cloud data warehouse connection is added: the user is asked first, as each query
    /// runs in the warehouse.
    /// </summary>
    private bool ContinueAddingToMap(string dataConnectionXml)
    {
      MessageBoxResult answer = MessageBoxResult.None;
      System.Windows.Application.Current.Dispatcher.Invoke(() =>
        answer = DialogManager.ShowMessageBox(LocalResources.AddDataRes.AddCloudDataWarehouseQuestion, LocalResources.AddDataRes.AddDataWarningCaption, MessageBoxButton.YesNo, MessageBoxImage.Question));
      return answer == MessageBoxResult.Yes;
    }

    /// <summary>
    /// Adds the query layers of the items: an item with a query connection adds that connection, any other one adds
    /// itself. Throws when the engine adds nothing of an item.
    /// </summary>
    private void AddQueryTableItemInfos(List<QueryTableItemInfo> queryTableItemInfos, CreateLayerArgs createLayerArgs)
    {
      foreach (QueryTableItemInfo queryTableItemInfo in queryTableItemInfos)
      {
        CreateLayerArgs args = createLayerArgs;
        string connection = queryTableItemInfo.WorkspaceFactoryProgID;
        bool added = string.IsNullOrEmpty(connection)
          ? _mappingModule.MapAuthoringService.AddItemInfoData(ref args, new[] { queryTableItemInfo.ItemInfoValue }, 1, SceneLayerType.SceneLayer2D)?.GetMapMemberPaths()?.Length > 0
          : !string.IsNullOrEmpty(_mappingModule.MapAuthoringService.AddData(ref args, connection));
        if (!added)
          throw new Exception(LocalResources.AddDataRes.AddDataFailedQueryLayer);
      }
    }

    /// <summary>
    /// Adds the items with the layers that go with them (a network's or a parcel fabric's feature layers); returns
    /// the URIs of the members added and keeps the engine's messages. Throws on the engine's failure.
    /// </summary>
    private static string[] AddItemInfosWithAssociatedLayers(List<ItemInfoValue> itemInfos, int insertIndex, CreateLayerArgs createLayerArgs,
      List<string> messages, SceneLayerType preferredSceneLayerType)
    {
      CreateLayerArgs args = createLayerArgs;
      args.insertIndex = insertIndex;
      args.includeAssociatedLayers = true;
      IAddDataResultInterop result = _mappingModule.MapAuthoringService.AddItemInfoData(ref args, itemInfos.ToArray(), itemInfos.Count, preferredSceneLayerType);
      if (result == null)
        return new string[0];
      string[] errorMessages = result.GetErrorMessages();
      if (messages != null && errorMessages != null)
        messages.AddRange(errorMessages);
      int hResult = result.GetHRESULT();
      if (hResult != 0)
        throw Marshal.GetExceptionForHR(hResult);
      return result.GetMapMemberPaths() ?? new string[0];
    }

    /// <summary>Adds the utility and trace network items with their layers; returns the URIs of the members added.</summary>
    private string[] AddNetworkItemInfos(List<ItemInfoValue> networkItemInfos, int insertIndex, CreateLayerArgs createLayerArgs, SceneLayerType preferredSceneLayerType) =>
      AddItemInfosWithAssociatedLayers(networkItemInfos, insertIndex, createLayerArgs, null, preferredSceneLayerType);

    /// <summary>Adds the parcel fabric items with their layers, the engine's messages going to the add's messages; returns the URIs of the members added.</summary>
    private string[] AddParcelFabricItemInfos(List<ItemInfoValue> parcelFabricItemInfos, int insertIndex, CreateLayerArgs createLayerArgs,
      List<string> messages, SceneLayerType preferredSceneLayerType) =>
      AddItemInfosWithAssociatedLayers(parcelFabricItemInfos, insertIndex, createLayerArgs, messages, preferredSceneLayerType);

    /// <summary>Adds the netCDF files of the items as voxel layers at the top of the scene; throws when the engine adds nothing of one.</summary>
    private void AddVoxelItemInfos(List<ItemInfoValue> voxelItemInfos)
    {
      foreach (ItemInfoValue itemInfoValue in voxelItemInfos)
      {
        var args = new CreateLayerArgs { repositoryID = Project.Current.GetID(), mapURI = URI, insertIndex = -1, autoZoomOnLayerAdded = 1 };
        IAddDataResultInterop result = _mappingModule.MapAuthoringService.AddItemInfoData(ref args, new[] { itemInfoValue }, 1, SceneLayerType.SceneLayer3D);
        if (!(result?.GetMapMemberPaths()?.Length > 0))
          throw new Exception(LocalResources.VoxelLayerRes.AddDataFailedVoxelLayer);
      }
    }

    /// <summary>
    /// Whether the add goes on with the point cloud files among the items: files added one by one rather than in a
    /// LAS dataset, so the user is asked first.
    /// </summary>
    private static Task<bool> CheckLasFiles(ItemInfoValue[] itemInfoValues)
    {
      if (!itemInfoValues.Any(p => _pointCloudFileExtensions.Contains(Path.GetExtension(p.catalogPath ?? string.Empty))))
        return Task.FromResult(true);
      var answer = DialogManager.ShowMessageBox(LocalResources.AddDataRes.LasDatasetDialog_Text, LocalResources.AddDataRes.LasDatasetDialog_Caption, MessageBoxButton.OKCancel, MessageBoxImage.Information);
      return Task.FromResult(answer == MessageBoxResult.OK);
    }

    /// <summary>
    /// Downloads each portal CAD dataset item (by its item ID) and extracts it; returns the items of the point cloud
    /// files it holds.
    /// </summary>
    private static async Task<List<ItemInfoValue>> DownloadExtractCADItems(List<ItemInfoValue> cadItemInfos)
    {
      var pointCloudItemInfos = new List<ItemInfoValue>();
      foreach (ItemInfoValue cadItemInfo in cadItemInfos)
      {
        string folder = Path.Combine(Path.GetTempPath(), cadItemInfo.guid ?? Guid.NewGuid().ToString());
        string downloadedPath = await SymbolUtil.DownloadGenericPortalItem(folder, cadItemInfo.name ?? cadItemInfo.guid, cadItemInfo.guid);
        if (string.IsNullOrEmpty(downloadedPath) || !File.Exists(downloadedPath))
          continue;
        if (string.Equals(Path.GetExtension(downloadedPath), ".zip", StringComparison.OrdinalIgnoreCase))
          await Task.Run(() => ZipFile.ExtractToDirectory(downloadedPath, folder, true));
        foreach (string file in Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories).Where(f => _pointCloudFileExtensions.Contains(Path.GetExtension(f))))
        {
          ItemInfoValue? pointCloudItemInfo = await QueuedTask.Run(() => ItemInfoHelper.GetItemInfoValue(file, string.Empty));
          if (pointCloudItemInfo.HasValue)
            pointCloudItemInfos.Add(pointCloudItemInfo.Value);
        }
      }
      return pointCloudItemInfos;
    }

    /// <summary>
    /// Reads the layers of the service of each item of the type: null when no item is of the type, else whether the
    /// engine read every such service.
    /// </summary>
    private static Task<bool?> ParseServiceItems(ItemInfoValue[] itemInfoValues, string typeID, Func<ItemInfoValue, INativePropertySet> queryLayersFromUrl)
    {
      var serviceItemInfos = itemInfoValues.Where(p => p.typeID != null && p.typeID.Contains(typeID)).ToList();
      if (serviceItemInfos.Count == 0)
        return Task.FromResult<bool?>(null);
      return QueuedTask.Run(() =>
      {
        foreach (ItemInfoValue itemInfoValue in serviceItemInfos)
        {
          try
          {
            if (queryLayersFromUrl(itemInfoValue) == null)
              return (bool?)false;
          }
          catch (COMException)
          {
            return (bool?)false;
          }
        }
        return (bool?)true;
      });
    }

    private static Task<bool?> ParseWFSFeatureDefinerItems(ItemInfoValue[] itemInfoValues) =>
      ParseServiceItems(itemInfoValues, "service_wfs_layer", iiv => _mappingModule.MapAuthoringService.QueryWFSLayersFromUrl(iiv));

    private static Task<bool?> ParseOGCAPIFeatureDefinerItems(ItemInfoValue[] itemInfoValues) =>
      ParseServiceItems(itemInfoValues, "service_ogcapi_feature", iiv => _mappingModule.MapAuthoringService.QueryOGCAPILayersFromUrl(iiv));

    private static Task<bool?> ParseWFSPortalItems(ItemInfoValue[] itemInfoValues) =>
      ParseServiceItems(itemInfoValues, "portal_url_ogcwfs", iiv => _mappingModule.MapAuthoringService.QueryWFSLayersFromUrl(iiv));

    private static Task<bool?> ParseOGCAPIPortalItems(ItemInfoValue[] itemInfoValues) =>
      ParseServiceItems(itemInfoValues, "portal_url_ogcapi", iiv => _mappingModule.MapAuthoringService.QueryOGCAPILayersFromUrl(iiv));
  }
}

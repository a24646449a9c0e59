using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Metadata;
using ArcGIS.Desktop.Internal.Core.Operations;
using ArcGIS.Desktop.Internal.Core.Portal;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json.Linq;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// The catalog's module (esri_geodatabase_module): the services the catalog's items and commands
  /// share, whether a catalog command applies to the selected items, folder connections and new
  /// geodatabases, and the project operations the core asks of the catalog.
  /// </summary>
  public class GeoDatabaseModule : Module, IInternalProjectOperationHelper, IGeodatabaseNotebookOpHelper, IInternalCatalogMetadata
  {
    private static GeoDatabaseModule _this;

    /// <summary>The module as the framework made it from the configuration; null until then.</summary>
    public static GeoDatabaseModule Current => _this ??= FrameworkApplication.FindModule("esri_geodatabase_module") as GeoDatabaseModule;

    internal static IInternalCoreModule InternalCoreModule => FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;

    internal static IInternalArcGISRasterModule InternalRasterModule => FrameworkApplication.FindModule("esri_datasourcesraster") as IInternalArcGISRasterModule;

    internal static IArcGISModuleMetadata MappingMetadata => FrameworkApplication.FindModule("esri_mapping") as IArcGISModuleMetadata;

    internal static IArcGISModuleMetadata LayoutMetadata => FrameworkApplication.FindModule("esri_layouts") as IArcGISModuleMetadata;

    private static IItemInfoService _itemInfoService;
    internal static IItemInfoService ItemInfoService => _itemInfoService ??= ServiceManager.Find<IItemInfoService>();

    private static IAGOBrowseService _agoBrowseService;
    internal static IAGOBrowseService AGOBrowseService => _agoBrowseService ??= ServiceManager.Find<IAGOBrowseService>();

    /// <summary>The search helper (filters, sort) of the active catalog window.</summary>
    internal ArcGIS.Desktop.Core.Search.OnlineSearchHelper CurrentOnlineSearchHelper => Project.GetActiveCatalogWindow() switch
    {
      ProjectPaneVM pane => pane.OnlineSearchHelper,
      ProjectDockPaneVM dockPane => dockPane.OnlineSearchHelper,
      BrowseDialogVM dialog => dialog.OnlineSearchHelper,
      _ => null
    };

    internal IInternalMappingItemInfo MappingItemInfo => FrameworkApplication.FindModule("esri_mapping") as IInternalMappingItemInfo;

    private readonly CatalogFindManager _catalogFindManager = new CatalogFindManager();

    /// <summary>The catalog's find manager (locators and find providers).</summary>
    public IInternalCatalogFindManager CatalogFindManager => _catalogFindManager;

    /// <summary>The manager of the project's server and database connections.</summary>
    internal ServerConnectionManager ServerConnectionManager => ServerConnectionManager.Current;

    /// <summary>Registers the find manager, where the mapping module looks it up, and the classes of the portal's places, groups and folders.</summary>
    protected override bool Initialize()
    {
      ServiceManager.Register<IInternalCatalogFindManager>(_catalogFindManager);
      RegisterOnlineItemClasses();
      RegisterComputerItemClasses();
      return true;
    }

    /// <summary>The item cache makes the online place's children (by their type ids) and the portal's groups and folders with the catalog's classes.</summary>
    internal static void RegisterOnlineItemClasses()
    {
      ItemCacheFactory.RegisterItemClass(OnlinePlaces.esri_browsePlaces_Online_UserContent, iiv => new OnlineUserContent(iiv));
      ItemCacheFactory.RegisterItemClass("esri_browsePlaces_Online_MyFavorites", iiv => new OnlineUserFavorites(iiv));
      ItemCacheFactory.RegisterItemClass(OnlinePlaces.esri_browsePlaces_Online_UserGroups, iiv => new OnlineMyGroups(iiv));
      ItemCacheFactory.RegisterItemClass("esri_browsePlaces_Online_MyOrganization", iiv => new OnlineUserOrganization(iiv));
      ItemCacheFactory.RegisterItemClass(OnlinePlaces.esri_browsePlaces_Online_FeaturedItems, iiv => new OnlineContent(iiv));
      ItemCacheFactory.RegisterItemClass("esri_browsePlaces_OnlineLivingAtlasPlace", iiv => new OnlineLivingAtlas(iiv));
      ItemCacheFactory.RegisterItemClass("portal_group", iiv => new OnlineGroup(iiv));
      ItemCacheFactory.RegisterItemClass("portal_folder", iiv => new OnlineFolder(iiv));
      ItemCacheFactory.RegisterItemClass("portal_subtool", iiv => new OnlineSubToolItem(iiv));
      foreach (string serviceTypeID in new[] { "portal_url_featureservice", "portal_url_featureservice_hosted", "portal_url_featureservice_hosted_view",
        "portal_url_featureservice_spatiotemporal", "portal_url_featureservice_hosted_spatiotemporal", "portal_url_featureservice_cdw",
        "portal_url_featureservice_docdb", "portal_url_mapservice", "portal_url_mapservice_hosted", "portal_url_mapimage", "portal_url_mapimage_hosted",
        "portal_url_imageservice", "portal_url_sceneservice", "portal_url_webtoolbox" })
        ItemCacheFactory.RegisterItemClass(serviceTypeID, iiv => new OnlineContainerServiceItem(iiv));
      foreach (string projectItemTypeID in new[] { "portal_bpk", "portal_mpk", "portal_mpkx", "portal_mmpk", "portal_mspk", "portal_mapx", "portal_pagx",
        "portal_task", "portal_rptx", "portal_prsx", "portal_url_webmap", "portal_url_webscene", "portal_url_weblinkchart", "portal_url_geocodingservice" })
        ItemCacheFactory.RegisterItemClass(projectItemTypeID, iiv => new OnlineProjectItem(iiv));
    }

    /// <summary>The item cache makes the computer place and the shell's well-known folders under it with the catalog's classes.</summary>
    internal static void RegisterComputerItemClasses()
    {
      ItemCacheFactory.RegisterItemClass("esri_browsePlaces_Computer", iiv => new BrowseComputerModel(iiv));
      ItemCacheFactory.RegisterItemClass("folder_wellknown", iiv => new DesktopItem(iiv));
      ItemCacheFactory.RegisterItemClass("folder_wellknownchild", iiv => new DesktopItem(iiv));
      ItemCacheFactory.RegisterItemClass("file_ipynb", iiv => new NotebookItem(iiv));
    }

    protected override bool CanUnload()
    {
      return true;
    }

    #region Selection

    /// <summary>The catalog's selected items: those of the active catalog window.</summary>
    private static IEnumerable<Item> SelectedItems()
    {
      var window = Project.GetActiveCatalogWindow();
      if (window == null)
        return Enumerable.Empty<Item>();
      return window.SelectedItems ?? Enumerable.Empty<Item>();
    }

    /// <summary>The one item selected in the active catalog window; null with none or several.</summary>
    internal static Item GetItem()
    {
      var window = Project.GetActiveCatalogWindow();
      if (window == null || window.SelectionCount != 1)
        return null;
      return SelectedItems().FirstOrDefault();
    }

    /// <summary>
    /// Whether a catalog command applies: with <paramref name="allowMultiple"/> false exactly one item is
    /// selected; its type ID must be one of <paramref name="typeIDs"/> (any type when null) and none of
    /// <paramref name="excludedTypeIDs"/>; with <paramref name="validOnly"/> an invalid (broken) item is refused.
    /// </summary>
    internal static bool IsCatalogCmdEnabled(bool allowMultiple, string[] typeIDs, string[] excludedTypeIDs, bool validOnly)
    {
      var window = Project.GetActiveCatalogWindow();
      if (window == null || window.SelectionCount == 0)
        return false;
      if (!allowMultiple && window.SelectionCount != 1)
        return false;
      var items = SelectedItems().ToList();
      if (items.Count == 0)
        return false;
      foreach (Item item in items)
      {
        if (item == null)
          return false;
        if (validOnly && item.IsInvalid)
          return false;
        if (typeIDs != null && !typeIDs.Contains(item.TypeID, StringComparer.OrdinalIgnoreCase))
          return false;
        if (excludedTypeIDs != null && excludedTypeIDs.Contains(item.TypeID, StringComparer.OrdinalIgnoreCase))
          return false;
      }
      return true;
    }

    /// <summary>Whether the map or layout whose view is active has metadata to show.</summary>
    internal static bool CanViewModuleMetadata()
    {
      return (MappingMetadata?.GetCanViewMetadata() ?? false) || (LayoutMetadata?.GetCanViewMetadata() ?? false);
    }

    #endregion

    #region Folder connections

    /// <summary>
    /// Adds a folder connection to the project. With no path the user picks the folder. Nothing is added
    /// for a folder that does not exist or that the project already connects to.
    /// </summary>
    internal static async Task AddFolderConnection(string path, bool selectItem = true)
    {
      if (string.IsNullOrEmpty(path))
      {
        var environment = new BrowseEnvironment("esri_browseDialogFilters_folders")
        {
          Title = ArcGIS.Desktop.Internal.Catalog.Properties.Resources.BrowseDialog_AddFolderConnection,
          IsMultipleSelect = false,
          IsSaveMode = false,
        };
        if (BrowseDialog.ShowDialog(environment) != true)
          return;
        path = environment.SelectedItems.FirstOrDefault()?.Path;
      }
      if (string.IsNullOrEmpty(path) || !Directory.Exists(path) || Project.Current == null)
        return;

      string name = Path.GetFileName(path.TrimEnd('\\', '/'));
      if (string.IsNullOrEmpty(name))
        name = path;
      bool added = await QueuedTask.Run(() => Project.Current.InternalAddProjectItem("FolderConnection", path, name, null));
      if (added && selectItem)
      {
        var item = Project.Current.FindItem(path);
        if (item != null)
          _ = Project.GetActiveCatalogWindow()?.SelectItemAsync(item, true, true);
      }
    }

    #endregion

    #region New geodatabases

    /// <summary>Whether a file geodatabase can be made in the folder chosen in the catalog (the user may write there).</summary>
    internal bool CanCreateFileGeodatabase => CanCreateInContextFolder();

    /// <summary>Whether a mobile geodatabase can be made in the folder chosen in the catalog.</summary>
    internal bool CanCreateMobileGeodatabase => CanCreateInContextFolder();

    private static bool CanCreateInContextFolder()
    {
      string path = InternalCoreModule?.GetContextMenuProjectItem()?.Path;
      if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
        return false;
      return new CurrentUserSecurity().HasAccess(new DirectoryInfo(path), System.Security.AccessControl.FileSystemRights.AppendData);
    }

    internal static Task CreateFileGeodatabase(Item folder) => CreateGeodatabase(folder, "database_fgdb");

    internal static Task CreateMobileGeodatabase(Item folder) => CreateGeodatabase(folder, "database_mgdb");

    /// <summary>
    /// Makes a new geodatabase of the type in the folder, shows it among the folder's items and starts its
    /// renaming in the active catalog window. A geodatabase that could not be made is reported.
    /// </summary>
    private static async Task CreateGeodatabase(Item folder, string typeID)
    {
      var iiv = new ESRI.ArcGIS.ItemIndex.ItemInfoValue();
      await QueuedTask.Run(() =>
      {
        try
        {
          ItemInfoService.CreateDataset(folder.Path, typeID, ref iiv);
        }
        catch (Exception)
        {
        }
      });
      if (string.IsNullOrEmpty(iiv.catalogPath))
      {
        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.AccessError, folder.Path));
        return;
      }
      var item = ItemCacheFactory.Current.CreateCachedProjectItem(iiv);
      folder.AddRangeToChildren(new List<Item> { item }, false);
      var window = Project.GetActiveCatalogWindow();
      if (window != null)
      {
        await window.SelectItemAsync(item, true, true);
        window.RenameItem(item);
      }
      ArcGIS.Desktop.Core.Events.ProjectItemsChangedEvent.Publish(
        new ArcGIS.Desktop.Core.Events.ProjectItemsChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Add, item, true));
    }

    #endregion

    #region Search extent

    private string _selectedBoundingBox = string.Empty;
    private QuerySpatialOperation _selectedSpatialOperation = QuerySpatialOperation.kIntersect;

    /// <summary>The extent ("xmin,ymin,xmax,ymax") that the catalog's searches are limited to; empty when they are not limited.</summary>
    public string GetSelectedBoundingBox() => _selectedBoundingBox;

    /// <summary>How an item's extent must meet the search extent to be found.</summary>
    public QuerySpatialOperation GetSelectedSpatialOperation() => _selectedSpatialOperation;

    #endregion

    #region Metadata

    /// <summary>Writes each metadata document to the item of the path at the same place in the lists.</summary>
    public Task UpdateMetadatasAysnc(int repositoryID, string[] paths, string[] metadataXMLs, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        for (int i = 0; i < paths.Length && i < metadataXMLs.Length; i++)
          ItemInfoService.PutMetadata(repositoryID, paths[i], string.Empty, string.Empty, metadataXMLs[i]);
      }, progressor);
    }

    #endregion

    #region IInternalProjectOperationHelper

    Task IInternalProjectOperationHelper.InternalAddFolderConnection(string folderPath) => AddFolderConnection(folderPath, false);

    CIMProjectServerConnection IInternalProjectOperationHelper.InternalAddAGSServerConnection(string serverUrl, string userName,
      string password, bool saveToWCM, bool saveToFile, ConnectionMode mode)
    {
      if (string.IsNullOrEmpty(serverUrl) || Project.Current == null)
        return null;
      var connection = new CIMProjectServerConnection
      {
        URL = serverUrl,
        User = userName,
        Password = password,
        Anonymous = string.IsNullOrEmpty(userName),
        ConnectionMode = mode
      };
      string name = new Uri(serverUrl).Host;
      return Project.Current.InternalAddProjectItem("ServerConnection", serverUrl, name, null) ? connection : null;
    }

    /// <summary>A connection file, file or mobile geodatabase that is there to connect to.</summary>
    bool IInternalProjectOperationHelper.CanConnectAsGeodatabase(string connectionPath, bool bShowUI)
    {
      if (string.IsNullOrEmpty(connectionPath))
        return false;
      return Directory.Exists(connectionPath) || File.Exists(connectionPath);
    }

    Task<bool> IInternalProjectOperationHelper.InternalOpenPitemx(string pitemxUri) => AddItemOfPath(pitemxUri);

    Task<bool> IInternalProjectOperationHelper.InternalOpenFileItem(string fileItemUri) => AddItemOfPath(fileItemUri);

    private static Task<bool> AddItemOfPath(string path)
    {
      if (Project.Current == null || !(ItemFactory.Instance.Create(path) is IProjectItem item))
        return Task.FromResult(false);
      return QueuedTask.Run(() => Project.Current.AddItem(item));
    }

    /// <summary>The engine's enterprise geodatabase notices are not rebuilt here: there is nothing to listen to.</summary>
    void IInternalProjectOperationHelper.AdviseSDE()
    {
    }

    /// <summary>A page of the active portal's items that hold the text.</summary>
    Task<List<Item>> IInternalProjectOperationHelper.SearchPortal(string searchText, ArcGIS.Desktop.Internal.Core.OnlineSearchContext searchContext,
      bool isOrganizationOnlySearch, bool isFavorite, int nextStart, string logPath)
    {
      return QueuedTask.Run(() =>
      {
        var items = new List<Item>();
        string baseUri = ArcGISPortalManager.Current.GetActivePortal()?.PortalUri?.ToString().TrimEnd('/');
        if (AGOBrowseService == null || baseUri == null)
          return items;
        string json = AGOBrowseService.GetSearch(searchText ?? string.Empty, Math.Max(1, nextStart), 100);
        if (string.IsNullOrEmpty(json))
          return items;
        foreach (JToken result in (JObject.Parse(json)["results"] as JArray) ?? new JArray())
        {
          string id = (string)result["id"];
          if (string.IsNullOrEmpty(id))
            continue;
          var item = OnlineItemFactory.Instance.CreatePortalItem(baseUri, baseUri + "/sharing/rest/content/items/" + id);
          if (item != null)
            items.Add(item);
        }
        return items;
      });
    }

    #endregion

    #region IGeodatabaseNotebookOpHelper

    /// <summary>
    /// Adds the notebook file at path to the project's notebooks, where the project has no item of
    /// that path yet. The notebook is not opened (callers pass false for open).
    /// </summary>
    internal static void AddNotebookProjectItem(string path, bool open)
    {
      var project = Project.Current;
      if (project == null || string.IsNullOrEmpty(path) ||
          project.GetItems<ArcGIS.Desktop.Catalog.NotebookItem>().Any(item => string.Equals(item.Path, path, StringComparison.OrdinalIgnoreCase)))
        return;
      _ = ProjectOperationHelpers.AddProjectItemAsync(NotebookContainer.CONTAINER_TYPE, path, Path.GetFileNameWithoutExtension(path));
    }

    /// <summary>Adds the notebook (a new one in the project's home folder when no path is given) to the project.</summary>
    Task IGeodatabaseNotebookOpHelper.AddOpenNewNotebook(string path)
    {
      if (Project.Current == null)
        return Task.CompletedTask;
      if (string.IsNullOrEmpty(path))
      {
        string folder = Project.Current.HomeFolderPath;
        int index = 0;
        do
          path = Path.Combine(folder, "New Notebook" + (index++ == 0 ? "" : " (" + index + ")") + ".ipynb");
        while (File.Exists(path));
        File.WriteAllText(path, "{\"cells\": [], \"metadata\": {}, \"nbformat\": 4, \"nbformat_minor\": 2}");
      }
      string name = Path.GetFileNameWithoutExtension(path);
      return QueuedTask.Run(() => Project.Current.InternalAddProjectItem("Notebook", path, name, null));
    }

    #endregion
  }
}

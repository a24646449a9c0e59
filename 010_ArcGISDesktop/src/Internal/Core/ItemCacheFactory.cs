using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// The item cache of the catalog: one item per catalog path (or id), the browse-tree nodes that
  /// show it, the browse places (project, portal, computer, favorites ...), the project's item
  /// containers, and the views (clients) that are told when items are added, removed, renamed or
  /// loaded.
  /// </summary>
  public partial class ItemCacheFactory
  {
    /// <summary>The category of the configuration whose components are the project's item containers.</summary>
    internal const string ProjectContainersCategory = "esri_core_projectContainers";

    private static readonly Lazy<ItemCacheFactory> _current = new Lazy<ItemCacheFactory>(() => new ItemCacheFactory());

    private readonly object _lock = new object();
    private readonly Dictionary<string, CachedItem> _cache = new Dictionary<string, CachedItem>(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<Item, List<GraphItem>> _graphItems = new Dictionary<Item, List<GraphItem>>();
    private readonly List<IItemBrokerClient> _clients = new List<IItemBrokerClient>();
    private readonly HashSet<string> _customTypeIDs = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    private Dictionary<string, IProjectItemContainer> _containers;
    private GraphItem _projectGraphItem, _onlineGraphItem, _computerGraphItem, _rasterFunctionsGraphItem;
    private GraphItem _favoritesRootGraphItem, _favoritesGraphItem, _systemFavoritesGraphItem;

    public static ItemCacheFactory Current => _current.Value;

    #region Places

    internal GraphItem ProjectGraphItem => _projectGraphItem ??= CreateGraphItem(ItemPlace.CreateProjectItemPlace(), null);

    internal GraphItem OnlineGraphItem => _onlineGraphItem ??= CreateGraphItem(ItemPlace.CreateOnlineItemPlace(), null);

    internal GraphItem ComputerGraphItem => _computerGraphItem ??= CreateGraphItem(ItemPlace.CreateComputerItemPlace(), null);

    internal GraphItem RasterFunctionsGraphItem => _rasterFunctionsGraphItem ??= CreateGraphItem(ItemPlace.CreateRasterFunctionsItemPlace(), null);

    internal GraphItem FavoritesRootGraphItem => _favoritesRootGraphItem ??= CreateGraphItem(FavoritesRootPlace.CreateFavoritesRootItemPlace(), null);

    internal GraphItem FavoritesGraphItem => _favoritesGraphItem ??= CreateGraphItem(FavoritesPlace.CreateFavoritesItemPlace(), FavoritesRootGraphItem);

    internal GraphItem SystemFavoritesGraphItem => _systemFavoritesGraphItem ??= CreateGraphItem(SystemFavoritesPlace.CreateSystemFavoritesItemPlace(), FavoritesRootGraphItem);

    /// <summary>Builds the favorites place anew (its items are read again from the favorites file).</summary>
    internal void ResetFavoriteItemPlace()
    {
      if (_favoritesGraphItem != null)
        Forget(_favoritesGraphItem);
      _favoritesGraphItem = null;
    }

    internal void ResetSystemFavoriteItemPlace()
    {
      if (_systemFavoritesGraphItem != null)
        Forget(_systemFavoritesGraphItem);
      _systemFavoritesGraphItem = null;
    }

    #endregion

    #region Clients

    internal void Register(IItemBrokerClient client)
    {
      lock (_lock)
        if (!_clients.Contains(client))
          _clients.Add(client);
    }

    internal void UnRegister(IItemBrokerClient client)
    {
      lock (_lock)
        _clients.Remove(client);
    }

    private void Tell(Action<IItemBrokerClient> action)
    {
      IItemBrokerClient[] clients;
      lock (_lock)
        clients = _clients.ToArray();
      foreach (IItemBrokerClient client in clients)
        action(client);
    }

    private void TellEach(Item item, Action<IItemBrokerClient, GraphItem> action)
    {
      foreach (GraphItem graphItem in GetGraphItems(item))
        Tell(c => action(c, graphItem));
    }

    #endregion

    #region Items

    /// <summary>The key of an item in the cache: its catalog path, else its id, with its type.</summary>
    internal string ComputeKey(ItemInfoValue iiv)
    {
      string where = !string.IsNullOrEmpty(iiv.catalogPath) ? iiv.catalogPath : iiv.guid;
      if (string.IsNullOrEmpty(where))
        return null;
      return where.TrimEnd('\\', '/') + "|" + (iiv.typeID ?? string.Empty);
    }

    /// <summary>
    /// The item of an information record: the cached one when there is one, else a new item that is
    /// cached (unless <paramref name="addToCache"/> is false or the kind of item keeps out of the cache).
    /// </summary>
    public Item CreateCachedProjectItem(ItemInfoValue iiv, bool addToCache = true)
    {
      string key = ComputeKey(iiv);
      lock (_lock)
      {
        if (key != null && _cache.TryGetValue(key, out CachedItem cached))
          return cached.Item;
      }
      Item item = CreateItem(iiv);
      if (addToCache && key != null && !item.BlockFromCache)
      {
        lock (_lock)
        {
          if (_cache.TryGetValue(key, out CachedItem cached))
            return cached.Item;
          _cache[key] = new CachedItem(item);
        }
      }
      return item;
    }

    private static readonly Dictionary<string, Func<ItemInfoValue, Item>> _itemClasses = new Dictionary<string, Func<ItemInfoValue, Item>>(StringComparer.OrdinalIgnoreCase);

    /// <summary>Lets an extension make the items of a type id with its own class (the catalog's portal places, groups and folders, the workflow connections).</summary>
    public static void RegisterItemClass(string typeID, Func<ItemInfoValue, Item> create)
    {
      lock (_itemClasses)
        _itemClasses[typeID] = create;
    }

    private static Item CreateItem(ItemInfoValue iiv)
    {
      Func<ItemInfoValue, Item> create = null;
      lock (_itemClasses)
        if (iiv.typeID != null)
          _itemClasses.TryGetValue(iiv.typeID, out create);
      if (create != null)
        return create(iiv);
      if (!string.IsNullOrEmpty(iiv.catalogPath) && string.Equals(iiv.typeID, "folder_general", StringComparison.OrdinalIgnoreCase)
          && Directory.Exists(iiv.catalogPath))
        iiv.isContainer = "true";
      // The portal's items, folders and groups carry what the portal says of them.
      if (iiv.typeID?.StartsWith("portal_", StringComparison.OrdinalIgnoreCase) == true)
        return new ArcGIS.Desktop.Core.Portal.OnlineItem(iiv);
      return new Item(iiv);
    }

    /// <summary>Marks the record of a file that an add-in's item type claims (its type is the add-in's).</summary>
    internal static void EstablishCustomItem(ref ItemInfoValue iiv)
    {
      if (!string.IsNullOrEmpty(iiv.typeID) && Current._customTypeIDs.Contains(iiv.typeID))
        iiv.isContainer = iiv.isContainer ?? "false";
    }

    internal void ClearCustomItems()
    {
      lock (_lock)
        _customTypeIDs.Clear();
    }

    internal Item FindItemInCache(string path)
    {
      if (string.IsNullOrEmpty(path))
        return null;
      string prefix = path.TrimEnd('\\', '/') + "|";
      lock (_lock)
        return _cache.FirstOrDefault(e => e.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)).Value?.Item;
    }

    internal Item GetItem(string path) => FindItemInCache(path);

    /// <summary>The cached item of a database or folder a folder connection holds.</summary>
    internal Item GetFolderConnectionProjectItemFromCache(string path, string typeID)
    {
      string key = ComputeKey(new ItemInfoValue { catalogPath = path, typeID = typeID });
      lock (_lock)
        return key != null && _cache.TryGetValue(key, out CachedItem cached) ? cached.Item : null;
    }

    /// <summary>Takes a newer record of a cached item (a new title, a new thumbnail ...) and tells the views.</summary>
    internal void UpdateItemInfo(ItemInfoValue iiv)
    {
      string key = ComputeKey(iiv);
      CachedItem cached;
      lock (_lock)
        if (key == null || !_cache.TryGetValue(key, out cached))
          return;
      cached.Item.SetItemInfoValue(iiv);
      TellEach(cached.Item, (c, g) => c.OnItemInfoUpdated(g));
    }

    /// <summary>Re-keys a cached item whose path changed (a network path saved in another form).</summary>
    internal void FixCachedItem(GraphItem graphItem)
    {
      Item item = graphItem?.CacheItem;
      if (item == null)
        return;
      lock (_lock)
      {
        foreach (string key in _cache.Where(e => e.Value.Item == item).Select(e => e.Key).ToList())
          _cache.Remove(key);
        string newKey = ComputeKey(item.ItemInfoValue);
        if (newKey != null)
          _cache[newKey] = new CachedItem(item);
      }
    }

    /// <summary>
    /// Removes an item: from its parents' children (with <paramref name="removeFromCatalog"/>), from the
    /// favorites and the views (with <paramref name="notify"/>), and from the cache (with <paramref name="removeFromCache"/>).
    /// </summary>
    internal void RemoveItem(Item item, bool removeFromCatalog, bool recursive, bool notify, bool removeFromCache = true)
    {
      if (item == null)
        return;
      GraphItem[] graphItems = GetGraphItems(item).ToArray();
      if (removeFromCatalog)
        foreach (GraphItem graphItem in graphItems)
          graphItem.Parent?.CacheItem.RemoveChild(item);
      if (recursive)
        foreach (Item child in item.GetChildren())
          RemoveItem(child, removeFromCatalog, true, notify, removeFromCache);
      if (notify && graphItems.Length > 0)
        Tell(c => c.OnItemsRemoved(graphItems));
      foreach (GraphItem graphItem in graphItems)
        graphItem.Parent?.RemoveChild(graphItem);
      lock (_lock)
      {
        _graphItems.Remove(item);
        if (removeFromCache)
          foreach (string key in _cache.Where(e => e.Value.Item == item).Select(e => e.Key).ToList())
            _cache.Remove(key);
      }
    }

    /// <summary>An item whose data was deleted: it leaves the catalog, the views and the cache.</summary>
    internal void ItemDeleted(Item item) => RemoveItem(item, true, true, true, true);

    internal void ChildrenRemoved(Item parent, IEnumerable<Item> children)
    {
      foreach (Item child in children.ToList())
        RemoveItem(child, false, false, true, false);
    }

    /// <summary>Empties the cache (a project closes).</summary>
    internal void Reset()
    {
      lock (_lock)
      {
        _cache.Clear();
        _graphItems.Clear();
        _containers = null;
      }
      _projectGraphItem = null;
      Tell(c => c.OnReset(null));
    }

    /// <summary>The item's children are fetched anew next time.</summary>
    internal void ResetItem(Item item)
    {
      item.ClearChildren();
      foreach (GraphItem graphItem in GetGraphItems(item))
        graphItem.IsLoaded = false;
      TellEach(item, (c, g) => c.OnReset(g));
    }

    internal void SetContextMenu(Item item, string typeID) => item.SetContextMenuID(typeID);

    /// <summary>
    /// A file whose type became known: the cached item of that type takes its place (keeping the
    /// views' nodes), or the item itself is cached under its new type. Gives back the item to use.
    /// </summary>
    internal Item NotifyItemsTypeIDChanged(Item item)
    {
      string key = ComputeKey(item.ItemInfoValue);
      Item result = item;
      lock (_lock)
      {
        foreach (string oldKey in _cache.Where(e => e.Value.Item == item).Select(e => e.Key).ToList())
          _cache.Remove(oldKey);
        if (key != null)
        {
          if (_cache.TryGetValue(key, out CachedItem cached) && cached.Item != item)
            result = cached.Item;
          else
            _cache[key] = new CachedItem(item);
        }
        if (result != item && _graphItems.TryGetValue(item, out List<GraphItem> nodes))
        {
          _graphItems.Remove(item);
          foreach (GraphItem node in nodes)
            node.CacheItem = result;
          if (!_graphItems.TryGetValue(result, out List<GraphItem> resultNodes))
            _graphItems[result] = resultNodes = new List<GraphItem>();
          resultNodes.AddRange(nodes);
        }
      }
      List<GraphItem> changed = GetGraphItems(result).ToList();
      if (changed.Count > 0)
        Tell(c => c.OnTypeIDChanged(changed));
      return result;
    }

    #endregion

    #region Graph items

    internal GraphItem CreateGraphItem(Item item, GraphItem parent = null)
    {
      var graphItem = new GraphItem(item, parent);
      lock (_lock)
      {
        if (!_graphItems.TryGetValue(item, out List<GraphItem> nodes))
          _graphItems[item] = nodes = new List<GraphItem>();
        nodes.Add(graphItem);
      }
      return graphItem;
    }

    /// <summary>The nodes that show the item.</summary>
    internal List<GraphItem> GetGraphItems(Item item)
    {
      if (item == null)
        return new List<GraphItem>();
      lock (_lock)
        return _graphItems.TryGetValue(item, out List<GraphItem> nodes) ? nodes.ToList() : new List<GraphItem>();
    }

    private void Forget(GraphItem graphItem)
    {
      foreach (GraphItem child in graphItem.GetExistingChildren())
        Forget(child);
      lock (_lock)
        if (_graphItems.TryGetValue(graphItem.CacheItem, out List<GraphItem> nodes))
          nodes.Remove(graphItem);
    }

    internal void NotifyItemsAdded(GraphItem parent, GraphItem[] children, int index, bool browsingFilesMode) =>
      Tell(c => c.OnItemsAdded(parent, children, index, browsingFilesMode));

    internal void NotifyChildrenRefreshed(GraphItem parent, GraphItem[] children) => Tell(c => c.OnChildrenRefreshed(parent, children));

    internal void NotifyGraphItemLoaded(GraphItem graphItem) => Tell(c => c.OnItemLoaded(graphItem, false));

    internal void NotifyItemLoaded(Item item) => TellEach(item, (c, g) => c.OnItemLoaded(g, false));

    internal void NotifyItemPartiallyLoaded(Item item) => TellEach(item, (c, g) => c.OnItemPartiallyLoaded(g));

    /// <summary>Children that were already loaded were shown again (only their order may differ).</summary>
    internal void NotifyItemsLoaded(Item item, BrowseConcerns concerns) => TellEach(item, (c, g) => c.OnItemLoaded(g, true));

    internal void NotifyItemsRefresh(GraphItem graphItem) => Tell(c => c.OnRefresh(graphItem));

    internal void NotifyItemsRenamed(GraphItem graphItem) => Tell(c => c.OnRenamed(graphItem));

    /// <summary>The item was renamed: each of its graph items is told.</summary>
    public void NotifyItemsRenamed(Item item) => TellEach(item, (c, g) => c.OnRenamed(g));

    internal void NotifyItemsClearRename(GraphItem graphItem) => Tell(c => c.OnClearRename(graphItem));

    internal void NotifyItemsCut(GraphItem graphItem) => Tell(c => c.OnCut(graphItem));

    internal void NotifyClearCutModeItems(GraphItem graphItem) => Tell(c => c.OnClearCutMode(graphItem));

    internal void NotifyItemDefaultStatusChanaged(Item item) => TellEach(item, (c, g) => c.OnItemDefaulted(g));

    internal void NotifyItemInValidStateChanaged(Item item) => TellEach(item, (c, g) => c.OnItemNowInvalid(g));

    internal void NotifyItemsPersistenceUpdated(Item item) => TellEach(item, (c, g) => c.OnItemPersisted(g));

    /// <summary>A project item was added: the views of the project's folders that show its data show it as held by the project.</summary>
    internal void UpdateFoldersContainer(Item projectItem) => NotifyItemsPersistenceUpdated(projectItem);

    internal void NotifyItemChanged(Item item) => TellEach(item, (c, g) => c.OnItemInfoUpdated(g));

    internal void RenameAlias(Item item) => TellEach(item, (c, g) => c.OnRenamedAlias(g));

    /// <summary>Renames the item's data; false when the item cannot be renamed or the rename failed.</summary>
    internal async Task<bool> RenameItemAsync(Item item, string newName)
    {
      if (!(item is IProjectItemRename rename) || string.IsNullOrEmpty(newName))
        return false;
      string oldName = item.Name;
      try
      {
        await rename.RenameAsync(newName);
      }
      catch
      {
        return false;
      }
      if (item.Name == oldName && !string.Equals(oldName, newName))
        return false;
      TellEach(item, (c, g) => c.OnRenamed(g));
      return true;
    }

    internal bool RenameItem(Item item, string newName) => RenameItemAsync(item, newName).GetAwaiter().GetResult();

    /// <summary>An item whose data was renamed outside (its name and path already updated): the views show the new name.</summary>
    internal void RenameItem(Item item) => TellEach(item, (c, g) => c.OnRenamed(g));

    internal Task RenameAliasItemAsync(Item item, string alias)
    {
      item.Alias = alias;
      RenameAlias(item);
      return Task.CompletedTask;
    }

    /// <summary>The items cached under a renamed folder move to the new folder's path.</summary>
    internal void RenameFolderProjectItems(string oldFolderPath, string newFolderPath)
    {
      if (string.IsNullOrEmpty(oldFolderPath) || string.IsNullOrEmpty(newFolderPath))
        return;
      string oldPrefix = oldFolderPath.TrimEnd('\\', '/');
      List<Item> moved = new List<Item>();
      lock (_lock)
      {
        foreach (var entry in _cache.Where(e => e.Key.StartsWith(oldPrefix, StringComparison.OrdinalIgnoreCase)).ToList())
        {
          Item item = entry.Value.Item;
          ItemInfoValue iiv = item.ItemInfoValue;
          iiv.catalogPath = newFolderPath.TrimEnd('\\', '/') + iiv.catalogPath.Substring(oldPrefix.Length);
          if (!string.IsNullOrEmpty(iiv.physicalPath) && iiv.physicalPath.StartsWith(oldPrefix, StringComparison.OrdinalIgnoreCase))
            iiv.physicalPath = newFolderPath.TrimEnd('\\', '/') + iiv.physicalPath.Substring(oldPrefix.Length);
          item.SetItemInfoValue(iiv);
          _cache.Remove(entry.Key);
          _cache[ComputeKey(iiv)] = entry.Value;
          moved.Add(item);
        }
      }
      foreach (Item item in moved)
        TellEach(item, (c, g) => c.OnRenamed(g));
    }

    /// <summary>Fetches the children of a folder connection again.</summary>
    internal Task RefreshFolderConnection(string path)
    {
      Item item = FindItemInCache(path);
      if (item == null)
        return Task.CompletedTask;
      return Task.WhenAll(GetGraphItems(item).Select(g => g.ReloadAsync(BrowseConcerns.Refresh)));
    }

    /// <summary>Fetches the signed-in user's online content again (after a share added to it).</summary>
    internal Task RefreshOnlineUserContent() => OnlineGraphItem.ReloadAsync(BrowseConcerns.Refresh);

    /// <summary>The parent folder (id, title) of an online item, read from the online place's loaded children.</summary>
    internal Tuple<string, string> GetOnlineItemParentFolderInfo(string guid)
    {
      if (string.IsNullOrEmpty(guid) || _onlineGraphItem == null)
        return null;
      var pending = new Queue<GraphItem>(_onlineGraphItem.GetExistingChildren());
      while (pending.Count > 0)
      {
        GraphItem node = pending.Dequeue();
        foreach (GraphItem child in node.GetExistingChildren())
        {
          if (string.Equals(child.CacheItem.Guid, guid, StringComparison.OrdinalIgnoreCase))
            return Tuple.Create(node.CacheItem.Guid, node.CacheItem.Title);
          pending.Enqueue(child);
        }
      }
      return null;
    }

    #endregion

    #region Project item containers

    private Dictionary<string, IProjectItemContainer> Containers
    {
      get
      {
        if (_containers != null)
          return _containers;
        var containers = new Dictionary<string, IProjectItemContainer>(StringComparer.OrdinalIgnoreCase);
        foreach (ComponentElement element in Categories.GetComponentElements(ProjectContainersCategory))
        {
          try
          {
            if (element.CreateComponent() is IProjectItemContainer container)
              containers[element.ReadAttribute("type") ?? container.ComponentType ?? element.ID] = container;
          }
          catch (Exception)
          {
            // A container whose assembly cannot load is left out.
          }
        }
        return _containers = containers;
      }
    }

    internal IEnumerable<IProjectItemContainer> ProjectItemContainers => Containers.Values.OrderBy(c => c.ContainerSortOrder).ToArray();

    internal IProjectItemContainer GetProjectItemContainer(string key) =>
      key != null && Containers.TryGetValue(key, out IProjectItemContainer container) ? container : null;

    /// <summary>The container of the key, or the one whose component type is the key.</summary>
    internal IProjectItemContainer GetProjectItemContainer2(string key) =>
      GetProjectItemContainer(key) ?? Containers.Values.FirstOrDefault(c => string.Equals(c.ComponentType, key, StringComparison.OrdinalIgnoreCase));

    internal bool ExistsProjectItemContainer(string key) => GetProjectItemContainer(key) != null;

    internal bool ExistsProjectItemPath(string path) => Containers.Values.Any(c => c[path] != null);

    internal IProjectItemContainer FolderContainer => GetProjectItemContainer("FolderConnection");

    /// <summary>The container that holds the node's item (the nearest container above it).</summary>
    internal static IProjectItemContainer GetContainer(GraphItem graphItem)
    {
      for (GraphItem node = graphItem; node != null; node = node.Parent)
        if (node.CacheItem is IProjectItemContainer container)
          return container;
      return null;
    }

    /// <summary>The key of the container that holds items of the type.</summary>
    internal string GetContainerType(string typeID)
    {
      if (string.IsNullOrEmpty(typeID))
        return null;
      foreach (var entry in Containers)
        if (((IEnumerable<Item>)entry.Value.Where(i => string.Equals(i.TypeID, typeID, StringComparison.OrdinalIgnoreCase))).Any())
          return entry.Key;
      return null;
    }

    /// <summary>Makes an item of a project container from the project's record of it.</summary>
    internal IProjectItem CreateProjectContainerChildItem(string name, string path, string containerType, string data)
    {
      IProjectItemContainer container = GetProjectItemContainer(containerType);
      Item item = container?.CreateItem(name, path, containerType, data);
      if (item != null)
        item.ContainerType = containerType;
      return item as IProjectItem;
    }

    /// <summary>The default folder moved: the folder container lists its items again.</summary>
    internal void UpdateDefaultFolderParent(string defaultFolderPath)
    {
      IProjectItemContainer folders = FolderContainer;
      if (folders is Item item)
      {
        foreach (Item child in item.GetChildren())
          child.IsDefault = string.Equals(child.Path, defaultFolderPath, StringComparison.OrdinalIgnoreCase);
        foreach (Item child in item.GetChildren())
          NotifyItemDefaultStatusChanaged(child);
      }
    }

    #endregion
  }
}

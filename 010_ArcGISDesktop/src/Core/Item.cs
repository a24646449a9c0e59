using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// An item of the catalog: a project item, a file or folder, a portal item or a browse place.
  /// It holds the item's information record (name, path, type ...) and its children, which a
  /// container fetches when they are first asked for.
  /// </summary>
  public partial class Item : PropertyChangedBase, IItemInternal, IProjectItemConsolidation
  {
    protected internal ItemInfoValue _itemInfoValue;
    private readonly List<Item> _children = new List<Item>();
    private readonly object _childrenLock = new object();
    private bool _fetched;
    private string _contextMenuID;
    private string _cimItemState;

    protected Item() : this(new ItemInfoValue()) { }

    protected internal Item(string name, string path, string type)
      : this(new ItemInfoValue { name = name, title = name, catalogPath = path, type = type, typeID = type })
    { }

    protected internal Item(ItemInfoValue iiv)
    {
      _itemInfoValue = iiv;
    }

    #region Creation

    /// <summary>Makes the item of an information record (the cached one when the record's item is cached).</summary>
    internal static Item Create(ItemInfoValue iiv) => ItemCacheFactory.Current.CreateCachedProjectItem(iiv);

    /// <summary>Makes the item of a path on disk; null when nothing lies there.</summary>
    internal static Item CreateFromPath(string path)
    {
      if (string.IsNullOrEmpty(path) || !(File.Exists(path) || Directory.Exists(path)))
        return null;
      bool isFolder = Directory.Exists(path);
      var iiv = new ItemInfoValue
      {
        name = System.IO.Path.GetFileName(path.TrimEnd('\\', '/')),
        catalogPath = path,
        physicalPath = path,
        isContainer = isFolder ? "true" : "false",
        typeID = isFolder ? "folder_general" : "file_general",
        type = isFolder ? "Folder" : System.IO.Path.GetExtension(path)
      };
      iiv.title = iiv.name;
      return Create(iiv);
    }

    #endregion

    #region Information

    internal ItemInfoValue ItemInfoValue => _itemInfoValue;

    ItemInfoValue IItemInternal.ItemInfoValue => _itemInfoValue;

    /// <summary>The record itself, for callers that change it in place.</summary>
    internal ref ItemInfoValue GetItemInfoValue() => ref _itemInfoValue;

    /// <summary>Takes a newer information record of the same item.</summary>
    internal void SetItemInfoValue(ItemInfoValue iiv) => _itemInfoValue = iiv;

    public virtual string Name
    {
      get => string.IsNullOrEmpty(_itemInfoValue.name) ? _itemInfoValue.title : _itemInfoValue.name;
      protected internal set => _itemInfoValue.name = value;
    }

    public virtual string Path
    {
      get => _itemInfoValue.catalogPath;
      protected set => _itemInfoValue.catalogPath = value;
    }

    /// <summary>Sets the item's path (after the item was renamed or moved).</summary>
    internal void InternalSetPath(string path) => Path = path;

    public string Title
    {
      get => string.IsNullOrEmpty(_itemInfoValue.title) ? Name : _itemInfoValue.title;
      set => _itemInfoValue.title = value;
    }

    public string Type
    {
      get => _itemInfoValue.type;
      protected set => _itemInfoValue.type = value;
    }

    /// <summary>The item's summary (its snippet).</summary>
    public string Summary => _itemInfoValue.snippet;

    public string TypeID
    {
      get => _itemInfoValue.typeID;
      internal set => _itemInfoValue.typeID = value;
    }

    public string ID { get; protected internal set; }

    public string Guid => _itemInfoValue.guid;

    public string Url => _itemInfoValue.url;

    public string PhysicalPath
    {
      get => string.IsNullOrEmpty(_itemInfoValue.physicalPath) ? Path : _itemInfoValue.physicalPath;
      protected internal set => _itemInfoValue.physicalPath = value;
    }

    public string TypeKeywords => _itemInfoValue.typeKeywords;

    public string CreatedTime => _itemInfoValue.lastModifiedTime;

    protected internal virtual string DisplayType
    {
      get => _displayType ?? (string.IsNullOrEmpty(_itemInfoValue.typeInfo) ? _itemInfoValue.type : _itemInfoValue.typeInfo);
      set => _displayType = value;
    }
    private string _displayType;

    public string Alias { get; set; }

    /// <summary>The key of the project container the item belongs to ("Map", "GDB", "FolderConnection" ...).</summary>
    public string ContainerType { get; set; }

    /// <summary>The path of the item within its container, used to match search results.</summary>
    internal string ContainerPath { get; set; }

    /// <summary>Items of the same kind share a cache ID; a place built anew gets a new one.</summary>
    internal string CacheID { get; set; }

    public virtual bool IsContainer
    {
      get => string.Equals(_itemInfoValue.isContainer, "true", StringComparison.OrdinalIgnoreCase);
      internal set => _itemInfoValue.isContainer = value ? "true" : "false";
    }

    /// <summary>True for the project's default geodatabase, toolbox or home folder.</summary>
    public bool IsDefault { get; protected internal set; }

    /// <summary>True when the item's data can no longer be found (it is shown broken).</summary>
    public bool IsInvalid { get; set; }

    internal FavoriteStates FavoriteState { get; set; }

    internal long FileSize { get; set; }

    internal bool IsFetching { get; set; }

    internal bool IsFetchingCancelled { get; set; }

    /// <summary>Items that are shown in one browse only are not kept in the item cache.</summary>
    protected internal virtual bool BlockFromCache => false;

    protected internal virtual string ContextMenuID
    {
      get => _contextMenuID;
      set => _contextMenuID = value;
    }

    internal ContextMenu ListBoxContextMenu =>
      string.IsNullOrEmpty(ContextMenuID) ? null : FrameworkApplication.CreateContextMenu(ContextMenuID);

    string IItemInternal.DisplayType => DisplayType;

    void IItemInternal.SetGuid(string guid) => _itemInfoValue.guid = guid;

    void IItemInternal.SetID(string id) => ID = id;

    void IItemInternal.SetContextMenuID(string id)
    {
      // Second and later calls are ignored.
      if (_contextMenuID == null)
        _contextMenuID = id;
    }

    internal void SetContextMenuID(string id) => ((IItemInternal)this).SetContextMenuID(id);

    string IItemInternal.PathHint => Path ?? string.Empty;

    string IItemInternal.PropertiesXml { get; set; }

    /// <summary>Takes the item's state written by the project (its CIM project item).</summary>
    internal void Update(string cimProjectItemXml) => _cimItemState = cimProjectItemXml;

    string IItemInternal.GetCimItemState() => _cimItemState;

    public virtual bool HasDetails => _hasDetails;

    void IItemInternal.GetDetails() => GetDetailsAsync(true).Wait();

    BitmapSource IItemInternal.ThumbnailSource =>
      !string.IsNullOrEmpty(_itemInfoValue.thumbnailPath) && File.Exists(_itemInfoValue.thumbnailPath) ? new BitmapImage(new Uri(_itemInfoValue.thumbnailPath)) : null;

    InternalItemPopupInfo? IItemInternal.GetItemPopupInfo() => null;

    /// <summary>The path a broken item is repaired from (by default its own path).</summary>
    protected internal virtual string GetRepairPath() => Path;

    /// <summary>Points a broken item at a new path; true when the path exists.</summary>
    public virtual bool Repair(string newPath)
    {
      if (string.IsNullOrEmpty(newPath) || !(File.Exists(newPath) || Directory.Exists(newPath)))
        return false;
      Path = newPath;
      _itemInfoValue.physicalPath = newPath;
      IsInvalid = false;
      return true;
    }

    /// <summary>True when the item's name or title holds the (lower case) text searched for.</summary>
    internal bool SearchItem(string searchString)
    {
      if (string.IsNullOrEmpty(searchString))
        return true;
      return (Name ?? string.Empty).ToLower().Contains(searchString) || (Title ?? string.Empty).ToLower().Contains(searchString);
    }

    /// <summary>Searches the item's children (all levels when recursive) for the text, a page of results from <paramref name="start"/> at a time; the organization and filter choices belong to portal searches.</summary>
    protected internal virtual SearchResults Search(string text, int start, bool recursive, bool inOrganization = false, BrowseProjectFilter activeFilter = null)
    {
      var found = new List<Item>();
      var pending = new Queue<Item>(GetItemsCore(BrowseConcerns.Default));
      string lower = (text ?? string.Empty).ToLower();
      while (pending.Count > 0)
      {
        Item item = pending.Dequeue();
        if (item.SearchItem(lower))
          found.Add(item);
        if (recursive && item.IsContainer)
          foreach (Item child in item.GetItemsCore(BrowseConcerns.Default))
            pending.Enqueue(child);
      }
      int pageSize = Math.Max(1, ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.SearchResultsPageSize);
      int first = Math.Max(0, start);
      Item[] page = found.Skip(first).Take(pageSize).ToArray();
      return new SearchResults
      {
        Results = page,
        TotalCount = found.Count,
        NextStart = first + page.Length < found.Count ? first + page.Length : -1
      };
    }

    #endregion

    #region Children

    /// <summary>
    /// Fetches the children of the item. A folder on disk gets its files and folders; the kinds of
    /// items that hold other children override this.
    /// </summary>
    /// <summary>Fetches the next page of the children of a container that pages them (a portal place); nothing for the others.</summary>
    protected internal virtual void FetchMore()
    {
    }

    protected internal virtual void Fetch(BrowseConcerns concerns)
    {
      string path = PhysicalPath;
      if (!IsContainer || string.IsNullOrEmpty(path) || !Directory.Exists(path))
        return;
      ClearChildren();
      new Dragnet(this).GetFiles(path, ScanType.normal);
    }

    void IItemInternal.Fetch(BrowseConcerns concerns) => FetchChildren(concerns);

    private void FetchChildren(BrowseConcerns concerns)
    {
      IsFetching = true;
      IsFetchingCancelled = false;
      try
      {
        Fetch(concerns);
        _fetched = true;
      }
      finally
      {
        IsFetching = false;
      }
    }

    private IEnumerable<Item> GetItemsCore(BrowseConcerns concerns)
    {
      if (!_fetched || (concerns != null && concerns.IsRefresh))
        FetchChildren(concerns);
      return GetChildren();
    }

    IEnumerable<Item> IItemInternal.GetItems(BrowseConcerns concerns) => GetItemsCore(concerns);

    /// <summary>The item's children, fetched on first use.</summary>
    public IEnumerable<Item> GetItems() => GetItemsCore(null);

    void IItemInternal.RefreshChildren(BrowseConcerns concerns) => FetchChildren(concerns ?? BrowseConcerns.Refresh);

    /// <summary>Reads the item's children again.</summary>
    public void Refresh() => FetchChildren(BrowseConcerns.Refresh);

    /// <summary>Whether the item is to be refreshed on the main thread rather than the worker thread.</summary>
    public virtual bool IsMainThreadRequired => false;

    /// <summary>A snapshot of the children fetched so far.</summary>
    protected internal Item[] GetChildren()
    {
      lock (_childrenLock)
        return _children.ToArray();
    }

    Item[] IItemInternal.Children => GetChildren();

    int IItemInternal.Count
    {
      get { lock (_childrenLock) return _children.Count; }
    }

    void IItemInternal.AddChild(Item item)
    {
      if (item == null)
        return;
      lock (_childrenLock)
        _children.Add(item);
      _fetched = true;
    }

    /// <summary>Adds children; with <paramref name="replace"/> they replace the children there were.</summary>
    internal void AddRangeToChildren(IEnumerable<Item> items, bool replace = false)
    {
      lock (_childrenLock)
      {
        if (replace)
          _children.Clear();
        _children.AddRange(items.Where(i => i != null));
      }
      _fetched = true;
    }

    internal void InsertChild(int index, Item item)
    {
      if (item == null)
        return;
      lock (_childrenLock)
        _children.Insert(Math.Max(0, Math.Min(index, _children.Count)), item);
    }

    internal void ReplaceChild(Item oldItem, Item newItem)
    {
      lock (_childrenLock)
      {
        int index = _children.IndexOf(oldItem);
        if (index < 0)
          _children.Add(newItem);
        else
          _children[index] = newItem;
      }
    }

    internal void RemoveChild(Item item)
    {
      lock (_childrenLock)
        _children.Remove(item);
    }

    bool IItemInternal.RemoveChild(Item item, bool projectContainerOnly)
    {
      if (projectContainerOnly && !(this is IProjectItemContainer))
        return false;
      lock (_childrenLock)
        return _children.Remove(item);
    }

    protected internal void ClearChildren()
    {
      lock (_childrenLock)
        _children.Clear();
      _fetched = false;
    }

    #endregion

    #region Project

    /// <summary>Opens the item's view (a map item opens its map ...); items without a view do nothing.</summary>
    protected internal virtual void OnOpenView() { }

    void IItemInternal.OpenView() => OnOpenView();

    /// <summary>Writes the item's changes to the project.</summary>
    internal virtual void CommitInternal() { }

    void IItemInternal.Commit() => CommitInternal();

    bool IProjectItemConsolidation.IsPathSavedRelative { get; set; }

    bool IProjectItemConsolidation.ConsolidatePath { get; set; }

    string[] IProjectItemConsolidation.ConsolidationResources { get; set; }

    /// <summary>Saves the item's path relative to the project (or not).</summary>
    void IProjectItemConsolidation.SetPathSaveRelative(bool pathSaveRelative) =>
      ((IProjectItemConsolidation)this).IsPathSavedRelative = pathSaveRelative;

    #endregion

    public override string ToString() => Name ?? base.ToString();
  }
}

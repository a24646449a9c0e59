using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// A node of the browse tree: one place where a cached item is shown (the same item may be shown
  /// under several parents). It loads its item's children in the background and tells the views
  /// (the item cache's clients) what it found.
  /// </summary>
  public class GraphItem
  {
    private readonly List<GraphItem> _children = new List<GraphItem>();
    private readonly object _lock = new object();
    private CancellationTokenSource _cancellation;

    internal GraphItem(Item cacheItem, GraphItem parent)
    {
      CacheItem = cacheItem;
      Parent = parent;
    }

    /// <summary>The cached item the node shows.</summary>
    public Item CacheItem { get; internal set; }

    public GraphItem Parent { get; }

    /// <summary>True once the children of the item have been loaded into the node.</summary>
    public bool IsLoaded { get; set; }

    public bool IsLoading { get; private set; }

    /// <summary>True when the last load was cancelled before it ended.</summary>
    public bool IsCancelled { get; private set; }

    /// <summary>True while the node lists the files of its folder (a browse for files) instead of its items.</summary>
    public bool BrowsingFilesMode { get; set; }

    public int ChildrenCount
    {
      get { lock (_lock) return _children.Count; }
    }

    public bool IsParentProjectItemContainer => Parent?.CacheItem is IProjectItemContainer;

    public bool IsParentFavoritesPlace => Parent?.CacheItem is FavoritesPlace || Parent?.CacheItem is SystemFavoritesPlace;

    public GraphItem[] GetExistingChildren()
    {
      lock (_lock) return _children.ToArray();
    }

    /// <summary>
    /// The child nodes of the node. Unless <paramref name="load"/> is false, the item's children are
    /// fetched first when the node has not been loaded.
    /// </summary>
    public IEnumerable<GraphItem> GetChildren(BrowseConcerns concerns = null, bool load = true)
    {
      if (!IsLoaded && load)
        Load(concerns, CancellationToken.None);
      else if (!IsLoaded)
        InitChildren();
      return GetExistingChildren();
    }

    /// <summary>Makes the child nodes of the children the item holds now, fetching nothing.</summary>
    public void InitChildren() => SyncChildren(((IItemInternal)CacheItem).Children);

    /// <summary>Loads the children in the background; the views hear of them as they are added.</summary>
    public Task InitializeAsync(BrowseConcerns concerns = null) => LoadAsync(concerns ?? BrowseConcerns.Default, refresh: false);

    /// <summary>Fetches the children again; the views hear that the children were refreshed.</summary>
    public Task ReloadAsync(BrowseConcerns concerns) => LoadAsync((concerns ?? BrowseConcerns.Refresh).WithRefresh(), refresh: true);

    /// <summary>Fetches the children again without waiting for them.</summary>
    public void RefreshChildren() => _ = ReloadAsync(null);

    private async Task LoadAsync(BrowseConcerns concerns, bool refresh)
    {
      CancelTasks();
      var cancellation = new CancellationTokenSource();
      _cancellation = cancellation;
      IsCancelled = false;
      IsLoading = true;
      try
      {
        GraphItem[] added = await Task.Run(() => Load(concerns, cancellation.Token), cancellation.Token);
        if (cancellation.IsCancellationRequested)
        {
          IsCancelled = true;
          return;
        }
        if (refresh)
          ItemCacheFactory.Current.NotifyChildrenRefreshed(this, GetExistingChildren());
        else if (added.Length > 0)
          ItemCacheFactory.Current.NotifyItemsAdded(this, added, -1, BrowsingFilesMode);
        ItemCacheFactory.Current.NotifyGraphItemLoaded(this);
      }
      catch (OperationCanceledException)
      {
        IsCancelled = true;
      }
      finally
      {
        IsLoading = false;
      }
    }

    private GraphItem[] Load(BrowseConcerns concerns, CancellationToken token)
    {
      Item[] items = ((IItemInternal)CacheItem).GetItems(concerns).ToArray();
      token.ThrowIfCancellationRequested();
      GraphItem[] added = SyncChildren(items);
      IsLoaded = true;
      return added;
    }

    /// <summary>Makes the node's children match the items; gives back the nodes that were added.</summary>
    private GraphItem[] SyncChildren(IEnumerable<Item> items)
    {
      var added = new List<GraphItem>();
      lock (_lock)
      {
        var existing = _children.ToDictionary(g => g.CacheItem);
        _children.Clear();
        foreach (Item item in items)
        {
          if (!existing.TryGetValue(item, out GraphItem child))
          {
            child = ItemCacheFactory.Current.CreateGraphItem(item, this);
            added.Add(child);
          }
          _children.Add(child);
        }
      }
      return added.ToArray();
    }

    internal void AddChild(GraphItem child, int index = -1)
    {
      lock (_lock)
      {
        if (index < 0 || index > _children.Count)
          _children.Add(child);
        else
          _children.Insert(index, child);
      }
    }

    internal bool RemoveChild(GraphItem child)
    {
      lock (_lock) return _children.Remove(child);
    }

    public void RemoveAllChildren()
    {
      lock (_lock) _children.Clear();
      IsLoaded = false;
    }

    /// <summary>Searches the item (all levels when recursive) for the text, a page of results from <paramref name="start"/>.</summary>
    public Task<SearchResults> SearchAsync(string text, int start = 0, bool recursive = true) =>
      Task.Run(() => CacheItem.Search(text, start, recursive));

    /// <summary>Cancels a load that is running.</summary>
    public void CancelTasks()
    {
      CancellationTokenSource cancellation = _cancellation;
      _cancellation = null;
      if (cancellation != null && !cancellation.IsCancellationRequested)
      {
        cancellation.Cancel();
        CacheItem.IsFetchingCancelled = true;
      }
    }

    public override string ToString() => CacheItem?.ToString() ?? base.ToString();
  }
}

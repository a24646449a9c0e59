/*
 * Keeps a folder's items a subset of its map's items. The constructor subscribes to the map
 * collection's changes, and each time items can leave that collection, every folder item it no
 * longer contains is removed. Dispose detaches the handler; until then the map collection keeps
 * the manager reachable.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping;

internal partial class BookmarkFolderManager : IDisposable
{
  private readonly ObservableCollection<BookmarkViewModel> _mapChildren;
  private readonly ObservableCollection<BookmarkViewModel> _folderChildren;

  internal BookmarkFolderManager(ObservableCollection<BookmarkViewModel> mapChildren, ObservableCollection<BookmarkViewModel> folderChildren)
  {
    _mapChildren = mapChildren;
    _folderChildren = folderChildren;
    _mapChildren.CollectionChanged += OnMapChildrenChanged;
  }

  /// <summary>Drops from the folder the items its map no longer lists.</summary>
  private void OnMapChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
  {
    // Add and Move cannot take an item out of the map list, so they need no check.
    if (e.Action != NotifyCollectionChangedAction.Remove && e.Action != NotifyCollectionChangedAction.Reset && e.Action != NotifyCollectionChangedAction.Replace)
      return;
    // ToList takes the stale items first, because removing from _folderChildren while enumerating
    // it would throw.
    foreach (var child in _folderChildren.Where(c => !_mapChildren.Contains(c)).ToList())
      _folderChildren.Remove(child);
  }

  public void Dispose() => _mapChildren.CollectionChanged -= OnMapChildrenChanged;
}

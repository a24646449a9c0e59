using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  /// <summary>
  /// A ribbon gallery of the project's maps (each at its full extent), with their open views and
  /// bookmarks when asked and a "none" item: it shows the item QueryAsync reads as its current one
  /// and hands an item chosen to ApplyAsync.
  /// </summary>
  public abstract class MapGalleryBase : Gallery
  {
    private readonly bool _viewingModeFilter;
    private readonly bool _includeViews;
    // A map's bookmarks are not listed yet: no file reads them from a map (Map.GetBookmarks).
    private readonly bool _includeBookmarks;
    private readonly bool _showNone;
    private readonly bool _showDefault;
    private readonly bool _updateRibbon;
    private bool _ignoreApply;
    private bool _initialized;

    /// <summary>
    /// viewingModeFilter lists only the maps of the active view's viewing mode; includeViews and
    /// includeBookmarks add each map's open views and bookmarks; showNone adds the "none" item;
    /// showDefault adds each map at its full extent; updateRibbon shows the current item's caption
    /// and picture on the gallery.
    /// </summary>
    protected MapGalleryBase(bool viewingModeFilter, bool includeViews, bool includeBookmarks, bool showNone, bool showDefault, bool updateRibbon)
    {
      _viewingModeFilter = viewingModeFilter;
      _includeViews = includeViews;
      _includeBookmarks = includeBookmarks;
      _showNone = showNone;
      _showDefault = showDefault;
      _updateRibbon = updateRibbon;
    }

    public abstract Task<MapItem> QueryAsync();

    public abstract Task ApplyAsync(MapItem mapItem);

    public virtual bool IsEnabled() => true;

    /// <summary>Fills the list and selects the item QueryAsync reads, without applying it.</summary>
    public virtual async Task RefreshAsync()
    {
      await Fill();
      var item = await QueryAsync();
      _ignoreApply = true;
      SelectedItem = item == null ? null : FindMapItem(item.MapPath);
      if (_updateRibbon)
      {
        var selected = SelectedItem as MapItem;
        Caption = selected?.Caption ?? " ";
        SmallImage = LargeImage = selected?.Thumbnail;
      }
      _ignoreApply = false;
    }

    /// <summary>The item of the map with the path (the "none" item for no path).</summary>
    protected MapItem FindMapItem(string mapPath) =>
      ItemCollection.OfType<MapItem>().FirstOrDefault(item => item.MapView == null && !(item.Data is Bookmark) && item.MapPath == mapPath);

    /// <summary>Rebuilds the list: per map its full extent, its open views and its bookmarks; the "none" item last.</summary>
    protected virtual async Task Fill()
    {
      var activeMode = MapView.Active?.ViewingMode;
      var items = await QueuedTask.Run(() =>
      {
        var list = new ObservableCollection<object>();
        foreach (var projItem in Project.Current?.GetItems<MapProjectItem>() ?? Enumerable.Empty<MapProjectItem>())
        {
          if (_viewingModeFilter && activeMode != null && projItem.ViewingMode != activeMode)
            continue;
          if (_showDefault)
            list.Add(new MapItem(projItem, null));
          var map = projItem.GetMap();
          if (_includeViews && map != null)
            foreach (var view in MappingModule.Current.GetMapViews(map))
              list.Add(new MapItem(projItem, view));
        }
        if (_showNone)
          list.Add(new MapItem(true));
        return list;
      });
      OnMapItemsCreated(items);
      CopyFrom(items);
    }

    /// <summary>Called with the items made, before the gallery lists them.</summary>
    protected virtual void OnMapItemsCreated(ObservableCollection<object> items)
    {
    }

    protected override async void OnUpdate()
    {
      if (!_initialized)
      {
        _initialized = true;
        await RefreshAsync();
      }
      Enabled = IsEnabled();
    }

    protected override void OnDropDownOpened() => _ = RefreshAsync();

    protected override async void OnClick(object item)
    {
      if (_ignoreApply || !(item is MapItem mapItem))
        return;
      if (_updateRibbon)
      {
        Caption = mapItem.Caption;
        SmallImage = LargeImage = mapItem.Thumbnail;
      }
      await ApplyAsync(mapItem);
    }
  }
}

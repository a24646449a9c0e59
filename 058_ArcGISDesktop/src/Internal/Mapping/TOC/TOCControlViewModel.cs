using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>
  /// The contents pane of a map view: the map's contents tree (<see cref="TOCMapViewModel"/>),
  /// the text searched for and the filter chosen, which decide the nodes that show.
  /// </summary>
  public class TOCControlViewModel : PropertyChangedBase, IContentsControl, IMultiSelectTreeViewModel
  {
    private readonly ObservableCollection<TOCMapViewModel> _maps = new ObservableCollection<TOCMapViewModel>();
    private readonly HashSet<string> _asyncFilterMapMemberResults = new HashSet<string>();
    private string _searchText = string.Empty;
    private string _selectedFilter;
    private bool _readOnly;
    private bool _syncLayerExpandState = true;

    public TOCControlViewModel(MapViewInternal mapView)
    {
      MapView = mapView;
      if (mapView?.Map != null)
        _ = ApplyView(new DrawingOrderView(mapView.Map));
    }

    /// <summary>The view whose contents these are.</summary>
    public MapViewInternal MapView { get; }

    /// <summary>The maps' contents trees; the first is the view's own map.</summary>
    public ObservableCollection<TOCMapViewModel> Maps => _maps;

    /// <summary>The view's map's contents tree, null until it is built.</summary>
    public TOCMapViewModel TOCMapViewModel => _maps.FirstOrDefault();

    /// <summary>
    /// Shows the view's map the way the view lists it: the map's contents tree is built anew for
    /// the view and takes the place of the one shown before.
    /// </summary>
    public Task ApplyView(TOCView view)
    {
      var previous = TOCMapViewModel;
      var mapNode = new TOCMapViewModel(MapView, view.Map, this, view);
      mapNode.ItemSelection.SelectedItems.CollectionChanged += ItemSelection_CollectionChanged;
      if (previous == null)
        _maps.Add(mapNode);
      else
      {
        previous.ItemSelection.SelectedItems.CollectionChanged -= ItemSelection_CollectionChanged;
        _maps[0] = mapNode;
        previous.Dispose();
      }
      NotifyPropertyChanged(nameof(TOCMapViewModel));
      NotifyPropertyChanged(nameof(ItemSelection));
      RunFilterSearch();
      return Task.CompletedTask;
    }

    /// <summary>The layers and tables selected in the tree are the view's selected ones, in the order they were selected.</summary>
    private void ItemSelection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      var mapTOC = MapView == null ? null : MappingModule.GetPublicMapView(MapView)?.TOC;
      if (mapTOC == null)
        return;
      var selected = TOCMapViewModel?.ItemSelection.SelectedItems.OfType<TOCItemViewModel>().Select(node => node.Model).ToList() ?? new List<object>();
      mapTOC.SelectLayers(selected.OfType<Layer>());
      mapTOC.SelectStandaloneTables(selected.OfType<StandaloneTable>(), true);
      mapTOC.SelectMaps(selected.OfType<Map>(), true);
      mapTOC.SelectCategories(TOCMapViewModel?.ItemSelection.SelectedItems.OfType<TOCCategoryViewModel>().Select(node => node.Category).OfType<Category>(), true);
    }

    /// <summary>
    /// Whether expanding and collapsing nodes is written to the map members (and so undone and
    /// kept with the map); off where the tree is shown apart from its map.
    /// </summary>
    public bool SyncLayerExpandState
    {
      get => _syncLayerExpandState;
      set => SetProperty(ref _syncLayerExpandState, value);
    }

    #region Search and filter

    /// <summary>The text the nodes are searched for; a change searches again.</summary>
    public string SearchText
    {
      get => _searchText;
      set
      {
        if (SetProperty(ref _searchText, value ?? string.Empty))
          RunFilterSearch();
      }
    }

    /// <summary>The filter chosen (one of the TOCRes filter names); null or None for none.</summary>
    public string SelectedFilter
    {
      get => _selectedFilter;
      set
      {
        if (SetProperty(ref _selectedFilter, value))
        {
          NotifyPropertyChanged(nameof(IsFilterSet));
          _ = ApplySelectedFilterAsync();
        }
      }
    }

    /// <summary>Whether a filter is chosen.</summary>
    public bool IsFilterSet => !string.IsNullOrEmpty(_selectedFilter) && _selectedFilter != TOCRes.None;

    /// <summary>
    /// The URIs of the map members that meet a filter the engine must be asked about (time or
    /// range enabled); <see cref="RecomputeAsyncFilterResults"/> finds them.
    /// </summary>
    public ISet<string> AsyncFilterMapMemberResults => _asyncFilterMapMemberResults;

    private async Task ApplySelectedFilterAsync()
    {
      await RecomputeAsyncFilterResults();
      RunFilterSearch();
    }

    /// <summary>
    /// Finds again the map members that meet the time or range filter (on the worker thread, as
    /// their definitions are read); with another filter there are none.
    /// </summary>
    public async Task RecomputeAsyncFilterResults()
    {
      var filter = _selectedFilter;
      var maps = _maps.Select(m => m.Map).Where(m => m != null).ToList();
      var results = new HashSet<string>();
      if (filter == TOCRes.TimeEnabled || filter == TOCRes.RangeEnabled)
      {
        bool time = filter == TOCRes.TimeEnabled;
        await QueuedTask.Run(() =>
        {
          foreach (var map in maps)
          {
            foreach (var layer in map.GetLayersAsFlattenedList())
            {
              if (time ? layer.CanSetTime(null) : HasRanges(layer.GetDefinition()))
                results.Add(layer.URI);
            }
            foreach (var table in map.StandaloneTables)
            {
              var definition = table.GetDefinition();
              if (time ? (definition?.TimeFields != null || definition?.TimeDefinition != null) : definition?.RangeDefinitions?.Length > 0)
                results.Add(table.URI);
            }
          }
        });
      }
      _asyncFilterMapMemberResults.Clear();
      _asyncFilterMapMemberResults.UnionWith(results);
    }

    private static bool HasRanges(CIMBaseLayer definition)
    {
      switch (definition)
      {
        case CIMBasicFeatureLayer featureLayer:
          return featureLayer.FeatureTable?.RangeDefinitions?.Length > 0;
        case CIMMosaicLayer mosaicLayer:
          return mosaicLayer.RangeDefinitions?.Length > 0;
        case CIMRasterLayer rasterLayer:
          return rasterLayer.RangeDefinitions?.Length > 0;
      }
      return false;
    }

    /// <summary>
    /// Decides again which nodes show: with no search text and no filter every node does, else
    /// each node matches by its own rule and the nodes above a match show with it.
    /// </summary>
    public void RunFilterSearch()
    {
      bool showAll = string.IsNullOrWhiteSpace(_searchText) && !IsFilterSet;
      foreach (var map in _maps)
      {
        var nodes = Descendants(map).ToList();
        foreach (var node in nodes)
          node.MatchesSearch = showAll;
        if (showAll)
          continue;
        foreach (var node in nodes.OfType<TOCItemViewModel>())
          node.SetFilter();
      }
    }

    private static IEnumerable<TreeViewItemViewModel> Descendants(TreeViewItemViewModel node)
    {
      if (node.HasDummyChild)
        yield break;
      foreach (var child in node.Children)
      {
        if (child == null)
          continue;
        yield return child;
        foreach (var below in Descendants(child))
          yield return below;
      }
    }

    #endregion

    #region IContentsControl, IMultiSelectTreeViewModel

    public bool ReadOnly
    {
      get => _readOnly;
      set
      {
        if (SetProperty(ref _readOnly, value) && ItemSelection != null)
          ItemSelection.ReadOnly = value;
      }
    }

    public string CaptionOverride => null;

    /// <summary>The selection of the map's contents tree.</summary>
    public TreeViewSelection ItemSelection => TOCMapViewModel?.ItemSelection;

    #endregion
  }
}

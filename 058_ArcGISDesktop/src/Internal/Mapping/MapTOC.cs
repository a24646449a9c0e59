using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Mapping.Voxel;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The contents of a map view: which of its map's layers and standalone tables are selected.
  /// Every change of the selection is announced through <see cref="TOCSelectionChangedEvent"/>.
  /// </summary>
  public partial class MapTOC : IInternalMapTOC
  {
    private readonly ObservableCollection<Layer> _selectedLayers = new ObservableCollection<Layer>();
    private readonly ObservableCollection<StandaloneTable> _selectedStandaloneTables = new ObservableCollection<StandaloneTable>();
    private readonly ObservableCollection<StandaloneVideo> _selectedStandaloneVideos = new ObservableCollection<StandaloneVideo>();
    private readonly ObservableCollection<TimelineSwimlane> _selectedTimelineSwimlanes = new ObservableCollection<TimelineSwimlane>();
    private readonly ObservableCollection<TimelineLayer> _selectedTimelineLayers = new ObservableCollection<TimelineLayer>();
    private readonly ObservableCollection<DataSourceCategory> _selectedDataSourceCategories = new ObservableCollection<DataSourceCategory>();
    private readonly ObservableCollection<Map> _selectedMaps = new ObservableCollection<Map>();
    private readonly ObservableCollection<Category> _selectedCategories = new ObservableCollection<Category>();
    private readonly ObservableCollection<VoxelLockedSection> _selectedVoxelStaticSections = new ObservableCollection<VoxelLockedSection>();

    internal MapTOC(MapView mapView)
    {
      MapView = mapView;
    }

    /// <summary>The internal members of the contents.</summary>
    internal IInternalMapTOC Internal => this;

    /// <summary>The tree of the contents that the contents pane shows (null while none shows it).</summary>
    IMultiSelectTreeViewModel IInternalMapTOC.TOC { get; set; }

    /// <summary>The view whose contents these are.</summary>
    public MapView MapView { get; }

    /// <summary>Shows the contents the way the view lists them, in the contents pane's tree while one shows it.</summary>
    public Task ApplyView(TOCView view) => (Internal.TOC as TOCControlViewModel)?.ApplyView(view) ?? Task.CompletedTask;

    /// <summary>The selected layers, in the order they were selected.</summary>
    public ObservableCollection<Layer> SelectedLayers => _selectedLayers;

    /// <summary>The selected standalone tables, in the order they were selected.</summary>
    public ObservableCollection<StandaloneTable> SelectedStandaloneTables => _selectedStandaloneTables;

    public ObservableCollection<StandaloneVideo> SelectedStandaloneVideos => _selectedStandaloneVideos;

    /// <summary>The selected maps (the map nodes of the contents), in the order they were selected.</summary>
    public ObservableCollection<Map> SelectedMaps => _selectedMaps;

    /// <summary>The selected category nodes of the contents (a data source's, ...), in the order they were selected.</summary>
    public ObservableCollection<Category> SelectedCategories => _selectedCategories;

    /// <summary>The layer selected last, or null.</summary>
    public Layer MostRecentlySelectedLayer => _selectedLayers.LastOrDefault();

    /// <summary>The standalone table selected last, or null.</summary>
    public StandaloneTable MostRecentlySelectedStandaloneTable => _selectedStandaloneTables.LastOrDefault();

    /// <summary>The selected timeline swimlanes, in the order they were selected.</summary>
    public ObservableCollection<TimelineSwimlane> SelectedTimelineSwimlanes => _selectedTimelineSwimlanes;

    /// <summary>The selected timeline layers, in the order they were selected.</summary>
    public ObservableCollection<TimelineLayer> SelectedTimelineLayers => _selectedTimelineLayers;

    /// <summary>The selected data source categories (the list by data source), in the order they were selected.</summary>
    public ObservableCollection<DataSourceCategory> SelectedDataSourceCategories => _selectedDataSourceCategories;

    /// <summary>The timeline swimlane selected last, or null.</summary>
    public TimelineSwimlane MostRecentlySelectedTimelineSwimlane => _selectedTimelineSwimlanes.LastOrDefault();

    /// <summary>The timeline layer selected last, or null.</summary>
    public TimelineLayer MostRecentlySelectedTimelineLayer => _selectedTimelineLayers.LastOrDefault();

    /// <summary>The data source category selected last, or null.</summary>
    public DataSourceCategory MostRecentlySelectedDataSourceCategory => _selectedDataSourceCategories.LastOrDefault();

    /// <summary>The selected static (locked) sections of voxel layers, in the order they were selected.</summary>
    public ObservableCollection<VoxelLockedSection> SelectedVoxelStaticSections => _selectedVoxelStaticSections;

    /// <summary>
    /// Selects the layers; unless <paramref name="addToSelection"/> is set, what was selected
    /// before is unselected first.
    /// </summary>
    public void SelectLayers(IEnumerable<Layer> layers, bool addToSelection = false)
    {
      if (!addToSelection)
        Clear();
      foreach (var layer in layers ?? Enumerable.Empty<Layer>())
      {
        if (layer == null)
          continue;
        // Selecting again makes the layer the most recently selected one.
        _selectedLayers.Remove(layer);
        _selectedLayers.Add(layer);
      }
      OnSelectionChanged();
    }

    /// <summary>
    /// Selects the standalone tables; unless <paramref name="addToSelection"/> is set, what was
    /// selected before is unselected first.
    /// </summary>
    public void SelectStandaloneTables(IEnumerable<StandaloneTable> tables, bool addToSelection = false)
    {
      if (!addToSelection)
        Clear();
      foreach (var table in tables ?? Enumerable.Empty<StandaloneTable>())
      {
        if (table == null)
          continue;
        _selectedStandaloneTables.Remove(table);
        _selectedStandaloneTables.Add(table);
      }
      OnSelectionChanged();
    }

    /// <summary>
    /// Selects the standalone videos; unless <paramref name="addToSelection"/> is set, what was
    /// selected before is unselected first.
    /// </summary>
    public void SelectStandaloneVideos(IEnumerable<StandaloneVideo> videos, bool addToSelection = false)
    {
      if (!addToSelection)
        Clear();
      foreach (var video in videos ?? Enumerable.Empty<StandaloneVideo>())
      {
        if (video == null)
          continue;
        _selectedStandaloneVideos.Remove(video);
        _selectedStandaloneVideos.Add(video);
      }
      OnSelectionChanged();
    }

    /// <summary>
    /// Selects the maps; unless <paramref name="addToSelection"/> is set, what was selected
    /// before is unselected first.
    /// </summary>
    public void SelectMaps(IEnumerable<Map> maps, bool addToSelection = false)
    {
      if (!addToSelection)
        Clear();
      foreach (var map in maps ?? Enumerable.Empty<Map>())
      {
        if (map == null)
          continue;
        _selectedMaps.Remove(map);
        _selectedMaps.Add(map);
      }
      OnSelectionChanged();
    }

    /// <summary>
    /// Selects the categories; unless <paramref name="addToSelection"/> is set, what was selected
    /// before is unselected first.
    /// </summary>
    public void SelectCategories(IEnumerable<Category> categories, bool addToSelection = false)
    {
      if (!addToSelection)
        Clear();
      foreach (var category in categories ?? Enumerable.Empty<Category>())
      {
        if (category == null)
          continue;
        _selectedCategories.Remove(category);
        _selectedCategories.Add(category);
      }
      OnSelectionChanged();
    }

    /// <summary>Unselects every layer, table and video.</summary>
    public void ClearSelection()
    {
      if (_selectedLayers.Count == 0 && _selectedStandaloneTables.Count == 0 && _selectedStandaloneVideos.Count == 0 && _selectedTimelineSwimlanes.Count == 0
          && _selectedTimelineLayers.Count == 0 && _selectedDataSourceCategories.Count == 0 && _selectedMaps.Count == 0
          && _selectedCategories.Count == 0 && _selectedIsosurfaces.Count == 0 && _selectedLinkCharts.Count == 0
          && _selectedLinkChartEntities.Count == 0 && _selectedLinkChartRelationships.Count == 0
          && _selectedLabelClasses.Count == 0)
        return;
      Clear();
      OnSelectionChanged();
    }

    private void Clear()
    {
      _selectedLayers.Clear();
      _selectedStandaloneTables.Clear();
      _selectedStandaloneVideos.Clear();
      _selectedTimelineSwimlanes.Clear();
      _selectedTimelineLayers.Clear();
      _selectedDataSourceCategories.Clear();
      _selectedMaps.Clear();
      _selectedCategories.Clear();
      _selectedIsosurfaces.Clear();
      _selectedLinkCharts.Clear();
      _selectedLinkChartEntities.Clear();
      _selectedLinkChartRelationships.Clear();
      _selectedLabelClasses.Clear();
    }

    private void OnSelectionChanged()
    {
      TOCSelectionChangedEvent.Publish(new MapViewEventArgs(MapView));
    }
  }
}

using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable
{
  /// <summary>
  /// The results grid: its rows are paged in from the item manager of the open session, under the
  /// columns, filter and sort order of the view applied; the selected rows are the ones zoomed or
  /// panned to.
  /// </summary>
  internal class ResultsDataGridViewModel : PropertyChangedBase
  {
    private IItemManager _itemManager;
    private PagedList<IListItem> _rows;

    /// <summary>The session's results; setting it pages the rows in from it again.</summary>
    public IItemManager ItemManager
    {
      get => _itemManager;
      set
      {
        _rows?.Dispose();
        _itemManager = value;
        Rows = value == null ? null : new PagedList<IListItem>(value, Application.Current?.Dispatcher ?? System.Windows.Threading.Dispatcher.CurrentDispatcher);
      }
    }

    public PagedList<IListItem> Rows { get => _rows; private set => SetProperty(ref _rows, value); }

    public SelectedItems<IListItem> SelectedItems => Rows?.SelectedItems;

    /// <summary>The grid's sort order (column property name and direction).</summary>
    public ObservableCollection<SortDescription> SortDescriptions { get; } = new ObservableCollection<SortDescription>();

    /// <summary>
    /// Reads the rows again; a full refresh has the item manager query its source again first.
    /// Without keepSelection the selection is cleared.
    /// </summary>
    public async Task RefreshAsync(bool fullRefresh, bool keepSelection = false, bool keepDetails = false)
    {
      if (Rows == null)
        return;
      if (fullRefresh)
        await _itemManager.RefreshAsync();
      if (!keepSelection)
        Rows.ClearSelection();
      if (!keepDetails)
        Rows.CollapseAll();
      await Rows.Reload();
    }

    /// <summary>Gives the rows the view's columns, filter and sort order.</summary>
    public async Task ApplyViewAsync(ViewDefinition view)
    {
      if (_itemManager == null || view == null)
        return;
      await _itemManager.SetItemPropertiesAsync(view.Columns.Select(c => c.PropertyName).ToList());
      await _itemManager.SetFilterAsync(view.Filter);
      SortDescriptions.Clear();
      var sortItems = new object[view.SortBy.Count, 2];
      for (int i = 0; i < view.SortBy.Count; i++)
      {
        SortDescriptions.Add(new SortDescription(view.SortBy[i].ColumnName, view.SortBy[i].Direction));
        sortItems[i, 0] = view.SortBy[i].ColumnName;
        sortItems[i, 1] = view.SortBy[i].Direction == ListSortDirection.Ascending;
      }
      await _itemManager.SortAsync(sortItems);
    }

    public Task ZoomToSelectedItems() => MoveToSelectedItems(true);

    public Task PanToSelectedItems() => MoveToSelectedItems(false);

    /// <summary>
    /// Shows the metadata of the layer or table of the active map that the first selected result
    /// was found in: it is selected in the view's contents, whose selection the metadata viewer shows.
    /// </summary>
    public async Task OpenMetadataSelectedItems()
    {
      var map = MapView.Active?.Map;
      string source = SelectedItems?.OfType<IValidatedItem>().Select(item => item.SourceName).FirstOrDefault(name => !string.IsNullOrEmpty(name));
      if (map == null || source == null)
        return;
      var layer = map.GetLayersAsFlattenedList().FirstOrDefault(l => string.Equals(l.Name, source, System.StringComparison.OrdinalIgnoreCase));
      var table = layer == null ? map.GetStandaloneTablesAsFlattenedList().FirstOrDefault(t => string.Equals(t.Name, source, System.StringComparison.OrdinalIgnoreCase)) : null;
      if (layer != null)
        MapView.Active.SelectLayers(new[] { layer });
      else if (table != null)
        MapView.Active.SelectStandaloneTables(new[] { table });
      else
        return;
      var metadata = ArcGIS.Desktop.DataReviewer.DataReviewerModule.InternalArcGISMetadata;
      if (metadata != null)
        await metadata.ViewMetadata();
    }

    private async Task MoveToSelectedItems(bool zoom)
    {
      var manager = _itemManager as IRelatedFeatureItemManager;
      var mapView = MapView.Active;
      if (manager == null || mapView == null || SelectedItems == null)
        return;
      string json = await manager.GetRelatedFeatureExtentAsync(SelectedItems.OfType<IRelatedFeatureItem>());
      if (string.IsNullOrEmpty(json))
        return;
      Envelope extent = EnvelopeBuilderEx.FromJson(json);
      if (zoom)
        await mapView.ZoomToAsync(extent);
      else
        await mapView.PanToAsync(extent);
    }
  }
}

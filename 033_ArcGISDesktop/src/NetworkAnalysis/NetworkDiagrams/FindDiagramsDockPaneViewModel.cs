using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.ServiceContracts;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
  /// <summary>
  /// The find diagrams pane: a search runs on the active diagram layer (else the first selected
  /// layer) of the active map view with the pane's filters; the service calls back with the names
  /// found, and the pane lists their diagrams.
  /// </summary>
  internal class FindDiagramsDockPaneViewModel : DockPane
  {
    private string _layerPath;

    public ObservableCollection<FindDiagramItem> Diagrams { get; } = new ObservableCollection<FindDiagramItem>();

    public bool FilterByExtent { get; set; }

    public bool FilterBySelection { get; set; }

    public bool ExcludeSystemDiagrams { get; set; } = true;

    /// <summary>The column the user sorts by (its display position in the grid).</summary>
    public int SortColumnIndex { get; private set; } = -1;

    internal void InitializeByDisplayIndex(int displayIndex)
    {
      SortColumnIndex = displayIndex;
      NotifyPropertyChanged(nameof(SortColumnIndex));
    }

    internal async void ResetSearch()
    {
      Diagrams.Clear();
      MapViewInternal mapView = NetworkDiagramsModule.MappingInternal?.ActiveMapView;
      Layer layer = NetworkDiagramsModule.NetworkDiagramContext?.ActiveDiagramLayer ?? MapView.Active?.GetSelectedLayers().FirstOrDefault();
      if (mapView?.Map == null || layer == null)
        return;
      _layerPath = layer.URI;
      var criteria = new DGCriteria
      {
        filterByExtent = FilterByExtent,
        FilterBySelection = FilterBySelection,
        ExcludeSystemDiagrams = ExcludeSystemDiagrams,
        viewerID = mapView.ViewerID,
        mapPath = mapView.Map.URI,
        layerPath = _layerPath
      };
      await NetworkDiagramsModule.Current.SearchDiagramsAsync(criteria, CancelableProgressor.None);
    }

    internal async void OnSearchDiagrams(string[] diagramNames)
    {
      DGDiagram[] dgDiagrams = await NetworkDiagramsModule.GetDiagramsInfo(_layerPath, diagramNames);
      await NetworkDiagramsUtil.RunOnUIThread(() =>
      {
        Diagrams.Clear();
        foreach (var dgDiagram in dgDiagrams ?? new DGDiagram[0])
          Diagrams.Add(new FindDiagramItem(dgDiagram));
      });
    }
  }
}

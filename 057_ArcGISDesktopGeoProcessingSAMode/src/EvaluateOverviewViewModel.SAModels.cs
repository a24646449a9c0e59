using System.Collections.ObjectModel;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  internal partial class EvaluateOverviewViewModel
  {
    private string _selectedOverviewExploreLayer;

    /// <summary>The name of the layer chosen to explore (one of OverviewExploreStatRows' names).</summary>
    public string SelectedOverviewExploreLayer
    {
      get => _selectedOverviewExploreLayer;
      set => SetProperty(ref _selectedOverviewExploreLayer, value, () => SelectedOverviewExploreLayer);
    }

    /// <summary>The statistics of the layers to explore, one row a layer; a row's statistics are computed once (NaN until then).</summary>
    public ObservableCollection<OverviewExploreStatInfo> OverviewExploreStatRows { get; } = new ObservableCollection<OverviewExploreStatInfo>();

    /// <summary>The layer that the page's left view shows.</summary>
    public EvaluateViewLayer LeftView { get; set; } = new EvaluateViewLayer();

    /// <summary>A layer to explore, by its name, with its statistics.</summary>
    internal class OverviewExploreStatInfo : EvaluateSummarizeViewModel.AreaStatInfo
    {
      public string Name { get; set; }
    }
  }

  /// <summary>The layer an evaluate page's view shows, and its data connection (XML).</summary>
  internal class EvaluateViewLayer
  {
    public Layer LayerView { get; set; }
    public string LayerXML { get; set; }
  }
}

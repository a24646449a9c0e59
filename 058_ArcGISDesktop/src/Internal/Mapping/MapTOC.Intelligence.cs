using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class MapTOC
  {
    private readonly ObservableCollection<LinkChart> _selectedLinkCharts = new ObservableCollection<LinkChart>();
    private readonly ObservableCollection<LinkChartEntity> _selectedLinkChartEntities = new ObservableCollection<LinkChartEntity>();
    private readonly ObservableCollection<LinkChartRelationship> _selectedLinkChartRelationships = new ObservableCollection<LinkChartRelationship>();

    /// <summary>The link charts selected in the contents, the most recent last.</summary>
    public ObservableCollection<LinkChart> SelectedLinkCharts => _selectedLinkCharts;

    /// <summary>The link charts' entity (node) sets selected in the contents, the most recent last.</summary>
    public ObservableCollection<LinkChartEntity> SelectedLinkChartEntities => _selectedLinkChartEntities;

    /// <summary>The link charts' relationship (link) sets selected in the contents, the most recent last.</summary>
    public ObservableCollection<LinkChartRelationship> SelectedLinkChartRelationships => _selectedLinkChartRelationships;

    public LinkChart MostRecentlySelectedLinkChart => _selectedLinkCharts.LastOrDefault();
    public LinkChartEntity MostRecentlySelectedLinkChartEntity => _selectedLinkChartEntities.LastOrDefault();
    public LinkChartRelationship MostRecentlySelectedLinkChartRelationship => _selectedLinkChartRelationships.LastOrDefault();
  }
}

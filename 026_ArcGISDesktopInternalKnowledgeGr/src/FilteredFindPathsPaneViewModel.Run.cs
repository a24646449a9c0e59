using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The run menus' commands (made in the constructor): the configuration run on the current link chart, on an
  /// existing one or on a new one styled from a chart's map path (none or empty: the default template), or the
  /// configuration's preview added to such a chart instead of querying again. The hierarchical layout option is
  /// for new link charts only.
  /// </summary>
  internal partial class FilteredFindPathsPaneViewModel
  {
    private bool CanAddPreviewToLinkChart => _canFindPathsContainer && _currentConfiguration?.Preview != null;

    private Task FindPathsOnLinkChartAsync(LinkChart linkChart, bool addPreview) =>
      PerformFilteredFindPathAsync(linkChart, false, false, addPreview ? _currentConfiguration.Preview : null);

    private Task FindPathsOnNewLinkChartAsync(string linkChartMapPathForStyle, bool addPreview) =>
      PerformFilteredFindPathAsyncToNewLinkChart(_serviceURI, linkChartMapPathForStyle, _useHierarchicalLayoutForNewLinkCharts, false,
        addPreview ? _currentConfiguration.Preview : null);
  }
}

using System.Linq;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
  /// <summary>
  /// The link chart properties dock pane (esri_intel_linkchart_PropertiesDockPane): the symbology
  /// page of the entity set selected in the contents of the active map view.
  /// </summary>
  internal class LinkChartPropertiesViewModel : DockPaneNotifyErrorBase
  {
    public LinkChartPropertiesEditEntitySourceMapSymbologyViewModel EntitySymbology { get; } = new LinkChartPropertiesEditEntitySourceMapSymbologyViewModel();

    /// <summary>
    /// Shows the first selected entity set of the most recently selected link chart; with none
    /// selected the page goes back to its empty state.
    /// </summary>
    internal void Refresh()
    {
      var entity = LinkChartTOCHelper.GetSelectedEntitiesAsHashSet().FirstOrDefault();
      var linkChart = LinkChartTOCHelper.MapTocMostRecentlySelectedLinkChart;
      if (entity is null || linkChart is null)
      {
        EntitySymbology.ResetViewModel();
        return;
      }

      var map = ((MapMember)linkChart).Map;
      var isStandaloneTable = map is not null && !string.IsNullOrWhiteSpace(entity.LayerURI) && map.FindStandaloneTable(entity.LayerURI) is not null;
      EntitySymbology.Initialize(entity, ((MapMember)linkChart).URI, isStandaloneTable);
    }
  }
}

using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
  /// <summary>
  /// The layout view's contents listed by the pages of the layout's map series: one item a page
  /// (its id, name and number), from which a page is gone to or pages are chosen for export.
  /// </summary>
  internal class TOCMapSeriesViewModel : TOCLayoutViewModelBase
  {
    public TOCMapSeriesViewModel(LayoutViewInternal layoutView) : base(layoutView) { }

    public override string Caption => Resources.MapSeries;

    /// <summary>The page items.</summary>
    internal IEnumerable<TOCMapSeriesPageViewModel> FlatChildren => Find(item => item is TOCMapSeriesPageViewModel).OfType<TOCMapSeriesPageViewModel>();

    /// <summary>One item a page of the map series, in the series' order.</summary>
    internal override void LoadChildren()
    {
      DisposeAndClearChildren();
      var mapSeries = Layout?.MapSeries;
      var pageIDs = mapSeries?.PageIDs;
      if (pageIDs == null)
        return;
      for (int i = 0; i < pageIDs.Length; i++)
      {
        var pageName = mapSeries.PageNames != null && i < mapSeries.PageNames.Length ? mapSeries.PageNames[i] : string.Empty;
        var pageNumber = mapSeries.PageNumbers != null && i < mapSeries.PageNumbers.Length ? mapSeries.PageNumbers[i] : string.Empty;
        Children.Add(new TOCMapSeriesPageViewModel(pageIDs[i], pageName, pageNumber, this, this));
      }
    }
  }
}

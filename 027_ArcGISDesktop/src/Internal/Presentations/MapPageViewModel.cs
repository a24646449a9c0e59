using ArcGIS.Desktop.Presentations;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// View model of a map page: whether its view has been drawn in step with the page, and the page
  /// the presenting viewer zooms from when it moves to this map.
  /// </summary>
  internal class MapPageViewModel : PresentationPageViewModel
  {
    public MapPageViewModel(PresentationPage page, int index) : base(page, index)
    {
    }

    /// <summary>False until the page's sub view has been drawn with the page's camera.</summary>
    public bool ViewingSynced { get; set; }

    /// <summary>
    /// The page the viewer zooms from: the nearest earlier map page of the same map, so that a
    /// move between two pages of one map flies rather than cuts. Null when there is none.
    /// </summary>
    /// <summary>The path of the page's map source.</summary>
    public string MapURI => (Page as MapPresentationPage)?.MapURI;

    public PresentationPage GetZoomMapPage()
    {
      var mapPage = Page as MapPresentationPage;
      var pages = Page?.Presentation?.GetAllPages();
      if (mapPage == null || pages == null)
        return null;
      PresentationPage found = null;
      foreach (var page in pages)
      {
        if (page == Page)
          return found;
        if (page is MapPresentationPage other && other.MapURI == mapPage.MapURI)
          found = other;
      }
      return null;
    }
  }
}

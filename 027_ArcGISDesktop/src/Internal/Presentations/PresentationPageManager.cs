using System;
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Presentations;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// The presentation viewer's pages as the view model hands them over when it preloads them: the page
  /// items in the presentation's order and, for each map page, the map page its map opens from (its own,
  /// or the nearest earlier page of the same map). A page item's extent is where its map opens: the
  /// extent the camera of that map page shows over the presentation's page.
  /// </summary>
  internal class PresentationPageManager
  {
    /// <summary>Centimeters in an inch: the page is in inches, the camera's frame in centimeters.</summary>
    private const double InchToCentimeter = 2.54;

    /// <summary>The earth's radius the map scale of a geographic map is taken on, in meters.</summary>
    private const double EarthRadius = 6378137.0;

    private readonly List<PresentationPage> _pageItems = new List<PresentationPage>();
    private readonly Dictionary<PresentationPage, PresentationPage> _mapPages = new Dictionary<PresentationPage, PresentationPage>();

    /// <summary>Starts an empty page list.</summary>
    public void Initialize()
    {
      _pageItems.Clear();
      _mapPages.Clear();
    }

    /// <summary>Adds the page as the next page item.</summary>
    public void AddPageItem(PresentationPage page)
    {
      if (page != null)
        _pageItems.Add(page);
    }

    /// <summary>The map of the page opens from the map page given.</summary>
    public void AddMap(PresentationPage page, PresentationPage mapPage)
    {
      if (page != null && mapPage != null)
        _mapPages[page] = mapPage;
    }

    /// <summary>
    /// The extent the page item's map opens at: its own camera's, else that of the map page it opens from;
    /// an empty envelope for a page without a map or camera.
    /// </summary>
    public WKSEnvelope GetPageItemExtent(PresentationPage page)
    {
      var camera = (page as MapPresentationPage)?.Camera;
      var source = page;
      if (camera == null && page != null && _mapPages.TryGetValue(page, out var mapPage))
      {
        camera = (mapPage as MapPresentationPage)?.Camera;
        source = mapPage;
      }
      if (camera == null || camera.Scale <= 0 || source?.Presentation == null)
        return new WKSEnvelope();

      var pageExtent = source.Presentation.PageExtent;
      double frameWidth = (pageExtent.XMax - pageExtent.XMin) * InchToCentimeter;
      double frameHeight = (pageExtent.YMax - pageExtent.YMin) * InchToCentimeter;

      // The camera's scale over the frame (in meters) gives the extent's size in the map's units.
      var spatialReference = (source as MapPresentationPage).MapView?.Map?.SpatialReference;
      double metersPerUnit = spatialReference?.Unit?.ConversionFactor ?? 1.0;
      if (spatialReference?.IsGeographic == true)
        metersPerUnit *= EarthRadius;
      if (metersPerUnit <= 0 || double.IsNaN(metersPerUnit))
        metersPerUnit = 1.0;

      double halfWidth = camera.Scale * frameWidth / 100.0 / metersPerUnit / 2.0;
      double halfHeight = camera.Scale * frameHeight / 100.0 / metersPerUnit / 2.0;
      return new WKSEnvelope
      {
        XMin = camera.X - halfWidth,
        XMax = camera.X + halfWidth,
        YMin = camera.Y - halfHeight,
        YMax = camera.Y + halfHeight
      };
    }
  }
}

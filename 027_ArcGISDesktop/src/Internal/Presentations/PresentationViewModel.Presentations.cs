using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Presentations
{
  internal partial class PresentationViewModel
  {
    /// <summary>Set when the pane has closed: it no longer presents, previews or draws pages.</summary>
    private bool _disposed;

    /// <summary>While the pane's pages are loaded for the first time.</summary>
    private bool IsInitializing => !IsInitialized;

    /// <summary>The presentation's page size in page units.</summary>
    private double PageWidth => Presentation?.CoordinateSystem?.PageWidth ?? 0d;

    private double PageHeight => Presentation?.CoordinateSystem?.PageHeight ?? 0d;

    /// <summary>
    /// Shows the active page in the view (its graphics, the viewer's page); zoomFullExtent false keeps
    /// the view's extent, as when the pane opens and zooms itself afterwards.
    /// </summary>
    private Task SetActivePageToViewAsync(bool zoomFullExtent = true)
    {
      return ZoomToActivePageAsync(zoomFullExtent);
    }
  }
}

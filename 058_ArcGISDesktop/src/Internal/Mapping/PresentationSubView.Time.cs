using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class PresentationSubView
  {
    /// <summary>The presentation's pane that the map page's view tells of its changes (its camera, drawing and input).</summary>
    public IPresentationViewDelegate ViewDelegate { get; set; }

    /// <summary>
    /// Shows the time the map page stored: the page's map view definition's time slider settings and current time extent
    /// become the view's (a page without a time display keeps the view's own time).
    /// </summary>
    public void SetTimeRangeToView(CIMMapView cimMapView)
    {
      if (cimMapView == null || Controls == null)
        return;
      Controls.TimeSliderSettings = cimMapView.TimeSliderSettings;
      if (cimMapView.TimeDisplay?.CurrentTimeExtent != null)
        Controls.CurrentTimeExtent = cimMapView.TimeDisplay.CurrentTimeExtent;
    }
  }

  public partial class PresentationViewInternal
  {
    /// <summary>The view of the map page the presentation shows now (null on other pages).</summary>
    public PresentationSubView ActiveSubView { get; set; }
  }
}

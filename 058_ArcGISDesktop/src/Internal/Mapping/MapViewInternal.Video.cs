using System;
using ArcGIS.Core.CIM;
using Envelope = ArcGIS.Core.Geometry.Envelope;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class MapViewInternal
  {
    /// <summary>
    /// Zooms or pans the view to an extent, as a video following the map asks it to (the duration
    /// is the time it gives the move; the viewer moves to a geometry without a set duration).
    /// </summary>
    public void ExecuteZoomToGeometry(Envelope envelope, TimeSpan duration) => ExecuteZoomToGeometry(envelope);

    /// <summary>Enables or disables the time slider of the view's pane.</summary>
    public void SetTimeSliderEnabled(bool enable) => Controls?.SetTimeSliderEnabled(enable);

    /// <summary>Limits the time slider of the view's pane to the extent.</summary>
    public void SetTimeSliderVisibleExtent(TimeExtent timeExtent) => Controls?.SetTimeSliderVisibleExtent(timeExtent);
  }
}

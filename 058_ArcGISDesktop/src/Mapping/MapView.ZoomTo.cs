using System;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class MapView
  {
    /// <summary>Zooms to the geometry's extent; the view takes the extent at once, so the duration and the view direction flag have no effect.</summary>
    public bool ZoomTo(Geometry geometry, TimeSpan? duration, bool maintainViewDirection = false) => ZoomTo(geometry);
  }
}

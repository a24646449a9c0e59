using System;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class MapView
  {
    /// <summary>Zooms to the geometry's extent; the view takes the extent at once, so the duration and the view direction flag have no effect.</summary>
    public bool ZoomTo(Geometry geometry, TimeSpan? duration, bool maintainViewDirection = false) => ZoomTo(geometry);

    /// <summary>Sends the view to the bookmark's camera; false without a view or a bookmark camera.</summary>
    public bool ZoomTo(Bookmark bookmark) => MapViewInternal?.ZoomToBookmark(bookmark, false).Result ?? false;
  }
}

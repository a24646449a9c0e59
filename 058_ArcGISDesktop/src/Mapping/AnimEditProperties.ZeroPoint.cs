using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Mapping
{
  internal partial class AnimEditProperties
  {
    /// <summary>The map point that the screen overlays' positions count from while the pane moves them; null when none is set.</summary>
    internal MapPoint ZeroPoint { get; set; }
  }
}

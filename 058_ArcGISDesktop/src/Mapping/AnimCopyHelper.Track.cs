using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Mapping
{
  internal static partial class AnimCopyHelper
  {
    /// <summary>
    /// A deep copy of the track to export. The screen overlays keep their positions: they count from
    /// the zero point only while the edit pane moves them, and a null zero point (none set) leaves
    /// them as they are. Null stays null.
    /// </summary>
    internal static CIMViewTrack CopyTrack(CIMViewTrack track, MapPoint zeroPoint)
    {
      return track?.Clone();
    }
  }
}

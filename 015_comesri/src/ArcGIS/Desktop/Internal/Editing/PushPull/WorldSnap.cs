using com.esri.math;

namespace ArcGIS.Desktop.Internal.Editing.PushPull
{
  /// <summary>Class used to test and cache whether a cursor position snapped to something.</summary>
  class WorldSnap
  {
    /// <summary>
    /// Screen coordinates of the cursor; world is only meaningful for this pixel position.
    /// </summary>
    internal readonly int cx;
    internal readonly int cy;
    internal readonly bool didSnap;
    internal readonly Vector3Df world;
    /// <summary>
    /// Holds the world position and snap outcome for one cursor pixel so the test need not be
    /// repeated while the cursor stays on that pixel.
    /// </summary>
    public WorldSnap(int cx, int cy, bool didSnap, Vector3Df world)
    {
      this.cx = cx; this.cy = cy; this.didSnap = didSnap;
      this.world = world;
    }
  }
}

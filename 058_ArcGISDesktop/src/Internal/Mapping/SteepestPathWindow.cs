using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>What a steepest path profile window used last: the sketch it drew with.</summary>
  public class SteepestPathInfo
  {
    public Geometry LastUsedSketchGeometry { get; set; }
  }

  /// <summary>The window that shows a steepest path's profile; closing it hands back what it used.</summary>
  public class SteepestPathWindow
  {
    /// <summary>What the window used when it was last closed (null: not closed yet).</summary>
    public SteepestPathInfo LastClosedWindowUpdatedSPInfo { get; set; }
  }
}

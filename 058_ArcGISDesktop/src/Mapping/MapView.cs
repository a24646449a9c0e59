using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The view that shows a map in a map pane.</summary>
  public sealed class MapView
  {
    internal MapView(Map map)
    {
      Map = map;
    }

    /// <summary>
    /// The view of the application's active pane when that pane shows a map, else null (no pane
    /// is open, or the active pane is a layout, a table or another kind of pane).
    /// </summary>
    public static MapView Active => (FrameworkApplication.Panes?.ActivePane as IMapPane)?.MapView;

    /// <summary>The map the view shows.</summary>
    public Map Map { get; internal set; }
  }
}

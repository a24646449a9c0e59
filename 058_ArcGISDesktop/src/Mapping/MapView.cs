using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The view that shows a map in a map pane.</summary>
  public sealed partial class MapView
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

    private MapTOC _toc;

    /// <summary>The view's contents (its selected layers and tables).</summary>
    internal MapTOC TOC => _toc ??= new MapTOC(this);

    /// <summary>Whether the view can be worked with: it shows a map.</summary>
    public bool IsReady => Map != null;

    /// <summary>The layers selected in the view's contents.</summary>
    public IReadOnlyList<Layer> GetSelectedLayers() => TOC.SelectedLayers.ToList();

    /// <summary>The standalone tables selected in the view's contents.</summary>
    public IReadOnlyList<StandaloneTable> GetSelectedStandaloneTables() => TOC.SelectedStandaloneTables.ToList();
  }
}

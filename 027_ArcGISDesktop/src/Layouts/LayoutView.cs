using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// The view of a layout pane: the layout it shows, its default map frame and its zoom. It stands
  /// for the pane's internal layout view, which draws the layout through the engine's viewer.
  /// </summary>
  public sealed class LayoutView
  {
    internal LayoutView(LayoutViewInternal layoutViewInternal)
    {
      LayoutViewInternal = layoutViewInternal;
      if (layoutViewInternal != null)
        layoutViewInternal.LayoutView = this;
    }

    /// <summary>
    /// The view of the application's active pane when that pane shows a layout, else null.
    /// </summary>
    public static LayoutView Active => (FrameworkApplication.Panes?.ActivePane as ILayoutPane)?.LayoutView;

    internal LayoutViewInternal LayoutViewInternal { get; }

    /// <summary>The layout that the view shows.</summary>
    public Layout Layout => LayoutViewInternal?.Layout;

    /// <summary>The map frame that new surrounds and map commands use.</summary>
    public MapFrame DefaultMapFrame => LayoutViewInternal?.DefaultMapFrame;

    /// <summary>How many elements of the layout are selected.</summary>
    public int ElementSelectionCount => Layout?.SelectedElements?.Length ?? 0;

    /// <summary>Zooms the view to the whole page.</summary>
    public bool ZoomToWholePage()
    {
      if (LayoutViewInternal == null)
        return false;
      LayoutViewInternal.ZoomToWholePage();
      return true;
    }

    /// <summary>Zooms the view to the width of the page.</summary>
    public bool ZoomToPageWidth()
    {
      if (LayoutViewInternal == null)
        return false;
      LayoutViewInternal.ZoomToPageWidth();
      return true;
    }

    /// <summary>The map view that draws the map frame in this view, or null.</summary>
    public MapView GetMapView(MapFrame mapFrame) => LayoutViewInternal?.GetMapView(mapFrame)?.ToMapView();
  }
}

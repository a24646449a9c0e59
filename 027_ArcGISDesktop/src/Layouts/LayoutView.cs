using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// The view of a layout pane: the layout it shows, its default map frame and its zoom. It stands
  /// for the pane's internal layout view, which draws the layout through the engine's viewer.
  /// </summary>
  public sealed partial class LayoutView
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

    /// <summary>Zooms the view to the geometry's extent (on the worker thread).</summary>
    public bool ZoomTo(ArcGIS.Core.Geometry.Geometry geometry)
    {
      var extent = geometry?.Extent;
      if (LayoutViewInternal == null || extent == null || extent.IsEmpty)
        return false;
      LayoutViewInternal.ZoomTo(new ArcGIS.Core.Internal.CIM.EnvelopeN { XMin = extent.XMin, YMin = extent.YMin, XMax = extent.XMax, YMax = extent.YMax });
      return true;
    }

    /// <summary>Zooms the view to the layout's selected elements (on the worker thread).</summary>
    public bool ZoomToSelectedElements() => ZoomToElements(Layout?.SelectedElements);

    public bool ZoomToElement(Element element) => element != null && ZoomToElements(new[] { element });

    /// <summary>Zooms the view to the box around the elements as they are placed (on the worker thread).</summary>
    public bool ZoomToElements(System.Collections.Generic.IEnumerable<Element> elements)
    {
      var bounds = elements?.Where(e => e != null).Select(e => Element.PlacementToBounds(e.QueryPlacement(), true)).ToList();
      if (bounds == null || bounds.Count == 0)
        return false;
      return ZoomTo(ArcGIS.Core.Geometry.EnvelopeBuilderEx.CreateEnvelope(bounds.Min(b => b.XMin), bounds.Min(b => b.YMin), bounds.Max(b => b.XMax), bounds.Max(b => b.YMax)));
    }

    /// <summary>The map view that draws the map frame in this view, or null.</summary>
    public MapView GetMapView(MapFrame mapFrame) => LayoutViewInternal?.GetMapView(mapFrame)?.ToMapView();
  }
}

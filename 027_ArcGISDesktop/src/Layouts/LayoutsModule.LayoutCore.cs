using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// The layouts module's commands on the active element view's selection (saving it as a style, the
  /// outline a map frame is clipped to) and the new layout made from a page.
  /// </summary>
  public sealed partial class LayoutsModule
  {
    /// <summary>The active layout's properties opened at its map series page (a series type picked in the gallery is set up there).</summary>
    internal void ShowSeriesProperties()
    {
      var layout = ActiveLayoutView?.Layout;
      if (layout != null)
        PropertySheet.ShowDialog(Internal.Layouts.Constants.LayoutPropertySheetID, Internal.Layouts.Constants.LayoutMapSeriesPageID, layout);
    }

    /// <summary>The one selected element of the active element view, null when none or several are selected.</summary>
    private static Element GetSingleSelectedElement()
    {
      var elements = ElementUtil.GetSelectedElements(ActiveElementView?.ElementContainer);
      return elements != null && elements.Length == 1 ? elements[0] : null;
    }

    /// <summary>One element is selected and it can be kept as a style item.</summary>
    internal bool CanSaveAsStyle => GetSingleSelectedElement()?.CanSaveAsStyle ?? false;

    /// <summary>Saves the one selected element as a style item (the element's save-as dialog).</summary>
    internal void SaveAsStyle()
    {
      var element = GetSingleSelectedElement();
      if (element != null && element.CanSaveAsStyle)
        element.SaveAsStyle();
    }

    /// <summary>Elements were copied and can be pasted (the paste special dialog's elements).</summary>
    internal static bool HasCopiedElements => _clipboard.Elements?.Any() == true;

    /// <summary>Deletes the selected elements of the active element view (the cut of the inline text editor's menu).</summary>
    internal static Task DeleteElementsAsync() => DeleteSelectedElementsAsync();

    /// <summary>The container's selection holds graphics whose outline a map frame can be clipped to.</summary>
    internal bool CanGenerateOutlineForClipping(IElementContainer container) =>
      ElementUtil.GetSelectedElements(container)?.Any(element => element is GraphicElement) ?? false;

    /// <summary>
    /// Makes a new layout of the page and opens it in a new layout pane (from the view state, the layout's
    /// default one without it), which becomes the active view; a zoom percentage above 0 is then applied to it.
    /// </summary>
    internal static async Task<Layout> CreateLayoutAsync(CIMPage page, CIMLayoutView viewState = null, int zoomPercentage = -1)
    {
      var layout = await QueuedTask.Run(() => LayoutFactory.Instance.CreateLayout(page));
      if (layout == null)
        return null;
      if (viewState == null)
        await FrameworkApplication.Panes.CreateLayoutPaneAsync(layout);
      else
        CreateLayoutPane(layout.URI, viewState);
      if (zoomPercentage > 0)
        ActiveLayoutView?.ZoomToPercentage(zoomPercentage);
      return layout;
    }
  }
}

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts;

namespace ArcGIS.Desktop.Layouts
{
  public sealed partial class LayoutsModule
  {
    #region Layouts

    /// <summary>Keeps a layout that its owner made (a report's layout), so the engine's callbacks for its path find it.</summary>
    internal void AddExternalLayout(Layout layout)
    {
      if (layout?.URI != null)
        _layouts[layout.URI] = layout;
    }

    /// <summary>The layout of that path, read on the CIM thread.</summary>
    internal static Task<Layout> GetLayoutAsync(string layoutPath) => QueuedTask.Run(() => Current?.GetLayout(layoutPath));

    /// <summary>Opens a layout pane for the layout of the project item.</summary>
    internal static async Task<ILayoutPane> OpenLayoutAsync(Item layoutItem)
    {
      var layout = await GetLayoutAsync(layoutItem?.Path);
      return layout == null ? null : await FrameworkApplication.Panes.CreateLayoutPaneAsync(layout);
    }

    #endregion

    #region Panes

    /// <summary>Creates a layout pane for the layout of that path, from the view state (the layout's default one without it).</summary>
    internal static Pane CreateLayoutPane(string layoutPath, CIMLayoutView viewState = null) =>
      FrameworkApplication.Panes.Create(Constants.LayoutPaneID, new object[] { viewState ?? LayoutPaneViewModel.GetDefaultViewState(layoutPath) });

    /// <summary>The open layout panes of the layout of that path.</summary>
    internal static IList<LayoutPaneViewModel> GetLayoutPanes(string layoutPath) =>
      FrameworkApplication.Panes.OfType<LayoutPaneViewModel>().Where(pane => pane.ViewableObjectPath == layoutPath).ToList();

    /// <summary>Closes the open panes (layout and report panes) whose content is the layout or report of that path.</summary>
    internal static void CloseOpenPanes(string path)
    {
      foreach (var pane in FrameworkApplication.Panes.OfType<Pane>().Where(pane => pane.ContentID == path).ToList())
        pane.Close();
    }

    /// <summary>A layout pane that becomes active makes its view the active layout view.</summary>
    internal static void OnPaneActivatedInternal(Pane pane)
    {
      if (pane is LayoutPaneViewModel layoutPane && layoutPane.LayoutViewInternal != null)
        ActiveLayoutView = layoutPane.LayoutViewInternal;
    }

    /// <summary>A layout pane that opens as the active pane makes its view the active layout view.</summary>
    internal void OnPaneOpenedInternal(Pane pane)
    {
      if (FrameworkApplication.Panes.ActivePane == pane)
        OnPaneActivatedInternal(pane);
    }

    /// <summary>When the pane of the active layout view closes, no layout view is active.</summary>
    internal void OnPaneClosedInternal(Pane pane, bool projectClosing)
    {
      if (pane is LayoutPaneViewModel layoutPane && layoutPane.LayoutViewInternal != null && ActiveLayoutView == layoutPane.LayoutViewInternal)
        ActiveLayoutView = null;
    }

    protected override void OnPaneOpened(Pane pane) => OnPaneOpenedInternal(pane);

    protected override void OnPaneActivated(Pane pane) => OnPaneActivatedInternal(pane);

    protected override void OnPaneClosed(Pane pane) => OnPaneClosedInternal(pane, false);

    #endregion
  }
}

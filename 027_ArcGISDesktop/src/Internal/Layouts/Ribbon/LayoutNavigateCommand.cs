/*
 * Provides a ribbon button that activates whichever navigation tool suits the active view, plus
 * the layout pan tool itself. On each update the button picks a tool ID from the active view's
 * type, looks up that tool's plug-in wrapper, and mirrors its enabled state, checked state and
 * image. LayoutNavigateTool forwards keys to LayoutsModule. While a map frame is activated in the
 * layout, it hands activation to the layout pane instead of the base tool.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  internal class LayoutNavigateCommand : Button
  {
    /// <summary>
    /// Default used until the first OnUpdate chooses an ID from the active view.
    /// </summary>
    private string _toolID = "esri_layouts_pageNavigateTool";
    private IPlugInWrapper _wrapper;

    protected override void OnUpdate()
    {
      var view = (FrameworkApplication.Panes?.ActivePane as ViewerPaneViewModel)?.GetActiveView();
      //Revert to explore tool if this is a map view
      _toolID = view is MapViewInternal ? "esri_mapping_exploreTool" : (view is ReportViewInternal ? "esri_reports_pageNavigateTool" : "esri_layouts_pageNavigateTool");
      // The wrapper is fetched for whichever tool ID is current at this update,
      // so it follows the ID when it changes.
      _wrapper = FrameworkApplication.GetPlugInWrapper(_toolID, true);

      // When no wrapper is found the button is disabled and unchecked, and its image is left as it
      // was.
      if (_wrapper != null)
      {
        Enabled = _wrapper.Enabled;
        IsChecked = (FrameworkApplication.CurrentTool == _toolID);
        SmallImage = _wrapper.SmallImage;
      }
      else
      {
        Enabled = false;
        IsChecked = false;
      }
    }

    protected override void OnClick()
    {
      // The returned task is not awaited, so the click returns before the tool switch completes.
      FrameworkApplication.SetCurrentToolAsync(_toolID);
    }
  }

  internal class LayoutNavigateTool : NavigateTool
  {
    /// <summary>
    /// Re-entrancy guard: an activation call that arrives while another is still running skips the
    /// work.
    /// </summary>
    private bool _activating;

    private LayoutNavigateTool() : base()
    {
      base.InitContextMenu("esri_layouts_layoutContextMenu", string.Empty, LayoutsModule.ContextMenuSelector);
      // Set the Cursor.
      _cursorFile = @"/ArcGIS.Desktop.Resources;component/Cursors/OpenHand.cur";
    }

    protected override void OnUpdate()
    {
      var view = LayoutsModule.ActiveElementView;
      // With no active element view, Enabled keeps its previous value.
      if (view == null)
        return;

      // The tool is disabled only when all three locking flags are set; for example, a view locked
      // only for scrolling still leaves it enabled.
      Enabled = !view.Locking.HasFlag(ViewLocking.WhileZoomingPanning)
                || !view.Locking.HasFlag(ViewLocking.Scrolling)
                || !view.Locking.HasFlag(ViewLocking.WhileUsingTool);
    }

    protected override Task OnKeyDownAsync(System.Windows.Input.KeyEventArgs k, System.Windows.Point p)
    {
      k.Handled = LayoutsModule.OnKeyDown(k.Key, k.KeyboardDevice.Modifiers);
      return Task.FromResult(0);
    }

    /// <summary>
    /// With no active layout view nothing happens. The base activation task is not awaited, and the
    /// method always returns an already-completed task.
    /// </summary>
    protected override Task OnActivateAsync(bool active)
    {
      if (LayoutsModule.ActiveLayoutView == null)
        return Task.FromResult(0);

      if (!_activating)
      {
        _activating = true;

        // An activated map frame gets the pane's map-tool override instead of the base layout
        // activation.
        if (LayoutsModule.ActiveLayoutView.ActivatedMapFrame != null)
        {
          if (FrameworkApplication.Panes.ActivePane is LayoutPaneViewModel layoutPaneViewModel)
            layoutPaneViewModel.OverrideMapTool(active);
        }
        else
        {
          base.OnActivateAsync(active);
        }
        _activating = false;
      }
      return Task.FromResult(false);
    }
  }
}

/*
 * Base tool for picking containers in a viewer pane. On activation it loads the container
 * selection cursor once, allows map panes as they are, and deactivates itself unless the active
 * pane is an initialized viewer pane whose view has been created. When those checks pass, it
 * enables snapping and installs point-sketch ContainerSelectionFeedback. On deactivation it calls
 * OnDeactivateImpl, then restores the view's snapping, input mode and feedback. A mouse up only
 * sets a flag for derived tools.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Tools
{
  internal class ContainmentToolBase : ViewerPaneToolBase
  {
    /// <summary>
    /// Set on every mouse up and never cleared here, so derived tools can tell that a selection
    /// came from this tool.
    /// </summary>
    protected bool _isToolSelection;
    public ContainmentToolBase()
        : base()
    {
      _cursorFile = @"/ArcGIS.Desktop.NetworkAnalysis.Facility;component/Cursors/SelectContainer.cur";
    }
    protected override async Task OnActivateAsync(bool active)
    {
      await base.OnActivateAsync(active);
      // The cursor is created on the first activation and reused afterwards.
      if (_cursor == null)
        _cursor = new Cursor(System.Windows.Application.GetResourceStream(new Uri(_cursorFile, UriKind.Relative)).Stream);
      var viewerPaneViewModel = FrameworkApplication.Panes == null ? null : FrameworkApplication.Panes.ActivePane as ViewerPaneViewModel;
      if (active && viewerPaneViewModel == null)
      {
        // allow map panes
        if (FrameworkApplication.Panes.ActivePane is IMapPane)
          return;

        await DeactivateTool();
        return;
      }

      // An uninitialized viewer pane returns while the tool stays active and without deactivating
      // it.
      if (active && !viewerPaneViewModel.IsViewerPaneInitialized)
      {
        return;
      }

      Internal.Mapping.View view = null;
      if (viewerPaneViewModel != null)
      {
        view = viewerPaneViewModel.GetActiveView();
        if (active)
        {
          if (view == null || !view.IsViewerCreated)
          {
            await DeactivateTool();
            return;
          }
        }
      }

      if (active)
      {
        view.SnapEnabled = true;
        view.UserInputMode = UserInputMode.Tool;

        // The selection callback is empty, so the feedback itself only supplies point sketching
        // and the cursor.
        view.Feedback = new ContainerSelectionFeedback(view, SketchGeometryType.Point, false, (e) =>
        {
        })
        {
          Cursor = _cursor
        };
      }
      else
      {
        // Derived cleanup runs before the view is reset, and the view is only reset when the
        // active pane was a viewer pane.
        await OnDeactivateImpl();
        if (view != null)
        {
          view.SnapEnabled = false;
          view.ResetUserInputMode();
          view.Feedback = null;
          await DeactivateTool();
        }
      }
    }

    protected override void OnMouseUp(MouseButtonEventArgs e)
    {
      _isToolSelection = true;
    }
  }
}

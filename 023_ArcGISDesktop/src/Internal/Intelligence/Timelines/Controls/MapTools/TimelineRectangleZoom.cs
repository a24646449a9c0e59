/*
 * Map tool that, when activated on a timeline viewer, makes mouse drags draw a zoom rectangle
 * under a zooming cursor. After the base call, it checks in turn that the active pane is an
 * initialized viewer pane, that its active view exists and is created, and that the view is a
 * TimelineViewInternal. If any check fails the view is left unchanged.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using static ArcGIS.Desktop.Intelligence.Services.CoreService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls.MapTools
{
    public class TimelineRectangleZoom : ViewerPaneToolBase
    {
        public TimelineRectangleZoom() : base()
        {
            // The cursor is chosen once at construction and applied on each activation.
            _cursor = CursorHelper.CachedZoomingCursor.Value;
        }

        /// <summary>
        /// The method to activate a pro navtool.
        /// </summary>
        protected override Task OnActivateAsync(bool isActive)
        {
            base.OnActivateAsync(isActive); // initializes _view

            // Any exception during setup is swallowed, and the tool still returns a completed
            // task.
            try
            {
                var pane = FrameworkApplication.Panes.ActivePane as ViewerPaneViewModel;
                if ((pane == null) || (!pane.IsViewerPaneInitialized))
                    return Task.FromResult(0);

                var vw = pane.GetActiveView();
                if (vw == null || !vw.IsViewerCreated)
                    return Task.FromResult(0);

                var timelineView = vw as TimelineViewInternal;
                if (timelineView == null)
                    return Task.FromResult(0);

                // Only activation configures the view; deactivation does nothing beyond the base
                // call.
                if (isActive)
                {
                    timelineView.IsNavToolActive = false; // This ensures that navtool in MCT viewer doesn't get overridden by the default value of true later on

                    timelineView.SetCursor(_cursor);
                    timelineView.SetMouseLayout(InputMouseLayout.Default, InputMouseAction.ZoomRectangle);
                    // Only the default mouse layout zooms by rectangle; touch input is set to pan.
                    timelineView.SetMouseLayout(InputMouseLayout.Touch, InputMouseAction.Pan);
                }
            }
            catch (Exception)
            {
            }

            return Task.CompletedTask;
        }
    }
}

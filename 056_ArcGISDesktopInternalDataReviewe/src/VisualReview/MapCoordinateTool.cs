using System;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.DataReviewer.VisualReview
{
    internal class MapCoordinateTool : MapTool
    {
        public MapCoordinateTool()
        {
            try
            {
                // A missing or unreadable cursor resource is not an error. The tool falls back to
                // the arrow cursor below.
                using (var stream = System.Windows.Application.GetResourceStream(
                    new Uri("/ArcGIS.Desktop.DataReviewer;component/Cursors/FlagMissing.cur", UriKind.Relative))?.Stream)
                {
                    if (stream != null)
                    {
                        Cursor = new System.Windows.Input.Cursor(stream);
                    }
                }
            }
            catch
            {
                // ignored
            }

            Cursor ??= System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Called when [tool mouse down].
        /// </summary>
        /// <param name="e">The <see cref="ArcGIS.Desktop.Mapping.MapViewMouseButtonEventArgs" /> instance containing the event data.</param>
        protected override void OnToolMouseDown(MapViewMouseButtonEventArgs e)
        {
            //ignore mouse down events that are anything other than the left mouse button
            if (e.ChangedButton != System.Windows.Input.MouseButton.Left)
                return;

            //handle left clicks so that HandleMouseDownAsync is called
            e.Handled = true;
        }

        protected override async Task HandleMouseDownAsync(MapViewMouseButtonEventArgs e)
        {
            // ClientToMap has to run on the QueuedTask thread. Any failure gives null, and the
            // click is then dropped.
            MapPoint point = await QueuedTask.Run(() =>
            {
                try
                {
                    return MapView.Active.ClientToMap(e.ClientPoint);
                }
                catch
                {
                    // ignored
                }

                return null;
            });

            if (point == null)
            {
                return;
            }

            // The point must be stored before the commit, because the commit reads it from the
            // shared helper.
            FlagMissingFeaturesHelper.LastPointClicked = point;

            // With no flag-missing view model open, the click records the point and does nothing
            // else.
            var commit = FlagMissingFeaturesHelper.FlagMissingViewModel?.CommitMissingFeature();
            if (commit != null)
            {
                await commit;
            }
        }

        /// <summary>
        /// Called when [tool mouse move].
        /// </summary>
        /// <param name="e">The <see cref="ArcGIS.Desktop.Mapping.MapViewMouseEventArgs" /> instance containing the event data.</param>
        protected override async void OnToolMouseMove(MapViewMouseEventArgs e)
        {
            // The name is read on the UI thread before switching to QueuedTask. An empty name
            // clears the cursor text.
            var strName = FlagMissingFeaturesHelper.FlagMissingViewModel?.SelectedSourceName;
            await QueuedTask.Run(() =>
            {
                //if no source is selected, clear the text in the cursor
                if (string.IsNullOrEmpty(strName))
                {
                    RemoveDisplayTextInCursor();
                    return;
                }

                //display the selected source name in the cursor
                UpdateDisplayTextInCursor(strName);
            });
        }

        protected override async Task OnToolDeactivateAsync(bool hasMapViewChanged)
        {
            // When neither the view model nor the dock pane exists, this returns early, so base
            // deactivation is skipped as well.
            if (FlagMissingFeaturesHelper.FlagMissingViewModel == null && FlagMissingFeaturesHelper.FlagMissingErrorInspectorDockPane == null)
                return;

            await QueuedTask.Run(() =>
            {
                RemoveDisplayTextInCursor();
            });

            await base.OnToolDeactivateAsync(hasMapViewChanged);
        }


        /// <summary>
        /// Must be called on the QueuedTask thread, or ThrowOnWrongThread throws. The text goes to
        /// the viewer of the active map view.
        /// </summary>
        internal void UpdateDisplayTextInCursor(string strName)
        {
            //we must be on QueuedTask thread
            Interop.ThrowOnWrongThread();

            int layoutId = ((View)MapViewInternal.FromMapView(MapView.Active)).ViewerID;

            IMapMemberDataSourceService mapSvc = DataReviewerModule.MapMemberDataSourceService;
            //have it pass to the extension to display the text in the cursor
            mapSvc.UpdateDisplayTextInCursor(strName, layoutId);
        }

        /// <summary>
        /// Must be called on the QueuedTask thread, the same as UpdateDisplayTextInCursor.
        /// </summary>
        private void RemoveDisplayTextInCursor()
        {
            Interop.ThrowOnWrongThread();

            IMapMemberDataSourceService mapSvc = DataReviewerModule.MapMemberDataSourceService;
            //have the extension clear the text in the cursor
            mapSvc.RemoveDisplayTextInCursor();
        }
    }
}

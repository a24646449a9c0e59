/*
 * Common activation logic for the measuring map tools; the behaviour is chosen by testing the
 * concrete tool type (distance, area, features, vertical, terrain distance). On activation it
 * loads the cursor once and deactivates itself when there is no usable map view. When view sync is
 * enabled, it walks the map views of every initialized viewer pane. For each pane's active view it
 * reuses or creates a results view model and overlay, sets the measure mode, installs the feedback
 * and enters measure mode. On deactivation it undoes this on every created map view. The view
 * models and overlays live in static tables keyed by view and shared by all tool instances, and
 * Dispose empties those tables.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Feedback;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
    internal class MeasureTool : ViewerPaneToolBase, IDisposable
    {
        /// <summary>
        /// Keyed by MapViewInternal and static, so every measure tool instance and subclass shares
        /// one results view model and one overlay per view, and both survive between activations.
        /// </summary>
        private static Hashtable _resultVMs = new Hashtable();
        private static Hashtable _resultsWindows = new Hashtable();
        #region Constructor
        public MeasureTool() :
            base()
        {
            // Only the path is stored here; the cursor itself is loaded lazily on first
            // activation.
            _cursorFile = "/ArcGIS.Desktop.Resources;component/Cursors/Measure.cur";
            InitContextMenu("esri_mapping_popupToolContextMenu", String.Empty, null);
        }
        #endregion

        #region Base Overrides
        protected override Task OnActivateAsync(bool active)
        {
            // The sync setting is read on every activation, so a change takes effect the next time
            // the tool is activated or deactivated.
            return PerformActivateAsyncAction(active, MeasurementEnvironment.GetEnvironment.IsSyncEnabled);
        }

        protected Task PerformActivateAsyncAction(bool active, bool synViews)
        {
            // Base activation is always started first, and its task is returned on every path
            // except the early deactivation.
            var retVal = base.OnActivateAsync(active);

            // Loaded once and cached. An I/O failure leaves _cursor null, so loading is retried on
            // the next activation and the feedback gets a null cursor meanwhile.
            if (_cursor == null)
            {
                try
                {
                    var sri = Application.GetResourceStream(new Uri(_cursorFile, UriKind.Relative));
                    _cursor = new Cursor(sri.Stream);
                }
                catch (System.IO.IOException)
                {
                    //Do nothing, ignore 
                }
            }

            bool isMapViewActive = false;
            var mapView = MappingModule.ActiveMapView;
            // Activating with no active map view, or one without an internal view, returns
            // DeactivateTool's task, and IsChecked is not set.
            if (active && (mapView == null || mapView.MapViewInternal == null))
            {
                return DeactivateTool();
            }
            else
            {
                IsChecked = active; //Checked state follows activation
            }

            Type mapViewType = typeof(MapViewInternal);

            // When sync is off, no view is touched, so activation only changes the checked state.
            if (synViews)
            {
                foreach (var p in FrameworkApplication.Panes)
                {
                    ViewerPaneViewModel viewerPane = p as ViewerPaneViewModel;
                    if (viewerPane != null && viewerPane.IsViewerPaneInitialized && viewerPane.View != null)
                    {
                        foreach (var view in viewerPane.GetViews(mapViewType))
                        {
                            MapViewInternal mv = view as MapViewInternal;
                            if (mv != null && mv.IsViewerCreated)
                            {
                                MeasureResultsViewModel measureResultsViewModel = null;

                                // The view model stays null for a view that has none yet; in that
                                // case deactivation skips calling Deactivate on it.
                                if (_resultVMs.ContainsKey(mv))
                                {
                                    measureResultsViewModel = _resultVMs[mv] as MeasureResultsViewModel;
                                }

                                if (active)
                                {
                                    //Make sure tool is initialized
                                    mv.SnapEnabled = true;

                                    // Only each pane's active view is set up; the pane's other map
                                    // views get snapping turned on and nothing else.
                                    if (mv == viewerPane.GetActiveView() as MapViewInternal)
                                    {
                                        isMapViewActive = true;
                                        if (measureResultsViewModel == null)
                                        {
                                            measureResultsViewModel = new MeasureResultsViewModel(mv);
                                            _resultVMs.Add(mv, measureResultsViewModel);
                                        }
                                        else
                                        {
                                            measureResultsViewModel.SetMapView(mv);
                                        }
                                        // A null Map makes the comparison false, so such a view is
                                        // treated as not global.
                                        var globeMode = mv.Map?.DefaultViewingMode == ArcGIS.Core.CIM.MapViewingMode.SceneGlobal; // defaults to false

                                        // The distance tool always uses distance mode. The
                                        // vertical and terrain tools also do so in a non-global 2D
                                        // view. Example: a vertical tool in a 2D map whose
                                        // CurrentToolID is "" calls SetDistanceMode; the same tool
                                        // in a 3D view falls through to SetVerticalMode.
                                        if (this is MeasureDistanceTool ||
                                            (!globeMode && mv.Is2D && (this is MeasureVerticalTool || this is MeasureTerrainDistanceTool)))
                                        {
                                            // In a 2D view the vertical tool switches to distance
                                            // only when no tool id is recorded yet; otherwise the
                                            // existing mode is kept.
                                            if (!(this is MeasureVerticalTool) || measureResultsViewModel.CurrentToolID == "")
                                            {
                                                // A distance tool in a 3D view gets floating
                                                // distance mode instead.
                                                if (mv.Is2D)
                                                    measureResultsViewModel.SetDistanceMode();
                                                else
                                                    measureResultsViewModel.SetFloatingDistanceMode();
                                            }
                                        }
                                        else if (this is MeasureAreaTool)
                                        {
                                            measureResultsViewModel.SetAreaMode();
                                        }
                                        else if (this is MeasureFeaturesTool)
                                        {
                                            measureResultsViewModel.SetFeatureMode();
                                        }
                                        else if (this is MeasureVerticalTool)
                                        {
                                            measureResultsViewModel.SetVerticalMode();
                                        }
                                        else if (this is MeasureTerrainDistanceTool)
                                        {
                                            measureResultsViewModel.SetDistanceMode();
                                        }
                                        // Activate runs only after the mode is chosen, so it
                                        // starts with the right mode.
                                        measureResultsViewModel.Activate();

                                        UserControl measureResultsWindow = null;
                                        if (_resultsWindows.ContainsKey(mv))
                                        {
                                            measureResultsWindow = _resultsWindows[mv] as UserControl;
                                        }

                                        // One overlay control is created per view and reused. Its
                                        // DataContext is reassigned on each activation, so it
                                        // follows the current view model.
                                        if (measureResultsWindow == null)
                                        {
                                            measureResultsWindow = new MeasureResultsView();
                                            _resultsWindows.Add(mv, measureResultsWindow);
                                        }

                                        measureResultsWindow.DataContext = measureResultsViewModel;
                                        mv.AddOverlayControl(measureResultsWindow, false);
                                        
                                        //Set the tool to draw mode
                                        mv.Feedback = new MeasureFeedback(mv, measureResultsViewModel)
                                        {
                                            Cursor = _cursor
                                        };

                                        mv.UserInputMode = UserInputMode.Default;
                                        // Enters measure mode using the view model's current types
                                        // and display units. The callback forwards each measure
                                        // notification to ProcessMeasureNotification without
                                        // awaiting it.
                                        mv.EnterMeasureMode(measureResultsViewModel.MeasureType, measureResultsViewModel.MeasurementType,
                                                            measureResultsViewModel.GetInteractiveLinearDisplayUnit().PECode,
                                                            measureResultsViewModel.GetInteractiveAreaDisplayUnit().PECode,
                                                            measureResultsViewModel.GetInteractiveLinearDisplayUnit().AbbreviationName, 
                                                            () => { if (measureResultsViewModel != null)
                                                                    Util.NonAwaitCall(() => measureResultsViewModel.ProcessMeasureNotification()); }
                                                            );
                                        
                                        // Clears any measurement graphics left over from a
                                        // previous session before the new one starts.
                                        mv.ClearMeasurementOverlay();
                                    }
                                }
                                else
                                {
                                    // Teardown runs for every created map view in the pane, not
                                    // just the active one, restoring snapping, feedback and input
                                    // mode.
                                    mv.SnapEnabled = false;
                                    mv.Feedback = null;
                                    mv.ResetUserInputMode();

                                    UserControl measureResultsWindow = null;
                                    if (_resultsWindows.ContainsKey(mv))
                                        measureResultsWindow = _resultsWindows[mv] as UserControl;

                                    if (measureResultsWindow != null)
                                        mv.RemoveOverlayControl(measureResultsWindow);
                                    
                                    mv.ClearMeasurementOverlay();
                                    mv.ExitMeasureMode();
                                    if (measureResultsViewModel != null)
                                        measureResultsViewModel.Deactivate();
                                }
                            }
                        }
                    }
                }
                // The tool stays enabled only if some pane's active view was a created map view.
                // This is evaluated only on the sync path.
                if (active)
                {
                    Enabled = isMapViewActive;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns an already completed task; pane switches are handled by activation and OnUpdate
        /// instead.
        /// </summary>
        protected override Task OnPaneActivateAsync(bool isActive)
        {
            //no special functionality needed here so just return; OnActivate method will handle this.
            return Task.FromResult(false);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Adjusts Enabled only while the active pane is an initialized viewer pane; otherwise
            // the previous state is kept.
            if (FrameworkApplication.Panes.ActivePane is ViewerPaneViewModel pane && 
                pane.IsViewerPaneInitialized)
            {
                var mapViewInternal = pane.GetActiveView() as MapViewInternal;
                bool enable = mapViewInternal != null;
                // The vertical tool is enabled only in 3D views. For example, a 2D map view leaves
                // it disabled, while every other measure tool is enabled.
                if (mapViewInternal != null 
                    && this is MeasureVerticalTool)
                    enable = !mapViewInternal.Is2D;

                // Enabled is assigned only when its value actually differs.
                if (this.Enabled != enable)
                    Enabled = enable;
            }
        }

        //Dispose
        public void Dispose()
        {
            // Because the tables are static, disposing any one instance clears the view models and
            // overlays for every measure tool.
            ClearLists();
        }

        private void ClearLists()
        {
            IDictionaryEnumerator idictionaryenumerator = _resultVMs.GetEnumerator();
            // Values are only ever added at view-model creation as MeasureResultsViewModel, so the
            // type test holds for each entry placed there.
            while (idictionaryenumerator.MoveNext() && (idictionaryenumerator.Value is MeasureResultsViewModel))
                (idictionaryenumerator.Value as MeasureResultsViewModel).Deactivate();

            _resultVMs.Clear();
            // Overlay controls are only dropped from the table here; removing them from their
            // views is done during deactivation.
            _resultsWindows.Clear();
        }

        #endregion

    }
}

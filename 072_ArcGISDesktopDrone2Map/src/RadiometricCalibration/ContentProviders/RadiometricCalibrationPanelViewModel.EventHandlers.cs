/*
 * Handles the calibration panel's user actions and map wiring: clearing the drawn calibration-area
 * overlay, zooming, confirming and cancelling. Confirming copies the panel image path and the
 * overlay polygon into Settings, then drops the overlay while keeping the area. It then runs the
 * OK callback on a worker thread with the area under the panel. Cancelling drops the overlay and
 * reports -1 to the same callback. Map draw handlers and framework sketch and tool events are
 * attached and detached as a pair, with tokens preventing a second framework subscription.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Drone2Map.Logging;
using System;
using System.Linq;
using System.Threading.Tasks;
using SketchCompletedEvent = ArcGIS.Desktop.Mapping.SketchCompletedEvent;
using RasterFunctionEditor = ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;

namespace ArcGIS.Desktop.Drone2Map.RadiometricCalibration.ContentProviders
{
    internal partial class RadiometricCalibrationPanelViewModel : ContentsProviderBase
    {
        #region Event Handler
        /// <summary>
        /// Does nothing when there is no overlay or it is not IDisposable. Only a disposed overlay
        /// is set to null, and the stored polygon is erased only when deleteArea is true, so the OK
        /// and cancel paths pass false to keep the area.
        /// </summary>
        private void ClearCalibrationArea(bool deleteArea = true)
        {
            //Remove area overlay on map control
            if (Settings.CalibrationAreaOverlay == null)
                return;
            // remove the overlay from map
            IDisposable overlay = Settings.CalibrationAreaOverlay as IDisposable;
            if (overlay != null)
            {
                overlay.Dispose();
                Settings.CalibrationAreaOverlay = null;
                // clear calibration area polygon
                if (deleteArea)
                    Settings.AreaForCalibration = null;
            }
        }

        private void OnZoomToFullExtent()
        {
            _mapControl?.GetMapControlView()?.ZoomToFullExtent();
        }

        /// <summary>
        /// The area must be read from the overlay before ClearCalibrationArea runs, because
        /// clearing sets the overlay to null. Returns a completed task at once, and the callback
        /// started by Task.Run is not awaited.
        /// </summary>
        private Task OnOKAsync()
        {
            try
            {
                string panelImagepath = PanelImagePath;

                // Update  media path
                Settings.CalibratedPanelImage = panelImagepath;

                // Update album with new calibration area
                Settings.AreaForCalibration = Settings.CalibrationAreaOverlay?.AreaAsPolygon;

                // remove the overlay layer
                ClearCalibrationArea(false);

                // Call onOK callback
                if (_onOKHandler != null && IsPanelImageLoaded)
                    Task.Run(() =>
                    {
                        try
                        {
                            // Value throws if AreaUnderPanel has no value. That exception, like
                            // any from the callback, is logged here because nothing observes the
                            // worker task.
                            _onOKHandler?.Invoke(Settings.AreaUnderPanel.Value);
                        }
                        catch (Exception ex)
                        {
                            Drone2MapLogger.Error(ex, nameof(RadiometricCalibrationPanelViewModel), nameof(OnOKAsync));
                        }
                    });
            }
            catch (Exception e)
            {
                Drone2MapLogger.Error(e, nameof(RadiometricCalibrationPanelViewModel), nameof(OnOKAsync));
            }
            return Task.CompletedTask;
        }

        private Task OnCancelInternal()
        {
            //dispose data and remove the overlay layer
            try
            {
                ClearCalibrationArea(false);
                // Call onOK callback
                _onOKHandler?.Invoke(-1);
            }
            catch (Exception e)
            {
                Drone2MapLogger.Error(e, nameof(RadiometricCalibrationPanelViewModel), nameof(OnCancelInternal));
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// True only when the settings path holds at least one non-whitespace character, so an
        /// empty or blank path counts as not loaded.
        /// </summary>
        private bool IsPanelImageLoaded => !string.IsNullOrWhiteSpace(Settings.PanelImagePath);

        #endregion

        #region Private Routines

        /// <summary>
        /// Treats the first toolbar command as the capture toggle. Returns null when there is no
        /// command list or that entry is not a ToggleCommandInfo.
        /// </summary>
        private RasterFunctionEditor.ToggleCommandInfo CaptureCalibrationAreaToolInfo
        {
            get
            {
                if (Settings.ToolbarCommands == null)
                    return null;
                //Find the toggle button
                return Settings.ToolbarCommands[0] as RasterFunctionEditor.ToggleCommandInfo;
            }
        }

        /// <summary>
        /// The draw handlers are added without a guard, so each call should be balanced by
        /// DisconnectMapControlEvents. The sketch and tool subscriptions are skipped while their
        /// tokens are set.
        /// </summary>
        private void ConnectMapControlEvents()
        {
            if (_mapControl != null)
            {
                _mapControl.DrawStarted += OnPreviewMapDrawStarted;
                _mapControl.DrawComplete += OnPreviewMapDrawCompleted;
            }
            //Region Geometry boundingpolygon event
            if (_sketchCompletedEventToken == null)
                _sketchCompletedEventToken = SketchCompletedEvent.Subscribe(OnCalibrationAreaSketched, false);
            //Active tool change event
            if (_activeToolChangedEventToken == null)
                _activeToolChangedEventToken = ActiveToolChangedEvent.Subscribe(OnActiveToolChanged, false);
        }

        /// <summary>
        /// Resets both tokens to null after unsubscribing so a later ConnectMapControlEvents
        /// subscribes again rather than skipping.
        /// </summary>
        private void DisconnectMapControlEvents()
        {
            if (_mapControl != null)
            {
                _mapControl.DrawStarted -= OnPreviewMapDrawStarted;
                _mapControl.DrawComplete -= OnPreviewMapDrawCompleted;
            }
            if (_sketchCompletedEventToken != null)
            {
                SketchCompletedEvent.Unsubscribe(_sketchCompletedEventToken);
                _sketchCompletedEventToken = null;
            }
            if (_activeToolChangedEventToken != null)
            {
                ActiveToolChangedEvent.Unsubscribe(_activeToolChangedEventToken);
                _activeToolChangedEventToken = null;
            }
        }
        #endregion

    }
}

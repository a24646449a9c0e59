/*
 * Loads the panel image named in Settings into the map control and runs a rectangle sketch tool
 * that captures the calibration area. LoadImageAsync builds a raster data connection from the
 * image path, then either creates new map content or reuses the existing layer. It waits for the
 * view to become ready, calls LoadArea and marks the image as loaded. ToggleCaptureAreaToolAsync
 * switches the sketch tool into or out of the capture context, and OnCalibrationAreaSketched
 * stores the finished rectangle and its symbol in Settings and draws them as an overlay.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using Drone2MapRadioCalibration.Map;
using ServiceContracts;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.RadiometricCalibration.ContentProviders
{
    internal partial class RadiometricCalibrationPanelViewModel : ContentsProviderBase
    {
        internal async Task LoadImageAsync()
        {
            if (string.IsNullOrEmpty(Settings.PanelImagePath))
                return;
            var view = _mapControl?.GetMapControlView();
            if (view is null)
                return;

            // The workspace is the image's folder and the dataset is its file name, so
            // C:\imgs\panel.tif gives DATABASE=C:\imgs and the dataset panel.tif.
            _dataConnection = new CIMStandardDataConnection()
            {
                WorkspaceFactory = WorkspaceFactory.Raster,
                DatasetType = esriDatasetType.esriDTRasterDataset,
                WorkspaceConnectionString =  $"DATABASE={System.IO.Path.GetDirectoryName(Settings.PanelImagePath)}",
                Dataset = System.IO.Path.GetFileName(Settings.PanelImagePath)
            };

            // SingleOrDefault throws when there is more than one layer definition. When there is
            // none, new content is created from the connection.
            if ((view.LayerDefinitions?.SingleOrDefault()) == null)
            {
                await view.SetContentAsync(MapControlContentFactoryInternal.Create(new[] { _dataConnection }, null, MapViewingMode.Map, null));
            }
            else
            {
                View_SetContent_NoChnageInData(view);
            }

            // Polls at most 15 times at 200 ms, about 3 seconds in all. After that, LoadArea runs
            // even if the view is still not ready.
            int counter = 0;
            while (!view.IsReady && counter < 15)
            {
                counter ++ ;
                await Task.Delay(200);
            }
            await LoadArea();
            Settings.IsPanelImageLoaded = true;
        }

        private async Task OnDeactivateSketchToolAsync()
        {
            // The tool is always deactivated first. If the view is null, the cursor stays as it
            // was.
            await EventingSketchTool.TryForcedDeactivateAsync();

            var view = _mapControl.GetMapControlView();
            if (view is null)
                return;

            var cursor = SketchToolBase.CreateCursor("/ArcGIS.Desktop.Resources;component/Images/Pan.cur");
            view.SetCursor(cursor);
        }

        private Task ToggleCaptureAreaToolAsync()
        {
            try
            {
                ClearCalibrationArea(deleteArea: true);
                // The tool is only switched off when it is active in the capture context. Any
                // other context is replaced by a fresh capture setup.
                if (EventingSketchTool.IsActive && EventingSketchTool.ToolContextID == c_CaptureCalibArea_ContextID)
                {

                    return EventingSketchTool.DeactivateAsync();
                }
                else
                {
                    // A low Alpha makes the sketched rectangle a translucent green.
                    var greenColor = new CIMRGBColor() { R = 0, G = 255, B = 0, Alpha = 40 };
                    var CaptureCalibArea_PolygonSymbol = EventingSketchTool.GetPolygonSymbol(greenColor);
                    EventingSketchTool.SetSketchType(SketchGeometryType.Rectangle, CaptureCalibArea_PolygonSymbol);
                    EventingSketchTool.SetContext(c_CaptureCalibArea_ContextID, null, null, view: _mapControl?.GetMapControlView());
                    return EventingSketchTool.ReactivateAsync();
                }

            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(RadiometricCalibrationPanelViewModel), nameof(ToggleCaptureAreaToolAsync), ApplicationLoggerType.Main);
            }
            // Reached only after an exception has been logged, so a failure still returns a
            // completed task.
            return Task.CompletedTask;
        }

        /// <summary>
        /// This is async void, so all errors must be caught here. The early returns still pass
        /// through finally, which deactivates the tool even for events from another context.
        /// </summary>
        private async void OnCalibrationAreaSketched(EventingSketchToolEventArgs e)
        {
            try
            {
                if (e.ToolContextID != c_CaptureCalibArea_ContextID)
                    return;
                var view = _mapControl?.GetMapControlView();
                if (view is null)
                    return;

                Settings.AreaForCalibration = e.FinishedSketch;
                Settings.AreaSymbol = e.SketchSymbol;
                // Called with deleteArea false after the new area is stored. The overlay reference
                // is then replaced by the one drawn for the new sketch.
                ClearCalibrationArea(deleteArea: false);
                Settings.CalibrationAreaOverlay = await view.AddOverlayAsync(e.FinishedSketch, e.SketchSymbol);
            }
            catch (Exception exc)
            {
                Drone2MapLogger.Error(exc, nameof(RadiometricCalibrationPanelViewModel), nameof(OnCalibrationAreaSketched), ApplicationLoggerType.Main);
                // On failure only the area is reset; AreaSymbol keeps the new symbol.
                Settings.AreaForCalibration = null;
            }
            finally
            {
                await EventingSketchTool.DeactivateAsync();

            }

        }


    }
}

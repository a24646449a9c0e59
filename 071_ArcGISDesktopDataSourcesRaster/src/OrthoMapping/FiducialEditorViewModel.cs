/*
 * Private helpers of the fiducial editor view model. They briefly flash a fiducial's map location
 * in the viewer assigned to it, switch a raster colorizer between view-based and dataset
 * statistics, and give the viewers an edit cursor and click handler while the capture-template
 * sketch tool is active in coordinate edit mode. They also handle Ctrl shortcuts on the preview
 * map and react to preview drawing, map selection and ortho mapping run events. Shared state
 * includes the viewer control array (slot 4 skipped), the fiducial-to-viewer map and the single
 * preview viewer control.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ADRF = ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Core;
using OMDM = ArcGIS.Desktop.DataSourcesRaster.OrthoMapping.DataModel;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Framework.Events;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class FiducialEditorViewModel : ViewModelBase
    {
        #region Private Methods
        private void FlashPoint(int fid)
        {
            // Runs as a fire-and-forget task on the queued thread, so failures are caught inside
            // and reported through ProcessException rather than to the caller.
            _ = QueuedTask.Run(async () =>
            {
                try
                {
                    // Viewer indexes above 3 are shifted by one, so a fiducial mapped to 4 shows
                    // in control 5, while 0 to 3 keep their slot.
                    int idx = _fidToViewId[fid];
                    if (idx > 3) // offset, in MapControl array viewer 4 is for temp map
                        ++idx;
                    MapControlView view = _viewerControls[idx]?.GetMapControlView();
                    if (view is null)
                        return;

                    // Construct marker point
                    var cimMarkerSymbol =
                        SymbolFactory.Instance.ConstructPointSymbol(ColorFactory.Instance.CreateRGBColor(0, 255, 255, 100), 14.0,
                                                                                SimpleMarkerStyle.Circle);
                    dynamic fiducial = _fiducialsTable[fid];
                    dynamic mapPoint = ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(fiducial.MapX, fiducial.MapY, view.SpatialReference);

                    var symbolRef = cimMarkerSymbol.MakeSymbolReference();
                    var overlayObject = view.AddOverlay(mapPoint, symbolRef);

                    // Disposing the overlay removes it, so the cyan marker stays visible only for
                    // the one-second delay.
                    using (overlayObject)
                    {
                        // wait
                        await Task.Delay((int)1000);
                    }
                }
                catch (Exception ex)
                {
                    OrthoUtils.ProcessException("FiducialEditorViewModel", "FlashPoint", ex);
                }
            }, TaskCreationOptions.None);
        }
        /// <summary>
        /// Returns true only for RGB or stretch colorizers. With DRA on, statistics come from the
        /// area of view, otherwise from the whole dataset. Any other colorizer or a null definition
        /// is left unchanged and returns false.
        /// </summary>
        private bool CheckEnableDRA(CIMRasterLayer layerDef)
        {
            var statsType = IsDRA ? RasterStretchStatsType.AreaOfView : RasterStretchStatsType.Dataset;
            if (layerDef?.Colorizer is CIMRasterRGBColorizer rgbColorizer)
                rgbColorizer.StretchStatsType = statsType;
            else if (layerDef?.Colorizer is CIMRasterStretchColorizer stretchColorizer)
                stretchColorizer.StatsType = statsType;
            else
                return false;
            return true;
        }
        private void OnActiveToolChanged(ToolEventArgs e)
        {
            // The template button shows as checked only while the eventing sketch tool is current
            // under the capture-template context.
            if (EditTemplateToolInfo != null)
                EditTemplateToolInfo.IsChecked = e.CurrentID == "esri_datasourcesraster_EventingSketchTool" && EventingSketchTool.ToolContextID == c_CaptureTemplate_ContextID;

            bool isCoordsEditActive = e.CurrentID == "esri_datasourcesraster_EventingSketchTool" &&
                                      EventingSketchTool.ToolContextID == c_CaptureTemplate_ContextID && IsCoordsEditMode;

            // Both branches act only when the control array holds exactly c_viewers entries;
            // otherwise no cursor is changed.
            if (isCoordsEditActive && _viewerControls != null && _viewerControls.Count() == c_viewers)
            {
                for (int i = 0; i < c_viewers; ++i)
                {
                    if (i != 4) // don't include any temp map in the list
                    {
                        MapControlView view = _viewerControls[i]?.GetMapControlView();
                        SetCursor(view, i, true);
                    }
                }
            }
            else if (_viewerControls != null && _viewerControls.Count() == c_viewers)
            {
                for (int i = 0; i < c_viewers; ++i)
                {
                    if (i != 4) // don't include any temp map in the list
                    {
                        MapControlView view = _viewerControls[i]?.GetMapControlView();
                        SetCursor(view, i, false);
                    }
                }
            }
        }
        private void SetCursor(MapControlView view, int idx, bool bset)
        {
            if (view == null)
                return;

            if (bset)
            {
                view.SetCursor(_cursor);
                // Each viewer's click handler captures its own index, so a click edits the
                // fiducial point for that viewer.
                view.SetCustomMouseDown(async (selection) => await EditFiducialPointAsync(idx));
            }
            else
            {
                // Clearing the handler before the cursor returns the view to its default mouse
                // behaviour.
                view.SetCustomMouseDown(null);
                view.SetCursor(null);
            }
        }
        private void OnKeyDown(IntPtr wParam, IntPtr lParam)
        {
            try
            {
                MapControlView mapControlView = _viewerControl?.GetMapControlView();
                if (mapControlView is null)
                    return;

                // wParam carries the virtual key code, which is compared against the virtual keys
                // for D and F.
                char character = (char)wParam;
                bool bCtrl = ADRF.RFxEditorUtils.IsCtrlKeyPressed();
                if (bCtrl && character == KeyInterop.VirtualKeyFromKey(Key.D))
                {
                    // Ctrl+D removes the template graphic; Ctrl+F zooms the preview to full
                    // extent.
                    RemoveTemplateGraphic(true);
                }
                else if (bCtrl && character == KeyInterop.VirtualKeyFromKey(Key.F))
                {
                    mapControlView.ZoomToFullExtent();
                }
            }
            catch (Exception ex)
            {
                OrthoUtils.ProcessException("FiducialEditorViewModel", "OnKeyDown", ex);
            }
        }
        private void OnPreviewMapDrawStarted(object sender, EventArgs e)
        {
            // Raised for binding so the UI can show that the preview is drawing.
            IsDrawingPreviewMap = true;
            NotifyPropertyChanged(nameof(IsDrawingPreviewMap));
        }
        private void OnPreviewMapDrawCompleted(object sender, EventArgs e)
        {
            IsDrawingPreviewMap = false;
            NotifyPropertyChanged(nameof(IsDrawingPreviewMap));
        }
        private void OnPreviewMapContentLoaded(object sender, EventArgs e)
        {
            // The key handler is attached only once content has loaded, when the preview map view
            // can exist.
            var mapView = _viewerControl?.GetMapControlView();
            if (mapView is not null)
                mapView.CustomKeyDownHandler = OnKeyDown;
        }
        private void OnSelectionChanged(ArcGIS.Desktop.Mapping.Events.MapSelectionChangedEventArgs e)
        {
            if (e.Map.URI != _mapPath)
                return; // ignore selection change, not our map

            // re-evaluate
            _querystring = string.Empty;
            UpdateImageList();
        }
        private async Task OnOMProcessRunStateChangedEvent(OrthoMappingProcessRunEventArgs e)
        {
            // Events without a session, or from another session, are ignored.
            if (string.IsNullOrEmpty(_sessionID) || e?.Session?.WorkspaceInfo?.GetID() != _sessionID)
                return;
            // The suspended flag is updated even when the editor is inactive, so it is current
            // when the editor becomes active again.
            _isSuspended = e.Starting;

            // connect project layer only, image will be disconnected by the runner
            var uri = _viewerControl?.GetMapControlView()?.LayerDefinitions?.SingleOrDefault()?.URI;
            if (string.IsNullOrEmpty(uri) || !_isActive)
                return;

            // Disconnects the project layer while a run starts and reconnects it when the run
            // ends.
            await DataSourcesRasterModule.OrthoMapper.ConnectLayerAsync(MapControlView.TempProjectId, uri, !_isSuspended);
        }
        private void ComputeFilmCoords(Envelope extent)
        {
            // The eight offsets give four corners first, then the midpoints of the left, right,
            // top and bottom edges.
            double[] xx = new double[] { -1, 1, -1, 1, -1, 1, 0, 0 };
            double[] yy = new double[] { -1, 1, 1, -1, 0, 0, 1, -1 };
            _x = new double[8];
            _y = new double[8];
            for (int i = 0; i < 8; ++i)
            {
                // 0.5 ± 0.45 places points at 5% and 95% of the size, so a width of 1000 gives x
                // values 50, 950 or 500. Positions are relative to a zero origin, not the extent's
                // XMin or YMin.
                _x[i] = (0.5 + xx[i] * 0.45) * extent.Width;
                _y[i] = (0.5 + yy[i] * 0.45) * extent.Height;
            }
        }
        private void CheckTemplates()
        {
            // Navigation is disabled when restricted to the current image or when no switch is
            // possible.
            CanNavigate = !_currentImageOnly && CanSwitchImage();
            NotifyPropertyChanged(nameof(CanNavigate));

            // Fiducials can be computed only while the template is valid; both flags are raised
            // for the bound UI.
            CanComputeFiducials = IsTemplateValid();
            NotifyPropertyChanged(nameof(CanComputeFiducials));
        }
        #endregion Private Methods
    }
}

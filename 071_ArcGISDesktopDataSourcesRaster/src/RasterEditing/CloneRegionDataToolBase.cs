/*
 * Provides a map tool that copies or fills raster pixels from a selected region, driven by a
 * three-state mode machine. In Select mode, a clicked point either selects an existing region and
 * moves on to Move mode, or starts a rectangle sketch and moves on to Sketch mode. Finishing that
 * rectangle adds a temporary region and enters Move mode. A click in Move mode applies a paste or
 * fill operation at that point, undoes and removes the temporary region, and returns to Select
 * mode. Raster previews of the pending operation are redrawn while dragging or stepping through
 * sketch undo and redo, and ResetAsync drops all of this state together.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;

using ArcGIS.Desktop;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using MapView = ArcGIS.Desktop.Mapping.MapView;


namespace ArcGIS.Desktop.DataSourcesRaster.RasterEditing
{
    internal enum CloneRegionDataToolMode
    {
        Select = 0,
        Sketch,
        Move
    }

    /// <summary>
    /// Subclasses set _isFillMode to choose between filling and pasting the captured region.
    /// </summary>
    internal abstract class PixelEditorCloneRegionDataToolBase : PixelEditorToolBase
    {
        public PixelEditorCloneRegionDataToolBase()
        {
            // Each click yields a single map point, which the Move step uses as the place to paste
            // or fill.
            _sketchType = Mapping.SketchGeometryType.Point;

            _cursor = SketchToolBase.CreateCursor("/ArcGIS.Desktop.Resources;component/Cursors/SelectByBox.cur", null);
        }

        bool _mousedown = false;
        /// <summary>
        /// Net count of sketch undos minus redos since the last finished sketch; returning to zero
        /// means the sketch is back where it was.
        /// </summary>
        int _sketchUpdateCounter = 0;
        /// <summary>
        /// Operation id of the region added in Sketch mode, or -1 when there is none to undo.
        /// </summary>
        int _sketchedTempRegionOpID = -1;
        bool _hasRasterFeedbackRendered = false;

        /// <summary>
        /// Mouse-move previews pass through this invoker, built with 50, so a fast drag does not
        /// start a render for every move event.
        /// </summary>
        DelayedInvoker _debouncer = new DelayedInvoker(50);

        CloneRegionDataToolMode _toolOpMode = CloneRegionDataToolMode.Select;

        protected bool _isFillMode = false;

        protected override async Task OnActivatedAsync()
        {
            // Every exit path goes through ResetAsync, so a fresh activation should find no
            // preview, no temporary region and a zero undo count.
            System.Diagnostics.Debug.Assert(!_hasRasterFeedbackRendered
                && _sketchedTempRegionOpID < 0
                && _sketchUpdateCounter == 0);

            _toolOpMode = CloneRegionDataToolMode.Select;
            Session?.SetCurrentDataCaptureMode(_isFillMode);

            // A region selected before activation lets the user go straight to placing it,
            // skipping selection.
            if (!string.IsNullOrEmpty(Session?.SelectedRegionXML))
            {
                _toolOpMode = CloneRegionDataToolMode.Move;
                await SetEditSketchGeometryAsync(Session.SelectedRegionXML);
            }

            await base.OnActivatedAsync();
        }

        protected override async Task OnDeactivatedAsync()
        {
            await ResetAsync();

            Session?.SetCurrentDataCaptureMode(null);
            await base.OnDeactivatedAsync();
        }

        /// <summary>
        /// Runs as async void, so exceptions thrown by ResetAsync are not seen by the caller.
        /// </summary>
        protected override async void OnUpdate()
        {
            base.OnUpdate();

            // Resets only when the tool is enabled, in Move mode, and the session no longer has a
            // selected region, for instance after it was cleared elsewhere.
            if (!(Enabled && _toolOpMode == CloneRegionDataToolMode.Move) || Session.HasRegionSelected) return;

            await ResetAsync();
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.ChangedButton != MouseButton.Left) return;

            _mousedown = true;
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);

            if (e.ChangedButton != MouseButton.Left) return;

            _mousedown = false;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (!_mousedown) return;

            _debouncer.Invoke(() => RenderRasterFeedbackAsync());
        }

        protected override void OnDoubleClick(MouseButtonEventArgs e)
        {
            base.OnDoubleClick(e);
        }

        protected override Task OnSketchUpdatedImplAsync(MapSketchUpdatedEventArgs e)
        {
            // For example, one undo makes the count 1 and triggers a preview render, and a later
            // redo brings it back to 0, which resets the tool.
            if (e.SketchOperationStackChangeType == SketchOperationStackChangeType.Undone)
                _sketchUpdateCounter++;
            else if (e.SketchOperationStackChangeType == SketchOperationStackChangeType.Redone)
                _sketchUpdateCounter--;

            if (_sketchUpdateCounter == 0)
                return ResetAsync();
            else
                return RenderRasterFeedbackAsync();
        }

        protected override async Task OnSketchFinishedImplAsync(MapSketchFinishedEventArgs e)
        {
            string selectedSketchGeomXml = string.Empty;

            _sketchUpdateCounter = 0;
            // The counter is zeroed here, so undo and redo counting restarts for each new sketch.
            e.MapView.InvalidateEditSketch(e.SketchId);

            if(_toolOpMode == CloneRegionDataToolMode.Select)
            {
                await Session.SelectRegionAsync(e.GeometryString);
                selectedSketchGeomXml = Session.SelectedRegionXML;

                if (!string.IsNullOrEmpty(selectedSketchGeomXml))
                {
                    _toolOpMode = CloneRegionDataToolMode.Move;
                }
                else if(e.MapView.Feedback is PixelEditorToolFeedback feedback)
                {
                    // Reaching Sketch mode from Select expects any earlier temporary region to
                    // have been removed already.
                    System.Diagnostics.Debug.Assert((_sketchedTempRegionOpID < 0));

                    _toolOpMode = CloneRegionDataToolMode.Sketch;
                    string sketchSymbolXml = await GetPolygonHighlightSymbolXmlAsync();
                    // The rectangle starts at the clicked point, and its finished geometry returns
                    // here in Sketch mode.
                    feedback.StartAltEditSketch(Mapping.SketchGeometryType.Rectangle, sketchSymbolXml, e.GeometryString as MapPoint);
                }
            }
            else if (_toolOpMode == CloneRegionDataToolMode.Sketch)
            {
                var regionOpIDs = await DataSourcesRasterModule.PixelEditor.AddRegionAsync(
                        Session, 
                        e.GeometryString, 
                        Session.RegionColor);

                // Move mode is entered only if the add returned a valid operation id and the new
                // region became the selection; otherwise the tool stays in Sketch mode.
                if (regionOpIDs.Item1 > -1 && !string.IsNullOrEmpty(Session.SelectedRegionXML))
                {
                    _toolOpMode = CloneRegionDataToolMode.Move;
                    _sketchedTempRegionOpID = regionOpIDs.Item1;
                    selectedSketchGeomXml = Session.SelectedRegionXML;
                }
            }
            else
            {
                // The preview flag is cleared before applying the edit, so a later reset does not
                // clear a preview that the operation replaces.
                _hasRasterFeedbackRendered = false;

                await Session.OperationManager.DoAsync(new PixelEditorDataEditOperation(
                  Session,
                  _isFillMode ? esriPixelEditorOperation.esriPixelEditorOperationFillDataCaptureRegion : esriPixelEditorOperation.esriPixelEditorOperationPasteDataCaptureRegion,
                  new PixelEditorOperationParams { Blend = false, BlendWidth = 2, RegionID = Session.SelectedRegionID, CaptureFromSourceLayerURI = Session.CaptureFromSourceLayerURI },
                  e.GeometryString));    // MapPoint

                // The temporary region is discarded only after the edit, since the edit reads from
                // it through SelectedRegionID.
                await CheckRemoveSketchedTempRegionAsync();
              
                _toolOpMode = CloneRegionDataToolMode.Select;
            }

            // In Sketch mode the alternate rectangle sketch is still active and must not be
            // overwritten; an empty XML here clears the edit sketch.
            if(_toolOpMode != CloneRegionDataToolMode.Sketch)
                await SetEditSketchGeometryAsync(selectedSketchGeomXml, e.MapView.Feedback);
        }

        private Task SetEditSketchGeometryAsync(string geomXml, IViewerFeedback vfb = null)
        {
            // Without an explicit feedback, the tool falls back to the current view's feedback,
            // which may be null.
            if (vfb == null)
            {
                vfb = _view?.Feedback;
            }

            if (!(vfb is PixelEditorToolFeedback feedback)) return Task.CompletedTask;

            feedback.SetEditSketchGeometry(geomXml);

            // No preview is rendered when the sketch was cleared or when capturing from the same
            // layer.
            if (string.IsNullOrEmpty(geomXml) || Session.IsCapturingFromSameLayer) return Task.CompletedTask;

            return RenderRasterFeedbackAsync();
        }

        private Task RenderRasterFeedbackAsync(ArcGIS.Core.Geometry.Geometry geom = null, bool clear = false)
        {
            // The flag is set before the render starts, so CheckClearRasterFeedbackAsync knows a
            // preview may need clearing.
            _hasRasterFeedbackRendered = !clear;
            return Session.RenderCaptureOperationFeedbackAsync(_isFillMode, geom, clear);
        }

        private Task CheckClearRasterFeedbackAsync()
        {
            if (!_hasRasterFeedbackRendered) return Task.CompletedTask;

            _hasRasterFeedbackRendered = false;
            return RenderRasterFeedbackAsync(null, true);
        }

        private Task CheckRemoveSketchedTempRegionAsync()
        {
            if(_sketchedTempRegionOpID < 0) return Task.CompletedTask;

            var opIDs = new int[] { _sketchedTempRegionOpID };
            // The id is cleared before awaiting, so a second call made meanwhile does nothing
            // instead of undoing the same operation twice.
            _sketchedTempRegionOpID = -1;

            var undoTask = DataSourcesRasterModule.PixelEditor.UndoOperationAsync(opIDs);
            var removeTask = DataSourcesRasterModule.PixelEditor.RemoveOperationAsync(opIDs);

            // The undo and remove calls are both started before either is awaited, and this waits
            // for both to finish.
            return Task.WhenAll( new Task<bool>[] { undoTask, removeTask});
        }

        private async Task ResetAsync()
        {
            _sketchUpdateCounter = 0;
            _toolOpMode = CloneRegionDataToolMode.Select;

            // Previews are cleared first, then the temporary region is dropped, then the edit
            // sketch is emptied, which also skips rendering because the XML is empty.
            await CheckClearRasterFeedbackAsync();
            await CheckRemoveSketchedTempRegionAsync();
            await SetEditSketchGeometryAsync(string.Empty);
        }
    }
}

/*
 * Runs an edit sketch on a view for a sketch tool. The constructor clears any existing sketch.
 * Activate starts a new sketch with the given geometry type and symbol; if initial geometry was
 * supplied, it loads that geometry and enters the given edit mode. Deactivate finishes and then
 * clears the sketch. Key presses run on the queued worker task. L switches the layer between fully
 * transparent and its saved transparency, and Escape restores that transparency and deactivates
 * the tool after a short delay.
 */
using System;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;
using MapView = ArcGIS.Desktop.Mapping.MapView;

namespace ArcGIS.Desktop.Drone2Map.MapTools {
    internal sealed class EventingSketchToolFeedback : IViewerFeedback {
        private Internal.Mapping.View _view;
        private Layer _layer;
        private int _sketchId = -1;
        private int _sketchEditMode = -1;
        /// <summary>
        /// A negative value means the layer's transparency has not been saved yet; the first L
        /// press stores the real value, and Escape and later L presses restore it.
        /// </summary>
        private double _lyrTransparency = -777;
        private string _symbolXml = string.Empty;
        private string _sketchGeomXml = string.Empty;
        private SketchGeometryType _sketchType = SketchGeometryType.Rectangle;

        public EventingSketchToolFeedback(Internal.Mapping.View view, SketchGeometryType sketchType, string symbolXml, Layer layer, string sketchGeomXml = "", int sketchEditMode = -1) {
            this._view = view;
            this._layer = layer;
            this._symbolXml = symbolXml;
            this._sketchType = sketchType;
            this._sketchGeomXml = sketchGeomXml;
            this._sketchEditMode = sketchEditMode;
            _view.ClearEditSketch();
        }

        public Cursor Cursor { get; set; }
        public void Activate() {
            this._sketchId = this._view.StartEditSketch(this._sketchType, this._symbolXml);
            if(!string.IsNullOrWhiteSpace(this._sketchGeomXml)) {
                this._view.SetEditSketchGeometry(this._sketchGeomXml);
                _ = this._view.ModifyEditSketch(this._sketchEditMode);
            }
        }
        public void Deactivate() {
            this._view.FinishEditSketch();
            this._view.ClearEditSketch();
        }
        public void OnKeyDown(char key, nint lParam) {
            QueuedTask.Run(() => {
                if(key == KeyInterop.VirtualKeyFromKey(Key.Escape)) {
                    if(_layer is not null && this._lyrTransparency >= 0) {
                        _layer.SetTransparency(this._lyrTransparency);
                    }
                    _ = new DelayedInvoker(deferMS: 25).InvokeTask(EventingSketchTool.DeactivateAsync);
                }

                if(key == KeyInterop.VirtualKeyFromKey(Key.L)) {
                    if(_layer is null) {
                        return;
                    }
                    if(this._lyrTransparency < 0) {
                        this._lyrTransparency = _layer.Transparency;
                    }
                    // If the layer is at 30, the first press saves 30 and sets 100; the next press
                    // sees 100 and restores 30.
                    _layer.SetTransparency((_layer.Transparency < 100) ? 100 : this._lyrTransparency);
                }
            });
        }
        public void OnMouseDown(ViewerMouseButtonEventArgs e) {
        }
    }
}

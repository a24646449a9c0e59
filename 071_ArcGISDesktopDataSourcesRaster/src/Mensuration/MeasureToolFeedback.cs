/*
 * Drives the edit sketch in a map view while a mensuration measure tool is active, and on the
 * first click of a height measurement asks MensurationManager to constrain the tool at the clicked
 * map point. The constructor clears any existing sketch, Activate starts a new sketch and can
 * preload geometry, and Deactivate finishes and clears it and resets the click count. Pressing
 * Escape deselects the tools gallery item and switches to the explore tool.
 */
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Win32;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using View = ArcGIS.Desktop.Internal.Mapping.View;
using POINT = ArcGIS.Desktop.Internal.Mapping.Win32.POINT;

namespace ArcGIS.Desktop.DataSourcesRaster.Mensuration
{
    internal sealed class MeasureToolFeedback : IViewerFeedback
    {
        private View _view;
        private Layer _layer;

        private SketchGeometryType _sketchType;
        private esriMensurationOperation _measureOp = (esriMensurationOperation)(-1);
        private int _sketchEditMode = -1;
        private string _sketchGeomXml = string.Empty;
        private int _sketchId = -1;

        public Cursor Cursor { get; set; }

        public MeasureToolFeedback(View view, Layer layer, SketchGeometryType sketchType, esriMensurationOperation measureOp, int sketchEditMode = -1, string sketchGeometryXml = "")
        {
            this._view = view;
            this._layer = layer;
            this._sketchType = sketchType;
            this._measureOp = measureOp;
            this._sketchEditMode = sketchEditMode;
            this._sketchGeomXml = sketchGeometryXml ?? string.Empty;
            _view.ClearEditSketch();
        }

        public void Activate()
        {
            _sketchId = _view.StartEditSketch(_sketchType, "");
            // Geometry and edit mode are applied only after StartEditSketch has created the
            // sketch; a null, empty or whitespace XML leaves the new sketch empty.
            if (!string.IsNullOrWhiteSpace(_sketchGeomXml))
            {
                _view.SetEditSketchGeometry(_sketchGeomXml);
                _view.ModifyEditSketch(_sketchEditMode);
            }
        }

        public void OnKeyDown(char key, IntPtr lParam)
        {
            if (key == KeyInterop.VirtualKeyFromKey(Key.Escape))
            {
                // The gallery reset and tool switch are deferred through a DelayedInvoker rather
                // than run inside the key handler itself.
                new DelayedInvoker(25).InvokeTask(() => 
                {
                    if (MensurationManager.ToolsGallery != null)
                        MensurationManager.ToolsGallery.SelectedItem = null;
                    return FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool"); 
                });
            }
        }

        public void Deactivate()
        {
            _view.FinishEditSketch();
            _view.ClearEditSketch();
            // Resetting the count means the next activation treats its first click as the first
            // vertex again.
            nVertices = 0;
        }

        private bool AreHeightConstraintsEnabled 
        { 
            get 
            { 
                return Properties.Settings.Default.Mensuration_EnableHeightConstraints; 
            } 
        }

        private int nVertices = 0;

        /// <summary>
        /// Clicks are counted in pairs: the first click (count 1) triggers the constraint, and the
        /// second (count 2) resets the count to 0. So clicks 1 and 3 constrain, while clicks 2 and
        /// 4 only reset. Clicks are not counted at all unless a height tool is active and the
        /// setting is on.
        /// </summary>
        public async void OnMouseDown(ViewerMouseButtonEventArgs e)
        {
            if(MeasureToolBase.IsHeightMeasureToolActive() && AreHeightConstraintsEnabled)
            {
                nVertices++;
                if (nVertices == 1)
                {
                    await ConstrainMeasureToolAsync();
                }

                if (nVertices > 1)
                {
                    nVertices = 0;
                }
            }
        }

        private async Task ConstrainMeasureToolAsync()
        {
            try
            {
                if (_view == null)
                    return;

                var hWnd = _view.GetWindowHandle(IntPtr.Zero);

                //Get the mouse position.
                POINT p;
                Win32Helper.GetCursorPos(out p);
                Win32Helper.ScreenToClient(hWnd, out p);

                double x = 0.0, y = 0.0;
                _view.ClientToWorld(p.X, p.Y, ref x, ref y);
                // The current tool id chooses the measurement type; any other tool passes an empty
                // type.
                string measurementType = "";
                string currentTool = FrameworkApplication.CurrentTool;
                if (currentTool == "esri_datasourcesraster_measureBaseToTopHeightTool")
                    measurementType = "BASE_TOP";
                if (currentTool == "esri_datasourcesraster_measureBaseToTopShadowHeightTool")
                    measurementType = "BASE_TOP_SHADOW";
                if (currentTool == "esri_datasourcesraster_measureTopToTopShadowHeightTool")
                    measurementType = "TOP_TOP_SHADOW";


                await MensurationManager.ConstrainMeasureToolAsync(x, y, _view.SpatialReference, measurementType);
            }
            catch (Exception ex)
            {
                OrthoUtils.ProcessException("MeasureToolFeedback", "ConstrainMeasureToolAsync", ex);
            }
        }
    }
}

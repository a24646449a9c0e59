/*
 * Shows estimated image-link positions as overlay graphics in an image inspection viewer.
 * OverlayEstimatedImageLinkAsync first removes any graphics layer left from an earlier overlay. It
 * then picks one of two cached symbol lists, each a blue image-link point symbol paired with a
 * circle-outline marker, and passes them to OverlaySymbolsAtPointAsync along with the point. The
 * symbol lists are built lazily on first use and kept in fields for later calls. Removing the
 * layer must happen on the worker thread, and ClearOverlaysAsync arranges that through QueuedTask.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Common;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Utils;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Map;
using ArcGIS.Desktop.Drone2Map.PropertyPages;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints
{
    internal class ImageLinksViewerMappingController : ImageViewerController
    {
        // object to store links graphics for quick display removal when zooming/panning
        private List<CIMSymbolReference> _imageLinkEstimateSymbols;
        /// <summary>
        /// Refined-estimate symbol list, filled once on first use in the same way as the estimate
        /// list.
        /// </summary>
        private List<CIMSymbolReference> _imageLinkRefinedSymbols;

        // cim symbols construction
        private CIMPointSymbol _imageLinkPointSymbol;
        /// <summary>
        /// Overwritten on every call to GetImageLinkEstimatePointSymbolCloneAsync; callers receive
        /// clones of it, never the field itself.
        /// </summary>
        private CIMPointSymbol _imageLinkEstimatePointSymbol;
        /// <summary>
        /// Built once; each call to GetCircleOutlineMarker restyles a clone and leaves this copy
        /// unchanged.
        /// </summary>
        private CIMPointSymbol _circleOutlineSymbol;

        /// <summary>
        /// Uses the current project first and the current batch project second; if neither is a
        /// LoggingAndGpSupport, this is null and LogToProject does nothing.
        /// </summary>
        private Project.LoggingAndGpSupport ProjectLogger => Drone2MapModule.Instance.D2MService.CurrentD2MProject as Project.LoggingAndGpSupport ?? Drone2MapModule.Instance.D2MService.CurrentD2MBatchProject as Project.LoggingAndGpSupport;

        /// <summary>
        /// Invoked on every viewer draw completion, before the base handler runs.
        /// </summary>
        public Action ViewerDrawCompleteAction { get; set; }

        internal override async Task ClearOverlaysAsync()
        {
            // ClearGraphicLayer asserts it is on the worker thread, so it has to be queued here
            // rather than called directly.
            await QueuedTask.Run(() =>
            {
                ClearGraphicLayer();
            });
        }

        private void ClearGraphicLayer()
        {
            Drone2MapModule.EnsureWorkerThread();
            // Before a map control or map exists there is nothing to clear, so the method returns
            // quietly.
            if (_mapControl == null || Map == null)
                return;

            // remove graphic layer if exist
            var graphicLayer = Map.GetLayersAsFlattenedList().Where((x) =>
            {
                return x is GraphicsLayer && x.Name == GraphicsLayerName;
            }).FirstOrDefault();

            if (graphicLayer != null && graphicLayer is IElementContainer)
            {
                Map.RemoveLayer(graphicLayer);
            }
        }

        internal override void OnMapControlViewerDrawingCompleted(EventArgs e)
        {
            // The action runs before the base handler, so it sees the state from before the base
            // logic.
            if (ViewerDrawCompleteAction != null)
                ViewerDrawCompleteAction();

            base.OnMapControlViewerDrawingCompleted(e);
        }

        internal override Task CustomizeInspectionMapControlAsync(MapControl control)
        {
            if (ImageView != null)
            {
                // Swaps in a navigation handler with a cross cursor; when ImageView is null,
                // nothing changes but the task still completes.
                ImageView.Navigation = new ImageLinkViewerNavigation(ImageView, System.Windows.Input.Cursors.Cross);
                ImageView.IsNavToolActive = true;
            }

            return Task.CompletedTask;
        }

        private void LogToProject(string message, MessageType messageType = MessageType.Info, ProjectLogLevel grouping = ProjectLogLevel.Basic)
        {
            ProjectLogger?.Log(message, Project.ProjectWorkflowCategory.Project, grouping, messageType);
        }

        #region Symbols

        internal async Task<CIMPointSymbol> GetImageLinkEstimatePointSymbolCloneAsync()
        {
            try
            {
                // The symbol is rebuilt on every call, size 14 in blue; a null result falls back
                // to the default image-link symbol.
                _imageLinkEstimatePointSymbol = await ControlSymbolUtils.Instance.BuildImageLinkSymbolAsync(Mapping.ColorFactory.Instance.BlueRGB, 14);
                if (_imageLinkEstimatePointSymbol == null)
                {
                    _imageLinkEstimatePointSymbol = await ControlSymbolUtils.Instance.BuildDefaultSymbolAsync(ControlSymbolType.ImageLink);
                }
            }
            catch (Exception e)
            {
                LogError(e, "GetImageLinkEstimatePointSymbolCloneAsync", "ImageLinksViewerMappingController");
            }
            // If both the build and the fallback throw, the field keeps its earlier value; on a
            // first call that is null and null is returned.
            return _imageLinkEstimatePointSymbol?.Clone();
        }

        internal async Task<CIMPointSymbol> GetImageLinkPointSymbolCloneAsync()
        {
            try
            {
                // Reads the image-link symbol from settings on every call and falls back to the
                // built default when settings return null.
                _imageLinkPointSymbol = await ControlSymbolUtils.Instance.GetDefaultSymbolFromSettingsAsync(ControlSymbolType.ImageLink);
                if (_imageLinkPointSymbol == null)
                {
                    _imageLinkPointSymbol = await ControlSymbolUtils.Instance.BuildDefaultSymbolAsync(ControlSymbolType.ImageLink);
                }
            }
            catch (Exception e)
            {
                LogError(e, "GetImageLinkPointSymbolCloneAsync", "ImageLinksViewerMappingController");
            }

            return _imageLinkPointSymbol?.Clone();
        }

        internal CIMPointSymbol GetCircleOutlineMarker()
        {
            if (_circleOutlineSymbol == null)
            {
                // Built only on the first call: a 14-point blue circle whose second polygon layer
                // is replaced by a fill with alpha 0, so the inside is not drawn.
                _circleOutlineSymbol = SymbolFactory.Instance.ConstructPointSymbol(ColorFactory.Instance.BlueRGB, 14, SimpleMarkerStyle.Circle);

                (((_circleOutlineSymbol.SymbolLayers[0] as CIMVectorMarker).MarkerGraphics[0].Symbol) as CIMPolygonSymbol).SymbolLayers[1] = SymbolFactory.Instance.ConstructSolidFill(ColorFactory.Instance.CreateRGBColor(255, 255, 0, 0));
            }
            if (_circleOutlineSymbol != null)
            {
                // Only the clone gets the 1-point blue stroke on layer 0; the result is a
                // transparent circle with a thin blue outline.
                var clone = _circleOutlineSymbol.Clone();
                (((clone.SymbolLayers[0] as CIMVectorMarker).MarkerGraphics[0].Symbol) as CIMPolygonSymbol).SymbolLayers[0] = SymbolFactory.Instance.ConstructStroke(ColorFactory.Instance.BlueRGB, 1, SimpleLineStyle.Solid);
                return clone;
            }
            return null;
        }

        #endregion Symbols

        #region Refined

        private async Task<IReadOnlyList<CIMSymbolReference>> ImageLinkRefinedEstimateSymbolsAsync()
        {
            // Built only once; later calls return the same list even if the symbol settings
            // change.
            if (_imageLinkRefinedSymbols == null)
            {
                if (_imageLinkRefinedSymbols == null)
                    _imageLinkRefinedSymbols = new List<CIMSymbolReference>();

                CIMPointSymbol pointSymbol = await GetImageLinkEstimatePointSymbolCloneAsync();

                // The list order is point symbol first, then the circle outline.
                _imageLinkRefinedSymbols.Add(pointSymbol.MakeSymbolReference());
                _imageLinkRefinedSymbols.Add(GetCircleOutlineMarker().MakeSymbolReference());
            }

            return _imageLinkRefinedSymbols;
        }

        private async Task<IReadOnlyList<CIMSymbolReference>> ImageLinkEstimateSymbolsAsync()
        {
            if (_imageLinkEstimateSymbols == null)
            {
                if (_imageLinkEstimateSymbols == null)
                    _imageLinkEstimateSymbols = new List<CIMSymbolReference>();

                CIMPointSymbol pointSymbol = await GetImageLinkEstimatePointSymbolCloneAsync();

                _imageLinkEstimateSymbols.Add(pointSymbol.MakeSymbolReference());
                _imageLinkEstimateSymbols.Add(GetCircleOutlineMarker().MakeSymbolReference());
            }

            return _imageLinkEstimateSymbols;
        }

        internal async Task<IReadOnlyList<Element>> OverlayEstimatedImageLinkAsync(MapPoint pt, bool isRefinedEstimate = false)
        {
            // Clearing comes before the null check, so a null point still removes the old overlay
            // and returns an empty list.
            await ClearOverlaysAsync();

            if (pt == null)
                return Enumerable.Empty<Element>().ToList();

            var mapPt = pt;
            // The flag only chooses which cached list is used; both lists are built from the same
            // two symbols.
            var gl = isRefinedEstimate ? await ImageLinkRefinedEstimateSymbolsAsync() : await ImageLinkEstimateSymbolsAsync();

            return await OverlaySymbolsAtPointAsync(mapPt, gl);
        }

        #endregion Refined

        internal override void LogError(string msg, string className, string functionName, bool logToProject = false)
        {
            // Always written to the application log; it goes to the project log only when
            // logToProject is true.
            Drone2MapLogger.Error(msg, className, functionName);
            if (logToProject)
            {
                LogToProject(msg, MessageType.Error);
            }
        }

        protected override void OnFirstViewerExtentChanged()
        {
            // Runs once, on the first extent change, when the map control is ready to host the
            // navigation control.
            MapUtils.Instance.AddNavigationControlToMapControl(MapControl);
        }
    }
}

/*
 * Draws a red marker at a given map point as an overlay graphic on the active map view, and
 * removes it on request. Both methods run on the QueuedTask thread and share _currentOverlayID,
 * which holds the drawn overlay's ID, or -1 when none is drawn. The marker symbol is built on
 * first use and reused after that. Exceptions are swallowed unless a debugger is attached, in
 * which case they are rethrown.
 */
using System;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Directions {
    internal sealed class NADirectionsOverlayGraphics {
        private CIMSymbolReference _pointSymbol;
        /// <summary>
        /// Both methods check for a value of 0 or more before removing an overlay, and they set it
        /// back to -1 once it is removed.
        /// </summary>
        private int _currentOverlayID = -1;

        public NADirectionsOverlayGraphics() {
        }

        public async void HighlightPoint(MapPoint point) {
            await QueuedTask.Run(async () => {
                try {
                    if (_pointSymbol == null) {
                        // Create a marker symbol …
                        _pointSymbol = new CIMSymbolReference {
                            Symbol = SymbolFactory.Instance.ConstructPointSymbol(ColorFactory.Instance.RedRGB, 5.0),
                        };
                    }

                // Create pointgraphic …
                var pointGraphic = new CIMPointGraphic {
                    Location = point,
                    Symbol = _pointSymbol
                };

                // Add pointgraphic to the map (active view)
                var overlayGraphic = XmlUtil.ToXml(pointGraphic);
                // The earlier marker is removed before the new one is added, so drawing a new
                // point replaces the old highlight rather than stacking on it.
                if (_currentOverlayID >= 0) {
                  await ((View)NetworkAnalysisTransportationModule.MappingInternal.ActiveMapView).RemoveOverlayGraphicAsync(_currentOverlayID);
                  _currentOverlayID = -1;
                }
                // .Result blocks on the add so the new overlay ID is stored and available to the
                // next removal.
                _currentOverlayID = ((View)NetworkAnalysisTransportationModule.MappingInternal.ActiveMapView).AddOverlayGraphicAsync(overlayGraphic, false).Result;
                } catch (Exception) {
                    if (System.Diagnostics.Debugger.IsAttached)
                        throw;
                }
            });
        }

        public async void RemoveHighlight() {
            await QueuedTask.Run(async () => {
                try {
                    if (_currentOverlayID >= 0) {
                    await ((View)NetworkAnalysisTransportationModule.MappingInternal.ActiveMapView).RemoveOverlayGraphicAsync(_currentOverlayID);
                    _currentOverlayID = -1;
                    }
                } catch (Exception) {
                    if (System.Diagnostics.Debugger.IsAttached)
                        throw;
                }
            });
        }
    }
}

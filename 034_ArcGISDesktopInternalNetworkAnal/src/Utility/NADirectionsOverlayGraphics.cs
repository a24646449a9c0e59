/*
 * Shows a single highlight point as an overlay graphic on the active map view and removes it
 * again. Both methods do their work inside QueuedTask.Run and share _currentOverlayID, which holds
 * the overlay this instance last added. HighlightPoint removes any tracked overlay before adding
 * its new one, so at most one highlight from this instance is tracked at a time. Exceptions inside
 * the queued work are swallowed unless a debugger is attached, in which case they are rethrown.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using System;
using System.Diagnostics;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
    internal sealed class NADirectionsOverlayGraphics
    {
        #region Private Variables
        private CIMSymbolReference _pointSymbol;
        /// <summary>
        /// -1 marks that no overlay is currently tracked; every successful removal resets it to
        /// this value.
        /// </summary>
        private int _currentOverlayID = -1;
        #endregion

        #region Public methods
        public async void HighlightPoint(MapPoint point)
        {
            await QueuedTask.Run(async () =>
            {
                try
                {
                    // The red symbol of size 5 is built on first use and reused for every later
                    // highlight.
                    if (_pointSymbol == null)
                    {
                        _pointSymbol = new CIMSymbolReference() { Symbol = SymbolFactory.Instance.ConstructPointSymbol(ColorFactory.Instance.RedRGB, 5.0) };
                    }

                    var newGraphic = new CIMPointGraphic() { Location = point, Symbol = _pointSymbol };
                    string overlayGraphic = newGraphic.ToXml();

                    if (_currentOverlayID >= 0)
                    {
                        await NetworkAnalysisTransportationModule.MappingInternal.ActiveMapView.RemoveOverlayGraphicAsync(_currentOverlayID);
                        _currentOverlayID = -1;
                    }
                    // The returned ID is stored so that a later HighlightPoint or RemoveHighlight
                    // call can remove this graphic.
                    _currentOverlayID = NetworkAnalysisTransportationModule.MappingInternal.ActiveMapView.AddOverlayGraphicAsync(overlayGraphic, show: false).Result;
                }
                catch (Exception e)
                {
                    if (System.Diagnostics.Debugger.IsAttached)
                        throw e;
                }
            });
        }

        public async void RemoveHighlight()
        {
            await QueuedTask.Run(async () =>
            {
                try
                {
                    if (_currentOverlayID >= 0)
                    {
                        await NetworkAnalysisTransportationModule.MappingInternal.ActiveMapView.RemoveOverlayGraphicAsync(_currentOverlayID);
                        _currentOverlayID = -1;
                    }
                }
                catch (Exception e)
                {
                    if (System.Diagnostics.Debugger.IsAttached)
                        throw e;
                }
            });
        }
        #endregion
    }
}

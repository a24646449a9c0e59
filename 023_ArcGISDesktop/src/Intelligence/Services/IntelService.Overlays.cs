using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Services
{
    internal static partial class IntelService
    {
        /// <summary>
        /// Draws each link as a line overlay in the map view, from the centre of its source
        /// feature's geometry to the centre of its destination's, in the link's colour, width and
        /// dash style. Links whose ends have no geometry in the dictionary are skipped. Each
        /// overlay is kept under its source layer's URI, so clearing that layer removes it.
        /// Returns the extent of the drawn links, null when none was drawn.
        /// </summary>
        internal static Envelope CreateOverlayGraphicsForLinks(
            MapView mapView,
            ConcurrentDictionary<string, ConcurrentDictionary<IDisposable, byte>> uri2OverlayObjectsDictionary,
            Dictionary<string, Dictionary<long, Geometry>> layerLinkGeometryDictionary,
            List<(string UniqueId, string SourceLayerUri, long SourceObjectId, string DestinationLayerUri, long DestinationObjectId,
                bool DirectedLink, LinkChartLinkDrawingInfo LinkDrawingInfo)> linkInfo)
        {
            if (mapView?.MapViewInternal == null || linkInfo == null)
                return null;

            Envelope extent = null;
            foreach (var link in linkInfo)
            {
                var from = GetLinkEnd(layerLinkGeometryDictionary, link.SourceLayerUri, link.SourceObjectId);
                var to = GetLinkEnd(layerLinkGeometryDictionary, link.DestinationLayerUri, link.DestinationObjectId);
                if (from == null || to == null)
                    continue;

                var line = PolylineBuilderEx.CreatePolyline(new[] { from, to }, from.SpatialReference);
                var drawingInfo = link.LinkDrawingInfo;
                var symbol = SymbolFactory.Instance.ConstructLineSymbol(
                    drawingInfo?.LinkColor ?? ColorFactory.Instance.BlackRGB,
                    drawingInfo?.LinkWidth > 0 ? drawingInfo.LinkWidth : 1,
                    GetLinkLineStyle(drawingInfo));
                var graphic = new CIMLineGraphic { Line = line, Symbol = symbol.MakeSymbolReference() };
                var id = mapView.MapViewInternal.AddOverlayGraphic(ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(graphic));

                uri2OverlayObjectsDictionary
                    .GetOrAdd(link.SourceLayerUri, _ => new ConcurrentDictionary<IDisposable, byte>())
                    .TryAdd(new DisposeRemoveOverlay(mapView, id), 0);

                extent = extent == null ? line.Extent : extent.Union(line.Extent);
            }

            return extent;
        }

        private static MapPoint GetLinkEnd(Dictionary<string, Dictionary<long, Geometry>> layerLinkGeometryDictionary, string layerUri, long objectId)
        {
            if (layerUri == null || !layerLinkGeometryDictionary.TryGetValue(layerUri, out var geometries)
                || !geometries.TryGetValue(objectId, out var geometry) || geometry == null || geometry.IsEmpty)
                return null;
            return geometry as MapPoint ?? geometry.Extent.Center;
        }
    }
}

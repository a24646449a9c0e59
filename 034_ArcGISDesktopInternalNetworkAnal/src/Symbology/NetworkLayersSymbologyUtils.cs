/*
 * Static helpers for the symbology of network layers: they find the symbology dock pane and the
 * most recently selected layer, map a layer type to its symbology content provider type, build
 * default colors and strokes, and pull the first symbol layer of a wanted kind out of a multilayer
 * symbol. A typical query runs QueryFirstVectorMarker on a symbol, then
 * QueryMarkerGraphicGeometrySymbol on that marker to get its inner symbol and whether it is
 * polygon, line or point. No state is kept between calls.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource.Symbology;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Mapping;
using System;
using System.Linq;
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Symbology {
    internal static class NetworkLayersSymbologyUtils {
        public static SymbologyDockPaneContentProvider GetSymbologyDockPaneContentProvider() {
            // A null pane and a pane of another type both end in a null result, so callers need to
            // check only for null.
            var symbologyDockpane = FrameworkApplication.DockPaneManager.Find("esri_mapping_symbologyDockPane");
            if (symbologyDockpane == null) return null;
            var contentProvider = symbologyDockpane as SymbologyDockPaneContentProvider;
            if (contentProvider == null) return null;
            return contentProvider;
        }
        public static Layer QueryContextSymbologyLayer() {
            return ArcGIS.Desktop.NetworkAnalysis.Transportation.NetworkAnalysisTransportationModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer;
        }
        public static Type GetSymbologyContentProviderType<T>(T networkLayer) where T : Layer {
            // The choice uses the generic type T, not the runtime type of networkLayer, so a
            // NetworkDatasetLayer passed as a plain Layer gives null.
            var layerType = typeof(T);
            if (layerType == typeof(NetworkDatasetLayer))
                return typeof(NetworkDatasetLayerSymbologyContentProvider);
            else if (layerType == typeof(NetworkAnalystLayer))
                return typeof(NetworkAnalystLayerSymbologyContentProvider);
            return null;
        }
        public static bool HasColor(this CIMColor color) {
            // An Alpha of 0 counts as no color, the same as a null color.
            return color != null && color.Alpha > 0;
        }
        public static CIMColor DefaultFillColor() {
            return ColorFactory.Instance.CreateRGBColor(178, 178, 178, 100);
        }
        public static CIMColor DefaultStrokeColor() {
            // Strokes get the same gray as fills.
            return DefaultFillColor();
        }
        public static CIMColor DefaultOutlineStrokeColor() {
            return ColorFactory.Instance.BlackRGB;
        }
        public static CIMSolidStroke CreateDefaultStroke(CIMColor color = null, double width = 1, CIMSolidStroke sourceStroke = null) {
            // Color and width always come from the arguments. Cap, join, miter limit and effects
            // come from sourceStroke when it is given; otherwise caps and joins are round, the
            // miter limit is 10 and there are no effects.
            var defaultStroke = new CIMSolidStroke() {
                Color = color,
                Width = width,
                CapStyle = sourceStroke?.CapStyle ?? LineCapStyle.Round,
                JoinStyle = sourceStroke?.JoinStyle ?? LineJoinStyle.Round,
                MiterLimit = sourceStroke?.MiterLimit ?? 10d,
                Effects = sourceStroke?.Effects
            };
            return defaultStroke;
        }
        public static T QueryFirstSymbolLayerOfType<T>(CIMMultiLayerSymbol multiLayerSymbol) where T : CIMSymbolLayer {
            // The match uses "is T", so a subclass of T also counts. A null symbol gives null.
            var firstFindSymbolLayer = multiLayerSymbol?.SymbolLayers.Safe().FirstOrDefault(symlyr => symlyr is T);
            return firstFindSymbolLayer as T;
        }
        public static CIMVectorMarker QueryFirstVectorMarker(CIMMultiLayerSymbol multiLayerSymbol) {
            return QueryFirstSymbolLayerOfType<CIMVectorMarker>(multiLayerSymbol);
        }
        public static CIMSolidFill QueryFirstSolidFill(CIMMultiLayerSymbol multiLayerSymbol) {
            return QueryFirstSymbolLayerOfType<CIMSolidFill>(multiLayerSymbol);
        }
        public static CIMSolidStroke QueryFirstSolidStroke(CIMMultiLayerSymbol multiLayerSymbol) {
            return QueryFirstSymbolLayerOfType<CIMSolidStroke>(multiLayerSymbol);
        }
        public static (CIMMultiLayerSymbol symbol, SymbolType symbolType) QueryMarkerGraphicGeometrySymbol(CIMVectorMarker vectorMarker) {
            // This value is paired with null in every case that finds no usable symbol.
            var symbolType = (SymbolType) (-1);
            if (vectorMarker == null) return (null, symbolType);
            // 1. Grap the first CIMMarkerGraphic item from CIMVectorMarker.MarkerGraphics collection-property.
            // 2. Grab the symbol from the CIMMarkerGraphic.Symbol property and cast the symbol as CIMMultiLayerSymbol.
            SymbolType querySymbolType = SymbolType.Point;
            var querySymbol = vectorMarker.MarkerGraphics.Safe().FirstOrDefault()?.Symbol as CIMMultiLayerSymbol;
            // Example: if the first graphic holds a CIMLineSymbol, the result is (that symbol,
            // Line). Any other or missing symbol returns (null, -1).
            if (querySymbol is CIMPolygonSymbol) querySymbolType = SymbolType.Polygon;
            else if (querySymbol is CIMLineSymbol) querySymbolType = SymbolType.Line;
            else if (querySymbol is CIMPointSymbol) querySymbolType = SymbolType.Point;
            else return (null, symbolType);
            return (querySymbol, querySymbolType);
        }
    }
}

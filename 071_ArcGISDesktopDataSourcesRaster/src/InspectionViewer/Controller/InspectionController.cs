using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer
{
    /// <summary>
    /// The inspection viewer's controller: the symbols and renderers of inspection features and
    /// measurements (each made once and shared: callers clone before recolouring), their label text
    /// symbols, and whether the open workspace's image collection is adjusted.
    /// </summary>
    internal sealed partial class InspectionController
    {
        private static readonly Lazy<InspectionController> _instance = new Lazy<InspectionController>(() => new InspectionController());

        internal static InspectionController Instance => _instance.Value;

        // Inspections draw in cyan, measurements in orange; both 2 points wide.
        private static CIMColor InspectionColor => ColorFactory.Instance.CreateRGBColor(0, 255, 255);
        private static CIMColor MeasurementColor => ColorFactory.Instance.CreateRGBColor(255, 170, 0);
        private const double LineWidth = 2;

        private CIMSymbolReference _aoiSymbol;
        private CIMSymbolReference _lineSymbol;
        private CIMSymbolReference _pointsSymbol;
        private CIMSymbolReference _measureAreaSymbol;
        private CIMSymbolReference _measureDistanceSymbol;
        private CIMTextSymbol _inspectionLabelSymbol;
        private CIMTextSymbol _measurementLabelGraphic;

        private InspectionController()
        {
        }

        private static CIMSymbolReference OutlineSymbol(CIMColor color) =>
            SymbolFactory.Instance.ConstructPolygonSymbol(color, SimpleFillStyle.Null, SymbolFactory.Instance.ConstructStroke(color, LineWidth)).MakeSymbolReference();

        /// <summary>Inspection areas: an outline with no fill.</summary>
        internal CIMSymbolReference InspectionAOISymbol => _aoiSymbol ??= OutlineSymbol(InspectionColor);

        internal CIMSymbolReference InspectionLineSymbol =>
            _lineSymbol ??= SymbolFactory.Instance.ConstructLineSymbol(InspectionColor, LineWidth).MakeSymbolReference();

        internal CIMSymbolReference InspectionPointsSymbol =>
            _pointsSymbol ??= SymbolFactory.Instance.ConstructPointSymbol(InspectionColor, 8).MakeSymbolReference();

        /// <summary>Area measurements: an outline with no fill.</summary>
        internal CIMSymbolReference InspectionMeasureAreaSymbol => _measureAreaSymbol ??= OutlineSymbol(MeasurementColor);

        /// <summary>Distance and height measurements.</summary>
        internal CIMSymbolReference InspectionMeasureDistanceSymbol =>
            _measureDistanceSymbol ??= SymbolFactory.Instance.ConstructLineSymbol(MeasurementColor, LineWidth).MakeSymbolReference();

        internal CIMTextSymbol InspectionLabelSymbol =>
            _inspectionLabelSymbol ??= SymbolFactory.Instance.ConstructTextSymbol(InspectionColor, 10);

        internal CIMTextSymbol MeasurementLabelGraphic =>
            _measurementLabelGraphic ??= SymbolFactory.Instance.ConstructTextSymbol(MeasurementColor, 10);

        /// <summary>The inspection features' layers draw each feature with the inspection symbol of its geometry.</summary>
        internal CIMRenderer InspectionAOIRendererDefinition => new CIMSimpleRenderer { Symbol = InspectionAOISymbol.Clone() };

        internal CIMRenderer InspectionLinesRendererDefinition => new CIMSimpleRenderer { Symbol = InspectionLineSymbol.Clone() };

        internal CIMRenderer InspectionPointRendererDefinition => new CIMSimpleRenderer { Symbol = InspectionPointsSymbol.Clone() };

        /// <summary>True when the active workspace's adjustment has been done (its images are adjusted).</summary>
        internal bool ProjectHasAdjustedImageCollection =>
            (DataSourcesRasterModule.OrthoMapper.ActiveSession as IInspectionViewerConfigProvider)?.IsAdjusted == true;
    }
}

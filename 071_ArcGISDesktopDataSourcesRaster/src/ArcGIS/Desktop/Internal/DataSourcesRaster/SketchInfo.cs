using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster
{
    /// <summary>
    /// What a SketchToolset hands its owner when a sketch is finished: the tool, the geometry and
    /// the symbol the sketch was drawn with.
    /// </summary>
    public class SketchInfo
    {
        public SketchInfo(SketchToolInfo tool, Geometry finishedSketch, CIMSymbolReference sketchSymbol)
        {
            Tool = tool;
            FinishedSketch = finishedSketch;
            SketchSymbol = sketchSymbol;
        }

        public SketchToolInfo Tool { get; }

        public Geometry FinishedSketch { get; }

        public CIMSymbolReference SketchSymbol { get; }
    }
}

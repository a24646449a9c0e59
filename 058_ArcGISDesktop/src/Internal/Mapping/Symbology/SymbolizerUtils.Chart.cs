using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolizerUtils
  {
    /// <summary>The chart marker a chart renderer draws with: the first layer of its chart symbol.</summary>
    internal static CIMChartMarker GetCIMChartMarkerFromChartRenderer(CIMChartRenderer chartRenderer) =>
      (chartRenderer?.ChartSymbol?.Symbol as CIMMultiLayerSymbol)?.SymbolLayers?.FirstOrDefault() as CIMChartMarker;

    /// <summary>The layer's fields, which its renderer targets draw from; on the worker thread.</summary>
    internal static FieldDescription[] QueryFieldDescriptionsBasedOnRendererTarget(Layer layer, RendererTarget rendererTarget) =>
      layer?.GetFieldDescriptionsFromEngine(false).ToArray();
  }
}

/*
 * Builds a polygon symbol with a solid stroke and a hatch fill, and checks that each
 * SymbolLayerOption's preview tooltip is the SymbolRes string for that layer's kind.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class SymbolLayerOptionTests
  {
    // Job: the symbol layer list names each layer's kind in its preview's tooltip.
    [Fact]
    public void ThePreviewTooltipNamesTheLayersKind()
    {
      var stroke = new CIMSolidStroke();
      var fill = new CIMHatchFill();
      var symbol = new CIMPolygonSymbol { SymbolLayers = new CIMSymbolLayer[] { stroke, fill } };

      // The expected value is the resource text for the layer's type, not the label argument
      // passed to the option.
      Assert.Equal(SymbolRes.LayerType_Stroke_Solid, new SymbolLayerOption(symbol, stroke, "Layer 1").PreviewImageToolTip);
      Assert.Equal(SymbolRes.LayerType_Fill_Hatch, new SymbolLayerOption(symbol, fill, "Layer 2").PreviewImageToolTip);
    }
  }
}

/*
 * Builds a polygon symbol with a black solid stroke and a black solid fill, then recolors it with
 * false as the flag. GetColor with false must read the new red, while GetColor with true still
 * reads the black outline.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class SymbolColorTests
  {
    [Fact]
    public void RecoloringAPolygonsFillLeavesItsOutline()
    {
      var black = CIMColor.CreateRGBColor(0, 0, 0);
      var red = CIMColor.CreateRGBColor(255, 0, 0);
      var symbol = new CIMPolygonSymbol { SymbolLayers = new CIMSymbolLayer[] { new CIMSolidStroke { Color = black }, new CIMSolidFill { Color = black } } };
      // The same flag picks the target layer in both ApplySymbolColor and GetColor, and
      // Assert.Same shows that the red instance itself is stored.
      SymbolUtil.ApplySymbolColor(symbol, false, red);
      Assert.Same(red, SymbolUtil.GetColor(symbol, false));
      Assert.Same(black, SymbolUtil.GetColor(symbol, true));
    }
  }
}

using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts;
using Xunit;

namespace Tests.Charts
{
  // A chart series' symbol made anew from the layer's symbol: with no colour given it takes the source symbol's.
  public class ChartSymbolTests
  {
    [Fact]
    public async Task ANewLineSymbolTakesTheSourceSymbolsColourAndTheGivenWidth()
    {
      var red = CIMColor.CreateRGBColor(255, 0, 0);
      var source = new CIMLineSymbol { SymbolLayers = new CIMSymbolLayer[] { new CIMSolidStroke { Color = red, Width = 1 } } };

      var reference = await ChartUtils.GetSymbol(source, null, 3);

      var stroke = Assert.IsType<CIMLineSymbol>(reference.Symbol).SymbolLayers.OfType<CIMSolidStroke>().Single();
      Assert.Same(red, stroke.Color);
      Assert.Equal(3, stroke.Width);
    }
  }
}

using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  // A symbol's size as the chart lead preferences read it: what SetSize wrote, 0 for a symbol with no layers.
  public class SymbolSizeTests
  {
    [Fact]
    public void ASymbolsSizeReadsWhatSetSizeWrote()
    {
      var line = new CIMLineSymbol { SymbolLayers = new CIMSymbolLayer[] { new CIMSolidStroke { Width = 1 }, new CIMSolidStroke { Width = 2 } } };
      line.SetSize(3.5);
      Assert.Equal(3.5, line.GetSize());
      Assert.Equal(0, new CIMPointSymbol().GetSize());
    }
  }
}

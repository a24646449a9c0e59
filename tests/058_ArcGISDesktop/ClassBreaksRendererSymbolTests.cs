using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class ClassBreaksRendererSymbolTests
  {
    // Rule: a symbol picked for the class breaks renderer's second legend group goes to the excluded
    // values when the renderer shows them, else to the default (out of range) symbol; group 0 is a break.
    [Fact]
    public void TheSecondLegendGroupIsTheExcludedOneOnlyWhenShown()
    {
      var renderer = new CIMClassBreaksRenderer { UseExclusionSymbol = false, Breaks = new[] { new CIMClassBreak(), new CIMClassBreak() } };
      var symbol = new CIMSymbolReference();

      SymbolizerUtils.ApplySymbolInRenderer(ref renderer, new LegendIndexContainer { LegendGroupIndex = 1 }, symbol);
      Assert.Same(symbol, renderer.DefaultSymbol);
      Assert.Null(renderer.ExclusionSymbol);

      renderer.UseExclusionSymbol = true;
      var excluded = new CIMSymbolReference();
      SymbolizerUtils.ApplySymbolInRenderer(ref renderer, new LegendIndexContainer { LegendGroupIndex = 1 }, excluded);
      Assert.Same(excluded, renderer.ExclusionSymbol);

      var second = new CIMSymbolReference();
      SymbolizerUtils.ApplySymbolInRenderer(ref renderer, new LegendIndexContainer { LegendGroupIndex = 0, LegendClassIndex = 1 }, second);
      Assert.Same(second, renderer.Breaks[1].Symbol);
      Assert.Null(renderer.Breaks[0].Symbol);
    }
  }
}

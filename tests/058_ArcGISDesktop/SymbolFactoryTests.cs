/*
 * Builds point, line and polygon symbols through SymbolFactory, then checks their layers and
 * effects and the color, size and outline extension methods applied to them.
 */
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class SymbolFactoryTests
  {
    [Fact]
    public void PointSymbolOfAShapeIsRecoloredAndResizedThroughItsMarker()
    {
      // A size 10 square yields a single vector marker layer whose first graphic spans x from -10
      // to 10.
      var symbol = SymbolFactory.Instance.ConstructPointSymbol(ColorFactory.Instance.RedRGB, 10, SimpleMarkerStyle.Square);
      var marker = Assert.IsType<CIMVectorMarker>(Assert.Single(symbol.SymbolLayers));
      var extent = marker.MarkerGraphics[0].Geometry.Extent;
      Assert.Equal((-10.0, 10.0), (extent.XMin, extent.XMax));

      // SetColor and SetSize on the symbol reach its marker layer, whose Size reads 20 afterwards.
      symbol.SetColor(ColorFactory.Instance.BlueRGB);
      symbol.SetSize(20);
      Assert.Equal(ColorFactory.Instance.BlueRGB, symbol.GetColor());
      Assert.Equal(20, marker.Size);
      // MakeSymbolReference wraps this same symbol instance.
      Assert.Same(symbol, symbol.MakeSymbolReference().Symbol);
    }

    [Fact]
    public void LineStylesGiveDashesAndFillStylesGiveHatchesOrNoFill()
    {
      // DashDot at width 2 gives one dashes effect with the template 4, 3, 1, 3.
      var dashed = (CIMStroke)SymbolFactory.Instance.ConstructLineSymbol(ColorFactory.Instance.BlackRGB, 2, SimpleLineStyle.DashDot).SymbolLayers[0];
      Assert.Equal(new double[] { 4, 3, 1, 3 }, Assert.IsType<CIMGeometricEffectDashes>(Assert.Single(dashed.Effects)).DashTemplate);
      // The Null style still builds a stroke, but one that is disabled rather than missing.
      Assert.False(SymbolFactory.Instance.ConstructStroke(ColorFactory.Instance.BlackRGB, 1, SimpleLineStyle.Null).Enable);

      var outline = SymbolFactory.Instance.ConstructStroke(ColorFactory.Instance.RedRGB);
      var crossed = SymbolFactory.Instance.ConstructPolygonSymbol(ColorFactory.Instance.GreenRGB, SimpleFillStyle.Cross, outline);
      // A Cross fill is made of two hatch layers rotated 0 and 90, and the fill color goes to
      // their line symbols.
      Assert.Equal(new double[] { 0, 90 }, crossed.SymbolLayers.OfType<CIMHatchFill>().Select(h => h.Rotation));
      Assert.Equal(ColorFactory.Instance.GreenRGB, crossed.SymbolLayers.OfType<CIMHatchFill>().First().LineSymbol.GetColor());

      var hollow = SymbolFactory.Instance.ConstructPolygonSymbol(ColorFactory.Instance.GreenRGB, SimpleFillStyle.Null, outline);
      // A Null fill leaves the outline as the only layer, the same instance that was passed in.
      Assert.Same(outline, Assert.Single(hollow.SymbolLayers));
      // SetOutlineColor acts on that outline layer.
      hollow.SetOutlineColor(ColorFactory.Instance.BlueRGB);
      Assert.Equal(ColorFactory.Instance.BlueRGB, hollow.GetOutlineColor());
    }
  }
}

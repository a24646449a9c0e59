/*
 * Each test feeds plain-word asks to the layout assistant's helpers and checks the CIM objects or
 * values they produce. The symbol tests build elements whose graphics reference a symbol directly,
 * so the assertions read back the very objects passed in.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Internal.Desktop.Layouts.AIAssistant;
using Xunit;

namespace Tests.Layouts
{
  // The layout assistant's asks in words: a symbol ask applied to a new element's symbols (font words to its text symbol,
  // colour words to the fill and outline of its other symbols), the export format of a request, the page functions' unit
  // and orientation words.
  public class AssistantAsksTests
  {
    [Fact]
    public async System.Threading.Tasks.Task FontAskSetsSizeStyleAndColorOfTheTextSymbol()
    {
      // The text symbol carries a polygon symbol with a solid fill, so the colour word has a layer
      // to land on; Height starts at 10, away from the asked 18.
      var text = new CIMTextSymbol { Height = 10, Symbol = new CIMPolygonSymbol { SymbolLayers = new CIMSymbolLayer[] { new CIMSolidFill() } } };
      var element = new CIMGraphicElement { Graphic = new CIMTextGraphic { Symbol = new CIMSymbolReference { Symbol = text } } };

      Assert.True(await AIElementUtil.ApplySymbol(element, "18pt bold red font"));

      Assert.Equal(18, text.Height);
      Assert.Equal("Bold", text.FontStyleName);
      var red = (CIMRGBColor)text.GetColor();
      Assert.Equal(new[] { 255f, 0f, 0f }, new[] { red.R, red.G, red.B });
    }

    [Fact]
    public async System.Threading.Tasks.Task BackgroundAndBorderColorsGoToFillAndOutline()
    {
      // The stroke is listed before the fill, so the colours must be routed by layer kind rather
      // than by position: background to the fill, border to the outline.
      var polygon = new CIMPolygonSymbol { SymbolLayers = new CIMSymbolLayer[] { new CIMSolidStroke(), new CIMSolidFill() } };
      var element = new CIMGraphicElement { Graphic = new CIMPolygonGraphic { Symbol = new CIMSymbolReference { Symbol = polygon } } };

      Assert.True(await AIElementUtil.ApplySymbol(element, "blue background and a red border"));

      Assert.Equal(255f, ((CIMRGBColor)polygon.GetColor()).B);
      Assert.Equal(255f, ((CIMRGBColor)polygon.GetOutlineColor()).R);
    }

    [Fact]
    public void ExportTypeWithoutPresetMakesItsFormat()
    {
      // The third tuple item reports whether a preset supplied the format; "svgz" is not a format
      // of its own but SVG with compression turned on.
      var (isValid, format, presetUsed) = AIExportUtil.PrepareExportFormat(null, "svgz");
      Assert.True(isValid);
      Assert.False(presetUsed);
      Assert.True(Assert.IsType<SVGFormat>(format).DoCompressToSVGZ);
      // An export type word with no matching format, such as DOC, makes the result invalid.
      Assert.False(AIExportUtil.PrepareExportFormat(null, "DOC").isValid);
    }

    [Fact]
    public void PageWordsAreFoundInTheOrderTheCallersSwitchOn()
    {
      // The index is the position the caller's switch expects; the padded, upper-case " MM " still
      // matches at 3, so padding and case do not prevent a match.
      Assert.Equal(3, LayoutUtil.FindArgMatchIdx(typeof(LayoutAssistantExtension), "units", " MM ", "SetPageUnits"));
      Assert.Equal(2, LayoutUtil.FindArgMatchIdx(typeof(LayoutAssistantExtension), "orientation", "landscape", "SetPageOrientation"));
      // A word with no match for the argument gives -1.
      Assert.Equal(-1, LayoutUtil.FindArgMatchIdx(typeof(LayoutAssistantExtension), "units", "furlongs", "SetPageUnits"));
    }
  }
}

using QuaneniaSoftware.Windows.Controls.Bars;
using Xunit;

namespace Tests.QuaneniaSoftwareWindowsControlsB
{
  public class TextGeneratorTests
  {
    // A control with no key tip text gets one from its label: the first letter of a word, capital
    // and digit starts first.
    [Fact]
    public void KeyTipText_ComesFromTheLabel()
    {
      var generator = new KeyTipTextGenerator();
      Assert.Equal("S", generator.FromLabel("Save"));
      Assert.Equal("A", generator.FromLabel("save All"));
      Assert.Equal("12", generator.FromLabel("12 point"));
      Assert.Equal("O", generator.FromLabel("_open"));
      Assert.Null(generator.FromLabel("  "));
    }

    // A control with no label gets one from its key: words split at dashes, underscores and case changes.
    [Fact]
    public void Label_ComesFromTheKey()
    {
      var generator = new LabelGenerator();
      Assert.Equal("Save As", generator.FromKey("save-as"));
      Assert.Equal("Save As", generator.FromKey("saveAs"));
      Assert.Equal("Open", generator.FromKey("OPEN"));
      Assert.Equal("Export PDF File", generator.FromKey("ExportPDFFile"));
      Assert.Equal("a.b", generator.FromKey("a.b"));
      Assert.Null(generator.FromKey(""));
    }
  }
}

using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.Tokenizers;
using Xunit;

namespace Tests.ArcGISDesktopGeoProcessing
{
  public class ToolSearchTests
  {
    // The customize views and the galleries list a tool by an id the configuration can hold, and open it by the toolPath
    // of its arguments: a tool outside the system toolboxes runs by its toolbox's path and its name.
    [Fact]
    public void ACustomizeCommand_OpensTheToolByItsToolboxPath()
    {
      var toolbox = XElement.Parse(@"<toolbox name='Tools' toolboxalias='mytools' path='C:\work\Tools.atbx'>
        <tool name='Smooth' type='script'><displayname>Smooth Lines</displayname><keywords>line, curve</keywords></tool>
      </toolbox>");
      var command = new GeoprocessingCustomizationCommand(new ToolInfo(toolbox.Element("tool")), null);

      Assert.Equal("Smooth Lines", command.Caption);
      Assert.DoesNotContain(command.ID, c => ".:\\ ".Contains(c));
      Assert.Equal(@"C:\work\Tools.atbx\Smooth", command.Args.Attribute("toolPath").Value);
      Assert.Contains("curve", command.SearchTerms.Split(','));
    }

    // Japanese search text is cut where the script changes; each kanji stands alone, separators end a segment.
    [Fact]
    public void JapaneseText_IsCutWhereTheScriptChanges()
    {
      var parts = JA.segments("データを結合 Buffer").ToArray();
      Assert.Equal(new[] { "データ", "を", "結", "合", "Buffer" }, parts);
    }

    // An empty word (as a double space leaves) is as far from a short word as that word is long.
    [Fact]
    public void EmptyWord_IsAsFarAsTheOtherWordIsLong()
    {
      Assert.Equal(3, StringDistance.DLD("", "buf"));
      Assert.Equal(3, StringDistance.DLD("buf", ""));
    }
  }
}

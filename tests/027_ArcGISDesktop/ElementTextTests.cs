using ArcGIS.Desktop.Internal.Layouts.Utilities;
using Xunit;

namespace Tests.Layouts
{
  // The text shown for a text element's tagged text: formatting tags are left out and the plain
  // text, also the text after a closing tag near the end, is kept.
  public class ElementTextTests
  {
    [Fact]
    public void TextAfterAClosingTagNearTheEndIsShown()
    {
      Assert.Equal("abc", new HyperlinkUtil.ElementText("<BOL>a</BOL>bc").DisplayText);
    }
  }
}

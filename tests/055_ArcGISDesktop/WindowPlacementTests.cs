using ArcGIS.Desktop.Internal.Framework.Win32;
using Xunit;

namespace Tests.ArcGISDesktop
{
  // A window's placement saved as text and read back to reopen it: a minimized window reopens
  // normal, a window cascaded from an open one moves down and right, and text that is no
  // placement reopens nothing.
  public class WindowPlacementTests
  {
    [Fact]
    public void SavedPlacementReopensTheWindow()
    {
      var saved = new WINDOWPLACEMENT { flags = 0, showCmd = 2, normalPosition = new RECT { Left = 10, Top = 20, Right = 410, Bottom = 320 } };
      string text = WindowPlacement.Format(saved);
      Assert.Equal("WP|0|2|0|0|0|0|10|20|410|320", text);

      Assert.True(WindowPlacement.TryParse(text, false, out WINDOWPLACEMENT placement));
      Assert.Equal(1, placement.showCmd);
      Assert.Equal(10, placement.normalPosition.Left);
      Assert.Equal(320, placement.normalPosition.Bottom);

      Assert.True(WindowPlacement.TryParse(text, true, out WINDOWPLACEMENT cascaded));
      Assert.Equal(40, cascaded.normalPosition.Left);
      Assert.Equal(50, cascaded.normalPosition.Top);
      Assert.Equal(440, cascaded.normalPosition.Right);
    }

    [Theory]
    [InlineData(null)]
    [InlineData("XP|0|1|0|0|0|0|10|20|410|320")]
    [InlineData("WP|0|1|0|0|0|0|10|20|410")]
    [InlineData("WP|0|1|0|0|0|0|10|x|410|320")]
    public void TextThatIsNoPlacementIsIgnored(string text)
    {
      Assert.False(WindowPlacement.TryParse(text, false, out _));
    }
  }
}

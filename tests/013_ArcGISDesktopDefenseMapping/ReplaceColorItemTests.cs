using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DefenseMapping.Dialogs;
using Xunit;

namespace Tests.ArcGISDesktopDefenseMapping
{
  public class ReplaceColorItemTests
  {
    // Rule: a new row shows both colours and counts as not replaced; choosing another target marks it replaced.
    [Fact]
    public void NewRowIsNotReplacedUntilTheTargetChanges()
    {
      var item = new ReplaceColorItem(new CIMRGBColor { R = 127.5f, G = 0, B = 255 }, new CIMGrayColor { Level = 40 });
      Assert.Equal("RGB 128 0 255", item.SourceColorLabel);
      Assert.Equal("Gray 40", item.TargetColorLabel);
      Assert.False(item.Replaced);

      item.TargetColor = new CIMCMYKColor { C = 1, M = 2, Y = 3, K = 4 };
      Assert.Equal("CMYK 1 2 3 4", item.TargetColorLabel);
      Assert.True(item.Replaced);
    }
  }
}

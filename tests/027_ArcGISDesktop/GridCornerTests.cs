using ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels;
using Xunit;

namespace Tests.Layouts
{
  // A grid corner of the layout panel numbers itself from one and builds its tooltip from the
  // layout resources' text, the corner's label filled in.
  public class GridCornerTests
  {
    [Fact]
    public void ACornerBuildsItsTooltipFromTheResourceText()
    {
      var corner = new GridCornerData(2);

      Assert.Equal("3", corner.Label);
      Assert.Equal(string.Format(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.SelectCornerTipFmt, "3"), corner.Tooltip);
    }
  }
}

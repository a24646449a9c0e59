using ArcGIS.Desktop.Internal.Presentations;
using Xunit;

namespace Tests.Layouts
{
  // A presentation's aspect ratio turned into its CIM form for a size the caller gives: the CIM
  // ratio carries that width and height, not the ratio's own.
  public class AspectRatioTests
  {
    [Fact]
    public void CIMRatioCarriesTheGivenSize()
    {
      var cim = new AspectRatio(16, 9).ToCIMAspectRatio(4, 3);
      Assert.Equal(4.0, cim.Width);
      Assert.Equal(3.0, cim.Height);
    }
  }
}

using ArcGIS.Desktop.Internal.Layouts;
using Xunit;

namespace Tests.Layouts
{
  // The layout view's pixel conversions: 96 device-independent pixels make an inch, 2.54 cm,
  // 25.4 mm and 72 points, and each length turns back into the same pixels.
  public class PixelUtilTests
  {
    [Fact]
    public void NinetySixPixelsMakeAnInchInEveryPageUnit()
    {
      Assert.Equal(1.0, PixelUtil.PixelsToIn(96), 9);
      Assert.Equal(2.54, PixelUtil.PixelsToCm(96), 9);
      Assert.Equal(25.4, PixelUtil.PixelsToMm(96), 9);
      Assert.Equal(72.0, PixelUtil.PixelsToPt(96), 9);
      Assert.Equal(96.0, PixelUtil.CmToPixels(2.54), 9);
      Assert.Equal(96.0, PixelUtil.MmToPixels(25.4), 9);
      Assert.Equal(96.0, PixelUtil.PtToPixels(72), 9);
    }
  }
}

using ArcGIS.Desktop.Internal.Layouts.DockPanes;
using ArcGIS.Desktop.Mapping;
using Xunit;
using ArcGIS.Desktop.Internal.DesktopService;

namespace Tests.Layouts
{
  // The export pane sets each raster format's own color mode from the color depth picked, and the engine gets its number.
  public class ExportColorDepthTests
  {
    [Fact]
    public void ColorDepthSetsEachFormatsColorMode()
    {
      ColorMode trueColor = ColorMode._24_bit, gray = ColorMode.EightBitGray, cmyk = ColorMode.FortyBitCMYKWithAlpha, oneBit = ColorMode.OneBitThreshold;

      // A GIF holds no true color: its adaptive palette stands for it; a JPEG holds no one-bit image: it stays in true color.
      Assert.Equal(GIFColorMode.EightBitAdaptivePalette, new GIFFormat { ColorMode = trueColor }.ColorMode);
      Assert.Equal(GIFColorMode.OneBitMonochromeThreshold, new GIFFormat { ColorMode = oneBit }.ColorMode);
      Assert.Equal(JPEGColorMode.EightBitGrayScale, new JPEGFormat { ColorMode = gray }.ColorMode);
      Assert.Equal(JPEGColorMode.TwentyFourBitTrueColor, new JPEGFormat { ColorMode = oneBit }.ColorMode);
      Assert.Equal(TIFFColorMode.FortyBitCMYKWithAlpha, new TIFFFormat { ColorMode = cmyk }.ColorMode);

      var bmp = new ExportParameters();
      new BMPFormat { ColorMode = oneBit, Threshold = 100 }.SetExportParameters(ref bmp);
      Assert.Equal((int)BMPColorMode.OneBitMonochromeThreshold, bmp.colorMode);
      Assert.Equal(100, bmp.threshold);
    }
  }
}

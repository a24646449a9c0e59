using ArcGIS.Desktop.DataSourcesRaster.StereoMapping;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class ImageColorizerTests
  {
    // Job: the stereo model asks an image's colour settings for the values at its percent clips; they come
    // from the image's histogram (10% off each end of an even histogram over 0..100 gives 10 and 90).
    [Fact]
    public void ThePercentClipComesFromTheHistogram()
    {
      var colorizer = new ImageColorizerViewModel(true);
      colorizer.Properties.Hints = new ImageColorizerHints
      {
        HasHist = true,
        HistogramMinMax = new[] { 0.0, 100.0 },
        HistogramCount = new[] { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 },
      };

      var clip = colorizer.QueryPercentClipMinMaxAsync(new[] { 0 }, 10, 10).Result;

      Assert.Equal(new[] { 10.0, 90.0 }, clip);
    }
  }
}

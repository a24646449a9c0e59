using System.Collections.Generic;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class OrthoProductDEMsPageTests
  {
    // Job: on the ortho products wizard's DEMs page the chosen output format offers its compressions for
    // elevation (never the lossy JPEG); the chosen compression stays while the format offers it.
    [Fact]
    public void TheFormatOffersItsElevationCompressions()
    {
      var page = new OrthoProdDEMsViewModel(ChangeDetectionPagesTests.Answer<IWizard>());
      Assert.Equal("LERC", (string)page.Settings.Compression);
      Assert.True((bool)page.Settings.IsLERC);

      page.Settings.Format = "TIFF";
      var offered = (IReadOnlyDictionary<string, string>)page.Settings.CompressionOpts;
      Assert.Equal(new[] { "NONE", "LZ77" }, offered.Keys);
      Assert.Equal("NONE", (string)page.Settings.Compression);
      Assert.False((bool)page.Settings.IsLERC);

      page.Settings.Compression = "LZ77";
      page.Settings.Format = "MRF";
      Assert.Equal("LZ77", (string)page.Settings.Compression);
    }
  }
}

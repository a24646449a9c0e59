using System.Linq;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterDatasetPropertyPages.Utils;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class MosaicPropertiesHelperTests
  {
    // A property the defaults table lacks is labelled by its key and has no default; a listed one
    // gives its label and default.
    [Fact]
    public void UnknownPropertyIsLabelledByItsKey()
    {
      Assert.Equal("NoSuchProperty", PropertiesHelper.GetResourceID("NoSuchProperty"));
      Assert.Null(PropertiesHelper.GetDefaultValue("NoSuchProperty"));
      Assert.Equal(RasterResources.MaxImageHeight, PropertiesHelper.GetResourceID("MaxImageHeight"));
      Assert.Equal(4100, PropertiesHelper.GetDefaultValue("MaxImageHeight"));
    }

    // Resampling methods and pixel depths are numbered from zero, the other lists from one; the
    // sort order's two labels stand for true and false.
    [Fact]
    public void DomainValuesAreNumberedAsTheEngineTakesThem()
    {
      Assert.Equal(new object[] { 1, 2 }, PropertiesHelper.GetDomain("BlendWidthUnits").Select(pair => pair.Value).ToArray());
      Assert.Equal(0, PropertiesHelper.GetDomain("PixelDepth").First().Value);
      Assert.Equal(new object[] { true, false }, PropertiesHelper.GetDomain("SortAscending").Select(pair => pair.Value).ToArray());
      Assert.Null(PropertiesHelper.GetDomain("MaxImageHeight"));
    }
  }
}

using ArcGIS.Desktop.DataSourcesRaster.RasterDatasetPropertyPages;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class RasterItemExplorerTests
  {
    // An item's inspect command asks the explorer for the inspector page (1) at that item.
    [Fact]
    public void InspectingAnItemAsksForTheInspectorPageAtIt()
    {
      var selector = new RasterItemSelectorViewModel();
      (int Page, int Item)? asked = null;
      selector.InspectRasterItemsEvent += (page, item) => asked = (page, item);

      selector.OnInspectRasterItems(42);

      Assert.Equal((1, 42), asked);
    }
  }
}

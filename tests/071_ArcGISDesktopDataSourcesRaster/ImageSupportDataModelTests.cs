using System.Linq;
using ArcGIS.Desktop.DataSourcesRaster.ImageSupportData;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class ImageSupportDataModelTests
  {
    // An image without support data, or an install without the support data stylesheet, gives a
    // model that says why and lists no nodes, instead of failing the pane.
    [Fact]
    public void MissingDataOrStylesheetIsReportedNotThrown()
    {
      var empty = new ImageSupportDataModel("");
      Assert.False(empty.SuccessfullyLoaded);
      Assert.False(string.IsNullOrEmpty(empty.ErrorMessage));
      Assert.Empty(empty.GetChildren(null).Cast<object>());

      var noStylesheet = new ImageSupportDataModel("<isd><tre name=\"RPC00B\"/></isd>");
      Assert.False(noStylesheet.SuccessfullyLoaded);
      Assert.False(string.IsNullOrEmpty(noStylesheet.ErrorMessage));
    }
  }
}

using System.Globalization;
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

    // Support data in any script keeps its text; only characters that XML does not allow go.
    [Fact]
    public void CleaningKeepsTextOfEveryScriptAndDropsOnlyInvalidCharacters()
    {
      Assert.Equal("<n>Αθήνα Москва 東京 \U0001F600</n>", XmlUtilities.CleanInvalidXmlChars("<n>Αθήνα Москва 東京 \U0001F600</n>"));
      Assert.Equal("<n>ab</n>", XmlUtilities.CleanInvalidXmlChars("<n>a\u0001\uFFFE\uD800b</n>"));
    }

    // A support data date reads in the same ISO form whatever the user's culture.
    [Fact]
    public void DatesAreFormattedTheSameUnderEveryCulture()
    {
      var culture = CultureInfo.CurrentCulture;
      try
      {
        CultureInfo.CurrentCulture = new CultureInfo("fi-FI");
        Assert.Equal("2023-01-15T09:30:00Z", ImageSupportDataModel.FormatDate("20230115093000"));
      }
      finally
      {
        CultureInfo.CurrentCulture = culture;
      }
    }
  }
}

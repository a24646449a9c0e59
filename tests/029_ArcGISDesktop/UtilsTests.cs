using ArcGIS.Desktop.Metadata;
using Xunit;

namespace Tests.ArcGISDesktopMetadata
{
  public class UtilsTests
  {
    // The sync, upgrade, import and export commands read an item's metadata and go on only when it is a
    // metadata document; the upgrade lets a KML document through, so it is told apart from other
    // documents, and a text that is no XML gives the parser's reason as the message shown.
    [Fact]
    public void OnlyAMetadataDocumentIsValidAndKmlIsToldApart()
    {
      Assert.True(Utils.IsValidMetadata("<metadata xml:lang=\"en\"><Esri><ArcGISFormat>1.0</ArcGISFormat></Esri></metadata>", out var message, out var isKML));
      Assert.False(isKML);

      Assert.False(Utils.IsValidMetadata("<kml xmlns=\"http://www.opengis.net/kml/2.2\"><Document/></kml>", out message, out isKML));
      Assert.True(isKML);
      Assert.NotEmpty(message);

      Assert.False(Utils.IsValidMetadata("<metadata>", out message, out isKML));
      Assert.False(isKML);
      Assert.NotEmpty(message);
    }
  }
}

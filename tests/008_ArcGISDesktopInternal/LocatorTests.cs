using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.DesktopService;
using Xunit;

namespace Tests.Catalog
{
  public class LocatorTests
  {
    // The locator connections container keeps a locator's find provider as a property set and reads
    // it back when the project opens (the upgrade path of its item prototype).
    [Fact]
    public void LocatorKeptByTheProjectIsReadBackWithItsSettings()
    {
      var described = FindProvider.Deserialize(
        "{\"Name\":\"Streets\",\"DisplayName\":\"City streets\",\"ProviderType\":2,\"ProviderTypeString\":\"locator_file\"," +
        "\"IsValid\":true,\"ProvidesCandidates\":true,\"ProvidesSuggestions\":false,\"FTSIndexedFields\":\"Name, Street\"}");
      Assert.True(described.IsValidEx);

      string kept = FindProvider.ToPropertyXml(described);
      var read = LocatorConfigurationsManager.PropertySet2FindProvider(@"C:\data\Streets.loc", "Streets", kept);

      Assert.Equal(@"C:\data\Streets.loc", read.Path);
      Assert.Equal("Streets", read.Name);
      Assert.Equal("City streets", read.DisplayName);
      Assert.Equal(MapFindProviderType.LocalLocator, read.ProviderType);
      Assert.Equal("locator_file", read.ProviderTypeString);
      Assert.True(read.IsValid);
      Assert.True(read.ProvidesCandidates);
      Assert.False(read.ProvidesSuggestions);
      Assert.True(read.HasFTSIndex("street"));
      Assert.False(read.HasFTSIndex("City"));
    }

    // A provider that the engine describes with an error is refused by the container; text that is
    // no description gives no provider.
    [Fact]
    public void ProviderWithAnErrorIsNotValid()
    {
      var failed = FindProvider.Deserialize("{\"Name\":\"Old\",\"IsValid\":true,\"ErrorDescription\":\"The locator is of an older version.\"}");
      Assert.False(failed.IsValidEx);
      Assert.Null(FindProvider.Deserialize("not a description"));
      Assert.Null(LocatorConfigurationsManager.PropertySet2FindProvider("p", "n", "<nothing/>"));
    }
  }
}

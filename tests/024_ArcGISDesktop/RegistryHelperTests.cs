using ArcGIS.Desktop.Intelligence.Common.Helpers;
using Xunit;

namespace Tests.ArcGISDesktop.Intelligence
{
  public class RegistryHelperTests
  {
    [Fact]
    public void RegistryValueMatchAnswersTheDefaultForNoNameAndNoWhenTheKeyCannotBeRead()
    {
      // No key or value name: the caller's default, without reading the registry.
      Assert.True(RegistryHelper.RegistryValueMatch(" ", "Value", "1", defaultReturn: true));
      Assert.True(RegistryHelper.RegistryValueMatch(@"SOFTWARE\ESRI\ElraVoIntelligence", "", "1", defaultReturn: true));
      // A key that is missing (or a registry that can't be read here) is no match, whatever the default.
      Assert.False(RegistryHelper.RegistryValueMatch(@"SOFTWARE\ESRI\NoSuchKeyForTests", "Value", "1", defaultReturn: true));
    }
  }
}

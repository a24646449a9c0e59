using ArcGIS.Desktop.Intelligence.Common.Helpers;
using Xunit;

namespace Tests.ArcGISDesktop.Intelligence
{
  public class RegistryHelperTests
  {
    [Fact]
    public void RegistryValueMatchAnswersTheCallersDefaultWhenNoKeyOrValueIsNamed()
    {
      // No key or value name: the caller's default, without reading the registry.
      Assert.True(RegistryHelper.RegistryValueMatch(" ", "Value", "1", defaultReturn: true));
      Assert.True(RegistryHelper.RegistryValueMatch(@"SOFTWARE\ESRI\ElraVoIntelligence", "", "1", defaultReturn: true));
    }
  }
}

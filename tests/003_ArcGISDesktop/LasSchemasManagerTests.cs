using System.IO;
using ArcGIS.Desktop.Internal.Analyst3D.LasCustomization;
using Xunit;

namespace Tests.Analyst3D
{
  // The LAS schema manager hands out one provider a dataset, whatever the spelling of its path, until it is removed.
  public class LasSchemasManagerTests
  {
    [Fact]
    public void OneDatasetSharesOneProviderUntilItIsRemoved()
    {
      var manager = new LasSchemasManager();
      string folder = Path.Combine(Path.GetTempPath(), "lasd");
      var provider = manager.GetSchemaProvider(Path.Combine(folder, "cloud.lasd"));

      Assert.Same(provider, manager.GetSchemaProvider(Path.Combine(folder, "..", "lasd", "CLOUD.LASD")));
      Assert.False(provider.IsLoaded);

      manager.RemoveSchemaProvider(Path.Combine(folder, "cloud.lasd"));
      Assert.NotSame(provider, manager.GetSchemaProvider(Path.Combine(folder, "cloud.lasd")));
    }
  }
}

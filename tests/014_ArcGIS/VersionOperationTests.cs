using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopEditing
{
  public class VersionOperationTests
  {
    // The version operations work on the geodatabase of a layer's or table's data; a member that
    // holds no data (a group layer) has no version, and the operation fails with that reason.
    [Fact]
    public async Task AMemberWithoutDataHasNoVersionToWorkOn()
    {
      var group = new GroupLayer();

      var error = await Assert.ThrowsAsync<InvalidOperationException>(() => EditingModuleInternal.RefreshVersion(group));

      Assert.Contains("has no geodatabase data", error.Message);
      await Assert.ThrowsAsync<ArgumentNullException>(() => EditingModuleInternal.PostAsync(null, null));
    }
  }
}

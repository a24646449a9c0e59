using System.Threading.Tasks;
using ArcGIS.Desktop.Sharing;
using Xunit;

namespace Tests.ArcGISDesktopSharing
{
  // Job: the register data store dialog that the analyzer's "register data store" solution readies before it shows it
  // (a cloud store's dialog takes the cloud store page).
  public class RegisterPortalDataStoreDialogTests
  {
    [Fact]
    public async Task RegisterPortalDataStoreDialog_ForACloudStore_TakesTheCloudStorePage()
    {
      var vm = new RegisterPortalDataStoreViewModel("https://portal.example/portal", esriDataStoreType.esriDataStoreTypeCloud, true, null);

      await vm.InitAsync();

      Assert.True(vm.IsCloudStore);
      Assert.False(vm.IsDatabase);
      Assert.False(vm.IsFolder);
    }
  }
}

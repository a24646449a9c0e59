using System.Reflection;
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

    // Job: the analyzer's "register data store" solution reads the cloud store's connection file from a finding's URL;
    // a URL without the raster dataset marker names it from its start.
    [Fact]
    public void RegisterDataStoreSolution_TakesTheCloudStoreFileFromAPlainUrl()
    {
      var result = new AnalyzeResult
      {
        nCodeID = (int)AnalyzerMessageCodes.CheckDataFile,
        objectInfo = new AnalyzeResultObjectInfo { numObjects = 1, types = new[] { (int)AnalyzeObjectType.AnalyzeObjectType_Url }, typeIDs = new[] { "C:/stores/s3.acs/imagery/dem.crf" } },
      };
      var solution = new RegisterShareDataStoreSolution(new AnalyzeResultItems(result, performanceAnalyzer: false));

      var acsPath = typeof(RegisterShareDataStoreSolution).GetField("cloudStoreACSPath", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(solution);
      Assert.Equal("C:/stores/s3.acs", acsPath);
    }
  }
}

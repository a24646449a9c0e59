using ArcGIS.Desktop.Internal.Maritime.Controls;
using Xunit;

namespace Tests.Maritime
{
  public class CompilationScaleBandTests
  {
    // The band new S-100 rows take: a minimum picked above the scale carries the scale along, and a scale
    // picked below the minimum brings the minimum down, so a row never gets a minimum over its scale.
    [Fact]
    public void PickingOneEndPastTheOther_MovesTheOther()
    {
      var vm = new S100CompilationScaleBandVM();
      vm.CompilationScale = 22000;
      vm.MinimumCompilationScale = 45000;
      Assert.Equal(45000, vm.CompilationScale);
      Assert.Equal(45000, S100CompilationScaleBand.GetInstance().CompilationScale);
      vm.CompilationScale = 8000;
      Assert.Equal(8000, vm.MinimumCompilationScale);
    }

    // The error manager's options are kept as one user setting and come back in a new model.
    [Fact]
    public void ErrorManagerOptions_ComeBackAfterSaving()
    {
      var saved = new S58ErrorManagerOptionsModel { ProductConfigFile = "p.xml", IENCRegionRule = IENCRegionRules.EU, ClipAtM_CSCL = true };
      saved.SaveSettings();
      var read = new S58ErrorManagerOptionsModel();
      Assert.Equal("p.xml", read.ProductConfigFile);
      Assert.Equal(IENCRegionRules.EU, read.IENCRegionRule);
      Assert.True(read.ClipAtM_CSCL);
    }

    // The options dialog saves and closes only when each file it names exists; a missing ignore list keeps it open.
    [Fact]
    public async System.Threading.Tasks.Task ErrorManagerOptionsDialog_SavesOnlyExistingFiles()
    {
      string ignoreList = System.IO.Path.GetTempFileName();
      var vm = new S58ErrorManagerOptionsViewModel { ProductConfigFile = "", ScaminConfigFile = "", IgnoreListFile = ignoreList + ".missing" };
      await vm.OnOK();
      Assert.Null(vm.DialogResult);

      vm.IgnoreListFile = ignoreList;
      await vm.OnOK();
      Assert.True(vm.DialogResult);
      Assert.Equal(ignoreList, new S58ErrorManagerOptionsModel().IgnoreListFile);
      System.IO.File.Delete(ignoreList);
    }
  }
}
